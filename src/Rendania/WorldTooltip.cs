/*
 * Places and animates a tooltip over a world Transform. The tooltip projects the target's position
 * into main-canvas space through the overlay camera on every frame. Showing, settings lookup and
 * the scale tween work as in the UI Tooltip. Unlike that class, there is no forced edge mode and
 * no autohide, and losing application focus closes the tooltip.
 */
using DG.Tweening;
using UnityEngine;

namespace Rendania
{
    /// <summary>
    /// A tooltip that shows up over a world gameObject of type transfrom
    /// (different from Tooltip component which is attached to UI graphics only)
    /// </summary>
    public abstract class WorldTooltip : GameMB, ITooltip
    {
        #region Inspector

        [SerializeField] private TooltipSettingsOverride settingsOverride = default;
        [SerializeField] private RectTransform rect = default;

        #endregion

        private Tweener showTween;
        private TooltipSettings settings;
        private Transform target;

        protected virtual void OnShow()
        {
        }

        protected void AnimateShow(Transform target, TooltipSettings settings = null)
        {
            this.target = target;
            this.settings = settings ?? GetOwnSettings();

            UpdatePositon();
            AnimateShow();
            SetActive(true);
        }

        private void AnimateShow()
        {
            if (settings.noAnimation)
            {
                OnShow();
                return;
            }

            transform.localScale = Vector3.zero;
            showTween?.Kill();

            showTween = transform
                .DOScale(1, settings.showSpeed / 1)
                .SetDelay(GetShowDelay())
                .OnStart(OnShow)
                .SetEase(settings.showEasing);
        }

        private void UpdatePositon()
        {
            // The position is projected again on every call, so the tooltip follows a moving
            // target.
            SetUpPosition(ConvertToCanvas(target.position));
        }

        private void SetUpPosition(Vector3 target)
        {
            rect.SetPivot(settings.tooltipPivot);
            // The position is set first and the offset is then added in anchored canvas units.
            // Clamping runs last so that the offset cannot push the rect off screen.
            transform.position = target;
            rect.anchoredPosition += settings.positionOffset;

            rect.ClampToScreen();
        }

        private void LateUpdate()
        {
            // Without a target the tooltip simply stays where it was last placed.
            if (target == null)
                return;

            UpdatePositon();
        }

        private void OnDisable()
        {
            SetActive(false);
        }

        private Vector3 ConvertToCanvas(Vector3 worldPos)
        {
            return RectUtils.WorldToCanvasPos(MB.BlackboardService.OverlayCamera.Value, MB.BlackboardService.MainCanvas.Value, worldPos);
        }

        protected virtual float GetShowDelay()
        {
            // The settings' overrideDelay and showDelay are not consulted here.
            return MB.Settings.tooltipsConfig.defaultDelay;
        }

        private TooltipSettings GetOwnSettings()
        {
            return settingsOverride
                ? settingsOverride.settings
                : MB.Settings.tooltipsConfig.globalSettings;
        }

        public void Hide(Transform target)
        {
            if (this.target != target)
                return;

            ForceHide();
        }

        public void ForceHide()
        {
            // Killing the tween stops a pending or running scale-up, so a delayed show cannot
            // start after the tooltip has been hidden.
            showTween?.Kill();
            showTween = null;

            SetActive(false);
        }

        private void OnApplicationFocus(bool focus)
        {
            // Losing application focus hides the tooltip, and regaining focus does not show it
            // again.
            if (focus || Destroyed)
                return;

            ForceHide();
        }

        #region IEditorSetUp

        protected virtual void EditorSetUp()
        {
            this.EnsureComponent(rect, out rect);
            this.EnsureComponent(settingsOverride, out settingsOverride);
            SetActive(false);
        }

        protected virtual void EditorShow()
        {
            SetActive(true);
        }

        #endregion
    }
}
