/*
 * Conditional property buff that snapshots the enemy team's kill count at OnActive and applies its
 * config values once that count rises above the snapshot.
 */
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Config;


namespace Quaterex.ProjectM.BattleSimulater.Buf
{
    /// <summary>
    /// 对方队伍的击杀数在该Buff激活后增加时（即有友军被击杀后），影响自身属性
    /// </summary>
    internal class FightBufPropertiesModifyByFriendKill : FightBufPropertiesModify
    {
        // 当在该Buff激活时记录对方队伍击杀人数
        private int m_originFriendKillCount;

        public FightBufPropertiesModifyByFriendKill(ConfBufInfo confBufInfo, ulong instanceId, bool canBeRemove = true)
            : base(confBufInfo, instanceId, canBeRemove)
        {
            funTestPropertiesCond = TestPropertiesCond;
        }

        internal override void OnActive()
        {
            // Taken at activation, so earlier kills do not count: with a snapshot of 3 the values
            // apply once the count reaches 4. The count is compared on each lookup, with no event
            // subscription.
            m_originFriendKillCount = m_battle.GetTeamKillCount(m_ownerFightActor.EnemyTeamId);
        }

        protected bool TestPropertiesCond()
        {
            // 与当前对方队伍击杀人数进行对比
            return m_battle.GetTeamKillCount(m_ownerFightActor.EnemyTeamId) > m_originFriendKillCount;
        }
    }
}
