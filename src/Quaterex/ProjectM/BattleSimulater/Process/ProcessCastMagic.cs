/*
 * Cast-magic process: its timeline is loaded from the owner's animation through the base and must
 * contain at least one OnHit event; any other events are allowed alongside it.
 */
using Quaterex.ProjectM.BattleSimulater.FightActorNs;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;

namespace Quaterex.ProjectM.BattleSimulater.Process
{
    [ServerClientAllSame]
    public class ProcessCastMagic : ProcessBase
    {
        public ProcessCastMagic(FightActor ownerActor, ProcessSource source)
            : base(ownerActor, source)
        {
            m_processType = FightProcessType.FightProcessType_CastMagic;
        }

        internal override void CheckProcessData()
        {
            // An empty list already fails the Exists test, so the count check only short-circuits
            // that case.
            if (m_processData.EventList.Count == 0 || !m_processData.EventList.Exists(elem => elem.EventType == ProcessEventType.OnHit))
                throw new ProjectMException("检查ProcessData错误，Type: ProcessCastingEffect, Reason: 该类型的ProcessData必须有类型为OnHit的event");
        }
    }
}
