using Rendania.Model.Trade;
using Rendania.Services;

namespace Rendania.Tools.Runtime
{
    public class TraderRuntimeTools : Services.Serviceable
    {
        public static string ListTraders()
        {
            string list = "Traders:";

            foreach (var trader in Settings.traders)
            {
                list += $"\n{trader.Name}";
            }

            return list;
        }

        public static void ForceTraderArrival()
            => TradeService.DebugTraderArrival();

        public static void ForceTraderArrival(string name)
            => TradeService.DebugTraderArrival(Settings.GetTrader(name));

        public static void ForceTraderDeparture()
            => TradeService.ForceTraderDeparture();

        public static int GetCityScore()
            => ProgressScoreService.GetScore();
    }
}
