using System.Collections.Generic;
using UnityEngine;

namespace Rendania.View.Utils
{
    /// <summary>
    /// Lines up the active children in a row centered on this object (e.g. the status icons over a building).
    /// </summary>
    public class SpritesLayout : MB
    {
        [SerializeField] private float spacing = 0.5f;

        public void Recalculate()
        {
            var active = new List<Transform>();
            foreach (Transform child in transform)
            {
                // activeSelf, not activeInHierarchy, so children count even while this object is
                // inactive.
                if (child.gameObject.activeSelf)
                {
                    active.Add(child);
                }
            }

            // For example, 3 icons with spacing 0.5 go to x -0.5, 0 and 0.5. No active children
            // moves nothing.
            var start = -(active.Count - 1) * spacing / 2f;
            for (var i = 0; i < active.Count; i++)
            {
                var position = active[i].localPosition;
                active[i].localPosition = new Vector3(start + i * spacing, position.y, position.z);
            }
        }
    }
}
