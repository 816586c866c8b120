/*
 * Asset of tunable altar values, plus a serializable record that stores one reputation index for
 * each altar charge.
 */
using UnityEngine;

namespace Rendania.Model.Configs
{
    [CreateAssetMenu(menuName = "Rendania/Configs/Altar Config")]
    public class AltarConfig : SO
    {
        public LocaText villagerDeathReason;
        public string   metaValueTextTag = "metaValue";
        public string   villagersTextTag = "villager";
        public int      priceIncreaseForVillager = 20;
        /// <summary>
        /// Defaults to three effect options.
        /// </summary>
        public int      effectsOptions = 3;
    }


    [System.Serializable]
    public class AltarChargeModel
    {
        public int reputationIndex;
    }
}
