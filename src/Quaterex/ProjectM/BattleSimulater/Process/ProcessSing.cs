/*
 * Sing process with no timeline data. It runs for m_singTime, set through the two-argument
 * SetupBeforeStart, and sends periodic OnHit events to the source, ending once that time is
 * reached.
 */
using Quaterex.ProjectM.BattleSimulater.FightActorNs;
using Quaterex.ProjectM.BattleSimulater.Skill;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;

namespace Quaterex.ProjectM.BattleSimulater.Process
{
    [ServerClientAllSame]
    class ProcessSing : ProcessBase
    {
        protected int m_nextCheckTime;
        protected int m_singTime;

        public ProcessSing(FightActor ownerActor, ProcessSource source)
            : base(ownerActor, source)
        {
            m_needProcessData = false;
            m_processType = FightProcessType.FightProcessType_Sing;
        }

        internal virtual void SetupBeforeStart(int direction, int singTime)
        {
            base.SetupBeforeStart(direction);
            m_singTime = singTime;
        }

        internal override bool OnTick(int detalTime)
        {
            if (!base.OnTick(detalTime))
                return false;

            // A singTime of 0 ends on the first tick without any event.
            if (m_currTime >= m_singTime)
            {
                OnEnd();
                return false;
            }
            // Zero means no check is scheduled yet, so the first tick only schedules and fires
            // nothing. For example, with detalTime 100 and singTime 1200, OnHit fires at 200, 600
            // and 1100, and the tick that reaches 1200 ends the process.
            if (m_nextCheckTime == 0)
            {
                m_nextCheckTime = m_currTime;
                return true;
            }
            if (m_nextCheckTime > m_currTime)
                return true;

            m_nextCheckTime += 500;
            m_source.OnProcessEvent(this, ProcessEventType.OnHit, 0);
            return true;
        }
    }
}
