using System;

namespace Rendania.Model.Sound
{
    // A set of interchangeable sounds; each play picks one of them.
    [Serializable]
    public class SoundRef
    {
        public SoundModel[] sounds = new SoundModel[0];

        /// <summary>
        /// Not serialized, so this is -1 again after each load. -1 matches no index, so the first
        /// pick is unrestricted.
        /// </summary>
        [NonSerialized] int lastIndex = -1;

        // A random sound of the set, other than the last one played when there is a choice.
        public SoundModel GetNext()
        {
            if (sounds.Length == 0)
                return null;

            var index = RNG.Int(0, sounds.Length);
            // With 3 sounds and lastIndex 2, a roll of 2 wraps to 0.
            if (sounds.Length > 1 && index == lastIndex)
                index = (index + 1) % sounds.Length;

            lastIndex = index;
            return sounds[index];
        }
    }
}
