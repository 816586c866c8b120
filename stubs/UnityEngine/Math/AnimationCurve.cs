// Stand-in for Unity's AnimationCurve and Keyframe: a curve through keys, evaluated with Hermite interpolation by the
// keys' tangents, clamped before the first and after the last key.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;
    }

    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys = new Keyframe[0];

        public AnimationCurve() { }

        public float Evaluate(float time)
        {
            if (keys.Length == 0)
                return 0f;
            if (time <= keys[0].time)
                return keys[0].value;
            var last = keys[keys.Length - 1];
            if (time >= last.time)
                return last.value;
            var i = 1;
            while (keys[i].time < time)
                i++;
            var a = keys[i - 1];
            var b = keys[i];
            var span = b.time - a.time;
            var t = (time - a.time) / span;
            var t2 = t * t;
            var t3 = t2 * t;
            return (2 * t3 - 3 * t2 + 1) * a.value + (t3 - 2 * t2 + t) * a.outTangent * span
                   + (-2 * t3 + 3 * t2) * b.value + (t3 - t2) * b.inTangent * span;
        }
    }
}
