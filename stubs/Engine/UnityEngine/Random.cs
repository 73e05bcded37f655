// Stand-in for Unity's UnityEngine.Random: one generator, seeded by the environment variable
// GAME_SEED (default 1) so that runs repeat exactly.
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static readonly System.Random _generator = new System.Random(SeedFromEnvironment());

        // A number from 0 to 1.
        public static float value { get { return (float)_generator.NextDouble(); } }

        // A point inside the circle of radius 1, spread evenly over its area.
        public static Vector2 insideUnitCircle
        {
            get
            {
                double angle = _generator.NextDouble() * 2.0 * Math.PI;
                double radius = Math.Sqrt(_generator.NextDouble());
                return new Vector2((float)(Math.Cos(angle) * radius), (float)(Math.Sin(angle) * radius));
            }
        }

        // A float from min to max, both included.
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        // An int from min up to but not including max; min when max is not above it.
        public static int Range(int min, int max)
        {
            return max > min ? _generator.Next(min, max) : min;
        }

        private static int SeedFromEnvironment()
        {
            int seed;
            string text = Environment.GetEnvironmentVariable("GAME_SEED");
            return int.TryParse(text, out seed) ? seed : 1;
        }
    }
}
