/*
 * Picks a random hook of the asked type among the configured hooks, and falls back to the given
 * transform when none matches.
 */
using System.Linq;
using UnityEngine;

namespace Rendania.MapObjects
{
    public class VillagersPositioner : MonoBehaviour
    {
        [SerializeField] AnimationHook[] hooks;

        public Transform GetHookFor(AnimHookType type, Transform fallback)
        {
            var matching = hooks.Where(h => h.type == type).ToArray();
            return matching.Length > 0 ? matching.RandomElement().transform : fallback;
        }
    }
}
