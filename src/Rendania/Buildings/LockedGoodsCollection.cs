using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Rendania.Model;
using UnityEngine.Assertions;

namespace Rendania.Buildings
{
// Goods locked for an owner (villager, building) are no longer available, but still held until taken or released.
[Serializable]
public class LockedGoodsCollection : GoodsCollection
{
    public Dictionary<int, Good> locks = new();

    public bool WasCollected(string goodName) => goods.ContainsKey(goodName);

    public bool ContainsLock(int owner) => locks.ContainsKey(owner);

    /// <summary>
    /// Throws when the owner holds no lock, as do Release and Take.
    /// </summary>
    public Good PeekLockedGood(int owner) => locks[owner];

    /// <summary>
    /// One lock per owner; the good leaves the free amount and is kept under the owner's id.
    /// </summary>
    public void Lock(int owner, Good good)
    {
        if (DebugModes.Assertions)
        {
            Assert.IsFalse(ContainsLock(owner), $"{owner} already has {locks.GetValueOrDefault(owner)} locked");
        }

        Remove(good);
        // Dictionary.Add throws for an owner that already holds a lock.
        locks.Add(owner, good);
    }

    public void Release(int owner)
    {
        Add(locks[owner]);
        locks.Remove(owner);
    }

    /// <summary>
    /// The good leaves the collection entirely: afterwards it is neither free nor locked.
    /// </summary>
    public Good Take(int owner)
    {
        var good = locks[owner];
        locks.Remove(owner);
        return good;
    }

    /// <summary>
    /// Free plus locked amount of one good.
    /// </summary>
    public int GetFullAmount(string goodName) =>
        GetAmount(goodName) + locks.Values.Where(g => g.name == goodName).Sum(g => g.amount);

    public int FullSum() => Sum() + locks.Values.Sum(g => g.amount);

    // The owners start their tasks anew on a load: what was locked for them is available again.
    [OnDeserialized]
    void ReleaseAll(StreamingContext context)
    {
        foreach (var good in locks.Values)
            Add(good);
        locks.Clear();
    }
}
}
