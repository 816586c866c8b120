/*
 * Runs the chat game once services have loaded. While the game is active, each chat message goes
 * to the first processor that accepts it, and that processor calls Join or ApplyEffect here.
 * Villager removals kill town actors, and a one-second timer drops actors. Actors and death times
 * live only in this service's lists, while the game state lists just the names of applied effects.
 * Each change is pushed through its subject to listeners.
 */
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Characters.Villagers;
using Rendania.Model;
using Rendania.Model.Configs;
using Rendania.Model.State;
using Rendania.Model.Twitch;
using UniRx;

namespace Rendania.Services.Twitch {

// The Twitch chat game in a settlement: chatters join a faction with its command (up to the config's actors per
// team, not during their cooldown after a death) and, as its actors, apply one of the faction's effects at a time,
// at most once per action cooldown. Town actors lend their names to villagers and die with them. Actors who leave
// their team or stay silent too long are dropped, and their effects removed; effects still listed in the game state
// when a save is loaded have lost their actors and are removed too.
public class TwitchChatGameService : GameService, ITwitchChatGameService {

  public Subject<ChatGameActorState> OnActorAdded { get; } = new();
  public Subject<ChatGameActorState> OnActorRemoved { get; } = new();
  public Subject<ChatGameActorState> OnEffectApplied { get; } = new();
  public Subject<ChatGameActorState> OnEffectRemoved { get; } = new();

  public ReactiveProperty<bool> IsChatGameActive { get; } = new();

  private TwitchConfig Config => Settings.twitchConfig;
  private TwitchGameState State => StateService.Twitch;

  private readonly List<ChatGameActorState> actors = new();
  /// <summary>
  /// Holds each user's last death time; the cooldown pref is multiplied by 1000 before comparing,
  /// so a pref of 30 blocks a join for 30000 time units.
  /// </summary>
  private readonly Dictionary<string, long> deathTimes = new();
  private ChatProcessor[] processors;

  protected override IService[] GetDependencies() => new IService[] {
    StateService,
    VillagersService
  };

  protected override UniTask OnLoading() {
    // Join is tried before effect use; only the first processor that can process a message runs
    // it.
    processors = new ChatProcessor[] { new JoinFactionChatProcessor(this), new UseEffectChatProcessor() };
    AddServicesLoadingCallback(SetUp);
    return base.OnLoading();
  }

  private void SetUp() {
    // Runs before any message is taken, so effects from a save are gone before actors can apply
    // new ones.
    RemoveEffectsWithoutActors();
    TwitchService.OnChatMSG
      .Where(_ => IsChatGameActive.Value)
      .Subscribe(ProcessMessage)
      .AddTo(destroyDisposables);
    VillagersService.OnVillagerRemoved
      .Subscribe(OnVillagerRemoved)
      .AddTo(destroyDisposables);
    RXService.Interval(1f, true)
      .Subscribe(_ => UpdateActors())
      .AddTo(destroyDisposables);
  }

  private void RemoveEffectsWithoutActors() {
    // Each listed name is removed once, so an effect listed twice is removed twice.
    foreach (var effect in State.activeEffects)
      GetEffect(effect).Remove();
    State.activeEffects.Clear();
  }

  private void ProcessMessage(StreamMSG msg) {
    var actor = GetActorFor(msg.user);
    // Any message from an actor, command or not, keeps it from being kicked for inactivity.
    if (actor != null)
      actor.lastActivity = TimeService.Time;

    processors.FirstOrDefault(p => p.CanProcess(msg))?.Execute(msg);
  }

  private void UpdateActors() {
    IsChatGameActive.Value = TwitchChatService.IsChatActive();

    // Iterates over a copy because removing an actor changes the list.
    foreach (var actor in actors.ToList()) {
      // When the chat game stops, every actor is removed but stays in its team; an inactive actor
      // leaves, which also unregisters it.
      if (!IsChatGameActive.Value || !TwitchChattersService.IsInTeam(actor.user, GetFaction(actor)))
        RemoveActor(actor);
      else if (TimeService.Time - actor.lastActivity > Config.timeToKickInactiveMs)
        Leave(actor);
    }
  }

  #region Actors

  /// <summary>
  /// A user can be an actor of one faction at a time, since an existing actor blocks any join.
  /// </summary>
  public bool CanJoin(string user, TwitchFactionModel faction)
    => TwitchPrefsService.IsFactionActive(faction)
       && GetActorFor(user) == null
       && GetActorsFor(faction).Length < Config.actorsPerTeam
       && !IsOnDeathCooldown(user);

  public void Join(string user, TwitchFactionModel faction) {
    TwitchChattersService.RegisterTo(user, faction);
    var actor = new ChatGameActorState { user = user, faction = faction.Name, lastActivity = TimeService.Time };
    actors.Add(actor);
    // A town actor names the first villager without a name; when none is free, the actor has no
    // villager.
    if (faction == Config.townFaction)
      NameVillager(user);
    OnActorAdded.OnNext(actor);
  }

  public bool IsActorOf(string user, TwitchFactionModel model) => actors.Any(a => a.user == user && a.faction == model.Name);

  public ChatGameActorState GetActorFor(string user) => actors.Find(a => a.user == user);

  public ChatGameActorState[] GetActorsFor(TwitchFactionModel faction) => actors.Where(a => a.faction == faction.Name).ToArray();

  public void KillActor(string user, TwitchFactionModel faction) {
    if (!IsActorOf(user, faction))
      return;

    // Only an actor of that faction dies; the recorded time starts its join cooldown.
    deathTimes[user] = TimeService.Time;
    Leave(GetActorFor(user));
  }

  private bool IsOnDeathCooldown(string user)
    => deathTimes.TryGetValue(user, out var time) && TimeService.Time - time < TwitchPrefsService.ChatActorCooldownOnDeath.Value * 1000L;

  private void Leave(ChatGameActorState actor) {
    TwitchChattersService.Unregister(actor.user);
    RemoveActor(actor);
  }

  private void RemoveActor(ChatGameActorState actor) {
    RemoveEffect(actor);
    actors.Remove(actor);
    // Clears the name of the villager this actor named, if any, so the villager can be named
    // again.
    var villager = FindVillager(actor.user);
    if (villager != null)
      villager.externalName = null;
    OnActorRemoved.OnNext(actor);
  }

  private void NameVillager(string user) {
    var villager = FindVillager(null);
    if (villager != null)
      villager.externalName = user;
  }

  private void OnVillagerRemoved(Villager villager) {
    // Only named villagers matter, and KillActor ignores names that are not town actors.
    if (villager.externalName != null)
      KillActor(villager.externalName, Config.townFaction);
  }

  private Villager FindVillager(string name) => VillagersService.Villagers.Values.FirstOrDefault(v => v.externalName == name);

  private TwitchFactionModel GetFaction(ChatGameActorState actor) => Settings.twitchFactions.First(f => f.Name == actor.faction);

  #endregion

  #region Effects

  /// <summary>
  /// The action cooldown counts from lastAction, the time of the actor's last applied effect.
  /// </summary>
  public bool CanActorUse(string user, TwitchFactionModel faction, EffectModel effectModel)
    => IsActorOf(user, faction)
       && faction.effects.Any(e => e.effect == effectModel)
       && TimeService.Time - GetActorFor(user).lastAction >= TwitchPrefsService.ChatActionCooldown.Value * 1000L;

  public void ApplyEffect(string user, TwitchFactionModel faction, EffectModel effect) {
    var actor = GetActorFor(user);
    // The user must be an actor; the previous effect is removed first, so an actor holds at most
    // one effect.
    RemoveEffect(actor);

    effect.Apply();
    actor.effect = effect.Name;
    actor.lastAction = TimeService.Time;
    // Listed by name, so two actors with the same effect give two entries, and each removal takes
    // away one.
    State.activeEffects.Add(effect.Name);
    OnEffectApplied.OnNext(actor);
  }

  private void RemoveEffect(ChatGameActorState actor) {
    if (actor.effect == null)
      return;

    GetEffect(actor.effect).Remove();
    State.activeEffects.Remove(actor.effect);
    actor.effect = null;
    OnEffectRemoved.OnNext(actor);
  }

  /// <summary>
  /// Searches every faction's effects and takes the first with that name.
  /// </summary>
  private EffectModel GetEffect(string name)
    => Settings.twitchFactions.SelectMany(f => f.effects).First(e => e.effect.Name == name).effect;

  #endregion

}

}
