/*
 * Waits until the game is ready, then starts the current season's music and ambient, builds the
 * ambient managers and subscribes to events. Season changes switch the tracks, loading another
 * scene stops them, and time scale changes go to MusicManager.AdjustToGameSpeed. The subscriptions
 * end with this object, and the ambient managers are disposed with it.
 */
using System.Linq;
using Rendania.Model;
using UniRx;
using UnityEngine;

namespace Rendania.Sound {
// The settlement's music and ambient: the biome's tracks for the season (their pitch following the game's speed), and
// the ambient of the villagers and of each race that lives in the settlement.
public class GameMusicPlayer : GameMB {

    /// <summary>
    /// Two sources per ambient, so one clip can blend into the next.
    /// </summary>
    const int BlendedSources = 2;

    readonly CompositeDisposable ambients = new();

    MusicManager MusicManager => MB.SoundsManager.MusicManager;

    void Start() {
        CallWhenGameReady(SetUp);
    }

    void SetUp() {
        PlaySeason(CalendarService.Season);
        CreateAmbients();
        PrepareForEvents();
    }

    void PrepareForEvents() {
        MB.Controller.OnSceneLoadingStarted
            .Subscribe(_ => Stop())
            .AddTo(this);

        CalendarService.OnSeasonChanged
            .Subscribe(PlaySeason)
            .AddTo(this);

        TimeScaleService.Scale
            .Subscribe(MusicManager.AdjustToGameSpeed)
            .AddTo(this);
    }

    void PlaySeason(Season season) {
        MusicManager.PlayMusic(Biome.music.GetMusicFor(season));
        MusicManager.PlayAmbient(Biome.music.GetAmbientFor(season));
    }

    void CreateAmbients() {
        ambients.Add(new BackgroundVillagersAmbientManager(CreateSources("VillagersAmbient")));
        // One ambient per race listed at setup.
        foreach (var race in RacesService.Races) {
            ambients.Add(new RaceAmbientManager(race, CreateSources(race.Name + "Ambient")));
        }
    }

    AudioSource[] CreateSources(string name) {
        return Enumerable.Range(0, BlendedSources).Select(_ => {
            var holder = new GameObject(name);
            holder.transform.SetParent(transform, false);
            var source = holder.AddComponent<AudioSource>();
            // Stays silent until its ambient manager plays it.
            source.playOnAwake = false;
            return source;
        }).ToArray();
    }

    void Stop() {
        MusicManager.StopMusic();
        MusicManager.StopAmbient();
    }

    void OnDestroy() {
        ambients.Dispose();
    }

}
}
