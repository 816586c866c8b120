/*
 * Embark settings: preparation points, the number of starting caravans, fixed and randomized
 * caravan goods, randomized caravan effects, and a villager count range.
 */
using UnityEngine;

namespace Rendania.Model.Configs
{
    [CreateAssetMenu(menuName = "Rendania/Configs/Embark")]
    public class EmbarkConfig : SO
    {
        public int preparationPoints;
        public int initialCaravans = 1;
        public GoodRef[] caravanGoodsAlwaysIncluded;
        public GoodsTable[] caravanGoodsRandomized;
        public EffectsTable[] caravanEffectsRandomized;
        /// <summary>
        /// Defaults to 8 and 9, stored as x and y.
        /// </summary>
        public Vector2Int embarkVillagersAmount = new Vector2Int(8, 9);
    }
}
