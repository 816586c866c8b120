/*
 * Console commands that ask the music manager to play the biome's music or ambient track for the
 * current season.
 */
using UnityEngine;
using Rendania.Services;
using QFSW.QC;

namespace Rendania.Tools.Runtime
{
    public class SounndRuntimeTools : Services.Serviceable
    {
        [Command("sound.next-music", "Plays the next music track for the biome's current season.")]
        public static void PlayNextMusic()
        {
            // The track comes from the biome's music set, chosen for the season the calendar
            // reports at the moment of the call.
            SoundsManager.MusicManager.PlayMusic(Biome.music.GetMusicFor(CalendarService.Season));
        }

        [Command("sound.next-ambient", "Plays the next ambient track for the biome's current season.")]
        public static void PlayNextAmbient()
        {
            SoundsManager.MusicManager.PlayAmbient(Biome.music.GetAmbientFor(CalendarService.Season));
        }
    }
}
