/*
 * HUD button that asks for the recipes popup through the game blackboard, from a click or, when
 * playShowAnim is set, from the RecipesPopup input action. isShown blocks repeat requests until
 * the blackboard reports the popup closed. Setup waits until the game is ready, then in the first
 * tutorial of the biome hides the button and skips registering the per-frame update.
 */
using Rendania.View.HUD;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.Popups.Recipes
{
    public class RecipesPopupButton : GameMB
    {
        [SerializeField] private bool playShowAnim = true;
        [SerializeField] private Button button;
        [SerializeField] private SimpleTooltipRemoteTrigger tooltipTrigger;
        private bool isShown;

        private void Start()
        {
            StartButton();
            StartTooltip();
            PrepareForEvents();
            CallWhenGameReady(SetUp);
        }

        private void SetUp()
        {
            if (MB.TutorialService.IsFirstTutorial(Biome))
            {
                SetActive(false);
                return;
            }

            SetUpUpdate(SelfUpdate, true);
        }

        private void PrepareForEvents()
        {
            GameBlackboardService.RecipesPopupClosed.Subscribe(u => { isShown = false; }).AddTo(this);
        }

        private void StartButton()
        {
            button.onClick.AddListener(ShowPopup);
        }

        private void StartTooltip()
        {
            tooltipTrigger.SetUp(GetTooltipDesc);
        }

        private void ShowPopup()
        {
            if (isShown)
            {
                return;
            }

            isShown = true;
            GameBlackboardService.RecipesPopupRequested.OnNext(new RecipesPopupRequest(playShowAnim));
        }

        private void SelfUpdate()
        {
            // The input action is polled only when playShowAnim is set; otherwise the button
            // reacts to clicks alone.
            if (playShowAnim)
            {
                if (MB.InputService.WasTriggered(MB.InputConfig.RecipesPopup))
                {
                    ShowPopup();
                }
            }
        }

        private string GetTooltipDesc()
        {
            // Localized action name followed by the bound key in brackets, e.g. "Recipes (R)".
            return GetText("MenuUI_KeyBindings_Action_RecipesPopup") + " (" +
                   MB.InputService.GetBindingName(MB.InputConfig.RecipesPopup) + ")";
        }

        private void EditorSetUp()
        {
            this.EnsureComponent(button, out button);
            this.EnsureComponent(tooltipTrigger, out tooltipTrigger);
        }
    }
}
