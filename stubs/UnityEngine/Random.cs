// Part of the plain stand-in of the Unity engine: UnityEngine.Random, seeded so that runs repeat.

namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random(0);

        // The frame loop reseeds here.
        internal static void Reset(int seed) { rng = new System.Random(seed); }

        // In [0, 1], both ends included.
        public static float value => rng.Next(0x1000001) / (float)0x1000000;

        // max is excluded; max == min gives min; max < min gives a value in (max, min].
        public static int Range(int min, int max)
        {
            if (max > min) return (int)(min + rng.NextInt64((long)max - min));
            return (int)(min - rng.NextInt64((long)min - max));
        }

        // Both ends included.
        public static float Range(float min, float max) => min + (max - min) * value;

        public static Vector2 insideUnitCircle
        {
            get
            {
                double angle = rng.NextDouble() * 2.0 * System.Math.PI;
                double radius = System.Math.Sqrt(rng.NextDouble());
                return new Vector2((float)(radius * System.Math.Cos(angle)), (float)(radius * System.Math.Sin(angle)));
            }
        }
    }
}
