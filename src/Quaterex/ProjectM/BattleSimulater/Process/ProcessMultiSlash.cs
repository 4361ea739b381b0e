/*
 * Multi-slash process: a slash whose timeline must open with an OnHit event and contain an OnEnd
 * event at some later position.
 */
using Quaterex.ProjectM.BattleSimulater.FightActorNs;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;

namespace Quaterex.ProjectM.BattleSimulater.Process
{
    [ServerClientAllSame]
    class ProcessMultiSlash : ProcessSlash
    {
        public ProcessMultiSlash(FightActor ownerActor, ProcessSource source)
            : base(ownerActor, source)
        {
            m_processType = FightProcessType.FightProcessType_MultiSlash;
        }

        internal override void CheckProcessData()
        {
            bool containOnEnd = false;
            if (m_processData.EventList.Count < 2)
                containOnEnd = false;
            // Passes only when event 0 is OnHit and some later event is OnEnd; lists of zero or
            // one event never set the flag. Events between the first and the OnEnd are not
            // examined.
            for (int i = 0; i < m_processData.EventList.Count; ++i)
            {
                if (i == 0 && m_processData.EventList[i].EventType != ProcessEventType.OnHit)
                {
                    containOnEnd = false;
                    break;
                }
                if (i > 0 && m_processData.EventList[i].EventType == ProcessEventType.OnEnd)
                {
                    containOnEnd = true;
                    break;
                }
            }

            if (!containOnEnd)
                throw new ProjectMException("检查ProcessData错误，Type: ProcessMultiSlash, Reason: 该类型的ProcessData的event中必须有一个以上的OnHit，且能找到一个OnEnd结束");
        }
    }
}
