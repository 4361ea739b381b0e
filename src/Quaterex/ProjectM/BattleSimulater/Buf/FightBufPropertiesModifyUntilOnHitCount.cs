/*
 * Keeps a property buf in effect until its owner has been hit by skills a configured number of
 * times, taken from ParamList[0]. OnActive subscribes to the owner's EventOnHitBySkill and
 * OnDetach unsubscribes, so the counter grows only between those two calls.
 */
using System;
using Quaterex.ProjectM.BattleSimulater.Skill;
using Quaterex.ProjectM.BattleSimulater.FightActorNs;

namespace Quaterex.ProjectM.BattleSimulater.Buf
{
    class FightBufPropertiesModifyUntilOnHitCount : FightBufPropertiesModify
    {
        private Int32 m_hitCountMax;
        private Int32 m_hitCountCurr = 0;

        public FightBufPropertiesModifyUntilOnHitCount(
			Config.ConfBufInfo confBufInfo, 
			UInt64 instanceId,
            bool canBeRemove = true)
            : base(confBufInfo, instanceId, canBeRemove)
        {
            m_hitCountMax = m_confBufInfo.ParamList[0];

            funTestPropertiesCond = TestPropertiesCond;
        }

        internal override void OnActive()
        {
            m_ownerFightActor.EventOnHitBySkill += OnHitBySkill;
        }

        internal override void OnDetach()
        {
            m_ownerFightActor.EventOnHitBySkill -= OnHitBySkill;
        }


        private void OnHitBySkill(FightActor srcActor, ActiveSkill skill, Int32 damage)
        {
            // The count never resets, so once the limit is reached the condition stays off.
            ++m_hitCountCurr;
        }

        protected bool TestPropertiesCond()
        {
            // With a maximum of 3, the condition holds through the first two hits and fails from
            // the third on. A maximum of 0 or below never holds.
            return m_hitCountCurr < m_hitCountMax;
        }
    }
}
