using UnityEngine;

namespace Rendania.MapObjects
{
    // A spot where villagers stand while doing the hook's kind of activity at a building.
    public class AnimationHook : MonoBehaviour
    {
        public AnimHookType type;

        /// <summary>
        /// Renames the object after its type, e.g. type X shows as "XHook".
        /// </summary>
        public void SetAsDirty()
        {
            gameObject.name = $"{type}Hook";
        }
    }
}
