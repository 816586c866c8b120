/*
 * Plays a villager's animation triggers and 3D sounds at its position. A profession change fires
 * its trigger and, when changed by hand, an assign or release sound. Dying fires a death trigger
 * and sound, and being picked fires a trigger for living villagers only.
 */
using Rendania.Model.Sound;
using UnityEngine;

namespace Rendania.Characters.Villagers
{
    public class VillagerView : ActorView
    {
        const string DyingAnimTrigger = "Die";
        const string PickedAnimTrigger = "Picked";
        const string ProfessionChangedAnimTrigger = "ProfessionChanged";

        [SerializeField] VillagerSounds sounds;

        public void ShowChangingProfession(bool toDefault, bool manual)
        {
            animator.SetTrigger(ProfessionChangedAnimTrigger);

            if (manual)
            {
                Play(toDefault ? sounds.released : sounds.assigned);
            }
        }

        public void ShowDying(bool showDying, SoundModel extraSound)
        {
            if (showDying)
            {
                animator.SetTrigger(DyingAnimTrigger);
                Play(sounds.death);
            }

            if (extraSound != null)
            {
                // The extra sound plays even when the death animation is skipped.
                SoundsManager.Play3DSoundEffect(extraSound, Position);
            }
        }

        public void ShowPicked(bool isAlive)
        {
            if (isAlive)
            {
                animator.SetTrigger(PickedAnimTrigger);
            }
        }

        void Play(SoundRef sound)
        {
            // With no sound reference, a null clip is passed on to the sound manager.
            SoundsManager.Play3DSoundEffect(sound?.GetNext(), Position);
        }
    }
}
