/*
 * Sets this element's size to the first- or second-tutorial size when the game is ready; other
 * biomes keep the authored size.
 */
using UnityEngine;

namespace Rendania.Tutorial.Views
{
    public class TutorialUIResizer : GameMB
    {
        [SerializeField] Vector2 tutorial1Size;
        [SerializeField] Vector2 tutorial2Size;

        void Start() { CallWhenGameReady(Adjust); }

        void Adjust()
        {
            if (TutorialService.IsFirstTutorial(Biome))
                RectTransform.sizeDelta = tutorial1Size;

            // If both checks pass, this one runs last, so the second size wins.
            if (TutorialService.IsSecondTutorial(Biome))
                RectTransform.sizeDelta = tutorial2Size;
        }
    }
}
