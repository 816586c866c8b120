/*
 * Toggles the optional child objects of a tooltip prefab from a combinable flag set. These are the
 * icon, its glow and frames, and a label. When the label appears or disappears, the description's
 * TextSizer padding is adjusted by the label's height so the text makes room for it.
 */
using Rendania.View;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania
{
    /// <summary>
    /// A prefab component that holds references to loose tooltip elements of that type.
    /// Gives ability to dynamically change elements setup to fit desired tooltip.
    /// </summary>
    public class TooltipElements : MB
    {
        public TooltipElement element;

        /// <summary>
        /// Every value is a distinct power of two, so values can be combined. For example, Icon |
        /// Label is 33.
        /// </summary>
        [System.Flags]
        public enum TooltipElement
        {
            None = 0,
            Icon = 1,
            IconColorFrame = 2,
            IconNeutralFrame = 4,
            IconGlow = 8,
            Stacks = 16,
            Label = 32,
        }

        private void RebuildElements()
        {
            FindChild("BG/IconParent").SetActive(HasFlag(TooltipElement.Icon));
            FindChild("BG/IconParent/Glow").SetActive(HasFlag(TooltipElement.IconGlow));
            FindChild("BG/IconParent/BG").SetActive(HasFlag(TooltipElement.IconColorFrame));
            FindChild("BG/IconParent/Frame").SetActive(HasFlag(TooltipElement.IconNeutralFrame));

            RebuildLabel();
        }

        private void RebuildLabel()
        {
            var textSizer = this.GetComponentInChild<TextSizer>("Desc");
            // The label height is read before the label objects are toggled, and it is used for
            // both padding changes below.
            float labelHeight = this.GetComponentInChild<RectTransform>("BG/Label/LabelBG").rect.height;

            // The previous state is captured so padding changes only on a real transition.
            // Repeated rebuilds with the same flags do not keep adding or removing height.
            bool wasActive = FindChild("BG/Label").activeSelf;

            FindChild("BG/Label").SetActive(HasFlag(TooltipElement.Label));
            FindChild("BG/Label/LabelBG").SetActive(HasFlag(TooltipElement.Label));

            // Example: with a label height of 40 and padding (10, 20), showing the label makes the
            // padding (10, 60), and hiding it again restores (10, 20).
            if (!wasActive && HasFlag(TooltipElement.Label))
            {
                //Increase padding to fit the label
                textSizer.padding += new Vector2(0, labelHeight);
                textSizer.Refresh();
            }

            if (wasActive && !HasFlag(TooltipElement.Label))
            {
                //Descrease padding to fit the label
                textSizer.padding -= new Vector2(0, labelHeight);
                textSizer.Refresh();
            }
        }

        private bool HasFlag(TooltipElement flag)
        {
            // This is true if any bit of the given flag is set in element.
            return (element & flag) != 0;
        }
    }
}
