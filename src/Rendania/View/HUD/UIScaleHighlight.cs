using DG.Tweening;
using UnityEngine;

namespace Rendania.View.HUD
{
    /// <summary>
    /// Highlights by tweening the object's uniform scale up by a factor and back to the scale
    /// recorded in Awake.
    /// </summary>
    public class UIScaleHighlight : MB, IHighlight
    {
        [SerializeField] float animTargetScaleFactor = 1.2f;
        [SerializeField] float animDuration = 0.25f;
        [SerializeField] Ease animEase = Ease.OutBack;

        private float initialScale;

        private void Awake()
        {
            // Only the x axis is recorded, and both tweens set every axis to a value derived from
            // it.
            initialScale = transform.localScale.x;
        }

        public void Highlight()
        {
            // Example: an initial scale of 1 with the default factor grows to 1.2 over 0.25
            // seconds.
            transform.DOScale(initialScale * animTargetScaleFactor, animDuration).SetEase(animEase);
        }

        public void Unhighlight()
        {
            transform.DOScale(initialScale, animDuration).SetEase(animEase);
        }
    }
}
