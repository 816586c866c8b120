/*
 * Shows the waiting state of the trade window when no trader is present. It shows either the next
 * trader's details, with a travel progress bar, a countdown and a paid button to make it arrive
 * early, or a message saying why no trader can come. The owner calls SetUp with the upcoming
 * visit, its trader and a close callback, and SetUpContent then activates one of the two child
 * views. Update runs each frame through Unity, and also right after setup and after forcing an
 * arrival. Once a visit is set, it refreshes the progress, the button state and the timer.
 */
using Rendania.Model;
using Rendania.Model.State;
using Rendania.Model.Trade;
using Rendania.View.HUD;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.Buildings.UI.Trade
{
    public class EmptyTraderPanel : GameMB
    {
        [SerializeField] private GameObject mainContent = default;
        [SerializeField] private GameObject noTraderContent = default;

        [SerializeField] private Image icon = default;
        [SerializeField] private Slider progressBar = default;

        [SerializeField] private TMPro.TMP_Text nameText = default;
        [SerializeField] private TMPro.TMP_Text descText = default;
        [SerializeField] private TMPro.TMP_Text forcePriceText = default;
        [SerializeField] private TMPro.TMP_Text timeText = default;
        [SerializeField] private TMPro.TMP_Text noTraderText = default;

        [SerializeField] private SimpleTooltipRemoteTrigger forceButtonTooltipTrigger = default;

        [SerializeField] private Button forceButton = default;
        [SerializeField] private Button closeButton = default;

        /// <summary>
        /// Set by SetUp. While it is null, Update returns at once, so the panel can run before any
        /// setup without reading a visit.
        /// </summary>
        private TraderVisitState visit;
        private TraderModel trader;

        private Action hideCallback;

        private void Start()
        {
            StartButtons();
            StartTooltipTrigger();
        }

        void StartButtons()
        {
            // Invoke is taken from the delegate stored in hideCallback at this moment, so SetUp
            // has to have run before Start. A later SetUp does not change which delegate the close
            // button calls.
            closeButton.onClick.AddListener(hideCallback.Invoke);
            forceButton.onClick.AddListener(ForceArrival);
        }

        private void StartTooltipTrigger()
        {
            // The header and body are passed as delegates. The body key is therefore chosen from
            // the button state each time the trigger asks for the text.
            forceButtonTooltipTrigger.SetUp(() => GetText("GameUI_TraderPanel_ForceButton_Tooltip_Header"), () => GetText(GetForceButtonTooltipTextKey()));
        }

        public void SetUp(TraderVisitState visit, TraderModel trader, Action hideCallback)
        {
            this.visit = visit;
            this.trader = trader;
            this.hideCallback = hideCallback;

            SetUpContent();
        }

        private void SetUpContent()
        {
            // A missing trader and blocked trading both lead to the message view. In that case the
            // trader fields and the force price are left as they were.
            if (NoTrader())
            {
                SetNoTraderText();
                SwitchContent(false);
                return;
            }

            SetUpTrader();
            SetUpForceButton();
            SwitchContent(true);

            // Runs the per-frame refresh at once, so the bar, button and timer hold current values
            // right after the views switch instead of waiting for the next frame.
            Update();
        }

        private bool NoTrader()
        {
            return trader == null || TradeService.IsTradingBlocked();
        }

        private void SetUpTrader()
        {
            nameText.text = GetText("GameUI_TraderPanel_TraderHeader", trader.displayName);
            descText.text = trader.description.Text;
            icon.sprite = trader.icon;
        }

        private void SetUpForceButton()
        {
            // The format "0.##" keeps at most two decimals and drops trailing zeros. For example,
            // a price of 12.50 shows as 12.5 and 12 shows as 12.
            forcePriceText.text = TradeService.GetForceArrivalPrice().ToString("0.##");
        }

        private void SetNoTraderText()
        {
            // Blocked trade lists the effects held in the trader locks as the reason. Otherwise
            // the scared-traders message is shown.
            if (EffectsService.IsTradeBlocked())
            {
                ShowTraderBlockedText();
            }
            else
            {
                ShowFearText();
            }
        }

        private void ShowFearText()
        {
            noTraderText.text = GetText("GameUI_TraderPanel_ScaredTraders");
        }

        private void ShowTraderBlockedText()
        {
            noTraderText.text = GetText("GameUI_TraderPanel_BlockedTraders", EffectsService.GetEffectsDisplayList(StateService.Effects.traderLocks));
        }

        private void SwitchContent(bool hasTrader)
        {
            // Exactly one of the two child views is active at a time.
            mainContent.SetActive(hasTrader);
            noTraderContent.SetActive(!hasTrader);
        }

        private void ForceArrival()
        {
            TradeService.ForceArrival();
            // Refreshes at once, so the state left by ForceArrival shows in the button and timer
            // without waiting a frame.
            Update();
        }

        /// <summary>
        /// Unity also calls this every frame while the component is enabled. The null check skips
        /// it until SetUp supplies a visit.
        /// </summary>
        private void Update()
        {
            if (visit == null) return;

            UpdateProgressBar();
            UpdateForceButton();
            UpdateTimeText();
        }

        private void UpdateProgressBar()
        {
            progressBar.value = visit.travelProgress;
        }

        private void UpdateForceButton()
        {
            forceButton.interactable = TradeService.CanForceArrival();
        }

        private void UpdateTimeText()
        {
            float timeLeft = TradeService.GetTimeLeftTo(visit);
            // During the storm season, if the arrival would come before the season changes, a
            // storm text replaces the countdown. For example, 40 seconds left against 90 until the
            // change shows the storm text, while 120 against 90 shows the timer.
            if (CalendarService.Season == Season.Storm && timeLeft < CalendarService.GetTimeTillNextSeasonChange())
            {
                timeText.text = GetText("GameUI_TraderPanel_ForceButton_Tooltip_Desc_Storm");
            }
            else
            {
                timeText.text = RichTextService.GetMinSecTimer(timeLeft);
            }
        }

        /// <summary>
        /// The checks run in order and the first match wins. An interactable button gives the
        /// default text, then comes storm, then being unable to pay or a finished game; anything
        /// else counts as too late.
        /// </summary>
        private string GetForceButtonTooltipTextKey()
        {
            if (forceButton.interactable) return "GameUI_TraderPanel_ForceButton_Tooltip_Desc_Default";
            if (IsStormClose()) return "GameUI_TraderPanel_ForceButton_Tooltip_Desc_Storm";
            if (NotEnoughToPay()) return "GameUI_TraderPanel_ForceButton_Tooltip_Desc_NotEnoughToPay";

            return "GameUI_TraderPanel_ForceButton_Tooltip_Desc_TooLate";
        }

        private bool IsStormClose()
        {
            // True for the whole storm season, or whenever TradeService reports the storm as too
            // close to force an arrival.
            return CalendarService.Season == Season.Storm || TradeService.IsStormTooCloseToForce();
        }

        private bool NotEnoughToPay()
        {
            return !TradeService.CanPayForceArrivalPrice() || ReputationService.IsGameFinished();
        }

        /// <summary>
        /// Fills each reference from its child path under this object, then deactivates the panel.
        /// </summary>
        void EitorSetUp()
        {
            EnsureComponent(mainContent, out mainContent, "MainContent");
            EnsureComponent(noTraderContent, out noTraderContent, "NoTraderContent");

            this.EnsureComponent(icon, out icon, "MainContent/Icon");
            this.EnsureComponent(progressBar, out progressBar, "MainContent/ProgressBar");

            this.EnsureComponent(nameText, out nameText, "MainContent/Name");
            this.EnsureComponent(descText, out descText, "MainContent/Desc");
            this.EnsureComponent(forcePriceText, out forcePriceText, "MainContent/ForceButton/IconParent/BG/Price");
            this.EnsureComponent(timeText, out timeText, "MainContent/ProgressBar/TimeText");

            this.EnsureComponent(noTraderText, out noTraderText, "NoTraderContent/Desc");

            this.EnsureComponent(forceButtonTooltipTrigger, out forceButtonTooltipTrigger, "MainContent/ForceButton");

            this.EnsureComponent(forceButton, out forceButton, "MainContent/ForceButton");
            this.EnsureComponent(closeButton, out closeButton, "Shared/CloseButton");

            SetActive(false);
        }
    }
}
