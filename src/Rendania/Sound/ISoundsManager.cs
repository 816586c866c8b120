/*
 * Plays interface and game sound effects, either flat or positioned at a world point in 3D. Each
 * can play once or looped, with the loop bounded either by a float duration or by a Func<bool>
 * condition. AdjustVolume and the MusicManager property sit alongside these.
 */
using UnityEngine;
using Rendania.Model;
using Rendania.Model.Sound;

namespace Rendania.Sound
{
    public interface ISoundsManager
    {
        MusicManager MusicManager { get; }

        void PlayButtonSound();
        void PlayFailedSound();
        void PlayButtonMouseoverSound();
        void PlaySoundEffect(SoundModel audioClip);
        void PlayLoopedSoundEffect(SoundModel sound, float duration);
        void PlayLoopedSoundEffect(SoundModel sound, System.Func<bool> predicate);
        void Play3DSoundEffect(SoundModel audioClip, Vector3 position);
        void Play3DLoopedSoundEffect(SoundModel sound, Vector3 position, float duration);
        void Play3DLoopedSoundEffect(SoundModel sound, Vector3 position, System.Func<bool> predicate);
        void AdjustVolume();
    }
}
