using Rendania.Model.Configs;
using Rendania.View;
using TMPro;
using UnityEngine;

namespace Rendania.MapObjects.Tooltips
{
    /// <summary>
    /// A field of the map under the cursor (e.g. grass), described by its config.
    /// </summary>
    public class FieldTooltip : WorldTooltip
    {
        [SerializeField] private TMP_Text headerText;
        [SerializeField] private TMP_Text descText;

        private FieldTooltipConfig config;

        public void Show(Field field, FieldTooltipConfig config)
        {
            // Kept because GetShowDelay reads it; null until the first Show, so the delay is that
            // of the field last shown.
            this.config = config;
            headerText.text = config.header.Text;
            descText.text = config.description.Text;
            // Anchored at the field's transform; Hide must be given the same field.
            AnimateShow(field.transform);
        }

        public void Hide(Field field) => Hide(field.transform);

        protected override float GetShowDelay() => config.delay;
    }
}
