/*
 * Serializable order objective rules, each deriving from OrderLogic, that decide how an
 * ObjectiveState advances and when it counts as completed. Counter rules keep a number in
 * state.amount and complete once it reaches a target; they get that number either from event
 * methods that add to it or from Update methods that recompute it from services. Timed rules set
 * state.complying on each Update and add the frame delta to state.complyTime only while
 * state.canCount is true, dropping it to zero otherwise. InitState seeds the state when an
 * objective starts, CanBePicked decides whether the order may be offered, and names and
 * descriptions are built from Config localization keys through GetText.
 */
using System;
using System.Linq;
using System.Text;
using Rendania.Buildings;
using Rendania.Model.State;
using Rendania.Services;
using UnityEngine;
using UnityEngine.Serialization;
using static Rendania.Services.Serviceable;

#pragma warning disable CS0067
namespace Rendania.Model.Orders
{
  /// <summary>
  /// Counts glade discoveries, optionally limited to Dangerous or Forbidden glades; in every branch
  /// below forbiddenOnly is checked before dangerousOnly, so it wins when both flags are set.
  /// </summary>
  [Serializable]
  public class GladeDiscoveryLogic : OrderLogic
  {
    public int amount;
    public bool dangerousOnly;
    public bool forbiddenOnly;
    /// <summary>
    /// When true, InitState copies the lifetime discovery stats into the counter, so glades found
    /// before the order began already count toward amount.
    /// </summary>
    public bool startWithCurrentValue;

    public override OrderLogicType Type => OrderLogicType.GladeDiscovery;
    public override bool Timed => false;
    public override Sprite Icon => GetIcon();
    public override string DisplayName => GetDisplayName();
    public override string Description => GetDescription();

    /// <summary>
    /// Config is read with a null-conditional here and in GetDisplayName, so both yield null
    /// instead of throwing while Config is absent.
    /// </summary>
    private Sprite GetIcon()
    {
      if (forbiddenOnly) return Config?.forbiddenGladeDiscoveryIcon;
      if (dangerousOnly) return Config?.dangerousGladeDiscoveryIcon;

      return Config?.gladeDiscoveryIcon;
    }

    private string GetDisplayName()
    {
      if (forbiddenOnly) return Config?.forbiddenGladeDiscoveryName.Text;
      if (dangerousOnly) return Config?.dangerousGladeDiscoveryName.Text;

      return Config?.gladeDiscoveryName.Text;
    }

    private string GetDescription()
    {
      // Unlike the icon and name getters, these read Config directly, so Config must be set before
      // the description or objective text is asked for.
      if (forbiddenOnly) return GetText(Config.forbiddenGladeDiscoveryLogicDesc.key, amount);
      if (dangerousOnly) return GetText(Config.dangerousGladeDiscoveryLogicDesc.key, amount);

      return GetText(Config.gladeDiscoveryLogicDesc.key, amount);
    }

    public override string GetObjectiveText(ObjectiveState state)
    {
      if (forbiddenOnly)
        return GetText(Config.forbiddenGladeDiscoveryObjective.key, GetAmountText(state));
      if (dangerousOnly)
        return GetText(Config.dangerousGladeDiscoveryObjective.key, GetAmountText(state));

      return GetText(Config.gladeDiscoveryObjective.key, GetAmountText(state));
    }

    public override string GetAmountText() => amount.ToString();

    /// <summary>
    /// Shows progress of the live counter against the target, for example 2 of 3 discovered glades.
    /// </summary>
    public override string GetAmountText(ObjectiveState state) =>
      RichTextService.GetRichRangeText(state.amount, amount);

    public override void InitState(ObjectiveState state)
    {
      // With the flag off the state is left as it is, so only discoveries reported later through
      // GladeDiscovered count.
      if (!startWithCurrentValue) return;

      state.amount = GetInitialAmount();
      // Completion is checked at once because the copied stats may already meet the target; for
      // example, 5 dangerous glades already found against amount 3 finishes the objective at
      // start.
      state.completed = IsCompleted(state);
    }

    private int GetInitialAmount()
    {
      if (forbiddenOnly) return StateService.Stats.discoveredForbiddenGlades;
      if (dangerousOnly) return StateService.Stats.discoveredDangerousGlades;

      return StateService.Stats.discoveredGlades;
    }

    /// <summary>
    /// Uses &gt;= so a counter that overshoots, such as 4 against 3, still counts as done.
    /// </summary>
    public override bool IsCompleted(ObjectiveState state) => state.amount >= amount;
    public override void Complete() { }

    public void GladeDiscovered(ObjectiveState state, GladeState glade)
    {
      // Only discoveries whose danger level passes the filter add one; the level comes from
      // GladesService rather than being read from the glade directly.
      if (IsDangerousEnough(GladesService.GetDangerLevel(glade))) state.amount++;
    }

    /// <summary>
    /// Relies on the ordering of DangerLevel: with dangerousOnly any level at or above Dangerous
    /// passes, and with neither flag set every level passes.
    /// </summary>
    private bool IsDangerousEnough(DangerLevel level)
    {
      if (forbiddenOnly && level < DangerLevel.Forbidden) return false;
      if (dangerousOnly && level < DangerLevel.Dangerous) return false;

      return true;
    }

    /// <summary>
    /// A null glade list is treated as pickable. Otherwise the order is offered only when
    /// GladesService.Glades holds at least amount entries at the required level; for example,
    /// amount 3 with dangerousOnly needs three glades at Dangerous or above.
    /// </summary>
    public override bool CanBePicked()
    {
      if (GladesService.Glades == null) return true;
      if (forbiddenOnly)
        return GladesService.Glades.Count(g => g.dangerLevel >= DangerLevel.Forbidden) >= amount;
      if (dangerousOnly)
        return GladesService.Glades.Count(g => g.dangerLevel >= DangerLevel.Dangerous) >= amount;

      return GladesService.Glades.Count >= amount;
    }
  }

  /// <summary>
  /// Tracks how much of one good is in storage and takes that amount out of storage when the order
  /// completes.
  /// </summary>
  [Serializable]
  public class GoodLogic : OrderLogic
  {
    public GoodRef goodRef;

    public override OrderLogicType Type => OrderLogicType.Good;
    public override bool Timed => false;
    /// <summary>
    /// The icon tolerates a missing goodRef or good, but DisplayName and Description dereference
    /// both, so they must be assigned.
    /// </summary>
    public override Sprite Icon => goodRef?.good?.icon;
    public override string DisplayName => goodRef.good.displayName.Text;
    public override string Description => goodRef.good.Description;
    public override bool HasStoredAmount => true;
    public override int GetStoredAmount => StorageService.GetAmount(goodRef.Name);

    public override string GetAmountText() => goodRef.amount.ToString();

    public override string GetAmountText(ObjectiveState state) =>
      RichTextService.GetRichRangeText(state.amount, goodRef.amount);

    /// <summary>
    /// Seeds the counter from the current storage amount, so goods already stored count straight
    /// away.
    /// </summary>
    public override void InitState(ObjectiveState state) =>
      state.amount = StorageService.GetStorage().GetAmount(goodRef.Name);

    public override bool IsCompleted(ObjectiveState state) => state.amount >= goodRef.amount;
    /// <summary>
    /// Removes the required goods from storage, so completing the order spends what was counted.
    /// </summary>
    public override void Complete() => StorageService.GetStorage().Remove(goodRef.ToGood());

    /// <summary>
    /// Together with GoodRemoved this keeps the counter equal to storage changes for this good
    /// only; goods with other names are ignored.
    /// </summary>
    public void GoodAdded(ObjectiveState state, Good good)
    {
      if (goodRef.Name == good.name) state.amount += good.amount;
    }

    /// <summary>
    /// Subtracting can take the counter back below goodRef.amount, so the objective can stop
    /// counting as completed after goods are used.
    /// </summary>
    public void GoodRemoved(ObjectiveState state, Good good)
    {
      if (goodRef.Name == good.name) state.amount -= good.amount;
    }

    public override bool CanBePicked() => true;
  }

  /// <summary>
  /// Counts how much of one good is sacrificed after the order starts; InitState is empty, so
  /// earlier sacrifices do not count.
  /// </summary>
  [Serializable]
  public class GoodSacraficedLogic : OrderLogic
  {
    public GoodRef good;

    public override OrderLogicType Type => OrderLogicType.GoodSacraficed;
    public override bool Timed => false;
    public override Sprite Icon => good.Icon;
    public override string DisplayName => GetText(Config.sacrafuceGoodLogicName.key, good.DisplayName);
    public override string Description => GetText(Config.sacrafuceGoodLogicDesc.key, good.DisplayName, good.amount);
    public override bool HasStoredAmount => true;
    public override int GetStoredAmount => StorageService.GetAmount(good.Name);

    public override string GetAmountText() => good.amount.ToString();

    public override string GetAmountText(ObjectiveState state) =>
      RichTextService.GetRichRangeText(state.amount, good.amount);

    public override void InitState(ObjectiveState state) { }

    public override bool IsCompleted(ObjectiveState state) => state.amount >= good.amount;
    public override void Complete() { }

    /// <summary>
    /// The parameter shadows the field, so this.good is the configured target and good is the item
    /// just sacrificed.
    /// </summary>
    public void GoodSacraficed(ObjectiveState state, Good good)
    {
      if (this.good.Name != good.name) return;

      state.amount += good.amount;
    }

    /// <summary>
    /// Not offered while hearth sacrifices are blocked by an effect, since progress would then be
    /// impossible.
    /// </summary>
    public override bool CanBePicked() => !EffectsService.IsHearthSacrificeBlocked.Value;
  }

  /// <summary>
  /// Counts how much of one good is sold after the order starts, adding each matching sale to the
  /// counter.
  /// </summary>
  [Serializable]
  public class GoodSoldLogic : OrderLogic
  {
    public GoodRef good;

    public override OrderLogicType Type => OrderLogicType.GoodSold;
    public override bool Timed => false;
    public override Sprite Icon => good.Icon;
    public override string DisplayName => GetText(Config.sellGoodLogicName.key, good.DisplayName);
    public override string Description => GetText(Config.sellGoodLogicDesc.key, good.DisplayName, good.amount);

    public override string GetAmountText() => good.amount.ToString();

    public override string GetAmountText(ObjectiveState state) =>
      RichTextService.GetRichRangeText(state.amount, good.amount);

    public override void InitState(ObjectiveState state) { }

    public override bool IsCompleted(ObjectiveState state) => state.amount >= good.amount;
    public override void Complete() { }

    /// <summary>
    /// Sales of other goods are ignored; a matching sale adds its whole amount, so selling 10
    /// against a target of 8 finishes the objective.
    /// </summary>
    public void GoodSold(ObjectiveState state, Good good)
    {
      if (this.good.Name != good.name) return;

      state.amount += good.amount;
    }

    /// <summary>
    /// Not offered while trading is blocked.
    /// </summary>
    public override bool CanBePicked() => !TradeService.IsTradingBlocked();
  }

  /// <summary>
  /// Timed objective that needs hostility to stay at or below maxLevel for time seconds.
  /// </summary>
  [Serializable]
  public class HostilityBelowForTimeLogic : OrderLogic
  {
    public int maxLevel;
    public float time;

    public override OrderLogicType Type => OrderLogicType.HostilityBelowForTime;
    public override bool Timed => true;
    public override Sprite Icon => Config?.hostilityBelowIcon;
    public override string DisplayName => GetName();
    public override string Description => GetDescription();

    private string GetName()
    {
      return GetText(Config.hostilityBelowLogicName.key);
    }

    private string GetDescription()
    {
      return GetText(Config.hostilityBelowLogicDesc.key, maxLevel, time);
    }

    public override string GetAmountText() => maxLevel.ToString();

    public override string GetAmountText(ObjectiveState state)
    {
      // Passes true here and false in HostilityForTimeLogic; apart from the level, that flag is
      // the only difference between the two text calls.
      return GetAmountTimeText(state, time, maxLevel, true);
    }

    /// <summary>
    /// Records the current hostility level so Update has a value to compare before any
    /// HostilityChanged call arrives.
    /// </summary>
    public override void InitState(ObjectiveState state) => state.amount = HostilityService.Level.Value;
    /// <summary>
    /// Once completed is set the timer no longer matters, because Update stops changing the state.
    /// </summary>
    public override bool IsCompleted(ObjectiveState state) => state.completed || state.complyTime >= time;
    public override void Complete() { }

    /// <summary>
    /// Overwrites rather than accumulates: the counter holds the latest hostility level, not a
    /// total.
    /// </summary>
    public void HostilityChanged(ObjectiveState state, int level) => state.amount = level;

    public void Update(ObjectiveState state, float delta)
    {
      if (state.completed) return;

      // For example, with maxLevel 2 a level of 3 is not complying and a level of 2 is.
      state.complying = state.amount <= maxLevel;
      // The timer drops to zero whenever canCount is false, so the time must be reached in one
      // unbroken stretch.
      state.complyTime = state.canCount ? state.complyTime + delta : 0;
    }

    public override bool CanBePicked() => true;
  }

  /// <summary>
  /// Mirror of HostilityBelowForTimeLogic: hostility must stay at or above minLevel for time
  /// seconds.
  /// </summary>
  [Serializable]
  public class HostilityForTimeLogic : OrderLogic
  {
    public int minLevel;
    public float time;

    public override OrderLogicType Type => OrderLogicType.HostilityForTime;
    public override bool Timed => true;
    public override Sprite Icon => Config?.hostilityIcon;
    public override string DisplayName => GetName();
    public override string Description => GetDescription();

    private string GetName()
    {
      return GetText(Config.hostilityLogicName.key);
    }

    private string GetDescription()
    {
      return GetText(Config.hostilityLogicDesc.key, minLevel, time);
    }

    public override string GetAmountText() => minLevel.ToString();

    public override string GetAmountText(ObjectiveState state)
    {
      return GetAmountTimeText(state, time, minLevel, false);
    }

    public override void InitState(ObjectiveState state) => state.amount = HostilityService.Level.Value;
    public override bool IsCompleted(ObjectiveState state) => state.completed || state.complyTime >= time;
    public override void Complete() { }

    public void HostilityChanged(ObjectiveState state, int level) => state.amount = level;

    public void Update(ObjectiveState state, float delta)
    {
      if (state.completed) return;

      // For example, with minLevel 3 a level of 3 or more is complying and 2 is not.
      state.complying = state.amount >= minLevel;
      state.complyTime = state.canCount ? state.complyTime + delta : 0;
    }

    public override bool CanBePicked() => true;
  }

  /// <summary>
  /// Counts hearths whose hub has reached at least the given tier and completes when amount of them
  /// qualify.
  /// </summary>
  [Serializable]
  public class HubLeveledUpLogic : OrderLogic
  {
    public int amount;
    public HubTier tier;

    public override OrderLogicType Type => OrderLogicType.HubLeveledUp;
    public override bool Timed => false;
    public override Sprite Icon => tier?.effect.GetIcon();
    public override string DisplayName => tier.displayName.Text;
    public override string Description => GetText(Config.hubLeveledUpLogicDesc.key, amount, tier.displayName);

    public override string GetAmountText() => amount.ToString();

    public override string GetAmountText(ObjectiveState state) =>
      RichTextService.GetRichRangeText(state.amount, amount);

    /// <summary>
    /// InitState runs the same recount as Update, so hearths that already qualify count at start.
    /// </summary>
    public override void InitState(ObjectiveState state) => Update(state);
    public override bool IsCompleted(ObjectiveState state) => state.amount >= amount;
    public override void Complete() { }

    /// <summary>
    /// The tier's position in Settings.hubsTiers is the threshold; with the tier at index 1,
    /// hearths at hub index 1 or higher count. If the tier is not in the array, IndexOf returns -1
    /// and every hearth counts.
    /// </summary>
    public void Update(ObjectiveState state) =>
      state.amount = BuildingsService.Hearths.Values.Count(h =>
        h.state.hubIndex >= Array.IndexOf(Settings.hubsTiers, tier));

    /// <summary>
    /// Needs more unlocked hubs than the tier's index; a tier with index 1 needs at least 2
    /// unlocked hubs.
    /// </summary>
    public override bool CanBePicked() => MetaStateService.Perks.unlockedHubs > tier.index;
  }

  /// <summary>
  /// Completes once any workshop with the given recipe has the chosen ingredient option allowed;
  /// ingredientIndex picks the ingredient slot and goodIndex the good within it.
  /// </summary>
  [Serializable]
  public class IngredientChangedLogic : OrderLogic
  {
    public WorkshopRecipeModel recipe;
    public int ingredientIndex;
    public int goodIndex;
    public LocaText displayName;
    public LocaText description;

    public override OrderLogicType Type => OrderLogicType.IngredientChanged;
    public override bool Timed => false;
    /// <summary>
    /// Both indices must be in range for the recipe's requiredGoods and that slot's goods, or this
    /// lookup throws.
    /// </summary>
    public override Sprite Icon => recipe?.requiredGoods[ingredientIndex].goods[goodIndex].good.icon;
    public override string DisplayName => displayName.Text;
    public override string Description => description.Text;

    public override string GetAmountText() => "1";

    /// <summary>
    /// The counter holds the number of qualifying workshops, but the display is clamped so it reads
    /// 1 of 1 even when several qualify.
    /// </summary>
    public override string GetAmountText(ObjectiveState state) =>
      RichTextService.GetRichRangeText(Mathf.Min(1, state.amount), 1);

    public override void InitState(ObjectiveState state) { }
    public override bool IsCompleted(ObjectiveState state) => state.amount > 0;
    public override void Complete() { }

    public void Update(ObjectiveState state) => state.amount = CalculateAmount();
    private int CalculateAmount() => BuildingsService.Workshops.Values.Count(HasIngredientPicked);

    /// <summary>
    /// The Contains test runs first and short-circuits, so GetRecipeState is only asked for
    /// workshops that actually have the recipe.
    /// </summary>
    private bool HasIngredientPicked(Workshop workshop) =>
      workshop.model.recipes.Contains(recipe) && workshop.GetRecipeState(recipe).ingredients[ingredientIndex]
        [goodIndex].allowed;

    public override bool CanBePicked() => true;
  }

  /// <summary>
  /// Counts natural resource depletion events after the order starts; each call adds one.
  /// </summary>
  [Serializable]
  public class NaturalResourceDepletedLogic : OrderLogic
  {
    public int amount;

    public override OrderLogicType Type => OrderLogicType.NaturalResourceDepleted;
    public override bool Timed => false;
    public override Sprite Icon => Config?.naturalResourceDepletedIcon;
    public override string DisplayName => GetText(Config.naturalResourceDepletedLogicName.key);
    public override string Description => GetText(Config.naturalResourceDepletedLogicDesc.key, amount);

    public override string GetAmountText() => amount.ToString();

    public override string GetAmountText(ObjectiveState state) =>
      RichTextService.GetRichRangeText(state.amount, amount);

    public override void InitState(ObjectiveState state) { }

    public override bool IsCompleted(ObjectiveState state) => state.amount >= amount;
    public override void Complete() { }

    public void NaturalResourceDepleted(ObjectiveState state) => state.amount++;

    public override bool CanBePicked() => true;
  }

  /// <summary>
  /// Timed objective: at least amount villagers, summed over all races, must be affected by the
  /// need's effect for time seconds.
  /// </summary>
  [Serializable]
  public class NeedSatisfiedForTimeLogic : OrderLogic
  {
    public NeedModel need;
    public int amount;
    public float time;

    public override OrderLogicType Type => OrderLogicType.NeedSatisfiedForTime;
    public override bool Timed => true;
    public override Sprite Icon => need?.presentation?.GetIcon();
    public override string DisplayName => GetName();
    public override string Description => GetDescription();
    public override bool HasStoredAmount => need.presentation.IsGoodBased;
    public override int GetStoredAmount => need.presentation.GetAmount();

    private string GetName()
    {
      return GetText(Config.needSatisfiedForTimeName.key, need.DisplayName);
    }

    private string GetDescription()
    {
      return GetText(Config.needSatisfiedForTimeDesc.key, need.DisplayName, amount, time);
    }

    public override string GetAmountText() => amount.ToString();

    /// <summary>
    /// Shows a countdown once the timer runs; for example, time 120 and complyTime 45 give 75
    /// seconds left in minute and second form. Before that it shows the impacted count against
    /// amount.
    /// </summary>
    public override string GetAmountText(ObjectiveState state)
    {
      if (state.completed) return DoneText;

      return state.complyTime > 0
        ? RichTextService.GetMinSecTimer(time - state.complyTime)
        : RichTextService.GetRichRangeText(state.amount, amount);
    }

    public override void InitState(ObjectiveState state)
    {
      state.amount = GetCurrentAmount();
    }

    public override bool IsCompleted(ObjectiveState state) => state.completed || state.complyTime >= time;
    public override void Complete() { }

    public void Update(ObjectiveState state, float delta)
    {
      if (state.completed) return;

      // The count is taken again every Update instead of from events, so it follows changes in
      // races and effects directly.
      state.amount = GetCurrentAmount();
      state.complying = state.amount >= amount;
      state.complyTime = state.canCount ? state.complyTime + delta : 0;
    }

    private int GetCurrentAmount()
    {
      // Adds up, race by race, how many villagers the need's effect impacts.
      return RacesService.Races.Sum(r => ResolveService.GetAmountOfImpacted(r.Name, need.effect));
    }

    public override bool CanBePicked() => true;
  }

  /// <summary>
  /// Completes when the stats service reports at least amount satisfactions of the need.
  /// </summary>
  [Serializable]
  public class NeedServedLogic : OrderLogic
  {
    public NeedModel need;
    public int amount;
    [Header("Conditions")]
    public bool onlyIfBuildingUnlocked = true;
    public bool onlyIfBuildingAvailable;

    public override OrderLogicType Type => OrderLogicType.NeedServed;
    public override bool Timed => false;
    public override Sprite Icon => need?.presentation?.GetIcon();
    public override string DisplayName => GetName();
    public override string Description => GetDescription();
    public override bool HasStoredAmount => need.presentation.IsGoodBased;
    public override int GetStoredAmount => need.presentation.GetAmount();

    private string GetName()
    {
      return GetText(Config.needSatisfiedName.key, need.DisplayName);
    }

    private string GetDescription()
    {
      // Uses the need's own order description, filled with amount, when its key is set; otherwise
      // it falls back to the need's plain description.
      if (need == null) return null;
      return StringExtensions.IsNotNone(need.OrderDescription.key)
        ? GetText(need.OrderDescription.key, amount)
        : need.Description;
    }

    public override string GetAmountText() => amount.ToString();

    public override string GetAmountText(ObjectiveState state) =>
      RichTextService.GetRichRangeText(state.amount, amount);

    public override void InitState(ObjectiveState state) { }
    public override bool IsCompleted(ObjectiveState state) => state.amount >= amount;
    public override void Complete() { }

    public void Update(ObjectiveState state) =>
      state.amount = StatsService.GetSatisfiedNeedsAmount(need.Name);
    /// <summary>
    /// Checks run in order: with no hearths the order is allowed; if the first hearth can serve the
    /// need it is allowed; otherwise the optional institution checks decide.
    /// </summary>
    public override bool CanBePicked()
    {
      if (BuildingsService.Hearths.Count == 0) return true;
      if (BuildingsService.Hearths.Values.First().CanServe(need)) return true;
      if (onlyIfBuildingAvailable && !IsBuildingAvailable()) return false;
      // onlyIfBuildingUnlocked defaults to true, so unless turned off some unlocked institution
      // must be able to serve the need.
      if (onlyIfBuildingUnlocked && !IsBuildingUnlocked()) return false;

      return true;
    }

    /// <summary>
    /// Looks through all building content of the game for an institution that can serve the need.
    /// </summary>
    private bool IsBuildingAvailable()
    {
      foreach (var building in GameContentService.Buildings.Value)
        if (building is InstitutionModel institution && institution.CanServe(need))
          return true;

      return false;
    }
    
    /// <summary>
    /// Looks only at buildings unlocked in meta progression, resolved by name through Settings.
    /// </summary>
    private bool IsBuildingUnlocked()
    {
      foreach (var buildingName in MetaStateService.Content.buildings)
      {
        if (Settings.GetBuilding(buildingName) is InstitutionModel building &&
            building.CanServe(need))
          return true;
      }

      return false;
    }
  }

  /// <summary>
  /// Timed objective: none of the listed needs may be permitted for the race for time seconds.
  /// </summary>
  [Serializable]
  public class NeedsNotAllowedForTimeLogic : OrderLogic
  {
    public RaceModel race;
    public NeedModel[] needs;
    public float time;
    public Sprite icon;
    public LocaText displayName;
    public LocaText description;
    public LocaText objectiveText;

    public override OrderLogicType Type => OrderLogicType.NeedsNotAllowedForTime;
    public override bool Timed => true;
    public override Sprite Icon => icon;
    public override string DisplayName => displayName.Text;
    public override string Description => GetDescription();

    private string GetDescription()
    {
      return GetText(description.key, race.pluralName, GetNeedsList(), time);
    }

    /// <summary>
    /// Joins need names with commas; for example, needs A, B and C give "A, B, C". An empty array
    /// gives an empty string because the loop body never runs.
    /// </summary>
    private string GetNeedsList()
    {
      var builder = new StringBuilder();
      foreach (var need in needs)
        if (need == needs.Last())
          builder.Append(need.DisplayName);
        else
          builder.Append($"{need.DisplayName}, ");
      return builder.ToString();
    }

    public override string GetAmountText() => null;

    /// <summary>
    /// Returns null until the timer starts, so no progress text is shown before compliance begins.
    /// </summary>
    public override string GetAmountText(ObjectiveState state)
    {
      if (state.completed) return DoneText;

      return state.complyTime > 0
        ? RichTextService.GetMinSecTimer(time - state.complyTime)
        : null;
    }

    public override void InitState(ObjectiveState state) { }

    public override bool IsCompleted(ObjectiveState state) => state.completed || state.complyTime >= time;
    public override void Complete() { }

    public void Update(ObjectiveState state, float delta)
    {
      if (state.completed) return;

      state.complying = IsComplying();
      state.complyTime = state.canCount ? state.complyTime + delta : 0;
    }

    /// <summary>
    /// Any single permitted need breaks compliance; an empty needs array always complies.
    /// </summary>
    private bool IsComplying()
    {
      foreach (var need in needs)
        if (NeedsService.IsPermited(race, need))
          return false;
      return true;
    }

    public override bool CanBePicked()
    {
      // Needs consumption control enabled in meta perks and the race present, since otherwise the
      // needs could not be forbidden.
      return MetaPerksService.IsConsumptionControlEnabled() && RacesService.HasRace(race);
    }
  }

  

  /// <summary>
  /// Timed objective: time seconds must pass without any natural resource being depleted.
  /// </summary>
  [Serializable]
  public class NoNaturalResourceDepletedForTimeLogic : OrderLogic
  {
    public float time;

    public override OrderLogicType Type => OrderLogicType.NoNaturalResourceDepletedForTime;
    public override bool Timed => true;
    public override Sprite Icon => Config?.noNaturalResourceDepletedIcon;
    public override string DisplayName => GetText(Config.noNaturalResourceDepletedLogicName.key);
    public override string Description => GetText(Config.noNaturalResourceDepletedLogicDesc.key, time);

    public override string GetAmountText() => null;

    public override string GetAmountText(ObjectiveState state)
    {
      if (state.completed) return DoneText;

      return state.complyTime > 0
        ? RichTextService.GetMinSecTimer(time - state.complyTime)
        : null;
    }

    public override void InitState(ObjectiveState state) { }

    public override bool IsCompleted(ObjectiveState state) => state.completed || state.complyTime >= time;
    public override void Complete() { }

    /// <summary>
    /// A depletion resets the timer, so the countdown starts again from the full time.
    /// </summary>
    public void NaturalResourceDepleted(ObjectiveState state) => state.complyTime = 0;

    public void Update(ObjectiveState state, float delta)
    {
      if (state.completed) return;

      // Compliance is always true here; only depletions and a false canCount reset the timer.
      state.complying = true;
      state.complyTime = state.canCount ? state.complyTime + delta : 0;
    }

    public override bool CanBePicked() => true;
  }

  /// <summary>
  /// Completes when amount villagers of any race work in the given profession.
  /// </summary>
  [Serializable]
  public class ProfessionAmountLogic : OrderLogic
  {
    public ProfessionModel profession;
    public Sprite icon;
    public int amount;

    public override OrderLogicType Type => OrderLogicType.ProfessionAmount;
    public override bool Timed => false;
    public override Sprite Icon => icon;
    public override string DisplayName => GetText(Config.professionAmountLogicName.key, profession?.pluralName.Text);
    public override string Description => GetText(Config.professionAmountLogicDesc.key, amount, profession?.pluralName.Text);

    public override string GetAmountText() => amount.ToString();

    public override string GetAmountText(ObjectiveState state) =>
      RichTextService.GetRichRangeText(state.amount, amount);

    /// <summary>
    /// InitState recounts at once, so workers already in the profession count at start.
    /// </summary>
    public override void InitState(ObjectiveState state) => Update(state);

    public override bool IsCompleted(ObjectiveState state) => state.amount >= amount;

    public override void Complete() { }

    public void Update(ObjectiveState state) =>
      state.amount = VillagersService.GetProfessionCount(profession.Name);

    public override bool CanBePicked() => true;
  }

  /// <summary>
  /// Like ProfessionAmountLogic, but only villagers of the given race count.
  /// </summary>
  [Serializable]
  public class ProfessionRaceAmountLogic : OrderLogic
  {
    public ProfessionModel profession;
    public RaceModel race;
    public Sprite icon;
    public int amount;

    public override OrderLogicType Type => OrderLogicType.ProfessionRaceAmount;
    public override bool Timed => false;
    public override Sprite Icon => icon;
    public override string DisplayName => GetText(Config.professionRaceAmountLogicName.key, profession?.displayName.Text, race?.pluralName.Text);
    public override string Description => GetText(Config.professionRaceAmountLogicDesc.key, amount, profession?.pluralName.Text, race?.pluralName.Text);

    public override string GetAmountText() => amount.ToString();

    public override string GetAmountText(ObjectiveState state) =>
      RichTextService.GetRichRangeText(state.amount, amount);

    public override void InitState(ObjectiveState state) => Update(state);

    public override bool IsCompleted(ObjectiveState state) => state.amount >= amount;

    public override void Complete() { }

    public void Update(ObjectiveState state) =>
      state.amount = VillagersService.GetProfessionCount(race.Name, profession.Name);

    /// <summary>
    /// Offered only when the race is present, since otherwise the count could never rise.
    /// </summary>
    public override bool CanBePicked() => RacesService.HasRace(race);
  }
}
