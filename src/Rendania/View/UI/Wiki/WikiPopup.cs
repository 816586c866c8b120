/*
 * Hosts the wiki's category panels and their tab buttons, and switches between them. Once
 * CallWhenMetaControllerReady runs SetUp, there is one button per panel. Every panel also gets
 * OnCategoryRequested as its callback, and the blackboard's wiki request is subscribed. All
 * switches go through OnCategoryRequested: it hides the old panel and unpicks its button, shows
 * the new one and picks its button, then animates the popup in if it is not shown.
 */
using System.Collections.Generic;
using System.Linq;
using UniRx;
using Rendania.View.Popups;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.UI.Wiki
{
    public class WikiPopup : Popup
    {
        [SerializeField] Button closeButton;
        [SerializeField] WikiCategoryPanel[] panels;
        [SerializeField] List<WikiCategoryButton> categoryButtons;

        WikiCategoryPanel current;

        protected override void Start()
        {
            base.Start();

            StartButtons();
            // Button and panel setup waits for the meta controller, while the close button is
            // wired at once.
            CallWhenMetaControllerReady(SetUp);
        }

        void SetUp()
        {
            var index = 0;
            foreach (var panel in panels) {
                // Each button is bound to its panel in the same order as the panels array.
                // HideRest receives that count.
                this.GetOrCreate<WikiCategoryButton>(categoryButtons, index++).SetUp(panel, OnCategoryRequested);
            }

            this.HideRest(categoryButtons, index);

            foreach (var panel in panels) {
                // Panels get the same handler as the buttons, so a panel can ask to switch
                // categories.
                panel.SetUp(OnCategoryRequested);
            }

            PrepareForEvents();
        }

        void PrepareForEvents()
        {
            MB.BlackboardService.WikiPopupRequested
                .Subscribe(_ => OnCategoryRequested(current ?? panels.First()))
                .AddTo(this);
        }

        void OnCategoryRequested(WikiCategoryPanel panel)
        {
            // Requesting the current panel skips the hide and show pair, but can still open the
            // popup below.
            if (panel != current) {
                HideCurrent();

                current = panel;
                ShowCurrent();
            }

            if (!IsShown()) {
                AnimateShow();
            }
        }

        void HideCurrent()
        {
            if (current == null) {
                return;
            }

            current.Hide();
            // Relies on SetUp having made a button for every panel, since First throws when no
            // button matches.
            categoryButtons.First(cb => cb.Panel == current).Unpick();
        }

        void ShowCurrent()
        {
            if (current == null) {
                return;
            }

            current.Show();
            categoryButtons.First(cb => cb.Panel == current).Pick();
        }

        void StartButtons()
        {
            closeButton.AddCallback(Hide);
        }

        protected override GameObject GetMainParent() => content.gameObject;

        protected override void EditorSetUp()
        {
            base.EditorSetUp();

            this.EnsureComponent(closeButton, out closeButton, "Content/HideButton");
            this.EnsureArray(panels, out panels);
            this.EnsureArray(categoryButtons, out categoryButtons);
        }
    }
}
