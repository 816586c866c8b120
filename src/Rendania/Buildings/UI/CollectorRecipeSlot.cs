/*
 * Binds a collector recipe to the base recipe row. SetUp resolves the recipe model from the recipe
 * state before calling base SetUp, whose hooks read that model, and then shows the production time
 * after building effects. Toggling switches that recipe's production on the collector.
 */
using Rendania.Model;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.Buildings.UI
{
  public class CollectorRecipeSlot : BaseRecipeSlot
  {
    private Collector collector;
    private CollectorRecipeModel model;

    public void SetUp(Collector collector, RecipeState state)
    {
      this.collector = collector;
      model = MB.Settings.GetCollectorRecipe(state.model);
      SetUp((ProductionBuilding) collector, (RecipeModel) model, state);
      SetUpTime();
    }

    private void SetUpTime() => SetUpTime(GameMB.EffectsService.GetBuildingProductionTime((Building) collector, (RecipeModel) model, model.productionTime));

    protected override RecipeModel GetRecipe() => (RecipeModel) model;

    protected override void SetUpName() => nameText.text = model.producedGood.DisplayName;

    protected override Good GetProduct() => model.producedGood.ToGood();

    protected override void OnToggleClicked() => collector.SwitchProductionOf(recipeState);
  }
}
