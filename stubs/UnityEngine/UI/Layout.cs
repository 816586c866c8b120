// Stand-in for Unity's UnityEngine.UI layout groups (LayoutGroup; a GridLayoutGroup is the blank placeholder of one) and
// LayoutRebuilder: nothing is laid out, since nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [DisallowMultipleComponent]
    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour { }

    public class GridLayoutGroup : LayoutGroup { }

    public class LayoutRebuilder
    {
        public static void MarkLayoutForRebuild(RectTransform rect) { }

        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
    }
}
