/*
 * Declares control of game speed. It holds a float scale as a ReactiveProperty, sends a
 * Subject<bool> notification, offers pause and unpause with a user-based flag, and manages locks
 * keyed by owner object.
 */
using System;
using UniRx;

namespace Rendania.Services {
public interface ITimeScaleService : IGameService {

  Subject<bool> OnTimeChanged { get; }
  ReactiveProperty<float> Scale { get; }
  void Change(float scale, bool userBased, bool force = false);
  void Unpause(bool userBased = false);
  void Pause(bool userBased = false);
  bool IsPaused();
  /// <summary>
  /// Locks are keyed by the owner object, and Release and SwitchLock take that same owner, so the
  /// caller must keep the object it passed here.
  /// </summary>
  void Lock(object owner, Action playerInputCallback, bool disableLockSound = false);
  void Release(object owner, bool autoUnpause = true);
  void SwitchLock(object owner, bool isLocked);
  void SaveGameSpeed();

}
}
