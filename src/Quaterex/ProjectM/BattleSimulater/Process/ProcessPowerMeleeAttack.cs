/*
 * Power melee attack: a slash under its own process type. Its data is looked up under that type,
 * while ProcessSlash's single-OnHit rule still applies.
 */
using Quaterex.ProjectM.BattleSimulater.FightActorNs;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;

namespace Quaterex.ProjectM.BattleSimulater.Process
{
    [ServerClientAllSame]
    class ProcessPowerMeleeAttack : ProcessSlash
    {
        public ProcessPowerMeleeAttack(FightActor ownerActor, ProcessSource source)
            : base(ownerActor, source)
        {
            m_processType = FightProcessType.FightProcessType_PowerMeleeAttack;
        }
    }
}
