/*
 * Slot exposing its RectTransform and a method returning its rect size.
 */
using UnityEngine;

namespace Rendania.View
{
    public interface ISlot : IMB
    {
        RectTransform RectTransform { get; }
        Vector2 GetRectSize();
    }
}
