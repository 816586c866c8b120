// Stand-in for Unity's UnityEngine.Pose (the engine cannot be had here).
using System;
using System.Globalization;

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

        public override bool Equals(object obj) => obj is Pose p && Equals(p);

        public bool Equals(Pose other) => position == other.position && rotation == other.rotation;

        public override int GetHashCode() => position.GetHashCode() * 397 ^ rotation.GetHashCode();

        public override string ToString() => ToString(null, null);

        public string ToString(string format, IFormatProvider formatProvider)
        {
            formatProvider ??= CultureInfo.InvariantCulture.NumberFormat;
            return "(" + position.ToString(format, formatProvider) + ", " + rotation.ToString(format, formatProvider) + ")";
        }
    }
}
