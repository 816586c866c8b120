using System;
using Rendania.Model;

namespace Rendania.View.UI.Wiki
{
    /// <summary>
    /// One category of the wiki popup (buildings, races, effects...), shown when its button is picked.
    /// </summary>
    public abstract class WikiCategoryPanel : MB
    {
        public LocaText tooltipText;

        Action<WikiCategoryPanel> onRequested;

        /// <summary>
        /// OnStart runs before the panel is hidden. The panel then stays hidden until Show.
        /// </summary>
        public void SetUp(Action<WikiCategoryPanel> onRequested)
        {
            this.onRequested = onRequested;
            OnStart();
            Hide();
        }

        public void Show()
        {
            SetActive(true);
            OnShow();
        }

        public void Hide() => SetActive(false);

        /// <summary>
        /// Only valid after SetUp, which sets onRequested.
        /// </summary>
        protected void RequestPopup() => onRequested(this);

        protected abstract void OnStart();

        protected abstract void OnShow();
    }
}
