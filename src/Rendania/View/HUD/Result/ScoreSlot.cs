/*
 * One row of the score breakdown, showing a ScoreData's label and points with a tooltip that shows
 * its tooltip text.
 */
using TMPro;
using UnityEngine;

namespace Rendania.View.HUD.Result
{
    public class ScoreSlot : GameMB
    {
        [SerializeField] TMP_Text label;
        [SerializeField] TMP_Text score;
        [SerializeField] SimpleTooltipRemoteTrigger tooltipTrigger;

        private ScoreData data;

        private void Start()
        {
            // The trigger gets a callback rather than a string, so it reads the tooltip from
            // whichever ScoreData the latest SetUp stored.
            tooltipTrigger.SetUp(GetTooltipDesc);
        }

        public void SetUp(ScoreData data)
        {
            this.data = data;
            label.text = data.label;
            score.text = data.points.ToString();
        }

        private string GetTooltipDesc() => data.tooltip;
        
        private void EditorSetUp()
        {
            this.EnsureComponent(label, out label, "Label");
            this.EnsureComponent(score, out score, "Score");
            this.EnsureComponent(tooltipTrigger, out tooltipTrigger, "Label");
        }
    }
}
