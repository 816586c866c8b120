/*
 * Fills the grade icon, the produced good and one slot per ingredient from a recipe model, then
 * shows itself. The click handler is stored per SetUp and called through the button listener added
 * once in Start.
 */
using System;
using System.Collections.Generic;
using Rendania.Buildings;
using Rendania.Model;
using Rendania.View.HUD;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.Popups.Recipes
{
    /// <summary>
    /// A recipe of a workshop: its grade, the good it produces and the goods (one of each set) it needs.
    /// </summary>
    public class WorkshopRecipePreview : GameMB
    {
        [SerializeField] private Button button;
        [SerializeField] private Image gradeIcon;
        [SerializeField] private GoodSlot productSlot;
        [SerializeField] private List<GoodSlot> ingredientsSlots = new List<GoodSlot>();

        private Action onClick;

        private void Start()
        {
            // The lambda reads the field at click time, so a later SetUp changes what a click
            // does; with no handler the click does nothing.
            button.onClick.AddListener(() => onClick?.Invoke());
        }

        public void SetUp(WorkshopModel workshop, WorkshopRecipeModel recipe, Action onClick)
        {
            this.onClick = onClick;

            gradeIcon.sprite = recipe.grade.icon;
            productSlot.SetUp(recipe.producedGood.ToGood());

            // Every good of every set gets a slot: two sets of 2 and 3 goods fill slots 0 to 4,
            // and HideRest gets 5.
            var index = 0;
            foreach (var set in recipe.requiredGoods)
                foreach (var good in set.goods)
                    GetOrCreate(ingredientsSlots, index++).SetUp(good.ToGood());

            HideRest(ingredientsSlots, index);
            SetActive(true);
        }
    }
}
