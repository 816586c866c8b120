using System;
using Rendania.Buildings.UI.Trade;
using Rendania.Trade.Controller;
using Rendania.View.HUD;
using Rendania.View.HUD.Orders;
using Rendania.View.HUD.Reputation;
using Rendania.View.HUD.Result;

namespace Rendania.Host
{
    public static partial class Scenes
    {
        /// The Game scene's objects of trade, orders, reputation and the game's end (issue 16).
        static readonly (string path, Type[] components)[] GameTrade =
        {
            O("GameController/hud/ReputationReward", typeof(ReputationRewardButton)),
            O("GameController/hud/GracePeriod", typeof(GracePeriodTimer)),
            O("GameController/hud/Orders", typeof(OrdersHUD)),
            O("GameController/hud/OrdersButton", typeof(OrdersPopupButton)),
            O("GameController/hud/Trader", typeof(TraderIndicatorController)),
            O("Popups/Trader", typeof(TraderPanel)),
            O("Popups/TraderAssault", typeof(TraderAssaultPopup)),
            O("Popups/TraderAssaultResult", typeof(TraderAssaultResultPopup)),
            O("Popups/Orders", typeof(OrdersPopup)),
            O("Popups/OrderPick", typeof(OrderPickPopup)),
            O("Popups/GameResult", typeof(GameResultPopup)),
            O("Popups/GameResult/content/Score", typeof(GameScorePanel)),
        };

        static readonly string[] GameTradeInactive = { "GameController/hud/GracePeriod" };
    }
}
