/*
 * Saved id and pose of an actor, kept current by Actor every frame.
 */
using UnityEngine;

namespace Rendania.Characters
{
    [System.Serializable]
    public class ActorState
    {
        public int id;
        public Vector3 position;
        public Quaternion rotation;
    }
}
