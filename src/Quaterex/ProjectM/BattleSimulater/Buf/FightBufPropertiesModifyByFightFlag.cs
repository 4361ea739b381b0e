/*
 * Conditional property buff whose config values apply only while the owner passes TestFightFlag
 * for the bit mask in ParamList[0].
 */
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Config;

namespace Quaterex.ProjectM.BattleSimulater.Buf
{
    /// <summary>
    /// 角色拥有此Buff时，某些技能的FightFlag属性会影响 属性
    /// </summary>
    internal class FightBufPropertiesModifyByFightFlag : FightBufPropertiesModify
    {
        // 功能标识(采用标志位实现，一个个二进制位的组合)
        private uint m_fightFlagBitSet;

        public FightBufPropertiesModifyByFightFlag(ConfBufInfo confBufInfo, ulong instanceId, bool canBeRemove = true)
            : base(confBufInfo, instanceId, canBeRemove)
        {
            // Cast to uint and handed unchanged to the owner's TestFightFlag on every check.
            m_fightFlagBitSet = (uint)m_confBufInfo.ParamList[0];
            funTestPropertiesCond = TestPropertiesCond;
        }

        protected bool TestPropertiesCond()
        {
            // 判断该目标角色所作用的Buf或技能的影响中有没有上任一位fightflag
            if (m_ownerFightActor.TestFightFlag(m_fightFlagBitSet))
            {
                return true;
            }
            return false;
        }
    }
}
