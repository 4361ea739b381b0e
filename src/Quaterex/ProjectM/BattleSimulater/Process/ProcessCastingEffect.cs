/*
 * Process whose timeline is looked up by an effect name given at construction rather than by the
 * owner's animation name. Its timeline must contain at least one OnHit event.
 * ProcessFallingObjectEffect reuses this lookup.
 */
using System;
using Quaterex.ProjectM.BattleSimulater.FightActorNs;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;

namespace Quaterex.ProjectM.BattleSimulater.Process
{
    [ServerClientAllSame]
    class ProcessCastingEffect : ProcessBase
    {
        protected string m_effect;

        internal ProcessCastingEffect(FightActor ownerActor, ProcessSource source, string effect)
            : base(ownerActor, source)
        {
            m_processType = FightProcessType.FightProcessType_CastingEffect;
            m_effect = effect;
        }

        /// <summary>
        /// Replaces base.OnStart without calling it. Data is always loaded here, whatever
        /// m_needProcessData says, and the time reset and OnProcessStart notice are repeated, so
        /// changes to the base start sequence must be mirrored in this method.
        /// </summary>
        internal override void OnStart()
        {
            m_processData = BattleSimulaterManager.ProcessDataLoader.GetProcessData(m_effect, m_processType);
            if (m_processData == null)
                throw new ProcessDataNotFoundException(string.Empty, m_effect, m_processType);

            m_currTime = 0;
            m_lastTickTime = 0;
            m_source.OnProcessStart(this);
        }

        internal override void CheckProcessData()
        {
            if (m_processData.EventList.Count == 0 || !m_processData.EventList.Exists(elem => elem.EventType == ProcessEventType.OnHit))
                throw new ProjectMException("检查ProcessData错误，Type: ProcessCastingEffect, Reason: 该类型的ProcessData必须有类型为OnHit的event");
        }
    }
}
