/*
 * Shows an on-screen marker for one glade exploration. The marker tracks the glade's middle field,
 * and a bar drains as the exploration's hiding progress grows. Show must run before the marker is
 * used, because every handler reads the stored exploration. Left click moves the camera to the
 * glade, and right click passes the exploration back through the callback given to Show. Hovering
 * shows a glade tooltip, and the tooltip is hidden again on pointer exit or when the component is
 * disabled.
 */
using System;
using System.Linq;
using Rendania.Model;
using Rendania.Model.State;
using Rendania.View;
using Rendania.View.Cameras;
using Rendania.View.UI;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Rendania.Glades.View
{
    public class GladeIndicator : GameMB
    {
        [SerializeField] private MultiButton button;
        [SerializeField] private Image progressBar;
        [SerializeField] private WorldIndicator indicator;


        /// <summary>
        /// Set by Show; Update and every input handler dereference it through Glade.
        /// </summary>
        private GladeExplorationState exploration;
        private Action<GladeExplorationState> onClosed;
        /// <summary>
        /// Tracks whether a tooltip show was requested, so OnDisable only hides a tooltip this
        /// indicator opened.
        /// </summary>
        private bool isShowingTooltip;


        private GladeState Glade => exploration.glade;


        private void Start()
        {
            SetUpButton();
        }

        private void SetUpButton()
        {
            button.AddListener(OnLeftClicked);
            button.AddRightListener(OnRightClicked);
            button.AddPointerEnterListener(OnPointerEnter);
            button.AddPointerExitListener(OnPointerExit);
        }


        /// <summary>
        /// Sets the target and colour, then calls Update directly so the bar is already filled
        /// correctly on the first visible frame.
        /// </summary>
        public void Show(GladeExplorationState exploration, Action<GladeExplorationState> onClosed)
        {
            this.exploration = exploration;
            this.onClosed = onClosed;
            SetUpIndicator();
            SetUpProgressBar();
            Update();
            SetActive(true);
        }

        private void SetUpIndicator()
        {
            indicator.SetTarget(GetFieldInTheMiddle());
        }

        private void SetUpProgressBar()
        {
            progressBar.color = GetBarColor();
        }

        /// <summary>
        /// Unity calls this every frame while active, so the bar follows the exploration's progress
        /// live.
        /// </summary>
        private void Update()
        {
            UpdateProgressBar();
        }

        private void UpdateProgressBar()
        {
            // Inverts the progress so the bar empties as hiding proceeds, e.g. hidingProgress 0.25
            // gives a fill of 0.75.
            progressBar.fillAmount = 1f - exploration.hidingProgress;
        }


        private void OnLeftClicked()
        {
            CameraTarget.Targeter.Focus(GetFieldInTheMiddle());
        }

        private void OnRightClicked()
        {
            // Hands the exploration back to whoever called Show; the indicator does not hide
            // itself here.
            onClosed(exploration);
        }

        private void OnPointerEnter()
        {
            isShowingTooltip = true;
            // The tooltip service may return null, in which case nothing is shown but the flag is
            // still set.
            GetTooltip()?.Show(RectTransform, Glade);
        }

        private void OnPointerExit()
        {
            HideTooltip();
        }

        private GladeIndicatorTooltip GetTooltip()
        {
            return TooltipsService.Get<GladeIndicatorTooltip>();
        }

        /// <summary>
        /// Avoids leaving a tooltip open when the indicator is disabled while hovered.
        /// </summary>
        private void OnDisable()
        {
            if(isShowingTooltip) HideTooltip();
        }

        private void HideTooltip()
        {
            GetTooltip()?.Hide(RectTransform);
            isShowingTooltip = false;
        }


        private Vector2Int GetFieldInTheMiddle()
        {
            return GladesService.GetFieldInTheMiddle(Glade);
        }


        /// <summary>
        /// Checks run in priority order: dangerous beats a negative relic, a negative relic beats
        /// rewards, and deposit is the fallback.
        /// </summary>
        private Color GetBarColor()
        {
            if(IsDangerous()) return Settings.DangerousThreatGladeColor;
            if(IsNegative()) return Settings.ThreatGladeColor;
            if(Glade.rewards.Count > 0) return Settings.RewardGladeColor;
            return Settings.DepositGladeColor;
        }


        private bool IsDangerous()
        {
            return GladesService.IsDangerous(Glade);
        }

        private bool IsNegative()
        {
            // True if any relic on the glade is marked negative in its settings entry, looked up
            // by name.
            return Glade.relics.Any(r => Settings.GetRelic(r.name).IsNegative);
        }


        private void EditorSetUp()
        {
            this.EnsureComponent(button, out button);
            this.EnsureComponent(indicator, out indicator);
            this.EnsureComponent(progressBar, out progressBar, "ProgressBar");
            // Prefab setup leaves the indicator hidden until Show activates it.
            SetActive(false);
        }
    }
}
