// Stand-in for Unity's ParticleSystem (no particle is simulated or drawn: the module settings that the game sets are kept).
namespace UnityEngine
{
    public enum ParticleSystemStopBehavior
    {
        StopEmittingAndClear = 0,
        StopEmitting = 1
    }

    public sealed class ParticleSystem : Component
    {
        public struct MinMaxGradient
        {
            public MinMaxGradient(Color color) => this.color = color;

            public Color color { get; set; }

            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
        }

        // Module state, kept on the system as Unity does (the modules are views on it).
        MinMaxGradient startColor = Color.white;
        bool emissionEnabled = true;

        public float time { get; set; }

        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);

        ParticleSystem[] Systems(bool withChildren)
            => withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };

        public void Play() => Play(true);

        /// <summary>
        /// This body is empty, so nothing starts, unlike Unity, which starts the system (and its
        /// children when asked) emitting particles.
        /// </summary>
        public void Play(bool withChildren) { }

        public void Stop() => Stop(true, ParticleSystemStopBehavior.StopEmitting);

        /// <summary>
        /// Here only time is reset, and only for the clearing behavior, whereas Unity's Stop halts
        /// emission and, with StopEmittingAndClear, also removes the live particles.
        /// </summary>
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
        {
            foreach (var ps in Systems(withChildren))
                if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear)
                    ps.time = 0f;
        }

        public void Clear() => Clear(true);

        public void Clear(bool withChildren)
        {
            foreach (var ps in Systems(withChildren))
                ps.time = 0f;
        }

        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system) => this.system = system;

            public MinMaxGradient startColor { get => system.startColor; set => system.startColor = value; }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system) => this.system = system;

            public bool enabled { get => system.emissionEnabled; set => system.emissionEnabled = value; }
        }
    }
}
