using System;
using System.Collections.Generic;
using System.Linq;
using Rendania.Model;
using Rendania.View;
using Rendania.View.HUD;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.Buildings.UI {
// One of the sets of goods something requires: while active its good can be switched to another of the set,
// once locked it shows how much of the picked good was delivered.
public class GoodsSetSlot : GameMB, ISlot {
    [SerializeField] GoodSlot goodSlot;
    [SerializeField] Button nextButton;
    [SerializeField] TMP_Text counterText;

    GoodsSet set;
    int index;
    int current;
    HashSet<string> pickedElsewhere;
    Action<int, int> onGoodChanged;

    void Start() {
        nextButton.AddCallback(SwitchGood);
    }

    public void SetUpActive(GoodsSet set, Good good, int index, HashSet<string> picked, Action<int, int> onGoodChanged) {
        this.set = set;
        this.index = index;
        this.onGoodChanged = onGoodChanged;
        pickedElsewhere = picked;
        // Found by name. If the good is not in the set, current is -1, and a later switch starts
        // from the first good.
        current = Array.FindIndex(set.goods, g => g.Name == good.name);
        goodSlot.SetUp(good);
        counterText.SetActive(false);
        // A set with a single good has nothing to switch to.
        nextButton.SetActive(set.goods.Length > 1);
        SetActive(true);
    }

    public void SetUpLocked(Good delivered, int required) {
        // A locked slot has no set, and its next button is hidden below.
        set = null;
        goodSlot.SetUp(delivered);
        counterText.text = $"{delivered.amount}/{required}";
        counterText.SetActive(true);
        nextButton.SetActive(false);
        SetActive(true);
    }

    // the next good of the set that no other set has picked
    void SwitchGood() {
        // Starting at 1 skips the current good. With 3 goods and current 2, it tries 0 and then 1.
        // If every other good is picked elsewhere, nothing changes and the callback is not called.
        for (int i = 1; i < set.goods.Length; i++) {
            var next = (current + i) % set.goods.Length;
            // A null picked set lets any good of the set be chosen.
            if (pickedElsewhere == null || !pickedElsewhere.Contains(set.goods[next].Name)) {
                current = next;
                goodSlot.SetUp(set.goods[current].ToGood());
                onGoodChanged?.Invoke(index, current);
                return;
            }
        }
    }
}
}
