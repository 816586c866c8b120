/*
 * Sends a show request through the blackboard on click or when the bound input triggers. It
 * refuses further requests until the popup reports it has closed, so a repeated key press does not
 * re-request an open popup. The tooltip text is built on each hover from the action name and its
 * current key binding.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.HUD.TradeRoutes
{
    // Opens the trade routes popup, also with its key; there once the trade routes are unlocked in the meta progress.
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
            CallWhenGameReady(SetUp);
        }

        private void SetUp()
        {
            // Visibility follows MetaPerksService at the moment the game becomes ready and is not
            // rechecked here.
            SetActive(MetaPerksService.AreTradeRoutesEnabled());
            SetUpUpdate(SelfUpdate, true);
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
