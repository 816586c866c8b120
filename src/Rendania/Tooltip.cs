/*
 * Positions and animates a UI tooltip next to a target RectTransform. A subclass calls AnimateShow
 * with its target. That call picks the settings (the ones passed in, else this component's
 * override, else the global config), places the rect, starts a DOTween scale-up and activates the
 * object. LateUpdate places the tooltip again on every frame while a target is set. With autoHide
 * on, it also closes the tooltip once the target is gone or inactive. Hiding runs OnHide and
 * deactivates the object, and Hide(target) does this only for the current target.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania
{
    /// <summary>
    /// A HUD tooltip that appears on mouse hover over some UI element (inherits from ITooltip).
    /// </summary>
    public abstract class Tooltip : GameMB, ITooltip
    {
        #region Inspector

        [SerializeField] private TooltipSettingsOverride settingsOverride = default;
        [SerializeField] private RectTransform rect = default;
        [SerializeField] private bool autoHide = default;

        #endregion

        /// <summary>
        /// This four-slot corner buffer is handed to AllignTo on every placement. It is kept as a
        /// field so the same array is reused each time.
        /// </summary>
        private Vector3[] cornersCache = new Vector3[4];
        private Tweener showTween;
        private TooltipSettings settings;

        protected RectTransform target;

        #region Virtuals

        protected virtual void OnShow()
        {
        }

        protected virtual void OnHide()
        {
        }

        #endregion

        protected void AnimateShow(RectTransform target, TooltipSettings settings = null)
        {
            this.target = target;
            // The settings must be resolved first, because SetUpPosition and AnimateShow both read
            // them.
            this.settings = settings ?? GetOwnSettings();

            SetUpPosition();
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

            // The scale starts at zero so the tween grows the tooltip to full size. Any earlier
            // show tween is killed first, so two tweens cannot drive the scale at once.
            transform.localScale = Vector3.zero;
            showTween?.Kill();

            // The tween's duration is showSpeed seconds. OnShow fires when the tween starts, which
            // is after the show delay and not when AnimateShow is called.
            showTween = transform
                .DOScale(1, settings.showSpeed / 1)
                .SetDelay(GetShowDelay())
                .OnStart(OnShow)
                .SetEase(settings.showEasing);
        }

        protected void SetUpPosition()
        {
            // Forced mode ignores the pivot and alignment settings and places the tooltip by mouse
            // quadrant instead.
            if (settings.forceAwayFromEdge)
                SetForcedPosition(target);
            else
            {
                rect.SetPivot(settings.tooltipPivot);
                rect.AllignTo(target, settings.targetAllign, settings.positionOffset, cornersCache);
                rect.ClampToScreen();
            }
        }

        private void OnDisable() => ForceHide();

        protected void LateUpdate()
        {
            if (target != null)
                SetUpPosition();

            CheckForAutohide();
        }

        public void Hide(RectTransform target)
        {
            // Requests from any element other than the current target are ignored, so a late hide
            // from a previous element cannot close a tooltip now shown for another one.
            if (this.target != target)
                return;

            ForceHide();
        }

        public void ForceHide()
        {
            OnHide();
            SetActive(false);
        }

        private void CheckForAutohide()
        {
            if (!autoHide)
                return;

            // The tooltip stays open only while its target exists and is active in the hierarchy.
            if (target != null && target.gameObject.activeInHierarchy)
                return;

            ForceHide();
        }

        protected virtual float GetShowDelay()
        {
            // When the settings override the delay, their own showDelay is used. Otherwise the
            // configured default delay applies.
            return settings.overrideDelay
                ? settings.showDelay
                : MB.Settings.tooltipsConfig.defaultDelay;
        }

        private TooltipSettings GetOwnSettings()
        {
            if (settingsOverride)
                return settingsOverride.settings;

            return MB.Settings.tooltipsConfig.globalSettings;
        }

        private void SetForcedPosition(RectTransform target)
        {
            SetUnclippedPosition(GetNormalizedMousePos(), target.position);
        }

        private void SetUnclippedPosition(Vector2Int normalizedMousePos, Vector3 target)
        {
            transform.position = target;

            // Example: with the mouse in the top-right quadrant the normalized position is (1,1).
            // The anchors become (0,0), the pivot becomes (1,1) and the offset is subtracted, so
            // the tooltip extends down and to the left of the target, away from the nearest edges.
            rect.anchorMin = new Vector2(1 - normalizedMousePos.x, 1 - normalizedMousePos.y);
            rect.anchorMax = rect.anchorMin;
            rect.pivot = normalizedMousePos;

            transform.position = new Vector3(target.x, target.y, transform.position.z);

            rect.anchoredPosition += new Vector2(
                normalizedMousePos.x == 0 ? settings.positionOffset.x : -settings.positionOffset.x,
                normalizedMousePos.y == 0 ? settings.positionOffset.y : -settings.positionOffset.y);
        }

        private Vector2Int GetNormalizedMousePos()
        {
            // The screen midpoint uses integer division. On a screen 1920 wide, a mouse x of 960
            // gives 0 and 961 gives 1.
            return new Vector2Int(Input.mousePosition.x > Screen.width / 2 ? 1 : 0,
                                  Input.mousePosition.y > Screen.height / 2 ? 1 : 0);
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
