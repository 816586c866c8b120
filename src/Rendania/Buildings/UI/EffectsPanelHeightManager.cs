/*
 * Resizes a vertical panel for a given slot count, first raising its minimum height by workplace
 * count when the building is a production building.
 */
using Sirenix.OdinInspector;
using Rendania.View;
using UnityEngine;

namespace Rendania.Buildings.UI
{
    public class EffectsPanelHeightManager : GameMB
    {
        [SerializeField] private SimpleVerticalResizer resizer;

        [SerializeField] private float minHeightPerWorker = 50;

        public void Resize(Building building, int slots)
        {
            if (building is ProductionBuilding production)
            {
                AdjustMinSize(production.Workplaces.Length);
            }

            resizer.Resize(slots);
        }

        private void AdjustMinSize(int workers)
        {
            // 3 workplaces at the default 50 give a minimum of 150; other buildings keep whatever
            // minHeight was set before.
            resizer.minHeight = workers * minHeightPerWorker;
        }
    }
}
