/*
 * A lighter construction animation that uses a single pooled scaffolding object. Setup sinks the
 * building and spawns the scaffolding at its start position. Progress then drives the building
 * rising, the scaffolding sliding to its dropped position and a dust effect, each over its own
 * range. Phase gating through lastProgress works as in ScaffoldingConstructionAnimator. Dispose
 * returns the scaffolding and dust to the pool, which makes IsReady false again.
 */
using Rendania.Services;
using UnityEngine;

namespace Rendania.Buildings
{
    public class SimpleConstructionAnimator : ConstructionAnimator
    {
        [SerializeField]
        private Vector3 unconstructedPosition = new Vector3(0, -2, 0);

        [Header("Phases")]
        [SerializeField]
        private Vector2 buildingRising = new Vector2(0.3f, 0.8f);
        [SerializeField]
        private Vector2 scaffoldingDropping = new Vector2(0.8f, 1f);
        [SerializeField]
        private Vector2 dustRange = new Vector2(0.01f, 0.8f);
        [SerializeField]
        private Vector3 scaffoldingPositon = new Vector3(0, 0, 0);
        [SerializeField]
        private Vector3 scaffoldingDroppedPositon = new Vector3(0, -1, 0);

        [SerializeField]
        private Transform buildingParent;
        [SerializeField]
        private Vector3 constructedPosition;
        [SerializeField]
        private ParticleSystem dustPrefab;

        [Header("Scaffolding")]
        [SerializeField]
        private GameObject scaffoldingPrefab;
        [SerializeField]
        private Transform scaffoldingParent;

        /// <summary>
        /// IsReady is true exactly while this pooled instance is held.
        /// </summary>
        private GameObject scaffolding;
        private ParticleSystem dust;

        private float lastProgress = -1;

        private Vector2Int size;

        public override bool IsReady => scaffolding != null;

        public override void SetUpBuildingProcess(Vector2Int size)
        {
            this.size = size;
            // Starts the building at its sunken offset so the rising phase lerps from there.
            buildingParent.localPosition = unconstructedPosition;
            SpawnScaffolding();
        }

        /// <summary>
        /// Each phase runs while progress has reached its start and the previous value was below
        /// its end, so the call that crosses the end still applies the final, clamped position.
        /// Dust spawns once when dustRange.x is crossed and stops when dustRange.y is crossed.
        /// </summary>
        public override void UpdateScaffoldings(float buildingProgress)
        {
            if (buildingProgress >= buildingRising.x
                && lastProgress < buildingRising.y)
            {
                UpdateBuildingRising(buildingProgress);
            }

            if (buildingProgress >= scaffoldingDropping.x
                && lastProgress < scaffoldingDropping.y)
            {
                UpdateScaffoldingDropping(buildingProgress);
            }

            if (dust == null
                && buildingProgress >= dustRange.x
                && lastProgress < dustRange.x)
            {
                SpawnDust();
            }

            if (buildingProgress >= dustRange.y
                && lastProgress < dustRange.y)
            {
                StopDust();
            }

            lastProgress = buildingProgress;
        }

        private void UpdateBuildingRising(float buildingProgress)
        {
            buildingParent.localPosition = Vector3.Lerp(
                unconstructedPosition,
                constructedPosition,
                GetClampedProgress(buildingRising, buildingProgress)
            );
        }

        /// <summary>
        /// Slides the scaffolding between the two positions and switches it off only once the phase
        /// is complete; with range (0.8, 1), progress 0.9 puts it halfway.
        /// </summary>
        private void UpdateScaffoldingDropping(float buildingProgress)
        {
            float progress = GetClampedProgress(scaffoldingDropping, buildingProgress);
            scaffolding.transform.localPosition = Vector3.Lerp(
                scaffoldingPositon,
                scaffoldingDroppedPositon,
                progress
            );
            if (progress >= 1f)
            {
                scaffolding.SetActive(false);
            }
        }

        /// <summary>
        /// Clamped 0..1 position of perc inside the range.
        /// </summary>
        private float GetClampedProgress(Vector2 range, float perc)
            => Mathf.Clamp01((perc - range.x) / (range.y - range.x));

        protected void SpawnScaffolding()
        {
            scaffolding = PoolService.Get(scaffoldingPrefab, scaffoldingParent);
            scaffolding.transform.localPosition = scaffoldingPositon;
        }

        /// <summary>
        /// Placed at the footprint centre; Clear resets a reused pooled effect before Play.
        /// </summary>
        private void SpawnDust()
        {
            dust = PoolService.Get(dustPrefab, scaffoldingParent);
            dust.transform.localPosition = new Vector3(size.x / 2f, 0, size.y / 2f);
            dust.Clear();
            dust.Play();
        }

        private void StopDust()
        {
            dust?.Stop();
        }

        public override void Dispose()
        {
            PoolService.Return(scaffoldingPrefab, scaffolding);
            PoolService.Return(dustPrefab, dust);

            scaffolding = null;
            dust = null;
        }

        public virtual void EditorSetUp()
        {
            this.EnsureComponent(buildingParent, out buildingParent, "ToRotate/Content");
            this.EnsureComponent(scaffoldingParent, out scaffoldingParent, "ToRotate");
        }
    }
}
