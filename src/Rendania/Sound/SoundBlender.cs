/*
 * Each Play moves to the next source in turn, so the source fading out is left alone to finish
 * unless there is only one source. Every source keeps its own fade tween, which any new fade on
 * that source kills first. A change of the volume setting snaps the current source to the new
 * value. Stop fades the current source out and clears the index, so the next Play starts at index
 * 0.
 */
using System;
using DG.Tweening;
using Rendania.Model.Sound;
using Rendania.Services;
using UniRx;
using UnityEngine;

namespace Rendania.Sound {
// Plays one track at a time over several sources: a new clip fades in on the next source while the current one
// fades out, over the sounds' blending time. The sources follow the given volume setting.
public class SoundBlender : Serviceable, IDisposable {

    readonly AudioSource[] sources;
    readonly ReactiveProperty<float> volume;
    readonly Tween[] fades;
    readonly CompositeDisposable disposables = new();

    /// <summary>
    /// -1 means no source is current; Play then gives (-1 + 1) % n = 0.
    /// </summary>
    int current = -1;

    public SoundBlender(AudioSource[] sources, ReactiveProperty<float> volume) {
        this.sources = sources;
        this.volume = volume;
        fades = new Tween[sources.Length];
        // A ReactiveProperty sends its value at once on subscribe; AdjustVolume then returns
        // because no source is current yet.
        volume.Subscribe(_ => AdjustVolume()).AddTo(disposables);
    }

    public void Play(SoundModel sound, float pitch) {
        if (sound == null) {
            return;
        }

        FadeOutCurrent();

        // With two sources the index goes -1 → 0 → 1 → 0, so the new track never starts on the
        // source that is fading out.
        current = (current + 1) % sources.Length;
        var source = sources[current];
        source.clip = sound.Clip;
        source.pitch = pitch;
        // Starting at zero lets the fade-in rise from silence to the setting.
        source.volume = 0f;
        source.Play();
        Fade(current, volume.Value, false);
    }

    public void Stop() {
        FadeOutCurrent();
        current = -1;
    }

    void FadeOutCurrent() {
        if (current >= 0) {
            Fade(current, 0f, true);
        }
    }

    void Fade(int index, float target, bool stopAfter) {
        var source = sources[index];
        // A killed fade-out never reaches OnComplete, so its source is not stopped when a new fade
        // takes over.
        fades[index]?.Kill();
        fades[index] = DOTween
            .To(() => source.volume, v => source.volume = v, target, Sounds.musicBlendingTime)
            .SetUpdate(true)
            .OnComplete(() => {
                if (stopAfter) {
                    source.Stop();
                }
            });
    }

    void AdjustVolume() {
        if (current < 0) {
            return;
        }

        // The fade-in aims at the volume captured when it began; without the kill it would keep
        // pulling toward that old value.
        fades[current]?.Kill();
        sources[current].volume = volume.Value;
    }

    public void Dispose() {
        disposables.Dispose();
        foreach (var fade in fades) {
            fade?.Kill();
        }
    }

}
}
