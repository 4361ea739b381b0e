/*
 * Defines the monster fight actor, whose skills, stats, size and names come from its monster
 * config and the avatar config that config links to. The constructor resolves the avatar and
 * growth-template records and then creates the AI, so the config loader must already be loaded.
 * Overridden getters supply skill ids, initial property values and cooldowns. HP, attack and
 * defence grow linearly with level above the config's initial level. IsLastStand combines the
 * team's actor list with the PVE battle's wave state to spot the final monster.
 */
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;

namespace Quaterex.ProjectM.BattleSimulater.FightActorNs
{
    /// <summary>
    /// Monster战斗参与者
    /// </summary>
    public class MonsterFightActor : FightActor
    {
        // 动画名
        private string m_animationName;
        // Monster配置信息
        private ConfMonsterInfo m_confMonsterInfo;
        // 用于获取显示信息
        private ConfAvatarInfo m_confAvatarInfo;
        /// 属性成长模板
        private ConfPropertiesGrowsTemplate m_confPropertiesGrowsTemplate;
        // 等级
        private Int32 m_level;
        // monster波次id
        private Int32 m_monsterWaveId;
        // 是否为boss（当前关卡结束判定为：boss死亡或者Monsterwave中的所有monster都死亡）
        private bool m_isBoss;

        /// <summary>
        /// 构造函数
        /// </summary>
        public MonsterFightActor(
            UInt16 actorId,
            Int32 teamId,
            BattleBase battle,
            ConfMonsterInfo confMonsterInfo,
            Int32 level,
            Int32 startLine,
            Int32 monsterWaveId,
            bool isBoss,
            int? SpecialAIId = null)
            : base(actorId, teamId, battle)
        {
            // confMonsterInfo must be non-null, because the next line reads AvatarInfoId from it.
            m_confMonsterInfo = confMonsterInfo;
            m_confAvatarInfo = LogicDataHelper.ConfigDataLoader.GetAvatarInfo(m_confMonsterInfo.AvatarInfoId);
            if (m_confAvatarInfo == null)
            {
                throw new InvalidConfIdException("Invalid AvatarInfoId", m_confMonsterInfo.AvatarInfoId);
            }
            // Unlike the avatar record, a missing growth template is allowed.
            // CalcPropertiesFromConf then skips level growth and returns the raw initial values.
            m_confPropertiesGrowsTemplate = LogicDataHelper.ConfigDataLoader.GetPropertiesGrowsTemplate(m_confMonsterInfo.PropertiesGrowsTemplateId);

            m_level = level;
            m_monsterWaveId = monsterWaveId;
            m_isBoss = isBoss;
            // Uses SpecialAIId unless it is null or equals ConstDefine.AiInfoIdInvalid, in which
            // case it uses the monster's DefaultAIId. For example, null gives DefaultAIId and 42
            // gives 42. An id with no AI record throws from CreateAI, and all fields are set
            // before this call.
            m_actorAI = FightActorAIFactory.CreateAI(this, !SpecialAIId.HasValue || SpecialAIId.Value == ConstDefine.AiInfoIdInvalid ? confMonsterInfo.DefaultAIId : SpecialAIId.Value);
        }

        /// 普攻技能id
        public override int GetNormalActiveSkillId()
        {
            return m_confMonsterInfo.NormalActiveSkillId;
        }

        /// 近战怪狙击技能
        protected override int GetMeleeActiveSkillId4Shooter()
        {
            return m_confMonsterInfo.MeleeActiveSkillId4Shooter;
        }

        /// 主动技能
        protected override int GetActiveSkillId()
        {
            return m_confMonsterInfo.ActiveSkillId;
        }

        /// 被动技能列表
        protected override List<int> GetActivedPassiveSkillIdList()
        {
            return m_confMonsterInfo.PassiveSkillIds;
        }

        /// 获取单个属性初值
        protected override int CalcPropertiesFromConf(PropertiesId propertiesId)
        {
            switch (propertiesId)
            {
                case PropertiesId.PropertiesId_HP:
                    int hp = m_confMonsterInfo.InitPropertiesHP;
                    // Growth adds the per-level increment for each level above InitLevel. For
                    // example, InitPropertiesHP 100, InitLevel 1, level 5 and HP growth 20 give
                    // 100 + 20 × 4 = 180. A level at or below InitLevel keeps the base value and
                    // is never reduced.
                    if (m_confPropertiesGrowsTemplate != null && m_confMonsterInfo.InitLevel < m_level)
                    {
                        hp += m_confPropertiesGrowsTemplate.PropertiesHPGrows * (m_level - m_confMonsterInfo.InitLevel);
                    }
                    return hp;

                case PropertiesId.PropertiesId_Attack:
                    int attack = m_confMonsterInfo.InitPropertiesAttack;
                    if (m_confPropertiesGrowsTemplate != null && m_confMonsterInfo.InitLevel < m_level)
                    {
                        attack += m_confPropertiesGrowsTemplate.PropertiesAttackGrows * (m_level - m_confMonsterInfo.InitLevel);
                    }
                    return attack;

                case PropertiesId.PropertiesId_Defend:
                    int defend = m_confMonsterInfo.InitPropertiesDefend;
                    if (m_confPropertiesGrowsTemplate != null && m_confMonsterInfo.InitLevel < m_level)
                    {
                        defend += m_confPropertiesGrowsTemplate.PropertiesDefendGrows * (m_level - m_confMonsterInfo.InitLevel);
                    }
                    return defend;

                // The remaining properties are copied from config as they are, with no level
                // scaling.
                case PropertiesId.PropertiesId_CriticalRate:
                    return m_confMonsterInfo.InitPropertiesCriticalRate;

                case PropertiesId.PropertiesId_MoveSpeedMultiInit:
                    return m_confMonsterInfo.InitPropertiesMoveSpeedMulti;

                case PropertiesId.PropertiesId_MoveAnimationSpeedMultiInit:
                    return m_confMonsterInfo.InitPropertiesMoveAnimationSpeed;

                case PropertiesId.PropertiesId_RangeDamageRecvMulti:
                    return m_confMonsterInfo.InitPropertiesRangeDamageReduce;

                default:
                    break;
            }

            // Any property id not listed here starts at 0.
            return 0;
        }

        /// 通过属性值计算普攻CD
        protected override int CalcNormalAttackCD()
        {
            // Combines the global base attack cooldown constant with the monster's configured
            // initial attack speed multiplier and the current AttackSpeedMulti property. The final
            // value comes from Formula.CalcNormalAttackCD.
            int normalAttackCD = LogicDataHelper.ConfigDataLoader.GetConfigableConst(Config.ConfigableConstId.ConfigableConstId_InitNormalAttackCD).Value;
            int initAttackSpeedMulti = m_confMonsterInfo.InitAttackSpeedMulti;
            int attackSpeedMulti = GetPropertiesById(PropertiesId.PropertiesId_AttackSpeedMulti);

            return Formula.CalcNormalAttackCD(normalAttackCD, initAttackSpeedMulti, attackSpeedMulti);
        }

        protected override int CalcNormalHealCD()
        {
            // Same pattern as the attack cooldown, using the global base heal cooldown and the
            // config's initial heal speed multiplier.
            int normalHealCD = LogicDataHelper.ConfigDataLoader.GetConfigableConst(Config.ConfigableConstId.ConfigableConstId_InitNormalHealCD).Value;
            int initHealSpeedMulti = m_confMonsterInfo.InitHealSpeedMulti;
            int healSpeedMulti = GetPropertiesById(PropertiesId.PropertiesId_AttackSpeedMulti);

            return Formula.CalcNormalHealCD(normalHealCD, initHealSpeedMulti, healSpeedMulti);
        }

        /// 是否最后一个怪物了
        public bool IsLastStand()
        {
            List<FightActor> actorList = m_battle.GetTeamActorList(TeamId);
            // True only when the team list holds exactly this actor and the battle is a PveBattle
            // whose wave monsters have all been sent. A lone monster with more still to spawn, or
            // a monster in a non-PVE battle, gives false.
            if (actorList.Count == 1 && actorList[0].ActorId == ActorId)
            {
                PveBattle pveBattle = m_battle as PveBattle;
                if (pveBattle != null && pveBattle.IsWaveMonsterAllSent() == true)
                {
                    return true;
                }
            }
            return false;
        }

        /// 名字
        public override string Name
        {
            get
            {
                // Reads through the ConfMonsterInfo property rather than the field, so both return
                // the same record.
                return ConfMonsterInfo.MonsterName;
            }
        }

        /// 类型
        public override ProfessionType ProfessionType
        {
            get { return m_confMonsterInfo.ProfessionType; }
        }

        /// 动画名
        public override string AnimationName
        {
            get
            {
                // The name is resolved lazily and cached. If the animation record is missing, it
                // stays null and the lookup is retried on the next access.
                if (m_animationName == null)
                {
                    ConfCommonAnimationInfo confAnimationInfo = LogicDataHelper.ConfigDataLoader.GetCommonAnimationInfo(m_confAvatarInfo.CommonAnimationId);
                    if (confAnimationInfo != null)
                    {
                        m_animationName = confAnimationInfo.CommonAnimationName;
                    }
                }

                return m_animationName;
            }
        }

        /// 碰撞半径
        public override int CollisionRadius
        {
            get
            {
                // Both radii read the avatar record, which the constructor guarantees is non-null.
                return m_confAvatarInfo.CollisionRadius;
            }
        }

        /// 选择碰撞体半径
        public override int SelectCollisionRadius
        {
            get
            {
                return m_confAvatarInfo.SelectedCollisionRadius;
            }
        }

        /// 配置数据
        public ConfMonsterInfo ConfMonsterInfo
        {
            get
            {
                return m_confMonsterInfo;
            }
        }

        /// 怪物波次id
        public int MonsterWaveId
        {
            get { return m_monsterWaveId; }
        }

        /// 是否boss
        public bool IsBoss
        {
            get { return m_isBoss; }
        }
    }
}
