/*
 * Asset listing update announcements. Each has an optional image, a priority flag, a version
 * string, a localized name and description, and a store URL for each platform.
 */
using System;
using UnityEngine;

namespace Rendania.Model.Configs
{
    [CreateAssetMenu(menuName = "Rendania/Standalone Configs/Updates")]
    public class UpdatesContentConfig : SO
    {
        public UpdateContent[] updates;
    }

    [Serializable]
    public class UpdateContent
    {
        [AllowedNull]
        public Sprite image;

        public bool ftuePriority;
        public string version;
        [SerializeField] private string steamUrl;

        [SerializeField] private string gogUrl;
        [SerializeField] private string epicUrl;
        public    LocaText     displayName;
        public    LocaText     description;

        /// <summary>
        /// BuildPlatform.GOG and BuildPlatform.Epic get their own URLs; any other value falls
        /// through to steamUrl.
        /// </summary>
        public string GetUrl(BuildPlatform platform)
        {
            switch (platform)
            {
                case BuildPlatform.GOG:
                    return gogUrl;
                case BuildPlatform.Epic:
                    return epicUrl;
                default:
                    return steamUrl;
            }
        }
    }
}
