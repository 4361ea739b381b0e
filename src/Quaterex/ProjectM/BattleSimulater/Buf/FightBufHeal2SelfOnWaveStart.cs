/*
 * Heals on every wave start. OnActive subscribes OnWaveStart to the owner's wave-start event and
 * OnDetach removes it; subclasses change only whom OnWaveStart heals.
 */
using System;

using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Config;


namespace Quaterex.ProjectM.BattleSimulater.Buf
{
    // 在新一波开始时，为自己恢复 "自己生命值上限"的若干百分比
    // 值
    internal class FightBufHeal2SelfOnWaveStart : FightBuf
    {
        protected int m_healPercent;
        public FightBufHeal2SelfOnWaveStart(ConfBufInfo confBufInfo, ulong instanceId, bool canBeRemove = true)
            : base(confBufInfo, instanceId, canBeRemove)
        {
            m_healPercent = m_confBufInfo.ParamList[0];

            // m_healPercent is a whole percent from 0 to 100; any other value throws when the buff
            // is created.
            if (m_healPercent < 0 || m_healPercent > 100)
            {
                throw new ProjectMException(String.Format("Create new buff(BuffId={0}) failed, the range of ParamList[0] is [0,100]", m_confBufInfo.BuffId.ToString()));
            }
        }

        internal override void OnActive()
        {
            m_ownerFightActor.EventOnWaveStart += OnWaveStart;
        }

        internal override void OnDetach()
        {
            m_ownerFightActor.EventOnWaveStart -= OnWaveStart;
        }

        protected virtual void OnWaveStart()
        {
            // Integer division truncates: MaxHP 3000 at 15 percent heals 450, and MaxHP 99 at 1
            // percent heals 0.
            m_ownerFightActor.OnBufEventOnHeal(this, m_ownerFightActor.MaxHP * m_healPercent / 100);
        }
    }
}
