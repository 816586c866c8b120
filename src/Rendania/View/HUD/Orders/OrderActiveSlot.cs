/*
 * Displays one active order with its name, rewards, objectives, tracking toggle and a complete
 * button, and marks the order as seen. Show stores the state and model and fills the static parts
 * once. It then calls Update directly, and from then on Unity's per-frame Update rebuilds the
 * objective slots, the button state and the button label. Button clicks and toggle changes are
 * passed on to OrdersService.
 */
using System.Collections.Generic;
using Rendania.Model.Orders;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.HUD.Orders {

    public class OrderActiveSlot : GameMB {

        [SerializeField] TMP_Text nameText;
        [SerializeField] TMP_Text buttonText;
        [SerializeField] Button completeButton;
        [SerializeField] GameObject readyToCompleteContent;
        [SerializeField] Toggle trackToggle;
        [SerializeField] Image bg;
        [SerializeField] EffectSlot reputationReward;

        [SerializeField] List<ParticleSystem> completeButtonEffects;
        [SerializeField] List<EffectSlot> rewards;
        [SerializeField] List<ObjectiveSlot> objectives;

        [Header("Manual Refs")]
        [SerializeField] Sprite regularBG;
        [SerializeField] Sprite timedBG;

        OrderModel model;
        OrderState state;

        void Start() {
            // AddTo ties both subscriptions to this component, so they are disposed together with
            // it.
            completeButton.OnClickAsObservable()
                .Subscribe(_ => Complete())
                .AddTo(this);
            trackToggle.OnValueChangedAsObservable()
                .Subscribe(SwitchTracking)
                .AddTo(this);
        }

        public void Show(OrderState state, OrderModel model) {
            this.model = model;
            this.state = state;
            SetUpTexts();
            SetUpRewards();
            SetAsSeen();
            SetUpToggle();
            SetUpBG();
            // Update is called directly so that the objectives and the button are filled before
            // SetActive shows the slot, instead of one frame later.
            Update();
            SetActive(true);
        }

        void SetUpTexts() {
            nameText.text = model.displayName.Text;
        }

        void SetUpRewards() {
            SetUpEffects(rewards, model.GetRewards(state));
            reputationReward.SetUp(model.reputationReward);
        }
        
        void SetUpObjectives() {
            var index = 0;
            foreach (var logic in model.GetLogics(state)) {
                // GetOrCreate receives index before the increment, and the same value selects the
                // objective state, so logic N is paired with state.objectives[N]. This requires
                // state.objectives to have at least as many entries as GetLogics yields.
                GetOrCreate(objectives, index).SetUp(logic, state.objectives[index++]);
            }

            // Slots left over from an order that had more objectives are hidden. For example, with
            // three slots and two logics, the third slot is hidden.
            HideRest(objectives, index);
        }


        void Update() {
            SetUpObjectives();
            UpdateDeliverButton();
            UpdateDeliverText();
        }

        void UpdateDeliverButton() {
            completeButton.interactable = OrdersService.CanComplete(state, model);
            // The ready-to-complete highlight follows the button, so it is visible exactly when
            // OrdersService.CanComplete returns true.
            readyToCompleteContent.SetActive(completeButton.interactable);
        }

        void Complete() {
            OrdersService.CompleteOrder(state, model);
            ShowCompletedEffect();
        }

        void ShowCompletedEffect() {
            foreach (var effect in completeButtonEffects) {
                effect.Play();
            }
        }

        void SwitchTracking(bool isOn) {
            // Setting trackToggle.isOn in SetUpToggle can raise the value-changed event. This
            // check skips the service call when the toggle value already matches the state.
            if (state.tracked == isOn) {
                return;
            }

            OrdersService.SwitchOrderTracking(state, isOn);
        }

        void SetUpToggle() {
            trackToggle.isOn = state.tracked;
        }

        void SetAsSeen() {
            state.seen = true;
        }

        void UpdateDeliverText() {
            buttonText.text = GetButtonText();
        }

        void SetUpBG() {
            bg.sprite = model.canBeFailed ? timedBG : regularBG;
        }

        string GetButtonText() {
            if (!model.canBeFailed) {
                return GetText("GameUI_Orders_Deliver");
            }

            // An order that can fail shows state.timeLeft as a minutes-and-seconds countdown in
            // place of the deliver label.
            return GetText("GameUI_Orders_TimeLeft", MB.RichTextService.GetMinSecTimer(state.timeLeft));
        }

        void EditorSetUp() {
            EnsureComponent(nameText, out nameText, "Name");
            EnsureComponent(bg, out bg, "BG/Paper BG");
            EnsureComponent(completeButton, out completeButton, "CompleteButton");
            EnsureComponent(reputationReward, out reputationReward, "RewardSlot");
            EnsureComponent(trackToggle, out trackToggle, "TrackToggle");

            EnsureComponent(readyToCompleteContent, out readyToCompleteContent, "ReadyToComplete");
            EnsureComponent(buttonText, out buttonText, "CompleteButton/Text");

            EnsureArray(rewards, out rewards, "Rewards");
            EnsureArray(objectives, out objectives, "Objectives");

            EnsureArray(completeButtonEffects, out completeButtonEffects, "CompleteButton");
            SetActive(false);
        }

    }
}
