/*
 * At each wave start, heals every actor in the owner's team list by m_healPercent of that actor's
 * own MaxHP, using the base class's event subscription.
 */
using System.Collections.Generic;

using Quaterex.ProjectM.Config;

namespace Quaterex.ProjectM.BattleSimulater.Buf
{
    // 在新一波开始时，为队友恢复 "自己生命值上限"的若干百分比
    // 值
    internal class FightBufHeal2TeamOnWaveStart : FightBufHeal2SelfOnWaveStart
    {
        public FightBufHeal2TeamOnWaveStart(ConfBufInfo confBufInfo, ulong instanceId, bool canBeRemove = true)
            : base(confBufInfo, instanceId, canBeRemove)
        {
        }

        protected override void OnWaveStart()
        {
            // 寻找队友以及自己，全部生效
            List<Quaterex.ProjectM.BattleSimulater.FightActorNs.FightActor> actorList = m_battle.GetTeamActorList(m_ownerFightActor.TeamId);
            foreach (FightActorNs.FightActor actor in actorList)
            {
                // Each heal uses the receiving actor's MaxHP, not the owner's, so actors with
                // different MaxHP get different amounts.
                actor.OnBufEventOnHeal(this, actor.MaxHP * m_healPercent / 100);
            }
        }
    }
}
