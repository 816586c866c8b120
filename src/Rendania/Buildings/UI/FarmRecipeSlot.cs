/*
 * Recipe toggle for a farm. SetUp looks up the farm recipe model in Settings by the state's model
 * and passes it to the shared base setup. The overrides name and show the produced good, and the
 * toggle switches that recipe's production on the farm.
 */
using Rendania.Model;

namespace Rendania.Buildings.UI {
public class FarmRecipeSlot : BaseRecipeSlot {
    Farm farm;
    FarmRecipeModel model;

    public void SetUp(Farm farm, RecipeState state) {
        this.farm = farm;
        model = Settings.GetFarmRecipe(state.model);
        SetUp(farm, model, state);
    }

    protected override RecipeModel GetRecipe() {
        return model;
    }

    protected override void SetUpName() {
        nameText.text = model.producedGood.DisplayName;
    }

    protected override Good GetProduct() {
        return model.producedGood.ToGood();
    }

    protected override void OnToggleClicked() {
        farm.SwitchProductionOf(recipeState);
    }
}
}
