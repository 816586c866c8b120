using System;
using Cysharp.Threading.Tasks;
using Rendania.Services;

namespace Rendania.Buildings.UI
{
  // Lifts a finished building and lets the player place it again; the moving cost is paid once it is placed.
  public class BuildingMover : Serviceable
  {
    public void MoveBuilding(Building building) => MoveAsync(building).Forget();

    async UniTaskVoid MoveAsync(Building building)
    {
      var state = building.BuildingState;
      var position = state.position;
      var rotation = state.rotation;

      ModeService.MoveBuildingButtonClicked();
      GameBlackboardService.BuildingMoveStarted.OnNext(building);
      ConstructionService.RemoveFromGrid(building);
      state.lifted = true;

      try
      {
        await building.StartPlacing();
      }
      catch (OperationCanceledException)
      {
        building.SetPosition(position);
        building.Rotate(rotation);
        ConstructionService.PlaceOnGrid(building);
        state.lifted = false;
        GameBlackboardService.BuildingMoveCanceled.OnNext(building);
        return;
      }

      ConstructionService.PlaceOnGrid(building);
      PayMovingCost(building);
      state.lifted = false;
      building.BuildingMoved();
      GameBlackboardService.BuildingMoveFinished.OnNext(building);
    }

    void PayMovingCost(Building building)
    {
      if (ConstructionService.HasMovingCost(building))
        StorageService.Main.Remove(building.BuildingModel.movingCost.ToGood());
    }
  }
}
