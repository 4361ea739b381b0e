/*
 * Power range attack: a shoot under its own process type. Its data is looked up under that type,
 * while ProcessShoot's single-OnHit rule still applies.
 */
using Quaterex.ProjectM.BattleSimulater.FightActorNs;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;

namespace Quaterex.ProjectM.BattleSimulater.Process
{
    [ServerClientAllSame]
    class ProcessPowerRangeAttack : ProcessShoot
    {
        public ProcessPowerRangeAttack(FightActor ownerActor, ProcessSource source)
            : base(ownerActor, source)
        {
            m_processType = FightProcessType.FightProcessType_PowerRangeAttack;
        }
    }
}
