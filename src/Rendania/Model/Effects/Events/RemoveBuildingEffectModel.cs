/*
 * Removes up to amount randomly chosen buildings whose model is listed in possibleBuildings.
 * OnApply collects every building that passes CanBeDrawn and shuffles the list. It then sends a
 * BuildingDestructionRequest for the first few through the game blackboard instead of destroying
 * them directly. Each request carries the effect, so turnIntoRuin, visualEffect and the news
 * settings reach the handler, and GetNews builds the news line for a given building.
 */
using Rendania.Buildings;
using Rendania.Controller.Events;
using Rendania.Services.Monitors;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Rendania.Model.Effects.Events
{
  [CreateAssetMenu(menuName = "Rendania/Effects/Remove Building")]
  public class RemoveBuildingEffectModel : EffectModel
  {
    public BuildingModel[] possibleBuildings;
    public bool turnIntoRuin;
    public int amount;

    [Header("Optional")]
    public MapObjectEffect visualEffect;
    public bool publishNews;
    public AlertSeverity newsSeverity = AlertSeverity.Warning;
    public LocaText news;

    public override bool IsPerk => false;
    protected override string FormatedDescription => GetText(description.key, GetAmountText());
    protected override string GetDescriptionInfo => "{0} - max amount";

    protected override void OnApply(EffectContextType contextType, int contextId) => RemoveBuildings(FindAllPossibleBuildings());

    private void RemoveBuildings(List<Building> candidates)
    {
      // Taking the smaller count keeps the loop in range. With 5 candidates and amount 2, two
      // buildings go. With 1 candidate and amount 3, only one goes. Amount 0 removes none.
      int count = Mathf.Min(candidates.Count, amount);
      for (int i = 0; i < count; i++) {
        RemoveBuilding(candidates[i]);
      }
    }

    public void RemoveBuilding(Building building)
    {
      SO.GameBlackboardService.OnBuildingDestructionRequested.OnNext(CreateDestructionRequest(building));
    }

    private BuildingDestructionRequest CreateDestructionRequest(Building building) => new BuildingDestructionRequest {
      building = building,
      effect = this,
    };

    public override string GetAmountText() => amount.ToString();
    protected override Sprite GetDefaultIcon() => overrideIcon;
    protected override Color GetTypeColor() => Settings.RewardColorCommonNegative;
    public override bool HasImpactOn(BuildingModel building) => false;

    public string GetNews(Building building) => GetText(news.key, building.DisplayName);

    /// <summary>
    /// Shuffling here is what makes the choice random, because RemoveBuildings always takes
    /// candidates from the front.
    /// </summary>
    private List<Building> FindAllPossibleBuildings() => SO.BuildingsService.Buildings.Values
      .Where(CanBeDrawn)
      .ToList()
      .Shuffle();

    /// <summary>
    /// A building qualifies only if it passes all three checks: it can be ruined when turnIntoRuin
    /// is set, it accepts random destruction, and its model is listed in possibleBuildings.
    /// </summary>
    private bool CanBeDrawn(Building building)
    {
      if (turnIntoRuin && !building.BuildingModel.canBeRuined) {
        return false;
      }

      if (!building.CanBeDestroyedByRandomEffects()) {
        return false;
      }

      if (!possibleBuildings.Contains(building.BuildingModel)) {
        return false;
      }

      return true;
    }
  }

  public class BuildingDestructionRequest
  {
    public Building building;
    public RemoveBuildingEffectModel effect;
  }
}
