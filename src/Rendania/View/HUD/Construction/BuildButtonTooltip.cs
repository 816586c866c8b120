/*
 * Show fills the texts and icon from the building model before the show animation starts. The
 * count line appears only when the button is active and the tooltip was not opened from effects;
 * otherwise its object is hidden and nothing is counted.
 */
using System.Linq;
using Rendania.Buildings;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.HUD.Construction
{
    /// <summary>
    /// A blueprint of a building: what it is and, on an active build button, how many of it stand already.
    /// </summary>
    public class BuildButtonTooltip : Tooltip
    {
        [SerializeField] private TMP_Text nameText;
        [SerializeField] private TMP_Text categoryText;
        [SerializeField] private TMP_Text descText;
        [SerializeField] private TMP_Text counterText;
        [SerializeField] private Image icon;

        public void Show(RectTransform target, BuildingModel building, bool isActive, bool fromEffects, TooltipSettings settings = null)
        {
            nameText.text = building.displayName.Text;
            categoryText.text = building.category.displayName.Text;
            descText.text = building.Description;
            icon.sprite = building.icon;
            SetUpCounter(building, isActive && !fromEffects);
            AnimateShow(target, settings);
        }

        private void SetUpCounter(BuildingModel building, bool show)
        {
            counterText.gameObject.SetActive(show);
            // Returns after hiding, so the earlier count text stays in place, unseen.
            if (!show)
                return;

            // Counts the standing buildings whose model is this exact model.
            var amount = BuildingsService.Buildings.Values.Count(b => b.BuildingModel == building);
            counterText.text = GetText(Texts.UI.BuildButtonTooltipTexts.BuildedAmountKey, amount);
        }
    }
}
