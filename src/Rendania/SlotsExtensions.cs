using System.Collections.Generic;
using UnityEngine;

namespace Rendania
{
    public static class SlotsExtensions
    {
        /// The slot at the index, shown; a copy of the first slot, beside it, where the list is shorter.
        public static T GetOrCreate<T>(this List<T> slots, int index) where T : Component
        {
            // slots[0] is the template, so the list must not be empty. Copies share its parent.
            while (slots.Count <= index)
                slots.Add(Object.Instantiate(slots[0], slots[0].transform.parent));

            var slot = slots[index];
            slot.gameObject.SetActive(true);
            return slot;
        }

        /// <summary>
        /// Hides every slot from index on; after showing 3 slots, HideRest(3) hides the rest.
        /// </summary>
        public static void HideRest<T>(this List<T> slots, int index = 0) where T : Component
        {
            for (var i = index; i < slots.Count; i++)
                slots[i].gameObject.SetActive(false);
        }
    }
}
