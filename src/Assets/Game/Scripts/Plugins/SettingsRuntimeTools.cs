using UnityEngine;
using UnityEngine.Rendering.Universal;
using Rendania.Services;
using Rendania.MapObjects;

namespace Rendania.Tools.Runtime
{
    public class SettingsRuntimeTools : Services.Serviceable
    {
        public static bool ShadowsAlt
        {
            get => GetLight().shadows != LightShadows.None;
            set => GetLight().shadows = value ? LightShadows.Hard : LightShadows.None;
        }

        public static bool Shadows
        {
            get => QualitySettings.shadows != ShadowQuality.Disable;
            set => QualitySettings.shadows = value ? ShadowQuality.HardOnly : ShadowQuality.Disable;
        }

        public static bool PostProcess
        {
            get => GetCameraData().renderPostProcessing;
            set => GetCameraData().renderPostProcessing = value;
        }

        public static int Antyaliasing
        {
            get => (int)GetCameraData().antialiasing;
            set => GetCameraData().antialiasing = (AntialiasingMode)value;
        }

        public static void OptimalTreesReceive(bool value)
        {
            foreach (var tree in ResourcesService.NaturalResources.Values)
            {
                foreach (var renderer in tree.GetComponentsInChildren<MeshRenderer>())
                {
                    renderer.receiveShadows = value;
                }
            }
        }

        static UniversalAdditionalCameraData GetCameraData()
            => GameController.MainCamera.GetUniversalAdditionalCameraData();

        static Light GetLight()
            => GameObject.FindGameObjectWithTag("MainLight").GetComponent<Light>();
    }
}
