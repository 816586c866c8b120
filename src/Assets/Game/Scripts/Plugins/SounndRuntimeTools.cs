using UnityEngine;
using Rendania.Services;

namespace Rendania.Tools.Runtime
{
    public class SounndRuntimeTools : Services.Serviceable
    {
        public static void PlayNextMusic()
        {
            SoundsManager.MusicManager.PlayMusic(Biome.music.GetMusicFor(CalendarService.Season));
        }

        public static void PlayNextAmbient()
        {
            SoundsManager.MusicManager.PlayAmbient(Biome.music.GetAmbientFor(CalendarService.Season));
        }
    }
}
