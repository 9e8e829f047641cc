// Stand-in for UnityEngine.Random on one System.Random, re-seeded (fixed seed) by EngineLoop.Reset.
// Does not do: Unity's generator or sequences, state save/restore, rotations, colours.
using System;

namespace UnityEngine
{
    public static class Random
    {
        const int Seed = 12345;
        static System.Random s_rng = new System.Random(Seed);

        // [min, max) for ints; min when max <= min.
        public static int Range(int min, int max) => max <= min ? min : s_rng.Next(min, max);

        // [min, max] for floats.
        public static float Range(float min, float max) => min + (max - min) * (float)s_rng.NextDouble();

        public static Vector2 insideUnitCircle
        {
            get
            {
                double a = s_rng.NextDouble() * 2.0 * Math.PI, r = Math.Sqrt(s_rng.NextDouble());
                return new Vector2((float)(r * Math.Cos(a)), (float)(r * Math.Sin(a)));
            }
        }

        internal static void ResetState() => s_rng = new System.Random(Seed);
    }
}
