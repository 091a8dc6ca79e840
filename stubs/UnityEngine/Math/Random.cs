// Part of the stand-in for the Unity engine's math: UnityEngine.Random, a seeded xorshift128 generator.
namespace UnityEngine
{
    public static class Random
    {
        private static uint s0, s1, s2, s3;

        static Random() { InitState(0); }

        // The engine calls this at reset so every run draws the same numbers.
        public static void InitState(int seed)
        {
            s0 = (uint)seed;
            s1 = s0 * 1812433253u + 1u;
            s2 = s1 * 1812433253u + 1u;
            s3 = s2 * 1812433253u + 1u;
        }

        private static uint NextUInt()
        {
            uint t = s0 ^ (s0 << 11);
            s0 = s1; s1 = s2; s2 = s3;
            s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
            return s3;
        }

        // 0 to 1, both ends included.
        public static float value
        {
            get { return (NextUInt() & 0x7FFFFFu) / 8388607f; }
        }

        // min included, max included.
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        // min included, max excluded; min when they are equal.
        public static int Range(int min, int max)
        {
            if (min < max) return (int)(min + NextUInt() % (uint)((long)max - min));
            if (min > max) return (int)(min - NextUInt() % (uint)((long)min - max));
            return min;
        }
    }
}
