/*
 * Shows what one forager of a camp is doing, or hides the slot when there is no forager. The state
 * is checked in a fixed priority: fulfilling needs, then any gathering phase, then any storing
 * phase, and otherwise idling. Each phase maps to a moving, transporting or progress display from
 * the base slot.
 */
using Rendania.Characters.Villagers;
using Rendania.Model;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

namespace Rendania.Buildings.UI
{
  public class CampProductionSlot : BuildingProductionSlot
  {
    private Camp camp;
    private Forager worker;

    public void UpdateSlot(Camp camp, Forager worker)
    {
      if (worker == null)
      {
        Hide();
      }
      else
      {
        // Stored before AdjustToState because the Show methods read camp and worker.
        this.camp = camp;
        this.worker = worker;
        SetUp(worker.Id);
        AdjustToState();
      }
    }

    private void AdjustToState()
    {
      // A phase above Null counts as active, and gathering is shown ahead of storing when both are
      // set.
      if (IsFulfillngNeeds())
        ShowFulfillingNeeds();
      else if (worker.Gathering > Forager.GatheringPhase.Null)
        ShowGathering();
      else if (worker.Storing > Forager.StoringPhase.Null)
        ShowStoring();
      else
        ShowIdling();
    }

    private void ShowGathering()
    {
      switch (worker.Gathering)
      {
        case Forager.GatheringPhase.GoingToResource:
          ShowSimpleMoving(GetMovingToResourceDesc);
          break;
        case Forager.GatheringPhase.Gathering:
          ShowOngoingProduction(camp.GetProductionFor(worker.Id));
          break;
        case Forager.GatheringPhase.ReturningToCamp:
          ShowTransportingGood(worker.CarriedGood, GetMovingBackWithResourceDesc);
          break;
        default:
          // A phase without a case here throws, naming the phase.
          throw new System.NotImplementedException(worker.Gathering.ToString());
      }
    }

    private void ShowStoring()
    {
      switch (worker.Storing)
      {
        case Forager.StoringPhase.GoingToCamp:
          ShowSimpleMoving(GetMovingToStoreDesc);
          break;
        case Forager.StoringPhase.ReturningToStorage:
          ShowTransportingGood(worker.CarriedGood, GetStoringDesc);
          break;
        default:
          throw new System.NotImplementedException(worker.Storing.ToString());
      }
    }

    /// <summary>
    /// Shows the camp's main product and the progress of this worker's production.
    /// </summary>
    private void ShowOngoingProduction(CampProductionState production) => ShowProduction(production.mainProduct, production.progress, GetGatheringDesc);
  }
}
