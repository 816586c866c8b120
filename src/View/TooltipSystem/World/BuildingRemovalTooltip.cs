using Rendania.Buildings;
using TMPro;
using UnityEngine;

namespace Rendania.MapObjects.Tooltips
{
    /// <summary>
    /// A building under the cursor in the removal mode.
    /// </summary>
    public class BuildingRemovalTooltip : WorldTooltip
    {
        [SerializeField] private TMP_Text nameText;
        [SerializeField] private TMP_Text descText;

        public void Show(Building building)
        {
            nameText.text = building.DisplayName;
            descText.text = GetText(Texts.UI.BuildingRemovalTexts.RemovalPopupHeaderKey);
            AnimateShow(building.transform);
        }

        public void Hide(Building building) => Hide(building.transform);

        protected override float GetShowDelay() => MB.Settings.tooltipsConfig.buildingRemovalDelay;
    }
}
