// Stand-in for Unity's UnityEngine.Random (the engine cannot be had here).
using System;
using Newtonsoft.Json;

namespace UnityEngine
{
    // One shared System.Random; a State is its seed plus the number of draws taken since seeding.
    public class Random
    {
        static int seed = Environment.TickCount;
        static System.Random rng = new System.Random(seed);
        static long draws;

        [Serializable]
        public struct State
        {
            [JsonProperty]
            int seed;
            [JsonProperty]
            long draws;

            internal State(int seed, long draws)
            {
                this.seed = seed;
                this.draws = draws;
            }

            internal int Seed => seed;
            internal long Draws => draws;
        }

        public Random()
        {
        }

        public static State state
        {
            get => new State(seed, draws);
            set
            {
                seed = value.Seed;
                rng = new System.Random(seed);
                for (long i = 0; i < value.Draws; i++)
                {
                    rng.NextDouble();
                }
                draws = value.Draws;
            }
        }

        static double Next()
        {
            draws++;
            return rng.NextDouble();
        }

        public static void InitState(int seed)
        {
            Random.seed = seed;
            rng = new System.Random(seed);
            draws = 0;
        }

        public static float value => (float)Next();

        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * value;

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive < maxExclusive)
            {
                return (int)(minInclusive + (long)(Next() * ((long)maxExclusive - minInclusive)));
            }
            if (minInclusive > maxExclusive)
            {
                return (int)(minInclusive - (long)(Next() * ((long)minInclusive - maxExclusive)));
            }
            return minInclusive;
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                double angle = Next() * 2.0 * Math.PI;
                double radius = Math.Sqrt(Next());
                return new Vector2((float)(Math.Cos(angle) * radius), (float)(Math.Sin(angle) * radius));
            }
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                double z = Next() * 2.0 - 1.0;
                double angle = Next() * 2.0 * Math.PI;
                double r = Math.Sqrt(Math.Max(0.0, 1.0 - z * z));
                return new Vector3((float)(Math.Cos(angle) * r), (float)(Math.Sin(angle) * r), (float)z);
            }
        }

        public static Vector3 insideUnitSphere => onUnitSphere * (float)Math.Cbrt(Next());

        // Uniformly distributed over all rotations.
        public static Quaternion rotationUniform
        {
            get
            {
                double u1 = Next();
                double u2 = Next() * 2.0 * Math.PI;
                double u3 = Next() * 2.0 * Math.PI;
                double a = Math.Sqrt(1.0 - u1);
                double b = Math.Sqrt(u1);
                return new Quaternion((float)(a * Math.Sin(u2)), (float)(a * Math.Cos(u2)), (float)(b * Math.Sin(u3)), (float)(b * Math.Cos(u3)));
            }
        }

        public static Quaternion rotation => rotationUniform;

        public static Color ColorHSV() => ColorHSV(0f, 1f, 0f, 1f, 0f, 1f, 1f, 1f);

        public static Color ColorHSV(float hueMin, float hueMax) => ColorHSV(hueMin, hueMax, 0f, 1f, 0f, 1f, 1f, 1f);

        public static Color ColorHSV(float hueMin, float hueMax, float saturationMin, float saturationMax)
        {
            return ColorHSV(hueMin, hueMax, saturationMin, saturationMax, 0f, 1f, 1f, 1f);
        }

        public static Color ColorHSV(float hueMin, float hueMax, float saturationMin, float saturationMax, float valueMin, float valueMax)
        {
            return ColorHSV(hueMin, hueMax, saturationMin, saturationMax, valueMin, valueMax, 1f, 1f);
        }

        public static Color ColorHSV(float hueMin, float hueMax, float saturationMin, float saturationMax, float valueMin, float valueMax, float alphaMin, float alphaMax)
        {
            float h = Mathf.Lerp(hueMin, hueMax, value);
            float s = Mathf.Lerp(saturationMin, saturationMax, value);
            float v = Mathf.Lerp(valueMin, valueMax, value);
            Color color = Color.HSVToRGB(h, s, v, true);
            color.a = Mathf.Lerp(alphaMin, alphaMax, value);
            return color;
        }
    }
}
