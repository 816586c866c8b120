/*
 * Wraps input reading for the rest of the game. It offers pointer screen positions as
 * ReactiveProperty values, scroll and cancel as observables, per-action trigger queries,
 * world-click checks per mouse button, and an owner-based input lock.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Rendania.Services {
public interface IInputService : IService {
  InputConfig Config { get; }
  ReactiveProperty<Vector2> PointerScreenPosition { get; }
  ReactiveProperty<Vector2> PointerLastScreenPosition { get; }
  IObservable<float> OnScrollInput { get; }
  IObservable<Unit> OnCancel { get; }
  bool WasCanceled();
  bool IsOverUI();
  /// <summary>
  /// LockInput and ReleaseInput take an owner object rather than a flag; SwitchInput takes a
  /// principal and a bool that chooses between locking and releasing.
  /// </summary>
  void LockInput(object owner);
  void ReleaseInput(object owner);
  void SwitchInput(object principal, bool shouldLock);
  bool IsLocked();
  bool WasTriggeredAny();
  /// <summary>
  /// The default of false comes from this interface declaration, so calls made through
  /// IInputService use it even if the implementing method declares a different default.
  /// </summary>
  bool WasTriggered(InputAction action, bool ignoreLock = false);
  bool IsTriggering(InputAction action);
  float GetAxisValue(InputAction action);
  string GetBindingName(InputAction action);
  bool IsWorldClicked();
  bool IsWorldMouse();
  bool IsWorldClicked(int button);
  bool IsWorldMouse(int button);
  bool IsWorldMouseUp(int button);
  bool IsWorldMouseDown(int button);
  bool IsWorldDragging(int button);
  void ResetInputDevices();
}
}
