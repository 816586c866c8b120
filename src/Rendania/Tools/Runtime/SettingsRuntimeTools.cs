/*
 * Console commands for graphics settings: the main light's shadows, the quality-level shadow
 * setting, URP post-processing and antialiasing on the main camera, and whether natural resources
 * receive shadows. Each accessor looks up its light or camera data again on every call instead of
 * caching it.
 */
using UnityEngine;
using UnityEngine.Rendering.Universal;
using Rendania.Services;
using Rendania.MapObjects;
using QFSW.QC;

namespace Rendania.Tools.Runtime
{
    public class SettingsRuntimeTools : Services.Serviceable
    {
        [Command("settings.light-shadows", "Gets or sets whether the main light casts hard shadows.")]
        public static bool ShadowsAlt
        {
            // Any shadow type counts as on, so a light with soft shadows reads true, while setting
            // true always chooses hard shadows.
            get => GetLight().shadows != LightShadows.None;
            set => GetLight().shadows = value ? LightShadows.Hard : LightShadows.None;
        }

        [Command("settings.shadows", "Gets or sets whether the quality settings allow hard shadows.")]
        public static bool Shadows
        {
            // Works the same way for the quality setting: All reads as true, and true writes
            // HardOnly.
            get => QualitySettings.shadows != ShadowQuality.Disable;
            set => QualitySettings.shadows = value ? ShadowQuality.HardOnly : ShadowQuality.Disable;
        }

        [Command("settings.post-process", "Gets or sets whether the main camera renders post-processing.")]
        public static bool PostProcess
        {
            get => GetCameraData().renderPostProcessing;
            set => GetCameraData().renderPostProcessing = value;
        }

        [Command("settings.antialiasing", "Gets or sets the antialiasing mode of the main camera.")]
        public static int Antyaliasing
        {
            get => (int)GetCameraData().antialiasing;
            // The integer is cast straight to AntialiasingMode; reading gives back the enum's
            // numeric value.
            set => GetCameraData().antialiasing = (AntialiasingMode)value;
        }

        [Command("settings.trees-receive-shadows", "Sets whether the natural resources receive shadows.")]
        public static void OptimalTreesReceive(bool value)
        {
            // Sets the flag on every MeshRenderer under each natural resource, including nested
            // children.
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

        /// <summary>
        /// Finds the light by the "MainLight" tag each time it is called.
        /// </summary>
        static Light GetLight()
            => GameObject.FindGameObjectWithTag("MainLight").GetComponent<Light>();
    }
}
