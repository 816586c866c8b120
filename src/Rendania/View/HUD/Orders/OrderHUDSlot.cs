/*
 * A tracked order's HUD card: the name with an optional countdown, one objective line per order
 * logic, a deliver button and a rewards tooltip. SetUp stores the state and model and redraws at
 * once, and Update repeats the redraw but does nothing until a model is set. The deliver button
 * hands the order to OrdersService. Hovering the trigger shows the rewards list anchored to the
 * deliver button, and showingTooltip lets SetUp and OnDisable close that tooltip so it does not
 * outlive the card.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rendania.Model;
using Rendania.Model.Effects;
using Rendania.Model.Orders;
using Rendania.View.UI;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Rendania.View.HUD.Orders
{
    public class OrderHUDSlot : GameMB, ISlot
    {
        [SerializeField] private RectTransform rect;
        [SerializeField] private TMP_Text nameText;
        [SerializeField] private Button deliverButton;
        [SerializeField] private TooltipTrigger tooltipTrigger;
        [SerializeField] private List<OrderHUDObjectiveSlot> objectiveSlots;
        [SerializeField] private float padding = 10;
        [SerializeField] private float slotsTopPadding = 20;

        private OrderState state;
        private OrderModel model;
        private bool showingTooltip;

        public override RectTransform RectTransform => rect;


        private void Start()
        {
            StartButtons();
            StartTooltipTrigger();
        }

        private void StartButtons()
        {
            deliverButton.AddCallback(Deliver);
        }

        private void StartTooltipTrigger()
        {
            tooltipTrigger.OnPointerEnter.Subscribe(ShowTooltip);
            tooltipTrigger.OnPointerExit.Subscribe(HideTooltip);
        }


        public void SetUp(OrderState state, OrderModel model)
        {
            this.state = state;
            this.model = model;

            Update();
            // Closes a tooltip left open from the order this card showed before it was reused.
            TryHidingTooltip();

            SetActive(true);
        }


        /// <summary>
        /// SetUp calls this directly, and as Unity's Update message it also runs each frame, which
        /// keeps the countdown and the deliver button current. The null check covers the frames
        /// before the first SetUp.
        /// </summary>
        private void Update()
        {
            if (model == null)
            {
                return;
            }

            UpdateObjectives();
            UpdateDeliverButton();
            UpdateName();
        }

        private void UpdateName()
        {
            nameText.text = GetNameText();
        }

        private string GetNameText()
        {
            // Orders that cannot fail show only their name, while the others append the remaining
            // time as minutes and seconds.
            if (!model.canBeFailed)
            {
                return model.displayName.Text;
            }

            return $"{model.displayName} ({RichTextService.GetMinSecTimer(state.timeLeft)})";
        }

        private void UpdateObjectives()
        {
            int index = 0;
            foreach (var logic in model.GetLogics(state))
            {
                // GetOrCreate(index) reads the index before the argument's index++ runs, so slot i
                // gets objectives[i]. The state needs at least as many objectives as there are
                // logics.
                objectiveSlots.GetOrCreate(index).SetUp(logic, state.objectives[index++]);
            }

            // Slots past the count are hidden, then the rest are laid out under the name with
            // slotsTopPadding.
            objectiveSlots.HideRest(index);
            objectiveSlots.RebuildLayout(slotsTopPadding);
        }

        private void UpdateDeliverButton()
        {
            deliverButton.SetActive(OrdersService.CanComplete(state, model));
        }

        private void Deliver()
        {
            OrdersService.CompleteOrder(state, model);
        }


        public override Vector2 GetRectSize()
        {
            if (!ActiveInHierarchy)
            {
                return Vector2.zero;
            }

            return new Vector2(rect.sizeDelta.x, nameText.rectTransform.sizeDelta.y + GetAllObjectivesHeight());
        }

        private float GetAllObjectivesHeight()
        {
            // Only active objective slots count, each with its padding added: two lines of 42 with
            // padding 10 give 104, which is then added to the name's height.
            return objectiveSlots.Where(o => o.ActiveSelf).Sum(obj => obj.GetRectSize().y + padding);
        }


        private void ShowTooltip()
        {
            showingTooltip = true;
            GetTooltip()?.Show(
                rect: deliverButton.GetRectTransform(),
                title: GetText("GameUI_Orders_Rewards"),
                topList: GetRewards(),
                settings: GetTooltipSettings()
            );
        }

        private IEnumerable<EffectModel> GetRewards()
        {
            // The reputation reward is appended after the regular rewards, so the tooltip lists it
            // last.
            return model.rewards.Append(model.reputationReward);
        }

        private void HideTooltip()
        {
            GetTooltip()?.Hide(deliverButton.GetRectTransform());
            showingTooltip = false;
        }


        private EffectsListTooltip GetTooltip()
        {
            return TooltipsService.Get<EffectsListTooltip>();
        }

        private TooltipSettings GetTooltipSettings()
        {
            return GetComponent<TooltipSettingsOverride>()?.settings;
        }

        private void OnDisable()
        {
            if (showingTooltip)
            {
                HideTooltip();
            }
        }

        private void TryHidingTooltip()
        {
            if (showingTooltip)
            {
                HideTooltip();
            }
        }


        private void EditorSetUp()
        {
            this.EnsureComponent(rect, out rect);
            this.EnsureComponent(tooltipTrigger, out tooltipTrigger);
            this.EnsureComponent(nameText, out nameText, "NameText");
            this.EnsureComponent(deliverButton, out deliverButton, "DeliverButton");
            this.EnsureArray(objectiveSlots, out objectiveSlots, "Objectives");
        }
    }
}
