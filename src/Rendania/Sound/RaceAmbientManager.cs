/*
 * Plays the ambient sound of one race while at least one villager of that race exists. The sound
 * is blended through the given audio sources, and its pitch follows game speed through the races
 * pitch curve. Villager events filtered to this race start it on the first member and stop it when
 * the last member leaves. Each clip schedules the next one shortly before it ends. A one-second
 * poll replays the sound if the race's ambient yields a ref other than the one playing. Dispose
 * releases the blender and every subscription.
 */
using System;
using DG.Tweening;
using Rendania.Characters.Villagers;
using Rendania.Model;
using Rendania.Model.Sound;
using Rendania.Services;
using JetBrains.Annotations;
using UniRx;
using UnityEngine;
using UnityEngine.Serialization;

namespace Rendania.Sound {
public class RaceAmbientManager : Serviceable, IDisposable {

    readonly RaceModel race;
    readonly AudioSource[] audioSources;

    Model.Sound.SoundRef current;
    SoundBlender blender;
    IDisposable changeRoutine;

    readonly CompositeDisposable disposables = new();

    public RaceAmbientManager(RaceModel race, AudioSource[] audioSources) {
        this.race = race;
        this.audioSources = audioSources;
        CreateBlenders();
        PrepareForGameSpeedChanges();
        PrepareForEvents();
    }

    void PrepareForEvents() {
        // Both conditions are needed: arrivals of other races, or a second member of this race,
        // must not restart the current clip.
        VillagersService.OnNewVillager
            .Where(v => v.raceModel == race && VillagersService.GetRaceAmount(race.Name) == 1)
            .Subscribe(_ => RestoreAmbient())
            .AddTo(disposables);
        VillagersService.OnVillagerRemoved
            .Where(v => v.raceModel == race && VillagersService.GetRaceAmount(race.Name) == 0)
            .Subscribe(_ => StopAmbient())
            .AddTo(disposables);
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
        // The race's ambient is asked for its sound ref every second. Any ref different from
        // current triggers RestoreAmbient, which plays it only while the race still has members.
        return GetAmbientToPlay() != current;
    }

    public void PlayAmbient(Model.Sound.SoundRef track) {
        current = track;

        var clip = track.GetNext();
        changeRoutine?.Dispose();
        // Scheduled musicBlendingTime before the clip ends so the next clip overlaps its tail; a
        // 20 s clip with 2 s of blending repeats at 18 s. The old timer is disposed first, so only
        // one loop runs.
        changeRoutine = RXService
            .Timer(clip.Clip.length - Sounds.musicBlendingTime, true)
            .Subscribe(_ => PlayAmbient(track))
            .AddTo(disposables);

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
        // Tweens pitch instead of jumping. New clips start directly at the curve value through
        // GetCurrentAmbietnPitch, so both paths land on the same pitch.
        source
            .DOPitch(Sounds.racesAmbientPitchCurve.Evaluate(value), Sounds.ambientPitchChangeSpeed / 1f)
            .SetEase(Sounds.ambientPitchChangeEase);
    }

    float GetCurrentAmbietnPitch() {
        return Sounds.racesAmbientPitchCurve.Evaluate(TimeScaleService.Scale.Value);
    }

    void RestoreAmbient() {
        if (VillagersService.GetRaceAmount(race.Name) == 0) {
            return;
        }

        PlayAmbient(GetAmbientToPlay());
    }

    SoundRef GetAmbientToPlay() {
        return race.ambient.GetSoundRef();
    }

    public void StopAmbient() {
        changeRoutine?.Dispose();
        // Disposing the timer ends the self-rescheduling loop; only the blender then needs
        // stopping.
        blender.Stop();
    }

    public void Dispose() {
        disposables.Dispose();
    }

}
}
