/*
 * Sets a text field to one localized text chosen by build platform, with Steam used for Steam and
 * any platform not listed. AdjustText is registered with TextsService in Start instead of being
 * called directly, and EditorCheck previews another platform's text.
 */
using Rendania.Model;
using Rendania.Model.Configs;
using TMPro;
using UnityEngine;

namespace Rendania.View.UI.Platforms
{
    public class PlatformText : MB
    {
        [SerializeField] private TMP_Text text;
        [SerializeField] private LocaText steam;
        [SerializeField] private LocaText gog;
        [SerializeField] private LocaText epic;

        private void Start() { TextsService.AddLoadingCallback(AdjustText); }

        private void AdjustText() { text.text = GetTextFor(Controller.Build.platform); }

        private string GetTextFor(BuildPlatform platform)
        {
            switch (platform)
            {
                case BuildPlatform.Steam:
                    return steam.Text;
                case BuildPlatform.GOG:
                    return gog.Text;
                case BuildPlatform.Epic:
                    return epic.Text;
                default:
                    return steam.Text;
            }
        }

        private void Reset() { this.EnsureComponent(ref text); }

        private void EditorCheck(BuildPlatform platform) => text.text = GetTextFor(platform);
    }
}
