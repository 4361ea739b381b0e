/*
 * Battle simulation context for PvP; it adds nothing to BattleSimCtx.
 */
using Quaterex.ProjectM.BattleSimulater.FightActorNs;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Config;

namespace Quaterex.ProjectM.BattleSimulater
{
    public class PvpBattleSimCtx : BattleSimCtx
    {
        public PvpBattleSimCtx()
        {
        }
    }
}
