/*
 * Property buff whose values can apply to the owner and, through GetPropertiesByIdForFriend, to
 * another actor that is passed in. Four or five ParamList entries decide its reach: whether the
 * owner itself benefits, which professions are affected, whether the buff counts while the owner
 * is in the battle line or in reserve, and an optional sex filter. Both lookups apply the sex
 * filter first, then gate on the owner's reserve state, and finally read the config slots through
 * FightBufPropertiesModify.GetPropertiesById.
 */
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.BattleSimulater.FightActorNs;


namespace Quaterex.ProjectM.BattleSimulater.Buf
{
    class FightBufFriendPropertiesModify : FightBufPropertiesModify
    {
        protected bool m_affectSelf;
        protected bool m_affectInBattle;
        protected bool m_affectInReinforcement;
        /// <summary>
        /// Bit n-1 stands for profession index n; see GetPropertiesByIdForFriend.
        /// </summary>
        protected int m_professionMask;
       
        protected int? m_effectSex;   // null表示该Buff对男女角色均有效

        public FightBufFriendPropertiesModify(ConfBufInfo confBufInfo, ulong instanceId, bool canBeRemove = true)
            : base(confBufInfo, instanceId, canBeRemove)
        {
            m_affectSelf            = m_confBufInfo.ParamList[0] != 0; //是否影响自己属性
            m_professionMask        = m_confBufInfo.ParamList[1]; // 职业掩码(将0001,0010,0100,1000组合起来)
            m_affectInBattle        = m_confBufInfo.ParamList[2] != 0; //是否影响在战斗阵中的伙伴
            m_affectInReinforcement = m_confBufInfo.ParamList[3] != 0; //是否影响在预备阵中的伙伴

            // A fifth entry turns on the sex filter; with only four entries m_effectSex stays null
            // and every sex passes.
            m_effectSex            = (m_confBufInfo.ParamList.Count > 4) ? m_confBufInfo.ParamList[4] : (int?)null;
        }

        internal override int GetPropertiesById(PropertiesId propertiesId, out bool stable)
        {
            // Set so that the early returns report stable; when a value is returned, stable comes
            // from the base call instead.
            stable = true;
            if (m_affectSelf)
            {
                //当前性别要素与Buff中配置的效果要素是否匹配
                if (m_effectSex != null)
                {
                    // Only card and monster actors carry a sex here, so an owner of any other
                    // actor type skips the filter.
                    if (m_ownerFightActor is Quaterex.ProjectM.BattleSimulater.FightActorNs.CardFightActor)
                    {
                        if (((Quaterex.ProjectM.BattleSimulater.FightActorNs.CardFightActor)m_ownerFightActor).CardInfo.ConfCardInfo.CharacterSex != m_effectSex.Value)
                        {
                            return 0;
                        }
                    }
                    else if (m_ownerFightActor is Quaterex.ProjectM.BattleSimulater.FightActorNs.MonsterFightActor)
                    {
                        if (((Quaterex.ProjectM.BattleSimulater.FightActorNs.MonsterFightActor)m_ownerFightActor).ConfMonsterInfo.MonsterSex != m_effectSex.Value)
                        {
                            return 0;
                        }
                    }
                }

                // Placement is checked on the owner: in reserve it needs m_affectInReinforcement,
                // and in the battle line it needs m_affectInBattle. With neither flag set, or with
                // m_affectSelf false, the owner gets 0.
                if (m_affectInReinforcement && m_ownerFightActor.IsInReinforcement)
                {
                    return base.GetPropertiesById(propertiesId, out stable);
                }
                if (m_affectInBattle && !m_ownerFightActor.IsInReinforcement)
                {
                    return base.GetPropertiesById(propertiesId, out stable);
                }
            }
            return 0;
        }

        internal virtual int GetPropertiesByIdForFriend(PropertiesId propertiesId, FightActor destActor)
        {
            //当前性别要素与Buff中配置的效果要素是否匹配
            if (m_effectSex != null)
            {
                // The same sex filter as the owner path, applied to the target actor; other actor
                // types pass.
                if (destActor is Quaterex.ProjectM.BattleSimulater.FightActorNs.CardFightActor)
                {
                    if (((Quaterex.ProjectM.BattleSimulater.FightActorNs.CardFightActor)destActor).CardInfo.ConfCardInfo.CharacterSex != m_effectSex.Value)
                    {
                        return 0;
                    }
                }
                else if (destActor is Quaterex.ProjectM.BattleSimulater.FightActorNs.MonsterFightActor)
                {
                    if (((Quaterex.ProjectM.BattleSimulater.FightActorNs.MonsterFightActor)destActor).ConfMonsterInfo.MonsterSex != m_effectSex.Value)
                    {
                        return 0;
                    }
                }
            }

            int professionIndex      = (int)destActor.ProfessionType;  //职业索引
            // ProfessionType counts from 1, so profession 3 gives 1 << 2 = 0b0100, which matches a
            // mask of 0b0101 but not 0b0011.
            int professionMaskTarget = 1 << (professionIndex - 1);     //职业索引在掩码二进制位中的位置

            if ((professionMaskTarget & m_professionMask) != 0)
            {
                bool stable;
                // The placement gate still looks at the owner's reserve state, not the target's,
                // and the stable result of the base call is dropped.
                if (m_affectInReinforcement && m_ownerFightActor.IsInReinforcement)
                {
                    return base.GetPropertiesById(propertiesId, out stable);
                }
                if (m_affectInBattle && !m_ownerFightActor.IsInReinforcement)
                {
                    return base.GetPropertiesById(propertiesId, out stable);
                }
            }
            return 0;
        }
    }
}
