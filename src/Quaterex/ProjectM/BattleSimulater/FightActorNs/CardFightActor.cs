/*
 * Fight actor whose stats, skills and buffs all come from a CardInfo: configured card, profession
 * and avatar data, level growth, overfly level, an optional accompany card, equipment, kongfu and
 * link lists. The base FightActor calls these overridden hooks, and each property value is the sum
 * of six sources, each returning 0 for property ids it does not handle. Buffs come from the card's
 * link lists and, in a PveBattle, from the player team's extra buff list. The battle supplies the
 * AI during OnCreate, after the base setup.
 */
using System.Collections.Generic;
using Quaterex.ProjectM.BattleSimulater.Buf;
using Quaterex.ProjectM.BattleSimulater.Process;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;

namespace Quaterex.ProjectM.BattleSimulater.FightActorNs
{
    public class CardFightActor : FightActor
    {
        /// <summary>
        /// Filled lazily by AnimationName; while the config lookup finds nothing it stays null, and
        /// the lookup is retried on the next read.
        /// </summary>
        private string m_animationName;

        protected CardInfo m_cardInfo;

        public CardFightActor(ushort actorId, int teamId, BattleBase battle, CardInfo cardInfo) :
            base(actorId, teamId, battle)
        {
            m_cardInfo = cardInfo;
        }

        internal override void OnCreate()
        {
            base.OnCreate();
            // Base creation runs first, then the battle builds this actor's AI.
            m_actorAI = Battle.CreateCardFightActorAI(this);
        }

        public override int GetNormalActiveSkillId()
        {
            return m_cardInfo.ConfCardInfo.NormalActiveSkillId;
        }

        protected override int GetMeleeActiveSkillId4Shooter()
        {
            return m_cardInfo.ConfCardInfo.MeleeActiveSkillId4Shooter;
        }

        protected override int GetActiveSkillId()
        {
            return m_cardInfo.ConfActiveSkillInfo.ActiveSkillId;
        }

        public override bool IsActiveSkillAvailable(bool onlyCheckSkillBall)
        {
            // Fails when there is no active skill, when the battle's DecreaseSkillBall call for
            // the skill's cost returns false, or, unless only the skill balls are being checked,
            // when this skill is already the one being cast.
            if (m_activeSkill == null)
            {
                return false;
            }
            if (!m_battle.DecreaseSkillBall(this, m_activeSkill.Cost, true))
            {
                return false;
            }
            if (!onlyCheckSkillBall && m_activeSkillCastiing == m_activeSkill)
            {
                return false;
            }
            return true;
        }

        protected override List<int> GetActivedPassiveSkillIdList()
        {
            var result = new List<int>();
            // Evolution level decides how many passive skills are unlocked, bounded by the
            // configured list: level 2 with four entries gives entries 0 and 1, level 0 gives
            // none, and null entries are skipped.
            for (int index = 0; index < m_cardInfo.EvolutionLevel && index < m_cardInfo.ConfPassiveSkillInfoList.Count; index++)
            {
                var confInfo = m_cardInfo.ConfPassiveSkillInfoList[index];
                if (confInfo == null)
                {
                    continue;
                }
                result.Add(confInfo.PassiveSkillId);
            }
            // The accompany card adds its configured accompany skill only when both the card and
            // its config are present.
            if (m_cardInfo.AccompanyCard != null && m_cardInfo.AccompanyCard.ConfCardInfo != null)
            {
                result.Add((int)m_cardInfo.AccompanyCard.ConfCardInfo.AccompanySkillId);
            }
            return result;
        }

        protected override void ActivePlayerBattleTeamBuff()
        {
            // Only a PvE battle carries a player team with extra buffs; in any other battle this
            // does nothing.
            var pveBattle = Battle as PveBattle;
            if (pveBattle != null)
            {
                foreach (var bufId in pveBattle.PlayerBattleTeamInfo.ExtraBufList)
                {
                    var confInfo = LogicDataHelper.ConfigDataLoader.GetBufInfo(bufId);
                    // Buff ids with no config entry are skipped instead of being created.
                    if (confInfo == null)
                    {
                        continue;
                    }
                    var buf = Quaterex.ProjectM.BattleSimulater.Buf.FightBufFactory.CreateFightBuf(bufId, true);
                    AttachBuf(buf, this, false);
                }
            }
        }

        protected override void ActiveLinkBuf()
        {
            // Equip, kongfu and card-to-card links each attach one buff to this actor, with null
            // links skipped; the card-to-card list reads BuffId where the other two read BufId.
            foreach (var confLink in m_cardInfo.m_EquiplinkList)
            {
                if (confLink == null)
                {
                    continue;
                }
                var buf = FightBufFactory.CreateFightBuf(confLink.BufId, false);
                AttachBuf(buf, this, false);
            }
            foreach (var confLink in m_cardInfo.m_KongfulinkList)
            {
                if (confLink == null)
                {
                    continue;
                }
                var buf = FightBufFactory.CreateFightBuf(confLink.BufId, false);
                AttachBuf(buf, this, false);
            }
            foreach (var confLink in m_cardInfo.m_CardCardlinkList)
            {
                if (confLink == null)
                {
                    continue;
                }
                var buf = FightBufFactory.CreateFightBuf(confLink.BuffId, false);
                AttachBuf(buf, this, false);
            }
        }

        protected override int CalcPropertiesFromAll(PropertiesId propertiesId, out bool stable)
        {
            // The terms are evaluated left to right, and only the buf source sets stable.
            return CalcPropertiesFromConf(propertiesId)
                    + CalcPropertiesFromOverfly(propertiesId)
                    + CalcPropertiesFromAccompany(propertiesId)
                    + CalcPropertiesFromEquip(propertiesId)
                    + CalcPropertiesFromBuf(propertiesId, out stable)
                    + CalcPropertiesFromKongfu(propertiesId);
        }
        protected override int CalcPropertiesFromConf(PropertiesId propertiesId)
        {
            switch(propertiesId)
            {
                case PropertiesId.PropertiesId_HP:
                    {
                        // HP, attack and defence grow linearly from level 1: an initial 1000 with
                        // growth 50 at level 10 gives 1000 + 50*9 = 1450.
                        int hp = m_cardInfo.ConfCardInfo.InitPropertiesHP;
                        hp += m_cardInfo.ConfPropertiesGrowsTemplate.PropertiesHPGrows * (m_cardInfo.Level - 1);
                        return hp;
                    }
                case PropertiesId.PropertiesId_Attack:
                    {
                        int attack = m_cardInfo.ConfCardInfo.InitPropertiesAttack;
                        attack += m_cardInfo.ConfPropertiesGrowsTemplate.PropertiesAttackGrows * (m_cardInfo.Level - 1);
                        return attack;
                    }
                case PropertiesId.PropertiesId_Defend:
                    {
                        int defence = m_cardInfo.ConfCardInfo.InitPropertiesDefend;
                        defence += m_cardInfo.ConfPropertiesGrowsTemplate.PropertiesDefendGrows * (m_cardInfo.Level - 1);
                        return defence;
                    }
                case PropertiesId.PropertiesId_CriticalRate:
                    {
                        // The remaining supported ids come straight from the profession config;
                        // any other id returns 0.
                        return m_cardInfo.ConfCardProfessionInfo.InitPropertiesCriticalRate;
                    }
                case PropertiesId.PropertiesId_MoveSpeedMultiInit:
                    {
                        return m_cardInfo.ConfCardProfessionInfo.InitPropertiesMoveSpeedMulti;
                    }
                case PropertiesId.PropertiesId_MoveAnimationSpeedMultiInit:
                    {
                        return m_cardInfo.ConfCardProfessionInfo.InitPropertiesMoveAnimationSpeedMulti;
                    }
                case PropertiesId.PropertiesId_RangeDamageRecvMulti:
                    {
                        return m_cardInfo.ConfCardProfessionInfo.InitPropertiesRangeDamageReduce;
                    }
            }
            return 0;
        }
        protected int CalcPropertiesFromOverfly(PropertiesId propertiesId)
        {
            // The overfly config supplies only the three priority multipliers, and a missing level
            // entry contributes nothing.
            var overflyInfo = LogicDataHelper.ConfigDataLoader.GetCardOverFlyLevelInfo(m_cardInfo.OverFlyLevel);
            if (overflyInfo == null)
            {
                return 0;
            }
            switch (propertiesId)
            {
                case PropertiesId.PropertiesId_HPPriorityMulti:
                    {
                        return overflyInfo.HPMaxRatio;
                    }
                case PropertiesId.PropertiesId_AttackPriorityMulti:
                    {
                        return overflyInfo.AttackRatio;
                    }
                case PropertiesId.PropertiesId_DefendPriorityMulti:
                    {
                        return overflyInfo.DefendRatio;
                    }
            }
            return 0;
        }
        protected int CalcPropertiesFromAccompany(PropertiesId propertiesId)
        {
            if (m_cardInfo.AccompanyCard == null)
            {
                return 0;
            }
            // The accompany card's own evolution level sets how much of its stats transfer.
            var evolutionLevelInfo = LogicDataHelper.ConfigDataLoader.GetCardEvolutionLevelInfo(m_cardInfo.AccompanyCard.EvolutionLevel);
            if (evolutionLevelInfo == null)
            {
                return 0;
            }
            switch (propertiesId)
            {
                case PropertiesId.PropertiesId_HPAccompanyAdd:
                    {
                        // The rate is in ten-thousandths and the product is widened to long before
                        // dividing: HPMax 20000 at rate 1500 gives 20000*1500/10000 = 3000.
                        return (int) ((long)m_cardInfo.AccompanyCard.HPMax * evolutionLevelInfo.AccompanyTransferRate/ 10000);
                    }
                case PropertiesId.PropertiesId_AttackAccompanyAdd:
                    {
                        return (int)((long)m_cardInfo.AccompanyCard.Attack * evolutionLevelInfo.AccompanyTransferRate / 10000);
                    }
            }
            return 0;
        }

        protected int CalcPropertiesFromEquip(PropertiesId propertiesId)
        {
            int result = 0;
            // Sums the property over every equipped item, skipping empty slots; the kongfu list
            // below is summed the same way.
            foreach (EquipInfo current in CardInfo.CardEquipList)
            {
                if (current != null)
                {
                    result += current.GetPropertiesById(propertiesId);
                }
            }
            return result;
        }
        protected int CalcPropertiesFromKongfu(PropertiesId propertiesId)
        {
            int result = 0;
            foreach (KongfuInfo current in CardInfo.CardKongfuList)
            {
                if (current != null)
                {
                    result += current.GetPropertiesById(propertiesId);
                }
            }
            return result;
        }
        protected override int CalcNormalAttackCD()
        {
            // Combines the configured base cooldown, the profession's base speed multiplier and
            // the actor's current attack speed property through Formula.CalcNormalAttackCD.
            int baseValue = LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_InitNormalAttackCD).Value;
            int baseMulti = m_cardInfo.ConfCardProfessionInfo.InitAttackSpeedMulti;
            int multi = GetPropertiesById(PropertiesId.PropertiesId_AttackSpeedMulti);
            return Quaterex.ProjectM.LogicData.Formula.CalcNormalAttackCD(baseValue, baseMulti, multi);
        }

        protected override int CalcNormalHealCD()
        {
            int baseValue = LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_InitNormalHealCD).Value;
            int baseMulti = m_cardInfo.ConfCardProfessionInfo.InitHealSpeedMulti;
            // The heal cooldown reads the same AttackSpeedMulti property as attacks, paired with
            // the profession's heal speed base.
            int multi = GetPropertiesById(PropertiesId.PropertiesId_AttackSpeedMulti);
            return Quaterex.ProjectM.LogicData.Formula.CalcNormalHealCD(baseValue, baseMulti, multi);
        }

        public override string Name { get { return CardInfo.ConfCardInfo.CharacterName; } }
        public override ProfessionType ProfessionType { get { return m_cardInfo.ConfCardInfo.ProfessionType; } }
        public override string AnimationName
        {
            get
            {
                if (m_animationName == null)
                {
                    var confAnimationInfo = LogicDataHelper.ConfigDataLoader.GetCommonAnimationInfo(m_cardInfo.ConfAvatarInfo.CommonAnimationId);
                    if (confAnimationInfo != null)
                    {
                        m_animationName = confAnimationInfo.CommonAnimationName;
                    }
                }
                return m_animationName;
            }
        }
        public override int CollisionRadius { get { return m_cardInfo.ConfAvatarInfo.CollisionRadius; } }
        public override int SelectCollisionRadius { get { return m_cardInfo.ConfAvatarInfo.SelectedCollisionRadius; } }

        public CardInfo CardInfo { get { return m_cardInfo; } }
        public ulong CardInstanceId { get { return m_cardInfo.CardInstanceId; } }
        public bool NeedChangeLineForSearchEnemy {
            get {
                // True only inside a PveBattle running in auto-fight mode.
                var battle = Battle as PveBattle;
                if (battle != null)
                {
                    return battle.IsAutoFight;
                }
                return false; 
            } 
        }
    }
}
