/*
 * Once the controller is ready, swaps an image's sprite on experimental or demo builds and leaves
 * it unchanged on other builds.
 */
using Rendania.WorldMap;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.SaveSupport {
    public class ExperimentalImage : MB {

        [SerializeField] private Image image;
        [SerializeField] private Sprite demoSprite;
        [SerializeField] private Sprite experimentalSprite;

        void Start() {
            CallWhenControllerReady(SetUpImage);
        }

        void SetUpImage() {
            image.sprite = GetSprite();
        }

        private Sprite GetSprite() {
            // Experimental takes precedence when both flags are set. With neither set, the current
            // sprite is returned, so the assignment changes nothing.
            if (Build.isExperimental)
                return experimentalSprite;
            if (Build.isDemo)
                return demoSprite;
            return image.sprite;
        }

    }
}
