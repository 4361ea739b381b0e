/*
 * Enables a property buf only while its owner is idle or moving. The constructor installs
 * TestPropertiesCond as the base class's condition delegate.
 */
using System;
using Quaterex.ProjectM.BattleSimulater.FightActorNs;

namespace Quaterex.ProjectM.BattleSimulater.Buf
{
	class FightBufPropertiesModifyWhenMoveIdle : FightBufPropertiesModify
	{
        public FightBufPropertiesModifyWhenMoveIdle(
			Config.ConfBufInfo confBufInfo, 
			UInt64 instanceId,
            bool canBeRemove = true)
            : base(confBufInfo, instanceId, canBeRemove)
        {
            funTestPropertiesCond = TestPropertiesCond;
        }

        protected bool TestPropertiesCond()
        {
            // Every other state id makes the condition fail, and the state is read afresh on each
            // call.
            if (m_ownerFightActor.GetCurrentStateId() == FightActor.StateId.Idle ||
                m_ownerFightActor.GetCurrentStateId() == FightActor.StateId.Move)
            {
                return true;
            }

            return false;
        }
    }
}
