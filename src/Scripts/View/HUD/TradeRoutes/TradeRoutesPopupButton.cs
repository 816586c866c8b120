using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.HUD.TradeRoutes
{
    // Opens the trade routes popup, also with its key.
    public class TradeRoutesPopupButton : GameMB
    {
        [SerializeField] private bool playShowAnim = true;
        [SerializeField] private Button button;
        [SerializeField] private SimpleTooltipRemoteTrigger tooltipTrigger;

        private bool isShown;

        private void Start()
        {
            button.AddCallback(ShowPopup);
            tooltipTrigger.SetUp(GetTooltipDesc);
            GameBlackboardService.TradeRoutesPopupClosed.Subscribe(_ => isShown = false).AddTo(this);
            CallWhenGameReady(() => SetUpUpdate(SelfUpdate));
        }

        private void ShowPopup()
        {
            if (isShown)
                return;

            isShown = true;
            GameBlackboardService.TradeRoutesPopupRequested.OnNext(playShowAnim);
        }

        private void SelfUpdate()
        {
            if (InputService.WasTriggered(InputConfig.TradeRoutesPopup))
                ShowPopup();
        }

        private string GetTooltipDesc()
            => GetText("MenuUI_KeyBindings_Action_TradeRoutesPopup") + " (" + InputService.GetBindingName(InputConfig.TradeRoutesPopup) + ")";
    }
}
