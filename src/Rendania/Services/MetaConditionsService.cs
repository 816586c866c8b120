/*
 * Answers whether effects, buildings, races, traders and difficulties are available to the player,
 * and at which meta level each reward is granted. On loading it collects every effect offered as a
 * reward by capital upgrades, meta levels or goals into a set. It also maps each building, effect,
 * trader and race rewarded by a meta level to that level's index. Unlock checks combine these maps
 * with the name lists in the meta state service's Content: effects outside the set count as always
 * unlocked, and the other kinds count as unlocked when they are essential or their name is
 * recorded.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Rendania.Buildings;
using Rendania.Model;
using Rendania.Model.Goals;
using Rendania.Model.Meta;
using Rendania.Model.State;
using Rendania.Model.Trade;
using Rendania.WorldMap;

namespace Rendania.Services
{
  public class MetaConditionsService : MetaService, IMetaConditionsService
  {
    /// <summary>
    /// Effects that some reward can grant; any effect not in this set is treated as unlocked from
    /// the start.
    /// </summary>
    private HashSet<EffectModel> allEffectsToUnlock = new();
    /// <summary>
    /// One map shared by all four reward kinds, keyed by the rewarded model itself and holding the
    /// index of the meta level that grants it.
    /// </summary>
    private Dictionary<SO, int> rewardsMap = new();

    protected override IService[] GetDependencies()
    {
      // The unlock and difficulty checks read this service's Content and Stats.
      return new IService[] { Serviceable.MetaStateService };
    }

    protected override UniTask OnLoading()
    {
      // Both maps are built from settings only, so they are ready before any query made after
      // loading.
      MapEffectsToUnlock();
      MapLevelsRewards();

      return base.OnLoading();
    }

    private void MapEffectsToUnlock()
    {
      foreach (var capital in Serviceable.Settings.capitalUpgrades)
      {
        foreach (var reward in capital.rewards)
        {
          if (reward is not EffectMetaRewardModel er)
            continue;

          if (allEffectsToUnlock.Contains(er.effect))
            continue;

          allEffectsToUnlock.Add(er.effect);
        }
      }

      foreach (var level in Serviceable.Settings.metaConfig.levels)
      {
        foreach (var reward in level.rewards)
        {
          if (reward is not EffectMetaRewardModel er)
            continue;

          if (allEffectsToUnlock.Contains(er.effect))
            continue;

          allEffectsToUnlock.Add(er.effect);
        }
      }

      foreach (var goal in Serviceable.Settings.goals)
      {
        foreach (var reward in goal.rewards)
        {
          if (reward is not EffectMetaRewardModel er)
            continue;

          if (allEffectsToUnlock.Contains(er.effect))
            continue;

          allEffectsToUnlock.Add(er.effect);
        }
      }
    }

    private void MapLevelsRewards()
    {
      MapBuildingsUnlockLevel();
      MapEffectsUnlockLevel();
      MapTradersUnlockLevel();
      MapRacesUnlockLevel();
    }

    public bool IsEssential(BuildingModel building)
    {
      return IsEssential(building.Name);
    }
    public bool IsEssential(string building)
    {
      // Essential buildings come from the saved meta state, not from settings, so the set can
      // differ between profiles.
      return Serviceable.MetaStateService.Content.essentialBuildings.Contains(building);
    }

    public bool IsEssential(RaceModel race)
    {
      return race.isEssential;
    }

    public bool IsEssential(TraderModel trader)
    {
      // A trader is essential only if it is listed in the config's initial traders.
      return Serviceable.Settings.metaConfig.initialTraders.Contains(trader);
    }

    public bool IsUnlocked(EffectModel effect)
    {
      // Example: an effect that no reward grants returns true at once, while an effect granted by
      // level 3 returns true only after its Name appears in Content.effects.
      return !allEffectsToUnlock.Contains(effect) || Serviceable.MetaStateService.Content.effects.Contains(effect.Name);
    }

    public bool IsUnlocked(BuildingModel building)
    {
      return IsEssential(building) || Serviceable.MetaStateService.Content.buildings.Contains(building.Name);
    }

    public bool IsUnlocked(RaceModel race)
    {
      return IsEssential(race) || Serviceable.MetaStateService.Content.races.Contains(race.Name);
    }

    public bool IsUnlocked(TraderModel trader)
    {
      return IsEssential(trader) || Serviceable.MetaStateService.Content.traders.Contains(trader.Name);
    }

    /// <summary>
    /// Models that no level rewards return 0, which is also the index of the first level, so 0
    /// alone does not tell the two cases apart.
    /// </summary>
    public int GetUnlockLevel(EffectModel model)
    {
      if (!rewardsMap.ContainsKey(model))
        return 0;
      return rewardsMap[model];
    }

    public int GetUnlockLevel(BuildingModel model)
    {
      if (!rewardsMap.ContainsKey(model))
        return 0;
      return rewardsMap[model];
    }

    public int GetUnlockLevel(RaceModel model)
    {
      if (!rewardsMap.ContainsKey(model))
        return 0;
      return rewardsMap[model];
    }

    public int GetUnlockLevel(TraderModel model)
    {
      if (!rewardsMap.ContainsKey(model))
        return 0;
      return rewardsMap[model];
    }
    private void MapEffectsUnlockLevel()
    {
      foreach (var level in Serviceable.Settings.metaConfig.levels)
      {
        foreach (var reward in level.rewards)
        {
          if (reward is not EffectMetaRewardModel er)
            continue;

          // If an effect is rewarded by several levels, the later loop pass overwrites the entry,
          // so the highest index wins; for levels 2 and 5 the map holds 5.
          rewardsMap[er.effect] = Array.IndexOf(Serviceable.Settings.metaConfig.levels, level);
        }
      }
    }

    private void MapBuildingsUnlockLevel()
    {
      foreach (var level in Serviceable.Settings.metaConfig.levels)
      {
        foreach (var reward in level.rewards)
        {
          if (reward is not BuildingMetaRewardModel br)
            continue;

          rewardsMap[br.building] = Array.IndexOf(Serviceable.Settings.metaConfig.levels, level);
        }
      }
    }

    private void MapRacesUnlockLevel()
    {
      foreach (var level in Serviceable.Settings.metaConfig.levels)
      {
        foreach (var reward in level.rewards)
        {
          if (reward is not RaceMetaRewardModel rr)
            continue;

          rewardsMap[rr.race] = Array.IndexOf(Serviceable.Settings.metaConfig.levels, level);
        }
      }
    }

    private void MapTradersUnlockLevel()
    {
      foreach (var level in Serviceable.Settings.metaConfig.levels)
      {
        foreach (var reward in level.rewards)
        {
          if (reward is not TraderMetaRewardModel tr)
            continue;

          rewardsMap[tr.trader] = Array.IndexOf(Serviceable.Settings.metaConfig.levels, level);
        }
      }
    }

    public bool IsUnlocked(DifficultyModel difficulty)
    {
      return IsDifficultyUnlocked(difficulty.index);
    }

    public bool IsDifficultyUnlocked(int index)
    {
      // Demo builds ignore progress and allow every index up to the configured cap.
      if (Serviceable.Build.isDemo)
        return index <= Serviceable.Settings.metaConfig.maxDemoDifficulty;

      // A difficulty opens once the one below it has been won; with highest won difficulty 2,
      // indices up to 3 are unlocked.
      return Serviceable.MetaStateService.Stats.highestWonDifficulty >= index - 1;
    }
  }
}
