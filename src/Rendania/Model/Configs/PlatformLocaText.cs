/*
 * Picks one of three localized texts by build platform and returns its string.
 */
using System;
using UnityEngine;

namespace Rendania.Model.Configs {
    [Serializable]
    public class PlatformLocaText {
        [SerializeField] LocaText steam;
        [SerializeField] LocaText gog;
        [SerializeField] LocaText epic;

        public string GetTextFor(BuildPlatform platform) {
            switch (platform) {
                case BuildPlatform.Steam:
                    return steam.Text;
                case BuildPlatform.GOG:
                    return gog.Text;
                case BuildPlatform.Epic:
                    return epic.Text;
                // Any platform outside the three cases falls back to the Epic text, whereas
                // PlatformsConfig.GetValidationLink falls back to Steam.
                default:
                    return epic.Text;
            }
        }
    }
}
