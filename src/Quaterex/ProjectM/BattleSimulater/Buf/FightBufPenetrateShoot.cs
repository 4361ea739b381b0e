/*
 * Penetrating-shot buff that maps how many times the same target has been hit to a damage
 * multiplier taken from ParamList, in order.
 */
using System;
using System.Collections.Generic;

using Quaterex.ProjectM.Config;

namespace Quaterex.ProjectM.BattleSimulater.Buf
{/// <summary>
 /// 简单直接的说，就是一共有几个元素，每个元素对应一个数字，把这些元素（数字按顺序）保存好。首次命中对象是第一个元素，那么这次命中的伤害是第一个元素对应的数字。第二次命中同一个对象是第二个元素，那么这次命中的伤害就是第二个元素对应的数字。以此类推，直到最后一个元素，命中对象后造成的伤害用最后一个元素对应的数字
 /// </summary>
    internal class FightBufPenetrateShoot : FightBuf
    {
        private List<int> m_damageMultiList = new List<int>();

        public FightBufPenetrateShoot(ConfBufInfo confBufInfo, ulong instanceId, bool canBeRemove = true)
            : base(confBufInfo, instanceId, canBeRemove)
        {
            foreach (int value in m_confBufInfo.ParamList)
            {
                m_damageMultiList.Add(value);
            }
        }

        /// <summary>
        /// With a list of 10000, 8000, 6000, count 2 gives 8000, count 5 is clamped to the last
        /// entry, 6000, and count 0 or below gives 10000. An empty list makes any positive count
        /// index -1, which List&lt;int&gt; rejects.
        /// </summary>
        internal int GetDamageMultiByOnHitCount(int count)
        {
            if (count <= 0)
            {
                return 10000; // 默认 1.0
            }
            if (count > m_damageMultiList.Count)
            {
                count = m_damageMultiList.Count;
            }
            return m_damageMultiList[count - 1];
        }
    }
}
