/*
 * Sound references a villager view plays on assignment, release and death.
 */
using Rendania.Model.Sound;
using UnityEngine;

namespace Rendania.Characters.Villagers
{
    public class VillagerSounds : MonoBehaviour
    {
        public SoundRef assigned;
        public SoundRef released;
        public SoundRef death;
    }
}
