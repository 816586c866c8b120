using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Rendania.Model;

namespace Rendania.Buildings
{
// Goods delivered up to a limit per good (a construction's cost, a relic's price), with the amounts on their way reserved.
[Serializable]
public class LimitedGoodsCollection : GoodsCollection
{
    public Dictionary<string, int> limits = new();
    public Dictionary<string, int> reserved = new();

    /// <summary>
    /// Used on load; limits come from the saved data, while reservations are cleared once loading
    /// ends.
    /// </summary>
    [JsonConstructor]
    public LimitedGoodsCollection() { }

    /// <summary>
    /// Each good's amount becomes its limit; a name given twice keeps the last amount.
    /// </summary>
    public LimitedGoodsCollection(IEnumerable<Good> goods)
    {
        foreach (var good in goods)
            limits[good.name] = good.amount;
    }

    public LimitedGoodsCollection(IEnumerable<GoodRef> goods)
    {
        foreach (var good in goods)
            limits[good.Name] = good.amount;
    }

    /// <summary>
    /// A good without a limit counts as limit 0. E.g. limit 10, 4 delivered and 3 reserved leaves
    /// 3.
    /// </summary>
    public int GetUnreservedSpaceLeft(string goodName)
        => limits.GetValueOrDefault(goodName) - GetAmount(goodName) - reserved.GetValueOrDefault(goodName);

    public void UpdateLimits(string goodName, int limit) => limits[goodName] = limit;

    // Added even past the limit, which then grows to hold it.
    public void ForceAdd(string goodName, int amount)
    {
        Add(new Good(goodName, amount));
        // E.g. limit 5, holding 3 and adding 4: the limit grows to 7, so the good never exceeds
        // it.
        limits[goodName] = Math.Max(limits.GetValueOrDefault(goodName), GetAmount(goodName));
    }

    public void Reserve(Good good) => reserved[good.name] = reserved.GetValueOrDefault(good.name) + good.amount;

    /// <summary>
    /// Must follow a Reserve of the same amount, or the reserved count goes below zero.
    /// </summary>
    public void ReleaseReservation(Good good) => reserved[good.name] = reserved.GetValueOrDefault(good.name) - good.amount;

    // The goods on their way are fetched anew after a load.
    [OnDeserialized]
    void ClearReservations(StreamingContext context) => reserved.Clear();
}
}
