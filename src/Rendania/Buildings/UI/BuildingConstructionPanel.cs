/*
 * Shows a building's construction progress: one slot per cost good with the delivered amount
 * against the required amount, a percent bar and a priority panel. SetUp hides the panel at once
 * if construction is finished, and otherwise fills it and releases the activation lock. Update
 * then rebuilds the slots and progress every frame until construction finishes, and then locks the
 * panel again.
 */
using Rendania.Model;
using Rendania.Services;
using Rendania.View;
using Rendania.View.HUD;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.Buildings.UI
{
  public class BuildingConstructionPanel : GameMB
  {

    [SerializeField] private ActivationLock activation;
    [SerializeField] private TMP_Text progressText;
    [SerializeField] private Slider progressBar;
    [SerializeField] private ConstructionPriorityPanel priorityPanel;
    [SerializeField] private List<RangeGoodSlot> ingredientsSlots;

    private Building building;

    /// <summary>
    /// Read from the building state on each access, so the slots always show current deliveries.
    /// </summary>
    private GoodsCollection DeliveredGoods => building.BuildingState.deliveredGoods;

    public void SetUp( Building building )
    {
      this.building = building;
      if ( IsConstructionFinished() )
      {
        Hide();
        return;
      }

      SetUpSlots();
      SetUpPriority();
      SetActivation();
    }

    private void SetActivation()
    {
      activation.Release( this );
    }

    private void SetUpPriority()
    {
      priorityPanel.SetUp( building );
    }

    protected virtual void Update()
    {
      if ( IsConstructionFinished() )
      {
        Hide();
        return;
      }

      // The slots are rebuilt every frame because deliveries change while construction runs.
      SetUpSlots();
      UpdateProgressBar();
    }

    private void SetUpSlots()
    {
      int k = 0;
      var costs = GameMB.ConstructionService.GetConstructionCostFor( building.BuildingModel );
      foreach ( Good cost in costs )
      {
        var slot = GetOrCreate( ingredientsSlots, k++ );
        // Each slot gets the amount delivered under the cost's name, with the cost's amount as the
        // required total.
        slot.SetUp( new Good( cost.name, DeliveredGoods.GetAmount( cost.name ) ), cost.amount );
      }

      HideRest( ingredientsSlots, k );
    }

    private void UpdateProgressBar()
    {
      progressBar.value = building.BuildingState.buildingProgress;
      // A progress of 0.874 becomes 87.4, is floored to 87 and clamped to 0 to 100, and is then
      // followed by the percentage sign from the texts service.
      progressText.text = $"{Mathf.Clamp( Mathf.FloorToInt( building.BuildingState.buildingProgress * 100 ), 0, 100 )}{MB.TextsService.GetPercentageSign()}";
    }

    private bool IsConstructionFinished()
    {
      return building.BuildingState.finished;
    }

    /// <summary>
    /// Hiding locks the activation lock held by this panel, and SetActivation releases it.
    /// </summary>
    private void Hide()
    {
      activation.Lock( this );
    }

    protected virtual void EditorSetUp()
    {
      EnsureComponent( progressBar, out progressBar, "ConstructionProgressBar" );
      EnsureComponent( progressText, out progressText, $"ConstructionProgressBar/ProgressText" );
      EnsureComponent( priorityPanel, out priorityPanel, $"PriorityPanel" );
      EnsureComponent( activation, out activation );
      EnsureArray( ingredientsSlots, out ingredientsSlots );
    }
  }
}
