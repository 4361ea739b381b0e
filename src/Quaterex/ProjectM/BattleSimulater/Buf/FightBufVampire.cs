/*
 * Stores a heal percentage read from ParamList[0] and exposes it through the read-only HealPercent
 * property. The buf has no event hooks of its own, so the value matters only to code that reads
 * it.
 */
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;
using System;

namespace Quaterex.ProjectM.BattleSimulater.Buf
{
    internal class FightBufVampire : FightBuf
    {
        private int m_healPercent;
        // Param[0] 增幅比例 1 - 100
        internal FightBufVampire(
            Config.ConfBufInfo confBufInfo,
            UInt64 instanceId,
            bool canBeRemove = true)
            : base(confBufInfo, instanceId, canBeRemove)
        {
            // The value is stored as given, with no range check.
            m_healPercent = m_confBufInfo.ParamList[0];
        }

        internal int HealPercent
        {
            get
            {
                return m_healPercent;
            }
        }
    }
}
