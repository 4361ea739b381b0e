/*
 * Conditional property buff that applies its config values only while the battle is a PveBattle
 * and that battle reports a boss wave.
 */
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Config;

namespace Quaterex.ProjectM.BattleSimulater.Buf
{
    /// <summary>
    /// 只有 PVE战斗 中在 BossWave中时 影响 属性
    /// </summary>
    internal class FightBufPropertiesModifyByBossWave : FightBufPropertiesModify
    {
        public FightBufPropertiesModifyByBossWave(ConfBufInfo confBufInfo, ulong instanceId, bool canBeRemove = true)
            : base(confBufInfo, instanceId, canBeRemove)
        { 
            funTestPropertiesCond = TestPropertiesCond;     
        }

        protected bool TestPropertiesCond()
        {
            // Any other battle type yields false, so the buff has no effect there.
            PveBattle pveBattle = m_battle as PveBattle;
            if (pveBattle != null)
            {
                return pveBattle.IsInBossWave();
            }
            return false;
        }
    }
}
