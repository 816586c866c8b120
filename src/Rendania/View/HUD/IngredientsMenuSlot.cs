/*
 * One ingredient button in the radial menu. It shows the good with the stored amount paired with
 * the good's own amount, dims the icon and drops the forced highlight when the good is disallowed,
 * and shows a priority badge. A click hands the state to the menu's callback, which edits it, and
 * then the slot redraws from that same state object.
 */
using System;
using Rendania.Buildings;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.HUD
{
    public class IngredientsMenuSlot : GameMB
    {
        [SerializeField]
        UIHighlight highlight = default;
        [SerializeField]
        Button button = default;
        [SerializeField]
        RangeGoodSlot slot = default;
        [SerializeField]
        TMP_Text prioCounter = default;

        IngredientState state;
        Action<IngredientState> clickCallback;

        void Start()
        {
            button.AddCallback(OnClick);
        }

        public void SetUp(IngredientState state, Action<IngredientState> clickCallback)
        {
            this.state = state;
            this.clickCallback = clickCallback;
            UpdateState();
        }

        void UpdateState()
        {
            SetUpSlot();
            UpdatePrio();
        }

        void SetUpSlot()
        {
            // reverseTexts is true, so the range text puts the stored amount first and the good's
            // own amount second.
            slot.SetUp(state.good, GetAmount(), true, GetTooltipFootnote);
            slot.SetDimmed(!state.allowed);
            highlight.SwitchForceHighlight(state.allowed);
        }

        int GetAmount()
        {
            // Without a GameController, the good's own amount is used instead of the storage
            // count.
            return GameController == null ? state.good.amount : StorageService.GetStorage().GetAmount(state.good.name);
        }

        void UpdatePrio()
        {
            prioCounter.text = state.priority.ToString();
            // The badge's parent is hidden at priority 0, so only a nonzero priority shows a
            // number.
            prioCounter.SetParentActive(state.priority > 0);
        }

        void OnClick()
        {
            clickCallback(state);
            // The slot redraws after the callback because the callback changes allowed and
            // priority on the shared state.
            UpdateState();
        }

        string GetTooltipFootnote()
        {
            if (TutorialService.IsFirstTutorial(Biome))
            {
                // There is no footnote during the biome's first tutorial.
                return default;
            }

            // The footnote names the current binding of the modifier that switches clicks to
            // priority cycling.
            return GetText("GameUI_BuildingPanel_RecipesPanel_Ingredient_TooltipFootnote", InputService.GetBindingName(InputConfig.InputModifierMore));
        }

        void EditorSetUp()
        {
            this.EnsureComponent(slot, out slot);
            this.EnsureComponent(button, out button);
            this.EnsureComponent(highlight, out highlight, "Highlight");
            this.EnsureComponent(prioCounter, out prioCounter, "Prio/Text");
        }
    }
}
