/*
 * Fades a highlight image in and out for category buttons and other IHighlight users. Animated
 * calls use DOTween fades of 0.2 seconds, while the Force variants set alpha at once with no
 * tween. The Switch methods choose between the two directions from a flag.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.HUD
{
    public class UIHighlight : MB, IHighlight
    {
        [SerializeField] float targetAlpha = 1f;
        [SerializeField] Ease ease = Ease.Linear;
        [SerializeField] Image image;
        
        public void Highlight()
        {
            // Stops running tweens first, so an unfinished fade-out cannot deactivate the image
            // after this fade-in starts.
            image.DOKill();
            image.SetActive(true);
            image.DOFade(targetAlpha, .2f).SetEase(ease);
        }

        public void Unhighlight()
        {
            // An image that is already inactive needs no fade-out.
            if (!image.gameObject.activeSelf)
                return;

            // Deactivates the image only once the fade reaches zero.
            image.DOFade(0f, 0.2f).OnComplete(() => image.SetActive(false));
        }
        
        public void ForceHighlight()
        {
            image.SetAlpha(1);
            image.SetActive(true);
        }

        public void ForceUnhighlight()
        {
            // Only the alpha changes here; the image stays active.
            image.SetAlpha(0);
        }

        public void SwitchForceHighlight(bool isOn)
        {
            if (isOn)
            {
                ForceHighlight();
            }
            else
            {
                ForceUnhighlight();
            }
        }

        public void SwitchHighlight(bool isOn)
        {
            if (isOn)
            {
                Highlight();
            }
            else
            {
                Unhighlight();
            }
        }
        
        private void EditorShow()
        {
            image.SetActive(true);
            image.SetAlpha(1);
        }

        private void EditorHide()
        {
            image.SetActive(false);
            image.SetAlpha(0);
        }

        public void EditorSetUp()
        {
            this.EnsureComponent(ref image);
            // Leaves the image inactive and transparent in the editor until a highlight is
            // requested.
            EditorHide();
        }

        private void Reset()
        {
            this.EnsureComponent(ref image);
        }
    }
}
