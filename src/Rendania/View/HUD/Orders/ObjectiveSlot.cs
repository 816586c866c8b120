/*
 * Shows one order objective as an icon and an amount counter, and opens the objective tooltip
 * while the pointer is over it. SetUp either takes an objective state, in which case the logic
 * formats the amount for that state, or takes no state, in which case the logic formats its own
 * amount. When selfUpdate is set, Update recomputes the counter every frame; otherwise the counter
 * keeps the text SetUp gave it.
 */
using Rendania.Model.Orders;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Rendania.View.HUD.Orders {

    public class ObjectiveSlot : GameMB, IPointerEnterHandler, IPointerExitHandler {

        [SerializeField] Image icon;
        [SerializeField] TMP_Text counter;
        [SerializeField] bool selfUpdate;

        OrderLogic logic;
        ObjectiveState state;
        /// <summary>
        /// Records whether this slot opened the tooltip, so that OnDisable hides the tooltip only
        /// when this slot actually showed it.
        /// </summary>
        bool showingTooltip;

        public void SetUp(OrderLogic logic, ObjectiveState state) {
            this.logic = logic;
            this.state = state;

            SetUpIcon();
            SetUpCounter();
            SetActive(true);
        }

        public void SetUp(OrderLogic logic) {
            this.logic = logic;

            SetUpIcon();
            SetUpCounter();
            SetActive(true);
        }

        void SetUpIcon() {
            icon.sprite = logic.Icon;
        }

        void SetUpCounter() {
            counter.text = state == null ? logic.GetAmountText() : logic.GetAmountText(state);
            // The counter's parent is hidden when the amount text fails IsNotNone, which leaves an
            // objective with no amount showing only its icon.
            counter.SetParentActive(counter.text.IsNotNone());
        }

        void Update() {
            if (!selfUpdate) {
                return;
            }

            SetUpCounter();
        }

        void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData) {
            ShowTooltip();
        }

        void IPointerExitHandler.OnPointerExit(PointerEventData eventData) {
            HideTooltip();
        }

        public OrderLogic GetLogic() {
            return logic;
        }

        public ObjectiveState GetState() {
            return state;
        }
        
        void ShowTooltip() {
            showingTooltip = true;
            GetTooltip()?.Show(RectTransform, logic);
        }

        void HideTooltip() {
            GetTooltip()?.Hide(RectTransform);
            showingTooltip = false;
        }

        void OnDisable() {
            if (showingTooltip) {
                HideTooltip();
            }
        }

        OrderObjectiveTooltip GetTooltip() {
            return MB.TooltipsService.Get<OrderObjectiveTooltip>();
        }

        void EditorSetUp() {
            EnsureComponent(icon, out icon, "Icon");
            EnsureComponent(counter, out counter, "Counter/Text");
        }

    }

}
