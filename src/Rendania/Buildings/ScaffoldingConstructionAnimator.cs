/*
 * Animates construction with rings of pooled scaffolding pieces stacked in levels around the
 * footprint. Setup sinks the building, spawns every level and enables the ground ring. Progress
 * from 0 to 1 then drives three phases: upper rings appear piece by piece, the building rises, and
 * the rings vanish from the top down. A dust effect plays over its own range. lastProgress, kept
 * across calls, stops each phase and the dust from being driven again once progress has passed its
 * end. Dispose returns every piece and the dust to the pool.
 */
using Rendania.Services;
using System.Collections.Generic;
using UnityEngine;

namespace Rendania.Buildings
{
    public class ScaffoldingConstructionAnimator : ConstructionAnimator
    {
        /// <summary>
        /// Local offset of the building before it rises; it is lerped to constructedPosition during
        /// the building phase.
        /// </summary>
        [SerializeField]
        private Vector3 unconstructedPosition = new Vector3(0, -2, 0);
        [SerializeField]
        private int levels = 3;

        /// <summary>
        /// Each phase is a (start, end) range of progress in 0..1.
        /// </summary>
        [Header("Phases")]
        [SerializeField]
        private Vector2 scaffoldingRising = new Vector2(0f, 0.3f);
        [SerializeField]
        private Vector2 buildingRising = new Vector2(0.3f, 0.8f);
        [SerializeField]
        private Vector2 scaffoldingDropping = new Vector2(0.8f, 1f);
        [SerializeField]
        private Vector2 dustRange = new Vector2(0.01f, 0.8f);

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

        private const float scaffoldingWidth = 0.5f;
        private const int scaffoldingPerWidth = 1;
        /// <summary>
        /// Levels are spaced 1/1.75 apart in height, so level 1 sits about 0.57 up and level 2
        /// about 1.14.
        /// </summary>
        private const float scaffoldingPerHeight = 1.75f;

        /// <summary>
        /// One list per level, in the order SpawnLevel walks the ring; it is null until setup and
        /// again after Dispose, which is what IsReady reports.
        /// </summary>
        private List<ConstructionScaffolding>[] scaffoldings;
        private List<GameObject> scafolldingInstances = new List<GameObject>();
        private ParticleSystem dust;

        private float lastProgress = -1;

        private Vector2Int size;

        public override bool IsReady => scaffoldings != null;

        public override void SetUpBuildingProcess(Vector2Int size)
        {
            this.size = size;
            buildingParent.localPosition = unconstructedPosition;
            SpawnScaffoldings(size);
            foreach (var scaffolding in scaffoldings[0])
            {
                scaffolding.SetActive(true);
            }
        }

        /// <summary>
        /// A phase updates whenever progress has reached its start and the previous value was still
        /// below its end. So the call that crosses the end still gets one last update, with a
        /// clamped value of 1. Dust spawns only on the call that crosses dustRange.x and stops on
        /// the call that crosses dustRange.y; a jump over the whole range does both in one call.
        /// </summary>
        public override void UpdateScaffoldings(float buildingProgress)
        {
            if (buildingProgress >= scaffoldingRising.x
                && lastProgress < scaffoldingRising.y)
            {
                UpdateScaffoldingRising(buildingProgress);
            }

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

        /// <summary>
        /// Pieces of level 1 and up share one running index, and a piece shows once phase progress
        /// exceeds index/max. The max assumes each level holds as many pieces as level 0, which
        /// holds because every level is spawned for the same size. With 3 levels of 10 pieces, max
        /// is 20, so at 0.5 all of level 1 (indices 0..9) shows and level 2 stays hidden.
        /// </summary>
        private void UpdateScaffoldingRising(float buildingProgress)
        {
            float progress = GetClampedProgress(scaffoldingRising, buildingProgress);
            float max = scaffoldings[0].Count * (levels - 1);

            for (int l = 1, index = 0; l < levels; l++)
            {
                for (int i = 0; i < scaffoldings[l].Count; ++i, ++index)
                {
                    scaffoldings[l][i].SetActive(progress > index / max);
                }
            }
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
        /// Level l stays visible while phase progress is at most 1-(l+1)/levels, so the top level
        /// goes first. With 3 levels the thresholds are 2/3, 1/3 and 0 for levels 0, 1 and 2, and
        /// all levels are hidden at 1.
        /// </summary>
        private void UpdateScaffoldingDropping(float buildingProgress)
        {
            float progress = GetClampedProgress(scaffoldingDropping, buildingProgress);
            for (int l = 0; l < levels; l++)
            {
                var level = scaffoldings[l];
                float y = 1f - (l + 1f) / levels;

                foreach (var scaffolding in level)
                {
                    scaffolding.SetActive(progress <= y);
                }
            }
        }

        /// <summary>
        /// Maps perc into the range and clamps it to 0..1; for range (0.3, 0.8), 0.55 gives 0.5.
        /// </summary>
        private float GetClampedProgress(Vector2 range, float perc)
            => Mathf.Clamp01((perc - range.x) / (range.y - range.x));

        protected void SpawnScaffoldings(Vector2Int size)
        {
            Debug.Log($"Spawn with size {size}");
            scaffoldings = new List<ConstructionScaffolding>[levels];
            for (int l = 0; l < levels; l++)
            {
                scaffoldings[l] = new List<ConstructionScaffolding>();
                SpawnLevel(l * (1f / scaffoldingPerHeight), scaffoldings[l], size);
            }
        }

        /// <summary>
        /// Walks the ring: Z-facing pieces along x=0.5, X-facing pieces along the far edge,
        /// Z-facing pieces back along x=size.x, then X-facing pieces back along z=0. With one piece
        /// per cell, a level holds 2*size.y + 2*(size.x-1) pieces, e.g. 8 for size (3,2).
        /// </summary>
        private void SpawnLevel(float y, List<ConstructionScaffolding> list, Vector2Int size)
        {
            for (int z = 0; z < size.y; z++)
            {
                SpawnZScaffolding(new Vector3(0.5f, y, z), scaffoldingPerWidth, false, list);
            }

            for (int x = 0; x < size.x - 1; x++)
            {
                SpawnXScaffolding(new Vector3(x + .5f, y, size.y - .5f), false, list);
            }

            for (int z = size.y - 1; z >= 0; z--)
            {
                SpawnZScaffolding(new Vector3(size.x, y, z), scaffoldingPerWidth, true, list);
            }

            for (int x = size.x - 2; x >= 0; x--)
            {
                SpawnXScaffolding(new Vector3(x + .5f, y, 0), true, list);
            }
        }

        /// <summary>
        /// The revert flag only reverses the spawn order within a cell; X-facing pieces are turned
        /// 90 degrees about Y.
        /// </summary>
        private void SpawnXScaffolding(Vector3 pos, bool revert, List<ConstructionScaffolding> list)
        {
            if (!revert)
            {
                for (int i = 0; i < scaffoldingPerWidth; i++)
                {
                    Vector3 scaffoldingPos = new Vector3(pos.x + i * (1f / scaffoldingPerWidth), pos.y, pos.z);
                    SpawnScaffolding(scaffoldingPos, true, list);
                }
            }
            else
            {
                for (int i = scaffoldingPerWidth - 1; i >= 0; i--)
                {
                    Vector3 scaffoldingPos = new Vector3(pos.x + i * (1f / scaffoldingPerWidth), pos.y, pos.z);
                    SpawnScaffolding(scaffoldingPos, true, list);

                }
            }
        }

        private void SpawnZScaffolding(Vector3 pos, int times, bool revert, List<ConstructionScaffolding> list)
        {
            if (!revert)
            {
                for (int i = 0; i < times; i++)
                {
                    Vector3 scaffoldingPos = new Vector3(pos.x, pos.y, pos.z + i * (1f / times));
                    SpawnScaffolding(scaffoldingPos, false, list);
                }
            }
            else
            {
                for (int i = times - 1; i >= 0; i--)
                {
                    Vector3 scaffoldingPos = new Vector3(pos.x, pos.y, pos.z + i * (1f / times));
                    SpawnScaffolding(scaffoldingPos, false, list);
                }
            }
        }

        /// <summary>
        /// Centred on the footprint under the scaffolding parent; Clear drops any particles left on
        /// the pooled instance before it plays.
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

        private void SpawnScaffolding(Vector3 localPosition, bool rotate, List<ConstructionScaffolding> list)
        {
            var scaffolding = PoolService.Get(scaffoldingPrefab, scaffoldingParent);
            scaffolding.transform.localPosition = localPosition;
            if (rotate)
            {
                scaffolding.transform.localRotation = Quaternion.Euler(new Vector3(0, 90, 0));
            }

            list.Add(scaffolding.GetComponent<ConstructionScaffolding>());
            scafolldingInstances.Add(scaffolding);
        }

        public override void Dispose()
        {
            foreach (var instance in scafolldingInstances)
            {
                PoolService.Return(scaffoldingPrefab, instance);
            }
            PoolService.Return(dustPrefab, dust);

            scaffoldings = null;
            scafolldingInstances = null;
            dust = null;
        }

        public virtual void EditorSetUp()
        {
            this.EnsureComponent(buildingParent, out buildingParent, "ToRotate/BuildingContainer");
            this.EnsureComponent(scaffoldingParent, out scaffoldingParent, "ToRotate");
        }
    }
}
