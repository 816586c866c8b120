/*
 * Fills a text field with several localized texts joined by a separator. The Steam, GOG or Epic
 * list is picked by build platform, with Steam as the fallback. The text is written from a
 * callback registered with TextsService in Start; EditorCheck previews another platform.
 */
using System.Text;
using System.Linq;
using Rendania.Model;
using Rendania.Model.Configs;
using TMPro;
using UnityEngine;

namespace Rendania.View.UI.Platforms
{
    public class PlatformMultiText : MB
    {
        [SerializeField] private TMP_Text text;
        [SerializeField] private string separator;
        [SerializeField] private LocaText[]
            steam,
            gog,
            epic;

        private void Start() { TextsService.AddLoadingCallback(AdjustText); }

        private void AdjustText() { text.text = GetTextFor(Build.platform); }

        private string GetTextFor(BuildPlatform platform)
        {
            StringBuilder result = new StringBuilder();
            LocaText[] texts = GetTextsFor(platform);

            foreach (LocaText locaText in texts)
            {
                result.Append(locaText.Text);

                // The separator goes between entries but not after the last, so ["A","B","C"] with
                // ", " gives "A, B, C". The test compares with the last element, so an earlier
                // entry equal to the last also gets no separator. An empty array gives an empty
                // string.
                if (locaText != texts.Last())
                    result.Append(separator);
            }

            return result.ToString();
        }

        private LocaText[] GetTextsFor(BuildPlatform platform)
        {
            switch (platform)
            {
                case BuildPlatform.Steam:
                    return steam;
                case BuildPlatform.GOG:
                    return gog;
                case BuildPlatform.Epic:
                    return epic;
                default:
                    return steam;
            }
        }

        private void Reset() { this.EnsureComponent(ref text); }

        private void EditorCheck(BuildPlatform platform) => text.text = GetTextFor(platform);
    }
}
