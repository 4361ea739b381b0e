/*
 * Holds the client-side view of PVE instances and of shop and mall goods. It combines static
 * config rows loaded through LogicDataHelper.ConfigDataLoader with counters sent in server
 * protocol messages. An instance wraps up to three difficulties, and each difficulty wraps its
 * ordered levels. UpdateByProtocolData passes server data down that chain, from instance to
 * difficulty to level, and then recomputes the reward box states from the refreshed stars. Shop
 * items are built from one of several shop config tables, usually with a server entry, resolve
 * name, icon and star from the item config by item type, and check exchangeability against the
 * player context. Mall items are built entirely from a server mall entry and resolve the same
 * display fields plus a description.
 */
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;
using System;
using System.Collections.Generic;

namespace Quaterex.ProjectM.ClientLogicData
{
	//副本信息
    public class ClientPveInstanceInfo
    {
        /// <summary>
        /// Holds the difficulties that exist for this instance, in Easy, Hard, Hell order; the
        /// constructor adds one entry per configured difficulty, up to three.
        /// </summary>
        public List<ClientPveInstanceDifficultInfo> DifficultList = new List<ClientPveInstanceDifficultInfo>();
        /// <summary>
        /// Built from the first entry of the config's difficulty list; Hard and Hell come from the
        /// second and third entries and stay null when the config lists fewer.
        /// </summary>
        public ClientPveInstanceDifficultInfo DifficultEasyInfo { get; private set; }
        public ClientPveInstanceDifficultInfo DifficultHardInfo { get; private set; }
        public ClientPveInstanceDifficultInfo DifficultHellInfo { get; private set; }
        public ConfPveInstanceInfo ConfPveInstanceInfo { get; private set; }
        /// <summary>
        /// Read live from the config row on each access, as are the picture paths and name below;
        /// none of them is cached on this object.
        /// </summary>
        public int InstanceId { get { return ConfPveInstanceInfo.InstanceId; } }
        public bool IsCompleted
        {
            get
            {
                // Only the Easy difficulty's levels decide completion; Hard and Hell progress does
                // not affect this value.
                foreach (var level in DifficultEasyInfo.LevelList)
                {
                    if (!level.IsCompleted)
                        return false;  //如果副本中有任意一个关卡没有完成，则副本没有完成
                }
                return true;    //如果副本中所有关卡都完成，则副本完成
            }
        }

        /// <summary>
        /// Maps config level-list ids by position: index 0 to Easy, 1 to Hard, 2 to Hell; entries
        /// past the third are ignored. Each difficulty loads its own levels from config, and they
        /// stay locked until UpdateByProtocolData runs.
        /// </summary>
        public ClientPveInstanceInfo(ConfPveInstanceInfo confInfo)
        {
            this.ConfPveInstanceInfo = confInfo;
            if (this.ConfPveInstanceInfo.InstanceDifficultList.Count >= 1)
            {
                DifficultEasyInfo = new ClientPveInstanceDifficultInfo(this.ConfPveInstanceInfo.InstanceDifficultList[0], InstanceDifficultType.InstanceDifficultType_Easy);
                DifficultList.Add(DifficultEasyInfo);
            }
            if (this.ConfPveInstanceInfo.InstanceDifficultList.Count >= 2)
            {
                DifficultHardInfo = new ClientPveInstanceDifficultInfo(this.ConfPveInstanceInfo.InstanceDifficultList[1], InstanceDifficultType.InstanceDifficultType_Hard);
                DifficultList.Add(DifficultHardInfo);
            }
            if (this.ConfPveInstanceInfo.InstanceDifficultList.Count >= 3)
            {
                DifficultHellInfo = new ClientPveInstanceDifficultInfo(this.ConfPveInstanceInfo.InstanceDifficultList[2], InstanceDifficultType.InstanceDifficultType_Hell);
                DifficultList.Add(DifficultHellInfo);
            }
        }

        /// <summary>
        /// Overwritten from server data by UpdateByProtocolData; until then it holds the bool
        /// default, false.
        /// </summary>
        public bool IsLock { get; set; }//是否开启
        /// <summary>
        /// Sums current stars over every difficulty in DifficultList, recomputed on each read from
        /// the levels' StarNum values; e.g. Easy with 7 and Hard with 2 gives 9.
        /// </summary>
        public uint TotalStarNumCurr
        {
            get
            {
                uint n = 0;
                foreach (var item in DifficultList)
                {
                    n += (uint)item.StarNumCurr;
                }
                return n;
            }
        }
        /// <summary>
        /// Each difficulty contributes three stars per level, and a missing Hard or Hell counts as
        /// zero; e.g. Easy with 5 levels and Hard with 4 gives 15 + 12 = 27.
        /// </summary>
        public uint TotalStarNumMax
        {
            get
            {
                return (uint)DifficultEasyInfo.StarNumMax +
                    (uint)(DifficultHardInfo == null ? 0 : DifficultHardInfo.StarNumMax) +
                    (uint)(DifficultHellInfo == null ? 0 : DifficultHellInfo.StarNumMax);
            }
        }
        public string PicturePath { get { return ConfPveInstanceInfo.Picture; } }
        public string LockPicturePath { get { return ConfPveInstanceInfo.LockPicture; } }
        public string InstanceName { get { return ConfPveInstanceInfo.Name; } }

        static Dictionary<string, int> uu;
        /// <summary>
        /// Takes an InstanceDifficultType member name as text. An unknown string gives null, and so
        /// does a known one whose difficulty the config did not provide.
        /// </summary>
        public ClientPveInstanceDifficultInfo GetDifficultInfo(string difficult)
        {
            switch (difficult)
            {
                case "InstanceDifficultType_Easy":
                    return DifficultEasyInfo;
                case "InstanceDifficultType_Hard":
                    return DifficultHardInfo;
                case "InstanceDifficultType_Hell":
                    return DifficultHellInfo;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Pushes each difficulty's server level list and its star-bonus bitset down to the
        /// matching ClientPveInstanceDifficultInfo; server data for a difficulty absent from config
        /// is dropped.
        /// </summary>
        public void UpdateByProtocolData(ProPveInstanceInfo proInfo)
        {
            this.IsLock = proInfo.IsLock;
            if (DifficultEasyInfo != null)
            {
                DifficultEasyInfo.UpdateByProtocolData(proInfo.EasyLevelInfo, proInfo.EasyLevelStarBonusTaken);
            }
            if (DifficultHardInfo != null)
            {
                DifficultHardInfo.UpdateByProtocolData(proInfo.HardLevelInfo, proInfo.HardLevelStarBonusTaken);
            }
            if (DifficultHellInfo != null)
            {
                DifficultHellInfo.UpdateByProtocolData(proInfo.HellLevelInfo, proInfo.HellLevelStarBonusTaken);
            }
        }
    }

    //副本的难度信息
    public class ClientPveInstanceDifficultInfo
    {
        /// <summary>
        /// Filled once by the constructor in the config's SortLevelList order; positions line up by
        /// index with the server level list in UpdateByProtocolData.
        /// </summary>
        public List<ClientPveLevelInfo> LevelList;  //关卡列表
        /// <summary>
        /// Starts with three slots, so configs with more than three rewards would index past the
        /// end in UpdateByProtocolData. Values are cast PlayerBoxState members.
        /// </summary>
        public List<byte> boxState;
        public ConfPveLevelListInfo ConfPveLevelListInfo { get; private set; }
        /// <summary>
        /// Recomputed on every read by summing StarNum over LevelList, so it reflects the latest
        /// level update without a separate refresh.
        /// </summary>
        public int StarNumCurr
        {
            get
            {
                uint n = 0;
                foreach (var level in LevelList)
                {
                    n += level.StarNum;
                }
                return (int)n;
            }
        }  //当前星级数
        /// <summary>
        /// Three stars per level; e.g. 8 levels give 24. It counts config levels only, so it does
        /// not depend on server data.
        /// </summary>
        public int StarNumMax { get { return ConfPveLevelListInfo.SortLevelList.Count * 3; } } //最大星级数
        public InstanceDifficultType diffcultType { get; private set; }//难度类型信息

        /// <summary>
        /// Every new level starts locked and uncompleted, and every box slot starts at 0, until
        /// UpdateByProtocolData supplies server state.
        /// </summary>
        public ClientPveInstanceDifficultInfo(int levelListId, InstanceDifficultType instanceDiffcultType)
        {
            LevelList = new List<ClientPveLevelInfo>();
            boxState = new List<byte>()
            {
                (byte)0, (byte)0, (byte)0
            };
            // The level-list config is fetched once here; each level then resolves its own config
            // row from the ids in SortLevelList.
            ConfPveLevelListInfo = LogicDataHelper.ConfigDataLoader.GetPveLevelListInfo((ushort)levelListId);
            //添加Normal的关卡信息
            for (int i = 0; i < ConfPveLevelListInfo.SortLevelList.Count; i++)
            {
                var confInfo = LogicDataHelper.ConfigDataLoader.GetPveLevelInfo(ConfPveLevelListInfo.SortLevelList[i]);
                var levelInfo = new ClientPveLevelInfo(confInfo);
                LevelList.Add(levelInfo);
            }

            diffcultType = instanceDiffcultType;
        }

        /// <summary>
        /// Level state must be applied before the box loop, because each box compares the freshly
        /// summed StarNumCurr against its reward's star threshold.
        /// </summary>
        internal void UpdateByProtocolData(System.Collections.Generic.List<ProPveInstanceLevelInfo> proLevelList, uint starBonusTakenBitSet)
        {
            // Pairs server and config levels by position and stops at the shorter list; config
            // levels with no server entry keep their previous state.
            for (int i = 0; i < proLevelList.Count && i < LevelList.Count; ++i)
            {
                LevelList[i].UpdateByProtocolData(proLevelList[i]);
            }
            // Bit i of starBonusTakenBitSet marks reward i as already taken, and a taken box wins
            // over the star check. Example: bitset 5 (binary 101), thresholds 3, 6 and 9, and 7
            // current stars give box 0 taken, box 1 can-get because 7 >= 6, and box 2 taken.
            for (int i = 0; i < ConfPveLevelListInfo.Reward.Count; i++)
            {
                var n = starBonusTakenBitSet & 1;
                if (n == 1)
                    boxState[i] = (byte)Tasks.PlayerBoxState.RewardAlreadyGot;
                else if (StarNumCurr >= ConfPveLevelListInfo.Reward[i].StarNum)
                    boxState[i] = (byte)Tasks.PlayerBoxState.RewardCanGet;
                else
                    boxState[i] = (byte)Tasks.PlayerBoxState.RewardUnreached;
                // Moves the next reward's bit into the lowest position for the following
                // iteration.
                starBonusTakenBitSet = starBonusTakenBitSet >> 1;
            }

        }

        /// <summary>
        /// Walks levels in order and stops at the first locked one, returning the id of the last
        /// unlocked level before it. If the first level is locked, its own id is returned;
        /// LevelList must hold at least one level, or the index access throws.
        /// </summary>
        public int GetLastUnlockedLevel()
        {
            ClientPveLevelInfo currLevelInfo = LevelList[0];
            foreach (var n in LevelList)
            {
                if (n.IsLock == false)
                    currLevelInfo = n;
                else
                    break;
            }
            return currLevelInfo.LevelId;
        }

        /// <summary>
        /// Linear search by level id; returns the first match, or null when no level has that id.
        /// </summary>
        public ClientPveLevelInfo GetLevelById(int levelId)
        {
            foreach (var n in LevelList)
            {
                if (n.LevelId == levelId)
                    return n;
            }
            return null;
        }

        /// <summary>
        /// Returns the zero-based position in LevelList, or -1 when the id is not present.
        /// </summary>
        public int GetLevelIndex(int levelId)
        {
            for (int i = 0; i < LevelList.Count; ++i)
            {
                var n = LevelList[i];
                if (n.LevelId == levelId)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Returns the level that follows the matching one in SortLevelList order; null when the id
        /// is missing or belongs to the last level.
        /// </summary>
        public ClientPveLevelInfo GetNextLevelById(int levelId)
        {
            for (int i = 0; i < LevelList.Count; ++i)
            {
                var n = LevelList[i];
                if (n.LevelId == levelId)
                {
                    if (LevelList.Count > i + 1)
                        return LevelList[i + 1];
                }
            }
            return null;
        }
    }

    //关卡信息
    public class ClientPveLevelInfo
    {
        /// <summary>
        /// Each pair holds the boss drop's item type as its key and the item id as its value, in
        /// config order.
        /// </summary>
        public List<KeyValuePair<ItemType, int>> BossbonusItemList = new List<KeyValuePair<ItemType, int>>();   //BOSS物品列表（物品Key，物品类型）
        public int LevelId { get { return ConfPveLevelInfo.LevelId; } }
        public bool IsLock { get; set; }   //是否开启
        public bool IsCompleted { get; set; }  //是否通关
        public uint StarNum { get; set; }  //星级
        public uint CompletedCountToday { get; set; }  //今日完成次数
        /// <summary>
        /// Read from config each time; server data supplies only the count done today, not this
        /// limit.
        /// </summary>
        public uint MaxChallengeCount { get { return ConfPveLevelInfo.MaxChallengeCount; } }   //最大挑战次数
        public uint RefreshCountToday { get; set; }    //今日刷新次数
        public ConfPveLevelInfo ConfPveLevelInfo { get; private set; }//配置信息

        public bool IsEssenceLevel { get { return ConfPveLevelInfo.IsEssence; } }
        public string LevelName { get { return ConfPveLevelInfo.Name; } }

        /// <summary>
        /// Server-tracked fields start locked, uncompleted, and with zero stars and counters until
        /// UpdateByProtocolData copies server data.
        /// </summary>
        public ClientPveLevelInfo(ConfPveLevelInfo confInfo)
        {
            this.ConfPveLevelInfo = confInfo;
            this.IsLock = true;
            this.IsCompleted = false;

            foreach (PveLevelInfoBossItemDropList item in confInfo.BossItemDropList)
            {
                // Drop entries with a zero type or a zero id are skipped, so unused config slots
                // add nothing to the list.
                if (item.Type != 0 && item.Id != 0)
                {
                    BossbonusItemList.Add(new KeyValuePair<ItemType, int>(item.Type, item.Id));
                }
            }
        }

        /// <summary>
        /// Copies every server-tracked field; config-backed values such as LevelId and
        /// MaxChallengeCount are untouched.
        /// </summary>
        internal void UpdateByProtocolData(ProPveInstanceLevelInfo proLevelInfo)
        {
            this.IsLock = proLevelInfo.IsLock;
            this.IsCompleted = proLevelInfo.IsCompleted;
            this.StarNum = proLevelInfo.StarNum;
            this.CompletedCountToday = proLevelInfo.CompletedCountToday;
            this.RefreshCountToday = proLevelInfo.RefreshCountToday;
        }
    }
    #region 商店项 老的活动商店大小值商店后台数据分类未区分，导致以前的迷之商店，普通商店都无法复用，所以又为商店改写了此数据类
	//ClientShopItemInfo 
    public class ClientShopItemInfo
    {
        #region enum:

        // 可兑换条件类型
        public enum ExchangeableCondType
        {
            /// <summary>
            /// Returned by IsExchangeable: ExchangeEnabled means every check passed, and each other
            /// value names the first check that failed.
            /// </summary>
            ExchangeEnabled = 0,  // 可兑换
            ExchangeTodayCountNotEnough,  // 今日可兑换数量不足
            ExchangeTotalCountNotEnough,  // 总数量兑换已满
            ExchangeGoldMoneyNotEnough,  // 不够兑换的元宝
            ExchangeCurrencyNotEnough,  // 不够兑换的货币
            ExchangeLevelNotEnough, //等级条件不满足
        }

        #endregion

        #region member:

        public int ShopItemId { get; private set; }
        /// <summary>
        /// The conf* properties are filled by InitShopItemMiscInfo; only the ones matching ItemType
        /// are set, and the others stay null.
        /// </summary>
        public ConfCardInfo confCardInfo { get; private set; }
        public ConfCardPictureInfo confCardPictureInfo { get; private set; }
        public ConfEquip confEquipInfo { get; private set; }
        public ConfItem confItemInfo { get; private set; }
        public ConfKongfu confKongfuInfo { get; private set; }

        /// <summary>
        /// Name, IconRes and Star are derived from the item config by InitShopItemMiscInfo rather
        /// than from the shop row.
        /// </summary>
        public string IconRes { get; set; }   // 图标资源
        public string Name { get; private set; }  
        public ItemType ItemType { get; private set; }  // 物品类型
        public int ItemId { get; private set; }  // 物品Id

        public ushort ItemCount { get; private set; }  // 物品数量

        public int Star { get; set; }

        public CurrencyType CurrencyType { get; private set; }  // 兑换所需物品类型
        public int CurrencyPrice { get; private set; }  // 兑换所需物品数量
        public int GoldMoneyPrice { get; private set; }  // 兑换所需元宝

        /// <summary>
        /// Zero here and in TotalExchangeMax means no limit to IsExchangeable, IsTodayLimited and
        /// GetTodayReleaseExchangeCount.
        /// </summary>
        public int TodayExchangeMax { get; private set; }  // 今日可兑换的数量
        public int TodayExchangeCount { get; set; }  // 今日已兑换的数量

        public int TotalExchangeMax { get; private set; }  // 总共可兑换的数量
        public int TotalExchangeCount { get; set; }  // 总共已兑换的数量

        public int ExchangeLevelLimit { get; private set; }  //!< 兑换所需主角最低等级

        /// <summary>
        /// Set only by the mystery shop, guild shop and mystery businessman constructors, from the
        /// server entry; arena items keep 0.
        /// </summary>
        public int Index { get; private set; }  // 卡包中物品的下表

        public bool IsSellout { get; set; }  //!< 是否已经售罄    

        #endregion

        #region method:
        /// <summary>
        /// Config-only arena shop item: exchange counters start at zero and IsSellout is false. A
        /// null row leaves every property at its default and skips InitShopItemMiscInfo.
        /// </summary>
        public ClientShopItemInfo(ConfArenaShop pvpCreditShopItem)
        {
            if (pvpCreditShopItem != null)
            {
                // Update matches incoming server entries against this id.
                ShopItemId = pvpCreditShopItem.ID;
                
                CurrencyType = (CurrencyType)pvpCreditShopItem.CurrencyType;
                CurrencyPrice = pvpCreditShopItem.CurrencyPrice;

                ItemType = (ItemType)pvpCreditShopItem.ItemType;
                ItemId = pvpCreditShopItem.ItemId;
                ItemCount = (ushort)pvpCreditShopItem.ItemNum;

                TodayExchangeMax = pvpCreditShopItem.TodayExchangeMax;
                TodayExchangeCount = 0;
                TotalExchangeMax = pvpCreditShopItem.TotalExchangeMax;
                TotalExchangeCount = 0;

                ExchangeLevelLimit = pvpCreditShopItem.ExchangeLevelLimit;

                IsSellout = false;

                // Must run after ItemType and ItemId are assigned, because it looks up the item
                // config from them; it throws for an item type it does not handle.
                InitShopItemMiscInfo();
            }
        }

        /// <summary>
        /// Same as the config-only constructor, but today's and total exchange counts and the
        /// sell-out flag come from the server entry; if either argument is null, nothing is set.
        /// </summary>
        public ClientShopItemInfo(ConfArenaShop pvpCreditShopItem, ShopListAck.ShopItem proShopItem)
        {
            if (pvpCreditShopItem != null && proShopItem != null)
            {
                ShopItemId = pvpCreditShopItem.ID;

                CurrencyType = (CurrencyType)pvpCreditShopItem.CurrencyType;
                CurrencyPrice = pvpCreditShopItem.CurrencyPrice;

                ItemType = (ItemType)pvpCreditShopItem.ItemType;
                ItemId = pvpCreditShopItem.ItemId;
                ItemCount = (ushort)pvpCreditShopItem.ItemNum;

                TodayExchangeMax = pvpCreditShopItem.TodayExchangeMax;
                TodayExchangeCount = proShopItem.TodayExchangeNum;
                TotalExchangeMax = pvpCreditShopItem.TotalExchangeMax;
                TotalExchangeCount = proShopItem.TotalExchangeNum;
                
                ExchangeLevelLimit = pvpCreditShopItem.ExchangeLevelLimit;
                
                IsSellout = proShopItem.IsSellout;

                InitShopItemMiscInfo();
            }
        }

        /// <summary>
        /// Mystery shop rows carry a gold price as well as a currency price; when GoldMoneyPrice is
        /// non-zero, IsExchangeable checks gold and skips the currency check.
        /// </summary>
        public ClientShopItemInfo(ConfMysteryShop cardSoulShopItem, ShopListAck.ShopItem proShopItem)
        {
            if (cardSoulShopItem != null && proShopItem != null)
            {
                ShopItemId = cardSoulShopItem.ID;
     
                CurrencyType = (CurrencyType)cardSoulShopItem.CurrencyType;
                CurrencyPrice = cardSoulShopItem.CurrencyPrice;
                GoldMoneyPrice = cardSoulShopItem.GlodPrice;
      
                ItemType = (ItemType)cardSoulShopItem.ItemType;
                ItemId = cardSoulShopItem.ItemId;
                ItemCount = (ushort)cardSoulShopItem.ItemNum;

                // Fixed at one exchange per day, with no total cap (0) and no level requirement
                // (0); these rows do not supply their own limits.
                TodayExchangeMax = 1;
                TodayExchangeCount = proShopItem.TodayExchangeNum;
                TotalExchangeMax = 0;
                TotalExchangeCount = proShopItem.TotalExchangeNum;
               
                ExchangeLevelLimit = 0;
            
                Index = proShopItem.Index;

                IsSellout = proShopItem.IsSellout;

                InitShopItemMiscInfo();
            }
        }

        /// <summary>
        /// Guild shop rows have no gold price, so GoldMoneyPrice stays 0 and IsExchangeable checks
        /// the currency price instead.
        /// </summary>
        public ClientShopItemInfo(ConfGuildShop guildShopItem, ShopListAck.ShopItem proShopItem)
        {
            if (guildShopItem != null && proShopItem != null)
            {
                ShopItemId = guildShopItem.ID;

                CurrencyType = (CurrencyType)guildShopItem.CurrencyType;
                CurrencyPrice = guildShopItem.CurrencyPrice;

                ItemType = (ItemType)guildShopItem.ItemType;
                ItemId = guildShopItem.ItemId;
                ItemCount = (ushort)guildShopItem.ItemNum;

                TodayExchangeMax = 1;
                TodayExchangeCount = proShopItem.TodayExchangeNum;
                TotalExchangeMax = 0;
                TotalExchangeCount = proShopItem.TotalExchangeNum;
                
                ExchangeLevelLimit = 0;
                
                Index = proShopItem.Index;

                IsSellout = proShopItem.IsSellout;

                InitShopItemMiscInfo();
            }
        }

        /// <summary>
        /// Built like the mystery shop item, including the gold price and the fixed one-per-day
        /// limit.
        /// </summary>
        public ClientShopItemInfo(ConfMysteryBussinessman mysteryBussinessmanItem, ShopListAck.ShopItem proShopItem)
        {
            if (mysteryBussinessmanItem != null && proShopItem != null)
            {
                ShopItemId = mysteryBussinessmanItem.ID;

                CurrencyType = (CurrencyType)mysteryBussinessmanItem.CurrencyType;
                CurrencyPrice = mysteryBussinessmanItem.CurrencyPrice;
                GoldMoneyPrice = mysteryBussinessmanItem.GlodPrice;

                ItemType = (ItemType)mysteryBussinessmanItem.ItemType;
                ItemId = mysteryBussinessmanItem.ItemId;
                ItemCount = (ushort)mysteryBussinessmanItem.ItemNum;

                TodayExchangeMax = 1;
                TodayExchangeCount = proShopItem.TodayExchangeNum;
                TotalExchangeMax = 0;
                TotalExchangeCount = proShopItem.TotalExchangeNum;

                ExchangeLevelLimit = 0;

                Index = proShopItem.Index;

                IsSellout = proShopItem.IsSellout;

                InitShopItemMiscInfo();
            }
        }

        /// <summary>
        /// Refreshes only the server counters and the sell-out flag. Entries for a different
        /// ShopItemId are ignored, so a caller can pass every server entry to every item.
        /// </summary>
        public void Update(ShopListAck.ShopItem proShopItem)
        {
            if (proShopItem.ShopItemId == this.ShopItemId)
            {
                TodayExchangeCount = proShopItem.TodayExchangeNum;
                TotalExchangeCount = proShopItem.TotalExchangeNum;
                IsSellout = proShopItem.IsSellout;
            }
        }

        /// <summary>
        /// Resolves display data from the config table that matches ItemType; fragment types look
        /// up ItemId in the same table as the full item.
        /// </summary>
        public void InitShopItemMiscInfo()
        {
            switch (ItemType)
            {
                case ItemType.ItemType_Card:
                case ItemType.ItemType_CardFragment:
                    confCardInfo = LogicDataHelper.ConfigDataLoader.GetCardInfo(ItemId);
                    // Card icons come from the card picture config, reached through the card's
                    // CardPictureId, not from the card row itself.
                    confCardPictureInfo = LogicDataHelper.ConfigDataLoader.GetCardPictureInfo(confCardInfo.CardPictureId);
                    {
                        Name = confCardInfo.CharacterName;
                        IconRes = confCardPictureInfo.LongPicRes;
                        Star = confCardInfo.Star;
                    }
                    break;
                case ItemType.ItemType_Equip:
                case ItemType.ItemType_EquipFragment:
                    confEquipInfo = LogicDataHelper.ConfigDataLoader.GetEquipInfo(ItemId);
                    {
                        Name = confEquipInfo.Name;
                        IconRes = confEquipInfo.IconRes;
                        Star = confEquipInfo.Star;
                    }
                    break;
                case ItemType.ItemType_Item:
                    confItemInfo = LogicDataHelper.ConfigDataLoader.GetItemInfo(ItemId);
                    {
                        Name = confItemInfo.Name;
                        IconRes = confItemInfo.Icon;
                        Star = confItemInfo.Star;
                    }
                    break;
                case ItemType.ItemType_Kongfu:
                case ItemType.ItemType_KongfuFragment:
                    confKongfuInfo = LogicDataHelper.ConfigDataLoader.GetKongfuInfo(ItemId);
                    {
                        Name = confKongfuInfo.Name;
                        IconRes = confKongfuInfo.IconRes;
                        Star = confKongfuInfo.Star;
                    }
                    break;
                default:
                    // Any other ItemType throws, and the exception propagates out of the
                    // constructor that called this.
                    throw new Exception("InitShopItemMiscInfo unhandled ItemType");
            }
        }

        public bool IsCard()
        {
            // Card fragments count as cards here, matching the shared card branch in
            // InitShopItemMiscInfo.
            return ItemType == ItemType.ItemType_Card || ItemType == ItemType.ItemType_CardFragment;
        }

        // 获取今日剩余兑换的次数
        public void GetTodayReleaseExchangeCount(out int currCount, out int maxCount)
        {
            // 按限制表求出两个（活动+永久）的剩余可兑换次数
            int todayLimitMaxCount = TodayExchangeMax == 0 ? int.MaxValue : TodayExchangeMax;
            // Finds which limit, daily or total, leaves fewer exchanges, and reports that limit's
            // used count and its maximum. A zero maximum is treated as int.MaxValue, but only for
            // the comparison.
            int totalLimitMaxCount = TotalExchangeMax == 0 ? int.MaxValue : TotalExchangeMax;
            int todayLimitCount = todayLimitMaxCount - TodayExchangeCount;
            int totalLimitCount = totalLimitMaxCount - TotalExchangeCount;

            // 兑换的总次数取其中的较小者，同时记下这个total较小量对应的max量
            currCount = todayLimitCount < totalLimitCount ? TodayExchangeCount : TotalExchangeCount;
            // Example: daily max 5 with 2 used leaves 3, and total max 0 with 10 used leaves
            // int.MaxValue - 10, so currCount is 2 and maxCount is 5. Ties pick the total pair,
            // and maxCount reports the configured value, which is 0 for an unlimited total.
            maxCount = todayLimitCount < totalLimitCount ? TodayExchangeMax : TotalExchangeMax;
        }

        // 是否是碎片类型
        internal bool IsFragment()
        {
            return ItemType == ItemType.ItemType_CardFragment || ItemType == ItemType.ItemType_EquipFragment || ItemType == ItemType.ItemType_KongfuFragment;
        }

        // 是否等级受限
        internal bool IsLevelLimited()
        {
            // A limit of 0 means no level requirement; otherwise the player's bjLevel must reach
            // the limit, and a player exactly at it passes.
            return ExchangeLevelLimit != 0 && ExchangeLevelLimit > GameClient.instance.playerContext.bjLevel;
        }

        // 是否当前可以兑换
        internal ExchangeableCondType IsExchangeable()
        {
            // Checks run in a fixed order, and the first failure is returned: level, daily count,
            // total count, then price. Example: a player below the level limit who also lacks
            // currency gets ExchangeLevelNotEnough.
            if (IsLevelLimited())
            {
                return ExchangeableCondType.ExchangeLevelNotEnough;
            }
            if (TodayExchangeMax != 0 && TodayExchangeCount >= TodayExchangeMax )
            {
                return ExchangeableCondType.ExchangeTodayCountNotEnough;
            }
            if ( TotalExchangeMax != 0 && TotalExchangeCount >= TotalExchangeMax )
            {
                return ExchangeableCondType.ExchangeTotalCountNotEnough;
            }
            // Gold takes precedence: an item with a non-zero gold price never checks its currency
            // price, even if that is also set. With both prices at zero, this step passes.
            if (GoldMoneyPrice != 0)
            {
                if (GameClient.instance.playerContext.goldMoney < GoldMoneyPrice)
                {
                    return ExchangeableCondType.ExchangeGoldMoneyNotEnough;
                }
            }
            else if ( CurrencyPrice != 0 && GameClient.instance.playerContext.GetCurrencyValue((int)CurrencyType) < CurrencyPrice )
            {
                return ExchangeableCondType.ExchangeCurrencyNotEnough;
            }
            return ExchangeableCondType.ExchangeEnabled;
        }

        /// <summary>
        /// Same daily test as in IsExchangeable, without the level, total or price checks.
        /// </summary>
        internal bool IsTodayLimited()
        {
            if (TodayExchangeMax != 0 && TodayExchangeCount >= TodayExchangeMax)
            {
                return true;
            }
            return false;
        }
        #endregion
    }
    #endregion
    //Mall
    //ClientMallItemInfo 约定，注意此处无继承关系
    public class ClientMallItemInfo
	{
		#region member:
        
        // 新夺宝商城协议Base类
        public MallItemListAck.ProMallItem ProMallItem { get; set; }   

        //商品id
        public int MallItemID { get; set; }

        public int ItemID{ get; set; }
        public int SortID { get; set; }
        
        public string IconRes { get; set; }

        public ItemType ItemType { get; set; }
        /// <summary>
        /// Filled by the constructor through GetItemInfo on the item id, whatever the ItemType.
        /// </summary>
        public ConfItem confItemInfo { get; private set; }
      
        public int OriginalGoldPrice { get; set; }
        public string MallItemTag { get; set; }
        public string DetailDesc { get; set; }

        internal bool IsFragment()
        {
            return false;
        }

        public int Star { get; set; }

        public string Name { get; set; }

        public int CurrentGoldPrice { get; set; }

        public int ItemCount { get; set; }

        // 是否等级受限
        internal bool IsLevelLimited()
        {
            // Strict less-than, so a player at exactly PurchasePlayerLevelLimit is not limited;
            // unlike the shop item version, zero gets no special case.
            if (GameClient.instance.playerContext.bjLevel < this.PurchasePlayerLevelLimit)
            {
                return true;
            }
            return false;
        }

        // 是否VIP等级受限
        internal bool IsVIPLevelLimited()
        {
            // Same rule applied to the player's VIPLevel against PurchaseVIPLevelLimit.
            if (GameClient.instance.playerContext.VIPLevel < this.PurchaseVIPLevelLimit)
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// The four purchase counters are copied from the server entry's purchase max and purchase
        /// num fields.
        /// </summary>
        public int TodayBuyCountMax { get; set; }    // 今日可购买的最大数量
        public int TotalBuyCountMax { get; set; }    // 总共可购买的最大数量
        public int TotalBuyCount { get; set; }    // 总已购买的数量
        public int TodayBuyCount { get; set; }    // 今日已购买的数量

        public int PurchasePlayerLevelLimit { get; set; }   // 购买所需玩家等级
        public int PurchaseVIPLevelLimit { get; set; }  // 购买所需玩家VIP等级

        public long ItemOnlineEndTime { get; set; }    //下架时间 

        #endregion

        #region method:
        /// <summary>
        /// Everything comes from the server entry, and a null entry leaves every property at its
        /// default. Display fields are resolved first, so an unhandled ItemType throws before any
        /// price or limit is copied.
        /// </summary>
        public ClientMallItemInfo(MallItemListAck.ProMallItem proMallItem)
        {
            if (proMallItem != null)
            {
                this.ItemType = (ItemType)proMallItem.ItemType;
                // Must follow the ItemType assignment above, because ItemType is passed here as
                // the type argument.
                InitShopItemMiscInfo(ItemType, proMallItem.ItemId);

                this.confItemInfo = LogicDataHelper.ConfigDataLoader.GetItemInfo(proMallItem.ItemId);
                this.MallItemID = proMallItem.MallItemId;
                this.ItemID = proMallItem.ItemId;
                this.SortID = proMallItem.SortID;
                this.OriginalGoldPrice = proMallItem.OriginalPrice;
                this.MallItemTag = proMallItem.MallItemTag;
                this.CurrentGoldPrice = proMallItem.CurrentPrice;
                this.ItemCount = proMallItem.ItemNum;
                this.TodayBuyCountMax = proMallItem.TodayPurchaseMax;
                this.TodayBuyCount = proMallItem.TodayPurchaseNum;
                this.TotalBuyCountMax = proMallItem.TotalPurchaseMax;
                this.TotalBuyCount = proMallItem.TotalPurchaseNum;
                this.PurchasePlayerLevelLimit = proMallItem.PurchasePlayerLevelLimit;
                this.PurchaseVIPLevelLimit = proMallItem.PurchaseVIPLevelLimit;
                this.ItemOnlineEndTime = proMallItem.ItemOnlineEndTime;
            }
        }

        /// <summary>
        /// Takes the type and id as arguments instead of reading properties, and also fills
        /// DetailDesc; the config rows stay in locals and are not stored on the object.
        /// </summary>
        public void InitShopItemMiscInfo(ItemType itemType,int itemId)
        {
            switch (itemType)
            {
                case ItemType.ItemType_Card:
                case ItemType.ItemType_CardFragment:
                    {
                        var confCardInfo = LogicDataHelper.ConfigDataLoader.GetCardInfo(itemId);
                        // Card icons come from the picture config linked by CardPictureId, and the
                        // description comes from the card's CharacterDesc.
                        var confCardPictureInfo = LogicDataHelper.ConfigDataLoader.GetCardPictureInfo(confCardInfo.CardPictureId);
                       
                        Name = confCardInfo.CharacterName;
                        IconRes = confCardPictureInfo.LongPicRes;
                        Star = confCardInfo.Star;

                        DetailDesc = confCardInfo.CharacterDesc;
                    }
                    break;
                case ItemType.ItemType_Equip:
                case ItemType.ItemType_EquipFragment:
                    {
                        var confEquipInfo = LogicDataHelper.ConfigDataLoader.GetEquipInfo(itemId);

                        Name = confEquipInfo.Name;
                        IconRes = confEquipInfo.IconRes;
                        Star = confEquipInfo.Star;
                        DetailDesc = confEquipInfo.DetailDesc;
                    }
                    break;
                case ItemType.ItemType_Item:
                    {
                        var confItemInfo = LogicDataHelper.ConfigDataLoader.GetItemInfo(itemId);
                        
                        this.Name = confItemInfo.Name;
                        this.IconRes = confItemInfo.Icon;
                        this.Star = confItemInfo.Star;
                        this.DetailDesc = confItemInfo.DetailDesc;
                    }
                    break;
                case ItemType.ItemType_Kongfu:
                case ItemType.ItemType_KongfuFragment:
                    {
                        var confKongfu = LogicDataHelper.ConfigDataLoader.GetKongfuInfo(itemId);
                        
                        this.Name = confKongfu.Name;
                        this.IconRes = confKongfu.IconRes;
                        this.Star = confKongfu.Star;
                        this.DetailDesc = confKongfu.DetailDesc;
                    }
                    break;
                default:
                    // An unhandled item type throws, which aborts the constructor.
                    throw new Exception("InitShopItemMiscInfo unhandled ItemType");
            }
        }
        internal bool IsTodayLimited()
        {
            return false;
        }
        internal bool IsBuyable()
        {
            return true;
        }
        #endregion
    }

}
