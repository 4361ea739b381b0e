/*
 * Holds one card's instance state (level, evolution, over-fly level, equipped items, kongfu,
 * companion card and teammate name ids) and derives its max HP, attack and defence from config
 * only when they are read. Setters and the Init/Update methods just raise dirty flags. The stat
 * getters check those flags and, if any is set, call RecalcChachedProperties. That method rebuilds
 * the buff list from unlocked passives, active equipment, kongfu and card links and the
 * companion's accompany skill, then combines base-plus-growth values with summed per-myriad
 * modifiers through Formula. InitializeWithInstanceData must run before any stat is read, because
 * every flag starts set and recalculation dereferences the config records it resolves.
 */
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.Config;

namespace Quaterex.ProjectM.LogicData
{
    public class CardInfo
    {
        /// <summary>
        /// Fixed slots sized by CardEquipMax; an empty slot is null and every loop over the array
        /// skips it.
        /// </summary>
        public EquipInfo[] CardEquipList = new EquipInfo[ConstDefine.CardEquipMax];
        public KongfuInfo[] CardKongfuList = new KongfuInfo[ConstDefine.CardKongfuMax];
        /// <summary>
        /// Filled by InitializeWithInstanceData in config order, with null kept for invalid ids so
        /// index i still matches passive slot i; recalculation uses only the first EvolutionLevel
        /// entries.
        /// </summary>
        public List<ConfPassiveSkillInfo> ConfPassiveSkillInfoList = new List<ConfPassiveSkillInfo>();
        private ushort m_level;
        private ushort m_evolutionLevel;
        private ushort m_overFlyLevel;

        /// <summary>
        /// Cached final stats, written only by RecalcChachedProperties and returned as-is by the
        /// getters while no dirty flag is set.
        /// </summary>
        private int m_hpMax;
        private int m_attack;
        private int m_defend;
        /// <summary>
        /// Cached base-plus-level-growth values with no modifier applied.
        /// </summary>
        private int m_hpMaxUnbuffered;
        private int m_attackUnbuffered;
        private int m_defendUnbuffered;

        /// <summary>
        /// Buffs from passives, links and the companion; cleared and rebuilt on every recalculation
        /// so entries never pile up across calls.
        /// </summary>
        private List<BufInfo> m_bufList = new List<BufInfo>();

        /// <summary>
        /// All flags start true so the first stat read forces a full recalculation. Nothing in this
        /// class sets m_bufDirtyFlag after construction, and it is the one flag the unbuffered
        /// getters ignore.
        /// </summary>
        private bool m_levelDirtyFlag = true;
        private bool m_bufDirtyFlag = true;
        private bool m_equipDirtyFlag = true;
        private bool m_kongfuDirtyFlag = true;
        private bool m_evolutionDirtyFlag = true;
        private bool m_overFlyDirtyFlag = true;
        private bool m_cardLinkDirtyFlag = true;
        private bool m_accompanyCardDirtyFlag = true;

        /// <summary>
        /// Slot i holds config link i while its condition is met and null otherwise; each
        /// recalculation rewrites these slots.
        /// </summary>
        public CardInfoEquipLink[] m_EquiplinkList = new CardInfoEquipLink[ConstDefine.CardEquipLinkMax];
        public CardInfoKongfuLink[] m_KongfulinkList = new CardInfoKongfuLink[ConstDefine.CardKongfuLinkMax];
        public ConfCardLinkInfo[] m_CardCardlinkList = new ConfCardLinkInfo[ConstDefine.CardCardLinkMax];

        /// <summary>
        /// Name ids of the cards in the same battle team, supplied by UpdateCardLink and matched
        /// against each card link's related cards.
        /// </summary>
        private List<int> m_BattleTeamCardNameIdList = new List<int>();

        /// <summary>
        /// Stores only the id; config records stay null until InitializeWithInstanceData runs.
        /// </summary>
        public CardInfo(int cardId)
        {
            this.CardId = cardId;
        }

        /// <summary>
        /// Silently ignores null or an array whose length differs from CardEquipMax; otherwise
        /// copies the elements into this card's own array, so later changes to the caller's array
        /// don't reach it, and marks equipment dirty.
        /// </summary>
        public void InitCardEquip(EquipInfo[] equipList)
        {
            if (equipList == null || equipList.Length != ConstDefine.CardEquipMax)
            {
                return;
            }

            for (int i = 0; i < equipList.Length; ++i)
            {
                this.CardEquipList[i] = equipList[i];
            }

            this.m_equipDirtyFlag = true;
        }

        /// <summary>
        /// Strips everything tied to a team: equipment, kongfu, link slots, companion and teammate
        /// ids. Equipment, kongfu and card-link flags are raised only when a slot actually held
        /// something, but clearing the companion always marks the card dirty, so the next stat read
        /// recalculates anyway.
        /// </summary>
        public void LeaveBattleTeam()
        {
            for (int i = 0; i < this.CardEquipList.Length; ++i)
            {
                if (this.CardEquipList[i] != null)
                    this.m_equipDirtyFlag = true;

                this.CardEquipList[i] = null;
            }

            for (int i = 0; i < this.CardKongfuList.Length; ++i)
            {
                if (this.CardKongfuList[i] != null)
                    this.m_kongfuDirtyFlag = true;

                this.CardKongfuList[i] = null;
            }

            for (int i = 0; i < this.m_EquiplinkList.Length; ++i)
            {
                if (this.m_EquiplinkList[i] != null)
                    this.m_equipDirtyFlag = true;

                this.m_EquiplinkList[i] = null;
            }

            for (int i = 0; i < this.m_KongfulinkList.Length; ++i)
            {
                if (this.m_KongfulinkList[i] != null)
                    this.m_kongfuDirtyFlag = true;

                this.m_KongfulinkList[i] = null;
            }

            for (int i = 0; i < this.m_CardCardlinkList.Length; ++i)
            {
                if (this.m_CardCardlinkList[i] != null)
                    this.m_cardLinkDirtyFlag = true;

                this.m_CardCardlinkList[i] = null;
            }

            this.InitAccompanyCard(null);
            this.m_BattleTeamCardNameIdList.Clear();
        }

        /// <summary>
        /// Equipment stats are read only during recalculation, so a change inside an item that is
        /// already equipped shows up only after this call marks the card dirty.
        /// </summary>
        public void SetEquipDirtyFlag()
        {
            this.m_equipDirtyFlag = true;
        }

        /// <summary>
        /// Same role as SetEquipDirtyFlag for changes inside equipped kongfu.
        /// </summary>
        public void SetKongfuDirtyFlag()
        {
            this.m_kongfuDirtyFlag = true;
        }

        /// <summary>
        /// Same rule as InitCardEquip: a null or wrongly sized array is ignored without error.
        /// </summary>
        public void InitCardKongfu(KongfuInfo[] kongfuList)
        {
            if (kongfuList == null || kongfuList.Length != ConstDefine.CardKongfuMax)
            {
                return;
            }

            for (int i = 0; i < this.CardKongfuList.Length; ++i)
            {
                this.CardKongfuList[i] = kongfuList[i];
            }

            this.m_kongfuDirtyFlag = true;
        }

        /// <summary>
        /// Null removes the companion; either way the card is marked dirty so companion buffs and
        /// HP/attack transfer are recomputed. Changes made later on the companion itself do not
        /// mark this card dirty.
        /// </summary>
        public void InitAccompanyCard(CardInfo card)
        {
            this.AccompanyCard = card;
            this.m_accompanyCardDirtyFlag = true;
        }

        /// <summary>
        /// Replaces the teammate ids with a copy of the list. Null is ignored, while an empty list
        /// clears them and disables every card link that names at least one related card.
        /// </summary>
        public void UpdateCardLink(List<int> nameIdList)
        {
            if (nameIdList == null)
            {
                return;
            }

            this.m_BattleTeamCardNameIdList.Clear();
            for (int i = 0; i < nameIdList.Count; ++i)
            {
                this.m_BattleTeamCardNameIdList.Add(nameIdList[i]);
            }

            this.m_cardLinkDirtyFlag = true;
        }

        /// <summary>
        /// Resolves and caches the config records for CardId. Throws InvalidConfIdException
        /// carrying the offending id when the card, avatar, growth template, active skill or any
        /// non-invalid passive id has no record; the profession lookup is stored even if null.
        /// Passive entries are appended, and nothing in this class clears that list. Ends with a
        /// full recalculation.
        /// </summary>
        public void InitializeWithInstanceData()
        {
            // 初始化一些缓存的数据
            this.ConfCardInfo = LogicDataHelper.ConfigDataLoader.GetCardInfo(this.CardId);
            if (this.ConfCardInfo == null)
            {
                throw new InvalidConfIdException("Invalid cardId", this.CardId);
            }

            this.ConfAvatarInfo = LogicDataHelper.ConfigDataLoader.GetAvatarInfo(this.ConfCardInfo.AvatarInfoId);
            if (this.ConfAvatarInfo == null)
            {
                throw new InvalidConfIdException("Invalid AvatarInfoId", (long)this.ConfCardInfo.AvatarInfoId);
            }

            this.ConfCardProfessionInfo = LogicDataHelper.ConfigDataLoader.GetCardProfessionInfo(ConfCardInfo.ProfessionType);

            this.ConfPropertiesGrowsTemplate = LogicDataHelper.ConfigDataLoader.GetPropertiesGrowsTemplate(this.ConfCardInfo.PropertiesGrowsTemplateId);
            if (this.ConfPropertiesGrowsTemplate == null)
            {
                throw new InvalidConfIdException("Invalid PropertiesGrowsTemplateId", (long)this.ConfCardInfo.PropertiesGrowsTemplateId);
            }

            this.ConfActiveSkillInfo = LogicDataHelper.ConfigDataLoader.GetActiveSkillInfo(ConfCardInfo.ActiveSkillId);
            if (this.ConfActiveSkillInfo == null)
            {
                throw new InvalidConfIdException("Invalid ActiveSkillId", (long)this.ConfCardInfo.ActiveSkillId);
            }

            foreach (int passiveSkillId in this.ConfCardInfo.PassiveSkillIds)
            {
                // 添加无效的被动技能id
                if (passiveSkillId == ConstDefine.PassiveSkillIdInvalid)
                {
                    this.ConfPassiveSkillInfoList.Add(null);
                    continue;
                }

                var cfg = LogicDataHelper.ConfigDataLoader.GetPassiveSkillInfo(passiveSkillId);
                if (cfg == null)
                {
                    throw new InvalidConfIdException("Invalid PassiveSkillIds", (long)passiveSkillId);
                }

                this.ConfPassiveSkillInfoList.Add(cfg);
            }

            this.RecalcChachedProperties();
        }

        /// <summary>
        /// True when any input to the final stats changed.
        /// </summary>
        private bool IsBufferedPropertiesNeedRecalc()
        {
            return this.m_levelDirtyFlag || this.m_evolutionDirtyFlag || this.m_equipDirtyFlag || this.m_bufDirtyFlag || this.m_kongfuDirtyFlag || this.m_overFlyDirtyFlag || this.m_cardLinkDirtyFlag || this.m_accompanyCardDirtyFlag;
        }

        /// <summary>
        /// Leaves out m_bufDirtyFlag; otherwise identical, since one recalculation produces both
        /// the unbuffered and final values.
        /// </summary>
        private bool IsUnbufferedPropertiesNeedRecalc()
        {
            return this.m_levelDirtyFlag || this.m_evolutionDirtyFlag || this.m_equipDirtyFlag || this.m_kongfuDirtyFlag || this.m_overFlyDirtyFlag || this.m_cardLinkDirtyFlag || this.m_accompanyCardDirtyFlag;
        }

        // 不包括战斗力计算
        public void RecalcChachedProperties()
        {
            // Starting from an empty list keeps repeated recalculations from stacking the same
            // buffs.
            this.m_bufList.Clear();

            Int32 selfHPMax = this.ConfCardInfo.InitPropertiesHP;
            Int32 selfAttack = this.ConfCardInfo.InitPropertiesAttack;
            Int32 selfDefend = this.ConfCardInfo.InitPropertiesDefend;

            // Level 1 yields the config base values and each further level adds one growth step,
            // e.g. base attack 100 with growth 12 at level 5 gives 100 + 12 × 4 = 148.
            selfHPMax += this.ConfPropertiesGrowsTemplate.PropertiesHPGrows * (this.Level - 1);
            selfAttack += this.ConfPropertiesGrowsTemplate.PropertiesAttackGrows * (this.Level - 1);
            selfDefend += this.ConfPropertiesGrowsTemplate.PropertiesDefendGrows * (this.Level - 1);

            // 被动技
            for (Int32 i = 0; i < this.m_evolutionLevel && i < this.ConfPassiveSkillInfoList.Count; ++i)
            {
                // Evolution level N unlocks the first N passive entries, e.g. at level 2 only
                // entries 0 and 1 contribute; a null placeholder at an unlocked index adds
                // nothing.
                ConfPassiveSkillInfo conf = this.ConfPassiveSkillInfoList[i];
                if (conf != null)
                {
                    foreach (int conf_BufId in conf.BufIdList)
                    {
                        this.m_bufList.Add(new BufInfo(conf_BufId));
                    }
                }
            }

            // 装备
            for (var i = 0; i < this.ConfCardInfo.EquipLink.Count; ++i)
            {
                // A link is active when any equipped item carries the link's EquipId. Slot i
                // mirrors config entry i, so the config may list at most CardEquipLinkMax
                // equipment links.
                CardInfoEquipLink link = this.ConfCardInfo.EquipLink[i];
                bool isCondition = false;
                foreach (var equip in this.CardEquipList)
                {
                    if (equip == null)
                        continue;
                    if (equip.EquipId != link.EquipId)
                        continue;
                    isCondition = true;
                    break;
                }
                if (isCondition)
                {
                    this.m_bufList.Add(new BufInfo(link.BufId));
                    this.m_EquiplinkList[i] = link;
                }
                else
                {
                    this.m_EquiplinkList[i] = null;
                }
            }

            // 功法
            for (var i = 0; i < this.ConfCardInfo.KongfuLink.Count; ++i)
            {
                // Same matching as the equipment links, against kongfu ids and the
                // CardKongfuLinkMax slots.
                CardInfoKongfuLink link = this.ConfCardInfo.KongfuLink[i];
                bool isCondition = false;
                foreach (var kongfu in this.CardKongfuList)
                {
                    if (kongfu == null)
                        continue;
                    if (kongfu.KongfuId != link.KongfuId)
                        continue;
                    isCondition = true;
                    break;
                }
                if (isCondition)
                {
                    this.m_bufList.Add(new BufInfo(link.BufId));
                    this.m_KongfulinkList[i] = link;
                }
                else
                {
                    this.m_KongfulinkList[i] = null;
                }
            }

            // 卡牌联系
            for (var i = 0; i < this.ConfCardInfo.CardLink.Count; ++i)
            {
                // A card link activates only when every related card's name id is in the teammate
                // list; an empty related list passes TrueForAll and always activates. If the link
                // config is missing, slot i keeps whatever it held before.
                ConfCardLinkInfo link = LogicDataHelper.ConfigDataLoader.GetCardLinkInfo(this.ConfCardInfo.CardLink[i]);
                if (link != null)
                {
                    var relatedCard = link.RelatedCardList;
                    if (relatedCard.TrueForAll(c => this.m_BattleTeamCardNameIdList.Contains(c)))
                    {
                        this.m_bufList.Add(new BufInfo(link.BuffId));
                        this.m_CardCardlinkList[i] = link;
                    }
                    else
                    {
                        this.m_CardCardlinkList[i] = null;
                    }
                }
            }


            // The companion contributes buffs from its config's AccompanySkillId, looked up as a
            // passive skill; an unknown id adds nothing.
            if (this.AccompanyCard != null && this.AccompanyCard.ConfCardInfo != null)
            {
                var conf = LogicDataHelper.ConfigDataLoader.GetPassiveSkillInfo((Int32)this.AccompanyCard.ConfCardInfo.AccompanySkillId);
                if (conf != null)
                {
                    foreach (var confbufid in conf.BufIdList)
                    {
                        this.m_bufList.Add(new BufInfo(confbufid));
                    }
                }
            }

            // Stored before any modifier is applied, so these reflect only base values and level
            // growth.
            this.HPMaxUnbuffered = selfHPMax;
            this.AttackUnbuffered = selfAttack;
            this.DefendUnbuffered = selfDefend;

            // Buff, equipment, kongfu and over-fly modifiers are summed per property id; HP and
            // attack also add a share of the companion's stats, while defence has no companion
            // term.
            this.HPMax = Formula.CalcHPMaxFinal((long)selfHPMax, this.CalcPropertiesFromAll(PropertiesId.PropertiesId_HPPriorityMulti), this.CalcPropertiesFromAll(PropertiesId.PropertiesId_HPMulti), this.CalcPropertiesFromAll(PropertiesId.PropertiesId_HPAdd), this.CalcPropertiesFromAccompanyCard(PropertiesId.PropertiesId_HPAccompanyAdd));
            this.Attack = Formula.CalcAttackFinal((long)selfAttack, this.CalcPropertiesFromAll(PropertiesId.PropertiesId_AttackPriorityMulti), this.CalcPropertiesFromAll(PropertiesId.PropertiesId_AttackMulti), this.CalcPropertiesFromAll(PropertiesId.PropertiesId_AttackAdd), this.CalcPropertiesFromAccompanyCard(PropertiesId.PropertiesId_AttackAccompanyAdd));
            this.Defend = Formula.CalcDefendFinal((long)selfDefend, this.CalcPropertiesFromAll(PropertiesId.PropertiesId_DefendPriorityMulti), this.CalcPropertiesFromAll(PropertiesId.PropertiesId_DefendMulti), this.CalcPropertiesFromAll(PropertiesId.PropertiesId_DefendAdd));

            // Flags are cleared only after every value is written; an exception earlier leaves
            // them set, so the next read tries again.
            this.m_levelDirtyFlag = this.m_evolutionDirtyFlag = this.m_equipDirtyFlag = this.m_bufDirtyFlag = this.m_kongfuDirtyFlag = this.m_overFlyDirtyFlag = this.m_cardLinkDirtyFlag = this.m_accompanyCardDirtyFlag = false;
        }

        /// <summary>
        /// Sums every source except the companion, which feeds only the separate accompany
        /// arguments of Formula.
        /// </summary>
        public Int32 CalcPropertiesFromAll(PropertiesId propertiesId)
        {
            return this.CalcPropertiesFromBuf(propertiesId) + this.CalcPropertiesFromEquip(propertiesId) + this.CalcPropertiesFromKongfu(propertiesId) + this.CalcPropertiesFromOverFly(propertiesId);
        }

        private Int32 CalcPropertiesFromOverFly(PropertiesId propertiesId)
        {
            // Over-fly config supplies only the three priority multipliers, which Formula applies
            // first to the base value; any other id, or no config for the level, yields 0.
            var cfg = LogicDataHelper.ConfigDataLoader.GetCardOverFlyLevelInfo(this.OverFlyLevel);
            if (cfg == null)
            {
                return 0;
            }

            switch (propertiesId)
            {
                case PropertiesId.PropertiesId_HPPriorityMulti:
                    {
                        return cfg.HPMaxRatio;
                    }

                case PropertiesId.PropertiesId_AttackPriorityMulti:
                    {
                        return cfg.AttackRatio;
                    }

                case PropertiesId.PropertiesId_DefendPriorityMulti:
                    {
                        return cfg.DefendRatio;
                    }
            }

            return 0;
        }

        private Int32 CalcPropertiesFromAccompanyCard(PropertiesId propertiesId)
        {
            if (this.AccompanyCard != null)
            {
                // The transfer rate comes from the companion's evolution level and is per myriad:
                // companion HPMax 5000 at rate 2000 gives 5000 × 2000 / 10000 = 1000. Reading the
                // companion's HPMax or Attack may trigger its own recalculation.
                var cfg = LogicDataHelper.ConfigDataLoader.GetCardEvolutionLevelInfo(this.AccompanyCard.EvolutionLevel);
                if (cfg == null)
                {
                    return 0;
                }

                if (propertiesId == PropertiesId.PropertiesId_HPAccompanyAdd)
                {
                    return (Int32)((long)this.AccompanyCard.HPMax * (long)cfg.AccompanyTransferRate / 10000L);
                }
                else if (propertiesId == PropertiesId.PropertiesId_AttackAccompanyAdd)
                {
                    return (Int32)((long)this.AccompanyCard.Attack * (long)cfg.AccompanyTransferRate / 10000L);
                }
            }

            return 0;
        }

        private Int32 CalcPropertiesFromBuf(PropertiesId propertiesId)
        {
            Int32 sum = 0;
            foreach (BufInfo buf in this.m_bufList)
            {
                // Only property-modifying buffs count here; other buffs in the list contribute
                // nothing.
                if (buf.IsPropertiesModifyBuf())
                {
                    sum += buf.GetPropertiesById(propertiesId);
                }
            }

            return sum;
        }

        private Int32 CalcPropertiesFromEquip(PropertiesId propertiesId)
        {
            Int32 sum = 0;
            foreach (EquipInfo equip in this.CardEquipList)
            {
                if (equip != null)
                {
                    sum += equip.GetPropertiesById(propertiesId);
                }
            }

            return sum;
        }

        private Int32 CalcPropertiesFromKongfu(PropertiesId propertiesId)
        {
            Int32 sum = 0;
            foreach (KongfuInfo kongfu in this.CardKongfuList)
            {
                if (kongfu != null)
                {
                    sum += kongfu.GetPropertiesById(propertiesId);
                }
            }

            return sum;
        }

        // ************************************ 属性 ************************************
        public Int32 FightPower
        {
            // Goes through both stat getters, so it recalculates first when any flag is set;
            // defence plays no part.
            get
            { 
                // 力量排序战斗力：攻x1+hp
                return this.Attack + this.HPMax;
            }
        }

        // 静态/序列化数据 -------------------------------
        public Int32 CardId { get; private set; }

        /// <summary>
        /// Changed only through InitAccompanyCard, which also raises the companion dirty flag.
        /// </summary>
        public CardInfo AccompanyCard { get; private set; }

        // 常规/持久化 -------------------------------

        public UInt64 CardInstanceId { get; set; }

        /// <summary>
        /// Setters mark the matching flag even when the value is unchanged; stats are recomputed on
        /// the next read, not here.
        /// </summary>
        public UInt16 Level
        {
            get { return this.m_level; }
            set
            {
                this.m_level = value;
                this.m_levelDirtyFlag = true;
            }
        }

        public Int32 Exp { get; set; }

        /// <summary>
        /// Raising evolution unlocks more passive entries at the next recalculation.
        /// </summary>
        public UInt16 EvolutionLevel
        {
            get { return this.m_evolutionLevel; }
            set
            {
                this.m_evolutionLevel = value;
                this.m_evolutionDirtyFlag = true;
            }
        }

        /// <summary>
        /// Selects the over-fly config row whose ratios feed the priority multipliers.
        /// </summary>
        public UInt16 OverFlyLevel
        {
            get { return this.m_overFlyLevel; }
            set
            {
                this.m_overFlyLevel = value;
                this.m_overFlyDirtyFlag = true;
            }
        }

        // 运行时(不需序列化)/缓存/代理/动态数据 -------------------------------

        public ConfCardInfo ConfCardInfo { get; private set; }

        public ConfAvatarInfo ConfAvatarInfo { get; private set; }

        /// <summary>
        /// Can be null: it is the one lookup in InitializeWithInstanceData with no check.
        /// </summary>
        public ConfCardProfessionInfo ConfCardProfessionInfo { get; private set; }

        public ConfPropertiesGrowsTemplate ConfPropertiesGrowsTemplate { get; private set; }

        public ConfActiveSkillInfo ConfActiveSkillInfo { get; private set; }

        // 派生数据相关 -------------------------------
        public Int32 HPMax
        {
            // Uses the full dirty check, including buffs.
            get
            {
                if (this.IsBufferedPropertiesNeedRecalc())
                {
                    this.RecalcChachedProperties();
                }

                return this.m_hpMax;
            }

            private set
            {
                this.m_hpMax = value;
            }
        }

        public Int32 Attack
        {
            get
            {
                if (this.IsBufferedPropertiesNeedRecalc())
                {
                    this.RecalcChachedProperties();
                }

                return this.m_attack;
            }

            private set
            {
                this.m_attack = value;
            }
        }

        public Int32 Defend
        {
            get
            {
                if (this.IsBufferedPropertiesNeedRecalc())
                {
                    this.RecalcChachedProperties();
                }

                return this.m_defend;
            }

            private set
            {
                this.m_defend = value;
            }
        }

        public Int32 HPMaxUnbuffered
        {
            // Skips m_bufDirtyFlag in its check, but a recalculation it starts still rebuilds
            // buffs and final stats as well.
            get
            {
                if (this.IsUnbufferedPropertiesNeedRecalc())
                {
                    this.RecalcChachedProperties();
                }

                return this.m_hpMaxUnbuffered;
            }

            private set
            {
                this.m_hpMaxUnbuffered = value;
            }
        }

        public Int32 AttackUnbuffered
        {
            get
            {
                if (this.IsUnbufferedPropertiesNeedRecalc())
                {
                    this.RecalcChachedProperties();
                }

                return this.m_attackUnbuffered;
            }

            private set
            {
                this.m_attackUnbuffered = value;
            }
        }

        public Int32 DefendUnbuffered
        {
            get
            {
                if (this.IsUnbufferedPropertiesNeedRecalc())
                {
                    this.RecalcChachedProperties();
                }

                return this.m_defendUnbuffered;
            }

            private set
            {
                this.m_defendUnbuffered = value;
            }
        }
    }
}
