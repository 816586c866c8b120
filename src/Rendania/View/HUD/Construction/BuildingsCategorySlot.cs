/*
 * The slot keeps the category and callback from the last SetUp, so one slot can be reused for
 * other categories.
 */
using System;
using Rendania.Model;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.HUD.Construction
{
    /// A category of the build menu: a click opens (or closes) its buildings.
    public class BuildingsCategorySlot : GameMB
    {
        [SerializeField] TMP_Text nameText;
        [SerializeField] Button button;

        public BuildingCategoryModel Category { get; private set; }

        Action<BuildingCategoryModel> onClick;

        void Start()
        {
            // onClick is read at click time, so a later SetUp changes what a click does; SetUp
            // must come before the first click.
            button.AddCallback(() => onClick(Category));
        }

        public void SetUp(BuildingCategoryModel category, Action<BuildingCategoryModel> onClick)
        {
            Category = category;
            this.onClick = onClick;
            nameText.text = category.displayName.Text;
        }
    }
}
