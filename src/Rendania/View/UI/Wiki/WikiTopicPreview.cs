using Rendania.Model.Configs;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.UI.Wiki
{
    /// <summary>
    /// A topic in the wiki: its label, its text and its picture.
    /// </summary>
    public class WikiTopicPreview : MB
    {
        [SerializeField] TMP_Text labelText;
        [SerializeField] TMP_Text contentText;
        [SerializeField] Image image;

        /// <summary>
        /// Replaces label, text and picture, so the same preview shows whichever topic is picked.
        /// </summary>
        public void Show(WikiTopic topic)
        {
            labelText.text = topic.label.Text;
            contentText.text = topic.Text;
            image.sprite = topic.image;
        }
    }
}
