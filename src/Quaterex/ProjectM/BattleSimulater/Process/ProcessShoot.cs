/*
 * Shoot process: its timeline, loaded from the owner's animation, must be exactly one OnHit event
 * with index 0.
 */
using System;
using Quaterex.ProjectM.BattleSimulater.FightActorNs;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;

namespace Quaterex.ProjectM.BattleSimulater.Process
{
    [ServerClientAllSame]
    class ProcessShoot : ProcessBase
    {
        public ProcessShoot(FightActor ownerActor, ProcessSource source)
            : base(ownerActor, source)
        {
            m_processType = FightProcessType.FightProcessType_Shoot;
        }

        internal override void CheckProcessData()
        {
            // Every failure here, whether the rule breach above or an exception from reading the
            // list, surfaces as a ProjectMException with the general EventList message.
            try
            {
                if (m_processData.EventList.Count != 1 ||
                    m_processData.EventList[0].EventType != ProcessEventType.OnHit ||
                    m_processData.EventList[0].Index != 0)
                    throw new ProjectMException("检查ProcessData错误，Type: ProcessShoot, Reason: 该类型的ProcessData只能有一个event，且event类型必须为OnHit, Index必须为0");
            }
            catch (Exception)
            {
                throw new ProjectMException("检查ProcessData错误，Type: ProcessShoot, Reason: ProcessData的EventList错误。");
            }
        }
    }
}
