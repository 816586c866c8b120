/*
 * Handles levelling for buildings whose model has levels. It checks whether the next level can be
 * bought, takes that level's goods from the main storage and applies the chosen perk. The state
 * keeps the current level and, for each level reached, the index of the perk picked there.
 */
using System;
using Rendania.Model;

namespace Rendania.Buildings
{
    // A building whose model has levels: each level is reached by paying its goods and picking one of its perks.
    public abstract class UpgradableBuilding : Building
    {
        public int GetCurrentLevel() => UpgradableState.level;

        /// <summary>
        /// Level 0 is the building as built, so with 4 levels the last reachable level is 3.
        /// </summary>
        public bool IsMaxLevelReached() => GetCurrentLevel() >= UpgradableModel.levels.Length - 1;

        public bool IsUpgraded(int level, int perkIndex) =>
            level <= GetCurrentLevel() && UpgradableState.upgrades[level - 1] == perkIndex;

        public bool CanUpgrade(int level, int perkIndex, Func<int, Good> pickedGoodAt)
        {
            // Levels are bought strictly in order, and only on a finished building.
            if (!BuildingState.finished || GetCurrentLevel() != level - 1)
            {
                return false;
            }

            var levelModel = UpgradableModel.levels[level];
            // pickedGoodAt(i) gives the good chosen for required slot i, so each slot is checked
            // against the main storage.
            for (int i = 0; i < levelModel.requiredGoods.Length; i++)
            {
                if (!GameMB.StorageService.Main.IsAvailable(pickedGoodAt(i)))
                {
                    return false;
                }
            }

            return true;
        }

        public void Upgrade(int level, int perkIndex, Func<int, Good> pickedGoodAt)
        {
            var levelModel = UpgradableModel.levels[level];
            for (int i = 0; i < levelModel.requiredGoods.Length; i++)
            {
                GameMB.StorageService.Main.Remove(pickedGoodAt(i));
            }

            UpgradableState.level = level;
            // Appending keeps the perk of this level at index level - 1, which IsUpgraded relies
            // on.
            UpgradableState.upgrades.Add(perkIndex);
            levelModel.options[perkIndex].Apply(this);
            LogInfo($"{this} upgraded to level {level} with {levelModel.options[perkIndex].Name}");
        }
    }
}
