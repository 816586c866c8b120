/*
 * Draws one option in the pick popup and reports a click through the callback it was given. SetUp
 * must resolve the model from pick.model before the text, reward, objective, content, time, sound
 * and background steps, since they all read it, and rewards and objectives come from the option's
 * setIndex. The timed look and failure both depend on model.canBeFailed: only such an order shows
 * the timed background, marker, countdown and sound, and only it can show the failed panel. The
 * slot's index both gates picking through OrdersService and drives the show animation.
 */
using System;
using Rendania.Model;
using Rendania.Model.Orders;
using Rendania.Model.Sound;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.HUD.Orders
{
    public class OrderPickSlot : GameMB
    {
        [Header("Manual Refs")]
        [SerializeField] private SoundRef defaultSound;
        [SerializeField] private SoundRef timedSound;

        [SerializeField] private TMP_Text nameText;
        [SerializeField] private TMP_Text timeLeftText;
        [SerializeField] private TMP_Text buttonText;
        [SerializeField] private GameObject timedBG;
        [SerializeField] private GameObject regularBG;
        [SerializeField] private GameObject etherealMarker;
        [SerializeField] private Button pickButton;
        [SerializeField] private EffectSlot reputationReward;
        [SerializeField] private SlotAnimation slotAnim;
        [SerializeField] private GameObject activeContent;
        [SerializeField] private GameObject failedContent;

        [SerializeField] private System.Collections.Generic.List<EffectSlot> rewards;
        [SerializeField] private System.Collections.Generic.List<ObjectiveSlot> objectives;

        private OrderPickState pick;
        private OrderModel model;
        private int index;
        private Action<OrderPickState> pickCallback;

        private void Start()
        {
            // Start subscribes this once, and the button calls whatever callback the latest SetUp
            // stored.
            pickButton.OnClickAsObservable().Subscribe(_ => Pick()).AddTo(this);
        }

        public void SetUp(OrderPickState pick, int index, Action<OrderPickState> pickCallback)
        {
            this.pick = pick;
            this.index = index;
            this.pickCallback = pickCallback;

            SetAsSeen();
            SetUpModel();
            SetUpTexts();
            SetUpRewards();
            SetUpObjectives();
            SetUpContent();
            SetUpTime();
            SetUpSound();
            SetUpBGs();

            Update();
            Animate(index);
        }

        private void SetAsSeen()
        {
            // A value of zero or less means the option was never seen, so the first SetUp stamps
            // the game time and later ones keep it.
            if (pick.firstSeenTime <= 0)
            {
                pick.firstSeenTime = GameTime;
            }
        }

        private void SetUpModel()
        {
            model = Settings.GetOrder(pick.model);
        }

        private void Animate(int index)
        {
            slotAnim.AnimateShow(index);
        }

        private void SetUpTexts()
        {
            nameText.text = model.displayName.Text;
        }

        private void SetUpRewards()
        {
            SetUpEffects(rewards, model.GetRewards(pick.setIndex));
            reputationReward.SetUp(model.reputationReward);
        }

        private void SetUpObjectives()
        {
            int index = 0;
            // This local index shadows the field, so the stored slot index stays intact while the
            // objective slots are filled in order.
            foreach (var logic in model.GetLogics(pick.setIndex))
            {
                objectives.GetOrCreate(index++).SetUp(logic);
            }

            objectives.HideRest(index);
        }

        private void SetUpContent()
        {
            bool failed = IsFailed();
            activeContent.SetActive(!failed);
            failedContent.SetActive(failed);
            // Picking needs an option that has not failed and OrdersService's approval for this
            // position. For example, a failed timed option is never clickable.
            pickButton.interactable = !failed && OrdersService.CanPickOption(index);
        }

        private void SetUpBGs()
        {
            regularBG.SetActive(!model.canBeFailed);
            timedBG.SetActive(model.canBeFailed);
            etherealMarker.SetActive(model.canBeFailed);
        }

        private void SetUpTime()
        {
            // The countdown shows the model's full time to fail, not a remaining time, and it is
            // hidden for orders that cannot fail.
            timeLeftText.text = RichTextService.GetMinSecTimer(model.timeToFail);
            timeLeftText.SetActive(model.canBeFailed);
        }

        private void SetUpSound()
        {
            // Timed and regular options pass different sounds to the slot animation.
            slotAnim.SetSound(model.canBeFailed ? timedSound : defaultSound);
        }


        /// <summary>
        /// SetUp calls this too, and as Unity's Update message it rechecks failure and pickability
        /// each frame. Changes to pick.failed or to OrdersService's answer therefore show without a
        /// new SetUp.
        /// </summary>
        private void Update()
        {
            SetUpContent();
            UpdateDeliverText();
        }

        private void Pick()
        {
            pickCallback.Invoke(pick);
        }

        private bool IsFailed()
        {
            // A failed flag on an order that cannot fail is ignored.
            return model.canBeFailed && pick.failed;
        }

        private void UpdateDeliverText()
        {
            buttonText.text = GetText("GameUI_Orders_PickButton");
        }


        private void EditorSetUp()
        {
            EnsureComponent(activeContent, out activeContent, "ActiveContent");
            EnsureComponent(failedContent, out failedContent, "FailedContent");
            EnsureComponent(timedBG, out timedBG, "TimedBG");
            EnsureComponent(regularBG, out regularBG, "RegularBG");
            this.EnsureComponent(timeLeftText, out timeLeftText, "ActiveContent/TimeLeft/Text");
            this.EnsureComponent(nameText, out nameText, "ActiveContent/Name");
            this.EnsureComponent(pickButton, out pickButton, "ActiveContent/PickButton");
            this.EnsureComponent(reputationReward, out reputationReward, "ActiveContent/RewardSlot");
            this.EnsureComponent(buttonText, out buttonText, "ActiveContent/PickButton/Text");
            EnsureComponent(etherealMarker, out etherealMarker, "ActiveContent/EtherealMarker");

            this.EnsureArray(rewards, out rewards, "ActiveContent/Rewards");
            this.EnsureArray(objectives, out objectives, "ActiveContent/Objectives");

            SetActive(false);
        }
    }
}
