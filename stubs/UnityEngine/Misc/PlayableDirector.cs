// Stand-in for Unity's UnityEngine.Playables.PlayableDirector (a timeline's tracks are not played: Play sets the
// state to Playing and fires played; time then advances with the frame loop up to duration, where it stops).
using System;

namespace UnityEngine.Playables
{
    public enum PlayState
    {
        Paused = 0,
        Playing = 1
    }

    public enum DirectorWrapMode
    {
        Hold = 0,
        Loop = 1,
        None = 2
    }

    public enum DirectorUpdateMode
    {
        DSPClock = 0,
        GameTime = 1,
        UnscaledGameTime = 2,
        Manual = 3
    }

    public class PlayableDirector : Behaviour
    {
        public event Action<PlayableDirector> played;
        public event Action<PlayableDirector> stopped;

        bool advancing;

        public PlayState state { get; private set; } = PlayState.Paused;
        public double time { get; set; }
        public double duration { get; set; }
        public DirectorWrapMode extrapolationMode { get; set; } = DirectorWrapMode.None;
        public DirectorUpdateMode timeUpdateMode { get; set; } = DirectorUpdateMode.GameTime;

        public void Play()
        {
            if (state == PlayState.Playing)
                return;
            state = PlayState.Playing;
            if (!advancing)
            {
                advancing = true;
                FrameLoop.Updating += Advance;
            }
            played?.Invoke(this);
        }

        public void Stop()
        {
            var wasPlaying = state == PlayState.Playing || time > 0;
            state = PlayState.Paused;
            time = 0;
            StopAdvancing();
            if (wasPlaying)
                stopped?.Invoke(this);
        }

        void StopAdvancing()
        {
            if (!advancing)
                return;
            advancing = false;
            FrameLoop.Updating -= Advance;
        }

        void Advance()
        {
            if (!this)
            {
                StopAdvancing();
                return;
            }
            if (state != PlayState.Playing || !isActiveAndEnabled || timeUpdateMode == DirectorUpdateMode.Manual)
                return;
            // DSPClock advances by unscaled frame time in this stub, whereas Unity's director
            // follows the audio system's DSP clock in that mode.
            time += timeUpdateMode == DirectorUpdateMode.GameTime ? Time.deltaTime : Time.unscaledDeltaTime;
            if (time < duration)
                return;
            switch (extrapolationMode)
            {
                case DirectorWrapMode.Loop:
                    time = duration > 0 ? time % duration : 0;
                    break;
                case DirectorWrapMode.Hold:
                    time = duration;
                    break;
                default:
                    Stop();
                    break;
            }
        }
    }
}
