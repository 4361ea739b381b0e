/*
 * Gives a chance to request a skill ball from the battle whenever the owner kills an actor.
 * OnActive subscribes OnKill to the owner's EventOnKill and OnDetach removes it. Each kill draws a
 * roll and, when the roll is below m_rate, calls m_battle.OnBufEventAddSkillBallOnKill with this
 * buf.
 */
using System;
using Quaterex.ProjectM.BattleSimulater.FightActorNs;

namespace Quaterex.ProjectM.BattleSimulater.Buf
{
    class FightBufTakeSkillBallOnKill : FightBuf
    {
        private int m_rate;

        //Param[0] 触发几率 0 - 10000
        public FightBufTakeSkillBallOnKill(
            Config.ConfBufInfo confBufInfo,
            UInt64 instanceId,
            bool canBeRemove = true)
            : base(confBufInfo, instanceId, canBeRemove)
        {
            m_rate = m_confBufInfo.ParamList[0];
        }

        internal override void OnActive()
        {
            m_ownerFightActor.EventOnKill += OnKill;
        }
        internal override void OnDetach()
        {
            m_ownerFightActor.EventOnKill -= OnKill;
        }
        private void OnKill(FightActor deadActor)
        {
            // A rate of 2500 passes only for rolls below 2500, and a rate of 0 never triggers.
            if (m_battle.Random.Next(10000) < m_rate)
            {
                m_battle.OnBufEventAddSkillBallOnKill(this);
            }
        }
    }
}
