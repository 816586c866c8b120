/*
 * A 2D effect source is handed out again once it has stopped playing, and a new one is added only
 * when none is free, so the pools never shrink. 2D effect sources sit on the manager's own object,
 * while spatial, music and ambient sources each get a child object; spatial ones are fully 3D and
 * moved to the sound's position. A looped effect stops either after a timer or on the first frame
 * its predicate holds, and both subscriptions end with the manager. The music manager is built on
 * first access, with two sources each for music and ambient.
 */
using System;
using System.Collections.Generic;
using Rendania.Model.Sound;
using UniRx;
using UnityEngine;

namespace Rendania.Sound
{
    // Plays the sound effects (2D from the manager, 3D from sources placed in the world) on the effects volume,
    // from pools of sources that grow as needed; holds the music and ambient.
    public class SoundsManager : MB, ISoundsManager
    {
        const int BlendedSources = 2;

        [SerializeField] SoundModel buttonSound;
        [SerializeField] SoundModel failedSound;
        [SerializeField] SoundModel buttonMouseoverSound;

        readonly List<AudioSource> effectSources = new List<AudioSource>();
        readonly List<AudioSource> spatialSources = new List<AudioSource>();

        MusicManager musicManager;

        /// <summary>
        /// Built lazily, so OnDestroy disposes it only if something asked for it.
        /// </summary>
        public MusicManager MusicManager => musicManager ??= new MusicManager(
            CreateSources("Music", BlendedSources),
            CreateSources("Ambient", BlendedSources));

        void OnDestroy()
        {
            musicManager?.Dispose();
        }

        public void PlayButtonSound() => PlaySoundEffect(buttonSound);

        public void PlayFailedSound() => PlaySoundEffect(failedSound);

        public void PlayButtonMouseoverSound() => PlaySoundEffect(buttonMouseoverSound);

        /// <summary>
        /// A null sound plays nothing; a source created for it stays idle in the pool.
        /// </summary>
        public void PlaySoundEffect(SoundModel audioClip) => Play(audioClip, GetEffectSource(), false);

        public void PlayLoopedSoundEffect(SoundModel sound, float duration)
            => StopAfter(Play(sound, GetEffectSource(), true), duration);

        public void PlayLoopedSoundEffect(SoundModel sound, Func<bool> predicate)
            => StopWhen(Play(sound, GetEffectSource(), true), predicate);

        public void Play3DSoundEffect(SoundModel audioClip, Vector3 position)
            => Play(audioClip, GetSpatialSource(position), false);

        public void Play3DLoopedSoundEffect(SoundModel sound, Vector3 position, float duration)
            => StopAfter(Play(sound, GetSpatialSource(position), true), duration);

        public void Play3DLoopedSoundEffect(SoundModel sound, Vector3 position, Func<bool> predicate)
            => StopWhen(Play(sound, GetSpatialSource(position), true), predicate);

        /// <summary>
        /// Reaches only sources already in the pools; a source added later gets the setting when
        /// Play assigns its volume.
        /// </summary>
        public void AdjustVolume()
        {
            foreach (var source in effectSources)
                source.volume = ClientPrefsService.EffectsVolume.Value;
            foreach (var source in spatialSources)
                source.volume = ClientPrefsService.EffectsVolume.Value;
        }

        /// <summary>
        /// Returns null for a null sound so StopAfter and StopWhen schedule nothing.
        /// </summary>
        AudioSource Play(SoundModel sound, AudioSource source, bool loop)
        {
            if (sound == null)
                return null;

            source.clip = sound.Clip;
            source.loop = loop;
            // Set on every play, so a reused source takes the current setting.
            source.volume = ClientPrefsService.EffectsVolume.Value;
            source.Play();
            return source;
        }

        void StopAfter(AudioSource source, float duration)
        {
            if (source == null)
                return;

            // Tied to the manager, so destroying it drops the pending stop. A looped source keeps
            // playing until then, so the pool cannot hand it to another sound first.
            RXService.Timer(duration, true)
                .Subscribe(_ => source.Stop())
                .AddTo(this);
        }

        // The predicate tells when the loop should stop; it is asked every frame.
        void StopWhen(AudioSource source, Func<bool> predicate)
        {
            if (source == null)
                return;

            // First ends the subscription after the first frame the predicate is true, so Stop
            // runs once.
            RXService.EveryUpdate()
                .Where(_ => predicate())
                .First()
                .Subscribe(_ => source.Stop())
                .AddTo(this);
        }

        AudioSource GetEffectSource()
        {
            // The first source not playing is reused, including one whose one-shot clip has ended.
            var source = effectSources.Find(s => !s.isPlaying);
            if (source != null)
                return source;

            // playOnAwake is off so the new source stays silent until Play gives it a clip.
            source = gameObject.AddComponent<AudioSource>();
            source.playOnAwake = false;
            effectSources.Add(source);
            return source;
        }

        AudioSource GetSpatialSource(Vector3 position)
        {
            var source = spatialSources.Find(s => !s.isPlaying);
            if (source == null)
            {
                source = CreateSources("Spatial", 1)[0];
                // A spatial blend of 1 makes the source fully 3D, heard from its holder's
                // position.
                source.spatialBlend = 1f;
                spatialSources.Add(source);
            }

            // Set on every use, because a reused source keeps the position of its last sound.
            source.transform.position = position;
            return source;
        }

        AudioSource[] CreateSources(string name, int amount)
        {
            var sources = new AudioSource[amount];
            for (int i = 0; i < amount; i++)
            {
                // Each source gets its own child, placed at the manager's origin, so a spatial
                // source can move without moving the others.
                var holder = new GameObject(name);
                holder.transform.SetParent(transform, false);
                sources[i] = holder.AddComponent<AudioSource>();
                sources[i].playOnAwake = false;
            }

            return sources;
        }
    }
}
