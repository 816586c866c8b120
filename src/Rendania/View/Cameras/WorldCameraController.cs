/*
 * Each frame the window is focused and the world is loaded, keyboard input and mouse drags move
 * this object in its x/y plane, and the scroll wheel moves the camera's local z within zoomLimit.
 * Both run through SmoothDamp on unscaled time, so they keep working while game time is paused.
 * The movement and zoom locks stop player input; ZoomIn takes both and saves the position and
 * zoom, and ZoomOut animates back to them and releases the locks, so ZoomOut must follow a ZoomIn.
 * zoomFactor reports the zoom as a share of the limit range.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

namespace Rendania.View.Cameras
{
    public class WorldCameraController : WorldMB
    {
        [Header("Movement Settings")]
        [SerializeField]
        private float movementSmoothTime = .3f;

        [SerializeField]
        private float movementDragSmoothTime = .1f;

        [SerializeField]
        private float movementMaxVelocity = 80;

        /// <summary>
        /// Distance the movement target runs ahead of the position at sensitivity 1; SmoothDamp
        /// chases it, so it sets the pace up to the velocity cap.
        /// </summary>
        [SerializeField]
        private float movementSeed = 20;

        /// <summary>
        /// Multiplies both the target distance and the velocity cap while sprint is held.
        /// </summary>
        [SerializeField]
        private float shiftSpeedFactor = 2;

        [Header("Zoom Settings")]
        [SerializeField]
        private float zoomSmoothTime = .3f;

        [SerializeField]
        private float zoomMaxVelocity = 80;

        /// <summary>
        /// Local z change aimed at per unit of scroll: a notch of 1 aims 5 further.
        /// </summary>
        [SerializeField]
        private float zoomSeed = 5;

        /// <summary>
        /// SetZoom clamps the local z into this range: -20 gives zoomFactor 0, -8 gives 1, -14
        /// gives 0.5.
        /// </summary>
        [SerializeField]
        private Vector2 zoomLimit = new Vector2(-20, -8);

        [Header("Zoom In Animation")]
        [SerializeField]
        private float zoomInDuration = 1f;

        [SerializeField]
        private float zoomOutDuration = 1f;

        [SerializeField]
        private Ease zoomEase = Ease.InOutSine;

        /// <summary>
        /// The velocities are SmoothDamp state carried from frame to frame; keyboard and drag
        /// movement share movementVelocity.
        /// </summary>
        [Header("Preview")]
        public Vector3 movementVelocity;
        public Vector3 zoomVelocity;
        public float zoomFactor;

        private Vector3 movementInput;
        /// <summary>
        /// Pointer world position taken when the drag button went down.
        /// </summary>
        private Vector3 dragOrigin;
        /// <summary>
        /// Written by ZoomIn and read by ZoomOut; a second ZoomIn before ZoomOut replaces them.
        /// </summary>
        private Vector3 positionBeforeZoomIn;
        private float zoomBeforeZoomIn;

        public ILockable MovementLock { get; } = new Lockable();
        public ILockable ZoomLock { get; } = new Lockable();

        public Camera Camera => WorldController.MainCamera;

        void Update()
        {
            if (!Application.isFocused || !WorldServices.Loaded)
                return;

            UpdateMovement();
            UpdateZoom();
        }

        #region ANIMATIONS

        /// <summary>
        /// Zeroing the velocity keeps SmoothDamp from carrying old speed on after the tween. Takes
        /// no locks itself.
        /// </summary>
        public UniTask MoveTo(Vector3 target, Ease ease, float duration)
        {
            movementVelocity = Vector3.zero;
            return transform.DOMove(target, duration)
                .SetEase(ease)
                .AsyncWaitForCompletion()
                .AsUniTask();
        }

        // target: x and y of the point to look at, z of the camera's zoom
        public async UniTask ZoomIn(Vector3 target)
        {
            // Input is locked for the whole animation and released only at the end of ZoomOut.
            MovementLock.Lock(this);
            ZoomLock.Lock(this);
            positionBeforeZoomIn = transform.position;
            zoomBeforeZoomIn = Camera.transform.localPosition.z;

            // Started without awaiting so zoom and move run at the same time with equal durations.
            var zoom = ZoomTo(target.z, zoomInDuration);
            // The object keeps its own z; target.z goes to the camera's local z instead.
            await MoveTo(new Vector3(target.x, target.y, transform.position.z), zoomEase, zoomInDuration);
            await zoom;
        }

        public async UniTask ZoomOut()
        {
            var zoom = ZoomTo(zoomBeforeZoomIn, zoomOutDuration);
            await MoveTo(positionBeforeZoomIn, zoomEase, zoomOutDuration);
            await zoom;

            // Released only after both tweens have finished.
            MovementLock.Release(this);
            ZoomLock.Release(this);
        }

        /// <summary>
        /// The factor maps linearly onto the limits: 0 gives -20, 1 gives -8, 0.5 gives -14.
        /// </summary>
        public void ForceSetZoom(float factor)
        {
            zoomVelocity = Vector3.zero;
            SetZoom(Mathf.Lerp(zoomLimit.x, zoomLimit.y, factor));
        }

        private UniTask ZoomTo(float zoom, float duration)
        {
            // Zeroed so smooth zooming after the tween starts from rest. The tween target is not
            // clamped to zoomLimit and zoomFactor is not updated.
            zoomVelocity = Vector3.zero;
            var local = Camera.transform.localPosition;
            return Camera.transform.DOLocalMove(new Vector3(local.x, local.y, zoom), duration)
                .SetEase(zoomEase)
                .AsyncWaitForCompletion()
                .AsUniTask();
        }

        #endregion

        #region MOVEMENT

        private void UpdateMovement()
        {
            if (MovementLock.IsLocked())
                return;

            ReadKeysMovement();
            Move();
            UpdateDragMovement();
        }

        private void ReadKeysMovement()
        {
            // Cleared each frame, so no pressed key gives a zero vector and the target becomes the
            // current position.
            movementInput = Vector3.zero;

            if (MB.InputService.IsTriggering(MB.InputConfig.CameraForward))
                movementInput += Vector3.up;

            if (MB.InputService.IsTriggering(MB.InputConfig.CameraBackward))
                movementInput += Vector3.down;

            if (MB.InputService.IsTriggering(MB.InputConfig.CameraLeft))
                movementInput += Vector3.left;

            if (MB.InputService.IsTriggering(MB.InputConfig.CameraRight))
                movementInput += Vector3.right;

            // Diagonal input (1, 1, 0) becomes about (0.707, 0.707, 0), so it is no faster than
            // one key; opposite keys cancel to zero.
            movementInput.Normalize();
        }

        private void Move()
        {
            var factor = GetMovementFactor();
            // At sensitivity 1 without sprint the target is 20 units ahead and speed is capped at
            // 80; with sprint both double.
            var target = transform.position + movementInput * movementSeed * factor;

            transform.position = Vector3.SmoothDamp(transform.position, target, ref movementVelocity,
                movementSmoothTime, movementMaxVelocity * factor, Time.unscaledDeltaTime);
        }

        private float GetMovementFactor()
        {
            var factor = MB.ClientPrefsService.CameraKeyboardSensitivity.Value;

            if (MB.InputService.IsTriggering(MB.InputConfig.CameraSprint))
                factor *= shiftSpeedFactor;

            return factor;
        }

        private void UpdateDragMovement()
        {
            var button = MB.ClientPrefsService.CameraMovementMouseButton.Value;

            // The origin is taken on the press frame only; later drag frames compare against it.
            if (MB.InputService.IsWorldMouseDown(button))
                dragOrigin = WorldInputService.PointerPosition.Value;

            if (MB.InputService.IsWorldDragging(button))
                ReadDragMovement();
        }

        private void ReadDragMovement()
        {
            // Origin minus current pointer moves the object against the pointer's motion, scaled
            // by the mouse sensitivity.
            var direction = dragOrigin - WorldInputService.PointerPosition.Value;
            // Zeroing z keeps dragging from changing the object's depth.
            direction.z = 0;
            var target = transform.position + direction * MB.ClientPrefsService.CameraMouseSensitivity.Value;

            // Drag uses its own shorter smooth time and no sprint factor.
            transform.position = Vector3.SmoothDamp(transform.position, target, ref movementVelocity,
                movementDragSmoothTime, movementMaxVelocity, Time.unscaledDeltaTime);
        }

        #endregion

        #region ZOOM

        private void UpdateZoom()
        {
            if (ZoomLock.IsLocked())
                return;

            // Scrolling over UI does not zoom.
            var change = MB.InputService.IsOverUI() ? 0 : Input.mouseScrollDelta.y;

            if (MB.ClientPrefsService.CameraZoomInversion.Value)
                change *= -1;

            ChangeZoom(change);
        }

        private void ChangeZoom(float change)
        {
            var local = Camera.transform.localPosition;
            // The target lies scroll × zoomSeed from the current z; with no scroll it is the
            // current z, so zoomVelocity dies down.
            var target = new Vector3(local.x, local.y, local.z + change * zoomSeed);

            SetZoom(Vector3.SmoothDamp(local, target, ref zoomVelocity, zoomSmoothTime, zoomMaxVelocity,
                Time.unscaledDeltaTime).z);
        }

        private void SetZoom(float zoom)
        {
            // Clamped after SmoothDamp, so scrolling past a limit holds the camera at the limit.
            zoom = Mathf.Clamp(zoom, zoomLimit.x, zoomLimit.y);
            var local = Camera.transform.localPosition;
            Camera.transform.localPosition = new Vector3(local.x, local.y, zoom);
            // For example -11 gives (-11 + 20) / 12 = 0.75.
            zoomFactor = (zoom - zoomLimit.x) / (zoomLimit.y - zoomLimit.x);
        }

        #endregion
    }
}
