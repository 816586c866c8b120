/*
 * One gatherer row in the hut panel. An empty workplace hides the row. Otherwise it shows, in this
 * order of priority, needs, then gathering, then storing, with idle as the fallback. Gathering
 * maps to walking out, the hut's production for this worker, or the carried good on the way back.
 * Storing maps to walking to the hut or carrying the good to storage.
 */
using System;
using Rendania.Characters.Villagers;

namespace Rendania.Buildings.UI {
public class GathererHutProductionSlot : BuildingProductionSlot {
    GathererHut hut;
    Gatherer worker;

    public void UpdateSlot(GathererHut hut, Gatherer worker) {
        // The early return comes before the fields are assigned, so a hidden row keeps the hut and
        // worker from its previous update.
        if (worker == null) {
            Hide();
            return;
        }

        this.hut = hut;
        this.worker = worker;
        SetUp(worker.Id);
        AdjustToState();
    }

    void AdjustToState() {
        if (IsFulfillngNeeds()) {
            ShowFulfillingNeeds();
            return;
        }

        // Needs are checked first, so a gatherer who is fulfilling needs shows that state even
        // mid-gathering.
        if (worker.Gathering != Gatherer.GatheringPhase.Idling) {
            ShowGathering();
            return;
        }

        if (worker.Storing != Gatherer.StoringPhase.Idling) {
            ShowStoring();
            return;
        }

        ShowIdling();
    }

    void ShowGathering() {
        switch (worker.Gathering) {
        case Gatherer.GatheringPhase.GoingToResource:
            ShowSimpleMoving(GetMovingToResourceDesc);
            break;
        case Gatherer.GatheringPhase.Gathering:
            // The production entry is looked up on the hut by worker id rather than by workplace
            // index.
            ShowOngoingProduction(hut.GetProductionFor(worker.Id));
            break;
        case Gatherer.GatheringPhase.ReturningToHut:
            ShowTransportingGood(worker.CarriedGood, GetMovingBackWithResourceDesc);
            break;
        default:
            throw new NotImplementedException(worker.Gathering.ToString());
        }
    }

    void ShowStoring() {
        switch (worker.Storing) {
        case Gatherer.StoringPhase.GoingToHut:
            ShowSimpleMoving(GetMovingToStoreDesc);
            break;
        case Gatherer.StoringPhase.ReturningToStorage:
            ShowTransportingGood(worker.CarriedGood, GetStoringDesc);
            break;
        default:
            throw new NotImplementedException(worker.Storing.ToString());
        }
    }

    void ShowOngoingProduction(GathererHutProductionState production) {
        // Only the main product and its progress are shown for an ongoing gathering.
        ShowProduction(production.mainProduct, production.progress, GetGatheringDesc);
    }
}
}
