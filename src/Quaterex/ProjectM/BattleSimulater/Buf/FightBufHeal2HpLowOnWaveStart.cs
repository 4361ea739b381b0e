/*
 * At each wave start, heals the single actor in the owner's team list with the lowest current HP
 * percent, by m_healPercent of that actor's own MaxHP. The subscription and parameter check come
 * from FightBufHeal2SelfOnWaveStart.
 */
using Quaterex.ProjectM.Config;

namespace Quaterex.ProjectM.BattleSimulater.Buf
{
    // 在新一波开始时对HP最低的
    // 的给队友恢复 "自己生命值上限"的若干百分比
    // 值
    internal class FightBufHeal2HpLowOnWaveStart : FightBufHeal2SelfOnWaveStart
    {
        public FightBufHeal2HpLowOnWaveStart(ConfBufInfo confBufInfo, ulong instanceId, bool canBeRemove = true)
            : base(confBufInfo, instanceId, canBeRemove)
        {
        }

        protected override void OnWaveStart()
        {
            // 寻找队友里HP最低的
            int percent = 100; 
            Quaterex.ProjectM.BattleSimulater.FightActorNs.FightActor lowHpFightActor = null;
            foreach (FightActorNs.FightActor actor in m_battle.GetTeamActorList(m_ownerFightActor.TeamId))
            {
                // The first actor seeds the minimum, and later ones replace it only when strictly
                // lower, so on a tie the earlier actor in the list is chosen. An empty list leaves
                // the result null and nobody is healed.
                if (lowHpFightActor == null)
                {
                    lowHpFightActor = actor;
                    percent = actor.CurrHPPercent;
                    continue;
                }
                if (actor.CurrHPPercent < percent)
                {
                    lowHpFightActor = actor;
                    percent = actor.CurrHPPercent;
                }
            }
            // 对HP最低队友生效
            if (lowHpFightActor != null)
            {
                // The amount uses the chosen actor's MaxHP: MaxHP 4000 at 10 percent heals 400.
                lowHpFightActor.OnBufEventOnHeal(this, lowHpFightActor.MaxHP * m_healPercent / 100);
            }
        }
    }
}
