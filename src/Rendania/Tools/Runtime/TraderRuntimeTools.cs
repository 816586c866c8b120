/*
 * Console commands that list the traders in the settings, force a trader to arrive (any trader, or
 * one named), force the current trader to leave, and read the progress score.
 */
using Rendania.Model.Trade;
using Rendania.Services;
using QFSW.QC;

namespace Rendania.Tools.Runtime
{
    public class TraderRuntimeTools : Services.Serviceable
    {
        [Command("trader.list", "Lists the names of all traders.")]
        public static string ListTraders()
        {
            string list = "Traders:";

            // Builds a header followed by one trader name per line.
            foreach (var trader in Settings.traders)
            {
                list += $"\n{trader.Name}";
            }

            return list;
        }

        [Command("trader.force-arrival", "Makes a trader arrive now.")]
        public static void ForceTraderArrival()
            => TradeService.DebugTraderArrival();

        [Command("trader.force-arrival", "Makes the trader with the given name arrive now.")]
        public static void ForceTraderArrival(string name)
            => TradeService.DebugTraderArrival(Settings.GetTrader(name));

        [Command("trader.force-departure", "Makes the current trader leave now.")]
        public static void ForceTraderDeparture()
            => TradeService.ForceTraderDeparture();

        [Command("trader.city-score", "Returns the settlement progress score.")]
        public static int GetCityScore()
            => ProgressScoreService.GetScore();
    }
}
