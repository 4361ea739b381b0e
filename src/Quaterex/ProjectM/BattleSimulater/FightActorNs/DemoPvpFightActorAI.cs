/*
 * AI for demo PvP fight actors that adds nothing to FightActorAIBase and passes null as its second
 * constructor argument.
 */
using Quaterex.ProjectM.BattleSimulater.Buf;
using Quaterex.ProjectM.BattleSimulater.Process;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;

namespace Quaterex.ProjectM.BattleSimulater.FightActorNs
{
    internal class DemoPvpFightActorAI : FightActor.FightActorAIBase
    {
        internal DemoPvpFightActorAI(FightActor actor) : base(actor, null)
        {
        }
    }
}
