/*
 * Binds one building model to a wiki list slot and reports clicks on it. SetUp stores the building
 * and the click callback, activates the slot, writes the building's display name, and then calls
 * SetUpSlot and SetAsLast. The overrides give the base slot the building's icon and its unlock
 * state and level, which come from MetaConditionsService.
 */
using System;
using Rendania.Buildings;
using UnityEngine;

namespace Rendania.View.UI.Wiki
{
    public class WikiBuildingSlot : WikiSlot
    {
        public BuildingModel Building => building;

        private BuildingModel building;
        private Action<WikiBuildingSlot> callback;

        public void SetUp(BuildingModel building, Action<WikiBuildingSlot> callback)
        {
            this.building = building;
            this.callback = callback;

            SetActive(true);
            SetUpText(building.displayName.Text);
            SetUpSlot();
            SetAsLast();
        }

        protected override Sprite GetIcon() => building.icon;

        protected override bool IsUnlocked() => MetaConditionsService.IsUnlocked(building);

        protected override int GetUnlockLevel() => MetaConditionsService.GetUnlockLevel(building);

        /// <summary>
        /// The slot passes itself to the callback, so the panel can read Building from it. SetUp
        /// must run first, because callback is null until then.
        /// </summary>
        protected override void OnClick() => callback(this);
    }
}
