using System.Collections.Generic;

namespace Rendania.Model.Trade
{
    // The goods one side of a trade can offer, by good name; nothing is offered at first.
    public class TradingOffer
    {
        public readonly Dictionary<string, TradingGood> goods = new Dictionary<string, TradingGood>();

        public TradingOffer(Good[] goods)
        {
            // A repeated good name replaces the earlier entry instead of adding to its amount.
            foreach (var good in goods)
                this.goods[good.name] = new TradingGood(good);
        }
    }
}
