using Rendania.Characters.Villagers;
using Rendania.Services;
using Rendania.View;
using Rendania.View.Cameras;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Rendania.Buildings.UI
{
  public class HousePanel : BuildingPanel
  {
#if UNITY_EDITOR
    [UnityEditor.MenuItem( "Rendania/Setup/UI/Buildings/House Panel" )]
    public static void EditorSetUpPanel()
    {
      if ( !UnityEditor.EditorApplication.isPlaying ) return;

      if ( Preview == null ) throw new System.Exception( "No instance" );

      Preview.transform.SetParent( null );
      Preview.EditorSetUp();
      UnityEditor.EditorUtility.SetDirty( Preview );
      UnityEditor.Selection.activeGameObject = Preview.gameObject;
    }
#endif

    public static HousePanel Preview;

    [SerializeField] private TMP_Text residentsText;
    [SerializeField] private SimpleVerticalResizer resizer;
    [SerializeField] private List<HouseResidentButton> slots;

    private House current;

    private void Awake()
    {
      Preview = this;
    }

    public void Show( House house )
    {
      SetUpBuilding( house );
      current = house;
      UpdateSlots();
      UpdateLayouts();
    }

    public override void Hide()
    {
      base.Hide();
      if ( current != null )
      {
        CameraTarget.Targeter.CancelFocus( current.transform );
      }
      current = null;
    }

    protected override void OnUpdate()
    {
      UpdateResidentsTexts();
      UpdateSlots();
      UpdateLayouts();
    }

    private void UpdateSlots()
    {
      int i = 0;
      foreach ( int resident in current.state.residents )
      {
        Villager worker = VillagersService.GetVillager( resident );
        HouseResidentButton slot = GetOrCreate( slots, i++ );
        slot.SetUp( worker );
      }

      resizer.Resize( i );
      HideRest( slots, i );
    }

    private void UpdateResidentsTexts()
    {
      residentsText.text = GetText( "GameUI_HousePanel_ResidentsCounter",
        current.state.residents.Count, current.GetHousingPlaces() );
    }

    protected override void EditorSetUp()
    {
      EnsureComponent( resizer, out resizer, $"Content/ResidentsPanel" );

      EnsureComponent( residentsText, out residentsText, $"Content/ResidentsPanel/Header" );
      EnsureArray( slots, out slots );

      base.EditorSetUp();
    }

  }
}
