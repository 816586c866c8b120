/*
 * Fills the tooltip with an effect's name, description and icon, colors the frame and sets an
 * optional footnote. It then runs the base show animation at the target. The frame takes the
 * effect's own color unless the caller asks for the shared positive and negative reward colors.
 */
using Rendania.Model;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.HUD
{
    /// <summary>
    /// An effect: its name, description and icon in a frame of its color, with a footnote.
    /// </summary>
    public class EffectTooltip : Tooltip
    {
        [SerializeField] private TMP_Text nameText;
        [SerializeField] private TMP_Text descText;
        [SerializeField] private TMP_Text footnoteText;
        [SerializeField] private Image icon;
        [SerializeField] private Image frame;

        public void Show(RectTransform target, TooltipSettings settings, EffectModel effect,
            bool frameColorByPositive = false, string footnote = null)
        {
            nameText.text = effect.DisplayName;
            descText.text = effect.Description;
            icon.sprite = effect.GetIcon();
            frame.color = GetFrameColor(effect, frameColorByPositive);
            // A footnote from the caller replaces the effect's own; with none given, the effect
            // supplies it.
            SetUpFootnote(footnote ?? effect.GetTooltipFootnote());
            AnimateShow(target, settings);
        }

        private Color GetFrameColor(EffectModel effect, bool frameColorByPositive)
        {
            if (!frameColorByPositive)
                return effect.GetColor();

            return effect.isPositive
                ? MB.Settings.RewardColorCommonPositive
                : MB.Settings.RewardColorCommonNegative;
        }

        private void SetUpFootnote(string footnote)
        {
            // A null or empty footnote turns the text object off, so no blank row shows.
            footnoteText.gameObject.SetActive(!string.IsNullOrEmpty(footnote));
            footnoteText.text = footnote;
        }
    }
}
