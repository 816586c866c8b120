/*
 * Opens a store-specific URL when the button is clicked, choosing one of three serialized URLs by
 * build platform, with the Steam URL for any platform not listed. EditorCheck opens the URL for a
 * given platform without changing the build setting.
 */
using Rendania.Model.Configs;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.UI.Platforms
{
    public class PlatformLink : MB
    {
        [SerializeField] private Button button;
        [TextArea(1, 10)]
        [SerializeField] private string steamUrl;
        [TextArea(1, 10)]
        [SerializeField] private string gogUrl;
        [TextArea(1, 10)]
        [SerializeField] private string epicUrl;

        private void Start() { button.onClick.AddListener(OpenUrl); }

        /// <summary>
        /// The platform is read on every click, not cached in Start.
        /// </summary>
        private void OpenUrl() { Application.OpenURL(GetUrlFor(Controller.Build.platform)); }

        private string GetUrlFor(BuildPlatform platform)
        {
            switch (platform)
            {
                case BuildPlatform.Steam:
                    return steamUrl;
                case BuildPlatform.GOG:
                    return gogUrl;
                case BuildPlatform.Epic:
                    return epicUrl;
                default:
                    return steamUrl;
            }
        }

        private void Reset() { this.EnsureComponent(ref button); }

        private void EditorCheck(BuildPlatform platform) => Application.OpenURL(GetUrlFor(platform));
    }
}
