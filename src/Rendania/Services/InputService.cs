/*
 * Central mouse and keyboard service. Each frame it updates per-button mouse state for buttons 0
 * to 2, raises a cancel signal, tracks the pointer position and emits throttled scroll events. On
 * an RX interval of 5 it disables all gamepads. A principal-based lock gates action queries, axis
 * reads and GetMouseButtonDown, and it is replaced with a new lock whenever a scene loading
 * transition starts. The world mouse queries read the per-button state, which records only presses
 * that begin away from UI.
 */
using System;
using Cysharp.Threading.Tasks;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;

namespace Rendania.Services
{
	public class InputService : Service, IInputService
	{
		/// <summary>
		/// Minimum unscaled seconds between two emitted scroll events.
		/// </summary>
		private const float scrollInputInterval = 0.2f;

		/// <summary>
		/// Starts at float.MinValue so the first scroll always passes the interval check.
		/// </summary>
		private float lastScroll = float.MinValue;

		/// <summary>
		/// Not readonly because ResetLock swaps in a new instance.
		/// </summary>
		private Lockable inputLock = new();

		private MouseButtonState[] mouseButtons;

		private Subject<float> scrollSubject = new();
		private Subject<Unit> cancelSubject = new();

		public InputConfig Config { get; } = new();
		public ReactiveProperty<Vector2> PointerScreenPosition { get; } = new();
		public ReactiveProperty<Vector2> PointerLastScreenPosition { get; } = new();
		public IObservable<float> OnScrollInput => scrollSubject;
		public IObservable<Unit> OnCancel => cancelSubject;

		//	--- Init

		protected override UniTask OnLoading()
		{
			PrepareInput();
			PrepareMouseStates();
			SetUpUpdate();
			PrepareForSceneChanges();

			return UniTask.CompletedTask;
		}

		private void PrepareInput()
		{
			Config.Enable();
		}

		private void PrepareMouseStates()
		{
			// Indices 0, 1 and 2 are the left, right and middle buttons as
			// Input.GetMouseButtonDown numbers them.
			mouseButtons = new MouseButtonState[3];

			for (int i = 0; i < mouseButtons.Length; i++)
			{
				mouseButtons[i] = new MouseButtonState(i);
			}
		}

		private void SetUpUpdate()
		{
			Serviceable
				.RXService
				.EveryUpdate()
				.Subscribe(_ => UpdateInput());

			Serviceable
				.RXService
				.Interval(5)
				.Subscribe(_ => DisableAllPads());
		}

		private void PrepareForSceneChanges()
		{
			Serviceable
				.Controller
				.OnSceneLoadingTransition
				.Subscribe(_ => ResetLock());
		}

		//	--- State

		private void UpdateInput()
		{
			UpdateButtons();
			UpdateCancel();
			UpdatePointerPos();
			UpdateScrollInput();
		}

		private void UpdateCancel()
		{
			if (WasCanceled())
			{
				cancelSubject.OnNext(Unit.Default);
			}
		}

		private void UpdatePointerPos()
		{
			// Copied before the overwrite so the last position holds the previous frame's value.
			PointerLastScreenPosition.Value = PointerScreenPosition.Value;
			PointerScreenPosition.Value = Input.mousePosition;
		}

		private void UpdateScrollInput()
		{
			var scrollDelta = Input.mouseScrollDelta.y;

			// Deltas under 0.01 in magnitude count as no scroll. For example, after an emit at
			// 1.00 s, a scroll at 1.15 s is dropped and one at 1.21 s is emitted.
			if (Mathf.Abs(scrollDelta) < 0.01f || Time.unscaledTime < lastScroll + scrollInputInterval)
			{
				return;
			}

			lastScroll = Time.unscaledTime;
			scrollSubject.OnNext(scrollDelta);
		}

		//	--- API

		public bool WasCanceled()
		{
			// Cancel is a completed world click of the cancel button set in client prefs. It reads
			// the button state directly, so the input lock does not block it.
			return IsWorldClicked(Serviceable.ClientPrefsService.CancelMouseButton.Value);
		}

		public bool IsOverUI()
		{
			return EventSystem.current.IsPointerOverGameObject();
		}

		public bool WasTriggeredAny()
		{
			return WasTriggered(Serviceable.InputConfig.AnyKeyboard);
		}

		public bool WasTriggered(InputAction action, bool ignoreLock = false)
		{
			// ignoreLock lets a caller read an action while the lock is held.
			return (ignoreLock || !IsLocked()) && action.triggered;
		}

		public bool IsTriggering(InputAction action)
		{
			return !IsLocked() && GetAxisValue(action) > 0f;
		}

		public float GetAxisValue(InputAction action)
		{
			if (IsLocked()) return 0;
			return action.ReadValue<float>();
		}

		public string GetBindingName(InputAction action)
		{
			var bindings = action.bindings;

			if (bindings.Count == 0) return "";

			var control = InputSystem.FindControl(bindings[0].effectivePath);

			// Only the first binding is used. The control's display name is used when the user
			// culture is supported; otherwise, or when the path finds no control, the binding's
			// display string is used.
			if (control != null && IsSupportedLoca())
			{
				return control.displayName.ToUpperInvariant();
			}

			return bindings[0].ToDisplayString().ToUpperInvariant();
		}

		private bool IsSupportedLoca()
		{
			return Serviceable.TextsService.IsUserCultureSupported();
		}

		public bool GetMouseButtonDown(int button)
		{
			return !IsLocked() && Input.GetMouseButtonDown(button);
		}

		public void LockInput(object principal)
		{
			inputLock.Lock(principal);
		}

		public void ReleaseInput(object principal)
		{
			inputLock.Release(principal);
		}

		public void SwitchInput(object principal, bool shouldLock)
		{
			inputLock.SwitchLock(principal, shouldLock);
		}

		public bool IsLocked()
		{
			return inputLock.IsLocked();
		}

		private void ResetLock()
		{
			// A fresh instance discards whatever holds the previous lock tracked.
			inputLock = new();
		}

		private void DisableAllPads()
		{
			for (int i = 0; i < Gamepad.all.Count; i++)
			{
				InputSystem.DisableDevice(Gamepad.all[i]);
			}
		}

		public override void OnDestroy()
		{
			Config.Disable();
		}

		/// <summary>
		/// Must be called even when locked!
		/// Otherwise some actions e.g. RMB could be triggered right when lock at first
		/// frame ends and <c>WasTriggered</c> checks if the action was triggered at all
		/// </summary>
		private void UpdateButtons()
		{
			var isOverUI = IsOverUI();

			foreach (MouseButtonState button in mouseButtons)
			{
				UpdateButton(button, isOverUI);
			}
		}

		private void UpdateButton(MouseButtonState state, bool isOverUI)
		{
			// Triggering & upping should be allowed even over UI, so Input hooks works better
			var isDown = Input.GetMouseButtonDown(state.index);
			var isUp = Input.GetMouseButtonUp(state.index);
			var time = GetUnscaledTime();

			// only allow state to register presses outside of UI
			if (!state.isDown && isDown && !isOverUI)
			{
				state.isDown = true;
				state.isDownFrame = true;
				state.lastDownTime = time;
				state.lastDownPos = Input.mousePosition;
			}

			// check if we are "dragging" - mouse should be down and moved for some distance
			// we need to check mouse distance because Input system caches deltas in lates update
			if (state.isDown && IsDrag(state))
			{
				state.isDragging = true;
			}

			// register any up cause registered mouse could be up outside of our UI - so don't check for overUI
			if (state.isDown && isUp)
			{
				// A release counts as a click only if no drag was recorded during the press. For
				// example, with the pick button moved 30 px at unknown dpi (threshold 20), the
				// release is an up frame but not a click.
				state.isClickFrame = !state.isDragging;
				state.isUpFrame = true;
				state.isDown = false; // mark state to not listen for input anymore
				state.isDragging = false;
				state.lastUpTime = time;
			}
			else
			{
				// This keeps isClickFrame true for exactly one frame.
				state.isClickFrame = false;
			}

			// reset any single frame presses
			if (!isDown)
			{
				state.isDownFrame = false;
			}

			if (!isUp)
			{
				state.isUpFrame = false;
			}
		}

		private bool IsDrag(MouseButtonState state)
		{
			// Only a button bound to picking, camera movement or camera rotation can ever enter
			// the dragging state.
			if (!IsAnyDragBindedTo(state))
			{
				return false;
			}

			if (Vector2.Distance(Input.mousePosition, state.lastDownPos) > CalculateMinDistanceToDrag())
			{
				return true;
			}

			return false;
		}

		private bool IsAnyDragBindedTo(MouseButtonState state)
		{
			if (Serviceable.ClientPrefsService.PickMouseButton.Value == state.index)
			{
				return true;
			}

			if (Serviceable.ClientPrefsService.CameraMovementMouseButton.Value == state.index)
			{
				return true;
			}

			if (Serviceable.ClientPrefsService.CameraRotationMouseButton.Value == state.index)
			{
				return true;
			}

			return false;
		}

		/// <remarks>
		///	Base on the EventSystem.
		/// </remarks>
		private const float defaultPixelDragThreshold = 20f;
		private float CalculateMinDistanceToDrag()
		{
			if (Mathf.Approximately(Screen.dpi, 0f))
			{
				return defaultPixelDragThreshold;
			}

			// The 20 px threshold scales with dpi relative to 160 and never goes below 20. At 320
			// dpi it becomes 40 px, and at 96 dpi it stays 20 px. Screen.dpi is 0 when unknown,
			// which takes the branch above.
			return Mathf.Max(defaultPixelDragThreshold, defaultPixelDragThreshold * Screen.dpi / 160);
		}

		public bool IsWorldClicked()
		{
			return IsWorldClicked(Serviceable.ClientPrefsService.PickMouseButton.Value);
		}

		public bool IsWorldClicked(int button)
		{
			// The index is checked with HasIndex before the array is read, so a button number from
			// prefs outside 0 to 2 gives false.
			return IsValidBind(button) && GetMouseButton(button).isClickFrame;
		}

		public bool IsWorldMouse()
		{
			return IsWorldMouse(Serviceable.ClientPrefsService.PickMouseButton.Value);
		}

		public bool IsWorldMouse(int button)
		{
			return IsValidBind(button) && GetMouseButton(button).isDown;
		}

		public bool IsWorldMouseDown(int button)
		{
			return IsValidBind(button) && GetMouseButton(button).isDownFrame;
		}

		public bool IsWorldMouseUp(int button)
		{
			return IsValidBind(button) && GetMouseButton(button).isUpFrame;
		}

		public bool IsWorldDragging(int button)
		{
			return IsValidBind(button) && GetMouseButton(button).isDragging;
		}

		private MouseButtonState GetMouseButton(int button)
		{
			return mouseButtons[button];
		}

		private bool IsValidBind(int button)
		{
			return mouseButtons.HasIndex(button);
		}

		private float GetUnscaledTime()
		{
			return Time.unscaledTime;
		}

		public void ResetInputDevices()
		{
			// Called from the Steam overlay callback in SteamService.
			Log.Info($"[INPUT] Reset {InputSystem.devices.Count} devices");
			foreach (var device in InputSystem.devices)
			{
				InputSystem.ResetDevice(device);
			}
		}

		/*========================================*\
		 *             Mouse Button State         *
		\*========================================*/

		private class MouseButtonState
		{
			/// <summary>
			/// Mouse button number passed to Input.GetMouseButtonDown and Input.GetMouseButtonUp.
			/// </summary>
			public readonly int index;

			public float lastDownTime;
			public float lastUpTime;

			public bool isClickFrame;
			public bool isDownFrame;
			public bool isUpFrame;
			public bool isDown;
			public bool isDragging;
			public bool wasDownOnUI;

			public Vector2 lastDownPos;

			public MouseButtonState(int index)
			{
				this.index = index;
			}
		}
	}
}
