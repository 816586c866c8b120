/*
 * Shorthand extensions over Unity components and game objects: toggling active state, destroying,
 * reaching rect transforms and children, resetting and ordering transforms, and restarting
 * particle systems.
 */
using UnityEngine;

namespace Rendania
{
    public static class ComponentExtensions
    {
        public static void SetActive(this Component component, bool active) => component.gameObject.SetActive(active);

        public static void Destroy(this GameObject gameObject) => Object.Destroy(gameObject);

        /// <summary>
        /// Acts on the direct parent's object; a root transform has no parent, so this throws.
        /// </summary>
        public static void SetParentActive(this Component component, bool active)
            => component.transform.parent.gameObject.SetActive(active);

        /// <summary>
        /// Returns null when the transform isn't a RectTransform, since the as-cast doesn't throw.
        /// </summary>
        public static RectTransform GetRectTransform(this Component component) => component.transform as RectTransform;

        public static RectTransform GetRectTransform(this GameObject gameObject) => gameObject.transform as RectTransform;

        /// The component of the child at the path (as in Transform.Find).
        public static T GetComponentInChild<T>(this Component component, string path) where T : Component
            => component.transform.Find(path).GetComponent<T>();

        /// <summary>
        /// Resets to identity relative to the parent, not the world.
        /// </summary>
        public static void ResetTransform(this Transform transform)
        {
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            transform.localScale = Vector3.one;
        }

        /// Puts the transform over (last) or under (first) its siblings.
        public static void MoveSibling(this Transform transform, bool toLast)
        {
            if (toLast)
                transform.SetAsLastSibling();
            else
                transform.SetAsFirstSibling();
        }

        public static Pose GetPose(this Transform transform) => new Pose(transform.position, transform.rotation);

        public static void Restart(this ParticleSystem particle)
        {
            // Stops this system and its children and clears live particles first, so Play starts
            // from empty.
            particle.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
            particle.Play();
        }

        public static void ClearStop(this ParticleSystem particle)
            => particle.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
    }
}
