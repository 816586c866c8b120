/*
 * Edits a trade offer in which every good splits its Sum between a storage amount and an offered
 * amount. Storage slots list goods with storageAmount above 0 and offer slots list goods with
 * offeredAmount above 0, so one good can appear in both. A left click opens a slider to pick the
 * offered amount, and a right click moves the whole amount to one side. Each change goes through
 * SetNewOffer and UpdateOffer, which redraws everything and then notifies the owner. Effect slots
 * are drawn from the effects dictionary, and buying one completes a trade through the trade
 * service.
 */
using System;
using System.Collections.Generic;
using Rendania.Model;
using Rendania.Model.Trade;
using Rendania.View.HUD;
using TMPro;
using UnityEngine;

namespace Rendania.Buildings.UI.Trade
{
  public class TradingGoodsPanel : GameMB
  {
    [SerializeField] private List<TradingGoodSlot> offerSlots;
    [SerializeField] private List<TradingGoodSlot> storageSlots;
    [SerializeField] private List<TradingRewardSlot> effectsSlots;
    [SerializeField] private TMP_Text priceText;
    [SerializeField] private SimpleTooltipRemoteTrigger priceTextTrigger;
    [SerializeField] private GoodSlider goodSlider;
    /// <summary>
    /// Chooses between the offer's sell value and its buy value in the price texts, and is also
    /// passed on to the slider.
    /// </summary>
    [SerializeField] private bool showSellValue = true;

    private Action offerChangedCallback;
    public TradingOffer Offer { get; private set; }

    /// <summary>
    /// Keyed by effect name, which is resolved through MB.Settings.GetEffect; the value tells the
    /// slot whether that effect is already sold.
    /// </summary>
    private Dictionary<string, bool> effects;

    private void Start()
    {
      // The trigger gets the method itself, so the full price text is computed from the current
      // offer whenever the tooltip needs it.
      priceTextTrigger.SetUp(GetFullPriceText);
    }

    public void SetUp(
      TradingOffer offer,
      Dictionary<string, bool> effects,
      Action offerChangedCallback)
    {
      this.Offer = offer;
      this.effects = effects;
      this.offerChangedCallback = offerChangedCallback;

      Refresh();
    }

    public void HideSlider()
    {
      goodSlider.ForceHide();
    }

    public void Refresh()
    {
      UpdateStorageSlots();
      UpdateOfferSlots();
      UpdateEffects();
      SetUpPriceText();
    }

    private void UpdateStorageSlots()
    {
      // i counts only the slots filled. With goods A (storage 5), B (storage 0) and C (storage 2),
      // slots 0 and 1 are used, and HideRest handles the slots from index 2 on.
      int i = 0;

      foreach (TradingGood good in Offer.goods.Values)
      {
        if (good.storageAmount > 0)
        {
          GetOrCreate(storageSlots, i++)
            .SetUp(good.ToStored(), OnSlotClicked, OnStorageSlotRightClicked);
        }
      }

      HideRest(storageSlots, i);
    }

    private void UpdateOfferSlots()
    {
      int i = 0;

      foreach (TradingGood good in Offer.goods.Values)
      {
        if (good.offeredAmount > 0)
        {
          GetOrCreate(offerSlots, i++)
            .SetUp(good.ToOffered(), OnSlotClicked, OnOfferSlotRightClicked);
        }
      }

      HideRest(offerSlots, i);
    }

    private void UpdateEffects()
    {
      int i = 0;

      foreach (KeyValuePair<string, bool> effect in effects)
      {
        GetOrCreate(effectsSlots, i++)
          .SetUp(
            effect: MB.Settings.GetEffect(effect.Key),
            isSold: effect.Value,
            clickCallback: OnEffectClicked);
      }

      HideRest(effectsSlots, i);
    }

    private void OnStorageSlotRightClicked(TradingGoodSlot slot)
    {
      // Right-clicking a stored good offers all of it: offeredAmount becomes Sum and storageAmount
      // becomes 0.
      TradingGood good = Offer.goods[slot.GoodName];
      SetNewOffer(good, good.Sum);
    }

    private void OnOfferSlotRightClicked(TradingGoodSlot slot)
    {
      TradingGood good = Offer.goods[slot.GoodName];
      // Right-clicking an offered good returns all of it to storage.
      SetNewOffer(good, 0);
    }

    private void OnEffectClicked(EffectModel effect)
    {
      GameMB.TradeService.CompleteTrade(effect);
      // The trade may change the offer, so the whole panel is redrawn and the owner is notified.
      UpdateOffer();
    }

    private void OnSlotClicked(TradingGoodSlot slot)
    {
      TradingGood tradingGood = Offer.goods[slot.GoodName];

      // The slider opens at the clicked slot, starting from the current offered amount; the value
      // the player picks is applied through SetNewOffer.
      goodSlider.Show(
        slot.GetRectTransform(),
        tradingGood.ToSum(),
        tradingGood.offeredAmount,
        showSellValue,
        amount => SetNewOffer(tradingGood, amount));
    }

    private void SetNewOffer(TradingGood tradingGood, int amount)
    {
      // Keeps storageAmount + offeredAmount equal to Sum: Sum 10 with amount 3 gives storage 7 and
      // offered 3. The amount is expected to lie within 0 to Sum.
      tradingGood.storageAmount = tradingGood.Sum - amount;
      tradingGood.offeredAmount = amount;

      UpdateOffer();
    }

    private void UpdateOffer()
    {
      // The redraw runs before the callback, so the owner reacts to a panel that already shows the
      // new amounts.
      Refresh();
      offerChangedCallback();
    }

    private void SetUpPriceText() => priceText.text = GetSimplifedPriceText();

    /// <summary>
    /// The n2 format prints two decimals with group separators, for example 1,234.50.
    /// </summary>
    private string GetSimplifedPriceText()
    {
      if (showSellValue)
        return $"{GameMB.TradeService.GetValueInCurrency(Offer):n2} {MB.Prefabs.tradeCurrencyAlphaIconText}";

      return
        $"{GameMB.TradeService.GetBuyValueInCurrency(Offer):n2} {MB.Prefabs.tradeCurrencyAlphaIconText}";
    }

    private string GetFullPriceText()
    {
      if (showSellValue)
        return $"{GameMB.TradeService.GetValueInCurrency(Offer):n2}{MB.Prefabs.tradeCurrencyAlphaIconText}";

      // The buy side is shown as the sell value plus the trader's margin: a sell value of 10 and a
      // buy value of 12.5 give "10.00+ 2.50" followed by the currency icon.
      return
        $"{GameMB.TradeService.GetValueInCurrency(Offer):n2}+ {GetTraderMargin():n2}{MB.Prefabs.tradeCurrencyAlphaIconText}";
    }

    private float GetTraderMargin()
    {
      // The margin is the buy value minus the sell value for the same offer.
      return GameMB.TradeService.GetBuyValueInCurrency(Offer) - GameMB.TradeService.GetValueInCurrency(Offer);
    }

    private void EditorSetUp()
    {
      this.EnsureComponent(goodSlider, out goodSlider, "GoodSlider", 2);
      this.EnsureComponent(priceText, out priceText, "PriceText");
      this.EnsureComponent(priceTextTrigger, out priceTextTrigger, "PriceText");
      this.EnsureArray(offerSlots, out offerSlots, "OfferedGoods");
      this.EnsureArray(storageSlots, out storageSlots, "StoredGoods");
      this.EnsureArray(effectsSlots, out effectsSlots);
    }
  }
}
