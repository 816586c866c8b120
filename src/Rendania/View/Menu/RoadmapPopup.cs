/*
 * Popup that lists the roadmap features from a manually assigned config. It shows itself on each
 * RoadmapPopupRequested event and refills the slots before animating in. Both its close and
 * confirm buttons hide it.
 */
using System.Collections.Generic;
using Rendania.Model.Configs;
using Rendania.View.Popups;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.Menu
{
    public class RoadmapPopup : Popup
    {
        [SerializeField] private Button closeButton;
        [SerializeField] private Button confirmButton;
        [SerializeField] private List<RoadmapSlot> featureSlots;

        [Header("Manual Refs")]
        [SerializeField] private RoadmapConfig config;

        protected override void Start()
        {
            base.Start();

            PrepareForEvents();
            StartButtons();
        }

        void StartButtons()
        {
            closeButton.AddCallback(Hide);
            confirmButton.AddCallback(Hide);
        }

        void PrepareForEvents()
        {
            // AddTo ties the subscription to this object, so the subscription ends when the popup
            // is destroyed.
            BlackboardService.RoadmapPopupRequested.Subscribe(_ => Show()).AddTo(this);
        }

        public void Show()
        {
            SetUpSlots();
            AnimateShow();
        }

        void SetUpSlots()
        {
            var i = 0;
            // One slot is filled per feature, in config order. Slots past the feature count go to
            // HideRest; for example, four features pass index 4 on.
            foreach (var feature in config.features)
                this.GetOrCreate(featureSlots, i++).SetUp(feature);

            this.HideRest(featureSlots, i);
        }

        protected override GameObject GetMainParent() => content.gameObject;

        protected override void EditorSetUp()
        {
            base.EditorSetUp();

            this.EnsureComponent(confirmButton, out confirmButton, "Content/Confirm");
            this.EnsureComponent(closeButton, out closeButton, "Content/Close");

            this.EnsureArray(featureSlots, out featureSlots);
        }
    }
}
