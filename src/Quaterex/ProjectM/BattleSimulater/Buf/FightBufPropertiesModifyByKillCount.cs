/*
 * Scales a property buf by the number of kills since activation. It counts the owner's own kills
 * when ParamList[0] is nonzero and the team's kills otherwise. OnActive snapshots both baselines,
 * and GetPropertiesById multiplies the base class's value by the difference. TestPropertiesCond
 * always passes, so the kill count alone sets the size of the effect.
 */
using System;

namespace Quaterex.ProjectM.BattleSimulater.Buf
{
    class FightBufPropertiesModifyByKillCount : FightBufPropertiesModify
    {
        private bool m_onlyCountSelfKill;
        private int m_originTeamKillCount;
        private int m_originKillCount;
        
        public FightBufPropertiesModifyByKillCount(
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

        internal override int GetPropertiesById(Config.PropertiesId propertiesId, out bool stable)
        {
            int incValue = 0;
            if (m_onlyCountSelfKill)
            {
                incValue = m_ownerFightActor.KillCount - m_originKillCount;
            }
            else
            {
                incValue = m_battle.GetTeamKillCount(m_ownerFightActor.TeamId) - m_originTeamKillCount;
            }

            // With a base value of 50 and 3 kills since activation the result is 150, while no
            // kills yet gives 0. The stable flag is whatever the base class reports.
            return base.GetPropertiesById(propertiesId, out stable) * incValue;
        }

        protected bool TestPropertiesCond()
        {
            return true;
        }
    }
}
