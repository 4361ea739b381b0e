/*
 * Conditional property buff that applies its config values only when the owner's sex equals the
 * configured one, checked on every property lookup.
 */
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.BattleSimulater.FightActorNs;

namespace Quaterex.ProjectM.BattleSimulater.Buf
{
    class FightBufPropertiesModifyByCharacterSex : FightBufPropertiesModify
    {
        /// <summary>
        /// NOTE:该变量说哪些角色受到此Buf影响，该变量将从常量的角度可以结合从角色表中导出的数值来理解
        ///     1--> 男性角色，2--> 女性角色
        /// </summary>
        private int m_effectSex;

        public FightBufPropertiesModifyByCharacterSex(ConfBufInfo confBufInfo, ulong instanceId, bool canBeRemove = true)
            : base(confBufInfo, instanceId, canBeRemove)
        {
            m_effectSex = confBufInfo.ParamList[0];
            // Only 1 or 2 is accepted; any other value throws at creation.
            if (m_effectSex != 1 && m_effectSex != 2)
            {
                throw new ProjectMException("create FightBufPropertiesModifyByCharacterSex failed: ConfBufInfo.ParamList[0] must be 1 or 2");
            }
            funTestPropertiesCond = TestPropertiesCond;
        }

        protected virtual bool TestPropertiesCond()
        {
            // Card actors read their sex from the card config and monsters from the monster
            // config. An owner of any other type fails the test and gets no values.
            if (m_ownerFightActor is CardFightActor)
            {
                return (m_ownerFightActor as CardFightActor).CardInfo.ConfCardInfo.CharacterSex == m_effectSex;
            }
            else if (m_ownerFightActor is MonsterFightActor)
            {
                return (m_ownerFightActor as MonsterFightActor).ConfMonsterInfo.MonsterSex == m_effectSex;
            }
            return false;
        }
    }
}
