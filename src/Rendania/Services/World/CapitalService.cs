/*
 * Grants the rewards and experience waiting in the meta state while loading, climbing meta levels
 * as far as the experience reaches. It also answers whether capital upgrades are owned, reached or
 * affordable, and buys them. A structure's upgrades must be bought in their array order, and each
 * one also needs the player's meta level to be at least its requiredLevel. All state is kept in
 * MetaStateService, which is saved after grants and purchases; popups are requested through
 * BlackboardService subjects.
 */
namespace Rendania.Services.World
{
  using System;
  using System.Linq;
  using Cysharp.Threading.Tasks;
  using Rendania.Model.Meta;
  using Rendania.Model.State;
  using Rendania.View.HUD;
  using Rendania.WorldMap;
  using UnityEngine.Assertions;

  public class CapitalService : Service, ICapitalService
  {
    protected override UniTask OnLoading()
    {
      // The grant runs before the base loading, so experience and rewards are applied before this
      // service counts as loaded.
      GrantWaitingRewards();
      return base.OnLoading();
    }

    // The rewards waiting in the meta state (e.g. a world event's) are granted as the world map opens, and the experience
    // waiting fills the levels, each level reached granting its rewards; popups show what was granted.
    void GrantWaitingRewards()
    {
      var rewards = MetaStateService.Rewards;
      // When nothing waits, it returns before the save, so the state is not written.
      if (rewards.rewardsToGrant.Count == 0 && rewards.expToGrant == 0)
        return;

      // ToArray is needed here: the Select is deferred, and if it were enumerated lazily, clearing
      // the list below would leave nothing to consume or show.
      var granted = rewards.rewardsToGrant.Select(Settings.GetMetaReward).ToArray();
      foreach (var reward in granted)
        reward.Consume();
      rewards.rewardsToGrant.Clear();
      if (granted.Length > 0)
        BlackboardService.MetaRewardsPopupRequested.OnNext(granted);

      var level = MetaStateService.Level;
      var startLevel = level.level;
      level.exp += rewards.expToGrant;
      // The cycle total counts all the experience granted, including any that the clamp below
      // discards at the last level.
      MetaStateService.Economy.currentCycleExp += rewards.expToGrant;
      rewards.expToGrant = 0;
      // For example, take level 2 with exp 30 and targetExp 50, and grant 100. Exp becomes 130.
      // LevelUp leaves 80 at level 3; if level 3's expCeiling is 60, the next pass leaves 20 at
      // level 4. At the last level the loop stops, whatever exp remains.
      while (level.exp >= level.targetExp && !MetaEconomyService.IsLastLevel(level))
        LevelUp(level);
      // Caps exp at the target, so surplus at the last level is lost. Below the last level the
      // loop has already left exp under the target, so the cap changes nothing there.
      level.exp = Math.Min(level.exp, level.targetExp);

      if (level.level > startLevel)
        MetaStateService.RebuildEmbarkBonuses();
      MetaStateService.SaveState();
    }

    /// <summary>
    /// The rewards consumed are those of the level config at the current index, read before the
    /// increment. The new target comes from the next config's expCeiling. The popup shows the new
    /// level number together with those rewards.
    /// </summary>
    void LevelUp(LevelState level)
    {
      level.exp -= level.targetExp;
      var rewards = GetLevel(level.level).rewards;
      foreach (var reward in rewards)
        reward.Consume();
      level.level++;
      level.targetExp = GetLevel(level.level).expCeiling;
      BlackboardService.LevelUpPopupRequested.OnNext(new LevelUpPopupRequest { level = level.level, rewards = rewards });
    }

    public int GetStructureLevel(CapitalStructureModel structure)
    {
      // Counts every unlocked upgrade in the structure, not only an unbroken run from the start.
      return structure.upgrades.Count(IsUnlocked);
    }
    
    public bool IsUnlocked(CapitalUpgradeModel upgrade)
    {
      return MetaStateService.Capital.unlockedUpgrades.Contains(upgrade.Name);
    }

    LevelModel GetLevel(int level)
    {
      // The message is checked only when DebugModes.Assertions is on. Otherwise an index past the
      // end of the levels array throws from the array access.
      if (DebugModes.Assertions)
        Assert.IsTrue(level < Settings.metaConfig.levels.Length, $"There is no config defined for level {level}");
      return Settings.metaConfig.levels[level];
    }

    public int CountUnlockedUpgrades()
    {
      return MetaStateService.Capital.unlockedUpgrades.Count;
    }

    public bool AnyUpgradeBought()
    {
      return CountUnlockedUpgrades() > 0;
    }

    /// <summary>
    /// True only for the first level not yet reached. For example, at player level 3: level 4 is
    /// not completed, level 3 is completed and level 5 is not, so the result is true. Level 5 fails
    /// because level 4 is not completed. At player level 0, level 1 qualifies through IsFirst.
    /// </summary>
    public bool IsLevelCurrentInProgress(int level)
    {
      if (CanUnlockUpgradesFromLevel(level))
        return false;

      return (IsFirst(level) || CanUnlockUpgradesFromLevel(level - 1)) &&
             (IsLast(level) || !CanUnlockUpgradesFromLevel(level + 1));
    }

    bool IsFirst(int level)
    {
      return level == 1;
    }
    
    bool IsLast(int level)
    {
      return level == Settings.metaConfig.levels.Length - 1;
    }

    public bool CanBeBought(CapitalStructureModel structure, CapitalUpgradeModel upgrade)
    {
      return IsReached(structure, upgrade) && CanAffordUnlock(upgrade);
    }

    public bool IsReached(CapitalStructureModel structure, CapitalUpgradeModel upgrade)
    {
      return AllPreviousBought(structure, upgrade) && IsLevelCompleted(upgrade.requiredLevel);
    }

    public bool CanUnlockUpgradesFromLevel(int level)
    {
      return IsLevelCompleted(level);
    }

    bool IsLevelCompleted(int level)
    {
      return MetaStateService.Level.level >= level;
    }
    
    /// <summary>
    /// Walks the upgrades in array order and succeeds on reaching the model only if every earlier
    /// one is unlocked. It throws when the model is not part of the structure.
    /// </summary>
    bool AllPreviousBought(CapitalStructureModel structure, CapitalUpgradeModel model)
    {
      foreach (var upgrade in structure.upgrades)
      {
        if (upgrade == model)
          return true;
        if (!IsUnlocked(upgrade))
          return false;
      }

      throw new Exception($"{model.Name} is not upgrade for {structure.Name}");
    }

    bool CanAffordUnlock(CapitalUpgradeModel model)
    {
      return MetaEconomyService.Have(model.price);
    }

    // The price is paid in meta currencies and kept for refunds; the upgrade's rewards are granted at once.
    public void Buy(CapitalUpgradeModel upgrade)
    {
      MetaEconomyService.Remove(upgrade.price);
      MetaStateService.Capital.unlockedUpgrades.Add(upgrade.Name);
      MetaStateService.Capital.currentCycleUnlockedUpgrades.Add(upgrade.Name);
      // Saved per upgrade name, converted to currencies, so buying the same name again replaces
      // the stored price.
      MetaStateService.Capital.unlockedUpgradesPrices[upgrade.Name] = upgrade.price.Select(p => p.ToCurrency()).ToArray();
      foreach (var reward in upgrade.rewards)
        reward.Consume();
      if (upgrade.rewards.Length > 0)
        BlackboardService.MetaRewardsPopupRequested.OnNext(upgrade.rewards);
      MetaStateService.SaveState();
    }

    /// <summary>
    /// A 1-based position in the first structure whose upgrades contain it. First throws if no
    /// structure lists the upgrade.
    /// </summary>
    public int GetUpgradeLevel(CapitalUpgradeModel upgrade)
    {
      var structure = Settings.capitalStructures
        .First(s => s.upgrades.Contains(upgrade));
      return Array.IndexOf(structure.upgrades, upgrade) + 1;
    }
  }
}
