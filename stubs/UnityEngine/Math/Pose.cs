// Stand-in for Unity's UnityEngine.Pose (the engine cannot be had here).
using System;
using System.Globalization;
using Newtonsoft.Json;

namespace UnityEngine
{
    [Serializable]
    public struct Pose : IEquatable<Pose>, IFormattable
    {
        public Vector3 position;
        public Quaternion rotation;

        public Pose(Vector3 position, Quaternion rotation)
        {
            this.position = position;
            this.rotation = rotation;
        }

        public static Pose identity => new Pose(Vector3.zero, Quaternion.identity);

        [JsonIgnore]
        public Vector3 forward => rotation * Vector3.forward;

        [JsonIgnore]
        public Vector3 right => rotation * Vector3.right;

        [JsonIgnore]
        public Vector3 up => rotation * Vector3.up;

        public Pose GetTransformedBy(Pose lhs) => new Pose(lhs.position + lhs.rotation * position, lhs.rotation * rotation);

        public static bool operator ==(Pose a, Pose b) => a.position == b.position && a.rotation == b.rotation;
        public static bool operator !=(Pose a, Pose b) => !(a == b);

        public override bool Equals(object obj) => obj is Pose p && Equals(p);

        public bool Equals(Pose other) => position == other.position && rotation == other.rotation;

        public override int GetHashCode() => position.GetHashCode() * 397 ^ rotation.GetHashCode();

        public override string ToString() => ToString(null, null);

        public string ToString(string format) => ToString(format, null);

        public string ToString(string format, IFormatProvider formatProvider)
        {
            formatProvider ??= CultureInfo.InvariantCulture.NumberFormat;
            return "(" + position.ToString(format, formatProvider) + ", " + rotation.ToString(format, formatProvider) + ")";
        }
    }
}
