/*
 * Holds the serializable, inspector-edited settings that control where a tooltip is placed and how
 * it animates in. A MonoBehaviour wrapper lets a single tooltip carry its own copy instead of the
 * global config.
 */
using DG.Tweening;
using System;
using UnityEngine;

namespace Rendania
{
    /// <summary>
    /// Setts ways a tooltip is drawn.
    /// </summary>
    [Serializable]
    public class TooltipSettings
    {
        /// <summary>
        /// Pivot and alignment are used only when forceAwayFromEdge is off. positionOffset is
        /// applied in both modes.
        /// </summary>
        public AnchorPresets tooltipPivot = AnchorPresets.BottonCenter;
        public AnchorPresets targetAllign = AnchorPresets.TopCenter;
        public Vector2 positionOffset = Vector2.zero;
        [Header("Position")]
        public bool forceAwayFromEdge = false;

        [Header("Animation")]
        public bool overrideDelay = false;
        public float showDelay = 0;
        /// <summary>
        /// This is the scale tween's duration in seconds. When noAnimation is set, the tween and
        /// the delay are both skipped.
        /// </summary>
        public float showSpeed = 0.15f;
        public bool noAnimation = false;

        public Ease showEasing = Ease.OutQuad;
    }

    /// <summary>
    /// Allows customization of tooltip behaviour
    /// </summary>
    [Serializable]
    public class TooltipSettingsOverride : MonoBehaviour
    {
        public TooltipSettings settings;
    }
}
