/*
 * Production slot for a scout. The shown state is chosen in order: fulfilling needs, then carrying
 * a good, then investigating, otherwise idle.
 */
using Rendania.Characters.Villagers;
using SlotTexts = Rendania.Texts.UI.ProductionSlotTexts;

namespace Rendania.Buildings.UI {
public class RelicProductionSlot : BuildingProductionSlot {
    Scout worker;

    public void UpdateSlot(Scout worker) {
        // A null worker hides the slot and clears the stored villager.
        if (worker == null) {
            Hide();
            return;
        }

        this.worker = worker;
        SetUp(worker.Id);
        AdjustToState();
    }

    void AdjustToState() {
        if (IsFulfillngNeeds()) {
            ShowFulfillingNeeds();
            return;
        }

        if (!worker.CarriedGood.IsNone()) {
            ShowTransportingGood(worker.CarriedGood, GetMovingWithIngredientsDesc);
            return;
        }

        if (worker.IsInvestigating) {
            ShowWorking(GetInvestigatingDesc);
            return;
        }

        ShowIdling();
    }

    string GetInvestigatingDesc() => GetText(SlotTexts.TooltipInvestigatingDesc);
}
}
