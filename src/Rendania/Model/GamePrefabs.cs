/*
 * Settings asset holding three BuildingProductionFinishedEffect references, one each for the
 * extra, default and no production slot cases.
 */
using Rendania.Buildings.UI;
using UnityEngine;

namespace Rendania.Model
{
    [CreateAssetMenu(menuName = "Rendania/Settings/GamePrefabs")]
    public class GamePrefabs : SO
    {
        public BuildingProductionFinishedEffect extraProductionSlotEffect;
        public BuildingProductionFinishedEffect defaultProductionSlotEffect;
        public BuildingProductionFinishedEffect noProductionSlotEffect;
    }
}
