/*
 * Runs a relic from placement until it is resolved and, optionally, removes itself. Placement
 * applies the relic's static effects, schedules the first effect and reward tiers and creates its
 * order. Then OnSlowUpdate moves the tiers forward over time and tracks investigation progress.
 * Starting an investigation fixes the goods to deliver and completes the order. Resolve turns the
 * current reward tier or picked reward set into goods held in state.rewards, and the relic can
 * remove itself once those goods are unloaded. All progress lives in RelicState so that it
 * survives saving, and SetUp must run first because most members read Difficulty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Buildings.UI.Relics;
using Rendania.Characters.Villagers;
using Rendania.Model;
using Rendania.Model.Effects;
using Rendania.Model.Sound;
using UnityEngine;
using UnityEngine.Assertions;

namespace Rendania.Buildings
{
  [RequireComponent(typeof(RelicView))]
  public class Relic : ProductionBuilding
  {
    public RelicState state;
    public RelicModel model;
    public RelicView view;
    /// <summary>
    /// Set when the self-removal sequence begins, so CheckForRemoval does not start RemoveAsync a
    /// second time while the removal delay is still running.
    /// </summary>
    private bool isRemovingItself;

    public override BuildingState BuildingState => state;
    public override BuildingView BuildingView => view;
    public override BuildingModel BuildingModel => model;
    public override string Profession => model.profession.Name;
    public override int[] Workers => state.workers;
    public override WorkplaceModel[] Workplaces => model.workplaces;
    protected override ProductionBuildingView ProductionView => view;
    public override ProductionBuildingState ProductionBuildingState => state;
    public override UpgradableBuildingState UpgradableState => state;
    public override UpgradableBuildingModel UpgradableModel => model;
    /// <summary>
    /// Chosen once in SetUp from the model's difficulty table. It supplies the time ratios, the
    /// required goods and the working effects.
    /// </summary>
    public RelicDifficulty Difficulty { get; private set; }

    public void SetUp (RelicModel model, RelicState state)
    {
      this.model = model;
      this.state = state;
      Difficulty = GetDifficulty(model);
    }

    /// <summary>
    /// Used for saved relics. It does not go through OnMakingCompleted, so the saved tier indices,
    /// timers and order are kept rather than rebuilt. Only the sound loop and a running working
    /// animation are started again.
    /// </summary>
    public void Restore (RelicModel model, RelicState state)
    {
      SetUp(model, state);
      RestoreBuilding();
      PlayBackgroundLoop();
      RestoreAnimation();
    }

    /// <summary>
    /// The asserts check that no effect or reward tier has been reached yet, since both indices
    /// start at -1. The immediate OnSlowUpdate lets a first tier with a timeToStart of 0 take
    /// effect on the same frame instead of waiting for the next slow tick.
    /// </summary>
    protected override void OnMakingCompleted ()
    {
      if (DebugModes.Assertions)
      {
        Assert.IsTrue(state.currentDynamicEffect < 0);
        Assert.IsTrue(state.currentDynamicReward < 0);
      }

      AddInitialActiveEffects();
      SetUpDynamicStates();
      SetUpOrderState();
      OnSlowUpdate();
      PlayBackgroundLoop();
    }

    protected override void Register () => GameMB.BuildingsService.Register(this);
    protected override void Unregister () => GameMB.BuildingsService.Unregister(this);

    /// <summary>
    /// The state is unregistered only if the relic was placed. Reward goods that were never
    /// unloaded are moved to main storage rather than lost.
    /// </summary>
    protected override void OnRemoved ()
    {
      if (state.placed)
        GameMB.StateService.Unregister(state);

      EnsureEffectsRemoved();
      ClearWorkers();
      ClearCarts();
      StoreLeftGoods();
    }

    /// <summary>
    /// A worker id of 0 marks an empty slot, so only occupied slots have their scout notified.
    /// </summary>
    private void ClearWorkers ()
    {
      for (int i = 0; i < state.workers.Length; i++)
        if (state.workers[i] > 0)
          GetVillagerRole<Scout>(state.workers[i]).ReactToRemovedWorkplace();
    }

    private void StoreLeftGoods ()
    {
      // rewards stays null until Resolve, so an unresolved relic stores nothing here.
      if (state.rewards == null)
        return;

      foreach (var good in state.rewards.goods)
        GameMB.StorageService.Main.Store(new Good(good));
    }

    /// <summary>
    /// Active effects are taken off at resolution unless they are permanent, so they are removed
    /// here only for an unresolved relic. Working effects exist only between the start and the end
    /// of an investigation.
    /// </summary>
    private void EnsureEffectsRemoved ()
    {
      if (state.placed && !state.investigationFinished && !model.areEffectsPermanent)
        RemoveActiveEffects();

      if (state.investigationStarted && !state.investigationFinished)
        RemoveWorkingEffects();
    }

    /// <summary>
    /// With dynamic effects and no tier reached yet (index -1), only the tick copies can be
    /// present. Otherwise the current tier, or the static active effects, are removed.
    /// </summary>
    private void RemoveActiveEffects ()
    {
      RemoveTicksEffects();

      if (model.hasDynamicEffects && state.currentDynamicEffect < 0)
        return;

      foreach (var effect in model.hasDynamicEffects ? GetCurrentDynamicEffects() : model.activeEffects)
        effect.Remove(EffectContextType.Building, Id);
    }

    /// <summary>
    /// Called just before the tier index advances, so it removes the tier that is still current.
    /// </summary>
    private void RemoveEffects ()
    {
      RemoveTicksEffects();

      if (state.currentDynamicEffect < 0)
        return;

      foreach (var effect in model.effectsTiers[state.currentDynamicEffect].effect)
        effect.Remove(EffectContextType.Building, Id);
    }

    /// <summary>
    /// Without removeEffectsByStacks, the last tier's effects are removed once however many ticks
    /// there were. With it, they are removed once per tick, so 3 ticks means 3 removals. With 0
    /// ticks the else loop runs zero times.
    /// </summary>
    private void RemoveTicksEffects ()
    {
      if (state.continuousTicks > 0 && !model.removeEffectsByStacks)
        foreach (var effect in model.effectsTiers.Last().effect)
          effect.Remove(EffectContextType.Building, Id);
      else
        for (int i = 0; i < state.continuousTicks; i++)
          foreach (var effect in model.effectsTiers.Last().effect)
            effect.Remove(EffectContextType.Building, Id);
    }

    private void AddInitialActiveEffects ()
    {
      // Dynamic relics get their effects from the tiers in UpdateDynamicEffects instead.
      if (model.hasDynamicEffects)
        return;

      foreach (var effect in model.activeEffects)
        effect.Apply(EffectContextType.Building, Id);
    }

    protected override void OnPicked () => RelicPanel.Instance.Show(this);

    protected override void OnPlacingStarted () => view.ShowPlacingStarted(this);
    protected override void OnPlaced ()
    {
      view.ShowPlaced();
      OnMakingCompleted();
    }

    /// <summary>
    /// The first effect tier is scaled by difficulty: placedTime 100, timeToStart 60 and ratio 1.5
    /// give 190. Reward tiers are not scaled.
    /// </summary>
    private void SetUpDynamicStates ()
    {
      if (model.hasDynamicEffects)
        state.nextDynamicEffectChange = state.placedTime + model.effectsTiers.First().timeToStart * Difficulty.effectTimeToStartRatio;

      if (model.hasDynamicRewards)
        state.nextDynamicRewardChange = state.placedTime + model.rewardsTiers.First().timeToStart;
    }

    /// <summary>
    /// The order is started at placement. It is only completed later, in StartInvestigation.
    /// </summary>
    private void SetUpOrderState ()
    {
      if (!model.hasOrder)
        return;

      state.order = GameMB.OrdersService.CreateFullOrder(null, model.orderModel, GameMB.GameTime, 0);
      state.order.started = true;

      GameMB.GameBlackboardService.OnRelicOrderStarted.OnNext(state.order);
    }

    protected override void RegisterState () => GameMB.StateService.Register(state);

    /// <summary>
    /// Tiers advance before the progress check, so Resolve reads the reward tier as of this tick.
    /// The removal check runs last, so a relic whose rewards are all non-goods effects can start
    /// removing itself on the tick it resolves.
    /// </summary>
    protected override void OnSlowUpdate ()
    {
      base.OnSlowUpdate();

      UpdateDynamicEffects();
      UpdateDynamicRewards();
      UpdateProgress();
      CheckForRemoval();
    }

    /// <summary>
    /// Tier changes stop for good once the relic is resolved or the last tier is current.
    /// </summary>
    private void UpdateDynamicEffects ()
    {
      if (!model.hasDynamicEffects)
        return;

      if (state.investigationFinished)
        return;

      if (IsLastDynamicEffectReached())
        return;

      if (!ShouldChangeDynamicEffects())
        return;

      ChangeDynamicEffects();
    }

    private void UpdateDynamicRewards ()
    {
      if (!model.hasDynamicRewards)
        return;

      if (state.investigationFinished)
        return;

      if (IsLastDynamicRewardReached())
        return;

      if (!ShouldChangeDynamicRewards())
        return;

      ChangeDynamicRewards();
    }

    /// <summary>
    /// The current tier is removed before the index moves. The animation, corsair event and sound
    /// then read the new tier.
    /// </summary>
    private void ChangeDynamicEffects ()
    {
      RemoveEffects();
      state.currentDynamicEffect++;
      AddEffects();

      ShowAnimation(GetCurrentDynamicAnimation());
      ShowCorsairAnimation();
      PlaySound(GetCurrentDynamicSound());

      // For continuous effects the index steps back to the second-to-last tier and continuousTicks
      // counts the repeat. This makes the check below true again, so the last tier is reapplied
      // after each of its own timeToStart intervals.
      if (IsLastDynamicEffectReached() && AreEffectsContinuous())
        LoopContinuousEffects();

      if (!IsLastDynamicEffectReached())
        state.nextDynamicEffectChange = GameMB.GameTime + GetNextDynamicEffectsInterval();
    }

    private void LoopContinuousEffects ()
    {
      state.currentDynamicEffect--;
      state.continuousTicks++;
    }

    /// <summary>
    /// Only the index moves here. The tier's rewards are granted in Resolve from whichever tier is
    /// current at that moment.
    /// </summary>
    private void ChangeDynamicRewards ()
    {
      state.currentDynamicReward++;

      if (!IsLastDynamicRewardReached())
        state.nextDynamicRewardChange = GameMB.GameTime + GetNextDynamicRewardsInterval();
    }

    private void AddEffects ()
    {
      foreach (var effect in model.effectsTiers[state.currentDynamicEffect].effect)
        effect.Apply(EffectContextType.Building, Id);
    }

    private void UpdateProgress ()
    {
      if (state.investigationFinished) return;

      UpdateMissingGoodsIcon();
      UpdateWorkingProgress();
      CheckForFinish();
    }

    /// <summary>
    /// Relics without working time count as fully worked at once, so CheckForFinish only waits on
    /// goods and the order.
    /// </summary>
    private void UpdateWorkingProgress ()
    {
      if (!model.hasWorkingTime)
      {
        state.workProgress = 1;
        return;
      }

      state.workProgress = Mathf.Clamp01(state.workProgress + CalculateUpdateProgress());
    }

    /// <summary>
    /// Returns the share of the total work done in one slow tick. For example, a delta of 0.5 s and
    /// a work time of 20 s give 0.025 per tick, so the work finishes after 40 ticks. Nothing is
    /// done while no villager is inside.
    /// </summary>
    private float CalculateUpdateProgress ()
    {
      if (model.workTime == 0 || DebugModes.Relics)
        return 1;

      if (state.villagersInside == 0)
        return 0;

      return GetSlowDeltaTime() / GetWorkTime(state.villagersInside);
    }

    /// <summary>
    /// Each worker after the first subtracts workTimeReducedPerWorker, with a floor of 1. For
    /// example, 60 s with a reduction of 10 and 3 workers gives 40 s.
    /// </summary>
    public float GetWorkTime (int workers) =>
      Mathf.Max(1, GetFullWorkTime() - (workers - 1) * model.workTimeReducedPerWorker);

    /// <summary>
    /// The base time is multiplied by the difficulty ratio and then passed to the effects service
    /// for modifiers.
    /// </summary>
    public float GetFullWorkTime () =>
      GameMB.EffectsService.GetRelicWorkingTime(model.workTime * Difficulty.workingTimeRatio, this);

    /// <summary>
    /// Resolution needs a started investigation, all picked goods, full progress (only when working
    /// time is used) and a completed order (only when the relic has one).
    /// </summary>
    private void CheckForFinish ()
    {
      if (!state.investigationStarted) return;

      if (!AllRelicGoodsDelivered()) return;

      if (HasWorkingTime() && state.workProgress < 1f) return;

      if (HasOrder() && !IsOrderCompleted()) return;

      Resolve();
    }

    /// <summary>
    /// investigationFinished is set first so that the dynamic updates stop. The rewards collection
    /// must exist before AddAllRewards fills it.
    /// </summary>
    private void Resolve ()
    {
      state.investigationFinished = true;
      state.rewards = new LockedGoodsCollection();

      PlayResolvedSound();
      StopWorkingAnimation();
      RemoveNonPermanentActiveEffects();
      RemoveWorkingEffects();
      AddAllRewards();
      FireResolveEvents();
      FireInvestigationStoppedEvents();
      UpdateMissingGoodsIcon();
    }

    private void RemoveNonPermanentActiveEffects ()
    {
      if (model.areEffectsPermanent) return;

      RemoveActiveEffects();
    }

    private void CheckForRemoval ()
    {
      if (IsRemoved.Value)
        return;

      if (isRemovingItself)
        return;

      if (!state.investigationFinished)
        return;

      if (!model.removeAfter)
        return;

      if (!AllRewardsUnloaded())
        return;

      RemoveAsync().Forget();
    }

    private async UniTaskVoid RemoveAsync ()
    {
      isRemovingItself = true;

      PlayRemovedSound();
      ShowAnimation(model.removeAfterAnim);
      // Waits removeAfterDelay seconds so the removal animation can play before the building is
      // removed.
      await Tasks.DelaySec(model.removeAfterDelay, GetDestroyToken(), false);
      Remove(false);
    }

    /// <summary>
    /// Both are false before Resolve, because rewards is still null.
    /// </summary>
    public bool AllRewardsUnloaded () => state.rewards != null && state.rewards.FullSum() == 0;
    public bool AnyRewardsToDeliver () => state.rewards != null && state.rewards.Sum() > 0;

    private bool ShouldChangeDynamicEffects () => GameMB.GameTime >= state.nextDynamicEffectChange;
    private bool ShouldChangeDynamicRewards () => GameMB.GameTime >= state.nextDynamicRewardChange;

    /// <summary>
    /// Indices start at -1, so a model with no tiers counts as already at its last tier and never
    /// applies a tier.
    /// </summary>
    public bool IsLastDynamicEffectReached () => state.currentDynamicEffect == model.effectsTiers.Length - 1;
    public bool IsLastDynamicRewardReached () => state.currentDynamicReward == model.rewardsTiers.Length - 1;
    /// <summary>
    /// Reads the following tier, so it is only valid while the last tier has not been reached.
    /// </summary>
    public float GetNextDynamicEffectsInterval () => model.effectsTiers[state.currentDynamicEffect + 1].timeToStart * Difficulty.effectTimeToStartRatio;
    public float GetNextDynamicRewardsInterval () => model.rewardsTiers[state.currentDynamicReward + 1].timeToStart;
    public bool IsInvestigationStarted () => state.investigationStarted;
    public bool IsInvestigationFinished () => state.investigationFinished;
    public bool AreEffectsContinuous () => model.hasDynamicEffects && model.isContinuous;
    public bool HasWorkingTime () => model.hasWorkingTime;
    public bool HasOrder () => model.hasOrder;
    public bool CanCompleteOrder () => GameMB.OrdersService.CanComplete(state.order, model.orderModel);
    public bool IsOrderCompleted () => state.order.completed;

    public void StartInvestigation ()
    {
      if (DebugModes.Assertions)
        Assert.IsFalse(state.investigationStarted);

      state.investigationStarted = true;
      // The delivery collection is limited to the picked good of each required set.
      state.deliveredGoods = new LimitedGoodsCollection(GetChoosenGoods());

      CompleteOrder();
      DeliverInstantGoods();
      StartWorkingAnimation();
      ApplyWorkingEffects();
      UpdateWorkersIndicator();
      FireInvestigationStartedEvents();
    }

    private void CompleteOrder ()
    {
      if (!model.hasOrder)
        return;

      GameMB.OrdersService.CompleteRelicOrder(state.order, model.orderModel);
    }

    /// <summary>
    /// Relics with no workplaces take the picked goods straight from main storage instead of
    /// waiting for scouts to deliver them. The Relics debug mode skips this.
    /// </summary>
    private void DeliverInstantGoods ()
    {
      if (HasAnyWorkplace())
        return;

      if (!model.requrieGoods || DebugModes.Relics)
        return;

      foreach (var good in GetChoosenGoods())
      {
        GameMB.StorageService.Main.Remove(good.ToGood());
        state.deliveredGoods.ForceAdd(good.Name, good.amount);
      }
    }

    private void ApplyWorkingEffects ()
    {
      foreach (var effect in Difficulty.workingEffects)
        effect.Apply(EffectContextType.Building, Id);
    }

    private void RemoveWorkingEffects ()
    {
      foreach (var effect in Difficulty.workingEffects)
        effect.Remove(EffectContextType.Building, Id);
    }

    /// <summary>
    /// Builds one good per required set, picked by the index stored in state.pickedGoods.
    /// </summary>
    private List<GoodRef> GetChoosenGoods ()
    {
      var goods = new List<GoodRef>();
      foreach (var set in Difficulty.RequriedGoods)
        goods.Add(GetPickedGoodAt(set));

      return goods;
    }

    /// <summary>
    /// The set must be an element of Difficulty.RequriedGoods, because its position there selects
    /// the pickedGoods entry.
    /// </summary>
    public GoodRef GetPickedGoodAt (GoodsSet set)
    {
      int index = Array.IndexOf(Difficulty.RequriedGoods, set);
      return set.goods[state.pickedGoods[index]];
    }

    protected override void UpdateWorkersIndicator ()
    {
      // The workers icon shows when an investigation has started but nobody is assigned. The
      // no-action icon shows until it starts.
      view.ShowWorkers(state.investigationStarted && CountWorkers() == 0);
      view.ShowNoAction(!state.investigationStarted);
    }

    public bool CanStartWorking () =>
      HasWorkingTime() && !IsInvestigationFinished() && IsInvestigationStarted() && AllRelicGoodsDelivered();

    public bool AllRelicGoodsDelivered ()
    {
      if (DebugModes.Relics)
        return true;

      if (!model.requrieGoods)
        return true;

      foreach (var set in Difficulty.RequriedGoods)
      {
        var chosenGood = GetPickedGoodAt(set).ToGood();
        if (!state.deliveredGoods.Contains(chosenGood))
          return false;
      }

      return true;
    }

    private void AddAllRewards ()
    {
      // Each goods reward is added to state.rewards once per rolled iteration, so a successful
      // extra roll duplicates the goods. Non-goods rewards are applied once. Once the relic is
      // removed, goods effects are applied directly instead.
      int iterations = RNG.RollIterations(1, GameMB.EffectsService.GetRelicExtraRewardsChance(this));
      foreach (var effect in GetFinalRewards())
        if (!IsRemoved.Value && effect is GoodsEffectModel goodEffect)
        {
          for (int i = 0; i < iterations; i++)
            state.rewards.Add(goodEffect.GetScaledGood());
        }
        else
          effect.Apply(EffectContextType.Building, Id);
    }

    /// <summary>
    /// The current dynamic reward tier takes precedence. Otherwise the picked reward set is used,
    /// and with neither an empty list is returned.
    /// </summary>
    private IEnumerable<EffectModel> GetFinalRewards ()
    {
      if (model.hasDynamicRewards)
        return GetCurrentDynamicRewards();

      if (model.rewardsSets.Length != 0)
        return state.rewardsSets[state.pickedRewardsSet].Select(e => MB.Settings.GetEffect(e));

      return new EffectModel[0];
    }

    /// <summary>
    /// Resolves the names rolled into the state, which requires that a reward tier has been reached
    /// (index of 0 or more).
    /// </summary>
    public EffectModel[] GetCurrentDynamicRewards ()
    {
      return state.rewardsTiers[state.currentDynamicReward].Select(r => MB.Settings.GetEffect(r)).ToArray();
    }

    public EffectModel[] GetCurrentDynamicEffects () => model.effectsTiers[state.currentDynamicEffect].effect;
    public string GetCurrentDynamicAnimation () => model.effectsTiers[state.currentDynamicEffect].animation;
    public string GetCurrentDynamicCorsairAnimation () => model.effectsTiers[state.currentDynamicEffect].corsairAnimationKey;
    public SoundRef GetCurrentDynamicSound () => model.effectsTiers[state.currentDynamicEffect].effectSound;
    public bool AnySetPicked () => state.pickedRewardsSet >= 0;

    private void FireResolveEvents () => GameMB.GameBlackboardService.OnRelicResolved.OnNext(this);
    private void FireInvestigationStartedEvents () => GameMB.GameBlackboardService.OnRelicInvestigationStarted.OnNext(this);
    private void FireInvestigationStoppedEvents () => GameMB.GameBlackboardService.OnRelicInvestigationStopped.OnNext(this);

    public bool CanCancel () => state.investigationStarted && !state.investigationFinished && HasWorkingTime();

    /// <summary>
    /// Resets progress, returns the delivered goods to storage, stops the scouts and removes the
    /// working effects. The order stays completed.
    /// </summary>
    public void Cancel ()
    {
      StopWorkingAnimation();
      BreakInvestigation();
      ReturnGoods();
      StopWorkers();
      RemoveWorkingEffects();
    }

    private void BreakInvestigation ()
    {
      state.workProgress = 0;
      state.investigationStarted = false;
      FireInvestigationStoppedEvents();
    }

    private void ReturnGoods ()
    {
      foreach (var good in state.deliveredGoods.goods)
        GameMB.StorageService.GetStorage().Store(new Good(good));

      state.deliveredGoods.Clear();
    }

    private void StopWorkers ()
    {
      // Dead villagers are skipped, so only living scouts are told to stop.
      foreach (int worker in state.workers)
        if (GameMB.VillagersService.IsAlive(worker))
          GetVillagerRole<Scout>(worker).StopCurrentAction();
    }

    private void ShowAnimation (string trigger) => view.ShowAnimation(trigger);

    private void ShowCorsairAnimation ()
    {
      if (GetCurrentDynamicCorsairAnimation().IsNotNone())
        MB.CorsairService.SetEvent(GetCurrentDynamicCorsairAnimation());
    }

    private void PlayBackgroundLoop ()
    {
      if (model.staticLoop == null) return;

      // The loop keeps playing until ShouldStopStaticLoop reports that the relic has been
      // destroyed or removed.
      MB.SoundsManager.Play3DLoopedSoundEffect(model.staticLoop.GetNext(), Center, ShouldStopStaticLoop);
    }

    private void RestoreAnimation ()
    {
      if (IsInvestigationStarted() && !IsInvestigationFinished())
        StartWorkingAnimation();
    }

    private bool ShouldStopStaticLoop () => Destroyed || IsRemoved.Value;

    private void PlayResolvedSound ()
    {
      PlaySound(model.resolvedSound);
    }

    private void PlayRemovedSound ()
    {
      PlaySound(model.removedSound);
    }

    private void PlaySound (SoundRef sound)
    {
      MB.SoundsManager.Play3DSoundEffect(sound?.GetNext(), Position);
    }

    public void DeliverRelicGood (Good good)
    {
      state.deliveredGoods.Add(good);
    }

    private void UpdateMissingGoodsIcon () => view.ShowMissingGoods(ShouldShowMissingGoodsIcon());

    /// <summary>
    /// Shown only while an investigation is running and one of the picked goods is reported
    /// missing.
    /// </summary>
    private bool ShouldShowMissingGoodsIcon ()
    {
      if (!state.investigationStarted || state.investigationFinished)
        return false;

      foreach (var set in Difficulty.RequriedGoods)
      {
        var chosenGood = GetPickedGoodAt(set);
        if (IsGoodMissing(chosenGood.ToGood()))
          return true;
      }

      return false;
    }

    protected override bool IsBuildingIdle () => false;

    public override void UpdateProduction ()
    {
    }

    public bool HasAnyWorkplace () => model.workplaces.Length > 0;
    /// <summary>
    /// Assumes entries are sorted by ascending difficulty and clamps at both ends. With entries 1
    /// to 5, index 0 gives the first entry, 7 gives the last and 3 gives the exact match. First
    /// throws if there is no exact match in between. An empty table gives a new RelicDifficulty
    /// with default ratios of 1.
    /// </summary>
    public RelicDifficulty GetDifficulty (RelicModel model)
    {
      if (model.difficulties.Length == 0)
        return new RelicDifficulty();

      int diff = GameMB.BiomeService.DifficultyIndex;

      if (model.difficulties.First().difficulty >= diff)
        return model.difficulties[0];

      if (model.difficulties.Last().difficulty <= diff)
        return model.difficulties.Last();

      return model.difficulties.First(d => d.difficulty == diff);
    }
    private void StartWorkingAnimation () => view.SetAnimation(model.workingAnim, true);
    private void StopWorkingAnimation () => view.SetAnimation(model.workingAnim, false);

    protected override void EditorSetUp ()
    {
      base.EditorSetUp();
      this.EnsureComponent(view, out view, null, 0);
    }
  }
}
