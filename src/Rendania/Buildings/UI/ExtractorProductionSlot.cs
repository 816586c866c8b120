/*
 * One workplace row in the extractor panel. UpdateSlot stores the extractor, workplace index and
 * geologist, then picks one display. An automated workplace shows the extractor's production for
 * its index, and an empty one hides. A staffed one shows, in this order of priority, needs, the
 * current production phase or idling.
 */
using System;
using Rendania.Characters.Villagers;

namespace Rendania.Buildings.UI {
public class ExtractorProductionSlot : BuildingProductionSlot {
    Extractor extractor;
    Geologist worker;
    int index;

    public void UpdateSlot(Extractor extractor, int index, Geologist worker) {
        this.worker = worker;
        this.index = index;
        this.extractor = extractor;
        // Automation is checked before the null-worker test, so an automated workplace with no
        // geologist is still shown.
        if (extractor.IsWorkplaceAutomated(index)) {
            ShowAutomaton();
            return;
        }

        if (worker == null) {
            Hide();
            return;
        }

        SetUp(worker.Id);
        AdjustToState();
    }

    void AdjustToState() {
        // Needs win over work: a geologist who is fulfilling needs shows that state even when a
        // production phase is set.
        if (IsFulfillngNeeds()) {
            ShowFulfillingNeeds();
            return;
        }

        if (worker.Producing != Geologist.ProducingPhase.Idling) {
            ShowProducing();
            return;
        }

        ShowIdling();
    }

    void ShowProducing() {
        switch (worker.Producing) {
        case Geologist.ProducingPhase.GoingToExtractor:
            ShowSimpleMoving(GetMovingToProduceDesc);
            break;
        case Geologist.ProducingPhase.Producing:
            ShowOngoingProduction(extractor.GetProductionFor(worker.Id));
            break;
        default:
            // Any phase other than the two handled above throws instead of leaving the row stale.
            throw new NotImplementedException(worker.Producing.ToString());
        }
    }

    void ShowAutomaton() {
        // When no production entry exists for this index, the row keeps whatever it showed before.
        if (GetProduction() == null) {
            return;
        }

        ShowOngoingProduction(GetProduction());
    }

    void ShowOngoingProduction(ExtractorProductionState production) {
        ShowProduction(production.product, production.progress, GetProducingDesc);
    }

    ExtractorProductionState GetProduction() {
        // Production entries are indexed by workplace, the same index the panel passes into
        // UpdateSlot.
        return extractor.state.production[index];
    }
}
}
