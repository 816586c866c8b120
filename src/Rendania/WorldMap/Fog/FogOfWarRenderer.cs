/*
 * Draws the world map's fog of war using a per-object copy of a fog material, fed by the mask
 * texture from the mask generator. Once the controller and then the map are ready, it rebuilds the
 * mask and binds it to the material. It also sets a size-derived value on the material and enables
 * the mesh. After that, the mask is rebuilt on cycle end and bonus-vision changes while world
 * services are loaded, and on every debug refresh.
 */
using UnityEngine;
using UniRx;
using System;
using Cysharp.Threading.Tasks;
using Rendania.Services;

namespace Rendania.WorldMap.Fog
{
    public class FogOfWarRenderer : WorldMB
    {
        #region Setup

        [Header("Refs")]
        [SerializeField] private Material fogMateral;
        [SerializeField] private MeshRenderer meshRenderer;
        [SerializeField] private WorldMapMasksGenerator maskGenerator;

        private Material materialInstance;

        void Start()
        {
            CallWhenControllerReady(SetUp);
            PrepareForEvents();
        }

        private void PrepareForEvents()
        {
            WorldBlackboardService.CycleEndingEnded
                .Where(_ => WorldServices.Loaded)
                .Subscribe(_ => RebuildFog())
                .AddTo(this);

            WorldBlackboardService.MapDebugRefreshRequested
                .Subscribe(_ => RebuildFog())
                .AddTo(this);

            MB.MetaPerksService.OnBonusVisionChanged
                .Where(_ => WorldServices.Loaded)
                .Subscribe(_ => RebuildFog())
                .AddTo(this);
        }

        private void SetUp()
        {
            Log.Info($"[CS] Compute shaders support: {SystemInfo.supportsComputeShaders}");
            CallWhenMapReady(CreateFog);
            SetActive(true);
        }
        #endregion

        private void CreateFog()
        {
            RebuildFog();
            SetUpFogShader();
            TurnOnMesh();
        }

        private void SetUpFogShader()
        {
            EnsureMaterialInstance();

            materialInstance.SetTexture("Texture2D_4BCF785C", maskGenerator.GetMaskTexture());
            // Scale derived from the world size. With the default size 6 this is 6 × 0.53693575 ×
            // 2 × 2 ≈ 12.886.
            materialInstance.SetFloat("Vector1_18E096C6", MB.Settings.worldConfig.generationModel.size * 0.53693575f * 2 * 2);
        }

        private void EnsureMaterialInstance()
        {
            // Repeated calls reuse the one copy, and OnDestroy frees it.
            if (materialInstance != null) { return; }
            materialInstance = Instantiate(fogMateral);
            // The renderer is pointed at the copy, so the SetTexture and SetFloat calls change the
            // copy rather than the fogMateral asset.
            meshRenderer.sharedMaterial = materialInstance;
        }

        private void RebuildFog()
        {
            // The rebuild is started and not awaited, so the caller continues before the mask is
            // finished.
            maskGenerator.RebuildMaskTexture(MB.Settings.worldConfig.generationModel.size).Forget();
        }

        private void TurnOnMesh()
        {
            meshRenderer.enabled = true;
        }

        private void OnDestroy()
        {
            if (materialInstance != null) { Destroy(materialInstance); }
        }
    }
}
