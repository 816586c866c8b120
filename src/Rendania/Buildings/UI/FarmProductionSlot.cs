/*
 * One farmer row in the farm panel. UpdateSlot hides the row for an empty workplace. Otherwise it
 * stores the farm and farmer and picks one display by a fixed priority: needs, then planting,
 * harvesting, plowing and storing, with idle as the fallback. Each activity has its own phase
 * switch. Walking phases show movement, working phases show a progress bar fed by the farmer's
 * WorkProgress, and carrying phases show the carried good.
 */
using System;
using Rendania.Characters.Villagers;
using Rendania.Model;

namespace Rendania.Buildings.UI {
public class FarmProductionSlot : BuildingProductionSlot {
    Farm farm;
    Farmer farmer;

    public void UpdateSlot(Farm farm, Farmer farmer) {
        // The early return comes before the fields are assigned, so a hidden row keeps the farm
        // and farmer from its previous update.
        if (farmer == null) {
            Hide();
            return;
        }

        this.farm = farm;
        this.farmer = farmer;
        SetUp(farmer.Id);
        AdjustToState();
    }

    void AdjustToState() {
        if (IsFulfillngNeeds()) {
            ShowFulfillingNeeds();
            return;
        }

        // If more than one activity were non-idle, only the first one in this chain would be
        // shown.
        if (farmer.Planting != Farmer.PlantingPhase.Idling) {
            ShowPlanting();
            return;
        }

        if (farmer.Harvesting != Farmer.HarvestingPhase.Idling) {
            ShowHarvesting();
            return;
        }

        if (farmer.Plowing != Farmer.PlowingPhase.Idling) {
            ShowPlowing();
            return;
        }

        if (farmer.Storing != Farmer.StoringPhase.Idling) {
            ShowStoring();
            return;
        }

        ShowIdling();
    }

    void ShowPlanting() {
        switch (farmer.Planting) {
        case Farmer.PlantingPhase.GoingToField:
            ShowSimpleMoving(GetMovingToFieldDesc);
            break;
        case Farmer.PlantingPhase.Planting:
            // Planting shows the good the recipe would yield after effects, while harvesting shows
            // what the field already holds.
            ShowProduction(GetProductForm(farmer.GetCurrentRecipe()), GetProgress(), GetPlantingDesc);
            break;
        default:
            throw new NotImplementedException(farmer.Planting.ToString());
        }
    }

    void ShowHarvesting() {
        switch (farmer.Harvesting) {
        case Farmer.HarvestingPhase.GoingToField:
            ShowSimpleMoving(GetMovingToFieldDesc);
            break;
        case Farmer.HarvestingPhase.Harvesting:
            ShowProduction(GetProductForm(farmer.GetCurrentFarmfield()), GetProgress(), GetHarvestingDesc);
            break;
        case Farmer.HarvestingPhase.GoingToFarm:
            // On the walk back to the farm after harvesting, the row shows the good being carried.
            ShowTransportingGood(farmer.CarriedGood, GetMovingBackWithResourceDesc);
            break;
        default:
            throw new NotImplementedException(farmer.Planting.ToString());
        }
    }

    void ShowPlowing() {
        switch (farmer.Plowing) {
        case Farmer.PlowingPhase.GoingToField:
            ShowSimpleMoving(GetMovingToFieldDesc);
            break;
        case Farmer.PlowingPhase.Plowing:
            // Plowing yields no good, so only progress and a description are shown.
            ShowWorking(GetProgress(), GetPlowingDesc);
            break;
        default:
            throw new NotImplementedException(farmer.Planting.ToString());
        }
    }

    void ShowStoring() {
        switch (farmer.Storing) {
        case Farmer.StoringPhase.GoingToFarm:
            ShowSimpleMoving(GetMovingToStoreDesc);
            break;
        case Farmer.StoringPhase.ReturningToStorage:
            ShowTransportingGood(farmer.CarriedGood, GetStoringDesc);
            break;
        default:
            throw new NotImplementedException(farmer.Storing.ToString());
        }
    }

    Good GetProductForm(FarmRecipeModel recipe) {
        // The recipe's base good goes through EffectsService together with the farm and recipe, so
        // the shown product reflects effects on this farm.
        return EffectsService.GetProduction(farm, recipe.producedGood.ToGood(), recipe);
    }

    Good GetProductForm(Farmfield farmfield) {
        return farmfield.state.production.product;
    }

    /// <summary>
    /// Progress comes from the farmer itself, whereas the extractor and gatherer rows read progress
    /// from a production state.
    /// </summary>
    float GetProgress() {
        return farmer.WorkProgress;
    }
}
}
