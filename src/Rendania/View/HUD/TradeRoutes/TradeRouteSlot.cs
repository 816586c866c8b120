/*
 * Shows one RouteState. townName is treated as a text key when hasStaticName is set and is shown
 * as it stands otherwise. Each frame the bar copies route.progress and the collect button follows
 * CanCollect. A click hands the stored route to TradeRoutesService.Collect.
 */
using Rendania.Model.State;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.HUD.TradeRoutes
{
    // A route on its way to a town: the goods it carries, the payment it brings back, its progress; collected on arrival.
    public class TradeRouteSlot : GameMB
    {
        [SerializeField] private TMP_Text nameText;
        [SerializeField] private GoodSlot goodSlot;
        [SerializeField] private GoodSlot priceSlot;
        [SerializeField] private Slider progressBar;
        [SerializeField] private Button collectButton;

        private RouteState route;

        private void Start()
        {
            collectButton.AddCallback(() => TradeRoutesService.Collect(route));
        }

        public void SetUp(RouteState route)
        {
            this.route = route;
            nameText.text = route.hasStaticName ? GetText(route.townName) : route.townName;
            goodSlot.SetUp(route.good);
            priceSlot.SetUp(route.price);
            Update();
            SetActive(true);
        }

        private void Update()
        {
            // Nothing to show until SetUp has stored a route.
            if (route == null)
                return;

            progressBar.value = route.progress;
            collectButton.interactable = TradeRoutesService.CanCollect(route);
        }
    }
}
