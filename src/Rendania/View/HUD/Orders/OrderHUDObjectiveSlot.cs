/*
 * Shows one objective line of a tracked order and reports its height for layout. SetUp rewrites
 * the text only when the logic or the objective state differs from the last one drawn. It copies
 * the state into its own lastState instance, so later changes to the caller's object are still
 * detected.
 */
using Rendania.Model.Orders;
using Rendania.View.UI;
using TMPro;
using UnityEngine;

namespace Rendania.View.HUD.Orders
{
    public class OrderHUDObjectiveSlot : GameMB, ISlot
    {
        [SerializeField] private RectTransform rect;
        [SerializeField] private TMP_Text text;

        [SerializeField] private float padding = 10;

        private OrderLogic lastLogic;

        public override RectTransform RectTransform => rect;


        public void SetUp(OrderLogic logic, ObjectiveState state)
        {
            SetUpText(logic, state);

            SetActive(true);
        }


        private void SetUpText(OrderLogic logic, ObjectiveState state)
        {
            if (logic == lastLogic && state.IsSame(lastState))
            {
                return;
            }

            state.CopyTo(lastState);
            lastLogic = logic;
            text.text = logic.GetObjectiveText(state);
        }


        public override Vector2 GetRectSize()
        {
            if (!ActiveInHierarchy)
            {
                return Vector2.zero;
            }

            // Height is the text's preferred height plus padding, e.g. 32 + 10 = 42, while the
            // width stays the rect's own.
            return new Vector2(rect.sizeDelta.x, text.preferredHeight + padding);
        }


        private void EditorSetUp()
        {
            this.EnsureComponent(rect, out rect);
            this.EnsureComponent(text, out text);
        }

        #region fields

        private ObjectiveState lastState = new();

        #endregion
    }
}
