using Rendania.Buildings;
using TMPro;
using UnityEngine;

namespace Rendania.MapObjects.Tooltips
{
    /// <summary>
    /// A building under the cursor: its name and a text about it, its description unless told otherwise.
    /// </summary>
    public abstract class BaseBuildingTooltip : WorldTooltip
    {
        [SerializeField] private TMP_Text nameText;
        [SerializeField] private TMP_Text descText;

        public void Show(Building building)
        {
            nameText.text = building.DisplayName;
            // Subclasses may replace this text through GetDescription.
            descText.text = GetDescription(building);
            // Texts are filled before the show starts, so it never shows the last building's.
            AnimateShow(building.transform);
        }

        /// <summary>
        /// Hides by the same transform that Show passed to AnimateShow.
        /// </summary>
        public void Hide(Building building) => Hide(building.transform);

        protected virtual string GetDescription(Building building) => building.BuildingModel.Description;
    }
}
