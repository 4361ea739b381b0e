using System;
using System.Collections.Generic;
using System.Threading;

namespace Quaterex.ProjectM.Core
{
    /// <summary>
    /// One Random per thread, each seeded differently, for presentation effects that need no
    /// shared sequence (the battle simulation keeps its own seeded RandomInt).
    /// </summary>
    public static class ThreadSafeRandom
    {
        [ThreadStatic]
        private static Random _local;

        public static Random ThisThreadsRandom
        {
            get
            {
                if (_local == null)
                {
                    _local = new Random(unchecked(Environment.TickCount * 31 + Thread.CurrentThread.ManagedThreadId));
                }
                return _local;
            }
        }
    }

    public static class ListShuffleExtension
    {
        /// <summary>
        /// Puts the list in a random order in place (Fisher-Yates).
        /// </summary>
        public static void Shuffle<T>(this IList<T> list)
        {
            for (int n = list.Count - 1; n > 0; n--)
            {
                int k = ThreadSafeRandom.ThisThreadsRandom.Next(n + 1);
                T value = list[k];
                list[k] = list[n];
                list[n] = value;
            }
        }
    }
}
