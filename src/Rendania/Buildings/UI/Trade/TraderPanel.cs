/*
 * Runs the trade window for the trader currently in the village. Show builds either the trading
 * view or the waiting view handled by EmptyTraderPanel, then locks the time scale until Hide
 * releases it. The trading view holds the village and trader offers, a balance bar and the
 * trader's details. Changing an offer calls UpdateOffer, which recomputes the bar and enables
 * confirm only for an acceptable trade; confirming completes the trade and rebuilds both offers
 * from the new state. Assaults go through blackboard requests to TraderAssaultPopup and, once
 * confirmed there, to TraderAssaultResultPopup.
 */
using Rendania.Model;
using Rendania.Model.Trade;
using Rendania.Services;
using Rendania.View.HUD;
using Rendania.View.Popups;
using System.Collections.Generic;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

namespace Rendania.Buildings.UI.Trade
{
    public class TraderPanel : Popup
    {
        [Header("Trader Refs")]
        [SerializeField] private TradingGoodsPanel villagePanel = null;
        [SerializeField] private TradingGoodsPanel traderPanel = null;

        [SerializeField] private Button confirmButton = null;
        [SerializeField] private Button cancelButton = null;
        [SerializeField] private Button emptyCancelButton = null;
        [SerializeField] private Button assaultButton = null;

        [SerializeField] private SimpleTooltipRemoteTrigger assaultButtonTooltipTrigger = default;

        [SerializeField] private Image traderIcon = null;

        [SerializeField] private GameObject tradeContent = null;
        [SerializeField] private EmptyTraderPanel noTraderPanel = null;

        [SerializeField] private TradeBar traderBar = null;
        [SerializeField] private TMP_Text nameText = null;
        [SerializeField] private TMP_Text dialogueText = null;
        [SerializeField] private TMP_Text labelText = null;
        [SerializeField] private TMP_Text timeLeftText = null;

        /// <summary>
        /// Set in Start, so it stays null until this panel's Start has run.
        /// </summary>
        public static TraderPanel Instance { get; private set; }

        protected override void Start()
        {
            base.Start();

            Instance = this;

            StartButtons();
            StartTooltipTriggers();
            PrepareForEvents();
        }

        private void StartButtons()
        {
            confirmButton.OnClickAsObservable().Subscribe(_ => Cofirm()).AddTo(this);
            cancelButton.OnClickAsObservable().Subscribe(_ => Cancel()).AddTo(this);
            emptyCancelButton.OnClickAsObservable().Subscribe(_ => Cancel()).AddTo(this);
            assaultButton.OnClickAsObservable().Subscribe(_ => ShowAssaultPopup()).AddTo(this);
        }

        private void StartTooltipTriggers()
        {
            assaultButtonTooltipTrigger.SetUp(GetAssaultTooltipDesc);
        }

        private void PrepareForEvents()
        {
            // Only a true blocked event closes the window. Both hide streams are filtered through
            // WhenActive on the main parent.
            GameMB.GameBlackboardService.OnTraderBlocked.Where(isBlocked => isBlocked).WhenActive(GetMainParent()).Subscribe(_ => Hide()).AddTo(this);
            GameMB.TradeService.OnTraderDepartured.WhenActive(GetMainParent()).Subscribe(_ => Hide()).AddTo(this);
            // Both streams are filtered by IsTraderActive, so purchases and the per-frame timer
            // update act only while the trading view is shown, not the waiting view.
            GameMB.TradeService.OnMerchandiseBought.Where(IsTraderActive).Subscribe(_ => OnMerchandiseBought()).AddTo(this);
            MB.RXService.EveryUpdate().Where(IsTraderActive).Subscribe(_ => UpdateTimeLeft()).AddTo(this);
        }

        public void Show(bool playShowAnim)
        {
            SetUpContent();

            PlayOpenSound();

            AnimateShow(playShowAnim);
            // Locks the time scale for this panel. Hide releases the same lock, so each Show is
            // meant to be paired with a Hide.
            Register();
        }

        private void SetUpContent()
        {
            // With no trader, the waiting panel receives the next visit, its trader and Hide. Its
            // own close button then closes this whole window.
            if (!IsTraderInTheVillage())
            {
                SetUpNoTraderPanel();
                SwitchContent(false);
                return;
            }

            SetUpTrader(GetCurrentTrader());
            SwitchContent(true);
            SetUpPanels();

            // Runs after SetUpPanels, so the bar and confirm button read the new offers.
            UpdateOffer();
        }

        private void OnMerchandiseBought()
        {
            // The existing village offer object is kept and checked by ValidateVillageOffer
            // instead of being rebuilt, then redrawn. Open sliders on both sides are closed, and
            // the bar and button are recomputed against it.
            GameMB.TradeService.ValidateVillageOffer(villagePanel.Offer);
            villagePanel.Refresh();
            villagePanel.HideSlider();
            traderPanel.HideSlider();
            UpdateOffer();
        }

        private void UpdateOffer()
        {
            UpdateBar();
            UpdateButton();
        }

        private void SetUpNoTraderPanel()
        {
            noTraderPanel.SetUp(GameMB.TradeService.GetNextVisit(), GameMB.TradeService.GetNextTrader(), Hide);
        }

        private void SwitchContent(bool isTrader)
        {
            tradeContent.SetActive(isTrader);
            noTraderPanel.SetActive(!isTrader);
        }

        private void SetUpPanels()
        {
            // The village side gets an empty effects dictionary, while the trader side gets the
            // effects of the next visit. Both sides report changes through UpdateOffer.
            villagePanel.SetUp(CreateVillageOffer(), new Dictionary<string, bool>(), UpdateOffer);
            traderPanel.SetUp(CreateTraderOffer(), GameMB.TradeService.GetNextVisit().effects, UpdateOffer);
        }

        private TradingOffer CreateVillageOffer()
        {
            return new TradingOffer(GameMB.TradeService.GetVillageOffer().ToArray());
        }

        private TradingOffer CreateTraderOffer()
        {
            // The trader side is built from the goods of the visit stored in the trade state.
            return new TradingOffer(GameMB.StateService.Trade.visit.goods);
        }

        private void Register()
        {
            GameMB.TimeScaleService.Lock(this, () => PlayFailedClickSound(), false);
        }

        public void Cancel()
        {
            PlayCancelSound();
            Hide();
        }

        private void Cofirm()
        {
            // Confirm is only clickable when the bar accepts the trade, through UpdateButton. With
            // assertions on, reaching this point with a trade that is not accepted fails the
            // assertion.
            if (DebugModes.Assertions) Assert.IsTrue(traderBar.IsAccepted());

            FinalizeTrade();

            PlayConfirmSound();

            // Both offers are rebuilt from the state after the trade, so each side reflects the
            // goods left after the exchange.
            SetUpPanels();
            UpdateOffer();
        }

        private void FinalizeTrade()
        {
            GameMB.TradeService.CompleteTrade(villagePanel.Offer, traderPanel.Offer);
        }

        public override void Hide()
        {
            // Release comes before base.Hide and matches the lock taken in Register.
            GameMB.TimeScaleService.Release(this, false);

            base.Hide();
        }

        private void ShowAssaultPopup()
        {
            // Passes Assault as the callback. TraderAssaultPopup calls it only when the player
            // confirms.
            GameMB.GameBlackboardService.TraderAssaultPopupRequested.OnNext(new TraderAssaultRequest(GameMB.TradeService.GetCurrentTrader(), Assault));
        }

        private void Assault()
        {
            // The assault runs and its result is posted before this window hides.
            ShowAssaultResultPopup(GameMB.TradeService.AssaultTrader());
            Hide();
        }

        private void ShowAssaultResultPopup(TraderAssaultResult result)
        {
            GameMB.GameBlackboardService.TraderAssaultResultPopupRequested.OnNext(result);
        }

        private string GetAssaultTooltipDesc()
        {
            // A trader that can be assaulted gets a generic tooltip. Otherwise the trader's own
            // locked tooltip text is shown.
            if (GameMB.TradeService.GetCurrentTrader().canAssault) return GetText("GameUI_TraderPanel_AssaultButton_Tooltip");

            return GameMB.TradeService.GetCurrentTrader().assaultLockedTooltipText.Text;
        }

        private void UpdateBar()
        {
            traderBar.UpdateValue(villagePanel.Offer, traderPanel.Offer);
        }

        private void UpdateButton()
        {
            confirmButton.interactable = traderBar.IsAccepted();
        }

        private void SetUpTrader(TraderModel trader)
        {
            SetUpAvatar(trader);
            SetUpTexts(trader);
            SetUpAssaultButton(trader);
        }

        private void SetUpAvatar(TraderModel trader)
        {
            traderIcon.sprite = trader.icon;
        }

        private void SetUpTexts(TraderModel trader)
        {
            nameText.SetText(trader.displayName);
            dialogueText.SetText(trader.dialogue);
            labelText.SetText(trader.label.displayName);
        }

        private void SetUpAssaultButton(TraderModel trader)
        {
            assaultButton.interactable = trader.canAssault;
            // Setting a null material falls back to the Image's default. A locked button is drawn
            // with the greyscale UI material.
            assaultButton.image.material = assaultButton.interactable ? null : MB.Prefabs.UIGreyscaleMaterial;
        }

        private void PlayOpenSound()
        {
            MB.SoundsManager.PlaySoundEffect(MB.Sounds.TraderPanelOpened);

            // The general open sound always plays. The trader's own sound plays only when a trader
            // is present and is picked with GetNext; if the trader has no such collection, null is
            // passed.
            if (IsTraderInTheVillage()) MB.SoundsManager.PlaySoundEffect(GetCurrentTrader().panelOpenedSound?.GetNext());
        }

        private void PlayConfirmSound()
        {
            MB.SoundsManager.PlaySoundEffect(MB.Sounds.TraderTransactionCompleted);
            // No presence check is made here, because confirm lives in the trading view, which is
            // only shown while a trader is in the village.
            MB.SoundsManager.PlaySoundEffect(GetCurrentTrader().transactionSound?.GetNext());
        }

        private void PlayCancelSound()
        {
            MB.SoundsManager.PlaySoundEffect(MB.Sounds.TraderTransactionCanceled);

            if (IsTraderInTheVillage()) MB.SoundsManager.PlaySoundEffect(GetCurrentTrader().panelClosedSound?.GetNext());
        }

        private bool IsTraderActive()
        {
            // True only when the trading view and all its parents are active. A hidden window, or
            // one showing the waiting view, skips the per-frame and purchase updates.
            return tradeContent.gameObject.activeInHierarchy;
        }

        private void UpdateTimeLeft()
        {
            timeLeftText.text = RichTextService.GetMinSecTimer(TradeService.GetStayingTimeLeft());
        }

        private TraderModel GetCurrentTrader()
        {
            return GameMB.TradeService.GetCurrentTrader();
        }

        private bool IsTraderInTheVillage()
        {
            return GameMB.TradeService.IsTraderInTheVillage();
        }

        protected override GameObject GetMainParent()
        {
            return content.gameObject;
        }

        protected override void EditorSetUp()
        {
            base.EditorSetUp();

            // References are resolved from paths under Content. The assault button and its tooltip
            // trigger are taken from the same object.
            this.EnsureComponent(content, out content, "Content");

            EnsureComponent(tradeContent, out tradeContent, "Content/TradeContent");
            this.EnsureComponent(noTraderPanel, out noTraderPanel, "Content/NoTraderContent");

            this.EnsureComponent(villagePanel, out villagePanel, "Content/TradeContent/VillagePanel");
            this.EnsureComponent(traderPanel, out traderPanel, "Content/TradeContent/TraderPanel");
            this.EnsureComponent(traderBar, out traderBar, "Content/TradeContent/TradeBar");

            this.EnsureComponent(confirmButton, out confirmButton, "Content/TradeContent/ConfirmButton");
            this.EnsureComponent(cancelButton, out cancelButton, "Content/TradeContent/CancelButton");
            this.EnsureComponent(traderIcon, out traderIcon, "Content/TradeContent/TraderIcon/Mask/Icon");
            this.EnsureComponent(emptyCancelButton, out emptyCancelButton, "Content/NoTraderContent/CancelButton");

            this.EnsureComponent(assaultButton, out assaultButton, "Content/TradeContent/AssaultButton");
            this.EnsureComponent(assaultButtonTooltipTrigger , out assaultButtonTooltipTrigger, "Content/TradeContent/AssaultButton");

            this.EnsureComponent(nameText, out nameText, "Content/TradeContent/Merchant/Name");
            this.EnsureComponent(dialogueText, out dialogueText, "Content/TradeContent/Merchant/Dialogue");
            this.EnsureComponent(labelText, out labelText, "Content/TradeContent/Merchant/Label");

            this.EnsureComponent(timeLeftText, out timeLeftText, "Content/TradeContent/TimeLeft");
        }
    }
}
