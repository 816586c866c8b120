using Rendania.Buildings;
using TMPro;
using UnityEngine;

namespace Rendania.MapObjects.Tooltips
{
    /// <summary>
    /// A placed building under the cursor.
    /// </summary>
    public class BuildingTooltip : WorldTooltip
    {
        [SerializeField] private TMP_Text nameText;
        [SerializeField] private TMP_Text descText;

        public void Show(Building building)
        {
            nameText.text = building.DisplayName;
            descText.text = building.BuildingModel.Description;
            AnimateShow(building.transform);
        }

        public void Hide(Building building) => Hide(building.transform);

        protected override float GetShowDelay() => MB.Settings.tooltipsConfig.buildingDelay;
    }
}
