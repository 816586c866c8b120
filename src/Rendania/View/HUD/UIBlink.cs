/*
 * Plays a single flash on an image: a fade to the target alpha, then a delayed fade back to zero.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.HUD
{
    public class UIBlink : MB
    {
        [SerializeField] float inDuration = .25f;
        [SerializeField] float outDuration = .25f;
        [SerializeField] float targetAlpha = 1f;
        [SerializeField] Ease inEase = Ease.Linear;
        [SerializeField] Ease outEase = Ease.Linear;
        [SerializeField] Image image;


        public void Blink()
        {
            image.SetActive(true);
            image.DOFade(targetAlpha, inDuration).SetEase(inEase);
            // Delaying by the fade-in time makes the fade-out start only after the fade-in ends.
            // Example: 0.25 plus 0.25 gives a 0.5 second blink that ends at alpha 0 with the image
            // still active.
            image.DOFade(0, outDuration).SetEase(outEase).SetDelay(inDuration);
        }

        public void EditorSetUp()
        {
            this.EnsureComponent(ref image);
            image.SetActive(false);
        }

        private void Reset()
        {
            // Fills the image reference when the component is reset in the editor.
            this.EnsureComponent(ref image);
        }
    }
}
