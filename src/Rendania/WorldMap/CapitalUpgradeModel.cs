/*
 * Data asset for a capital upgrade: its currency price, required level, icon, name, label and meta
 * rewards.
 */
using Rendania.Model;
using Rendania.Model.Meta;
using UnityEngine;

namespace Rendania.WorldMap
{
    [CreateAssetMenu(menuName = "Rendania/Capital/Upgrade")]
    public class CapitalUpgradeModel : SO
    {
        public MetaCurrencyRef[] price;
        public int requiredLevel;
        public Sprite                icon;
        public LocaText          displayName;
        public LabelModel        label;
        public MetaRewardModel[] rewards;

        /// <summary>
        /// LevelUp and LevelDown shift requiredLevel by one and mark the asset dirty, with no bound
        /// in either direction.
        /// </summary>
        private void LevelUp()
        {
            requiredLevel++;
            SetAsDirty();
        }

        private void LevelDown()
        {
            requiredLevel--;
            SetAsDirty();
        }
    }
}
