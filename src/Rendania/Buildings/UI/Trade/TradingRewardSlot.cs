/*
 * One purchasable effect in the trade panel. It shows the effect with its price in the trade
 * currency, coloured by whether main storage can cover it, and hides the price once the effect is
 * sold. SetUp can be called repeatedly with fresh data, while the click listener is attached once
 * in Start. A click either plays the failed sound or passes the effect to the owner's callback and
 * then re-reads the price and button state.
 */
using System;
using Rendania.Model;
using Rendania.View.HUD;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.Buildings.UI.Trade
{
  public class TradingRewardSlot : GameMB
  {
    [SerializeField] private EffectSlot rewardlot;
    [SerializeField] private Button button;
    [SerializeField] private TMP_Text price;

    private EffectModel effect;
    private bool isSold;
    private Action<EffectModel> clickCallback;

    private void Start()
    {
      StartButton();
    }

    private void StartButton()
    {
      // Registered once in Start; later SetUp calls only swap the effect, flag and callback that
      // OnClick reads.
      button.AddCallback(OnClick);
    }

    public void SetUp(EffectModel effect, bool isSold, Action<EffectModel> clickCallback)
    {
      this.effect = effect;
      this.isSold = isSold;
      this.clickCallback = clickCallback;

      SetUpSlot();
      SetUpPrice();
      SetUpButton();
      SetActive(true);
    }

    private void SetUpSlot()
    {
      rewardlot.SetUp(effect);
    }

    private void OnClick()
    {
      if (!CanAfford()) {
        PlayFailedClickSound();
        return;
      }
      PlayCompletedSound();

      clickCallback(effect);
      // The callback can change storage and offer values, so the price text, its colour and the
      // button are recomputed.
      SetUpPrice();
      SetUpButton();
    }

    private static void PlayCompletedSound()
    {
      MB.SoundsManager.PlaySoundEffect(MB.Sounds.TraderTransactionCompleted);
    }

    private void SetUpButton()
    {
      // A sold effect cannot be bought again, because its button stops accepting clicks.
      button.interactable = !isSold;
    }

    private void SetUpPrice()
    {
      price.text = $"{GetAmberPrice()} {MB.Settings.tradeCurrency.GetTextIcon()}";
      // Green when storage holds at least the rounded price in the trade currency, red otherwise.
      price.color = CanAfford() ? Colors.LightGreen : Colors.LightRed;
      price.SetActive(!isSold);
    }

    private bool CanAfford()
    {
      // Builds a Good of the trade currency for the rounded price, so the affordability check and
      // the displayed price use the same amount.
      return GameMB.StorageService.GetStorage().IsAvailable(
        new Good(MB.Settings.tradeCurrency.Name, GetAmberPrice()));
    }

    private int GetAmberPrice()
    {
      // The currency value of the effect is rounded to a whole amount for both display and payment
      // checks.
      return GameMB.TradeService.GetValueInCurrency(effect).RoundToInt();
    }

    private void EditorSetUp()
    {
      this.EnsureComponent(rewardlot, out rewardlot);
      this.EnsureComponent(button, out button);
      this.EnsureComponent(price, out price, "Price");
    }
  }
}
