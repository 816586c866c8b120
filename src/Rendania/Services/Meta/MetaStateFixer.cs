/*
 * Repairs a loaded meta save so it matches the current settings. Fix may first wait for the demo
 * return to be resolved. It then backs up the raw state if its version differs from the app
 * version, and runs the repair steps in order. Only when every step succeeds does it write a "last
 * successful" copy; a failure is logged and the partly fixed state is still returned. The order
 * matters: goals and capital upgrades are filtered before rewards are rebuilt from them, and perks
 * are rebuilt from those rewards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Model;
using Rendania.Model.Configs;
using Rendania.Model.Goals;
using Rendania.Model.Meta;
using Rendania.Model.State;
using UnityEngine;

namespace Rendania.Services.Meta
{
  public class MetaStateFixer : Serviceable
  {
    /// <summary>
    /// Written before any change, and only when the save version differs from the app version.
    /// </summary>
    public const string metaBackupFileName = "MetaSave_LastUpdate.save";
    /// <summary>
    /// Written after every fix step has succeeded.
    /// </summary>
    public const string metaBackupSuccessfulFileName = "MetaSave_LastSuccessful.save";

    private readonly MetaState state;

    public MetaStateFixer(MetaState state) => this.state = state;

    public async UniTask<MetaState> Fix()
    {
      // Blocks the whole fix until the demo return task, if one is created, is completed
      // elsewhere.
      await CheckForDemoReturn();

      // Placed outside the try so the backup holds the save as it was, before any step changes it.
      EnsureCopy();

      try
      {
        FixLevels();
        FixMetaResources();
        FixMetaGoals();
        FixCapitalUpgrades();
        FixGameConditions();
        FixMetaContent();
        FixMetaPerks();
        FixUnifinishedDemoTutorial();
        FixPreWorldTutorialState();
        FixTutorialTopics();

        // Inside the try, so an exception in any step skips this copy and the previous successful
        // one is left in place.
        EnsureSuccessfulCopy();
      }
      catch (Exception e)
      {
        Log.Error("Failed to fix meta state! Save can become unstable! Backup completed.");
        Log.Exception(e);
      }

      return state;
    }

    private void FixGameConditions()
    {
      FixMetaRewards();
    }

    private void FixLevels()
    {
      // Demo builds cap the level at the configured demo maximum.
      if (Build.isDemo && state.level.level > Settings.metaConfig.maxDemoLevel)
        state.level.level = Settings.metaConfig.maxDemoLevel;

      /// In case the save was made before max level was set, we need to manually adjust targetExp to next available level 
      if (state.level.level < Settings.metaConfig.levels.Length)
        state.level.targetExp = Settings.metaConfig.levels[state.level.level].expCeiling;

      // Clamps exp to the target; for example, exp 1200 with target 1000 becomes 1000. Past the
      // last configured level the saved targetExp is kept.
      state.level.exp = Mathf.Min(state.level.exp, state.level.targetExp);
    }

    private void FixMetaResources()
    {
      // Drops currencies that the settings no longer define; each collection is rebuilt, not
      // edited in place.
      state.economy.metaCurrencies = state.economy.metaCurrencies.Where(pair => Settings.ContainsMetaCurrency(pair.Key)).ToDictionary(p => p.Key, p => p.Value);
      state.economy.currentCycleMetaCurrencies =
        state.economy.currentCycleMetaCurrencies.Where(pair => Settings.ContainsMetaCurrency(pair.Key)).ToDictionary(p => p.Key, p => p.Value);
      state.savesSupport.currentRunRewards = state.savesSupport.currentRunRewards.Where(currency => Settings.ContainsMetaCurrency(currency.name)).ToList();
    }

    private void FixCapitalUpgrades()
    {
      // Forced removal of unknown Capital Upgrade. When detected, scan all validated upgrades, and refund price.
      state.capitalState.unlockedUpgrades.Where(cu => !Settings.ContainsCapitalUpgrade(cu)).ToList().ForEach(RefundUpgrade);
      // The refunds above run on a ToList snapshot before this set is replaced; the current-cycle
      // set is filtered the same way but gives no refunds.
      state.capitalState.unlockedUpgrades = new HashSet<string>(state.capitalState.unlockedUpgrades.Where(upgradeName => Settings.ContainsCapitalUpgrade(upgradeName)));
      state.capitalState.currentCycleUnlockedUpgrades =
        new HashSet<string>(state.capitalState.currentCycleUnlockedUpgrades.Where(upgradeName => Settings.ContainsCapitalUpgrade(upgradeName)));
    }

    private void FixMetaRewards()
    {
      // Active rewards are rebuilt from scratch, not merged, so any reward without a source below
      // is dropped.
      state.rewards.activeRewards = GetAllUnlockedRewards();
      state.rewards.rewardsToGrant = state.rewards.rewardsToGrant.Where(Settings.ContainsMetaReward).ToList();
    }

    private List<string> GetAllUnlockedRewards()
    {
      var ret = new List<string>();

      foreach (string upgradeName in state.capitalState.unlockedUpgrades)
      foreach (var rewardModel in Settings.GetCapitalUpgrade(upgradeName).rewards)
      {
        // Upgrades, goals and tutorials add only their perk rewards, but the level loop below adds
        // every reward.
        if (rewardModel.IsPerk)
          ret.Add(rewardModel.Name);
      }

      foreach (var goalState in state.goals.goals)
      {
        if (goalState.rewarded)
        foreach (var rewardModel in Settings.GetGoal(goalState.model).rewards)
        {
          if (rewardModel.IsPerk)
            ret.Add(rewardModel.Name);
        }
      }

      for (int i = 0; i < Settings.metaConfig.levels.Length; i++)
      {
        // Skips levels the player has not fully reached, as decided by ShouldGrantLevel.
        if (!ShouldGrantLevel(state.level, i))
          continue;

        foreach (var rewardModel in Settings.metaConfig.levels[i].rewards)
        {
          ret.Add(rewardModel.Name);
        }
      }

      // Tutorial rewards count once the phase reaches or passes the end of each tutorial.
      if (state.tutorial.phase >= Tutorial.Model.TutorialPhase.Tut1End)
        foreach (var rewardModel in Settings.tutorialsConfig.Tutorial1Rewards)
        {
          if (rewardModel.IsPerk)
            ret.Add(rewardModel.Name);
        }

      if (state.tutorial.phase >= Tutorial.Model.TutorialPhase.Tut2End)
        foreach (var rewardModel in Settings.tutorialsConfig.Tutorial2Rewards)
        {
          if (rewardModel.IsPerk)
            ret.Add(rewardModel.Name);
        }

      return ret;
    }

    private bool ShouldGrantLevel(LevelState state, int level)
    {
      // A level counts when it is below the current level, or equal to it with full exp. For
      // example, level 3 with exp equal to the target grants levels 0 to 3, while lower exp grants
      // only 0 to 2.
      return state.level > level || (state.level == level && state.exp == state.targetExp);
    }

    private void FixMetaContent()
    {
      // Content is replaced entirely, so only the initial buildings, essential buildings and
      // traders from the settings remain.
      state.content = new ContentState
      {
      };
      FixBuildings();
      FixTraders();
    }

    private void FixBuildings()
    {
      state.content.buildings = Settings.metaConfig.initialBuildings.Select(b => b.Name).ToList();
      state.content.essentialBuildings = Settings.Buildings.Where(b => b.initiallyEssential).Select(b => b.Name).ToList();
    }

    private void FixTraders()
    {
      state.content.traders = Settings.metaConfig.initialTraders.Select(t => t.Name).ToList();
    }

    private void FixMetaPerks()
    {
      // Perks are reset and then built again by calling Restore for each rebuilt active reward.
      state.perks = new MetaPerksState();
      foreach (string reward in state.rewards.activeRewards)
      {
        Settings.GetMetaReward(reward).Restore();
      }
    }

    private void FixMetaGoals()
    {
      // Kept goals get their legacy flag refreshed from the settings.
      state.goals.goals = state.goals.goals.Where(ShouldPersistGoal).ToList();
      foreach (GoalState g in state.goals.goals)
      {
        g.isLegacy = Settings.GetGoal(g.model).isLegacy;
      }
    }

    private bool ShouldPersistGoal(GoalState gs)
    {
      if (!Settings.ContainsGoal(gs.model)) // skip missing goals (ex. related to decommissioned patches)
        return false;

      // Incomplete legacy goals are dropped, while completed ones are kept.
      if (Settings.GetGoal(gs.model).isLegacy && gs.completed == false) // skip legacy goals that are not completed
        return false;

      return true;
    }

    private void RefundUpgrade(string upgradeName)
    {
      // Uses the recorded price paid if there is one, and otherwise the refund table in the
      // config; with neither, nothing is refunded.
      MetaCurrency[] refund = GetRefundFor(upgradeName);
      if (refund is null)
      {
        Log.Error($"Can't find refund data for capital upgrade {upgradeName} - player progress will be lost without refund!");
        return;
      }
      
      foreach (MetaCurrency currency in refund)
      {
        // Amounts add up per currency name; for example, two removed upgrades that each refund 50
        // of one currency give 100.
        if (!state.capitalState.upgradesRefunds.ContainsKey(currency.name))
          state.capitalState.upgradesRefunds.Add(currency.name, 0);
        state.capitalState.upgradesRefunds[currency.name] += currency.amount;
      }
    }

    private MetaCurrency[] GetRefundFor(string upgradeName)
    {
      if (state.capitalState.unlockedUpgradesPrices.ContainsKey(upgradeName))
        return state.capitalState.unlockedUpgradesPrices[upgradeName];

      CapitalUpgradeRefund refundData = Settings.savesSupportConfig.GetRefundFor(upgradeName);
      if (refundData == null)
        return null;
      
      return refundData.refund.Select(c => c.ToCurrency()).ToArray();
    }

    private void FixUnifinishedDemoTutorial()
    {
      /// Fixes unfinished demo tutorial
      if (Build.isDemo || state.account.fullVersion)
        return;

      if (state.tutorial.phase >= Tutorial.Model.TutorialPhase.Tut2End)
        return;

      state.tutorial = new TutorialState();
    }

    private void FixPreWorldTutorialState()
    {
      // Debug sessions that skip the tutorial leave the phase unchanged.
      if (IsDebugMode && Build.skipTutorial)
        return;

      // World start movies were not introduced back then, so we need to force world start state manually
      if (state.tutorial.phase == Tutorial.Model.TutorialPhase.Tut2End && state.stats.gamesFinished >= 2)
        state.tutorial.phase = Tutorial.Model.TutorialPhase.WorldEnd;
    }

    private void FixTutorialTopics()
    {
      // Removes wiki topics that no longer exist from all three tutorial lists.
      state.tutorial.activeInfo = state.tutorial.activeInfo.Where(Settings.ContainsWikiTopic).ToList();
      state.tutorial.activeWorldInfo = state.tutorial.activeWorldInfo.Where(Settings.ContainsWikiTopic).ToList();
      state.tutorial.completedInfo = state.tutorial.completedInfo.Where(Settings.ContainsWikiTopic).ToList();
    }

    private async UniTask CheckForDemoReturn()
    {
      // Only a full-version account loaded in a demo build waits; in every other case Fix
      // continues at once.
      if (!state.account.fullVersion || !Build.isDemo)
        return;

      SavesSupportService.MetaResolveTask.Value = new UniTaskCompletionSource();
      await SavesSupportService.MetaResolveTask.Value.Task;
    }

    private void EnsureCopy()
    {
      if (!IsInvalidVersion())
        return;

      Log.Info($"[GS] Old version detected, {state.version} vs {Application.version}! Creating backup...");

      CreateCopy();

      Log.Info($"[GS] Backup ready at {GetBackupPath()}");
    }

    private void EnsureSuccessfulCopy()
    {
      Log.Info($"[GS] Meta state loaded! Creating successful backup...");

      JsonIO.SaveToFile(state, GetSuccessfulBackupPath());

      Log.Info($"[GS] Backup ready at {GetSuccessfulBackupPath()}");
    }
    
    private void CreateCopy()
    {
      JsonIO.SaveToFile(state, GetBackupPath());
    }

    private string GetBackupPath() =>
      System.IO.Path.Combine(ProfilesService.GetFolderPath(), metaBackupFileName);

    private string GetSuccessfulBackupPath() =>
      System.IO.Path.Combine(ProfilesService.GetFolderPath(), metaBackupSuccessfulFileName);

    /// <summary>
    /// Plain string inequality, so any difference, including an older app version, counts as
    /// invalid.
    /// </summary>
    private bool IsInvalidVersion() => state.version != Application.version;
  }
}
