using System;
using System.Threading;
using Cysharp.Threading.Tasks;
using Rendania.Services;
using UniRx;

namespace Rendania.Buildings.UI
{
  // Lifts a finished building and lets the player place it again; the moving cost is paid once it is placed. The back
  // key, the cancel mouse button or the game menu's opening puts it back where it stood.
  public class BuildingMover : Serviceable, IBackable
  {
    readonly CancellationTokenSource cancellation = new CancellationTokenSource();

    public void MoveBuilding(Building building) => MoveAsync(building).Forget();

    async UniTaskVoid MoveAsync(Building building)
    {
      // Position and rotation are kept before lifting so a canceled move can put the building
      // back.
      var state = building.BuildingState;
      var position = state.position;
      var rotation = state.rotation;

      ModeService.MoveBuildingButtonClicked();
      GameBlackboardService.BuildingMoveStarted.OnNext(building);
      ConstructionService.RemoveFromGrid(building);
      state.lifted = true;
      var canceled = InputService.OnCancel.Subscribe(_ => Back());
      var menuOpened = GameBlackboardService.OnGameMenuRequested.Subscribe(_ => Back());
      BackableService.Register(this);

      try
      {
        await building.StartPlacing(cancellation.Token);
      }
      catch (OperationCanceledException)
      {
        // Canceled: the old spot is restored and the grid cell taken again, and no moving cost is
        // paid.
        building.SetPosition(position);
        building.Rotate(rotation);
        ConstructionService.PlaceOnGrid(building);
        state.lifted = false;
        GameBlackboardService.BuildingMoveCanceled.OnNext(building);
        return;
      }
      finally
      {
        // Runs on both paths, so the cancel and menu listeners and the back handler end before the
        // placed or restored building is reported.
        canceled.Dispose();
        menuOpened.Dispose();
        BackableService.Unregister(this);
      }

      // The cost is taken only after a successful placement, never for a canceled move.
      ConstructionService.PlaceOnGrid(building);
      PayMovingCost(building);
      state.lifted = false;
      building.BuildingMoved();
      GameBlackboardService.BuildingMoveFinished.OnNext(building);
    }

    public void Back() => cancellation.Cancel();

    void PayMovingCost(Building building)
    {
      // The cost is removed only when the construction service says this building has one.
      if (ConstructionService.HasMovingCost(building))
        StorageService.Main.Remove(building.BuildingModel.movingCost.ToGood());
    }
  }
}
