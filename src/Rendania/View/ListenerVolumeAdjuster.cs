/*
 * Keeps the audio listener volume equal to the master volume setting, and on focus changes sets it
 * to zero when the window loses focus and muting in the background is turned on.
 */
using UniRx;
using UnityEngine;

namespace Rendania.View
{
    public class ListenerVolumeAdjuster : GameMB
    {
        public void Start()
        {
            MB.ClientPrefsService.MasterVolume
                .Subscribe(volume => AudioListener.volume = volume)
                .AddTo(this);
        }

        void OnApplicationFocus(bool hasFocus)
        {
            // Skipped until a Controller exists, since the volume setting is read through
            // services.
            if (MB.Controller != null)
                AudioListener.volume = GetVolume(hasFocus);
        }

        float GetVolume(bool hasFocus)
        {
            if (hasFocus || !MB.ClientPrefsService.MuteInBackground.Value)
                return MB.ClientPrefsService.MasterVolume.Value;

            return 0;
        }
    }
}
