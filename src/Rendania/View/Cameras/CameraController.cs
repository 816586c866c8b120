/*
 * Drives the camera from keyboard, mouse, screen edges and gamepad through three nested parts:
 * this transform holds the pan position, the rotator holds the rotation, and the main camera's
 * local z is the zoom distance. Each focused frame, Update runs movement, then zoom, then
 * rotation, and then clamps the pan position to bounds unless debug flying is on. Most motion uses
 * SmoothDamp toward a point some distance ahead of the current value, timed with unscaled time.
 * LateUpdate copies position, rotation and zoom into the camera state, and SetUp restores them
 * once the game is ready.
 */
using DG.Tweening;
using Rendania.Model;
using Rendania.Model.State;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Rendania.View.Cameras
{
    public class CameraController : GameMB
    {
        /// <summary>
        /// When set, gamepad sticks and the trigger drive movement, rotation and zoom, and stick
        /// rotation replaces the mouse and key rotation path.
        /// </summary>
        public bool controllerSupport;

        [Header("Debug options")]
        public bool debugFlying;

        /// <summary>
        /// Width in screen pixels of the band along each window edge that triggers edge scrolling;
        /// with 5, a pointer at x ≤ 5 or x ≥ width − 5 pans sideways.
        /// </summary>
        public float ScreenEdgeBorderThickness = 5f;

        /// <summary>
        /// SmoothDamp times for key and edge panning: the first applies while input is present, the
        /// "Down" one while easing to a stop after input ends.
        /// </summary>
        [Header("Movement Settings")]
        [SerializeField]
        private float movementSmoothTime = 1;

        [SerializeField]
        private float movementSmoothDownTime = 1;

        /// <summary>
        /// The same pair for mouse-drag panning, chosen by whether the drag offset is longer than
        /// 0.01.
        /// </summary>
        [SerializeField]
        private float movementDragSmoothTime = .1f;

        [SerializeField]
        private float movementDragSmoothDownTime = .2f;

        [SerializeField]
        private float movementMaxVelocity = 80;

        /// <summary>
        /// Distance ahead of the current position that one unit of key input aims at, scaled by the
        /// movement factor; movementMaxVelocity caps how fast that point is approached.
        /// </summary>
        [SerializeField]
        private float movementSeed = 80;

        /// <summary>
        /// Multiplier on the movement factor while the sprint input is held; with 2, a sensitivity
        /// of 1 becomes 2, doubling both the look-ahead distance and the speed cap.
        /// </summary>
        [SerializeField]
        private float shiftSpeedFactor = 2;

        /// <summary>
        /// Used only while following a target, in place of the key movement settings.
        /// </summary>
        [Header("Movement Target Settings")]
        [SerializeField]
        private float movementToTargetSmoothTime = 1;

        [SerializeField]
		private float movementToTargetMaxVelocity = 40;

        /// <summary>
        /// When off, mouse and key rotation are ignored; debug flying and gamepad rotation don't
        /// read it.
        /// </summary>
        [Header("Rotation settings")]
        [SerializeField]
        private bool regularRotation = true;

        [SerializeField]
        private float rotationSmoothTime = 1;

        [SerializeField]
        private float rotationSmoothDownTime = 1;

        [SerializeField]
        private float rotationMaxVelocity = 800;

        /// <summary>
        /// Degrees of target offset per unit of rotation input, times the rotation sensitivity; a
        /// 2-pixel drag aims 2200 degrees ahead, so the turn in practice runs at the velocity cap.
        /// </summary>
        [SerializeField]
        private float rotationSpeed = 1100;

        [Header("Zoom Settings")]
        [SerializeField]
        private float zoomSmoothTime = 1;

        [SerializeField]
        private float zoomSmoothDownTime = 1;

        [SerializeField]
        private float zoomMaxVelocity = 80;

        /// <summary>
        /// Local z distance the zoom target moves per unit of scroll or trigger input.
        /// </summary>
        [SerializeField]
        private float zoomSeed = 80;

        /// <summary>
        /// Allowed range of the camera's local z, lower bound in x and upper in y; zoomFactor maps
        /// them to 0 and 1.
        /// </summary>
        [SerializeField]
        private Vector2 zoomLimit = new Vector2(-20, -8);

        /// <summary>
        /// movementVelocity is shared by target following, key panning and drag panning, so speed
        /// carries over when one hands off to another.
        /// </summary>
        [Header("Preview")]
        public Vector3 movementVelocity;

        public Vector3 rotationVelocity;
        public Vector3 zoomVelocity;
        /// <summary>
        /// Normalised zoom, 0 at zoomLimit.x and 1 at zoomLimit.y, recomputed after every zoom step
        /// and read by Listener3D.
        /// </summary>
        public float zoomFactor;
        public float debugFlyingRotationSpeed = 10;
        public float stickRotationSpeed = 1;
        public float controllerSensitivity = 1;
        public float controllerZoomSensitivity = 1;
        /// <summary>
        /// Transform to glide toward; while set, key, edge and drag panning are skipped, and any
        /// key, edge or cancel input clears it.
        /// </summary>
        public Transform target;

        [Header("Refs")]
        [SerializeField]
        private Transform rotator;

        [SerializeField]
        private Transform rotationMarker;

        /// <summary>
        /// Direction of key and edge input for the current frame, rebuilt and normalised before
        /// each Move.
        /// </summary>
        private Vector3 movementInput;
        private Vector3 rotationInput;
        /// <summary>
        /// Pointer position from the previous frame, used only by debug-flying mouse look.
        /// </summary>
        private Vector3 lastMousePosition;
        /// <summary>
        /// Pointer position recorded when the movement mouse button went down; drag panning
        /// measures from it.
        /// </summary>
        private Vector3 dragOrigin;
        private CameraBoundsCalculator cameraBounds;

        public ILockable MovementLock { get; } = new Lockable();
        public ILockable ZoomLock { get; } = new Lockable();
        public ILockable RotationLock { get; } = new Lockable();

        public Camera Camera => GameController.MainCamera;
        public CameraState State => StateService.Camera;
        public Transform CameraTransform => GameController.MainCamera.transform;

        void Start()
        {
            // Bounds are built here but applied only in Update, after all movement for the frame.
            cameraBounds = new CameraBoundsCalculator();
            Cursor.visible = true;
            // Restoring the saved view needs the game state, so it waits until the game reports
            // ready.
            CallWhenGameReady(SetUp);
        }

        private void SetUp()
        {
            // a new settlement opens over its hearth, where the camera's reset brings it
            if (State.position == Vector3.zero)
            {
                // Returning here leaves the rotator and zoom at their scene values.
                transform.position = StateService.World.origin.ToWorld();
                return;
            }

            // Restores the three parts written by LateUpdate, keeping the camera's local x and y
            // and replacing only z.
            rotator.rotation = State.rotation;
            transform.position = State.position;
            Camera.transform.localPosition =
                new Vector3(
                    Camera.transform.localPosition.x,
                    Camera.transform.localPosition.y,
                    State.zoom);
        }

        void Update()
        {
            // Nothing moves while the window is unfocused, so keys pressed in other windows don't
            // pan the camera.
            if (!Application.isFocused)
                return;

            if (Debug.isDebugBuild || Application.isEditor)
            {
                // F1 toggles the movement lock, only in debug builds or the editor.
                if (Input.GetKeyDown(KeyCode.F1))
                    MovementLock.SwitchLock(this, !MovementLock.IsLocked());
            }

            UpdateMovement();
            ManageZoom();
            ManageRotation();

            if (!debugFlying)
            {
                // Clamping comes last so panning, dragging and target following all end inside the
                // bounds; debug flying may leave them.
                transform.position = cameraBounds.ClampPosition(transform.position);
            }
        }

        private void ManageRotation()
        {
            if (RotationLock.IsLocked())
                return;

            // Free-look mode: the mouse turns the rotator, the right stick turns the camera
            // itself, and the method returns before the normal rotation path.
            if (debugFlying)
            {
                if (Input.GetMouseButton(0))
                {
                    Vector3 moved;
                    // A previous position outside the window gives zero movement, so the view
                    // doesn't jump when the pointer re-enters.
                    if (lastMousePosition.x >= 0 && lastMousePosition.y >= 0 &&
                        lastMousePosition.x <= Screen.width && lastMousePosition.y <= Screen.height)
                    {
                        moved = Input.mousePosition - lastMousePosition;
                    }
                    else
                    {
                        moved = Vector3.zero;
                    }

                    // Horizontal pointer motion turns around world up and vertical motion around
                    // left; a 10-pixel move right at speed 10 and 0.016 s adds 1.6 degrees.
                    Vector3 rot = Vector3.up * Time.unscaledDeltaTime * debugFlyingRotationSpeed * moved.x;
                    rot += Vector3.left * Time.unscaledDeltaTime * debugFlyingRotationSpeed * moved.y;
                    Rotate(rot);
                }

                // Stored every frame, even without the button, so the first frame of a press
                // measures from a fresh position.
                lastMousePosition = Input.mousePosition;

                if (controllerSupport)
                {
                    var rot = new Vector3(Input.GetAxis("RightStickX"), Input.GetAxis("RightStickY")) *
                              GetPadRotationSpeed() * Time.unscaledDeltaTime;

                    // A 0.05 dead zone ignores small stick values; after rotating, roll is zeroed
                    // so the horizon stays level.
                    if (rot.magnitude > .05f)
                    {
                        CameraTransform.Rotate(rot, Space.Self);
                        rot = CameraTransform.rotation.eulerAngles;
                        rot.z = 0;
                        CameraTransform.rotation = Quaternion.Euler(rot);
                    }
                }

                return;
            }

            if (controllerSupport)
            {
                // The stick rotates directly without smoothing; Rotate runs every frame, so the
                // rotation event fires even with the stick centred, and the return skips mouse and
                // key rotation.
                Rotate(new Vector3(Input.GetAxis("RightStickX"), Input.GetAxis("RightStickY")) *
                       GetPadRotationSpeed() * Time.unscaledDeltaTime);

                return;
            }

            if (regularRotation)
            {
                ReadRegularRotation();
                UpdateRegularRotation();
            }
        }

        private float GetPadRotationSpeed()
        {
            return stickRotationSpeed * MB.ClientPrefsService.CameraRotationSensitivity.Value;
        }

        private void ReadRegularRotation()
        {
            // Cleared first so that with no input the next step only eases out the remaining
            // velocity.
            rotationInput = Vector3.zero;

            if (MB.InputService.IsWorldDragging(MB.ClientPrefsService.CameraRotationMouseButton.Value))
            {
                // Pointer travel as previous minus current x, so dragging right gives a negative
                // value unless the inversion preference flips it.
                var diff = MB.InputService.PointerLastScreenPosition.Value.x - MB.InputService.PointerScreenPosition.Value.x;

                rotationInput = new Vector3(0, MB.ClientPrefsService.CameraRotationInversion.Value ? -diff : diff, 0);
            }
            else if (MB.InputService.IsTriggering(MB.InputConfig.CameraRotateLeft))
            {
                // Keys give a fixed 0.6, positive for left; a drag takes priority over both keys.
                rotationInput = new Vector3(0, .6f, 0);
            }
            else if (MB.InputService.IsTriggering(MB.InputConfig.CameraRotateRight))
            {
                rotationInput = new Vector3(0, -.6f, 0);
            }
        }

        private void UpdateRegularRotation()
        {
            var time = rotationInput.magnitude > .01f ? rotationSmoothTime : rotationSmoothDownTime;
            // Target is the current angles plus input times speed, so the velocity cap, not the
            // target, bounds how fast it turns.
            var newRot = rotator.rotation.eulerAngles + rotationInput * GetRotationSpeed();
            rotator.rotation = Quaternion.Euler(Vector3.SmoothDamp(rotator.rotation.eulerAngles, newRot,
                ref rotationVelocity, time, GetMaxRotationVelocity(), Time.unscaledDeltaTime));

            // The event fires only while the y velocity exceeds 10, not during the slow tail of
            // the damping.
            if (Mathf.Abs(rotationVelocity.y) > 10)
                GameBlackboardService.OnCameraRotated.OnNext(CameraTransform);
        }

        private float GetRotationSpeed()
        {
            return rotationSpeed * MB.ClientPrefsService.CameraRotationSensitivity.Value;
        }

        private float GetMaxRotationVelocity()
        {
            // The cap scales with sensitivity like the speed does, so higher sensitivity turns
            // faster, not just further.
            return rotationMaxVelocity *
                   MB.ClientPrefsService.CameraRotationSensitivity.Value;
        }

        private void ManageZoom()
        {
            if (ZoomLock.IsLocked())
                return;

            // Scroll is dropped while the pointer is over UI, so scrolling a panel doesn't zoom.
            var change = EventSystem.current.IsPointerOverGameObject() ? 0 : Input.mouseScrollDelta.y;

            if (controllerSupport && !debugFlying)
            {
                // Trigger zoom adds to scroll; the inversion preference applies only in the else
                // branch, so it has no effect while controller zoom is active.
                change += Input.GetAxis("Trigger") * controllerZoomSensitivity;
            }
            else if (MB.ClientPrefsService.CameraZoomInversion.Value)
            {
                change *= -1;
            }

            // Called every frame, even with zero change, so zoom eases to rest.
            ChangeZoom(change);
        }

        private void ChangeZoom(float change)
        {
            var time = Mathf.Abs(change) > .01f ? zoomSmoothTime : zoomSmoothDownTime;
            // With zoomSeed 80, one scroll notch aims 80 units along z, and zoomMaxVelocity paces
            // the approach.
            var target = Camera.transform.localPosition.z + change * zoomSeed;

            // Only z of the damped vector is kept; local x and y are written back from the current
            // position below.
            var zoom = Vector3.SmoothDamp(Camera.transform.localPosition, new Vector3(0, 0, target), ref zoomVelocity,
                    time, zoomMaxVelocity, Time.unscaledDeltaTime)
                .z;
            // Clamped after damping, so z stays within the limits even when the target lies beyond
            // them.
            zoom = Mathf.Clamp(zoom, zoomLimit.x, zoomLimit.y);

            Camera.transform.localPosition =
                new Vector3(Camera.transform.localPosition.x, Camera.transform.localPosition.y, zoom);

            // With limits (-20, -8), z = -14 gives (−14 + 20) / 12 = 0.5.
            zoomFactor = (zoom - zoomLimit.x) / (zoomLimit.y - zoomLimit.x);
        }

        private void Rotate(Vector3 rotation)
        {
            // Rotates in world space, then drops roll; every call notifies rotation listeners.
            rotator.Rotate(rotation, Space.World);
            rotation = rotator.rotation.eulerAngles;
            rotation.z = 0;
            rotator.rotation = Quaternion.Euler(rotation);
            GameBlackboardService.OnCameraRotated.OnNext(CameraTransform);
        }

        void LateUpdate()
        {
            // Saved every frame once services are loaded, so the state holds the last view for
            // SetUp to restore.
            if (GameServices.Loaded)
            {
                State.position = transform.position;
                State.rotation = rotator.rotation;
                State.zoom = Camera.transform.localPosition.z;
            }
        }

        private void UpdateMovement()
        {
            // Both checks run before anything moves, so manual input breaks target following in
            // the same frame.
            var detected = KeysInputDetected();
            var edge = EdgeInputDetected();

            if (detected || edge || MB.InputService.WasCanceled())
            {
                target = null;
            }

            if (target != null)  // automatic movement towards target
            {
                // Target following uses its own smooth time and speed cap, and runs before the
                // lock check, so it works while movement is locked.
                transform.position = Vector3.SmoothDamp(transform.position, target.position, ref movementVelocity
                    , movementToTargetSmoothTime, movementToTargetMaxVelocity, Time.unscaledDeltaTime);

                return;
            }

            if (MovementLock.IsLocked())
            {
                return;
            }

            // Normalize makes diagonal input as fast as straight input, e.g. forward plus right
            // becomes (0.71, 0, 0.71), and leaves zero input at zero.
            movementInput = Vector3.zero;
            ReadKeysMovement();
            movementInput.Normalize();
            // Move runs even with no input so the shared velocity decays; the detected flag picks
            // keyboard or mouse sensitivity.
            Move(GetRotationAnchor(), GetMovementFactor(detected));
            // Drag and controller movement run after key movement and change the same position
            // again in this frame.
            UpdateDragMovement();
            UpdateControllerMovement();
        }

        private void UpdateDragMovement()
        {
            if (MB.InputService.IsWorldMouseDown(MB.ClientPrefsService.CameraMovementMouseButton.Value))
            {
                // Recorded on press so each drag frame measures total travel from that point.
                dragOrigin = GameInputService.PointerPosition.Value;
            }

            if (MB.InputService.IsWorldDragging(MB.ClientPrefsService.CameraMovementMouseButton.Value))
            {
                ReadDragMovement();
            }
        }

        private void ReadDragMovement()
        {
            // Offset from the current pointer back to the press point, turned from this
            // transform's local axes into world space, so the camera moves opposite to the
            // pointer's travel.
            var direction = transform.TransformDirection(dragOrigin - GameInputService.PointerPosition.Value);
            var target = transform.position + direction;
            // Shares movementVelocity and movementMaxVelocity with key panning but uses the drag
            // smooth times.
            var time = direction.magnitude > .01f ? movementDragSmoothTime : movementDragSmoothDownTime;

            transform.position = Vector3.SmoothDamp(transform.position, target, ref movementVelocity, time, movementMaxVelocity, Time.unscaledDeltaTime);
        }

        private void UpdateControllerMovement()
        {
            if (!controllerSupport)
                return;

            if (!debugFlying)
            {
                // The left stick moves along rotationMarker's axes, without smoothing.
                var vector = GetControllerInput() * controllerSensitivity;
                transform.Translate(vector, rotationMarker);

                return;
            }

            var debugVector = GetControllerInput() * controllerSensitivity;
            // In debug flying the stick moves the camera itself along its own axes, with the
            // trigger as vertical.
            CameraTransform.Translate(debugVector, Space.Self);
        }

        private Transform GetRotationAnchor()
        {
            // Key panning is oriented by rotationMarker in normal play and by the rotator in debug
            // flying, where its pitch also tilts the movement.
            if (!debugFlying)
                return rotationMarker;

            return rotator;
        }

        private float GetMovementFactor(bool keyboard)
        {
            // A held movement mouse button counts as keyboard here, since KeysInputDetected
            // includes it; edge-only movement uses mouse sensitivity.
            float factor = keyboard ? MB.ClientPrefsService.CameraKeyboardSensitivity.Value : MB.ClientPrefsService.CameraMouseSensitivity.Value;

            if (MB.InputService.IsTriggering(MB.InputConfig.CameraSprint))
            {
                factor *= shiftSpeedFactor;
            }

            return factor;
        }

        private void Move(Transform rotationAnchor, float factor)
        {
            var dir = rotationAnchor.TransformDirection(movementInput);

            // With forward input, factor 1 and seed 80, the target is 80 units ahead and the
            // approach is capped at movementMaxVelocity times factor per second.
            var target = transform.position + dir * movementSeed * factor;
            var time = dir.magnitude > .01f ? movementSmoothTime : movementSmoothDownTime;

            transform.position = Vector3.SmoothDamp(transform.position, target, ref movementVelocity, time, movementMaxVelocity * factor, Time.unscaledDeltaTime);
        }

        private bool EdgeInputDetected()
        {
            if (!EdgeScrollingEnabled())
                return false;

            // Any of the four edge bands counts; unlike ReadKeysMovement, this doesn't check focus
            // or window bounds.
            return Input.mousePosition.y >= Screen.height - ScreenEdgeBorderThickness ||
                   Input.mousePosition.y <= ScreenEdgeBorderThickness ||
                   Input.mousePosition.x <= ScreenEdgeBorderThickness ||
                   Input.mousePosition.x >= Screen.width - ScreenEdgeBorderThickness;
        }

        private bool EdgeScrollingEnabled()
        {
            return MB.ClientPrefsService.CameraEdgeScrolling.Value;
        }

        private bool KeysInputDetected()
        {
            // True for any panning key or the movement mouse button held over the world; used to
            // clear the target and pick keyboard sensitivity.
            return MB.InputService.IsWorldMouse(MB.ClientPrefsService.CameraMovementMouseButton.Value) ||
                MB.InputService.IsTriggering(MB.InputConfig.CameraForward) ||
                MB.InputService.IsTriggering(MB.InputConfig.CameraBackward) ||
                MB.InputService.IsTriggering(MB.InputConfig.CameraLeft) ||
                MB.InputService.IsTriggering(MB.InputConfig.CameraRight);
        }

        private void ReadKeysMovement()
        {
            var pos = Input.mousePosition;
            var width = Screen.width;
            var height = Screen.height;

            // An unfocused window or a pointer outside it gives no key or edge input, unless the
            // preference allows panning outside the main screen.
            if (!IsInFocus(pos, width, height))
                return;

            if (MB.InputService.IsTriggering(MB.InputConfig.CameraForward) ||
                EdgeScrollingEnabled() && pos.y >= height - ScreenEdgeBorderThickness)
            {
                // Each term adds unscaledDeltaTime, but the later Normalize discards that length;
                // opposite keys cancel to zero.
                movementInput += Vector3.forward * Time.unscaledDeltaTime;
            }

            if (MB.InputService.IsTriggering(MB.InputConfig.CameraBackward) ||
                EdgeScrollingEnabled() && pos.y <= ScreenEdgeBorderThickness)
            {
                movementInput -= Vector3.forward * Time.unscaledDeltaTime;
            }

            if (MB.InputService.IsTriggering(MB.InputConfig.CameraLeft) ||
                EdgeScrollingEnabled() && pos.x <= ScreenEdgeBorderThickness)
            {
                movementInput += Vector3.left * Time.unscaledDeltaTime;
            }

            if (MB.InputService.IsTriggering(MB.InputConfig.CameraRight) ||
                EdgeScrollingEnabled() && pos.x >= width - ScreenEdgeBorderThickness)
            {
                movementInput += Vector3.right * Time.unscaledDeltaTime;
            }
        }

        private bool IsInFocus(Vector3 pos, int width, int height)
        {
            if (!Application.isFocused)
                return false;

            return MB.ClientPrefsService.PanCameraOutsideMainScreen.Value ||
                   IsPointerInsideGameWindow(pos, width, height);
        }

        private bool IsPointerInsideGameWindow(Vector3 pos, int width, int height)
        {
            // Right and top bounds are exclusive.
            return pos.x >= 0 && pos.y >= 0 && pos.x < width && pos.y < height;
        }

        private Vector3 GetControllerInput()
        {
            // The trigger gives vertical movement only in debug flying; otherwise the stick maps
            // to x and z.
            return new Vector3(Input.GetAxis("LeftStickX"), debugFlying ? Input.GetAxis("Trigger") : 0,
                Input.GetAxis("LeftStickY"));
        }
    }
}
