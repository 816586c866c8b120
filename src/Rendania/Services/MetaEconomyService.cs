/*
 * Keeps meta currency balances in the saved economy state, keyed by currency name, as a lifetime
 * total and a current-cycle total. Add raises both totals, while Remove lowers only the lifetime
 * one. For a world map position it sums the base reward of the target field, the nearby reward of
 * each untaken neighbour within cubic distance 1, and the modifier rewards of those fields. Each
 * amount is scaled by the difficulty's multiplier and passed through the perks service before
 * being added up by name. A map from goods to meta currency models, built on loading, turns goods
 * into currency gains.
 */
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Model;
using Rendania.Model.State;
using Rendania.WorldMap;
using UnityEngine;
using UnityEngine.Assertions;

namespace Rendania.Services
{
  public class MetaEconomyService : MetaService, IMetaEconomyService
  {
    /// <summary>
    /// Built by ToDictionary, so two meta currencies sharing one good make loading throw.
    /// </summary>
    Dictionary<GoodModel, MetaCurrencyModel> goodCurrencyMap;

    /// <summary>
    /// Read through on every access, so it follows whatever economy object the meta state service
    /// currently holds.
    /// </summary>
    MetaEconomyState State => Serviceable.MetaStateService.Economy;

    protected override UniTask OnLoading()
    {
      MapGoods();
      return base.OnLoading();
    }

    private void MapGoods()
    {
      goodCurrencyMap = Serviceable.Settings.metaCurrencies.ToDictionary(mc => mc.good, mc => mc);
    }

    public int GetAmount(MetaCurrencyModel model)
    {
      return GetAmount(model.Name);
    }

    public int GetAmount(string name)
    {
      if (!State.metaCurrencies.ContainsKey(name))
        return 0;

      return State.metaCurrencies[name];
    }

    public int GetCycleAmount(MetaCurrencyModel model)
    {
      return GetCycleAmount(model.Name);
    }

    public int GetCycleAmount(string name)
    {
      if (!State.currentCycleMetaCurrencies.ContainsKey(name))
        return 0;

      return State.currentCycleMetaCurrencies[name];
    }

    public void Add(MetaCurrency currency)
    {
      // Both entries are created at 0 first so the += below has a key to update.
      if (!State.metaCurrencies.ContainsKey(currency.name))
        State.metaCurrencies.Add(currency.name, 0);

      if (!State.currentCycleMetaCurrencies.ContainsKey(currency.name))
        State.currentCycleMetaCurrencies.Add(currency.name, 0);

      State.metaCurrencies[currency.name] += currency.amount;
      State.currentCycleMetaCurrencies[currency.name] += currency.amount;
    }

    public void Remove(MetaCurrency currency)
    {
      // The sufficiency check runs only with assertions on; otherwise the subtraction happens
      // anyway and the stored amount can drop below zero.
      if (DebugModes.Assertions)
        Assert.IsTrue(Have(currency), $"Not enough to remove {currency}");

      if (!State.metaCurrencies.ContainsKey(currency.name))
        State.metaCurrencies.Add(currency.name, 0);

      State.metaCurrencies[currency.name] -= currency.amount;
    }

    public void Remove(MetaCurrencyRef[] currencies)
    {
      foreach (var c in currencies)
      {
        Remove(c.ToCurrency());
      }
    }

    public bool Have(MetaCurrency currency)
    {
      // A zero amount is always affordable, even for a currency the player has never had.
      if (currency.amount == 0)
        return true;

      return State.metaCurrencies.ContainsKey(currency.name) && GetAmount(currency.name) >= currency.amount;
    }

    public bool Have(MetaCurrencyRef[] currencies)
    {
      // An empty array passes, and the first unaffordable entry ends the check.
      foreach (var c in currencies)
      {
        if (!Have(c.ToCurrency()))
          return false;
      }

      return true;
    }

    public List<MetaCurrency> GetCurrenciesFor(Vector3Int cubicPos, DifficultyModel difficulty)
    {
      var currencies = new Dictionary<string, int>();

      foreach (var field in Serviceable.WorldStateService.Fields.Values)
      {
        // Example: the target and its six neighbours are considered, and any of them already taken
        // adds nothing, including the target itself.
        if (field.taken || field.field.CubicDistanceTo(cubicPos) > 1)
          continue;

        // Only the field at the exact position gets its biome's base reward; neighbours get the
        // nearby reward.
        AddCurrenciesForField(currencies, field, field.field != cubicPos, difficulty);
      }

      return currencies.Select(pair => new MetaCurrency(pair)).ToList();
    }

    private void AddCurrenciesForField(Dictionary<string, int> dict,
                                       WorldFieldState field,
                                       bool isNearby,
                                       DifficultyModel difficulty)
    {
      AddCurrency(dict, GetCurrencyFor(field, isNearby, difficulty));

      // Modifier rewards do not depend on isNearby, so a neighbour's modifier adds its full
      // rewards just as the target's does.
      if (field.modifier.IsNotNone())
      {
        var settings = Serviceable.Settings.GetModifier(field.modifier);

        foreach (var currency in settings.rewards)
        {
          AddCurrency(dict, GetCurrencyOnField(field, currency, difficulty));
        }
      }
    }

    private void AddCurrency(Dictionary<string, int> dict, MetaCurrency raw)
    {
      if (raw.IsNone())
        return;

      // Perks are applied to each contribution separately before summing, and the result is filed
      // under the name the perks service returns.
      var valid = Serviceable.MetaPerksService.GetMetaCurrencyGain(raw);

      if (dict.ContainsKey(valid.name))
        dict[valid.name] += valid.amount;
      else
        dict.Add(valid.name, valid.amount);
    }

    public MetaCurrency GetCurrencyFor(WorldFieldState field, bool isNearby, DifficultyModel difficulty)
    {
      if (isNearby)
        return GetNearbyCurrencyFor(field, Serviceable.Settings.GetBiome(field.biome), difficulty);

      return GetBaseCurrencyFor(field, Serviceable.Settings.GetBiome(field.biome), difficulty);
    }

    public MetaCurrency GetBaseCurrencyFor(WorldFieldState field, BiomeModel biome, DifficultyModel difficulty)
    {
      if (!biome.haseBaseReward)
        return MetaCurrency.None;

      return GetCurrencyOnField(field, biome.baseMetaCurrency, difficulty);
    }

    public MetaCurrency GetNearbyCurrencyFor(WorldFieldState field, BiomeModel biome, DifficultyModel difficulty)
    {
      if (!biome.haseNearbyReward)
        return MetaCurrency.None;

      return GetCurrencyOnField(field, biome.nearbyMetaCurrency, difficulty);
    }

    public MetaCurrency GetCurrencyOnField(WorldFieldState field, MetaCurrencyRef currency, DifficultyModel difficulty)
    {
      if (currency == null)
        return MetaCurrency.None;
      // Without a difficulty the reward is returned unscaled.
      if (difficulty == null)
        return currency.ToCurrency();

      return currency.ToCurrency() * difficulty.rewardsMultiplier;
    }

    public bool IsLastLevel(LevelState state)
    {
      // Demo builds end at the configured cap; otherwise the last level is the final array index,
      // so ten entries make level 9 the last.
      if (Serviceable.Build.isDemo)
        return state.level >= Serviceable.Settings.metaConfig.maxDemoLevel;

      return state.level >= Serviceable.Settings.metaConfig.levels.Length - 1;
    }

    public bool IsMetaCurrency(GoodModel good)
    {
      return goodCurrencyMap.ContainsKey(good);
    }

    public MetaCurrencyModel GetMetaCurrency(GoodModel good)
    {
      // Throws for goods that are not meta currencies; IsMetaCurrency guards this.
      return goodCurrencyMap[good];
    }

    public int GetGainFor(GoodRef good, DifficultyModel difficulty)
    {
      return GetGainFor(good.ToGood(), difficulty);
    }

    public int GetGainFor(Good good, DifficultyModel difficulty)
    {
      // Unlike GetCurrencyOnField, this path uses difficulty without a null check.
      var currency = new MetaCurrency(GetMetaCurrency(Serviceable.Settings.GetGood(good)).Name, good.amount);
      return Serviceable.MetaPerksService.GetMetaCurrencyGain(currency * difficulty.rewardsMultiplier).amount;
    }
  }
}
