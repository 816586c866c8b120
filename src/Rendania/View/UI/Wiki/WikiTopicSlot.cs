/*
 * Shows a topic's label and, on click, hands the slot to the callback given in SetUp; the panel
 * that owns it reads the topic back through Topic.
 */
using System;
using Rendania.Model.Configs;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.UI.Wiki
{
    /// <summary>
    /// A topic in the wiki's list: its label.
    /// </summary>
    public class WikiTopicSlot : MB
    {
        public WikiTopic Topic => topic;

        [SerializeField] Button button;
        [SerializeField] TMP_Text text;
        [SerializeField] GameObject highlight;

        WikiTopic topic;
        Action<WikiTopicSlot> callback;

        void Start()
        {
            // The callback field is read at click time, so the latest SetUp decides who is called.
            button.onClick.AddListener(() => callback(this));
        }

        public void SetUp(WikiTopic topic, Action<WikiTopicSlot> callback)
        {
            this.topic = topic;
            this.callback = callback;

            text.text = topic.label.Text;
            // Slots set up in order are moved last one by one, which keeps them in that order.
            SetAsLast();
        }

        public void Highlight() => highlight.SetActive(true);

        public void Unhilight() => highlight.SetActive(false);
    }
}
