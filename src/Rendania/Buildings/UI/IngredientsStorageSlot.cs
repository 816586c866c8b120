using System;
using Rendania.Model;
using Rendania.View.HUD;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.Buildings.UI {
// An ingredient kept in a building; it can be sent back to the main storage.
public class IngredientsStorageSlot : GameMB {
    [SerializeField] GoodSlot goodSlot;
    [SerializeField] Button removeButton;

    Good good;
    Action<Good> onRemoved;

    void Start() {
        removeButton.AddCallback(Remove);
    }

    public void SetUp(Good good, Action<Good> onRemoved) {
        this.good = good;
        this.onRemoved = onRemoved;
        goodSlot.SetUp(good);
        SetActive(true);
    }

    /// <summary>
    /// The slot does not remove anything itself. The owner's callback receives the good given at
    /// SetUp.
    /// </summary>
    void Remove() => onRemoved?.Invoke(good);
}
}
