/*
 * Runs the trading post building. SetUp or Restore attach its model and state. Register adds it to
 * the buildings service and listens for trader arrivals, and each arrival starts a looped 3D sound
 * at the building's centre. Picking it opens a simple panel while it is unbuilt and the trader
 * panel once it is finished.
 */
using Rendania.Model;
using Rendania.Model.Trade;
using UniRx;
using UnityEngine;

namespace Rendania.Buildings {
[RequireComponent(typeof(TradingPostView))]
public class TradingPost : Building {
  public TradingPostState state;
  public TradingPostModel model;
  public TradingPostView view;

  public override BuildingState BuildingState => state;

  public override BuildingView BuildingView => view;

  public override BuildingModel BuildingModel => model;

  public void SetUp(TradingPostModel model, TradingPostState state) {
    this.model = model;
    this.state = state;
  }

  public void Restore(TradingPostModel model, TradingPostState state) {
    SetUp(model, state);
    RestoreBuilding();
  }

  /// <summary>
  /// Moves the object, records the position on the building, then finishes manual placing, in that
  /// order.
  /// </summary>
  public void Place(Vector3 pos) {
    transform.position = pos;
    SetPosition(pos);
    ManualPlacingFinished();
  }

  protected override void Register() {
    GameMB.BuildingsService.Register(this);
    PrepareForEvents();
  }

  void PrepareForEvents() {
    // AddTo ends the subscription when this object is destroyed.
    GameMB.TradeService.OnTraderArrived
          .Subscribe(_ => OnTraderArrived())
          .AddTo(this);
  }

  protected override void Unregister() => GameMB.BuildingsService.Unregister(this);

  protected override void OnRemoved() {
    if (state.placed) {
      GameMB.StateService.Unregister(state);
    }

    // Only a finished post announces its removal.
    if (state.finished) {
      GameMB.GameBlackboardService.TradingPostRemoved.OnNext(this);
    }
  }

  protected override void OnPicked() {
    if (!state.finished) {
      UI.SimplePanel.Instance.Show(this);
      return;
    }

    UI.Trade.TraderPanel.Instance.Show(true);
  }

  protected override void OnPlacingStarted() => view.ShowPlacingStarted(this);

  protected override void OnPlaced() => view.ShowPlaced();

  protected override void OnFinished() => GameMB.GameBlackboardService.TradingPostFinished.OnNext(this);

  protected override void RegisterState() => GameMB.StateService.Register(state);

  protected override void OnSlowUpdate() { }

  void OnTraderArrived() {
    MB.SoundsManager.Play3DLoopedSoundEffect(MB.Sounds.TradingPostActiveLoop, Center, ShouldStopTraderLoop);
  }

  /// <summary>
  /// The loop stops once the post is destroyed or removed, or the trader has left the village.
  /// </summary>
  bool ShouldStopTraderLoop() => Destroyed || IsRemoved.Value || !GameMB.TradeService.IsTraderInTheVillage();

  protected override void EditorSetUp() {
    base.EditorSetUp();
    this.EnsureComponent(ref view);
  }
}
}
