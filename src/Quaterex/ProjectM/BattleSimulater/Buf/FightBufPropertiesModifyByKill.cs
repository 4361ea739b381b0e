/*
 * Makes a property buf's condition depend on kills made after the buf becomes active. ParamList[0]
 * picks which kills count: the owner's own when it is nonzero, the whole team's when it is zero.
 * OnActive records both counts as a baseline, and TestPropertiesCond compares the chosen current
 * count against it.
 */
using System;

namespace Quaterex.ProjectM.BattleSimulater.Buf
{
    class FightBufPropertiesModifyByKill : FightBufPropertiesModify
    {
        private bool m_onlyCountSelfKill = false;
        private int m_originTeamKillCount;
        private int m_originKillCount;
        
        public FightBufPropertiesModifyByKill(
            Config.ConfBufInfo confBufInfo,
            UInt64 instanceId,
            bool canBeRemove = true)
            : base(confBufInfo, instanceId, canBeRemove)
        {
            m_onlyCountSelfKill = m_confBufInfo.ParamList[0] != 0;
            funTestPropertiesCond = TestPropertiesCond;
        }

        internal override void OnActive()
        {
            m_originTeamKillCount = m_battle.GetTeamKillCount(m_ownerFightActor.TeamId);
            m_originKillCount = m_ownerFightActor.KillCount;
        }

        protected bool TestPropertiesCond()
        {
            // A single new kill after activation turns the condition on: with a baseline of 3, a
            // current count of 4 passes.
            if (m_onlyCountSelfKill)
            {
                return m_ownerFightActor.KillCount > m_originKillCount;
            }
            else
            {
                return m_battle.GetTeamKillCount(m_ownerFightActor.TeamId) > m_originTeamKillCount;
            }
        }
    }
}
