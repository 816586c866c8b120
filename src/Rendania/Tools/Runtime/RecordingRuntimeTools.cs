/*
 * Console commands for capturing footage. Rec sets several write-only switches together. UI layers
 * are hidden by clearing their bits in the overlay camera's culling mask and by disabling the main
 * canvas. The cursor is hidden, and the in-game pointer is locked or released through blackboard
 * events. Gamepad camera speeds set through the console are kept in static fields and reapplied
 * whenever Rec runs. The time-lapse commands unpause the game and pass offsets and scaled speeds
 * to the time-lapse director.
 */
using Rendania.Services;
using Rendania.View.Cameras;
using Rendania.WorldMap.UI;
using QFSW.QC;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Rendania.Tools.Runtime
{
    public class RecordingRuntimeTools : Services.Serviceable
    {
        const string hudLayer = "UI";
        const string worldUILayer = "WorldUI";
        const string hudTooltipsLayer = "Tooltips";
        const string worldTooltipsLayer = "WorldTooltips";

        private static Camera OverlayCamera => BlackboardService.OverlayCamera.Value;
        private static CameraController CameraController => GameController.CameraController;
        /// <summary>
        /// Only the parameterless Rec flips this flag; Rec(bool) leaves it unchanged, so the next
        /// Rec() flips from whatever the toggle last set.
        /// </summary>
        private static bool isRec;

        [Command("rec.mode", "Toggles recording mode, which hides all UI, the cursor and the in-game pointer.")]
        public static void Rec()
        {
            isRec = !isRec;
            Rec(isRec);
        }

        [Command("rec.mode", "Turns recording mode, which hides all UI, the cursor and the in-game pointer, on or off.")]
        public static void Rec(bool isOn)
        {
            // Every switch takes the inverse of isOn: turning recording on hides the UI, locks the
            // pointer and hides the cursor, and turning it off undoes all three.
            RenderAllUI = !isOn;
            InGamePointerActive = !isOn;
            CursorVisible = !isOn;
            // Also reapplies any gamepad speeds that were set through the console in this session.
            RestorePadSpeeds();
        }

        #region SettingsDebugger
        /// <summary>
        /// Last values given to the pad speed commands; the fields start at 0, which is read as
        /// "never set".
        /// </summary>
        static float padMoveSpeed;
        static float padZoomSpeed;
        static float padRotSpeed;

        static void RestorePadSpeeds()
        {
            // A zero is treated as unset and skipped, so a speed deliberately set to 0 is never
            // put back here.
            if (padMoveSpeed != 0)
            {
                ControllerMovememntSpeed = padMoveSpeed;
            }

            if (padZoomSpeed != 0)
            {
                ControllerZoomSpeed = padZoomSpeed;
            }

            if (padRotSpeed != 0)
            {
                ControllerRotationSpeed = padRotSpeed;
            }
        }

        [Command("rec.tween-unscaled", "Sets whether tweens run independent of the time scale.")]
        public static bool TweenUpdateMode
        {
            // Changes the default that DOTween uses for tweens created after this call.
            set => DG.Tweening.DOTween.defaultTimeScaleIndependent = value;
        }

        [Command("rec.hud", "Shows or hides the HUD layer.")]
        public static bool EnableHUD
        {
            set => SwitchLayer(hudLayer, value);
        }

        [Command("rec.vsync", "Gets or sets whether VSync is on.")]
        public static bool VSync
        {
            // Reads true only when the count is exactly 1, so syncing on every second frame (a
            // count of 2) reads false.
            get => QualitySettings.vSyncCount == 1;
            set => QualitySettings.vSyncCount = value ? 1 : 0;
        }

        [Command("rec.tooltips", "Shows or hides the HUD tooltips layer.")]
        public static bool EnableTooltips
        {
            set => SwitchLayer(hudTooltipsLayer, value);
        }

        [Command("rec.world-tooltips", "Shows or hides the world tooltips layer.")]
        public static bool EnableWorldTooltips
        {
            set => SwitchLayer(worldTooltipsLayer, value);
        }

        [Command("rec.world-ui", "Shows or hides the world UI layer.")]
        public static bool EnableWorldUI
        {
            set => SwitchLayer(worldUILayer, value);
        }

        [Command("rec.all-ui", "Shows or hides all UI layers and the main canvas.")]
        public static bool RenderAllUI
        {
            set
            {
                EnableHUD = value;
                EnableWorldUI = value;
                EnableTooltips = value;
                EnableWorldTooltips = value;
                // The null-conditional skips the canvas step when no main canvas is registered;
                // the layer masks are still changed.
                BlackboardService.MainCanvas.Value?.SetActive(value);
            }
        }

        [Command("rec.fly", "Turns the flying debug camera on or off.")]
        public static bool Fly
        {
            set => SwitchFlyCamera(value);
        }

        [Command("rec.reset-camera", "Resets the camera.")]
        public static void ResetCamera()
            => CameraController.GetComponent<CameraReseter>().Reset();

        [Command("rec.cursor", "Shows or hides the cursor.")]
        public static bool CursorVisible
        {
            set => Cursor.visible = value;
        }

        [Command("rec.pointer", "Releases or locks the in-game pointer.")]
        public static bool InGamePointerActive
        {
            set => SwitchInGamePointer(value);
        }

        [Command("rec.pad-support", "Gets or sets whether the camera takes gamepad input.")]
        public static bool ControllerSupport
        {
            get => CameraController.controllerSupport;
            set => CameraController.controllerSupport = value;
        }

        [Command("rec.pad-move-speed", "Gets or sets the gamepad camera movement speed.")]
        public static float ControllerMovememntSpeed
        {
            get => CameraController.controllerSensitivity;
            set
            {
                // Stored so that RestorePadSpeeds, which every Rec call runs, can put this value
                // back.
                padMoveSpeed = value;
                CameraController.controllerSensitivity = value;
            }
        }

        [Command("rec.pad-zoom-speed", "Gets or sets the gamepad camera zoom speed.")]
        public static float ControllerZoomSpeed
        {
            get => CameraController.controllerZoomSensitivity;
            set
            {
                padZoomSpeed = value;
                CameraController.controllerZoomSensitivity = value;
            }
        }

        [Command("rec.pad-rotation-speed", "Gets or sets the gamepad camera rotation speed.")]
        public static float ControllerRotationSpeed
        {
            get => CameraController.stickRotationSpeed;
            set
            {
                padRotSpeed = value;
                CameraController.stickRotationSpeed = value;
            }
        }

        #endregion

        #region TimeLapseDebugger
        [Command("rec.orbit", "Unpauses the game and starts a time-lapse orbiting the camera at the given offset and speed.")]
        public static void StartOrbitTimeLapse(float offsetX, float offsetY, float offsetZ, float orbitSpeed)
            => StartOrbitArcTimeLapse(offsetX, offsetY, offsetZ, orbitSpeed, 0);

        [Command("rec.orbit-arc", "Unpauses the game and starts a time-lapse orbiting and zooming the camera with default values.")]
        public static void StartOrbitArcTimeLapse()
            => StartOrbitArcTimeLapse(10, 16, -10, 5, -2);

        [Command("rec.orbit-arc", "Unpauses the game and starts a time-lapse orbiting and zooming the camera at the given offset and speeds.")]
        public static void StartOrbitArcTimeLapse(float offsetX, float offsetY, float offsetZ, float orbitSpeed,
                                                  float zoomSpeed)
        {
            TimeScaleService.Unpause(false);
            // The console takes speeds in thousandths, e.g. an orbitSpeed of 5 and a zoomSpeed of
            // -2 reach the director as 0.005 and -0.002.
            Recording.TimelapseRecordingDirector.instance.StartOrbiting(offsetX, offsetY, offsetZ, orbitSpeed / 1000f,
                                                                        zoomSpeed / 1000f);
        }

        [Command("rec.zoom", "Unpauses the game and starts a time-lapse zooming the camera with default values.")]
        public static void StartZoomTimeLapse() => StartZoomTimeLapse(0, -4, 4, -.1f);

        [Command("rec.zoom", "Unpauses the game and starts a time-lapse zooming the camera from the given angle and height at the given speed.")]
        public static void StartZoomTimeLapse(float yaw, float pitch, float initialHeight, float speed)
        {
            TimeScaleService.Unpause(false);
            // The command takes pitch before initial height, but StartZooming receives height
            // before pitch; the speed is passed on unscaled.
            Recording.TimelapseRecordingDirector.instance.StartZooming(yaw, initialHeight, pitch, speed);
        }
        #endregion

        #region SwitchingFunctions
        static void SwitchLayer(string name, bool value)
        {
            if (value)
            {
                // LayerMask.NameToLayer gives the layer index and 1 << index gives its bit, e.g.
                // index 5 gives the bit value 32; OR adds that layer to what the overlay camera
                // draws.
                OverlayCamera.cullingMask = OverlayCamera.cullingMask |= 1 << LayerMask.NameToLayer(name);
            }
            else
            {
                // AND with the inverted bit removes only that layer and leaves the other bits as
                // they were.
                OverlayCamera.cullingMask = OverlayCamera.cullingMask &= ~(1 << LayerMask.NameToLayer(name));
            }
        }

        static void SwitchFlyCamera(bool value)
        {
            CameraController.debugFlying = value;
        }

        static void SwitchInGamePointer(bool value)
        {
            if (value)
            {
                // Both streams carry "Debug" as the payload; true releases the pointer and false
                // locks it.
                GameBlackboardService.OnPointerReleased.OnNext("Debug");
            }
            else
            {
                GameBlackboardService.OnPointerLocked.OnNext("Debug");
            }    
        }        
        #endregion
    }
}
