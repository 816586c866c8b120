/*
 * Places a slider over the given slot and lets the player pick a whole amount up to the good's
 * stock, showing that amount and, when asked, its sell value, and passing each change to the
 * caller's callback.
 */
using System;
using Rendania.Model;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.Buildings.UI.Trade {
// Picks how much of a good (up to all there is of it) goes into a trade offer.
public class GoodSlider : GameMB {
    [SerializeField] Slider slider;
    [SerializeField] TMP_Text amountText;
    [SerializeField] TMP_Text valueText;

    Good good;
    bool showSellValue;
    Action<int> onChanged;

    void Start() {
        slider.OnValueChangedAsObservable().Subscribe(OnValueChanged).AddTo(this);
    }

    public void Show(RectTransform target, Good all, int offered, bool showSellValue, Action<int> onChanged) {
        good = all;
        this.showSellValue = showSellValue;
        // Cleared while maxValue and value are reset, so those changes reach no callback; the new
        // one is attached afterwards.
        this.onChanged = null;
        transform.position = target.position;
        slider.maxValue = all.amount;
        slider.value = offered;
        this.onChanged = onChanged;
        UpdateTexts(offered);
        SetActive(true);
    }

    public void ForceHide() {
        onChanged = null;
        SetActive(false);
    }

    void OnValueChanged(float value) {
        // Slider values are floats: 2.6 becomes 3.
        var amount = Mathf.RoundToInt(value);
        UpdateTexts(amount);
        onChanged?.Invoke(amount);
    }

    void UpdateTexts(int amount) {
        amountText.text = amount.ToString();
        valueText.SetActive(showSellValue);
        if (showSellValue) {
            // Price times amount, e.g. 1.5 × 3 shows 4.5.
            valueText.text = (EffectsService.GetTraderSellPriceFor(good.name) * amount).ToString("0.#");
        }
    }
}
}
