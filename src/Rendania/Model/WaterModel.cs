/*
 * A water type asset that holds display texts, the good it stands for, two icons, a color and an
 * optional extractor panel loop sound.
 */
using Rendania.Model.Sound;
using UnityEngine;

namespace Rendania.Model
{
    [CreateAssetMenu(menuName = "Rendania/Water")]
    public class WaterModel : SO, IPreviewableModel
    {
        public LocaText displayName;
        public LocaText description;
        public GoodModel good;
        public Sprite icon;
        public Sprite roundIcon;
        public Color color;
        [AllowedNull] public SoundRef extractorPaneLoop;

        public Sprite Icon => icon;

        /// <summary>
        /// Builds a TextMeshPro sprite tag from the lower-cased Name. An asset named "Drizzle"
        /// gives &lt;sprite name="drizzle"&gt; followed by a space and the display text.
        /// </summary>
        public string GetNameWithIcon() => $"<sprite name=\"{Name.ToLower()}\"> {displayName.Text}";
    }
}
