/*
 * Shows a tooltip with a title and a list of effect slots. Slots are reused or created as needed,
 * one per effect, and leftover slots are hidden before the show animation runs for the given rect.
 */
using System.Collections.Generic;
using System.Linq;
using Rendania.Model;
using Rendania.View.HUD;
using TMPro;
using UnityEngine;

namespace Rendania
{
    /// <summary>
    /// A titled list of effects (e.g. the rewards of an order).
    /// </summary>
    public class EffectsListTooltip : Tooltip
    {
        [SerializeField] private TMP_Text titleText;
        [SerializeField] private List<EffectSlot> topSlots = new List<EffectSlot>();

        public void Show(RectTransform rect, string title, IEnumerable<EffectModel> topList, TooltipSettings settings = null)
        {
            titleText.text = title;
            SetUpEffects(topSlots, topList.ToList());
            AnimateShow(rect, settings);
        }
    }
}
