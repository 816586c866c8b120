// Stand-in for Unity's AudioSource, AudioClip and AudioListener (no sound plays: a source is "playing" for its
// clip's length, from the frame loop's clock, and volumes are kept). A clip's samples come from its data file under
// Resources (e.g. {"samples": 7938000}, three minutes); a clip that no file describes lasts no time.
using Newtonsoft.Json;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        AudioClip() { }

        [JsonProperty]
        public int samples { get; private set; }
        public int frequency { get; private set; } = 44100;
        public float length => frequency > 0 ? (float)samples / frequency : 0f;
    }

    public sealed class AudioSource : Behaviour
    {
        bool playing;
        bool paused;
        float startedAt;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }

        float Elapsed => (Time.unscaledTime - startedAt) * Mathf.Abs(pitch);

        public bool isPlaying => playing && !paused && clip != null && (loop || Elapsed < clip.length);

        public void Play()
        {
            if (clip == null)
                return;
            playing = true;
            paused = false;
            startedAt = Time.unscaledTime;
        }

        public void Stop()
        {
            playing = false;
            paused = false;
        }
    }

    public sealed class AudioListener : Behaviour
    {
        static float globalVolume = 1f;

        public static float volume
        {
            get => globalVolume;
            set => globalVolume = Mathf.Clamp01(value);
        }
    }
}
