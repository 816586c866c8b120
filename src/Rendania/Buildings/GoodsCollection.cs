/*
 * Counts goods by name, and a name that is absent counts as zero. Add and Remove change the count
 * for one name, and Contains checks that at least the given amount is held.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rendania.Model;
using UnityEngine.Assertions;

namespace Rendania.Buildings
{
[Serializable]
public class GoodsCollection
{
    public Dictionary<string, int> goods = new();

    public int GetAmount(string goodName) => goods.TryGetValue(goodName, out var amount) ? amount : 0;

    public void Add(Good good)
    {
        goods[good.name] = GetAmount(good.name) + good.amount;
    }

    public void Remove(Good good)
    {
        // The check runs only when debug assertions are on. Without it, removing 5 of a good held
        // 3 times stores -2.
        if (DebugModes.Assertions)
        {
            Assert.IsTrue(Contains(good), $"Can't remove {good}, only {GetAmount(good.name)} left");
        }

        goods[good.name] = GetAmount(good.name) - good.amount;
    }

    public bool Contains(Good good) => GetAmount(good.name) >= good.amount;

    public bool Contains(GoodRef goodRef) => Contains(goodRef.ToGood());

    /// <summary>
    /// All on an empty array is true, so no goods are always contained.
    /// </summary>
    public bool Contains(Good[] goods) => goods.All(Contains);

    public bool Contains(GoodRef[] goodRefs) => goodRefs.All(Contains);

    public int Sum() => goods.Values.Sum();

    public void Clear() => goods.Clear();
}
}
