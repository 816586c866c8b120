/*
 * Writes each segment's key and value, in order, into the header and text at the same index, got
 * through GetOrCreate. HideRest is then called from the first unused index on both lists, and the
 * tooltip animates onto the target.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Rendania
{
    /// <summary>
    /// A tooltip made of segments, each a header with its text.
    /// </summary>
    public class SegmentsTooltip : Tooltip
    {
        [SerializeField] private List<TMP_Text> headers = new List<TMP_Text>();
        [SerializeField] private List<TMP_Text> texts = new List<TMP_Text>();

        public void Show(RectTransform target, List<KeyValuePair<string, string>> segments, TooltipSettings settings = null)
        {
            var index = 0;
            foreach (var segment in segments)
            {
                GetOrCreate(headers, index).text = segment.Key;
                // The index only advances here, after both lists have taken this segment, so
                // headers and texts stay paired by index.
                GetOrCreate(texts, index++).text = segment.Value;
            }

            HideRest(headers, index);
            HideRest(texts, index);
            // settings defaults to null and is passed to AnimateShow unchanged.
            AnimateShow(target, settings);
        }
    }
}
