/*
 * Scores how balanced a trade is as a float from -1 to 1. It first totals the offered amounts on
 * each side to handle empty offers. It then sums each side's currency value, pricing village goods
 * with GetValueInCurrency and trader goods with GetBuyValueInCurrency, and turns the two totals
 * into a signed ratio. A positive result means the village's side is worth more, a negative one
 * means the trader's side is, and zero means an even or empty trade.
 */
using Rendania.Model.Trade;
using Rendania.Services.Trade;
using System;
using System.Collections.Generic;
using System.Linq;
using Rendania.Model.State;
using UnityEngine;

namespace Rendania.Services.Trade
{
public class TradeCalculator : Serviceable
{
    public TraderVisitState Visit => StateService.Trade.visit;
    
    
    public float GetTradeRatio(TradingOffer villageOffer, TradingOffer traderOffer)
    {
        return GetTradeRatio(villageOffer, traderOffer, SumOffered(villageOffer), SumOffered(traderOffer));
    }

    private float GetTradeRatio(TradingOffer villageOffer, TradingOffer traderOffer, int villageOfferCount, int traderOfferCount)
    {
        // Both sides empty gives 0, only the village empty gives -1, and only the trader empty
        // gives 1, before any values are summed.
        if (villageOfferCount == 0 && traderOfferCount == 0)
            return 0;
        if (villageOfferCount == 0)
            return -1;
        if (traderOfferCount == 0)
            return 1;

        return GetTradeRatio(
            SumValues(villageOffer, true),
            SumValues(traderOffer, false)
        );
    }
    
    private float GetTradeRatio(float villageValue, float traderValue)
    {
        // Nearly equal totals count as an even trade rather than a tiny nonzero score.
        if (villageValue.Approximately(traderValue))
            return 0;

        // Dividing the larger total by the smaller and shifting by 1 gives the sign. Village 30
        // against trader 20 gives 1.5, which becomes 0.5. Village 20 against 30 gives -0.5.
        // Village 10 against 40 gives 4, which becomes -3 and is clamped to -1.
        var ratio = villageValue > traderValue ? villageValue / traderValue : traderValue / villageValue;
        ratio = villageValue > traderValue ? ratio - 1 : - ratio + 1;
        return Mathf.Clamp(ratio, -1, 1);
    }
    
    private float SumValues(TradingOffer offer, bool isVillage)
    {
        return SumGoodsValue(offer.goods.Values, isVillage);
    }
    
    private float SumGoodsValue(IEnumerable<TradingGood> forTrade, bool isVillage)
    {
        if (forTrade.Count() == 0)
            return 0;
        
        return forTrade.Sum(g => GetGoodTradeValue(g, isVillage));
    }

    private float GetGoodTradeValue(TradingGood good, bool isVillage)
    {
        // The two sides are priced through different TradeService methods, chosen by isVillage.
        if (!isVillage)
            return TradeService.GetBuyValueInCurrency(good.goodName, good.offeredAmount);
        return TradeService.GetValueInCurrency(good.goodName, good.offeredAmount);
    }

    private int SumOffered(TradingOffer offer)
    {
        return SumGoods(offer.goods.Values);
    }

    private int SumGoods(IEnumerable<TradingGood> goods)
    {
        if (goods.Count() == 0)
            return 0;
        
        // This is a count of units, used only to detect empty sides, not a value.
        return goods.Sum(g => g.offeredAmount);
    }
    
}
}
