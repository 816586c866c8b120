/*
 * Fills the name and description from the ore's model and animates the tooltip in at the field,
 * not at the ore itself. The show delay is the resource-deposit delay from the tooltip settings.
 */
using Rendania.View;
using TMPro;
using UnityEngine;

namespace Rendania.MapObjects.Tooltips
{
    /// <summary>
    /// An ore deposit lying on a field of the map.
    /// </summary>
    public class OreTooltip : WorldTooltip
    {
        [SerializeField] private TMP_Text nameText;
        [SerializeField] private TMP_Text descText;

        public void Show(Field field, Ore ore)
        {
            nameText.text = ore.Model.displayName.Text;
            descText.text = ore.Model.Description;
            AnimateShow(field.transform);
        }

        public void Hide(Field field) => Hide(field.transform);

        protected override float GetShowDelay() => MB.Settings.tooltipsConfig.resourceDepositDelay;
    }
}
