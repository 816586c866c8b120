/*
 * Stores per-store identifiers, external links and wishlist targets as values set in the asset,
 * and picks a validation link for the running build's platform.
 */
using UnityEngine;

namespace Rendania.Model.Configs {
    [CreateAssetMenu(menuName = "Rendania/Configs/Platforms")]
    public class PlatformsConfig : SO {
        /// <summary>
        /// The Epic and GOG identifier fields have no defaults in code, so their values come from
        /// the asset.
        /// </summary>
        [Header("Epic")]
        public string EpicProductId;
        public string EpicSandboxId;
        public string EpicDeploymentId;
        public string EpicClientId;
        public string EpicClientSecret;

        [Header("GOG")]
        public string GOGClientId;
        public string GOGClientSecret;
        public string GOGDemoClientId;
        public string GOGDemoClientSecret;

        [Header("External Links")]
        public string discordLink = "";
        public string feedbackLink = "";
        public string roadmapLink = "";
        public string helpdeskLink = "";
        public string experimentalLink = "";

        [Header("Wishlists")]
        public string EpicWishlistURL;
        public string GOGWishlistURL;
        /// <summary>
        /// Steam's wishlist entry is an int app id, while Epic and GOG use URL strings.
        /// </summary>
        public int SteamWishlistAppId;

        [Header("External Validation Links")]
        public string steamValidationLink = "";
        public string epicValidationLink = "";
        public string gogValidationLink = "";

        /// <summary>
        /// Reads the platform from Controller.Build on each call. GOG and Epic get their own link,
        /// and every other platform, Steam included, gets the Steam link.
        /// </summary>
        public string GetValidationLink() {
            switch (Controller.Build.platform) {
                case BuildPlatform.GOG:
                    return gogValidationLink;
                case BuildPlatform.Epic:
                    return epicValidationLink;
                default:
                    return steamValidationLink;
            }
        }
    }

}
