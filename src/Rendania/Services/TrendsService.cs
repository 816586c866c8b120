/*
 * Samples storage amounts of tracked goods and goods categories into 100-slot int ring buffers
 * kept in trends state. A sample is taken once game time passes the last update by more than 10.
 * Loading first creates buffers for stored goods and every category, maps goods to categories,
 * then tracks newly discovered goods and starts the per-frame check. Each category's amount is the
 * sum of its mapped goods. Averages read back the newest samples through the shared index pointer
 * and totalTicks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Model;
using Rendania.Model.State;
using UniRx;
using UnityEngine;
using UnityEngine.Assertions;

namespace Rendania.Services {

public class TrendsService : GameService, ITrendsService {

    /// <summary>
    /// 10 × 100 slots spans 1000 units of game time, the limit GetAverageFor asserts.
    /// </summary>
    const float updateInterval = 10;
    const int history = 100;

    /// <summary>
    /// Not saved in state: rebuilt on load from tracked goods and extended as goods are tracked.
    /// </summary>
    readonly Dictionary<string, List<string>> goodsByCategory = new Dictionary<string, List<string>>();

    TrendsState State { get { return Serviceable.StateService.Trends; } }

    protected override IService[] GetDependencies() {
        return new IService[] { Serviceable.StorageService };
    }

    protected override UniTask OnLoading() {
        PrepareInitialTrends();
        MapGoodsOnCategories();
        PrepareForGoods();
        PrepareForUpdates();
        return base.OnLoading();
    }

    #region Initial

    void PrepareInitialTrends() {
        foreach (string good in Serviceable.StorageService.GetStorage().Goods.goods.Keys) {
            if (IsGoodNotTracked(good)) {
                TrackGood(good);
            }
        }
        foreach (GoodCategoryModel category in Serviceable.Settings.GoodsCategories) {
            if (IsGoodsCategoryNotTracked(category.Name)) {
                TrackGoodsCategory(category.Name);
            }
        }
    }

    void MapGoodsOnCategories() {
        // Runs after PrepareInitialTrends, so both goods restored from state and newly tracked
        // ones get mapped.
        foreach (string goodName in State.goodsTrends.Keys) {
            MapGoodByCategory(goodName);
        }
    }

    void MapGoodByCategory(string good) {
        GoodCategoryModel category = Serviceable.Settings.GetGood(good).category;

        if (!goodsByCategory.ContainsKey(category.Name)) {
            goodsByCategory[category.Name] = new List<string>();
        }

        // Keeps each good listed once, so category sums don't count it twice.
        if (!goodsByCategory[category.Name].Contains(good)) {
            goodsByCategory[category.Name].Add(good);
        }
    }

    #endregion

    #region Goods

    void PrepareForGoods() {
        Serviceable.GameBlackboardService.OnGoodDiscovered
            .Where(IsGoodNotTracked)
            .Subscribe(TrackGood)
            .AddTo(destroyDisposables);
    }

    #endregion

    #region Updates

    void PrepareForUpdates() {
        Serviceable.RXService.EveryUpdate().Subscribe(CheckForUpdate).AddTo(destroyDisposables);
    }

    void CheckForUpdate() {
        // The comparison is strict, and only one sample is taken per check however overdue it is.
        if (Serviceable.GameTime > State.lastUpdate + updateInterval) {
            UpdateTrends();
        }
    }

    void UpdateTrends() {
        // Every good and category writes to the same slot, so all buffers stay aligned on one
        // pointer.
        foreach (KeyValuePair<string, int[]> pair in State.goodsTrends) {
            pair.Value[State.indexPointer] = GetGoodAmount(pair.Key);
        }
        foreach (KeyValuePair<string, int[]> pair in State.goodsCategoriesTrends) {
            pair.Value[State.indexPointer] = GetCategoryAmount(pair.Key);
        }

        State.totalTicks++;
        State.indexPointer++;
        // Wraps the pointer: 99 → 0 overwrites the oldest sample, while totalTicks keeps counting
        // past 100.
        State.indexPointer %= history;
        State.lastUpdate = Serviceable.GameTime;
    }

    #endregion

    #region Goods

    bool IsGoodNotTracked(string goodName) {
        return !State.goodsTrends.ContainsKey(goodName);
    }

    void TrackGood(string goodName) {
        // A new buffer starts as zeros; the totalTicks cap keeps averages from reading unwritten
        // slots early on.
        State.goodsTrends.Add(goodName, new int[history]);
        MapGoodByCategory(goodName);
    }

    public int[] GetGoodTrend(string goodName) {
        return State.goodsTrends[goodName];
    }

    public int GetGoodAmount(string goodName) {
        return Serviceable.StorageService.GetStorage().GetAmount(goodName);
    }

    public int GetGoodAverageAmount(string name, float secPeriod) {
        if (IsGoodNotTracked(name)) {
            return 0;
        }
        return GetAverageFor(State.goodsTrends[name], secPeriod);
    }

    #endregion

    #region Goods Categories

    bool IsGoodsCategoryNotTracked(string categoryName) {
        return !State.goodsCategoriesTrends.ContainsKey(categoryName);
    }

    void TrackGoodsCategory(string categoryName) {
        State.goodsCategoriesTrends.Add(categoryName, new int[history]);
    }

    public int[] GetGoodsCategoryTrend(string categoryName) {
        return State.goodsCategoriesTrends[categoryName];
    }

    public int GetCategoryAmount(string categoryName) {
        // Categories with no mapped goods report 0.
        if (!goodsByCategory.ContainsKey(categoryName)) {
            return 0;
        }
        return goodsByCategory[categoryName].Sum(Serviceable.StorageService.GetStorage().GetAmount);
    }

    public int GetCategoryAverageAmount(string categoryName, float secPeriod) {
        if (IsGoodsCategoryNotTracked(categoryName)) {
            return 0;
        }
        return GetAverageFor(State.goodsCategoriesTrends[categoryName], secPeriod);
    }

    #endregion

    int GetAverageFor(int[] sample, float secPeriod) {
        if (DebugModes.Assertions) {
            Assert.IsTrue(secPeriod < 1000, $"Can't get trends for {secPeriod} seconds, only {1000} seconds are stored!");
        }

        // Takes the newest min(totalTicks, round(secPeriod/10)) samples. For 30 seconds that is 3
        // ticks, or 2 if only 2 ticks have happened.
        int ticks = Mathf.Min(State.totalTicks, Mathf.RoundToInt(secPeriod / updateInterval));
        if (ticks <= 0) {
            return 0;
        }

        float sum = 0;
        for (int i = 0; i < ticks; i++) {
            // Walks back from the slot before the pointer: with pointer 1 and 3 ticks, it reads
            // indices 0, 99 and 98.
            sum += sample[Mod(State.indexPointer - 1 - i, sample.Length)];
        }
        return Mathf.RoundToInt(sum / ticks);
    }

    int Mod(int x, int m) {
        // Keeps the result in [0, m) for negative x; for example, Mod(-2, 100) = 98.
        return (x % m + m) % m;
    }
}

}
