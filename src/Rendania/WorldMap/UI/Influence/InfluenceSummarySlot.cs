/*
 * One row of the influence summary. It shows a source's label and amount, with a tooltip whose
 * text comes from that source's config entry.
 */
using Rendania.Model;
using Rendania.View.HUD;
using Rendania.WorldMap.Model;
using TMPro;
using UnityEngine;

namespace Rendania.WorldMap.UI.Influence
{
    public class InfluenceSummarySlot : WorldMB
    {
        [SerializeField] private TMP_Text label;
        [SerializeField] private TMP_Text value;
        [SerializeField] private SimpleTooltipRemoteTrigger trigger;


        private InfluenceSource source;
        private int amount;


        /// <summary>
        /// Source labels and tooltips both come from this config.
        /// </summary>
        private InfluencesConfig Config => Settings.influencesConfig;


        private void Start()
        {
            StartTrigger();
        }

        /// <summary>
        /// May be called again on a reused slot; the tooltip picks up the new source because it
        /// reads the field at hover time.
        /// </summary>
        public void SetUp(InfluenceSource source, int amount)
        {
            this.source = source;
            this.amount = amount;

            SetUpTexts();
        }

        private void SetUpTexts()
        {
            label.SetText(Config.GetSourceModel(source).label);
            value.SetText(amount.ToString());
        }

        private void StartTrigger()
        {
            // Registered once in Start with a delegate, so later SetUp calls need no new
            // registration.
            trigger.SetUp(GetTooltipDesc);
        }

        private string GetTooltipDesc()
        {
            return Config.GetSourceModel(source).tooltip.Text;
        }

        private void EditorSetUp()
        {
            this.EnsureComponent(trigger, out trigger);
            this.EnsureComponent(label, out label);
            this.EnsureComponent(value, out value, "Value");
        }
    }
}
