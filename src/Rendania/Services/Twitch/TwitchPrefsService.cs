/*
 * Each public reactive property is one option. OnLoading first puts the config's defaults into the
 * properties that have them, then binds every property to a prefs key, which loads the stored
 * value and records a saver and a resetter for it. Save writes all current values at once, so
 * changes made through the properties stay in memory until it is called. Reset brings every
 * property back to the default it had when bound and raises OnPrefsReset, without writing anything
 * to the prefs.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Rendania.Model.Configs;
using Rendania.Model.Twitch;
using UniRx;

namespace Rendania.Services.Twitch {

// The streamer's Twitch options, kept across runs in the prefs (PrefsService).
public class TwitchPrefsService : Service, ITwitchPrefsService {

  /// <summary>
  /// Keys are this prefix plus the property name, such as TwitchPrefs_AutoLogin, so renaming a
  /// property leaves its stored value behind under the old key.
  /// </summary>
  private const string KeyPrefix = "TwitchPrefs_";

  public Subject<Unit> OnPrefsReset { get; } = new();

  public ReactiveProperty<bool> AutoLogin { get; } = new();
  /// <summary>
  /// Defaults given in these initializers stand for the properties that SetUpConfigDefaults does
  /// not set.
  /// </summary>
  public ReactiveProperty<bool> ChannelPointsVotingEnabled { get; } = new(false);
  public ReactiveProperty<int> ChannelPointPerVote { get; } = new();
  public ReactiveProperty<int> PollsSecDuration { get; } = new();
  public ReactiveProperty<TwitchPollMode> CornerstonesPollMode { get; } = new(TwitchPollMode.Automatic);
  public ReactiveProperty<TwitchPollMode> BlueprintsPollMode { get; } = new(TwitchPollMode.Automatic);
  public ReactiveProperty<TwitchPollMode> OrdersPollMode { get; } = new(TwitchPollMode.Automatic);
  public ReactiveProperty<TwitchPollMode> NewcomersPollMode { get; } = new(TwitchPollMode.Automatic);
  public ReactiveProperty<TwitchPollMode> CaravanPollMode { get; } = new(TwitchPollMode.Automatic);
  public ReactiveProperty<bool> ChatGameEnabled { get; } = new(false);
  public ReactiveProperty<bool> ForestFactionEnabled { get; } = new(true);
  public ReactiveProperty<bool> TownFactionEnabled { get; } = new(true);
  public ReactiveProperty<bool> LocalizeChatCommands { get; } = new(false);
  public ReactiveProperty<int> ChatActorCooldownOnDeath { get; } = new();
  public ReactiveProperty<int> ChatActionCooldown { get; } = new();

  private readonly List<Action> savers = new();
  private readonly List<Action> resetters = new();

  private TwitchConfig Config => Settings.twitchConfig;

  protected override IService[] GetDependencies() => new IService[] { PrefsService };

  protected override UniTask OnLoading() {
    // Must run before BindAll, since Bind takes the value held at that moment as the default;
    // swapped, the config values would overwrite the loaded ones and Reset would restore the
    // initializer values.
    SetUpConfigDefaults();
    BindAll();
    return base.OnLoading();
  }

  private void SetUpConfigDefaults() {
    AutoLogin.Value = Config.autoLogin;
    ChannelPointPerVote.Value = Config.minChannelPointsPerVote;
    PollsSecDuration.Value = Config.minPollDuration;
    ChatActorCooldownOnDeath.Value = Config.ChatActorCooldownOnDeathDefault;
    ChatActionCooldown.Value = Config.ChatActionCooldownDefault;
  }

  private void BindAll() {
    Bind(AutoLogin, nameof(AutoLogin));
    Bind(ChannelPointsVotingEnabled, nameof(ChannelPointsVotingEnabled));
    Bind(ChannelPointPerVote, nameof(ChannelPointPerVote));
    Bind(PollsSecDuration, nameof(PollsSecDuration));
    Bind(CornerstonesPollMode, nameof(CornerstonesPollMode));
    Bind(BlueprintsPollMode, nameof(BlueprintsPollMode));
    Bind(OrdersPollMode, nameof(OrdersPollMode));
    Bind(NewcomersPollMode, nameof(NewcomersPollMode));
    Bind(CaravanPollMode, nameof(CaravanPollMode));
    Bind(ChatGameEnabled, nameof(ChatGameEnabled));
    Bind(ForestFactionEnabled, nameof(ForestFactionEnabled));
    Bind(TownFactionEnabled, nameof(TownFactionEnabled));
    Bind(LocalizeChatCommands, nameof(LocalizeChatCommands));
    Bind(ChatActorCooldownOnDeath, nameof(ChatActorCooldownOnDeath));
    Bind(ChatActionCooldown, nameof(ChatActionCooldown));
  }

  // The current value is the default; the stored one replaces it.
  private void Bind<T>(ReactiveProperty<T> property, Func<T, T> load, Action<T> save) {
    // Captured by the resetter closure, so Reset restores this value whatever the property holds
    // later.
    var defaultValue = property.Value;
    property.Value = load(defaultValue);
    savers.Add(() => save(property.Value));
    resetters.Add(() => property.Value = defaultValue);
  }

  private void Bind(ReactiveProperty<bool> property, string name)
    => Bind(property, d => PrefsService.GetBool(KeyPrefix + name, d), v => PrefsService.SetBool(KeyPrefix + name, v));

  private void Bind(ReactiveProperty<int> property, string name)
    => Bind(property, d => PrefsService.GetInt(KeyPrefix + name, d), v => PrefsService.SetInt(KeyPrefix + name, v));

  /// <summary>
  /// Poll modes are stored as their int value, so changing TwitchPollMode's numbers changes how
  /// stored values are read back.
  /// </summary>
  private void Bind(ReactiveProperty<TwitchPollMode> property, string name)
    => Bind(property, d => (TwitchPollMode)PrefsService.GetInt(KeyPrefix + name, (int)d), v => PrefsService.SetInt(KeyPrefix + name, (int)v));

  public void Save() {
    savers.ForEach(s => s());
    Log.Info("[TW] Twitch prefs saved");
  }

  public void Reset() {
    resetters.ForEach(r => r());
    OnPrefsReset.OnNext(Unit.Default);
  }

  /// <summary>
  /// A faction counts as active only when the chat game as a whole is enabled too.
  /// </summary>
  public bool IsFactionActive(TwitchFactionModel faction)
    => ChatGameEnabled.Value && GetEnabledPropertyFor(faction).Value;

  /// <summary>
  /// Only the town faction has its own switch; every other faction shares ForestFactionEnabled.
  /// </summary>
  public ReactiveProperty<bool> GetEnabledPropertyFor(TwitchFactionModel faction)
    => faction == Config.townFaction ? TownFactionEnabled : ForestFactionEnabled;

}

}
