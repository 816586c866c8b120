// Stand-in for Unity's Animator, RuntimeAnimatorController and AnimationClip (no animation is played: the state
// asked for and the parameters set are kept).
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length { get; set; }
    }

    public class RuntimeAnimatorController : Object
    {
        protected RuntimeAnimatorController() { }

        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        // A scene's animator holds its controller: a blank one (no clips) here.
        public RuntimeAnimatorController runtimeAnimatorController { get; set; } = CreateBlankController();

        static RuntimeAnimatorController CreateBlankController()
            => (RuntimeAnimatorController)System.Activator.CreateInstance(typeof(RuntimeAnimatorController), true);

        // The state last asked for with Play.
        internal string currentStateName { get; private set; }

        public void Play(string stateName) => Play(stateName, -1, float.NegativeInfinity);

        public void Play(string stateName, int layer, float normalizedTime) => currentStateName = stateName;

        public void SetBool(string name, bool value) => parameters[name] = value;

        // A trigger stays set until a transition would consume it: no transition runs here, so until reset.
        public void SetTrigger(string name) => parameters[name] = true;
    }
}
