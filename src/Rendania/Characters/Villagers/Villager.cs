/*
 * Runs one villager from creation or save restore until death or departure. SetUp builds a new
 * villager and Restore rebuilds one from saved state. Both resolve the race model, build a role
 * from the profession, set up the two brains and the resolve-effects manager, then start a
 * half-second update loop. Each tick updates housing and speed, picks the next activity in a fixed
 * priority order, and runs dynamic perks. Dying and leaving both go through DieAsync and
 * MakeLastBreath, which tear down every helper. VillagerEffectsManager keeps the resolve effects
 * in state, and VillagerLeavingBrain drives departure.
 */
using Cysharp.Threading.Tasks;
using Rendania.Buildings;
using Rendania.MapObjects;
using Rendania.Model;
using Rendania.Model.Effects;
using Rendania.Model.Sound;
using Rendania.Services;
using System;
using System.Linq;
using System.Threading;
using UniRx;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.EventSystems;

namespace Rendania.Characters.Villagers
{
    /// <summary>
    /// The state field is the persisted record; raceModel, professionModel, role and effectsManager
    /// are rebuilt from it on SetUp or Restore.
    /// </summary>
    public class Villager : Actor
    {
        public VillagerState state;
        public VillagerView view;
        public VillagerSounds sounds;
        public ProfessionModel professionModel;
        public VillagerNeedsBrain needsBrain;
        public VillagerLeavingBrain leavingBrain;
        public RaceModel raceModel;
        public Role role;
        public string externalName;
        public VillagerEffectsManager effectsManager;
        /// <summary>
        /// Subscription to the update interval; disposed in MakeLastBreath and OnDisable, which
        /// stops all further SlowUpdate ticks.
        /// </summary>
        private IDisposable mainRoutine;
        /// <summary>
        /// Cancels the current idle walk; StopIdling cancels it and replaces it with a fresh
        /// source.
        /// </summary>
        private CancellationTokenSource idleCancellationToken;
        private const float updateDelta = 0.5f;

        /// <summary>
        /// Checked on every tick through UpdateHousing.
        /// </summary>
        private VillagerNeed homeNeed = new Homeless();

        public string Profession => state.profession;
        public string Race => state.race;
        /// <summary>
        /// Game time since the previous tick finished. While the loop runs it is about 0.5 during a
        /// tick, because lastUpdate is stamped only at the end of SlowUpdate.
        /// </summary>
        public float DeltaTime => GameTime - state.lastUpdate;
        public VillagerPerksState Perks => state.perks;

        public override ActorView ActorView => view;

        public override ActorState ActorState => state;

        /// <summary>
        /// Unlike SetUp, this keeps the saved id, name and work fields and does not register the
        /// state again. The race is resolved before the role because the role switch reads Settings
        /// for state.profession.
        /// </summary>
        public void Restore(VillagerState state)
        {
            this.state = state;
            RestorePose();
            SetUpRace();
            // The role reads its saved record by this villager's Id, so state must already be
            // assigned.
            SetUpRole(RestoreRoleFromProffesion());
            VillagersService.Register(this);
            needsBrain.Restore(this);
            leavingBrain.Restore(this);
            role.Restore();
            SetUpEffectsManager();
            SetUpUpdates();
        }

        public void SetUp()
        {
            // The race must come first because GetRandomName in SetUpInitialState reads raceModel.
            SetUpRace();
            SetUpInitialState();
            // Built from state.profession, workId and workplaceIndex as they stand at this point.
            SetUpRole(GetRoleFromProffesion());
            SetUpBrains();
            VillagersService.Register(this);
            StateService.Register(state);
            SetUpEffectsManager();
            SetUpUpdates();
        }

        private void SetUpInitialState()
        {
            state.id = StateService.GetUniqueId();
            state.arrivalTime = GameTime;
            state.name = GetRandomName();
            // The first idle walk becomes possible 0 to 2 game seconds after arrival.
            state.nextIdleMove = GameTime + UnityEngine.Random.Range(0f, 2f);
        }

        private string GetRandomName()
        {
            if (state.isMale)
            {
                // Uses the shared name list only when the race has no male names. The female
                // branch below works the same way.
                return raceModel.maleNames.Length > 0 ? raceModel.maleNames.RandomElement() : VillagersNames.MaleNames.RandomElement();
            }
            else
            {
                return raceModel.femaleNames.Length > 0 ? raceModel.femaleNames.RandomElement() : VillagersNames.FemaleNames.RandomElement();
            }
        }

        private void SetUpUpdates()
        {
            state.lastUpdate = GameTime;
            // SlowUpdate ignores the tick value it receives, so only the timing matters here.
            mainRoutine = RXService.Interval(updateDelta, true).Subscribe(SlowUpdate);
            // Also runs one tick when the game becomes ready, so the first decision does not wait
            // for the interval.
            CallWhenGameReady(OnGameReady);
        }

        private void OnGameReady()
        {
            SlowUpdate(0);
        }

        private void SetUpRace()
        {
            // Used later for names, death effects, the hunger check and the display name.
            raceModel = Settings.GetRace(Race);
        }

        private void SetUpEffectsManager()
        {
            // Restore re-reports every saved resolve effect to ResolveService. For a new villager
            // the dictionary is empty, so nothing is reported.
            effectsManager = new VillagerEffectsManager(this);
            effectsManager.Restore();
        }

        private void SetUpRole(Role role)
        {
            professionModel = Settings.GetProfessionModel(state.profession);
            this.role = role;
        }

        private void SetUpBrains()
        {
            needsBrain.SetUp(this);
            leavingBrain.SetUp(this);
        }

        private Role GetRoleFromProffesion()
        {
            // Most roles take the profession, workId and workplaceIndex. Builder takes only the
            // villager, and Farmer and FireKeeper take no profession. Any unmapped logic throws
            // NotImplementedException carrying the profession name.
            return Settings.GetProfessionModel(state.profession).Logic switch
            {
                ProfessionLogic.Clerk => new Clerk(this, state.profession, state.workId, state.workplaceIndex),
                ProfessionLogic.Builder => new Builder(this),
                ProfessionLogic.Farmer => new Farmer(this, state.workId, state.workplaceIndex),
                ProfessionLogic.WorkshopWorker => new WorkshopWorker(this, state.profession, state.workId, state.workplaceIndex),
                ProfessionLogic.Miner => new Miner(this, state.profession, state.workId, state.workplaceIndex),
                ProfessionLogic.FireKeeper => new FireKeeper(this, state.workId, state.workplaceIndex),
                ProfessionLogic.Gatherer => new Gatherer(this, state.profession, state.workId, state.workplaceIndex),
                ProfessionLogic.Forager => new Forager(this, state.profession, state.workId, state.workplaceIndex),
                ProfessionLogic.CollectorWorker => new CollectorWorker(this, state.profession, state.workId, state.workplaceIndex),
                ProfessionLogic.Scout => new Scout(this, state.profession, state.workId, state.workplaceIndex),
                ProfessionLogic.BlightFighter => new BlightFighter(this, state.profession, state.workId, state.workplaceIndex),
                ProfessionLogic.Geologist => new Geologist(this, state.profession, state.workId, state.workplaceIndex),
                ProfessionLogic.RainCatcherWorker => new RainCatcherWorker(this, state.profession, state.workId, state.workplaceIndex),
                _ => throw new NotImplementedException(state.profession)
            };
        }

        private Role RestoreRoleFromProffesion()
        {
            // Each logic type reads its saved record from its own collection in
            // StateService.Actors, looked up by this villager's Id.
            return Settings.GetProfessionModel(state.profession).Logic switch
            {
                ProfessionLogic.Clerk => new Clerk(this, StateService.Actors.clerks.GetById(Id)),
                ProfessionLogic.Builder => new Builder(this, StateService.Actors.builders.GetById(Id)),
                ProfessionLogic.Farmer => new Farmer(this, StateService.Actors.farmers.GetById(Id)),
                ProfessionLogic.WorkshopWorker => new WorkshopWorker(this, StateService.Actors.workshopWorkers.GetById(Id)),
                ProfessionLogic.Miner => new Miner(this, StateService.Actors.miners.GetById(Id)),
                ProfessionLogic.FireKeeper => new FireKeeper(this, StateService.Actors.fireKeepers.GetById(Id)),
                ProfessionLogic.Gatherer => new Gatherer(this, StateService.Actors.gatherers.GetById(Id)),
                ProfessionLogic.Forager => new Forager(this, StateService.Actors.foragers.GetById(Id)),
                ProfessionLogic.CollectorWorker => new CollectorWorker(this, StateService.Actors.collectorWorkers.GetById(Id)),
                ProfessionLogic.Scout => new Scout(this, StateService.Actors.scouts.GetById(Id)),
                ProfessionLogic.BlightFighter => new BlightFighter(this, StateService.Actors.blightFighters.GetById(Id)),
                ProfessionLogic.Geologist => new Geologist(this, StateService.Actors.geologists.GetById(Id)),
                ProfessionLogic.RainCatcherWorker => new RainCatcherWorker(this, StateService.Actors.rainCatcherWorkers.GetById(Id)),
                _ => throw new NotImplementedException(state.profession)
            };
        }

        /// <summary>
        /// The order is housing, speed, decisions, then perks. lastUpdate is stamped last so that
        /// DeltaTime stays meaningful for anything evaluated during the tick. Example: with the
        /// previous stamp at 100 and game time 100.5, DeltaTime reads 0.5 throughout the tick and
        /// drops to 0 afterwards.
        /// </summary>
        private void SlowUpdate(long delta)
        {
            UpdateHousing();
            UpdateSpeed();
            UpdateState();
            UpdateEffects();
            state.lastUpdate = GameTime;
        }

        /// <summary>
        /// Each check returns early, so only the first matching case acts. Housing, speed and perks
        /// still update in SlowUpdate while the game is paused or the villager is busy.
        /// </summary>
        private void UpdateState()
        {
            if (TimeScaleService.IsPaused())
            {
                return;
            }
            if (!IsReadyForTasks())
            {
                return;
            }
            if (leavingBrain.IsLeaving())
            {
                return;
            }
            if (needsBrain.IsAboutToFulfillNeed())
            {
                return;
            }
            // Leaving outranks needs. The idle walk is cancelled first so it does not keep
            // steering the agent.
            if (leavingBrain.ShouldLeave())
            {
                StopIdling();
                Leave();
                return;
            }
            // Needs are pursued only when the role permits rest. The attempt runs fire-and-forget.
            if (needsBrain.FeelsAnyNeed() && role.CanRest())
            {
                StopIdling();
                needsBrain.TryFulfill().Forget();
                return;
            }
            if (DebugModes.Assertions)
            {
                Assert.IsTrue(state.carriedGood.IsNone(), $"{this} is Idle but it still caries {state.carriedGood} with him");
            }
            // If the villager is no longer ready after looking, the role has taken a task, so the
            // idle walk is cancelled and the villager counts as working.
            role.LookForNewTask();
            if (!IsReadyForTasks())
            {
                StopIdling();
                MarkAsWorking();
            }
            // Starts an idle walk only when still free, standing still and past nextIdleMove.
            if (IsReadyForTasks() && CanWalkIdly())
            {
                GoToIdle(GetNearestFireplace());
                return;
            }
        }

        /// <summary>
        /// Schedules the next idle walk 30 to 60 seconds later and clears isWorking. The walk can
        /// be cancelled through idleCancellationToken by StopIdling.
        /// </summary>
        private void GoToIdle(Building building)
        {
            idleCancellationToken = new CancellationTokenSource();
            state.nextIdleMove = GameTime + UnityEngine.Random.Range(30f, 60f);
            MarkAsIdling();
            role.GoTo(building, AnimHookType.Resting, idleCancellationToken).Forget();
        }

        private Hearth GetNearestFireplace()
        {
            return BuildingsFinderService.FindNearestActiveHearth(Position);
        }

        private void UpdateHousing()
        {
            homeNeed.UpdateStatus(this);
        }

        /// <summary>
        /// A house id of 0 means no house; HaveHouse and GetHouse treat any value of 0 or below as
        /// homeless.
        /// </summary>
        public void ReactToRemovedHouse()
        {
            state.house = 0;
        }

        public bool IsReadyForTasks()
        {
            // A dead or confused villager, or one whose role is busy, is never ready.
            return state.isAlive && IsNotConfused() && role.IsReadyForTask();
        }

        public bool IsWorking()
        {
            return state.isWorking;
        }

        /// <summary>
        /// The steps are: reserve the target workplace, dispose the old role, hold a TransitionRole
        /// for two frames, write the new work fields, build the new role, notify services and the
        /// view, wait two more frames, then release the reservation. While inWorkplaceTransition is
        /// set, HasWorkplace returns false.
        /// </summary>
        public async UniTaskVoid ChangeProfession(string profession, ProductionBuilding building, int workplace, bool manual)
        {
            LogInfo($"[Work] {this} will change to {profession} and will work in building {building} on {workplace} workplace!");

            if (building != null)
            {
                building.ReserveWorkplace(workplace);
            }

            role.Dispose();
            role = new TransitionRole(profession, this);
            state.inWorkplaceTransition = true;
            await WaitInTransition(building, workplace);
            // A null building leaves the villager with workId 0, meaning no workplace.
            state.workId = building != null ? building.Id : 0;
            state.lastWorkId = state.workId;
            state.workplaceIndex = workplace;
            state.profession = profession;
            state.inWorkplaceTransition = false;
            if (DebugModes.Assertions)
            {
                Assert.IsTrue(state.carriedGood.IsNone(), $"{Id} changed profession to {profession} but it has some goods in hands!");
            }
            MarkAsWorking();
            SetUpRole(GetRoleFromProffesion());
            WorkplacesService.ProfessionChanged(this, state.workId);
            // Tells the view whether the new profession is the default one.
            view.ShowChangingProfession(profession == Settings.DefaultProfession.Name, manual);
            await WaitInTransition(building, workplace);
            if (building != null)
            {
                building.FreeReservedWorkplace(workplace);
            }
        }

        /// <summary>
        /// Waits two frames tied to the destroy token. If the object is destroyed meanwhile, the
        /// cancellation is caught and the reservation freed instead of the exception reaching the
        /// caller.
        /// </summary>
        private async UniTask WaitInTransition(ProductionBuilding building, int workplace)
        {
            try
            {
                await UniTask.DelayFrame(2, cancellationToken: GetDestroyToken());
            }
            catch (OperationCanceledException)
            {
                if (building != null)
                {
                    building.FreeReservedWorkplace(workplace);
                }
            }
        }

        public House GetHouse()
        {
            if (state.house <= 0)
            {
                return null;
            }
            return BuildingsService.GetHouse(state.house);
        }

        /// <summary>
        /// A null reason makes the leaving brain fall back to its low-resolve key.
        /// </summary>
        public void Leave(string reason = null)
        {
            state.lossReasonKey = reason;
            leavingBrain.Leave().Forget();
        }

        public void Die(VillagerLossType lossType, string reasonKey, bool showDying = true, float duration = 25, SoundModel extraSound = null)
        {
            if (!state.isAlive)
            {
                return;
            }
            DieAsync(lossType, reasonKey, showDying, duration, extraSound).Forget();
        }

        /// <summary>
        /// When an effect can save the villager, SaveVillager takes over and the villager stays
        /// alive. Leaving also passes through here, so the same save check applies to departures.
        /// </summary>
        public async UniTask DieAsync(VillagerLossType lossType, string reasonKey, bool showDying = true, float duration = 25, SoundModel extraSound = null)
        {
            if (!state.isAlive)
            {
                return;
            }
            if (EffectsService.CanSaveVillager())
            {
                EffectsService.SaveVillager(this, lossType, reasonKey);
                return;
            }
            Log.Info($"{this} will die. Reason: {reasonKey}");
            // Marked dead before teardown, so repeated Die or DieAsync calls stop at the guards.
            state.isAlive = false;
            state.lossType = lossType;
            state.lossReasonKey = reasonKey;
            await MakeLastBreath(showDying, duration, extraSound);
        }

        /// <summary>
        /// Stops the loop and disposes every helper before the view and penalties. It waits one
        /// yield on the destroy token before unregistering, then destroys the object after the
        /// given number of seconds. Disposing leavingBrain here replaces its token, so a later walk
        /// to storage uses the fresh one.
        /// </summary>
        private async UniTask MakeLastBreath(bool showDying, float duration, SoundModel extraSound)
        {
            mainRoutine.Dispose();
            needsBrain.StopCurrentAction();
            leavingBrain.Dispose();
            WorkplacesService.VillagerDied(this);
            role.Dispose();
            effectsManager.Dispose();
            GetHouse()?.Leave(this);
            StatsService.VillagerDied(this);
            // GoToStorage turns the agent back on for villagers who are leaving.
            navAgent.isStopped = true;
            view.ShowDying(showDying, extraSound);
            ApplyPenalties();
            await Tasks.Yield(GetDestroyToken());
            VillagersService.Unregister(this);
            StateService.Unregister(state);
            Destroy(gameObject, duration);
        }

        /// <summary>
        /// Also runs for departures, since leaving goes through MakeLastBreath. Each race death
        /// effect and each additional death effect in state is applied once with no context.
        /// </summary>
        private void ApplyPenalties()
        {
            if (EffectsService.IsVillagerDeathEffectBlocked.Value)
            {
                return;
            }
            foreach (var effect in raceModel.deathEffects)
            {
                effect.Apply(EffectContextType.None, 0);
            }
            foreach (var penalty in StateService.Effects.additionalDeathEffects)
            {
                Settings.GetEffect(penalty).Apply(EffectContextType.None, 0);
            }
        }

        protected override void OnPicked()
        {
            UI.VillagerPanel.Instance.Show(this);
        }

        /// <summary>
        /// Uses a direct cast, so asking for the wrong role type throws InvalidCastException.
        /// </summary>
        public T GetRole<T>() where T : Role => (T)role;

        /// <summary>
        /// Log and assertion texts that format the villager show the role's text.
        /// </summary>
        public override string ToString()
        {
            return role.ToString();
        }

        private void UpdateSpeed()
        {
            navAgent.speed = RoadsService.GetSpeedFor(this);
        }

        /// <summary>
        /// StopIdling sets nextIdleMove to 0, so the time part passes at once and only movement
        /// must stop.
        /// </summary>
        private bool CanWalkIdly()
        {
            return navAgent.velocity.magnitude <= 0f && GameTime > state.nextIdleMove;
        }

        private Storage GetStorage()
        {
            return StorageService.GetStorage();
        }

        public void ShowPicked()
        {
            view.ShowPicked(state.isAlive);
        }

        /// <summary>
        /// A good in hand wins over one locked in storage for this Id. Good.None means neither
        /// exists.
        /// </summary>
        public Good GetCarriedOrLockedGood()
        {
            if (!state.carriedGood.IsNone())
            {
                return state.carriedGood;
            }
            if (GetStorage().HasLockedGoodFor(Id))
            {
                return GetStorage().PeekLock(Id);
            }
            return Good.None;
        }

        private void UpdateEffects()
        {
            // Iterating backwards lets a perk's OnUpdate remove its own entry without skipping the
            // entries still to be visited.
            for (int i = state.perks.dynamicPerks.Count - 1; i >= 0; i--)
            {
                Settings.GetVillagerPerk(state.perks.dynamicPerks[i].model).OnUpdate(this, state.perks.dynamicPerks[i]);
            }
        }

        /// <summary>
        /// The null checks cover a villager disabled before SetUp or Restore created the routine
        /// and the role.
        /// </summary>
        private void OnDisable()
        {
            mainRoutine?.Dispose();
            role?.StopCurrentAction();
        }

        public void AddEffect(ResolveEffectModel effect)
        {
            effectsManager.AddEffect(effect);
        }

        public void RemoveEffect(ResolveEffectModel effect)
        {
            effectsManager.RemoveEffect(effect);
        }

        public bool IsImpactedBy(ResolveEffectModel effect)
        {
            return effectsManager.IsImpactedBy(effect);
        }

        public int GetResolveImpact()
        {
            return effectsManager.GetResolveImpact();
        }

        public int GetResolveImpact(ResolveEffectModel effect)
        {
            return effectsManager.GetResolveImpact(effect);
        }

        public bool HaveHouse()
        {
            return state.house > 0;
        }

        public bool HasWorkplace()
        {
            // False during a profession change even when workId is already set.
            return state.workId > 0 && !state.inWorkplaceTransition;
        }

        public Building GetWorkplace()
        {
            if (!HasWorkplace())
            {
                return null;
            }
            return BuildingsService.GetBuilding(state.workId);
        }

        /// <summary>
        /// Meant only for a villager already lost; any loss type other than Death or Leave throws.
        /// </summary>
        public string GetLossText()
        {
            if (DebugModes.Assertions)
            {
                Assert.IsFalse(state.isAlive);
            }
            return state.lossType switch
            {
                VillagerLossType.Death => GetText("villagers_DeathAlert", GetDisplayName(), professionModel.displayName),
                VillagerLossType.Leave => GetText("Villagers_LeavingAlert", GetDisplayName(), professionModel.displayName),
                _ => throw new NotImplementedException(state.lossType.ToString()),
            };
        }

        public string GetDisplayName()
        {
            // Without an external name this is the race display name. Otherwise it is the external
            // name followed by a sprite tag named after the lowercased Twitch town faction.
            if (externalName.IsNone())
            {
                return $"{raceModel.displayName.Text}";
            }
            return $"{externalName} <sprite name={Settings.twitchConfig.townFaction.Name.ToLower()}>";
        }

        public string GetLossDescription()
        {
            if (DebugModes.Assertions)
            {
                Assert.IsFalse(state.isAlive);
            }
            return $"{GetText("Villagers_LossDescription", GetText(state.lossReasonKey))}";
        }

        /// <summary>
        /// Resetting nextIdleMove to 0 makes the time check in CanWalkIdly pass on the next tick.
        /// </summary>
        private void StopIdling()
        {
            idleCancellationToken?.Cancel();
            idleCancellationToken = new CancellationTokenSource();
            state.nextIdleMove = 0;
        }

        private void MarkAsIdling()
        {
            state.isWorking = false;
        }

        private void MarkAsWorking()
        {
            state.isWorking = true;
        }

        public bool IsAffectedBy(ConditionalSeasonalEffectModel conditionalEffect)
        {
            return state.perks.weatherPerks.Contains(conditionalEffect.villagerEffect.Name);
        }

        /// <summary>
        /// The perk is always applied, but only models with IsPerk are recorded in otherPerks.
        /// RemoveOtherPerk mirrors this.
        /// </summary>
        public void ApplyOtherPerk(VillagerPerkModel perk)
        {
            perk.Apply(this);
            if (perk.IsPerk)
            {
                state.perks.otherPerks.Add(perk.Name);
            }
        }

        public void RemoveOtherPerk(VillagerPerkModel perk)
        {
            perk.Remove(this);
            if (perk.IsPerk)
            {
                state.perks.otherPerks.Remove(perk.Name);
            }
        }

        public bool IsAlive() => state.isAlive;

        public bool IsHungry() => IsImpactedBy(raceModel.hungerEffect);

        public override float GetSpeedFactor() => state.perks.speedFactor;

        private void LogState()
        {
            LogInfo(role.GetState());
        }

        private void LogField()
        {
            LogInfo($"Standing on: {Position.ToGrid()}");
        }
    }

    /// <summary>
    /// Keeps resolve effects in State.resolveEffects, keyed by effect name. ResolveService hears
    /// only of a first addition and a full removal. Restore and Dispose report or withdraw every
    /// stored effect without changing the dictionary.
    /// </summary>
    public class VillagerEffectsManager : Serviceable
    {
        private readonly Villager villager;

        private VillagerState State => villager.state;

        public VillagerEffectsManager(Villager villager)
        {
            this.villager = villager;
        }

        public void Restore()
        {
            foreach (var key in State.resolveEffects.Keys)
            {
                ResolveService.EffectAdded(villager, Settings.GetResolveEffect(key));
            }
        }

        public void Dispose()
        {
            foreach (var key in State.resolveEffects.Keys)
            {
                ResolveService.EffectRemoved(villager, Settings.GetResolveEffect(key));
            }
        }

        /// <summary>
        /// A stacking effect that is already present only increments ticks, with no new
        /// ResolveService call, and a non-stacking duplicate is ignored. Example: adding a stacking
        /// effect three times gives one entry with ticks raised twice.
        /// </summary>
        public void AddEffect(ResolveEffectModel effect)
        {
            bool isOnList = State.resolveEffects.ContainsKey(effect.Name);
            if (isOnList && !effect.stacks)
            {
                return;
            }
            if (isOnList)
            {
                State.resolveEffects[effect.Name].ticks++;
                return;
            }
            State.resolveEffects.Add(effect.Name, new VillagerResolveEffectState(effect.resolve, State.resolveTicks));
            ResolveService.EffectAdded(villager, effect);
        }

        /// <summary>
        /// A stack is peeled off one tick at a time only when the effect both stacks and is
        /// removedByStack. Example: ticks 3 becomes 2. Otherwise the whole entry goes at once,
        /// whatever its ticks.
        /// </summary>
        public void RemoveEffect(ResolveEffectModel effect)
        {
            if (!IsImpactedBy(effect))
            {
                return;
            }
            if (effect.stacks && effect.removedByStack && State.resolveEffects[effect.Name].ticks > 1)
            {
                State.resolveEffects[effect.Name].ticks--;
                return;
            }
            State.resolveEffects.Remove(effect.Name);
            ResolveService.EffectRemoved(villager, effect);
        }

        public bool IsImpactedBy(ResolveEffectModel effect)
        {
            return State.resolveEffects.ContainsKey(effect.Name);
        }

        /// <summary>
        /// The sum of every stored Resolve value; an empty dictionary gives 0.
        /// </summary>
        public int GetResolveImpact()
        {
            if (State.resolveEffects.Count == 0)
            {
                return 0;
            }
            return State.resolveEffects.Values.Sum(e => e.Resolve);
        }

        /// <summary>
        /// An effect that is not stored contributes 0.
        /// </summary>
        public int GetResolveImpact(ResolveEffectModel effect)
        {
            if (!State.resolveEffects.ContainsKey(effect.Name))
            {
                return 0;
            }
            return State.resolveEffects[effect.Name].Resolve;
        }
    }

    public class VillagerLeavingBrain : GameMB
    {
        /// <summary>
        /// Used only for the walk to storage. Dispose cancels it and swaps in a new one.
        /// </summary>
        private CancellationTokenSource cancellationToken = new CancellationTokenSource();
        
        private Villager Villager { get; set; }
        
        private Role Role => Villager.role;

        private VillagerState State => Villager.state;

        public void SetUp(Villager villager)
        {
            Villager = villager;
        }

        /// <summary>
        /// Resuming is deferred until the game is ready, so a villager saved mid-departure carries
        /// on leaving.
        /// </summary>
        public void Restore(Villager villager)
        {
            Villager = villager;
            CallWhenGameReady(RestoreLeaving);
        }

        private void RestoreLeaving()
        {
            TryRestoringLeaving();
        }

        private void TryRestoringLeaving()
        {
            if (!IsLeaving())
            {
                return;
            }
            Leave().Forget();
        }

        /// <summary>
        /// UpdateState acts on the flag on a later tick. Stopping the role's action frees the
        /// villager for it.
        /// </summary>
        public void MarkToLeave()
        {
            State.shouldLeave = true;
            Role.StopCurrentAction();
        }

        public bool ShouldLeave()
        {
            return State.shouldLeave;
        }

        public bool IsLeaving() => State.isLeaving;

        /// <summary>
        /// isLeaving is set first so UpdateState returns early from now on. DieAsync records a
        /// Leave loss with no dying animation and a 30-second destroy delay, and the villager then
        /// walks to storage and hides.
        /// </summary>
        public async UniTaskVoid Leave()
        {
            State.isLeaving = true;
            await Villager.DieAsync(VillagerLossType.Leave, GetLeaveReason(), false, 30);
            await GoToStorage();
            Villager.Hide();
        }

        private string GetLeaveReason()
        {
            if (!State.lossReasonKey.IsNone())
            {
                return State.lossReasonKey;
            }
            return "Villagers_LeaveReason_LowResolve";
        }

        private UniTask GoToStorage()
        {
            // Needed because MakeLastBreath stopped the agent.
            Villager.navAgent.isStopped = false;
            return Role.GoToNearestStorage(cancellationToken);
        }

        public void Dispose()
        {
            cancellationToken.Cancel();
            cancellationToken = new CancellationTokenSource();
        }

        /// <summary>
        /// True from the moment of marking until the villager is gone.
        /// </summary>
        public bool IsMarkedToLeave()
        {
            return State.shouldLeave || State.isLeaving;
        }
    }
}
