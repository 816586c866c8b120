/*
 * Plays a looping villagers ambient whose track depends on how many villagers exist. The sound is
 * blended across the given audio sources, and its pitch follows game speed. It starts when the
 * first villager arrives and stops when the last one leaves. A one-second check switches tracks
 * when the count maps to a different sound. Each track reschedules its next clip shortly before
 * the current one ends. Dispose releases the blender and every subscription together.
 */
using System;
using DG.Tweening;
using Rendania.Services;
using JetBrains.Annotations;
using UniRx;
using UnityEngine;
using UnityEngine.Serialization;

namespace Rendania.Sound {
public class BackgroundVillagersAmbientManager : Serviceable, IDisposable {

    readonly AudioSource[] audioSources;

    Model.Sound.SoundRef current;
    SoundBlender blender;
    IDisposable changeRoutine;

    readonly CompositeDisposable disposables = new();

    public BackgroundVillagersAmbientManager(AudioSource[] audioSources) {
        this.audioSources = audioSources;
        CreateBlenders();
        PrepareForGameSpeedChanges();

        PrepareForEvents();
    }

    void PrepareForEvents() {
        // Reacts only to the transition from zero to one villager. Later arrivals leave the
        // running clip alone and rely on the interval check.
        VillagersService.OnNewVillager
            .Where(v => VillagersService.VillagerCount == 1)
            .Subscribe(_ => RestoreAmbient())
            .AddTo(disposables);
        VillagersService.OnVillagerRemoved
            .Where(v => VillagersService.VillagerCount == 0)
            .Subscribe(_ => StopAmbient())
            .AddTo(disposables);
        // RestoreAmbient returns early when no villagers remain, so this poll cannot restart sound
        // after StopAmbient even if the zero-count track differs from current.
        RXService.Interval(1f, false)
            .Where(ShouldChangeAmbient)
            .Subscribe(_ => RestoreAmbient())
            .AddTo(disposables);
    }

    void CreateBlenders() {
        blender = new SoundBlender(audioSources, ClientPrefsService.AmbientVolume);
        disposables.Add(blender);
    }

    bool ShouldChangeAmbient(long delta) {
        return GetAmbientToPlay() != current;
    }

    public void PlayAmbient(Model.Sound.SoundRef track) {
        current = track;

        var clip = track.GetNext();
        changeRoutine?.Dispose();
        // Fires musicBlendingTime before the clip ends so the next clip can blend over its tail.
        // For example, a 30 s clip with 2 s of blending reschedules at 28 s. The previous timer is
        // disposed first, so only one loop runs.
        changeRoutine = RXService
            .Timer(clip.Clip.length - Sounds.musicBlendingTime, true)
            .Subscribe(_ => PlayAmbient(track))
            .AddTo(disposables);

        // Starts the clip at the pitch the speed tween would reach, so a new clip does not begin
        // at a stale pitch.
        blender.Play(clip, GetCurrentAmbietnPitch());
    }

    void PrepareForGameSpeedChanges() {
        TimeScaleService.Scale.Subscribe(AdjustToGameSpeed).AddTo(disposables);
    }

    public void AdjustToGameSpeed(float value) {
        foreach (var source in audioSources) {
            TweenPitch(value, source);
        }
    }

    static void TweenPitch(float value, AudioSource source) {
        // Pitch is tweened over ambientPitchChangeSpeed rather than set, so speed changes glide on
        // every source.
        source
            .DOPitch(Sounds.villagersAmbientPitchCurve.Evaluate(value), Sounds.ambientPitchChangeSpeed / 1f)
            .SetEase(Sounds.ambientPitchChangeEase);
    }

    float GetCurrentAmbietnPitch() {
        return Sounds.villagersAmbientPitchCurve.Evaluate(TimeScaleService.Scale.Value);
    }

    void RestoreAmbient() {
        if (VillagersService.VillagerCount == 0) {
            return;
        }

        PlayAmbient(GetAmbientToPlay());
    }

    Model.Sound.SoundRef GetAmbientToPlay() {
        return Biome.music.GetVillagersAmbientFor(VillagersService.VillagerCount);
    }

    /// <summary>
    /// Clears the loop and stops the blender but keeps current, so ShouldChangeAmbient keeps
    /// comparing against the last track.
    /// </summary>
    public void StopAmbient() {
        changeRoutine?.Dispose();
        changeRoutine = null;
        blender.Stop();
    }

    public void Dispose() {
        disposables.Dispose();
    }

}
}
