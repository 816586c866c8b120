using System;
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using UniRx;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Rendania.Services {
// The game speed: pause and the four speeds, from the player's keys and buttons (user based) or from the game.
// An owner that locks the time pauses the game until every lock is released (a lock taken before the service loads
// too); meanwhile the player's changes are refused (the lock's callback is told). An effect may block pausing. The
// speed saved with the game is restored.
public class TimeScaleService : GameService, ITimeScaleService {

  /// <summary>
  /// Must stay ascending, since GetFaster and GetSlower search in order.
  /// </summary>
  public static readonly float[] Speeds = { 1f, 1.5f, 2f, 3f };

  private class TimeLock {
    public object owner;
    public Action playerInputCallback;
    public bool disableLockSound;
  }

  public Subject<bool> OnTimeChanged { get; } = new Subject<bool>();
  public ReactiveProperty<float> Scale { get; } = new ReactiveProperty<float>(1f);

  private readonly List<TimeLock> locks = new List<TimeLock>();
  private float lastSpeed = 1f;

  protected override IService[] GetDependencies() => new IService[] { Serviceable.StateService };

  /// <summary>
  /// A save made while paused stores 0. The game then loads paused, and unpausing resumes at the
  /// default speed of 1.
  /// </summary>
  protected override UniTask OnLoading() {
    var saved = Serviceable.StateService.Engine.timeScale;
    if (saved > 0f)
      lastSpeed = saved;
    // Locks taken before loading keep the game paused.
    Apply(locks.Count > 0 ? 0f : saved, false);

    AddServicesLoadingCallback(ListenToKeys);
    return UniTask.CompletedTask;
  }

  /// <summary>
  /// Unity's time scale is global, so it is reset to keep a pause from carrying past this service.
  /// </summary>
  public override void OnDestroy() {
    Time.timeScale = 1f;
    base.OnDestroy();
  }

  private void ListenToKeys() {
    Serviceable.RXService.EveryUpdate()
      .Subscribe(_ => CheckKeys())
      .AddTo(destroyDisposables);
  }

  private void CheckKeys() {
    var input = Serviceable.InputConfig;

    if (WasTriggered(input.Pause)) {
      if (IsPaused()) Unpause(true);
      else Pause(true);
    }

    if (WasTriggered(input.GameSpeed1)) Change(Speeds[0], true);
    if (WasTriggered(input.GameSpeed2)) Change(Speeds[1], true);
    if (WasTriggered(input.GameSpeed3)) Change(Speeds[2], true);
    if (WasTriggered(input.GameSpeed4)) Change(Speeds[3], true);
    if (WasTriggered(input.TimeFaster)) Change(GetFaster(), true);
    if (WasTriggered(input.TimeSlower)) Change(GetSlower(), true);
  }

  private static bool WasTriggered(InputAction action) => Serviceable.InputService.WasTriggered(action);

  // paused, the next speed is the first one
  private float GetFaster() => Speeds.FirstOrDefault(s => s > Scale.Value, Speeds.Last());

  // from the first speed down, the game pauses
  private float GetSlower() => Speeds.LastOrDefault(s => s < Scale.Value);

  /// <summary>
  /// Locks are checked first, so while locked even a pause is refused. Next comes the effect that
  /// blocks pausing. Force skips both and is used by Lock.
  /// </summary>
  public void Change(float scale, bool userBased, bool force = false) {
    if (!force && locks.Count > 0) {
      if (userBased) OnLockedInput();
      return;
    }

    if (!force && scale <= 0f && Serviceable.EffectsService.IsPauseBlocked()) {
      if (userBased) Serviceable.SoundsManager.PlayFailedSound();
      return;
    }

    // Only positive speeds are remembered, so Unpause returns to the speed used before the pause.
    if (scale > 0f)
      lastSpeed = scale;
    Apply(scale, userBased);
  }

  private void Apply(float scale, bool userBased) {
    Time.timeScale = scale;
    Scale.Value = scale;
    OnTimeChanged.OnNext(userBased);
  }

  // the last lock answers the player; its owner may keep it quiet
  private void OnLockedInput() {
    // Called only while locks exist, since Last throws on an empty list.
    var last = locks.Last();
    last.playerInputCallback?.Invoke();
    if (!last.disableLockSound)
      Serviceable.SoundsManager.PlayFailedSound();
  }

  public void Unpause(bool userBased = false) => Change(lastSpeed, userBased);

  public void Pause(bool userBased = false) => Change(0f, userBased);

  public bool IsPaused() => Scale.Value <= 0f;

  /// <summary>
  /// An owner may lock more than once; Release drops all of its locks together.
  /// </summary>
  public void Lock(object owner, Action playerInputCallback, bool disableLockSound = false) {
    locks.Add(new TimeLock { owner = owner, playerInputCallback = playerInputCallback, disableLockSound = disableLockSound });
    Change(0f, false, true);
  }

  public void Release(object owner, bool autoUnpause = true) {
    locks.RemoveAll(l => l.owner == owner);
    // With autoUnpause false the game stays paused even when no lock remains.
    if (locks.Count == 0 && autoUnpause)
      Unpause();
  }

  public void SwitchLock(object owner, bool isLocked) {
    // No callback here, so locked input only plays the failed sound.
    if (isLocked) Lock(owner, null);
    else Release(owner);
  }

  // the speed the player plays at (paused or not) is the one the save keeps
  public void SaveGameSpeed() => Serviceable.StateService.Engine.timeScale = Scale.Value;

}
}
