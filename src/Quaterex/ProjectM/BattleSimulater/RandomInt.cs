/*
 * Seeded integer generator that gives the same sequence for the same seed, so the battle
 * simulation can be replayed. It is a lagged subtractive generator: a 55-entry state table, two
 * indexes 24 apart, and values kept in [0, MOD).
 */
using System.Diagnostics;

namespace Quaterex.ProjectM.BattleSimulater
{
    public class RandomInt
    {

        private static int MOD = 1000000000;
        /// <summary>
        /// Ring of 55 values; each output replaces state[si].
        /// </summary>
        private int[] state = new int[55];
        private int si;
        private int sj;

        internal RandomInt(int seed)
        {
            this.SetSeed(seed);
        }

        /// <summary>
        /// Seeds state[0] from the seed, then fills the rest in steps of 21 mod 55 (21, 42, 8, ...)
        /// with running differences. It sets the lags to 0 and 24 and throws away 165 outputs,
        /// three passes over the table, to mix the state.
        /// </summary>
        private void SetSeed(int seed)
        {
            int s = seed;

            state[0] = s % MOD;
            int prev= 1, count, j;
            for (count = 1, j = 21; count < 55; ++count, j += 21)
            {
                if (j >= 55) j -= 55;
                state[j] = prev;
                if ((prev = s - prev) < 0) prev += MOD;
                s = state[j];
            }

            si = 0;
            sj = 24;
            for (int i = 0; i < 165; ++i) { Next(); }
        }

        internal int Next()
        {
            // si and sj move down together and stay 24 apart after seeding, so they are equal only
            // in a never-seeded state. In that case it asserts and seeds with 0.
            if (si == sj)
            {
                Debug.Assert(false, "Uninitialized RandomInt instance.");
                SetSeed(0);
            }

            if (0 == si) { si = 54; } else { si--; }
            if (0 == sj) { sj = 54; } else { sj--; }
            // Difference of the two lagged entries, brought back into [0, MOD) and stored back
            // into the table.
            int ret = state[si] - state[sj];
            while (ret < 0) ret += MOD;
            return state[si] = ret;
        }

        /// <summary>
        /// Result is in [0, max) for a positive max, by taking the remainder of Next.
        /// </summary>
        internal int Next(int max)
        {
            return this.Next() % max;
        }
    }
}
