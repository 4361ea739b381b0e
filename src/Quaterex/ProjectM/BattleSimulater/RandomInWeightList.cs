/*
 * Picks an index from a list of integer weights, where each index's chance is its weight divided
 * by the total. The random number comes from the given RandomInt, so the pick can be repeated with
 * the same seed.
 */
using System;
using System.Collections.Generic;

namespace Quaterex.ProjectM.BattleSimulater
{
    class RandomInWeightList
    {
        /// <summary>
        /// Draws r in [0,totalWeight) and walks the list, subtracting weights until r falls inside
        /// one. Example: weights [3,5,2] and r=6 skip index 0 (r becomes 3) and return 1. If r
        /// outlasts the list, the last index is returned.
        /// </summary>
        public static int Random(List<int> weightList, int totalWeight, RandomInt rand)
        {
            int r = rand.Next(totalWeight);

            for (int i = 0; i < weightList.Count; ++i)
            {
                if (r < weightList[i])
                    return i;
                r -= weightList[i];
            }

            return weightList.Count - 1;
        }

        /// <summary>
        /// Adds up the weights and then defers to the overload above.
        /// </summary>
        public static int Random(List<int> weightList, RandomInt rand)
        {
            int totalWeight = 0;
            foreach (int w in weightList)
            {
                totalWeight += w;
            }

            return Random(weightList, totalWeight, rand);
        }
    }
}
