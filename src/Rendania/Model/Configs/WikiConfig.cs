/*
 * Defines wiki assets: categories that hold topics, and topics that hold a label, an optional
 * video or image, and text that is either fixed localized content or generated. Both types expose
 * order and active state read-only, with active true by default.
 */
using UnityEngine;
using UnityEngine.Video;

namespace Rendania.Model.Configs
{
    [CreateAssetMenu(menuName = "Rendania/Wiki/Category")]
    public class WikiCategory : SO
    {
        [SerializeField]
        private int                         order;

        public int                          Order    => order;
        [SerializeField]
        private bool active = true;
        public bool IsActive => active;
        public LocaText                     text;
        public WikiTopic[]                  topics;
    }
}

namespace Rendania.Model.Configs
{
    [CreateAssetMenu(menuName = "Rendania/Wiki/Topic")]
    public class WikiTopic : SO, IModel
    {
        [SerializeField]
        private int order;

        public int Order => order;

        [SerializeField]
        private bool active = true;
        public bool IsActive => active;
        [AllowedNull]
        public VideoClip video;
        [AllowedNull]
        public Sprite     image;
        public LocaText   label;
        public bool       hasDynamicText;
        [SerializeField]
        private LocaText content;
        [AllowedNull, SerializeField]
        private DynamicText dynamicText;
        /// <summary>
        /// When hasDynamicText is set, dynamicText must be assigned, since it is called without a
        /// null check; otherwise the localized content is returned.
        /// </summary>
        public string     Text        => hasDynamicText ? dynamicText.GetDynamicText() : content.Text;
    }

}
