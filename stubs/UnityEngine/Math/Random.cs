// Stand-in for UnityEngine.Random: Unity's xorshift128 generator and its Range semantics.
using System;

namespace UnityEngine
{
    public static class Random
    {
        [Serializable]
        public struct State { internal uint s0, s1, s2, s3; }

        static State s = Seeded(Environment.TickCount);

        static State Seeded(int seed)
        {
            State n;
            n.s0 = (uint)seed;
            n.s1 = n.s0 * 1812433253u + 1u;
            n.s2 = n.s1 * 1812433253u + 1u;
            n.s3 = n.s2 * 1812433253u + 1u;
            return n;
        }

        public static State state { get => s; set => s = value; }

        public static void InitState(int seed) { s = Seeded(seed); }

        static uint Next()
        {
            uint t = s.s0 ^ (s.s0 << 11);
            s.s0 = s.s1; s.s1 = s.s2; s.s2 = s.s3;
            s.s3 = s.s3 ^ (s.s3 >> 19) ^ t ^ (t >> 8);
            return s.s3;
        }

        public static float value => (Next() & 0x7FFFFFu) / 8388607f;

        public static float Range(float min, float max) => min + (max - min) * value;

        public static int Range(int min, int max)
        {
            if (min == max) return min;
            uint r = Next();
            return max > min ? min + (int)(r % (uint)(max - min)) : min - (int)(r % (uint)(min - max));
        }
    }
}
