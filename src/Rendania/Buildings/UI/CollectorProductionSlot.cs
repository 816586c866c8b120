/*
 * Shows what one collector worker is doing, or hides the slot when there is no worker. The checks
 * run in priority order: needs, then any producing phase, then any storing phase, and otherwise
 * idling. Each phase picks a moving, transporting or progress display from the base slot.
 */
using Rendania.Characters.Villagers;
using Rendania.Model;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.Buildings.UI
{
  public class CollectorProductionSlot : BuildingProductionSlot
  {
    private Collector collector;
    private CollectorWorker worker;

    public void UpdateSlot(Collector collector, CollectorWorker worker)
    {
      if (worker == null)
      {
        Hide();
      }
      else
      {
        // Stored before AdjustToState because the Show methods read collector and worker.
        this.collector = collector;
        this.worker = worker;
        SetUp(worker.Id);
        AdjustToState();
      }
    }

    private void AdjustToState()
    {
      // A phase above Null counts as active, and producing is shown ahead of storing.
      if (IsFulfillngNeeds())
        ShowFulfillingNeeds();
      else if (worker.Producing > CollectorWorker.ProducingPhase.Null)
        ShowProducing();
      else if (worker.Storing > CollectorWorker.StoringPhase.Null)
        ShowStoring();
      else
        ShowIdling();
    }

    private void ShowProducing()
    {
      switch (worker.Producing)
      {
        case CollectorWorker.ProducingPhase.GoingToCollector:
          ShowSimpleMoving(GetMovingToProduceDesc);
          break;
        case CollectorWorker.ProducingPhase.Producing:
          ShowOngoingProduction(collector.GetProductionFor(worker.Id));
          break;
        default:
          // A phase without a case here throws, naming the phase.
          throw new System.NotImplementedException(worker.Producing.ToString());
      }
    }

    private void ShowStoring()
    {
      switch (worker.Storing)
      {
        case CollectorWorker.StoringPhase.GoingToCollector:
          ShowSimpleMoving(GetMovingToStoreDesc);
          break;
        case CollectorWorker.StoringPhase.ReturningToStorage:
          ShowTransportingGood(worker.CarriedGood, GetStoringDesc);
          break;
        default:
          throw new System.NotImplementedException(worker.Storing.ToString());
      }
    }

    /// <summary>
    /// The progress comes from the collector's production state for this worker's id.
    /// </summary>
    private void ShowOngoingProduction(CollectorProductionState production) => ShowProduction(production.product, production.progress, GetProducingDesc);
  }
}
