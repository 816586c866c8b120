/*
 * A radial popup that lays out one slot per ingredient state on a circle, so the player can toggle
 * or reprioritise each one in place. Show stores the array and a close callback, fills or creates
 * a slot for each ingredient and hides the spare slots, then runs the tooltip show animation at
 * the target. Clicks edit the passed IngredientState objects directly, so the caller sees the
 * changes without a return value. Background click, right mouse, the back action and disabling all
 * end in Hide, which runs the callback and deactivates the menu.
 */
using System;
using System.Collections.Generic;
using Rendania.Buildings;
using Rendania.Model;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.HUD
{
    public class IngredientsMenu : Tooltip, IBackable
    {
        [SerializeField]
        Button backgroundButton = default;
        [SerializeField]
        List<IngredientsMenuSlot> slots = default;
        [SerializeField]
        float slotsRadius = 80;

        IngredientState[] ingredients;
        Action hideCallback;


        void Start()
        {
            backgroundButton.AddCallback(Hide);
        }

        public void Show(RectTransform target, IngredientState[] ingredients, Action hideCallback)
        {
            this.ingredients = ingredients;
            this.hideCallback = hideCallback;
            SetUpSlots();
            AnimateShow(target);
        }

        void SetUpSlots()
        {
            int i = 0;
            foreach (var ing in ingredients)
            {
                // i++ passes the current index and then advances, so after the loop i equals the
                // ingredient count and HideRest starts at the first unused slot.
                SetUpSlot(this.GetOrCreate(slots, i), ing, i++);
            }
            this.HideRest(slots, i);
        }

        void SetUpSlot(IngredientsMenuSlot slot, IngredientState ing, int index)
        {
            slot.SetUp(ing, OnIngredientClicked);
            slot.GetRectTransform().anchoredPosition = GetPositionFor(index, ingredients.Length);
        }

        Vector2 GetPositionFor(int index, int maxSlots)
        {
            // Slots are spread evenly over a full turn, starting at the top and going clockwise.
            // With 4 ingredients and radius 80, index 0 sits at (0, 80) and index 1 at (80, 0).
            float angle = index * Mathf.PI * 2f / maxSlots;
            return new Vector2(1.0f * Mathf.Sin(angle), Mathf.Cos(angle)) * slotsRadius;
        }

        void Update()
        {
            if (Input.GetMouseButtonDown(1))
            {
                Hide();
            }
        }

        void OnIngredientClicked(IngredientState state)
        {
            if (InputService.IsTriggering(InputConfig.InputModifierMore))
            {
                // With the modifier held, priority cycles 0, 1, 2, 3 and back to 0 (3 becomes 4,
                // then 4 % 4 = 0), and the ingredient is forced back to allowed.
                state.priority++;
                state.priority %= 4;
                state.allowed = true;
            }
            else
            {
                // A plain click only toggles allowed and leaves priority unchanged.
                state.allowed = !state.allowed;
            }
        }

        void OnEnable()
        {
            BackableService.Register(this);
        }

        void OnDisable()
        {
            BackableService.Unregister(this);
            // Being disabled from outside still fires the close callback.
            Hide();
        }

        void IBackable.Back()
        {
            Hide();
        }

        void Hide()
        {
            hideCallback();
            SetActive(false);
        }

        protected override float GetShowDelay() => Settings.tooltipsConfig.goodsMenuDelay;

        protected override void EditorSetUp()
        {
            base.EditorSetUp();
            this.EnsureArray(slots, out slots);
            this.EnsureComponent(backgroundButton, out backgroundButton, "InputBG");
        }
    }
}
