/*
 * Builds the client-side view of a card from its protocol data and resolves, once, the config
 * records it needs for pictures, skill ball, evolution and overfly templates, selling and
 * accompany skill. InitClientCardInfo turns a battle slot into a master card: the accompany card
 * is built and bound to its gear first, then the master gets its equipment, kongfu and accompany
 * card, and cached properties are recalculated last. ClearForLeaveBattleTeam undoes those bindings
 * in the other direction. The constructor also precomputes per-step evolution and overfly cost
 * tables. ClientCardFragmentInfo separately tracks how many fragments of a card are collected
 * against the count its config needs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Core;

namespace Quaterex.ProjectM.ClientLogicData
{
    public class ClientCardInfo : CardInfo
    {
        /// <summary>
        /// Int32.MaxValue marks a card that is not in a battle team slot. InitClientCardInfo sets
        /// the real slot index, and ClearForLeaveBattleTeam restores this marker.
        /// </summary>
        public int BattleTeamSlotIndex = Int32.MaxValue;

        /// <summary>
        /// AccompanyCard and MasterCard form a two-way link. InitAccompanyCard sets both ends, and
        /// ClearForLeaveBattleTeam clears both.
        /// </summary>
        public ClientCardInfo AccompanyCard = null;
        public ClientCardInfo MasterCard = null;

        /// <summary>
        /// Slot-aligned lists: an empty slot holds null, so a list index is a slot number.
        /// </summary>
        public List<ClientEquipInfo> equipList = new List<ClientEquipInfo>();
        public List<ClientKongfuInfo> kongfuList = new List<ClientKongfuInfo>();

        /// <summary>
        /// The outer key is the index into the evolution template's EvolutionCostIdList, and the
        /// inner map goes from item or card id to the total count needed for that step.
        /// </summary>
        public Dictionary<int, Dictionary<int, UInt32>> evolutionNeedItems = new Dictionary<int, Dictionary<int, UInt32>>();
        public Dictionary<int, Dictionary<int, UInt32>> evolutionNeedCards = new Dictionary<int, Dictionary<int, UInt32>>();

        public Dictionary<int, Dictionary<int, UInt32>> overflyNeedItems = new Dictionary<int, Dictionary<int, UInt32>>();
        public Dictionary<int, Dictionary<int, UInt32>> overflyNeedCards = new Dictionary<int, Dictionary<int, UInt32>>();

        /// <summary>
        /// Copies the instance fields from the protocol card before InitializeWithInstanceData and
        /// the config lookups, which read ConfCardInfo. The cost tables are filled last because
        /// they need the templates loaded just before them.
        /// </summary>
        public ClientCardInfo(ProCardInfo proCardInfo)
            : base((UInt16)proCardInfo.CardId)
        {
            this.CardInstanceId = proCardInfo.InstanceId;
            this.Level = (UInt16)proCardInfo.Level;
            this.Exp = proCardInfo.Exp;
            this.EvolutionLevel = (UInt16)proCardInfo.EvolutionLevel;
            this.OverFlyLevel = (UInt16)proCardInfo.OverFlyLevel;
            this.IsLock = proCardInfo.IsLock;
            this.IsInSFExpress = proCardInfo.IsSFExpress;

            InitializeWithInstanceData();
            confCardPictureInfo = LogicDataHelper.ConfigDataLoader.GetCardPictureInfo(ConfCardInfo.CardPictureId);
            confProfessionSkillBall = LogicDataHelper.ConfigDataLoader.GetProfessionSkillBall(ConfCardInfo.ProfessionType);
            confCardEvolutionTemplate = LogicDataHelper.ConfigDataLoader.GetCardEvoutionTemplate(ConfCardInfo.EvolutionTemplateId);
            // Overfly reuses the evolution template loader and record type, keyed by
            // OverFlyTemplateId.
            confCardOverFlyTemplate = LogicDataHelper.ConfigDataLoader.GetCardEvoutionTemplate(ConfCardInfo.OverFlyTemplateId);
            confCardSellBasicInfo = LogicDataHelper.ConfigDataLoader.GetCardSellBasicInfo(ConfCardInfo.Star);
            accompanySkillInfo = LogicDataHelper.ConfigDataLoader.GetPassiveSkillInfo((int)ConfCardInfo.AccompanySkillId);
            CalcEvolultionNeedThings();
            CalcOverflyNeedThings();
        }

        /// <summary>
        /// 创建战斗队伍信息，以数据为源数据，客户端Clone以此修正数据
        /// </summary>
        /// <param name="slotInfo"></param>
        /// <returns></returns>
        public static ClientCardInfo InitClientCardInfo(ProBattleSlotInfo slotInfo, List<int> nameIdList)
        {
            if (slotInfo == null)
            {
                return null;
            }

            // master card init
            ClientCardInfo cardInfo = new ClientCardInfo(slotInfo.Card.Card);

            // accompany card init
            ClientCardInfo accompanyCardInfo = null;
            List<ClientEquipInfo> accompanyEquipList = new List<ClientEquipInfo>();
            List<ClientKongfuInfo> accompanyKongfuList = new List<ClientKongfuInfo>();

            if (slotInfo.Card.AccompanyCard != null)
            {
                accompanyCardInfo = new ClientCardInfo(slotInfo.Card.AccompanyCard);
                // InitAccompanyCard on the master sets this link again later; setting it here
                // makes it available while the accompany card's gear is bound.
                accompanyCardInfo.MasterCard = cardInfo;
                foreach (var proEquipInfo in slotInfo.Card.AccompanyEquip)
                {
                    if (proEquipInfo.EquipId != 0)
                    {
                        ClientEquipInfo equipInfo = new ClientEquipInfo(proEquipInfo);
                        accompanyEquipList.Add(equipInfo);
                    }
                    else
                    {
                        accompanyEquipList.Add(null);
                    }
                }
                accompanyCardInfo.InitEquip(accompanyEquipList);
                // The same list objects are reused for the master's gear. InitEquip has already
                // copied the entries into equipList and into an array, so clearing them here
                // leaves the accompany card unaffected.
                accompanyEquipList.Clear();

                foreach (var proKongfuInfo in slotInfo.Card.AccompanyKongfu)
                {
                    if (proKongfuInfo.KongfuId != 0)
                    {
                        // The accompany card's kongfu is built with false and the master's with
                        // true.
                        ClientKongfuInfo kongfuInfo = new ClientKongfuInfo(proKongfuInfo, false);
                        accompanyKongfuList.Add(kongfuInfo);
                    }
                    else
                    {
                        accompanyKongfuList.Add(null);
                    }
                }
                accompanyCardInfo.InitKongfu(accompanyKongfuList);
                accompanyCardInfo.UpdateCardLink(nameIdList);
                accompanyKongfuList.Clear();
            }

            // master card init
            foreach (var proEquipInfo in slotInfo.Card.Equip)
            {
                if (proEquipInfo.EquipId == 0)
                {
                    accompanyEquipList.Add(null);
                    continue;
                }

                accompanyEquipList.Add(new ClientEquipInfo(proEquipInfo));
            }

            foreach (var proKongfuInfo in slotInfo.Card.Kongfu)
            {
                if (proKongfuInfo.KongfuId == 0)
                {
                    accompanyKongfuList.Add(null);
                    continue;
                }

                accompanyKongfuList.Add(new ClientKongfuInfo(proKongfuInfo, true));
            }

            // Order matters: gear is bound before the accompany card, and RecalcChachedProperties
            // is called last so that it runs after every binding and the slot index are in place.
            cardInfo.InitEquip(accompanyEquipList);
            cardInfo.InitKongfu(accompanyKongfuList);
            cardInfo.InitAccompanyCard(accompanyCardInfo);
            cardInfo.UpdateCardLink(nameIdList);
            cardInfo.BattleTeamSlotIndex = (int)slotInfo.Index;
            cardInfo.RecalcChachedProperties();
            return cardInfo;
        }

        /// <summary>
        /// Marks each real equip as worn by this card and appends it. A null entry or an EquipId of
        /// 0 becomes a null slot in equipList, but InitCardEquip still receives the list exactly as
        /// it was given.
        /// </summary>
        public void InitEquip(List<ClientEquipInfo> list)
        {
            foreach (ClientEquipInfo info in list)
            {
                if (info != null && info.EquipId != 0)
                {
                    info.IsEquip = true;
                    info.OwnerCard = this;
                    this.equipList.Add(info);
                }
                else
                {
                    this.equipList.Add(null);
                }
            }
            // 装备绑定，装备凹槽会更新，然后需要同步更新卡牌加成属性（包含装备）
            // 由于Card的ctor会算facade的属性，这时equip没有绑定上去，因此加成系数不会算
            InitCardEquip(list.ToArray());
        }

        /// <summary>
        /// Mirrors InitEquip for kongfu, using KongfuId 0 or null as the empty-slot marker.
        /// </summary>
        public void InitKongfu(List<ClientKongfuInfo> list)
        {
            foreach (ClientKongfuInfo info in list)
            {
                if (info != null && info.KongfuId != 0)
                {
                    info.IsEquip = true;
                    info.OwnerCard = this;
                    this.kongfuList.Add(info);
                }
                else
                {
                    this.kongfuList.Add(null);
                }
            }
            // 功夫绑定，功夫凹槽会更新，然后需要同步更新卡牌加成属性（包含功夫）
            // 由于Card的ctor会算facade的属性，这时kongfu没有绑定上去，因此加成系数不会算
            InitCardKongfu(list.ToArray());
        }

        /// <summary>
        /// Sets both ends of the master and accompany link before the base class binds the card,
        /// and a null card clears only this side.
        /// </summary>
        public void InitAccompanyCard(ClientCardInfo card)
        {
            this.AccompanyCard = card;
            if (card != null)
            {
                card.MasterCard = this;
            }
            base.InitAccompanyCard(card);
        }

        /// <summary>
        /// Clears the accompany card recursively before detaching it, then frees every bound equip
        /// and kongfu so that it no longer points at this card. The lists are emptied before the
        /// base LeaveBattleTeam runs.
        /// </summary>
        public void ClearForLeaveBattleTeam()
        {
            BattleTeamSlotIndex = Int32.MaxValue;
            if (AccompanyCard != null)
            {
                AccompanyCard.ClearForLeaveBattleTeam();
                AccompanyCard.MasterCard = null;
                AccompanyCard = null;
            }

            equipList.ForEach(c => {
                if (c != null)
                {
                    c.IsEquip = false;
                    c.OwnerCard = null;
                }
            });

            kongfuList.ForEach(c => {
                if (c != null)
                {
                    c.IsEquip = false;
                    c.OwnerCard = null;
                }
            });

            equipList.Clear();
            kongfuList.Clear();

            this.LeaveBattleTeam();
        }

        /// <summary>
        /// 获取存在的功夫槽
        /// </summary>
        /// <returns></returns>
        public int? GetEquippedKongfuIndex(int kongfuId)
        {
            int? result = null;
            for (int i = 0; i < kongfuList.Count; i++)
            {
                if (kongfuList[i] != null && kongfuList[i].KongfuId == kongfuId)
                {
                    result = i;
                    break;
                }
            }

            return result;
        }



        /// <summary>
        /// Resolved once in the constructor and not refreshed if the card's config ids change
        /// later.
        /// </summary>
        internal ConfCardPictureInfo confCardPictureInfo { get; private set; }
        internal ConfProfessionSkillBall confProfessionSkillBall { get; private set; }
        internal ConfCardEvolutionTemplate confCardEvolutionTemplate { get; private set; }
        internal ConfCardEvolutionTemplate confCardOverFlyTemplate { get; private set; }
        internal ConfCardSellBasicInfo confCardSellBasicInfo { get; private set; }
        internal ConfPassiveSkillInfo accompanySkillInfo { get; private set; }

        #region 基本属性
        public Int32 Star { get { return ConfCardInfo.Star; } }
        public Int32 SubStar { get { return ConfCardInfo.SubStar; } }
        public string CardName { get { return ConfCardInfo.CharacterName; } }
        public Int32 Gender { get { return ConfCardInfo.CharacterSex; } }
        public Int32 NameId { get { return ConfCardInfo.NameId; } }
        public Boolean IsLock { get; set; }
        /// <summary>
        /// Sums FightPowerMulti of the first EvolutionLevel passive skill configs (capped by the
        /// list length, skipping nulls) as a percent bonus on FightPower / 10, using integer
        /// division throughout. For example, FightPower 12345 with a bonus of 20 gives 1234 * 120 /
        /// 100 = 1480.
        /// </summary>
        public Int32 Power {
             get {
                 int power = 0;
                 for(int i = 0; i < EvolutionLevel && i < ConfPassiveSkillInfoList.Count; ++i)
                 {
                     var conf = ConfPassiveSkillInfoList[i];
                     if(conf == null)
                     {
                         continue;
                     }
                     power += conf.FightPowerMulti;
                 }
                 return FightPower / 10 * (100 + power) / 100;
             }
        }

        /// <summary>
        /// Adds the card's own sell money to the base amount for its star rank.
        /// </summary>
        public Int32 SellMoney { get { return ConfCardInfo.SellGameMoney + confCardSellBasicInfo.BasicGameMoney; } }
        public Boolean IsInSFExpress { get; set; }
        #endregion

        #region 业务相关
        internal Int32 GetCurrentMaxLevel()
        {
            // The maximum level is the player's bjLevel, not a per-card value.
            return GameClient.instance.playerContext.bjLevel;
        }

        internal Int32 GetCurrentMaxEvolutionLevel()
        {
            // One cost entry exists per evolution step, so the list count is the highest reachable
            // level.
            return this.confCardEvolutionTemplate.EvolutionCostIdList.Count;
        }

        internal Int32 GetCurrentMaxOverFlyLevel()
        {
            return this.confCardOverFlyTemplate.EvolutionCostIdList.Count;
        }

        internal bool IsInBattleTeam()
        {
            // Matches on CardInstanceId, so a different copy of the same card id does not count.
            foreach (ClientCardInfo cardInfo in GameClient.instance.playerContext.battleTeamCardList)
            {
                if (cardInfo.CardInstanceId == CardInstanceId)
                {
                    return true;
                }
            }

            return false;
        }

        internal string GetCardLongPicPath()
        {
            return confCardPictureInfo.LongPicRes;
        }

        internal string GetCardCutScenePath()
        {
            return confCardPictureInfo.BattleCutInRes;
        }

        internal string GetCardNormalPicPath()
        {
            return confCardPictureInfo.NormalPicRes;
        }

        internal string GetCardProfessionName()
        {
            return ConfCardProfessionInfo.ProfessionName;
        }

        internal string GetActiveSkillName()
        {
            return ConfActiveSkillInfo.SkillName;
        }

        internal string GetActiveSkillDesc()
        {
            return ConfActiveSkillInfo.SkillDesc;
        }

        internal Quaterex.ProjectM.Config.FightProcessType GetActiveSkillProcessType()
        {
            // An invalid casting process type falls back to Slash.
            if (ConfActiveSkillInfo.CastingProcessType == FightProcessType.FightProcessType_Invalid)
            {
                return FightProcessType.FightProcessType_Slash;
            }
            
            return ConfActiveSkillInfo.CastingProcessType;
        }

        internal string GetSkillBallPicPath()
        {
            return confProfessionSkillBall.SkillBallPath;
        }

        internal int GetSkillBallCostCount()
        {
            return ConfActiveSkillInfo.Cost;
        }

        internal int GetCurrentLevelUpNeedLegacy()
        {
            // The experience still needed to finish the current level.
            return GetCurrentLevelMaxExp() - Exp;
        }

        /// <summary>
        /// Adds the level config Exp of every level below the current one to the current Exp. For
        /// example, Level 3 with Exp 40 gives Exp(2) + Exp(1) + 40, while Level 1 skips the loop
        /// and returns Exp alone.
        /// </summary>
        public int GetTotalCardExp()
        {
            UInt16 index = (UInt16)(Level - 1);
            int totalExp = Exp;
            while (index > 0)
            {
                ConfCardLevelInfo confCardLevelInfo = LogicDataHelper.ConfigDataLoader.GetCardLevelInfo(index);
                totalExp += confCardLevelInfo.Exp;
                index--;
            }
            return totalExp;
        }

        internal int GetCurrentLevelMaxExp()
        {
            ConfCardLevelInfo confCardLevelInfo = LogicDataHelper.ConfigDataLoader.GetCardLevelInfo(this.Level);
            return confCardLevelInfo.Exp;
        }

        internal ConfPassiveSkillInfo GetAccompanySkillInfo()
        {
            return LogicDataHelper.ConfigDataLoader.GetPassiveSkillInfo((int)ConfCardInfo.AccompanySkillId);
        }

        /// <summary>
        /// The unlock evolution level is the skill's position in PassiveSkillIds plus one, so a
        /// skill with missing config still uses up its number. At EvolutionLevel 2, for example,
        /// the first two skills show the unlocked icon and the third shows the locked one.
        /// </summary>
        internal List<CardPassiveSkillDataEntry> GetPassiveSkillList()
        {
            List<CardPassiveSkillDataEntry> list = new List<CardPassiveSkillDataEntry>();
            for(int i = 0; i < ConfCardInfo.PassiveSkillIds.Count; ++i)
            {
                var config = LogicDataHelper.ConfigDataLoader.GetPassiveSkillInfo((int)ConfCardInfo.PassiveSkillIds[i]);
                if(config == null)
                {
                    continue;
                }
                int unlock = i + 1;
                CardPassiveSkillDataEntry entry = new CardPassiveSkillDataEntry();
                entry.skillId = config.PassiveSkillId;
                entry.skilldescription = config.SkillDesc;
                entry.skillName = config.SkillName;
                entry.unlockEvolution = unlock;
                entry.skillIconPath = this.EvolutionLevel >= unlock ? config.SkillUnlockIcon : config.SkillLockIcon;
                entry.skillIconPathUnLock = config.SkillUnlockIcon;
                list.Add(entry);
            }
            return list;
        }

        internal string GetCardDescription()
        {
            return ConfCardInfo.CharacterDesc;
        }

        internal ProfessionType GetCardProfession()
        {
            return (ProfessionType)ConfCardProfessionInfo.ProfessionType;
        }

        /// <summary>
        /// Returns true with the current stats when Level equals the player's maximum. Otherwise it
        /// reads HPMax and Attack with Level raised by one, then restores Level before returning
        /// false.
        /// </summary>
        internal bool GetNextLevelProperties(out Int32 hpMax, out Int32 attack)
        {
                //判断是否已经达到最高级
                if (Level == GetCurrentMaxLevel())
                {
                    hpMax = this.HPMax;
                    attack = this.Attack;
                    return true;
                }

                //计算下一级属性
                Level++;

                hpMax = this.HPMax;
                attack = this.Attack;

                Level--;
                return false;
        }

        /// <summary>
        /// Unlike the level and overfly variants, EvolutionLevel is not raised here, so both
        /// branches report the current HPMax and Attack and only the return value differs.
        /// </summary>
        internal bool GetNextEvolutionLevelProperties(out Int32 hpMax, out Int32 attack)
        {
            //判断是否已经达到最高级
            if (EvolutionLevel == GetCurrentMaxEvolutionLevel())
            {
                hpMax = this.HPMax;
                attack = this.Attack;
                return true;
            }

            hpMax = this.HPMax;
            attack = this.Attack;

            return false;
        }

        /// <summary>
        /// Uses the same temporary raise-and-restore pattern as GetNextLevelProperties, applied to
        /// OverFlyLevel.
        /// </summary>
        internal bool GetNextOverFlyLevelProperties(out Int32 hpMax, out Int32 attack)
        {
            //判断是否已经达到最高级
            if (OverFlyLevel == GetCurrentMaxOverFlyLevel())
            {
                hpMax = this.HPMax;
                attack = this.Attack;
                return true;
            }

            //计算下一级属性
            OverFlyLevel++;

            hpMax = this.HPMax;
            attack = this.Attack;

            OverFlyLevel--;
            return false;
        }

        /// <summary>
        /// The cost for reaching level n is stored at list index n - 1. At EvolutionLevel 2 with
        /// five entries, the lookup uses index 2; once the next level would pass the list count,
        /// null is returned.
        /// </summary>
        internal ConfCardEvolutionCost GetEvolutionCostInfo()
        {
            Int32 evolutionLevel = this.EvolutionLevel + 1;

            if (this.confCardEvolutionTemplate.EvolutionCostIdList.Count < evolutionLevel)
            {
                return null;
            }
            else
            {
                return LogicDataHelper.ConfigDataLoader.GetCardEvolutionCost(this.confCardEvolutionTemplate.EvolutionCostIdList[evolutionLevel - 1]);
            }
        }

        internal ConfCardEvolutionCost GetOverflyCostInfo()
        {
            Int32 evolutionLevel = this.OverFlyLevel + 1;

            if (this.confCardOverFlyTemplate.EvolutionCostIdList.Count < evolutionLevel)
            {
                return null;
            }
            else
            {
                return LogicDataHelper.ConfigDataLoader.GetCardEvolutionCost(this.confCardOverFlyTemplate.EvolutionCostIdList[evolutionLevel - 1]);
            }
        }

        /// <summary>
        /// AccompanyTransferRate is read in units of 1/10000 for the card's evolution level, and
        /// the product is computed in long to avoid int overflow. For example, Attack 5000 at rate
        /// 2500 gives 1250.
        /// </summary>
        internal int GetAttackAddAsAccompanyCard()
        {
            var accompanyTransferConf = LogicDataHelper.ConfigDataLoader.GetCardEvolutionLevelInfo(EvolutionLevel);
            return (int)((long)this.Attack * (long)accompanyTransferConf.AccompanyTransferRate / 10000L);
        }

        internal int GetHpAddAsAccompanyCard()
        {
            var accompanyTransferConf = LogicDataHelper.ConfigDataLoader.GetCardEvolutionLevelInfo(EvolutionLevel);
            return (int)((long)this.HPMax * (long)accompanyTransferConf.AccompanyTransferRate / 10000L);
        }

        /// <summary>
        /// Runs once from the constructor. For each step, duplicate item ids and card ids in the
        /// cost record are summed, and SelfCardNum is added under the card's own CardId. A missing
        /// cost record is logged and leaves no entry for that step, so readers must check whether
        /// the key exists.
        /// </summary>
        private void CalcEvolultionNeedThings()
        {
            for (int i = 0; i < this.confCardEvolutionTemplate.EvolutionCostIdList.Count; ++i)
            {
                int evolutionCostId = this.confCardEvolutionTemplate.EvolutionCostIdList[i];
                ConfCardEvolutionCost confCardEvolutionCost = LogicDataHelper.ConfigDataLoader.GetCardEvolutionCost(evolutionCostId);

                if (confCardEvolutionCost == null)
                {
                    Debug.LogError("The ConfCardEvolutionCost of id={0} is not exist!", evolutionCostId.ToString());
                    continue;
                }

                this.evolutionNeedItems[i] = new Dictionary<int, UInt32>();
                this.evolutionNeedCards[i] = new Dictionary<int, UInt32>();

                foreach (var entry in confCardEvolutionCost.ItemList)
                {
                    if (this.evolutionNeedItems[i].ContainsKey(entry.ItemId))
                    {
                        this.evolutionNeedItems[i][entry.ItemId] += entry.Num;
                    }
                    else
                    {
                        this.evolutionNeedItems[i][entry.ItemId] = entry.Num;
                    }
                }

                foreach (var entry in confCardEvolutionCost.CardList)
                {
                    if (this.evolutionNeedCards[i].ContainsKey(entry.CardId))
                    {
                        this.evolutionNeedCards[i][entry.CardId] += entry.Num;
                    }
                    else
                    {
                        this.evolutionNeedCards[i][entry.CardId] = entry.Num;
                    }
                }

                if (confCardEvolutionCost.SelfCardNum > 0)
                {
                    if (this.evolutionNeedCards[i].ContainsKey(this.CardId))
                    {
                        this.evolutionNeedCards[i][this.CardId] += confCardEvolutionCost.SelfCardNum;
                    }
                    else
                    {
                        this.evolutionNeedCards[i][this.CardId] = confCardEvolutionCost.SelfCardNum;
                    }
                }
            }
        }

        /// <summary>
        /// Same aggregation as CalcEvolultionNeedThings, but over the overfly template, filling the
        /// overfly tables.
        /// </summary>
        private void CalcOverflyNeedThings()
        {
            for (int i = 0; i < this.confCardOverFlyTemplate.EvolutionCostIdList.Count; ++i)
            {
                int evolutionCostId = this.confCardOverFlyTemplate.EvolutionCostIdList[i];
                ConfCardEvolutionCost confCardEvolutionCost = LogicDataHelper.ConfigDataLoader.GetCardEvolutionCost(evolutionCostId);

                if (confCardEvolutionCost == null)
                {
                    Debug.LogError("The ConfCardEvolutionCost of id={0} is not exist!", evolutionCostId.ToString());
                    continue;
                }

                this.overflyNeedItems[i] = new Dictionary<int, UInt32>();
                this.overflyNeedCards[i] = new Dictionary<int, UInt32>();

                foreach (var entry in confCardEvolutionCost.ItemList)
                {
                    if (this.overflyNeedItems[i].ContainsKey(entry.ItemId))
                    {
                        this.overflyNeedItems[i][entry.ItemId] += entry.Num;
                    }
                    else
                    {
                        this.overflyNeedItems[i][entry.ItemId] = entry.Num;
                    }
                }

                foreach (var entry in confCardEvolutionCost.CardList)
                {
                    if (this.overflyNeedCards[i].ContainsKey(entry.CardId))
                    {
                        this.overflyNeedCards[i][entry.CardId] += entry.Num;
                    }
                    else
                    {
                        this.overflyNeedCards[i][entry.CardId] = entry.Num;
                    }
                }

                if (confCardEvolutionCost.SelfCardNum > 0)
                {
                    if (this.overflyNeedCards[i].ContainsKey(this.CardId))
                    {
                        this.overflyNeedCards[i][this.CardId] += confCardEvolutionCost.SelfCardNum;
                    }
                    else
                    {
                        this.overflyNeedCards[i][this.CardId] = confCardEvolutionCost.SelfCardNum;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Looks up the requirement for the card's current EvolutionLevel, returning null when that
        /// level has no config.
        /// </summary>
        internal int? GetEvolutionNeedLevel()
        {
            var conf = LogicDataHelper.ConfigDataLoader.GetCardEvolutionLevelInfo(this.EvolutionLevel);
            if(conf == null)
            {
                return null;
            }
            return (int)conf.NeedCardLevel;
        }

        internal int? GetEvolutionNeedOverFlyLevel()
        {
            var conf = LogicDataHelper.ConfigDataLoader.GetCardEvolutionLevelInfo(this.EvolutionLevel);
            if (conf == null)
            {
                return null;
            }
            return (int)conf.NeedCardFlyLevel;
        }
    }

    /// <summary>
    /// Builds the record either from server data, with the collected count, or straight from config
    /// with a count of 0, as for a card that has no fragments yet.
    /// </summary>
    public class ClientCardFragmentInfo
    {
        public ClientCardFragmentInfo(ProCardFragmentInfo proInfo)
        {
            this.CardId = proInfo.CardId;
            this.CurrCount = proInfo.CollectCount;

            confCardInfo = LogicDataHelper.ConfigDataLoader.GetCardInfo(proInfo.CardId);
            confCardPictureInfo = LogicDataHelper.ConfigDataLoader.GetCardPictureInfo(confCardInfo.CardPictureId);
        }

        public ClientCardFragmentInfo(ConfCardInfo cardInfo)
        {
            this.CardId = cardInfo.CardId;
            this.CurrCount = 0;

            confCardInfo = cardInfo;
            confCardPictureInfo = LogicDataHelper.ConfigDataLoader.GetCardPictureInfo(confCardInfo.CardPictureId);
        }


        /// <summary>
        /// 卡牌信息
        /// </summary>
        public ConfCardInfo confCardInfo { get; private set; }
        /// <summary>
        /// 图片信息
        /// </summary>
        public ConfCardPictureInfo confCardPictureInfo { get; private set; }

        #region 基本属性
        public Int32 CardId { get; private set; }
        public String CardName {
            get
            {
                return confCardInfo.CharacterName;
            }
        }
        public UInt32 CurrCount { get; set; }
        public Int32 CombineCount
        {
            get { return (Int32)confCardInfo.FragmentCount; }
        }
        public Int32 Star
        {
            get { return confCardInfo.Star; }
        }
        public Int32 SubStar
        {
            get { return confCardInfo.SubStar; }
        }
        #endregion

        #region 业务相关
        /// <summary>
        /// 检查是否可合成
        /// </summary>
        /// <returns></returns>
        internal bool IsCombineable()
        {
            // The UInt32 count and the Int32 target are both promoted to long by C# before they
            // are compared.
            return CurrCount >= CombineCount;
        }
		#endregion
	}
}
