/*
 * Each track loops itself: PlayNext starts a clip on the blender and sets a timer that calls
 * PlayMusic or PlayAmbient again with the same track, which pulls the next clip. Starting a track
 * cancels the pending timer of the same kind, so at most one chain of each runs; stopping also
 * halts the blender. Timers and both blenders live in disposables, so Dispose ends everything.
 */
using System;
using DG.Tweening;
using Rendania.Model.Sound;
using Rendania.Services;
using UniRx;
using UnityEngine;

namespace Rendania.Sound
{
    // The background music and ambient: each track plays clip after clip, blended on the music and ambient volumes.
    public class MusicManager : Serviceable, IDisposable
    {
        readonly AudioSource[] ambientSources;
        readonly SoundBlender musicBlender;
        readonly SoundBlender ambientBlender;
        readonly CompositeDisposable disposables = new CompositeDisposable();

        IDisposable nextMusic;
        IDisposable nextAmbient;
        /// <summary>
        /// Kept so ambient clips started later begin at the current speed's pitch; music always
        /// plays at 1.
        /// </summary>
        float ambientPitch = 1f;

        public MusicManager(AudioSource[] musicSources, AudioSource[] ambientSources)
        {
            this.ambientSources = ambientSources;
            musicBlender = new SoundBlender(musicSources, ClientPrefsService.MusicVolume);
            ambientBlender = new SoundBlender(ambientSources, ClientPrefsService.AmbientVolume);
            disposables.Add(musicBlender);
            disposables.Add(ambientBlender);
        }

        public void PlayMusic(SoundRef track)
        {
            nextMusic?.Dispose();
            nextMusic = PlayNext(track, musicBlender, 1f, () => PlayMusic(track));
        }

        public void PlayAmbient(SoundRef track)
        {
            nextAmbient?.Dispose();
            nextAmbient = PlayNext(track, ambientBlender, ambientPitch, () => PlayAmbient(track));
        }

        // Plays the track's next clip and schedules the one after it, to start blending in before this one ends.
        IDisposable PlayNext(SoundRef track, SoundBlender blender, float pitch, Action playAgain)
        {
            var clip = track.GetNext();
            blender.Play(clip, pitch);
            // When the track gives no clip nothing is scheduled, and the track stops advancing.
            if (clip == null || clip.Clip == null)
                return null;

            // Blending starts before the end: a 180 s clip with a 3 s blending time schedules the
            // next one at 177 s.
            return RXService
                .Timer(clip.Clip.length - Sounds.musicBlendingTime, true)
                .Subscribe(_ => playAgain())
                .AddTo(disposables);
        }

        public void StopMusic()
        {
            nextMusic?.Dispose();
            musicBlender.Stop();
        }

        public void StopAmbient()
        {
            nextAmbient?.Dispose();
            ambientBlender.Stop();
        }

        public void AdjustToGameSpeed(float value)
        {
            // Only the ambient sources change pitch, tweened rather than set at once.
            ambientPitch = Sounds.ambientPitchCurve.Evaluate(value);
            foreach (var source in ambientSources)
            {
                source
                    .DOPitch(ambientPitch, Sounds.ambientPitchChangeSpeed)
                    .SetEase(Sounds.ambientPitchChangeEase);
            }
        }

        public void Dispose()
        {
            disposables.Dispose();
        }
    }
}
