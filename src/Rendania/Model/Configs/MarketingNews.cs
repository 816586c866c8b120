/*
 * News entry asset with platform-specific header and content, an ordering value, demo visibility
 * flags, and one link per store platform. Every link accessor goes through GetLinkData, which
 * picks the link for the platform of the running build.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;

namespace Rendania.Model.Configs
{
    [CreateAssetMenu(menuName = "Rendania/Marketing News")]
    public class MarketingNews : SO
    {
        [Header("Header")]
        public PlatformLocaText header;

        [Header("Content")]
        public PlatformLocaText content;

        [Space(30)]
        public int  order;
        public bool onlyInDemo;
        public bool hideInDemo;
        public bool hasLink;

        [SerializeField] PlatformLinkData steamUrl;
        [SerializeField] PlatformLinkData gogUrl;
        [SerializeField] PlatformLinkData epicUrl;

        public bool IsWishlistButton() => GetLinkData().isWishlistButton;
        public string GetUrl() => GetLinkData().url;
        public string GetDisplayUrl() => GetLinkData().displayUrl;
        public bool ShouldLocalizeDisplayUrl() => GetLinkData().localizeDisplayUrl;

        PlatformLinkData GetLinkData()
        {
            // GOG and Epic get their own link; every other platform, Clean included, falls back to
            // steamUrl.
            return SO.Controller.Build.platform switch
                   {
                       BuildPlatform.GOG  => gogUrl,
                       BuildPlatform.Epic => epicUrl,
                       _                  => steamUrl
                   };
        }

        /// <summary>
        /// The type is private, so callers reach the link data only through the accessors above.
        /// </summary>
        [Serializable]
        class PlatformLinkData
        {
            public bool isWishlistButton;
            public string url;
            public string displayUrl;
            public bool localizeDisplayUrl;
        }
    }
}
