/*
 * Owns the saved meta-progression state and exposes each of its sections as a property over one
 * private object. Loading reads the save through the saves IO service, or builds a fresh state,
 * and passes it through MetaStateFixer. It then applies defaults for level and embark bonuses,
 * counts the session, stamps the app version and writes the file only if none exists. SaveState
 * writes through JsonIO to MetaSave.save in the current profile folder, which also keeps a backup
 * beside it. Embark bonuses are generated from a seed stored in the state.
 */
using Cysharp.Threading.Tasks;
using Rendania.Model.State;
using Rendania.Services.Meta;
using Rendania.Tools.Runtime;
using Rendania.WorldMap;
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Assertions;

namespace Rendania.Services
{
  public class MetaStateService : MetaService, IMetaStateService
  {
    public const string MetaSaveFileName = "MetaSave.save";

    /// <summary>
    /// Each property reads the field at access time, so all of them fail or return null until
    /// OnLoading has assigned state.
    /// </summary>
    public MetaState State => state;
    public AccountState Account => state.account;
    public ContentState Content => state.content;
    public LevelState Level => state.level;
    public MetaPerksState Perks => state.perks;
    public MetaStats Stats => state.stats;
    public MarketingState Marketing => state.marketing;
    public MetaAnalyticsState Analytics => state.analytics;
    public MetaGameplayState Gameplay => state.gameplay;
    public EmbarkBonusesState EmbarkBonuses => state.embarkBonuses;
    public MetaConditionsState GameConditions => state.gameConditions;
    public CapitalState Capital => state.capitalState;
    public MetaEconomyState Economy => state.economy;
    public MetaRewardsState Rewards => state.rewards;
    public TutorialState Tutorial => state.tutorial;
    public MetaGoalsState Goals => state.goals;
    public SavesSupportState SavesSupport => state.savesSupport;

    private MetaState state;

    protected override async UniTask OnLoading()
    {
      state = await PrepareState();
      // The fixer works on the state field, so it must run after the assignment above and before
      // the defaults below read the state.
      await FixState();

      CheckForInitialLevel();
      CheckForInitialEmbarkBonuses();
      SessionStarted();
      SaveVersion();
      // An existing save is not rewritten here, so the new session count and version reach the
      // file only with a later SaveState call.
      EnsureSave();

      CheckForDebugUnlock();
    }

    private async UniTask<MetaState> PrepareState()
    {
      if (!IsSaveStored())
        return CreateNewState();

      return await LoadState();
    }

    private async UniTask<MetaState> LoadState()
    {
      // A null result from the saves service falls back to a fresh state.
      return await Serviceable.SavesIOService.Get<MetaState>(
        GetSavePath(),
        Texts.SaveFiles.MetaSaveNameKey) ?? CreateNewState();
    }

    private UniTask<MetaState> FixState()
    {
      return new MetaStateFixer(state).Fix();
    }

    private MetaState CreateNewState()
    {
      return new MetaState()
      {
        version = Application.version,
        savesSupport =
        {
          worldSupportCode = Serviceable.Settings.savesSupportConfig.currentWorldCode,
          gameSupportCode = Serviceable.Settings.savesSupportConfig.currentGameCode,
        },
        account = { fullVersion = !Serviceable.Build.isDemo },
        level = CreateLevelState(),
        economy = { metaCurrencies = GetInitialMetaCurrency() }
      };
    }

    private System.Collections.Generic.Dictionary<string, int> GetInitialMetaCurrency()
    {
      // Debug currency is granted only in debug mode with a non-empty list; duplicate names there
      // make ToDictionary throw.
      if (!Serviceable.IsDebugMode ||
          Serviceable.Build.debugMetaCurrency == null ||
          Serviceable.Build.debugMetaCurrency.Length == 0)
        return new System.Collections.Generic.Dictionary<string, int>();

      return Serviceable.Build.debugMetaCurrency.ToDictionary(mc => mc.Name, mc => mc.amount);
    }

    private LevelState CreateLevelState()
    {
      return new LevelState()
      {
        level = 0,
      };
    }

    private void CheckForInitialLevel()
    {
      if (Level.level > 0)
        return;

      // Example: a fresh state at level 0 becomes level 1 with targetExp from levels[1], so the
      // config needs at least two level entries.
      Level.level = 1;
      Level.targetExp = Serviceable.Settings.metaConfig.levels[1].expCeiling;
    }

    private void CheckForInitialEmbarkBonuses()
    {
      // Bonuses are generated only when gameConditions is null; otherwise the loaded embarkBonuses
      // are kept.
      if (state.gameConditions != null)
        return;

      state.embarkBonuses = CreateEmbarkBonuses();
    }

    private void SessionStarted()
    {
      state.stats.session++;
    }

    public void RebuildEmbarkBonuses()
    {
      state.embarkBonuses = CreateEmbarkBonuses();
    }

    public void RandomizeGameConditions()
    {
      // A new seed is stored first so the rebuild below generates from it.
      state.embarkBonusesSeed = RNG.Int();
      RebuildEmbarkBonuses();
    }

    private EmbarkBonusesState CreateEmbarkBonuses()
    {
      return new EmbarkBonusesGenerator(state.embarkBonusesSeed).Generate();
    }

    private bool IsSaveStored()
    {
      return File.Exists(GetSavePath());
    }

    private void EnsureSave()
    {
      if (!IsSaveStored())
        SaveState();
    }

    private void SaveVersion()
    {
      state.version = Application.version;
    }

    public void SaveState()
    {
      if (DebugModes.Assertions)
        Assert.IsNotNull(state, "Can't save! Game is not running!");

      // Goes through JsonIO, which retries and keeps the previous file as the backup.
      JsonIO.SaveToFile(state, GetSavePath());

      Log.Info("[GS] Meta save completed!");
    }

    private string GetSavePath()
    {
      return Path.Combine(Serviceable.ProfilesService.GetFolderPath(), MetaSaveFileName);
    }

    private void CheckForDebugUnlock()
    {
      if (Serviceable.IsDebugMode && Serviceable.Build.unlockAll)
        MetaRuntimeTools.UnlockEverything(true);
    }

    public void ResetProgress()
    {
      // Clearing runs without being awaited, and this method does not touch the state already in
      // memory.
      Serviceable.ProfilesService.ClearProfile(Serviceable.ProfilesService.Current).Forget();
    }

    public bool HaveFinishedTutorialGames()
    {
      // True after at least two finished games.
      return State.stats.gamesFinished >= 2;
    }
  }
}
