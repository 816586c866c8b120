// Stand-in for Unity's UnityEngine.Rendering volumes and SortingGroup (no post-processing or sorting is rendered:
// a profile holds its effect components and their active flags).
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
    public class VolumeComponent : ScriptableObject
    {
        public bool active = true;
    }

    public sealed class VolumeProfile : ScriptableObject
    {
        public List<VolumeComponent> components = new List<VolumeComponent>();

        public bool TryGet<T>(out T component) where T : VolumeComponent
        {
            component = (T)components.Find(c => c != null && c.GetType() == typeof(T));
            return component != null;
        }

        internal VolumeProfile Copy()
        {
            var copy = CreateInstance<VolumeProfile>();
            copy.name = name;
            foreach (var source in components)
            {
                if (source == null)
                    continue;
                // Only active and name carry over; Unity copies each component whole with
                // Instantiate, keeping all its serialized fields.
                var component = (VolumeComponent)CreateInstance(source.GetType());
                component.active = source.active;
                component.name = source.name;
                copy.components.Add(component);
            }
            return copy;
        }
    }

    public class Volume : MonoBehaviour
    {
        VolumeProfile instance;

        public bool isGlobal = true;
        public float weight = 1f;
        public float priority;
        public VolumeProfile sharedProfile;

        // This volume's own copy of the shared profile, made on first use (an empty one if there is none).
        public VolumeProfile profile
        {
            get
            {
                if (instance == null)
                    instance = sharedProfile != null ? sharedProfile.Copy() : ScriptableObject.CreateInstance<VolumeProfile>();
                return instance;
            }
            set => instance = value;
        }
    }

    public sealed class SortingGroup : Behaviour
    {
        public int sortingOrder { get; set; }
    }
}
