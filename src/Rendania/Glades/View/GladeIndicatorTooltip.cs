/*
 * Tooltip for a glade indicator. It fills its view from the glade before the base tooltip animates
 * it in next to the target, and it uses its own show delay from the tooltip settings.
 */
using Rendania.Model;
using Rendania.Model.State;
using UnityEngine;

namespace Rendania.Glades.View
{
    public class GladeIndicatorTooltip : Tooltip
    {
        [SerializeField] private GladeIndicatorTooltipView view;


        public void Show(RectTransform target, GladeState glade)
        {
            // The view is filled first so the animation starts with current content.
            view.SetUp(glade);
            AnimateShow(target);
        }


        /// <summary>
        /// Replaces the base delay with the one configured for glade indicators.
        /// </summary>
        protected override float GetShowDelay()
        {
            return Settings.tooltipsConfig.gladeIndicatorDelay;
        }


        protected override void EditorSetUp()
        {
            base.EditorSetUp();
            this.EnsureComponent(view, out view);
        }
    }
}
