namespace Rendania.Model.Trade
{
    // One good in a trading offer, split between the part put up for the trade and the part kept.
    public class TradingGood
    {
        public string goodName;
        public int offeredAmount;
        public int storageAmount;

        public int Sum => offeredAmount + storageAmount;

        /// <summary>
        /// Everything starts in storage, so offeredAmount is 0 and Sum equals the good's amount
        /// until some is moved to the offer.
        /// </summary>
        public TradingGood(Good good)
        {
            goodName = good.name;
            storageAmount = good.amount;
        }

        public Good ToOffered() => new Good(goodName, offeredAmount);

        public Good ToStored() => new Good(goodName, storageAmount);

        public Good ToSum() => new Good(goodName, Sum);
    }
}
