using Rendania.Services;
using Rendania.View.Cameras;
using Rendania.WorldMap.UI;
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
        private static bool isRec;

        public static void Rec()
        {
            isRec = !isRec;
            Rec(isRec);
        }

        public static void Rec(bool isOn)
        {
            RenderAllUI = !isOn;
            InGamePointerActive = !isOn;
            CursorVisible = !isOn;
            RestorePadSpeeds();
        }

        #region SettingsDebugger
        static float padMoveSpeed;
        static float padZoomSpeed;
        static float padRotSpeed;

        static void RestorePadSpeeds()
        {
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

        public static bool TweenUpdateMode
        {
            set => DG.Tweening.DOTween.defaultTimeScaleIndependent = value;
        }

        public static bool EnableHUD
        {
            set => SwitchLayer(hudLayer, value);
        }

        public static bool VSync
        {
            get => QualitySettings.vSyncCount == 1;
            set => QualitySettings.vSyncCount = value ? 1 : 0;
        }

        public static bool EnableTooltips
        {
            set => SwitchLayer(hudTooltipsLayer, value);
        }

        public static bool EnableWorldTooltips
        {
            set => SwitchLayer(worldTooltipsLayer, value);
        }

        public static bool EnableWorldUI
        {
            set => SwitchLayer(worldUILayer, value);
        }

        public static bool RenderAllUI
        {
            set
            {
                EnableHUD = value;
                EnableWorldUI = value;
                EnableTooltips = value;
                EnableWorldTooltips = value;
                BlackboardService.MainCanvas.Value?.SetActive(value);
            }
        }

        public static bool Fly
        {
            set => SwitchFlyCamera(value);
        }

        public static void ResetCamera()
            => CameraController.GetComponent<CameraReseter>().Reset();

        public static bool CursorVisible
        {
            set => Cursor.visible = value;
        }

        public static bool InGamePointerActive
        {
            set => SwitchInGamePointer(value);
        }

        public static bool ControllerSupport
        {
            get => CameraController.controllerSupport;
            set => CameraController.controllerSupport = value;
        }

        public static float ControllerMovememntSpeed
        {
            get => CameraController.controllerSensitivity;
            set
            {
                padMoveSpeed = value;
                CameraController.controllerSensitivity = value;
            }
        }

        public static float ControllerZoomSpeed
        {
            get => CameraController.controllerZoomSensitivity;
            set
            {
                padZoomSpeed = value;
                CameraController.controllerZoomSensitivity = value;
            }
        }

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
        public static void StartOrbitTimeLapse(float offsetX, float offsetY, float offsetZ, float orbitSpeed)
            => StartOrbitArcTimeLapse(offsetX, offsetY, offsetZ, orbitSpeed, 0);

        public static void StartOrbitArcTimeLapse()
            => StartOrbitArcTimeLapse(10, 16, -10, 5, -2);

        public static void StartOrbitArcTimeLapse(float offsetX, float offsetY, float offsetZ, float orbitSpeed,
                                                  float zoomSpeed)
        {
            TimeScaleService.Unpause(false);
            Recording.TimelapseRecordingDirector.instance.StartOrbiting(offsetX, offsetY, offsetZ, orbitSpeed / 1000f,
                                                                        zoomSpeed / 1000f);
        }

        public static void StartZoomTimeLapse() => StartZoomTimeLapse(0, -4, 4, -.1f);

        public static void StartZoomTimeLapse(float yaw, float pitch, float initialHeight, float speed)
        {
            TimeScaleService.Unpause(false);
            Recording.TimelapseRecordingDirector.instance.StartZooming(yaw, initialHeight, pitch, speed);
        }
        #endregion

        #region SwitchingFunctions
        static void SwitchLayer(string name, bool value)
        {
            if (value)
            {
                OverlayCamera.cullingMask = OverlayCamera.cullingMask |= 1 << LayerMask.NameToLayer(name);
            }
            else
            {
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
