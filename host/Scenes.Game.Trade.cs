using System;
using Rendania.Buildings.UI.Trade;
using Rendania.Trade.Controller;
using Rendania.View.HUD;
using Rendania.View.HUD.Orders;
using Rendania.View.HUD.Reputation;
using Rendania.View.HUD.Result;
using Rendania.View.HUD.TradeRoutes;
using Rendania.WorldMap.UI;
using Rendania.WorldMap.UI.Goals;
using UnityEngine;

namespace Rendania.Host
{
    public static partial class Scenes
    {
        /// The Game scene's objects of trade, orders, reputation and the game's end.
        static readonly (string path, Type[] components)[] GameTrade =
        {
            O("GameController/hud/ReputationReward", typeof(ReputationRewardButton)),
            O("GameController/hud/GracePeriod", typeof(GracePeriodTimer)),
            O("GameController/hud/Orders", typeof(OrdersHUD)),
            O("GameController/hud/OrdersButton", typeof(OrdersPopupButton), typeof(OrdersButtonLayout)),
            O("GameController/hud/Trader", typeof(TraderIndicatorController)),
            O("GameController/hud/TradeRoutesButton", typeof(TradeRoutesPopupButton)),
            O("Popups/Trader", typeof(TraderPanel), typeof(TraderPanelLayout)),
            O("Popups/TraderAssault", typeof(TraderAssaultPopup)),
            O("Popups/TraderAssaultResult", typeof(TraderAssaultResultPopup)),
            O("Popups/TradeRoutes", typeof(TradeRoutesPopup)),
            O("Popups/Orders", typeof(OrdersPopup)),
            O("Popups/OrderPick", typeof(OrderPickPopup)),
            O("Popups/ReputationRewards", typeof(ReputationRewardsPopup)),
            O("Popups/Wildcard", typeof(WildcardPopup)),
            O("Popups/Goals", typeof(GoalsPopup)),
            O("Popups/Goals/content/Stats", typeof(GoalsStatsPanel)),
            O("Popups/GameResult", typeof(GameResultPopup), typeof(GameResultLayout)),
            O("Popups/GameResult/content/Score", typeof(GameScorePanel)),
        };

        /// <summary>
        /// The grace period timer and both sides' goods sliders start hidden.
        /// </summary>
        static readonly string[] GameTradeInactive =
        {
            "GameController/hud/GracePeriod",
            "Popups/Trader/content/tradeContent/villagePanel/goodSlider", "Popups/Trader/content/tradeContent/traderPanel/goodSlider",
        };

        /// The HUD's orders button is the animated one (the new order's animation), which also answers the orders' key.
        sealed class OrdersButtonLayout : MonoBehaviour
        {
            /// <summary>
            /// Turns on the button's animation flag.
            /// </summary>
            void EditorSetUp() => SetField(GetComponent<OrdersPopupButton>(), "animate", true);
        }

        /// The result popup's own decision popup (continue playing?) is its own, not the scene's global one: its hiding
        /// leaves the global decision popup registered.
        sealed class GameResultLayout : MonoBehaviour
        {
            /// <summary>
            /// isGlobalInstance is cleared on the decision popup the result popup refers to.
            /// </summary>
            void EditorSetUp() => SetField(Field<Rendania.View.DecisionPopup>(GetComponent<GameResultPopup>(), "decisionPopup"), "isGlobalInstance", false);
        }

        /// The trader panel's parts sit in its two contents: the trade's in the trade content, the cancel button of the
        /// panel without a trader in that panel. The trader's side shows what its goods cost (their buying value).
        sealed class TraderPanelLayout : MonoBehaviour
        {
            /// <summary>
            /// Names of fields on TraderPanel. Each field's object is moved into the trade content
            /// with its local layout kept.
            /// </summary>
            static readonly string[] tradeParts =
            {
                "villagePanel", "traderPanel", "traderBar", "confirmButton", "cancelButton", "assaultButton", "traderIcon",
                "nameText", "dialogueText", "labelText", "timeLeftText",
            };

            void EditorSetUp()
            {
                var panel = GetComponent<TraderPanel>();
                var tradeContent = Field<GameObject>(panel, "tradeContent").transform;
                foreach (var part in tradeParts)
                    Field<Component>(panel, part).transform.SetParent(tradeContent, false);
                // The trader's side has showSellValue off.
                SetField(Field<TradingGoodsPanel>(panel, "traderPanel"), "showSellValue", false);
                // The cancel button used when no trader is present moves into the no-trader panel.
                Field<Component>(panel, "emptyCancelButton").transform.SetParent(Field<Component>(panel, "noTraderPanel").transform, false);
            }
        }
    }
}
