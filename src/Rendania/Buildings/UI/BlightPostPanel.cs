using Rendania.Characters.Villagers;
using Rendania.Model;
using Rendania.Services;
using Rendania.View;
using Rendania.View.Popups.Recipes;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

namespace Rendania.Buildings.UI
{
  public class BlightPostPanel : ProductionBuildingPanel
  {

    public static BlightPostPanel Instance;

#if UNITY_EDITOR
    [UnityEditor.MenuItem( "Rendania/Setup/UI/Buildings/Blight Post Panel" )]
    public static void EditorSetUpPanel()
    {
      if ( !UnityEditor.EditorApplication.isPlaying ) return;

      if ( Instance == null ) throw new System.Exception( "No instance" );

      Instance.transform.SetParent( null );
      Instance.EditorSetUp();
      UnityEditor.EditorUtility.SetDirty( Instance );
      UnityEditor.Selection.activeGameObject = Instance.gameObject;
    }
#endif

    [SerializeField] private SimpleVerticalResizer resizer;
    [SerializeField] private BlightPostIngredientsStoragePanel ingredientsPanel;
    [SerializeField] private BlightFuelPanel fuelPanel;
    [SerializeField] private List<BlightPostProductionSlot> productionSlots;
    [SerializeField] private List<BlightPostRecipeSlot> recipesButtons;

    private BlightPost current;

    protected void Awake()
    {
      Instance = this;
    }

    protected override void Start()
    {
      base.Start();
      PrepareForEvents();
    }

    private void PrepareForEvents()
    {
      GameMB.GameBlackboardService.RecipesPopupRequested
       .Where( _ => IsActive() )
       .Subscribe( _ => Hide() )
       .AddTo( this );
    }

    public void Show( BlightPost workshop )
    {
      SetUpProductionBuilding( workshop );

      current = workshop;

      SetUpIngredientsPanel();
      SetUpRecipesButtons();
      SetUpFuelPanel();
      OnUpdate();
    }

    private void SetUpIngredientsPanel()
    {
      ingredientsPanel.SetUp( current );
    }

    private void SetUpRecipesButtons()
    {
      int i = 0;
      foreach ( var recipe in current.state.recipes )
      {
        var slot = GetOrCreate( recipesButtons, i++ );
        slot.SetUp( current, recipe );
      }

      resizer.Resize( i );
      HideRest( recipesButtons, i );
    }

    protected override void OnUpdate()
    {
      UpdateSlots();
    }

    private void UpdateSlots()
    {
      UpdateProduction();
      UpdateProductionSlots();
    }

    private void UpdateProduction()
    {
      current.UpdateProduction();
    }

    private void UpdateProductionSlots()
    {
      int i = 0;
      foreach ( int worker in current.Workers )
      {
        var slot = GetOrCreate( productionSlots, i++ );
        slot.UpdateSlot( current, GetBlightFighter( worker ) );
      }

      HideRest( productionSlots, i );
    }

    private BlightFighter GetBlightFighter( int id )
    {
      if ( id <= 0 ) return null;

      return VillagersService.GetVillager( id ).GetRole<BlightFighter>();
    }

    private void SetUpFuelPanel()
    {
      fuelPanel.SetUp();
    }

    protected override void ShowProductionFinished( int index, int multiplier )
    {
      GetOrCreate( productionSlots, index ).ShowProductionFinished( multiplier );
    }

    protected override void EditorSetUp()
    {
      base.EditorSetUp();
      EnsureComponent( fuelPanel, out fuelPanel, "Content/FuelPanel" );
      EnsureComponent( resizer, out resizer, $"Content/RecipesPanel" );
      EnsureComponent( ingredientsPanel, out ingredientsPanel, "Content/IngredientsStoragePanel" );
      EnsureArray( productionSlots, out productionSlots );
      EnsureArray( recipesButtons, out recipesButtons, $"Content/RecipesPanel" );
    }

  }
}
