/*
 * A wiki category tab. SetUp binds it to a panel and a callback and labels it with the panel's
 * tooltip text, and a click hands that panel to the callback. Pick and Unpick only toggle the
 * highlight object, so the caller decides which tab counts as selected.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Rendania.View.UI.Wiki
{
    public class WikiCategoryButton : MB
    {
        public WikiCategoryPanel Panel => panel;

        [SerializeField] Button button;
        [SerializeField] TMP_Text text;
        [SerializeField] GameObject highlight;

        WikiCategoryPanel panel;
        Action<WikiCategoryPanel> callback;

        public void Start()
        {
            // The listener is added once in Start, but it calls through the callback field. SetUp
            // must therefore have run before the first click.
            button.AddCallback(OnClick);
        }

        public void SetUp(WikiCategoryPanel panel, Action<WikiCategoryPanel> callback)
        {
            this.panel = panel;
            this.callback = callback;

            SetUpText();
        }

        void SetUpText()
        {
            // Reads through Panel, which is null until SetUp assigns it.
            text.text = Panel.tooltipText.Text;
        }

        public void Pick() => highlight.SetActive(true);

        public void Unpick() => highlight.SetActive(false);

        void OnClick() => callback(panel);

        string GetTooltipDesc() => panel.tooltipText.Text;

        void EditorSetUp()
        {
            this.EnsureComponent(button, out button);
            this.EnsureComponent(highlight, out highlight, "Glow");
            this.EnsureComponent(text, out text, "Text");
            // The highlight starts off, so no tab looks picked until Pick is called.
            highlight.SetActive(false);
        }
    }
}
