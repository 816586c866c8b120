/*
 * Fills the topic slots with active topics in their Order and keeps one picked, showing its topic
 * in the preview. Topic requests from the blackboard bring up the popup and pick the matching
 * slot; on showing, the first slot is picked only when none is yet.
 */
using System.Collections.Generic;
using System.Linq;
using Rendania.Model.Configs;
using UniRx;
using UnityEngine;

namespace Rendania.View.UI.Wiki
{
    /// <summary>
    /// The wiki's topics (how the game works), opened at the topic that a slot or the tutorial asks for.
    /// </summary>
    public class WikiTopicsPanel : WikiCategoryPanel
    {
        [SerializeField] WikiTopicPreview preview;
        [SerializeField] List<WikiTopicSlot> slots;

        WikiTopicSlot current;

        protected override void OnStart()
        {
            // Subscribed in OnStart, which SetUp calls, so requests arrive even while the panel is
            // hidden.
            MB.BlackboardService.WikiTopicRequested
                .Subscribe(ShowTopic)
                .AddTo(this);
        }

        void ShowTopic(WikiTopic topic)
        {
            RequestPopup();
            // The slot is found by its topic, among the slots set up so far.
            Pick(slots.First(s => s.Topic == topic));
        }

        protected override void OnShow()
        {
            SetUpSlots();
            EnsureAnyPick();
        }

        void SetUpSlots()
        {
            var index = 0;
            // Inactive topics are skipped.
            foreach (var topic in MB.Settings.wikiTopics.Where(t => t.IsActive).OrderBy(t => t.Order)) {
                this.GetOrCreate<WikiTopicSlot>(slots, index++).SetUp(topic, Pick);
            }

            this.HideRest(slots, index);
        }

        void EnsureAnyPick()
        {
            // Keeps the pick of an earlier opening.
            if (current == null) {
                Pick(slots.First());
            }
        }

        void Pick(WikiTopicSlot slot)
        {
            // Picking the picked slot again changes nothing.
            if (slot == current) {
                return;
            }

            current?.Unhilight();

            current = slot;
            current.Highlight();

            preview.Show(current.Topic);
        }
    }
}
