/*
 * Shows a building tag's icon with a tooltip whose text is read from the tag's model each time the
 * tooltip asks.
 */
using Rendania.View.HUD;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.Buildings.UI
{
    public class SpecializationIcon : GameMB
    {
        [SerializeField] private Image icon;
        [SerializeField] private SimpleTooltipRemoteTrigger trigger;

        private BuildingTagModel model;

        private void Start()
        {
            // Passes the method rather than the text, so the tooltip reads whichever model is
            // current when it is shown.
            trigger.SetUp(GetTooltipDesc);
        }

        public void SetUp(BuildingTagModel model)
        {
            // SetUp can be called again to show another tag, and the tooltip text follows without
            // rewiring.
            this.model = model;
            SetUpIcon();
            SetActive(true);
        }

        private void SetUpIcon()
        {
            icon.sprite = model.icon;
        }

        private string GetTooltipDesc()
        {
            return model.tooltip.Text;
        }

        #region Editor

        private void EditorSetUp()
        {
            this.EnsureComponent(icon, out icon);
            this.EnsureComponent(trigger, out trigger);
        }

        #endregion
    }
}
