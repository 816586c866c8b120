/*
 * Keeps a resolve value for every race and moves it each frame toward a target built from the
 * resolve effects applied to that race's villagers. Global and per-race effects live in saved
 * state; they are pushed onto villagers, and the villagers report each application back through
 * EffectAdded and EffectRemoved, which fill the Effects counts that the targets are averaged from.
 * The per-frame loop, started only after all services have loaded, expires timed effects, ends
 * favoring when it no longer applies, updates resolve, advances leaving progress and updates
 * reputation, in that order. Favoring a race, yearly effects and newly spawned villagers feed into
 * the same effect store.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Characters.Villagers;
using Rendania.Controller;
using Rendania.Model;
using Rendania.Model.Configs;
using Rendania.Model.State;
using UniRx;
using UnityEngine;
using UnityEngine.Assertions;

namespace Rendania.Services {
public class ResolveService : GameService, IResolveService {
	/// <summary>
	/// Subtracted from reputation gains before they are floored, so a gain that drifted just past a
	/// whole number does not count yet: 2.0005 becomes 1.9995 and floors to 1.
	/// </summary>
	const float ReputationRoundingTreshold = 0.001f;

	/// <summary>
	/// Shared buffer returned by GetEffectsToRemove; expired keys are copied here so the effect
	/// dictionaries can be edited while the keys are walked, which would throw if they were
	/// enumerated directly.
	/// </summary>
	readonly List<string> removedEffectsCache = new List<string>();
	readonly Subject<Unit> resolveChangedSubject = new Subject<Unit>();
	readonly ResolveReputationCalculator reputationCalculator = new ResolveReputationCalculator();

	/// <summary>
	/// Preview offsets that only PreviewTargetResolveFor reads; they keep their value until
	/// ChangeGlobalEffectPreview or ChangeRaceEffectPreview changes them back.
	/// </summary>
	readonly Dictionary<string, int> perRaceResolvePreviewChange = new Dictionary<string, int>();
	int globalResolvePreviewChange;

	public Subject<string> OnRaceFavored { get; } = new Subject<string>();
	/// <summary>
	/// Per race, per effect, the number of times that effect is applied across the race's
	/// villagers, counted up and down by EffectAdded and EffectRemoved; it is rebuilt on every load
	/// rather than saved.
	/// </summary>
	public Dictionary<string, Dictionary<ResolveEffectModel, int>> Effects { get; } 
		= new Dictionary<string, Dictionary<ResolveEffectModel, int>>();

	public IObservable<Unit> OnResolveChanged => resolveChangedSubject;

	/// <summary>
	/// These accessors read the saved state on every use, so they always point at the dictionaries
	/// of the currently loaded state.
	/// </summary>
	Dictionary<string, float> Resolve => Serviceable.StateService.Actors.currentRacesResolve;
	Dictionary<string, float> TargetResolve => Serviceable.StateService.Actors.targetRacesResolve;
	Dictionary<string, float> LeavingProgress => Serviceable.StateService.Actors.leavingProgress;
	Dictionary<string, float> LastLeavingInProgress => Serviceable.StateService.Actors.lastLeavingInProgress;
	Dictionary<string, Dictionary<string, ResolveEffectState>> RaceResolveEffects => Serviceable.StateService.Actors.raceResolveEffects;
	Dictionary<string, ResolveEffectState> GlobalResolveEffects => Serviceable.StateService.Actors.globalResolveEffects;

	ResolveConfig Config => Serviceable.Settings.resolveConfig;
	string FavoriteRace {
		get => Serviceable.StateService.Actors.favoriteRace;
		set => Serviceable.StateService.Actors.favoriteRace = value;
	}
	float LastFavoringStopTime {
		get => Serviceable.StateService.Actors.lastFavoringStopTime;
		set => Serviceable.StateService.Actors.lastFavoringStopTime = value;
	}

	/// <summary>
	/// State must exist before subscriptions can touch it, and the per-frame update is deferred
	/// until every service has finished loading.
	/// </summary>
	protected override UniTask OnLoading() {
		SetUpInitialResolve();
		SetUpGlobalEffects();
		PrepareForNewVillagers();
		AddServicesLoadingCallback(SetUpUpdate);
		return base.OnLoading();
	}

	protected override IService[] GetDependencies() => new IService[] {
		Serviceable.VillagersService,
		Serviceable.StateService,
	};

	/// <summary>
	/// Effects is recreated on each load, but the saved dictionaries are created only when
	/// currentRacesResolve is still null, so a loaded game keeps its saved resolve, progress and
	/// effects.
	/// </summary>
	void SetUpInitialResolve() {
		foreach (var race in Serviceable.RacesService.Races)
			Effects[race.Name] = new Dictionary<ResolveEffectModel, int>();

		if (Serviceable.StateService.Actors.currentRacesResolve != null)
			return;
		Serviceable.StateService.Actors.currentRacesResolve = Serviceable.RacesService.Races.ToDictionary(r => r.Name, r => r.initialResolve);
		Serviceable.StateService.Actors.targetRacesResolve = Serviceable.RacesService.Races.ToDictionary(r => r.Name, r => 0f);
		Serviceable.StateService.Actors.leavingProgress = Serviceable.RacesService.Races.ToDictionary(r => r.Name, r => 0f);
		Serviceable.StateService.Actors.lastLeavingInProgress = Serviceable.RacesService.Races.ToDictionary(r => r.Name, r => 0f);
		Serviceable.StateService.Actors.racesReputationGains = Serviceable.RacesService.Races.ToDictionary(r => r.Name, r => 0f);
		
		
		Serviceable.StateService.Actors.raceResolveEffects 
			= Serviceable.RacesService.Races.ToDictionary(r => r.Name, r => new Dictionary<string, ResolveEffectState>());
		Serviceable.StateService.Actors.globalResolveEffects = new Dictionary<string, ResolveEffectState>();

		// Only non-local initial effects become race-wide effects here; local ones are added to
		// each villager as it spawns in SetInitialResolveEffects.
		foreach (var race in Serviceable.RacesService.Races) {
			foreach (var effect in race.initialEffects) {
				if (!effect.IsLocal())
					AddRaceEffect(race.Name, effect);
			}
		}
	}
	
	void SetUpGlobalEffects() => Serviceable.CalendarService.OnSeasonChanged
		.Subscribe(CheckForNewYear)
		.AddTo(destroyDisposables);

	void SetUpUpdate() => Serviceable.RXService.EveryUpdate()
		.Subscribe(_ => Update())
		.AddTo(destroyDisposables);

	/// <summary>
	/// Order matters: expired effects go first so they drop out of the targets, and resolve is
	/// updated before leaving, because leaving reads the rounded current resolve.
	/// </summary>
	void Update() {
		RemoveFinishedEffects();
		UpdateFavoring();
		UpdateResolve();
		UpdateLeaving();
		UpdateReputation();
	}

	/// <summary>
	/// Effects are removed through RemoveGlobalEffect and RemoveRaceEffect, so villagers lose them
	/// too; a stacking effect removed by stack loses one stack per pass.
	/// </summary>
	void RemoveFinishedEffects() {
		foreach (var key in GetEffectsToRemove(GlobalResolveEffects))
			RemoveGlobalEffect(Serviceable.Settings.GetResolveEffect(key));

		foreach (var raceEffects in RaceResolveEffects) {
			foreach (var key in GetEffectsToRemove(raceEffects.Value))
				RemoveRaceEffect(raceEffects.Key, Serviceable.Settings.GetResolveEffect(key));
		}
	}

	List<string> GetEffectsToRemove(Dictionary<string, ResolveEffectState> dict) {
		removedEffectsCache.Clear();
		foreach (var kvp in dict) {
			// An endTime of zero or less marks an effect with no duration (see CreateState), so it
			// never expires here.
			if (kvp.Value.endTime <= 0)
				continue;

			if (kvp.Value.endTime < Serviceable.GameTime)
				removedEffectsCache.Add(kvp.Key);
		}
		return removedEffectsCache;
	}

	/// <summary>
	/// Every target is computed before any current value changes.
	/// </summary>
	void UpdateResolve() {
		foreach (var race in Serviceable.RacesService.Races)
			TargetResolve[race.Name] = CalculateTargetResolve(race);

		foreach (var race in Serviceable.RacesService.Races)
			Resolve[race.Name] = CalculateResolveFor(race);
		
		resolveChangedSubject.OnNext(Unit.Default);
	}

	/// <summary>
	/// Only the upper bound is enforced; resolve can fall without limit.
	/// </summary>
	float CalculateResolveFor(RaceModel model) => ClampResolve(model, Resolve[model.Name] + CalculateResolveChangeFor(model));

	/// <summary>
	/// The gap is taken between rounded integers, so a gap smaller than one point after rounding
	/// produces no movement at all.
	/// </summary>
	float CalculateResolveChangeFor(RaceModel model) {
		var targetChange = GetRawChangeFor(model.Name);
		if (targetChange == 0)
			return 0;

		// Rising speed scales with the gap: with a target of 10 and a current value of 7, the
		// change is 3 × resolvePositveChangePerSec × DeltaTime.
		if (targetChange > 0)
			return targetChange * model.resolvePositveChangePerSec * Serviceable.GameTimeService.DeltaTime;

		// Falling speed blends a constant -1 with the gap by resolveNegativeChangeDiffFactor: with
		// a gap of -5 and a factor of 0.5, Lerp gives -3, and that is scaled by the
		// effect-adjusted per-second rate.
		return Mathf.Lerp(-1, targetChange, model.resolveNegativeChangeDiffFactor)
		     * Serviceable.EffectsService.GetResolveNegativeChangePerSec(model.resolveNegativeChangePerSec)
		     * Serviceable.GameTimeService.DeltaTime;
	}


	// ------------------------------------ FAVOR -------------------------------------------

	void UpdateFavoring() {
		// Favoring ends once the favored race has no members, or is the only race present, so that
		// the bonus and penalties have no one left to compare.
		if (IsAnyFavored() && ShouldStopFavoring())
			StopFavoringRace();
	}
	
	bool ShouldStopFavoring() => HasNoMembers(FavoriteRace) || IsTheOnlyRace(FavoriteRace);
	bool IsTheOnlyRace(string favoriteRace) => Serviceable.VillagersService.GetRaceAmount(favoriteRace) == Serviceable.VillagersService.VillagerCount;

	// -------------------------------- LEAVING LOGIC -----------------------------------

	void UpdateLeaving() {
		foreach (var race in Serviceable.RacesService.Races)
			UpdateLeavingFor(race.Name);
	}

	/// <summary>
	/// A race with no members is skipped entirely, so its progress and cooldown time are left as
	/// they were.
	/// </summary>
	void UpdateLeavingFor(string race) {
		if (HasNoMembers(race))
			return;

		// A race above the threshold only has its progress cleared once the cooldown has passed.
		if (!IsRaceLeaving(race)) {
			ResetLeavingProgress(race);
			return;
		}

		UpdateLeavingProgress(race);

		if (ShouldVillagerLeave(race))
			Leave(race);
	}

	/// <summary>
	/// IsRaceLeaving checks the rounded current resolve, while WillRaceLeave checks the rounded
	/// target, so it predicts where resolve is heading.
	/// </summary>
	public bool IsRaceLeaving(string race) => GetRoundedResolveFor(race) <= Config.minResolveToLeave;
	public bool WillRaceLeave(string race) => GetTargetResolveFor(race) <= Config.minResolveToLeave;

	/// <summary>
	/// Progress survives for leavingProgressCooldown after the last tick of progress, so a short
	/// rise above the threshold does not wipe it out.
	/// </summary>
	void ResetLeavingProgress(string race) {
		if (Serviceable.GameTime < LastLeavingInProgress[race] + Config.leavingProgressCooldown)
			return;

		LeavingProgress[race] = 0;
	}

	/// <summary>
	/// With a baseLeavingTime of 60 and a ratio of 1, progress rises by 1/60 per second of game
	/// time and reaches 1 after 60 seconds; it is clamped to the range 0 to 1.
	/// </summary>
	void UpdateLeavingProgress(string race) {
		var newProgress = 1 / Config.baseLeavingTime;
		LeavingProgress[race] = Mathf.Clamp01(LeavingProgress[race] + Serviceable.GameTimeService.DeltaTime * newProgress * GetLeavingRatio(race));
		LastLeavingInProgress[race] = Serviceable.GameTime;
	}

	float GetLeavingRatio(string race)
		=> Config.GetLeavingRatio(GetResolveFor(race)) * Serviceable.EffectsService.GetLeavingRate();

	bool ShouldVillagerLeave(string race) {
		if (HasNoMembers(race))
			return false;

		// While leaving is blocked, progress stays clamped at 1, and a villager leaves on the
		// first frame after the block lifts.
		if (Serviceable.EffectsService.IsLeavingBlocked())
			return false;

		return LeavingProgress[race] >= 1;
	}

	public float GetLeavingProgress(string race) => LeavingProgress[race];

	/// <summary>
	/// Remaining time at the current ratio: with baseLeavingTime 60, progress 0.25 and ratio 2, it
	/// is 60 × 0.75 / 2 = 22.5.
	/// </summary>
	public float GetLeavingTimeLeft(string race)
		=> (Config.baseLeavingTime * (1f - LeavingProgress[race])) / GetLeavingRatio(race);

	/// <summary>
	/// Progress is reset before a villager is chosen, so it restarts even when nobody can be
	/// marked.
	/// </summary>
	public void Leave(string race) {
		LeavingProgress[race] = 0;
		var villagerToLeave = GetVillagerToLeave(race);
		
		if (villagerToLeave == null)
			return;

		villagerToLeave.leavingBrain.MarkToLeave();
	}

	/// <summary>
	/// Picks the unmarked villager with the lowest resolve impact, starting from int.MaxValue as a
	/// sentinel.
	/// </summary>
	Villager GetVillagerToLeave(string race) {
		float lowestResolve = int.MaxValue;
		Villager leaving = null;

		foreach (var villager in Serviceable.VillagersService.Races[race]) {
			if (villager.leavingBrain.IsMarkedToLeave())
				continue;

			var resolveImpact = villager.GetResolveImpact();
			// Only strictly greater values are skipped, so among equal impacts the last villager
			// in the list wins.
			if (resolveImpact > lowestResolve)
				continue;

			lowestResolve = resolveImpact;
			leaving = villager;
		}
		
		if (DebugModes.Assertions)
			Assert.IsNotNull(leaving);

		return leaving;
	}

	// --------------------------------- OTHER ---------------------------------------

	void UpdateReputation() => reputationCalculator.Update();

	/// <summary>
	/// Runs on the first season of each year after the first, and only when the biome defines a
	/// new-year effect.
	/// </summary>
	void CheckForNewYear(Season season) {
		if (season != 0 || Serviceable.CalendarService.Year <= 1 || !Serviceable.Biome.seasons.newYearEffect)
			return;

		// The effect is added once per unit of the saved multiplier, so a stacking effect gains
		// that many stacks.
		for (int i = 0; i < Serviceable.StateService.Effects.newYearEffectMultiplayer; i++)
			AddGlobalEffect(Serviceable.Biome.seasons.newYearEffect);
	}

	// ------------------------------ EFFECTS --------------------------------------

	public void AddGlobalEffect(ResolveEffectModel effect) {
		// A non-stacking effect that is already active is not added a second time; its remaining
		// time is extended instead.
		if (!effect.stacks && GlobalResolveEffects.ContainsKey(effect.Name)) {
			TryExtendingGlobalEffect(effect);
			return;
		}

		AddEffect(effect, GlobalResolveEffects);
		foreach (var villager in Serviceable.VillagersService.Villagers.Values) 
			villager.AddEffect(effect);
	}

	/// <summary>
	/// Effects without a duration stay as they are, and a timed one gets its full duration added to
	/// the current end time.
	/// </summary>
	void TryExtendingGlobalEffect(ResolveEffectModel effect) {
		if (!effect.HasDuration)
			return;

		GlobalResolveEffects[effect.Name].endTime += effect.duration;
	}

	public void RemoveGlobalEffect(ResolveEffectModel effect) {
		if (!GlobalResolveEffects.ContainsKey(effect.Name))
			return;

		// A stacking effect that is removed by stack loses one stack while more than one remains;
		// otherwise the whole entry goes. Either way, each villager has one application removed.
		if (effect.stacks && effect.removedByStack && GlobalResolveEffects[effect.Name].stacks > 1) {
			GlobalResolveEffects[effect.Name].stacks--;
			RemoveGlobalFromVillagers(effect);
			return;
		}

		GlobalResolveEffects.Remove(effect.Name);
		RemoveGlobalFromVillagers(effect);
	}

	void RemoveGlobalFromVillagers(ResolveEffectModel effect) {
		foreach (var villager in Serviceable.VillagersService.Villagers.Values)
			villager.RemoveEffect(effect);
	}

	public int GetGlobalEffectStacks(ResolveEffectModel effect) =>
		GlobalResolveEffects.ContainsKey(effect.Name) ? GlobalResolveEffects[effect.Name].stacks : 0;

	public int GetRaceEffectStacks(string race, ResolveEffectModel effect) =>
		RaceResolveEffects[race].ContainsKey(effect.Name) ? RaceResolveEffects[race][effect.Name].stacks : 0;

	/// <summary>
	/// Works like AddGlobalEffect but is limited to the race's entry and its villagers.
	/// </summary>
	public void AddRaceEffect(string race, ResolveEffectModel effect) {
		if (!effect.stacks && RaceResolveEffects[race].ContainsKey(effect.Name)) {
			TryExtendingRaceEffect(race, effect);
			return;
		}

		AddEffect(effect, RaceResolveEffects[race]);
		foreach (var villager in Serviceable.VillagersService.Races[race]) 
			villager.AddEffect(effect);
	}

	void TryExtendingRaceEffect(string race, ResolveEffectModel effect) {
		if (!effect.HasDuration)
			return;

		RaceResolveEffects[race][effect.Name].endTime += effect.duration;
	}

	public void RemoveRaceEffect(string race, ResolveEffectModel effect) {
		if (!RaceResolveEffects[race].ContainsKey(effect.Name))
			return;

		if (effect.stacks && effect.removedByStack && RaceResolveEffects[race][effect.Name].stacks > 1) {
			RaceResolveEffects[race][effect.Name].stacks--;
			RemoveRaceFromVillagers(race, effect);
			return;
		}

		RaceResolveEffects[race].Remove(effect.Name);
		RemoveRaceFromVillagers(race, effect);
	}

	void RemoveRaceFromVillagers(string race, ResolveEffectModel effect) {
		foreach (var villager in Serviceable.VillagersService.Races[race])
			villager.RemoveEffect(effect);
	}
	
	/// <summary>
	/// Stacks are only counted up when the effect is already there; adding a stack does not move
	/// its end time.
	/// </summary>
	void AddEffect(ResolveEffectModel effect, Dictionary<string, ResolveEffectState> container) {
		if (DebugModes.Assertions)
			Assert.IsFalse(!effect.stacks && container.ContainsKey(effect.Name));
		
		if (container.ContainsKey(effect.Name)) {
			container[effect.Name].stacks++;
			return;
		}

		container.Add(effect.Name, CreateState(effect));
	}
	
	// --------------------------------- RESOLVE SETTERS AND GETTERS ---------------------------------------

	public void ChangeGlobalResolve(float amount) {
		// Each race gets the same amount, including races that currently have no members.
		foreach (var race in Serviceable.RacesService.Races)
			ChangeRaceResolve(race.Name, amount);
	}

	/// <summary>
	/// Like every setter here, it caps only at maxResolve.
	/// </summary>
	public void ChangeRaceResolve(string race, float amount) 
		=> Resolve[race] = ClampResolve(GetModel(race), Resolve[race] + amount);

	public void SetRaceResolve(string race, float amount) 
		=> Resolve[race] = ClampResolve(GetModel(race), amount);

	/// <summary>
	/// Averages only over races with members; with no villagers it returns 0 instead of averaging
	/// an empty set.
	/// </summary>
	public float GetResolve() => Serviceable.VillagersService.Villagers.Count == 0 ? 0 : Resolve.Where(r => !HasNoMembers(r.Key)).Average(r => r.Value);
	public float GetResolveFor(string race) => HasNoMembers(race) ? 0 : Resolve[race];
	public int GetRoundedResolveFor(string race) => GetResolveFor(race).RoundToIntMath();
	/// <summary>
	/// Both sides are rounded first: with a target of 12.4 and a current value of 9.6, the result
	/// is 12 − 10 = 2.
	/// </summary>
	public int GetRawChangeFor(string race) => GetTargetResolveFor(race) - GetRoundedResolveFor(race);
	public int GetTargetResolveFor(string race) => TargetResolve[race].RoundToIntMath();
	public int PreviewTargetResolveFor(string race) 
		=> GetTargetResolveFor(race) + globalResolvePreviewChange + perRaceResolvePreviewChange.GetSafe(race);
	
	// --------------------------------- AVERAGE RESOLVE -------------------------------

	public float CalculateTargetResolve(RaceModel model) => model.initialResolve + GetAverageResolveImpact(model.Name);

	/// <summary>
	/// The target equals initialResolve plus the sum, over every effect seen on the race, of its
	/// average impact per member.
	/// </summary>
	float GetAverageResolveImpact(string race) {
		if (HasNoMembers(race))
			return 0;

		float rawChange = 0;
		foreach (var kvp in Effects[race])
			rawChange += GetAverageResolveImpact(race, kvp.Key);

		return rawChange;
	}

	public float GetRawResolveChangeFor(string race, bool positive) {
		if (HasNoMembers(race))
			return 0;

		float rawChange = 0;
		foreach (var kvp in Effects[race]) {
			// An effect with a resolve of exactly 0 is counted on the negative side.
			if (kvp.Key.resolve > 0 == positive)
				rawChange += GetAverageResolveImpact(race, kvp.Key);
		}

		return rawChange;
	}

	/// <summary>
	/// Divides by the race's whole headcount, including villagers without the effect, so it gives
	/// the impact per member rather than per affected villager.
	/// </summary>
	public float GetAverageResolveImpact(string race, ResolveEffectModel effect) {
		if (HasNoMembers(race))
			return 0;

		float rawChange = 0;
		foreach (var villager in Serviceable.VillagersService.Races[race]) {
			rawChange += villager.GetResolveImpact(effect);
		}
		
		// This division is safe because the HasNoMembers guard above returns early when the
		// headcount is zero.
		return rawChange / Serviceable.VillagersService.Races[race].Count;
	}

	public int GetRoundedAverageResolveImpact(string race, ResolveEffectModel effect)
		=> Mathf.RoundToInt(GetAverageResolveImpact(race, effect));

	// -------------------------------- VILLAGERS ----------------------------------

	void PrepareForNewVillagers() => Serviceable.VillagersService.OnNewVillager
		.Subscribe(OnNewVillagerSpawned)
		.AddTo(destroyDisposables);

	/// <summary>
	/// Effects are applied first, and then the race's resolve is pulled toward the newcomer's
	/// starting value.
	/// </summary>
	void OnNewVillagerSpawned(Villager villager) {
		SetInitialResolveEffects(villager);
		InfluenceRaceResolve(villager);
	}

	/// <summary>
	/// Existing effects are replayed once per stack, so the new villager matches villagers who were
	/// present as the stacks built up.
	/// </summary>
	void SetInitialResolveEffects(Villager villager) {
		foreach (var kvp in GlobalResolveEffects) {
			for (int i = 0; i < kvp.Value.stacks; i++) {
				villager.AddEffect(Serviceable.Settings.GetResolveEffect(kvp.Key));
			}
		}

		foreach (var kvp in RaceResolveEffects[villager.Race]) {
			for (int i = 0; i < kvp.Value.stacks; i++) {
				villager.AddEffect(Serviceable.Settings.GetResolveEffect(kvp.Key));
			}
		}

		// Local initial effects are not kept in race state, so they are added to each villager one
		// by one.
		foreach (var effect in villager.raceModel.initialEffects) {
			if (effect.IsLocal())
				villager.AddEffect(effect);
		}
	}

	/// <summary>
	/// Blends the race's resolve with the newcomer's initialResolve, weighted by one over the
	/// race's headcount.
	/// </summary>
	void InfluenceRaceResolve(Villager villager) {
		if (DebugModes.Assertions)
			Assert.IsFalse(Serviceable.VillagersService.VillagerCount == 0);

		// With a resolve of 10, an initialResolve of 5 and 4 members, this gives 10 + (5 − 10) ×
		// 0.25 = 8.75.
		Resolve[villager.Race]
			= Mathf.Lerp(Resolve[villager.Race], villager.raceModel.initialResolve,
				1f / Serviceable.VillagersService.GetRaceAmount(villager.Race));
	}
	
	// ------------------------------- FAVORITE RACE ------------------------------------

	public bool IsFavored(string race) => FavoriteRace == race;

	public bool IsAnyFavored() => FavoriteRace != null;

	/// <summary>
	/// The favored race gets favoringEffect and every other race gets favoringPenalty; subscribers
	/// then receive the favored name.
	/// </summary>
	public void FavorRace(string favorite) {
		if (DebugModes.Assertions) {
			Assert.IsFalse(IsFavoringOnCooldown(),
				$"Trying to set {favorite} as favorite race but can't start favoring!");
			Assert.IsNull(FavoriteRace,
				$"Trying to set {favorite} as favorite race but {FavoriteRace} is already makred as one!");
		}

		FavoriteRace = favorite;
		AddRaceEffect(favorite, Config.favoringEffect);

		// The penalty goes to every configured race, even those with no members right now.
		foreach (var race in Serviceable.RacesService.Races) {
			if (race.Name == favorite)
				continue;

			AddRaceEffect(race.Name, Config.favoringPenalty);
		}

		OnRaceFavored.OnNext(favorite);
	}

	/// <summary>
	/// Undoes both effects that FavorRace added, records the stop time that starts the cooldown and
	/// emits null to signal that no race is favored.
	/// </summary>
	public void StopFavoringRace() {
		if (FavoriteRace == null)
			return;

		RemoveRaceEffect(FavoriteRace, Config.favoringEffect);

		foreach (var race in Serviceable.RacesService.Races) {
			if (race.Name == FavoriteRace)
				continue;

			RemoveRaceEffect(race.Name, Config.favoringPenalty);
		}

		FavoriteRace = null;
		// This time is what GetFavorCooldownLeft measures from.
		LastFavoringStopTime = Serviceable.GameTime;
		OnRaceFavored.OnNext(null);
	}
	
	public bool IsFavoringOnCooldown() => GetFavorCooldownLeft() > 0;
	/// <summary>
	/// If favoring stopped at 100 with a cooldown of 30, the cooldown left at time 120 is 10, and
	/// it never drops below 0.
	/// </summary>
	public float GetFavorCooldownLeft() => Mathf.Max(0, LastFavoringStopTime + Config.favoringCooldown - Serviceable.GameTime);

	// ------------------------------- NEEDS -------------------------------------

	/// Total amount of times resolve effect from given need is applied to villagers.
	public int GetAmountOfFulfilled(NeedModel need) {
		// Adds up the applications of the need's effect across every race, counting each stack as
		// its own application.
		int res = 0;
		foreach (var race in Effects.Keys)
			res += GetAmountOfImpacted(race, need.effect);

		return res;
	}
	
	public int GetAmountOfImpacted(string race, ResolveEffectModel effect) =>
		Effects[race].ContainsKey(effect) ? Effects[race][effect] : 0;

	public int GetAmountOfNotImpacted(string race, ResolveEffectModel effect) =>
		Serviceable.VillagersService.GetRaceAmount(race) - GetAmountOfImpacted(race, effect);

	/// <summary>
	/// Sums the average impact of every non-need effect on the chosen side and rounds once, at the
	/// end.
	/// </summary>
	public int GetOthersImpact(string race, bool positive) {
		float res = 0;
		foreach (var kvp in Effects[race]) {
			if (!ShouldDisplayAsOther(kvp.Key, kvp.Value, positive)) 
				continue;

			res += GetAverageResolveImpact(race, kvp.Key);
		}

		return Mathf.RoundToInt(res);
	}

	/// <summary>
	/// Only effects that are applied at least once, are not needs and fall on the requested sign
	/// are reported as "other".
	/// </summary>
	public bool ShouldDisplayAsOther(ResolveEffectModel effect, int affected, bool positive) {
		if (affected == 0)
			return false;
		
		if (effect.type == ResolveEffectType.Need)
			return false;
		
		if (effect.resolve > 0 != positive)
			return false;

		return true;
	}
	
	// -------------------------------- FAILSAFES AND UTILS -----------------------------------

	bool HasNoMembers(string race) => Serviceable.VillagersService.GetRaceAmount(race) == 0;
	
	/// <summary>
	/// An endTime of 0 marks a permanent effect; GetEffectsToRemove skips these.
	/// </summary>
	ResolveEffectState CreateState(ResolveEffectModel model) => new ResolveEffectState() {
		endTime = model.HasDuration ? Serviceable.GameTime + model.duration : 0,
	};

	RaceModel GetModel(string race) => Serviceable.Settings.GetRace(race);

	// --------------------------- REPUTATION ---------------------------------------

	public int GetMinResolveForReputation(string race) => GetMinResolveForReputation(GetModel(race));

	/// <summary>
	/// During the first tutorial the requirement equals maxResolve, cast to an int.
	/// </summary>
	public int GetMinResolveForReputation(RaceModel model) {
		if (Serviceable.TutorialService.IsFirstTutorial(Serviceable.Biome))
			return (int)model.maxResolve;
		
		// Each whole reputation point gained raises the threshold: with a base x of 10, an
		// increase of 1.5 per point and gains of 2.3, it becomes 10 + 2 × 1.5 = 13, capped at y.
		var occurence = GetReputationGainFor(model.Name).FloorToInt();
		return Mathf.Min(
			(model.resolveForReputationTreshold.x + occurence * model.reputationTresholdIncreasePerReputation).RoundTo(2), 
			model.resolveForReputationTreshold.y).RoundToIntMath();
	}

	/// <summary>
	/// Never negative, because the rounding margin is subtracted before clamping at 0.
	/// </summary>
	public float GetReputationGainFor(string race) {
		return Mathf.Max(0f, Serviceable.StateService.Actors.racesReputationGains[race] - ReputationRoundingTreshold);
	}
	
	public float GetDisplayableReputationChange() => reputationCalculator.GetDisplayableReputationChange();

	public float GetDisplayableReputationChange(string race) => reputationCalculator.GetDisplayableReputationChange(race);

	/// <summary>
	/// Requires that reputation from resolve is not blocked and that rounded resolve reaches the
	/// race's current threshold.
	/// </summary>
	public bool IsRaceReputationSource(string race) => !Serviceable.EffectsService.IsReputationFromResolveBlocked() &&
	                                                   GetRoundedResolveFor(race) >= Serviceable.ResolveService.GetMinResolveForReputation(race);
	
	// ------------------------------ VILLAGER EVENTS -------------------------------------------------

	public void EffectAdded(Villager villager, ResolveEffectModel effect) {
		// Entries are created when first needed and never removed, so a count can stay in place at
		// zero.
		var impactMap = Effects[villager.Race];
		
		if (!impactMap.ContainsKey(effect))
			impactMap.Add(effect, 0);

		impactMap[effect]++;
	}

	/// <summary>
	/// The entry is created before the decrement, so the indexer never throws for an effect that
	/// was not counted before.
	/// </summary>
	public void EffectRemoved(Villager villager, ResolveEffectModel effect) {
		var impactMap = Effects[villager.Race];
		
		// This mirrors EffectAdded, so both methods leave an entry behind for the effect.
		if (!impactMap.ContainsKey(effect))
			impactMap.Add(effect, 0);
		
		Effects[villager.Race][effect]--;
	}

	/// <summary>
	/// Only maxResolve is applied; there is no lower bound.
	/// </summary>
	float ClampResolve(RaceModel race, float rawAmount) => Mathf.Min(rawAmount, race.maxResolve);
	
	// ----------------------------------------------------------------

	public void ChangeGlobalEffectPreview(int change) => 
		globalResolvePreviewChange += change;

	/// <summary>
	/// Per-race offsets accumulate in the same way as the global one and are read only by
	/// PreviewTargetResolveFor.
	/// </summary>
	public void ChangeRaceEffectPreview(string race, int change) => 
		perRaceResolvePreviewChange.Change(race, change);
}
}
