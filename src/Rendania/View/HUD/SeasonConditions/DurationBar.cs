/*
 * Draws a season's duration bar: the icon and bar color come from Prefabs for the season, and the
 * left and right insets are computed from the slot counts on either side using
 * DurationBarSettings. SetUp stores all inputs before the helpers run, because SetUpRect reads the
 * stored counts and settings.
 */
using UnityEngine;
using UnityEngine.UI;
using Rendania.Model;

namespace Rendania.View.HUD.SeasonConditions
{
    public class DurationBar : GameMB
    {
        [SerializeField] RectTransform rect;
        [SerializeField] Image icon;
        [SerializeField] Image bar;

        private Season season;
        private int previousAmount;
        private int nextAmount;
        private DurationBarSettings settings;

        public void SetUp(Season season, int previousAmount, int nextAmount, DurationBarSettings settings)
        {
            this.season = season;
            this.previousAmount = previousAmount;
            this.nextAmount = nextAmount;
            this.settings = settings;

            SetUpIcon();
            SetUpColor();
            SetUpRect();

            SetActive(true);
        }

        private void SetUpIcon()
        {
            icon.sprite = Prefabs.GetIconFor(season);
        }

        private void SetUpColor()
        {
            bar.color = Prefabs.GetColorFor(season);
        }

        private void SetUpRect()
        {
            // Each inset is the width of that many slots plus the gaps between them plus the
            // offset. With the defaults, 2 slots give 2*60 + 1*15 + 12 = 147 and 1 slot gives 60 +
            // 0 + 12 = 72.
            rect.SetLeft(previousAmount * settings.slotWidth + (previousAmount - 1) * settings.spacing + settings.offset);
            rect.SetRight(nextAmount * settings.slotWidth + (nextAmount - 1) * settings.spacing + settings.offset);
        }

        private void EditorSetUp()
        {
            this.EnsureComponent(rect, out rect);
            this.EnsureComponent(bar, out bar);
            this.EnsureComponent(icon, out icon, parentDepth: 0, gameObjectSuffix: "Icon");
        }
    }

    /// <summary>
    /// Layout numbers in the units that SetLeft and SetRight receive; offset is added to every
    /// inset.
    /// </summary>
    [System.Serializable]
    public class DurationBarSettings
    {
        public int offset = 12;
        public int spacing = 15;
        public int slotWidth = 60;
    }
}
