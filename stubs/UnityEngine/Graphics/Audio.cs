// Stand-in for Unity's AudioSource, AudioClip and AudioListener (no sound plays: a source is "playing" for its
// clip's length, from the frame loop's clock, and volumes are kept).
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        AudioClip() { }

        public int samples { get; private set; }
        public int frequency { get; private set; } = 44100;
        public int channels { get; private set; } = 2;
        public float length => frequency > 0 ? (float)samples / frequency : 0f;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
            => new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
    }

    public sealed class AudioSource : Behaviour
    {
        bool playing;
        bool paused;
        float startedAt;
        float pausedAt;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }

        float Elapsed => (Time.unscaledTime - startedAt) * Mathf.Abs(pitch);

        public bool isPlaying => playing && !paused && clip != null && (loop || Elapsed < clip.length);

        public float time
        {
            get => isPlaying ? (loop && clip.length > 0f ? Elapsed % clip.length : Elapsed) : 0f;
            set => startedAt = Time.unscaledTime - value / Mathf.Max(Mathf.Abs(pitch), 0.0001f);
        }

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

        public void Pause()
        {
            if (!playing || paused)
                return;
            pausedAt = Time.unscaledTime;
            paused = true;
        }

        public void UnPause()
        {
            if (!paused)
                return;
            startedAt += Time.unscaledTime - pausedAt;
            paused = false;
        }

        public void PlayOneShot(AudioClip clip) { }

        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public sealed class AudioListener : Behaviour
    {
        static float globalVolume = 1f;

        public static float volume
        {
            get => globalVolume;
            set => globalVolume = Mathf.Clamp01(value);
        }

        public static bool pause { get; set; }
    }
}
