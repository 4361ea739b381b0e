/*
 * Two-hit slash: its data is looked up under its own type and must be exactly two OnHit events,
 * the first with index 0 and the second with index 1, in that list order. The base passes each
 * index to the source when that event's time comes.
 */
using Quaterex.ProjectM.BattleSimulater.FightActorNs;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;

namespace Quaterex.ProjectM.BattleSimulater.Process
{
    [ServerClientAllSame]
    class ProcessSlashTwice : ProcessSlash
    {
        public ProcessSlashTwice(FightActor ownerActor, ProcessSource source)
            : base(ownerActor, source)
        {
            m_processType = FightProcessType.FightProcessType_SlashTwice;
        }

        internal override void CheckProcessData()
        {
            if (m_processData.EventList.Count != 2 ||
                m_processData.EventList[0].EventType != ProcessEventType.OnHit ||
                m_processData.EventList[0].Index != 0 ||
                m_processData.EventList[1].EventType != ProcessEventType.OnHit ||
                m_processData.EventList[1].Index != 1)
                throw new ProjectMException("检查ProcessData错误，Type: ProcessSlash, Reason: 该类型的ProcessData只能有2个event，且event类型必须为OnHit, Index必须为0 1");
        }
    }
}
