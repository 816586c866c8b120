using Cysharp.Threading.Tasks;
using Rendania.Model.State;
using UniRx;
using UnityEngine;

namespace Rendania.Services
{

// The settlement's clock: game time (scaled by the time scale) and unscaled time, kept in the game state so that
// a loaded game goes on from where it was saved. It runs from the moment the game services are all loaded.
public class GameTimeService : GameService, IGameTimeService
{
  // Unity's default maximum step of the game time in one frame
  const float MaxDeltaTime = 1f / 3f;

  /// <summary>
  /// This is the saved game time, not the time since Unity started, so it continues after a load.
  /// </summary>
  public float Time => Engine.time;
  public float UnscaledTime => Engine.unscaledTime;
  public float DeltaTime => UnityEngine.Time.deltaTime;
  public float UnscaledDeltaTime => UnityEngine.Time.unscaledDeltaTime;
  /// <summary>
  /// A 0.5-second frame counts as 1/3.
  /// </summary>
  public float ClampedDeltaTime => Mathf.Min(DeltaTime, MaxDeltaTime);

  public ReactiveProperty<float> ReactiveTime { get; } = new ReactiveProperty<float>();

  EngineState Engine => Serviceable.StateService.Engine;

  protected override IService[] GetDependencies() => new IService[] { Serviceable.StateService };

  protected override UniTask OnLoading()
  {
    // This is set now so that subscribers see the saved time before the clock starts.
    ReactiveTime.Value = Time;
    AddServicesLoadingCallback(StartClock);
    return UniTask.CompletedTask;
  }

  void StartClock()
  {
    Serviceable.RXService
      .EveryUpdate()
      .Subscribe(_ => UpdateTimes())
      .AddTo(destroyDisposables);
  }

  void UpdateTimes()
  {
    // With a time scale of 0, Time stops while UnscaledTime runs on.
    Engine.time += DeltaTime;
    Engine.unscaledTime += UnscaledDeltaTime;
    ReactiveTime.Value = Engine.time;
  }
}
}
