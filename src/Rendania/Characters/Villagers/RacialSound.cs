using System;
using Rendania.Model.Sound;

namespace Rendania.Characters.Villagers
{
    // A sound of a race (its ambient, the click on its avatar).
    [Serializable]
    public class RacialSound
    {
        /// <summary>
        /// Serialized so it can be set in data; GetSoundRef returns it unchanged.
        /// </summary>
        public SoundRef sound;

        public SoundRef GetSoundRef() => sound;
    }
}
