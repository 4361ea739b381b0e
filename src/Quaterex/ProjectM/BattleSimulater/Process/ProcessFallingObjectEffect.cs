/*
 * Falling-object effect process: its timeline is loaded by effect name through
 * ProcessCastingEffect and must have exactly two events.
 */
using Quaterex.ProjectM.BattleSimulater.FightActorNs;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;

namespace Quaterex.ProjectM.BattleSimulater.Process
{
    [ServerClientAllSame]
    class ProcessFallingObjectEffect : ProcessCastingEffect
    {
        public ProcessFallingObjectEffect(FightActor ownerActor, ProcessSource source, string effect)
            : base(ownerActor, source, effect)
        {
            m_processType = FightProcessType.FightProcessType_FallingObjectEffect;
        }

        internal override void CheckProcessData()
        {
            // The two Exists tests ask for different event types. Passing therefore means the list
            // is exactly one OnHit with index 0 and one OnNext with index 0, in either order.
            if (m_processData.EventList.Count != 2 ||
                !(m_processData.EventList.Exists(elem => elem.EventType == ProcessEventType.OnHit && elem.Index == 0) &&
                m_processData.EventList.Exists(elem => elem.EventType == ProcessEventType.OnNext && elem.Index == 0)))
                throw new ProjectMException("检查ProcessData错误，Type: ProcessFallingObjectEffect, Reason: 该类型的ProcessData只能有一个index == 0的onHit与一个index == 0的onNext");
        }
    }
}
