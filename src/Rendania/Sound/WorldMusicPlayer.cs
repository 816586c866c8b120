/*
 * Drives music and ambient on the world map. World ambient and music start once the map is ready,
 * and capital music replaces world music while the capital is open. Music stops during the
 * cycle-end animation and resumes after it. Capital music is picked by how many capital structures
 * have a level above zero. Once a scene starts loading, the player is disabled, so later
 * StartMusic calls do nothing.
 */
using System.Linq;
using Rendania.WorldMap;
using UniRx;
using UnityEngine;

namespace Rendania.Sound {
public class WorldMusicPlayer : WorldMB {

    /// <summary>
    /// Set once when a scene starts loading and never reset; only StartMusic checks it.
    /// </summary>
    bool disabled;
    /// <summary>
    /// Null while world music plays; otherwise the capital track last chosen, used to detect when
    /// an upgrade calls for a different one.
    /// </summary>
    Model.Sound.SoundRef currentCapitalClip;

    MusicManager MusicManager => MB.SoundsManager.MusicManager;

    void Start() {
        CallWhenMapReady(StartMusic);
        PrepareForEvents();
    }

    void PrepareForEvents() {
        // events only

        MB.Controller.OnSceneLoadingStarted
            .Subscribe(_ => Disable())
            .AddTo(this);

        WorldBlackboardService.OnCapitalFieldClicked
            .Subscribe(_ => PlayCapitalMusic())
            .AddTo(this);

        WorldBlackboardService.OnCapitalClosed
            .Subscribe(_ => PlayWorldMusic())
            .AddTo(this);

        // Reacts only when the upgrade changes which capital track applies, so the current track
        // is not restarted.
        WorldBlackboardService.CapitalUpgradeUnlocked
            .Where(ShouldChangeCapitalMusic)
            .Subscribe(_ => PlayCapitalMusic())
            .AddTo(this);

        WorldBlackboardService.CycleEndAnimationRequested
            .Subscribe(_ => StopMusic())
            .AddTo(this);

        WorldBlackboardService.CycleEndingEnded
            .Subscribe(_ => StartMusic())
            .AddTo(this);
    }

    void StartMusic() {
        if (disabled) {
            return;
        }

        MusicManager.PlayAmbient(MB.Sounds.WorldAmbient);
        MusicManager.AdjustToGameSpeed(1f);
        PlayWorldMusic();
    }

    void PlayCapitalMusic() {
        currentCapitalClip = GetMusicForCapital();
        MusicManager.PlayMusic(currentCapitalClip);
    }

    void PlayWorldMusic() {
        currentCapitalClip = null;
        MusicManager.PlayMusic(MB.Sounds.WorldMusic);
    }

    Model.Sound.SoundRef GetMusicForCapital() {
        // Clamped so counts past the last level reuse it. With 4 levels and 6 upgraded structures
        // the index is min(6, 3) = 3; with none it is 0.
        return MB.Sounds.CapitalMusicLevels[Mathf.Min(CountCapitalStrucutres(), MB.Sounds.CapitalMusicLevels.Length - 1)];
    }

    bool ShouldChangeCapitalMusic() {
        return GetMusicForCapital() != currentCapitalClip;
    }

    int CountCapitalStrucutres() {
        return MB.Settings.capitalStructures.Count(s => WorldMB.CapitalService.GetStructureLevel(s) > 0);
    }

    void StopMusic() {
        MusicManager.StopMusic();
        MusicManager.StopAmbient();
    }

    void Disable() {
        disabled = true;
        StopMusic();
    }

}
}
