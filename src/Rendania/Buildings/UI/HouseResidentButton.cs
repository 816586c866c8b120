/*
 * One resident row in a house panel, showing a villager's name, race icon and workplace icon. The
 * race button focuses the camera on the villager, and the workplace button focuses it on the
 * workplace building, whose name is shown as a tooltip. Callbacks are wired once in Start while
 * SetUp rebinds the row, so each callback reads the villager field at click or hover time.
 */
using Rendania.Characters.Villagers;
using Rendania.Services;
using Rendania.View;
using Rendania.View.Cameras;
using Rendania.View.HUD;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.Buildings.UI
{
  public class HouseResidentButton : GameMB
  {

    [SerializeField] private TMP_Text nameText;
    [SerializeField] private Image raceIcon;
    [SerializeField] private Button villagerButton;
    [SerializeField] private Button workplaceButton;
    [SerializeField] private Image workplaceIcon;
    [SerializeField] private SimpleTooltipRemoteTrigger workplaceTrigger;

    private Villager villager;

    private void Start()
    {
      StartButtons();
      StartTriggers();
    }

    private void StartButtons()
    {
      villagerButton.AddCallback( VillagerClicked );
      workplaceButton.AddCallback( WorkplaceClicked );
    }

    private void StartTriggers()
    {
      workplaceTrigger.SetUp( GetWorkplaceTooltipDesc );
    }

    public void SetUp( Villager villager )
    {
      this.villager = villager;

      SetUpWorkplace();
      SetUpRaceIcon();
      SetUpName();
      SetActive( true );
    }

    private void SetUpWorkplace()
    {
      // The icon's parent is the Workplace object that also carries the workplace button and
      // tooltip trigger (see EditorSetUp), so hiding it hides those too for villagers without a
      // workplace.
      if ( !villager.HasWorkplace() )
      {
        workplaceIcon.SetParentActive( false );
      }
      else
      {
        workplaceIcon.sprite = villager.GetWorkplace().BuildingModel.icon;
        workplaceIcon.SetParentActive( true );
      }
    }

    public void Hide()
    {
      SetActive( false );
    }

    private void SetUpName()
    {
      nameText.text = villager.state.name;
    }

    private void SetUpRaceIcon()
    {
      raceIcon.sprite = villager.raceModel.roundIcon;
    }

    private void VillagerClicked()
    {
      Focus( villager.transform );
    }

    /// <summary>
    /// Reached only through the workplace button, which SetUpWorkplace hides when the villager has
    /// no workplace.
    /// </summary>
    private void WorkplaceClicked()
    {
      Focus( villager.GetWorkplace().transform );
    }

    private string GetWorkplaceTooltipDesc()
    {
      return villager.GetWorkplace().BuildingModel.displayName.Text;
    }

    private void Focus( Transform target )
    {
      CameraTarget.Targeter.Focus( target );
    }

    /// <summary>
    /// Finds each child by its path under this object: the villager button sits on "Race", and the
    /// workplace button and trigger share "Workplace".
    /// </summary>
    private void EditorSetUp()
    {
      EnsureComponent( nameText, out nameText, "NameText" );
      EnsureComponent( raceIcon, out raceIcon, $"RaceIcon" );
      EnsureComponent( villagerButton, out villagerButton, "Race" );
      EnsureComponent( workplaceButton, out workplaceButton, "Workplace" );
      EnsureComponent( workplaceTrigger, out workplaceTrigger, "Workplace" );
      EnsureComponent( workplaceIcon, out workplaceIcon, "Workplace/Icon" );
    }

  }
}
