/*
 * Saved state of a storage, holding its blight state, its locked goods collection and a set of
 * food lock ids.
 */
using System;
using System.Collections.Generic;
using Rendania.Model;
using Newtonsoft.Json;
using UnityEngine;

namespace Rendania.Buildings
{
[Serializable]
public class StorageState : BuildingState
{
    public BlightState blight;
    public LockedGoodsCollection goods = new();
    public HashSet<int> foodLocks = new();

    [JsonConstructor]
    StorageState() { }

    public StorageState(StorageModel model, int id, int rotation, Good[] requiredGoods) : base(model, id, rotation, requiredGoods)
    {
        // The blight state is sized by the model's cyst count.
        blight = CreateBlightState(model.cystsAmount, id);
    }
}
}
