/*
 * Shows a store-specific sprite, chosen once in Start from the build platform; the Steam sprite
 * also covers any platform not listed.
 */
using Rendania.Model.Configs;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.UI.Platforms
{
    public class PlatformImage : MB
    {
        [SerializeField] private Image image;
        [SerializeField] private Sprite steamSprite;
        [SerializeField] private Sprite gogSprite;
        [SerializeField] private Sprite epicSprite;

        /// <summary>
        /// Runs once, so the sprite does not follow later platform changes.
        /// </summary>
        private void Start() { image.sprite = GetSpriteFor(Controller.Build.platform); }

        private Sprite GetSpriteFor(BuildPlatform platform)
        {
            switch (platform)
            {
                case BuildPlatform.Steam:
                    return steamSprite;
                case BuildPlatform.GOG:
                    return gogSprite;
                case BuildPlatform.Epic:
                    return epicSprite;
                default:
                    return steamSprite;
            }
        }

        /// <summary>
        /// Unity calls Reset in the editor when the component is added or reset.
        /// </summary>
        private void Reset() { this.EnsureComponent(ref image); }
    }
}
