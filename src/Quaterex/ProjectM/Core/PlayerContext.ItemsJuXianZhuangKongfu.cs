/*
 * Keeps the player's client-side view of PVE instance drops, bag items, the JuXianZhuang challenge
 * counters, kongfu instances and kongfu fragments, and sends the matching requests to the server.
 * Incoming acks and notifications overwrite or patch the dictionaries and lists on PlayerContext,
 * stamp an update time for some of them, and then raise the matching event if anything is
 * subscribed. FillInstanceDropInfoData builds reverse indexes from config that map each dropped
 * item id to every instance, difficulty and level that drops it. Read methods answer from this
 * cached state and from config; request methods only serialize and send, logging on send failure.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.LibClient;
using System.Linq;
using Quaterex.ProjectM.BattleSimulater;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Core
{
    public partial class PlayerContext : IClientEventHandler
    {
        /// <summary>
        /// Walks every instance in config, each of its difficulties by position, each level in that
        /// difficulty's SortLevelList order, and appends one FragmentDropInfo per drop entry to the
        /// dictionary for that item type, keyed by item id. Nothing is cleared first, so a second
        /// call appends a second copy of every entry. An item that appears in both a level's normal
        /// and boss drop lists gets two entries for that level. Types not in the switch are
        /// ignored.
        /// </summary>
        protected void FillInstanceDropInfoData()
        {
            //计算所有副本掉落信息
            Dictionary<int, ConfPveInstanceInfo> pveInstanceInfoMap = LogicDataHelper.ConfigDataLoader.GetPveInstanceInfoMap();
            foreach (var pveInstanceInfo in pveInstanceInfoMap)
            {
                // The loop index i is stored as difficultyId, so the value is the position within
                // InstanceDifficultList (0, 1, ...), not the level list id read from that
                // position.
                for (int i = 0; i < (int)pveInstanceInfo.Value.InstanceDifficultList.Count; i++)
                {
                    ConfPveLevelListInfo pveLevelListInfo = LogicDataHelper.ConfigDataLoader.GetPveLevelListInfo(pveInstanceInfo.Value.InstanceDifficultList[i]);
                    // Levels are visited in SortLevelList order, so the entries for one item id
                    // end up ordered by instance, then difficulty position, then level order.
                    foreach (var pveLevelId in pveLevelListInfo.SortLevelList)
                    {
                        ConfPveLevelInfo pveLevelInfo = LogicDataHelper.ConfigDataLoader.GetPveLevelInfo(pveLevelId);
                        foreach (PveLevelInfoItemDropList itemDropListInfo in pveLevelInfo.ItemDropList)
                        {
                            switch (itemDropListInfo.Type)
                            {
                                case ItemType.ItemType_Card://卡牌
                                    {
                                        // The list for an item id is created on its first
                                        // sighting; later drops of the same id from any level or
                                        // instance are appended to that same list.
                                        if (!this.CardDropDict.ContainsKey(itemDropListInfo.Id))
                                        {
                                            this.CardDropDict.Add(itemDropListInfo.Id, new List<FragmentDropInfo>());
                                        }
                                        FragmentDropInfo dropInfo = new FragmentDropInfo();
                                        dropInfo.difficultyId = i;
                                        dropInfo.ItemId = itemDropListInfo.Id;
                                        dropInfo.ItemType = itemDropListInfo.Type;
                                        dropInfo.PveInstanceId = pveInstanceInfo.Value.InstanceId;
                                        dropInfo.PveLevelId = pveLevelId;
                                        this.CardDropDict[itemDropListInfo.Id].Add(dropInfo);
                                        break;
                                    }
                                case ItemType.ItemType_CardFragment://卡牌碎片
                                    {
                                        if (!CardFragmentDropDict.ContainsKey(itemDropListInfo.Id))
                                        {
                                            CardFragmentDropDict.Add(itemDropListInfo.Id, new List<FragmentDropInfo>());
                                        }
                                        FragmentDropInfo dropInfo = new FragmentDropInfo();
                                        dropInfo.difficultyId = i;
                                        dropInfo.ItemId = itemDropListInfo.Id;
                                        dropInfo.ItemType = itemDropListInfo.Type;
                                        dropInfo.PveInstanceId = pveInstanceInfo.Value.InstanceId;
                                        dropInfo.PveLevelId = pveLevelId;
                                        CardFragmentDropDict[itemDropListInfo.Id].Add(dropInfo);
                                        break;
                                    }
                                case ItemType.ItemType_Equip://装备
                                    {
                                        if (!EquipDropDict.ContainsKey(itemDropListInfo.Id))
                                        {
                                            EquipDropDict.Add(itemDropListInfo.Id, new List<FragmentDropInfo>());
                                        }
                                        FragmentDropInfo dropInfo = new FragmentDropInfo();
                                        dropInfo.difficultyId = i;
                                        dropInfo.ItemId = itemDropListInfo.Id;
                                        dropInfo.ItemType = itemDropListInfo.Type;
                                        dropInfo.PveInstanceId = pveInstanceInfo.Value.InstanceId;
                                        dropInfo.PveLevelId = pveLevelId;
                                        EquipDropDict[itemDropListInfo.Id].Add(dropInfo);
                                        break;
                                    }
                                case ItemType.ItemType_EquipFragment://装备碎片
                                    {
                                        if (!this.EquipFragmentDropDict.ContainsKey(itemDropListInfo.Id))
                                        {
                                            this.EquipFragmentDropDict.Add(itemDropListInfo.Id, new List<FragmentDropInfo>());
                                        }
                                        FragmentDropInfo dropInfo = new FragmentDropInfo();
                                        dropInfo.difficultyId = i;
                                        dropInfo.ItemId = itemDropListInfo.Id;
                                        dropInfo.ItemType = itemDropListInfo.Type;
                                        dropInfo.PveInstanceId = pveInstanceInfo.Value.InstanceId;
                                        dropInfo.PveLevelId = pveLevelId;
                                        this.EquipFragmentDropDict[itemDropListInfo.Id].Add(dropInfo);
                                        break;
                                    }
                                case ItemType.ItemType_Kongfu://武功
                                    {
                                        if (!KongfuDropDict.ContainsKey(itemDropListInfo.Id))
                                        {
                                            KongfuDropDict.Add(itemDropListInfo.Id, new List<FragmentDropInfo>());
                                        }
                                        FragmentDropInfo dropInfo = new FragmentDropInfo();
                                        dropInfo.difficultyId = i;
                                        dropInfo.ItemId = itemDropListInfo.Id;
                                        dropInfo.ItemType = itemDropListInfo.Type;
                                        dropInfo.PveInstanceId = pveInstanceInfo.Value.InstanceId;
                                        dropInfo.PveLevelId = pveLevelId;
                                        KongfuDropDict[itemDropListInfo.Id].Add(dropInfo);
                                        break;
                                    }
                                case ItemType.ItemType_KongfuFragment://武功碎片
                                    {
                                        if (!KongfuFragmentDropDict.ContainsKey(itemDropListInfo.Id))
                                        {
                                            KongfuFragmentDropDict.Add(itemDropListInfo.Id, new List<FragmentDropInfo>());
                                        }
                                        FragmentDropInfo dropInfo = new FragmentDropInfo();
                                        dropInfo.difficultyId = i;
                                        dropInfo.ItemId = itemDropListInfo.Id;
                                        dropInfo.ItemType = itemDropListInfo.Type;
                                        dropInfo.PveInstanceId = pveInstanceInfo.Value.InstanceId;
                                        dropInfo.PveLevelId = pveLevelId;
                                        KongfuFragmentDropDict[itemDropListInfo.Id].Add(dropInfo);
                                        break;
                                    }
                                case ItemType.ItemType_Item://道具
                                    {
                                        if (!ItemDropDict.ContainsKey(itemDropListInfo.Id))
                                        {
                                            ItemDropDict.Add(itemDropListInfo.Id, new List<FragmentDropInfo>());
                                        }
                                        FragmentDropInfo dropInfo = new FragmentDropInfo();
                                        dropInfo.difficultyId = i;
                                        dropInfo.ItemId = itemDropListInfo.Id;
                                        dropInfo.ItemType = itemDropListInfo.Type;
                                        dropInfo.PveInstanceId = pveInstanceInfo.Value.InstanceId;
                                        dropInfo.PveLevelId = pveLevelId;
                                        ItemDropDict[itemDropListInfo.Id].Add(dropInfo);
                                        break;
                                    }
                                default:break;
                            }
                        }
                        // Boss drops go into the same dictionaries as normal drops, with no
                        // marker, so a consumer cannot tell the two sources apart from a
                        // FragmentDropInfo alone.
                        foreach (PveLevelInfoBossItemDropList bossItemDropListInfo in pveLevelInfo.BossItemDropList)
                        {
                            switch (bossItemDropListInfo.Type)
                            {
                                case ItemType.ItemType_Card://卡牌 
                                    {
                                        if (!CardDropDict.ContainsKey(bossItemDropListInfo.Id))
                                        {
                                            CardDropDict.Add(bossItemDropListInfo.Id, new List<FragmentDropInfo>());
                                        }
                                        FragmentDropInfo dropInfo = new FragmentDropInfo();
                                        dropInfo.difficultyId = i;
                                        dropInfo.ItemId = bossItemDropListInfo.Id;
                                        dropInfo.ItemType = bossItemDropListInfo.Type;
                                        dropInfo.PveInstanceId = pveInstanceInfo.Value.InstanceId;
                                        dropInfo.PveLevelId = pveLevelId;
                                        CardDropDict[bossItemDropListInfo.Id].Add(dropInfo);
                                        break;
                                    }
                                case ItemType.ItemType_CardFragment://卡牌碎片
                                    {
                                        if (!CardFragmentDropDict.ContainsKey(bossItemDropListInfo.Id))
                                        {
                                            CardFragmentDropDict.Add(bossItemDropListInfo.Id, new List<FragmentDropInfo>());
                                        }
                                        FragmentDropInfo dropInfo = new FragmentDropInfo();
                                        dropInfo.difficultyId = i;
                                        dropInfo.ItemId = bossItemDropListInfo.Id;
                                        dropInfo.ItemType = bossItemDropListInfo.Type;
                                        dropInfo.PveInstanceId = pveInstanceInfo.Value.InstanceId;
                                        dropInfo.PveLevelId = pveLevelId;
                                        CardFragmentDropDict[bossItemDropListInfo.Id].Add(dropInfo);
                                        break;
                                    }
                                case ItemType.ItemType_Equip://装备
                                    {
                                        if (!EquipDropDict.ContainsKey(bossItemDropListInfo.Id))
                                        {
                                            EquipDropDict.Add(bossItemDropListInfo.Id, new List<FragmentDropInfo>());
                                        }
                                        FragmentDropInfo dropInfo = new FragmentDropInfo();
                                        dropInfo.difficultyId = i;
                                        dropInfo.ItemId = bossItemDropListInfo.Id;
                                        dropInfo.ItemType = bossItemDropListInfo.Type;
                                        dropInfo.PveInstanceId = pveInstanceInfo.Value.InstanceId;
                                        dropInfo.PveLevelId = pveLevelId;
                                        EquipDropDict[bossItemDropListInfo.Id].Add(dropInfo);
                                        break;
                                    }
                                case ItemType.ItemType_EquipFragment://装备碎片
                                    {
                                        if (!EquipFragmentDropDict.ContainsKey(bossItemDropListInfo.Id))
                                        {
                                            EquipFragmentDropDict.Add(bossItemDropListInfo.Id, new List<FragmentDropInfo>());
                                        }
                                        FragmentDropInfo dropInfo = new FragmentDropInfo();
                                        dropInfo.difficultyId = i;
                                        dropInfo.ItemId = bossItemDropListInfo.Id;
                                        dropInfo.ItemType = bossItemDropListInfo.Type;
                                        dropInfo.PveInstanceId = pveInstanceInfo.Value.InstanceId;
                                        dropInfo.PveLevelId = pveLevelId;
                                        EquipFragmentDropDict[bossItemDropListInfo.Id].Add(dropInfo);
                                        break;
                                    }
                                case ItemType.ItemType_Kongfu:
                                    {
                                        if (!KongfuDropDict.ContainsKey(bossItemDropListInfo.Id))
                                        {
                                            KongfuDropDict.Add(bossItemDropListInfo.Id, new List<FragmentDropInfo>());
                                        }
                                        FragmentDropInfo dropInfo = new FragmentDropInfo();
                                        dropInfo.difficultyId = i;
                                        dropInfo.ItemId = bossItemDropListInfo.Id;
                                        dropInfo.ItemType = bossItemDropListInfo.Type;
                                        dropInfo.PveInstanceId = pveInstanceInfo.Value.InstanceId;
                                        dropInfo.PveLevelId = pveLevelId;
                                        KongfuDropDict[bossItemDropListInfo.Id].Add(dropInfo);
                                        break;
                                    }
                                case ItemType.ItemType_KongfuFragment:
                                    {
                                        if (!KongfuFragmentDropDict.ContainsKey(bossItemDropListInfo.Id))
                                        {
                                            KongfuFragmentDropDict.Add(bossItemDropListInfo.Id, new List<FragmentDropInfo>());
                                        }
                                        FragmentDropInfo dropInfo = new FragmentDropInfo();
                                        dropInfo.difficultyId = i;
                                        dropInfo.ItemId = bossItemDropListInfo.Id;
                                        dropInfo.ItemType = bossItemDropListInfo.Type;
                                        dropInfo.PveInstanceId = pveInstanceInfo.Value.InstanceId;
                                        dropInfo.PveLevelId = pveLevelId;
                                        KongfuFragmentDropDict[bossItemDropListInfo.Id].Add(dropInfo);
                                        break;
                                    }
                                case ItemType.ItemType_Item://道具
                                    {
                                        if (!ItemDropDict.ContainsKey(bossItemDropListInfo.Id))
                                        {
                                            ItemDropDict.Add(bossItemDropListInfo.Id, new List<FragmentDropInfo>());
                                        }
                                        FragmentDropInfo dropInfo = new FragmentDropInfo();
                                        dropInfo.difficultyId = i;
                                        dropInfo.ItemId = bossItemDropListInfo.Id;
                                        dropInfo.ItemType = bossItemDropListInfo.Type;
                                        dropInfo.PveInstanceId = pveInstanceInfo.Value.InstanceId;
                                        dropInfo.PveLevelId = pveLevelId;
                                        ItemDropDict[bossItemDropListInfo.Id].Add(dropInfo);
                                        break;
                                    }
                                default:break;
                            }
                        }
                    }
                }
            }
        }


        //获取副本数据
        public ClientPveInstanceInfo GetInstanceInfoById(int instanceId)
        {
            // Returns null when the instance id is not in clientInstanceDict, so callers must
            // check for null.
            if (this.clientInstanceDict.ContainsKey(instanceId))
            {
                return this.clientInstanceDict[instanceId];
            }
            return null;
        }
        //获取副本1级别对应的副本2级数据
        public ClientPveInstanceInfo GetNextInstanceInfo(int instanceId)
        {
            // Scans the config for instances whose UnlockInstanceId equals the given id and
            // returns the first one the client also holds; a config match that is missing from
            // clientInstanceDict is skipped and the scan continues. The result is null if nothing
            // matches. Both sides are compared as ulong.
            var list = LogicDataHelper.ConfigDataLoader.GetPveInstanceInfoMap();
            foreach (var item in list)
            {
                if ((ulong)instanceId == (ulong)item.Value.UnlockInstanceId)
                {
                    ClientPveInstanceInfo currInstanceInfo = null;
                    if (this.clientInstanceDict.TryGetValue(item.Value.InstanceId, out currInstanceInfo))
                    {
                        return currInstanceInfo;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// 获取当前挑战关卡的刷新倍数
        /// </summary>
        public int GetPveLevelReleaseRefreshCount(int instanceId, InstanceDifficultType difficulty, int levelId)
        {
            // The result is the VIP refresh allowance minus today's refreshes for this level,
            // floored at zero. For example, an allowance of 3 with 1 used gives 2, and 1 allowed
            // with 4 used gives 0. The instance, difficulty and level lookups are not
            // null-checked, so the instance must be in clientInstanceDict and the difficulty and
            // level must exist. The difficulty is looked up by its enum name string.
            ClientPveInstanceInfo pveInstanceInfo = GameClient.instance.playerContext.GetInstanceInfoById(instanceId);
            ClientPveInstanceDifficultInfo difficultInfo = pveInstanceInfo.GetDifficultInfo(difficulty.ToString());
            ClientPveLevelInfo levelInfo = difficultInfo.GetLevelById(levelId);
            ConfVIPPrivilege privilege = LogicDataHelper.ConfigDataLoader.GetVIPPrivilege(VIPLevel);
            // The comparison before the subtraction keeps the result from going below zero when
            // today's count already exceeds the VIP allowance.
            int refreshCount = privilege.InstanceChallengeRefreshCount > levelInfo.RefreshCountToday ? (int)(privilege.InstanceChallengeRefreshCount - levelInfo.RefreshCountToday) : 0;
            return refreshCount;
        }

        /// <summary>
        /// 获取当前刷新需要的花费
        /// </summary>
        public int GetPveLevelRefreshCost(int instanceId, InstanceDifficultType difficulty, int levelId)
        {
            // The cost table from the VIP privilege is indexed by how many refreshes were already
            // made today on this level, so the first refresh costs entry 0, the second entry 1,
            // and so on. Callers need RefreshCountToday to be below the table length, because
            // indexing past the end throws IndexOutOfRangeException.
            ClientPveInstanceInfo pveInstanceInfo = GameClient.instance.playerContext.GetInstanceInfoById(instanceId);
            ClientPveInstanceDifficultInfo difficultInfo = pveInstanceInfo.GetDifficultInfo(difficulty.ToString());
            ClientPveLevelInfo levelInfo = difficultInfo.GetLevelById(levelId);
            ConfVIPPrivilege privilege = LogicDataHelper.ConfigDataLoader.GetVIPPrivilege(VIPLevel);
            return privilege.InstanceChallengeRefreshCost[(int)levelInfo.RefreshCountToday];
        }


        /// <summary>
        /// The private setters let only PlayerContext code change the current instance, difficulty
        /// and level selection; other classes can only read them.
        /// </summary>
        public int currInstanceId { get; private set; }
        public InstanceDifficultType currInstanceDifficulty { get; private set; }
        public int currInstanceLevelId { get; private set; }
        /// <summary>
        /// 获取指定副本信息中上一个最新的未完成的关卡
        /// </summary>
        public void GetLastUnFinishedLevelInfo(int pveInstanceId, out ClientPveInstanceDifficultInfo difficultInfo, out ClientPveLevelInfo levelInfo)
        {
            // Returns both outs as null when the instance is unknown, so callers must test
            // levelInfo before using either.
            ClientPveInstanceInfo instanceInfo = GetInstanceInfoById(pveInstanceId);
            if (instanceInfo == null)
            {
                difficultInfo = null;
                levelInfo = null;
                return;
            }

            // Difficulties and levels are searched in list order, and the first match wins. A
            // level that is unlocked and not completed is chosen. A completed final level of an
            // Easy difficulty is also chosen while the hard difficulty's first level is still
            // incomplete, so the player lands on the end of Easy instead of nothing. If every
            // level is completed or locked, both outs are null.
            foreach (ClientPveInstanceDifficultInfo clientDifficultInfo in instanceInfo.DifficultList)
            {
                foreach (ClientPveLevelInfo clientLevelInfo in clientDifficultInfo.LevelList)
                {
                    if (!clientLevelInfo.IsCompleted && !clientLevelInfo.IsLock)
                    {
                        difficultInfo = clientDifficultInfo;
                        levelInfo = clientLevelInfo;
                        return;
                    }
                    //判断目前插的完成的关，是不是最后一关。且难度是简单。且没有解锁第二难度时。应该是显示这个难度最后一关
                    else if (clientLevelInfo.IsCompleted && clientDifficultInfo.GetNextLevelById(clientLevelInfo.LevelId) == null
                        && clientDifficultInfo.diffcultType == InstanceDifficultType.InstanceDifficultType_Easy )
                    {
                        // This reads the first hard level directly, so an Easy final level can
                        // only be reached when the hard difficulty has at least one level.
                        if(!instanceInfo.DifficultHardInfo.LevelList[0].IsCompleted)
                        {
                            difficultInfo = clientDifficultInfo;
                            levelInfo = clientLevelInfo;
                            return;
                        }
                        
                    }
                }
            }
            difficultInfo = null;
            levelInfo = null;
        }
        /// <summary>
        /// Returns the last completed instance in a completed run: the first completed instance
        /// whose successor in sorted order is not completed. For a list [done, done, open] that is
        /// the second entry. For [done, done, done] it is the last entry. For [open, done] the
        /// first entry is skipped and the second is returned because it is last and completed. An
        /// empty list, or one where no such instance exists, gives null.
        /// </summary>
        public ClientPveInstanceInfo GetLastFinishedInstanceInfo()
        {
            List<ClientPveInstanceInfo> clientPveInstanceInfoList = new List<ClientPveInstanceInfo>();
            GetSortedClientInstanceList(clientPveInstanceInfoList);

            for (int i = 0; i < clientPveInstanceInfoList.Count; ++i)
            {
                var instanceInfo = clientPveInstanceInfoList[i];
                // Only entries that have a successor are checked against the next entry; the final
                // entry is handled in the else branch, which avoids reading past the end of the
                // list.
                if (i < clientPveInstanceInfoList.Count - 1)
                {
                    var nextInstanceInfo = clientPveInstanceInfoList[i + 1];
                    if (instanceInfo.IsCompleted && !nextInstanceInfo.IsCompleted)
                    {
                        return instanceInfo;
                    }

                }
                else
                {
                    if (instanceInfo.IsCompleted)
                    {
                        return instanceInfo;               
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// 保存下一个要解锁的副本Id
        /// </summary>
        /// <param name="instanceId"></param>
        public void SaveNextUnlockInstanceInfo(int instanceId)
        {
            // Stores the id in PlayerPrefs, so it survives restarts until
            // DeleteNextUnlockInstanceInfo removes it. The read and delete methods must use this
            // exact key string.
            PlayerPrefs.SetInt("NeedUnlockEffectPveInstanceId", instanceId);
        }
        /// <summary>
        /// 读取存储的要解锁的副本Id
        /// </summary>
        /// <returns>默认-1</returns>
        public int ReadNextUnlockInstanceInfo()
        {
            // Returns -1 when no id has been saved or after the key was deleted, so -1 means that
            // nothing is pending.
            return PlayerPrefs.GetInt("NeedUnlockEffectPveInstanceId", -1);
        }
        public void DeleteNextUnlockInstanceInfo()
        {
            PlayerPrefs.DeleteKey("NeedUnlockEffectPveInstanceId");
        }

        /// <summary>
        /// Applies a bag change to clientItemDict according to Type: 1 replaces the whole bag, 2
        /// subtracts counts and 3 adds counts. Any other Type leaves the bag unchanged but still
        /// updates lastItemListUpdateTime.
        /// </summary>
        void OnItemUpdateNtf(ItemUpdateNtf itemUpdateNtf)
        {
            // 1:用指定道具重置背包  2:从背包中移除指定道具 3:增加背包的道具个数 
            switch (itemUpdateNtf.Type)
            {
                case 1:
                    // The bag is cleared before it is refilled, so items missing from a type-1
                    // message disappear. A duplicate ItemId in the list would make Dictionary.Add
                    // throw.
                    this.clientItemDict.Clear();
                    foreach (ProItemInfo itemInfo in itemUpdateNtf.ItemList)
                    {
                        this.clientItemDict.Add(itemInfo.ItemId, new ClientItemInfo(itemInfo.ItemId, itemInfo.ItemNum));

                    }
                    break;
                case 2:
                    foreach (ProItemInfo itemInfo in itemUpdateNtf.ItemList)
                    {
                        if (clientItemDict.ContainsKey(itemInfo.ItemId))
                        {
                            // A removal that leaves a count above zero only lowers it: 5 minus 3
                            // leaves 2. A removal equal to or larger than the held count drops the
                            // entry: 5 minus 5, or 5 minus 7, removes the key, so the count never
                            // goes negative. Ids not in the bag are ignored.
                            if (clientItemDict[itemInfo.ItemId].Count > itemInfo.ItemNum)
                            {
                                clientItemDict[itemInfo.ItemId].Count = clientItemDict[itemInfo.ItemId].Count - itemInfo.ItemNum;
                            }
                            else
                            {
                                this.clientItemDict.Remove(itemInfo.ItemId);
                            }
                        }

                    }


                    break;
                case 3:

                    foreach (ProItemInfo itemInfo in itemUpdateNtf.ItemList)
                    {
                        // An existing entry grows by ItemNum: 2 plus 3 gives 5. An unknown id
                        // becomes a new entry holding exactly ItemNum.
                        if (this.clientItemDict.ContainsKey(itemInfo.ItemId))
                        {
                            this.clientItemDict[itemInfo.ItemId].Count = this.clientItemDict[itemInfo.ItemId].Count + itemInfo.ItemNum;
                        }
                        else
                        {
                            this.clientItemDict.Add(itemInfo.ItemId, new ClientItemInfo(itemInfo.ItemId, itemInfo.ItemNum));
                        }
                    }

                    break;
            }
            lastItemListUpdateTime = DateTime.Now;
        }

        #region 背包接口

        void OnItemUseAck(ItemUseAck itemUseAck)
        {
            // The null check lets the ack arrive safely when nothing is subscribed; otherwise
            // invoking the event would throw NullReferenceException.
            if (EventOnItemUseAck != null)
            {
                EventOnItemUseAck(itemUseAck);
            }
        }

        /// <summary>
        /// 图鉴信息回包
        /// </summary>
        /// <param name="ack"></param>
        void OnGalleryInfoAck(GalleryInfoAck ack)
        {
            // Only forwards the gallery ack to subscribers; no local state is changed here.
            if (EventOnGalleryInfoAck != null)
            {
                EventOnGalleryInfoAck(ack);
            }
        }

        /// <summary>
        /// Builds and sends a use request. count and index must be non-negative, because casting to
        /// uint turns -1 into 4294967295. A failed send is only logged; the bag is changed later by
        /// the server's notification, not here.
        /// </summary>
        public void OnItemUseReq(int itemId, int count, int index = 0)
        {
            ItemUseReq req = new ItemUseReq();
            req.ItemId = itemId;
            req.ItemNum = (uint)count;
            req.SelectIndex = (uint)index;
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage OnItemUseReq fail");
            }
        }

        /// <summary>
        /// 根据类型，id获得数量
        /// </summary>
        /// <param name="type"></param>
        /// <param name="itemId"></param>
        /// <returns></returns>
        public uint GetCountByTypeId(ItemType type, int itemId)
        {
            // Returns how many of an item the player holds for the given type. Plain items read
            // from the bag. Equipment counts only instances that match the id and are not
            // equipped. Equipment and kongfu fragments come from GetFragmentCount, and kongfu
            // counts only unequipped ones. Every other type, including cards and card fragments,
            // returns 0.
            uint count = 0;

            switch (type)
            {
                case ItemType.ItemType_Item:
                    count = GetItemCountById(itemId);
                    break;

                case ItemType.ItemType_Equip:
                    // Equipment is stored per instance, so this loop adds one for each unequipped
                    // instance with a matching EquipId; equipped copies are left out of the count.
                    foreach (var pair in clientEquipDict)
                    {
                        if (pair.Value.EquipId == itemId && !pair.Value.IsEquiped())
                        {
                            count++;
                        }
                    }
                    break;

                case ItemType.ItemType_EquipFragment:
                case ItemType.ItemType_KongfuFragment:
                    count = (uint)GetFragmentCount(type, itemId);
                    break;

                case ItemType.ItemType_Kongfu:
                    count = (uint)GetUnEquipedKongfuCountById(itemId, null);
                    break;
            }

            return count;
        }
        /// <summary>
        /// 获得某个道具在背包中的数量
        /// </summary>
        /// <param name="itemId">道具id</param>
        /// <returns></returns>
        public uint GetItemCountById(int itemId)
        {
            // Missing items report 0 rather than null, so callers can compare counts directly.
            if (this.clientItemDict.ContainsKey(itemId))
            {
                return this.clientItemDict[itemId].Count;
            }
            return 0;
        }

        /// <summary>
        /// 根据类型获得指定碎片数量
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public int GetFragmentCount(ItemType type, int id)
        {
            // Sends each fragment type to its own counter. Types other than equipment, kongfu and
            // card fragments return 0.
            int count = 0;
            switch (type)
            {
                case ItemType.ItemType_EquipFragment:
                    count = GetEquipFragmentCount(id);
                    break;

                case ItemType.ItemType_KongfuFragment:
                    count = GetKongfuFragmentCount(id);
                    break;

                case ItemType.ItemType_CardFragment:
                    count = GetCardFragmentCount(id);
                    break;
            }
            return count;
        }
        /// <summary>
        /// 获得某个道具信息
        /// </summary>
        /// <param name="itemId"></param>
        /// <returns></returns>
        public ClientItemInfo GetItemInfoById(int itemId)
        {
            // Returns the bag's own ClientItemInfo object when present, or null when the player
            // does not hold the item.
            if (this.clientItemDict.ContainsKey(itemId))
            {
                return this.clientItemDict[itemId];
            }
            return null;
        }

        /// <summary>
        /// Builds a fresh info with count 0 that is not added to clientItemDict, for showing an
        /// item the player does not hold.
        /// </summary>
        public ClientItemInfo GetItemInfoByIdNotInContext(int itemId)
        {
            ClientItemInfo info = new ClientItemInfo(itemId, 0);
            return info;
        }
        #endregion

        /// <summary>
        /// Sorts the list in place by descending confItem.SortId: an entry with SortId 5 comes
        /// before one with 2, because a smaller p1 returns 1. Each entry's confItem must be
        /// non-null. List.Sort is not stable, so items with equal SortId can swap places.
        /// </summary>
        internal void SortItem(List<ClientItemInfo> _cachedItemList, SortType sortType)
        {
            _cachedItemList.Sort((ClientItemInfo p1, ClientItemInfo p2) =>
            {
                int result = 0;
                if (p1.confItem.SortId < p2.confItem.SortId)
                {
                    result = 1;
                }
                else if (p1.confItem.SortId == p2.confItem.SortId)
                {
                    result = 0;
                }
                else
                {
                    result = -1;
                }
                return result;
            });
        }


        /// <summary>
        /// DefaultActive wins when both parts are present; DynamicActive is used only when
        /// DefaultActive is null. Remaining refreshes are the VIP limit minus the refreshes already
        /// supplied, so a limit of 3 with 1 supplied gives 2. If both parts are null, the counters
        /// keep their old values, but the event still fires.
        /// </summary>
        public void OnJuXianZhuangActiveInfoAck(JuxianzhuangActiveInfoAck msg)
        {
            ConfVIPPrivilege confVipInfo = LogicDataHelper.ConfigDataLoader.GetVIPPrivilege(GameClient.instance.playerContext.VIPLevel);

            if (msg.DefaultActive != null)
            {
                this.JuXianZhuangRemainChallengeCount = msg.DefaultActive.ChallengeNumLeft;
                this.JuXianZhuangUsedRefreshCount = msg.DefaultActive.ChallengeNumSupply;
                this.JuXianZhuangRemainRefreshCount = confVipInfo.JuxianzhuangChallengeRefreshCount - msg.DefaultActive.ChallengeNumSupply;
            }
            else if (msg.DynamicActive != null)
            {
                this.JuXianZhuangRemainChallengeCount = msg.DynamicActive.ChallengeNumLeft;
                this.JuXianZhuangUsedRefreshCount = msg.DynamicActive.ChallengeNumSupply;
                this.JuXianZhuangRemainRefreshCount = confVipInfo.JuxianzhuangChallengeRefreshCount - msg.DynamicActive.ChallengeNumSupply;
            }
            if (this.EventOnJuXianZhuangActiveInfoAck != null)
            {
                this.EventOnJuXianZhuangActiveInfoAck(msg);
            }
        }
        /// <summary>
        /// The remaining challenge count is taken only when Result is zero or positive; a negative
        /// result keeps the previous count. A player level-up reported in the drop info is passed
        /// to DataEyeManger with the current bjLevel. Subscribers are notified whatever the result.
        /// </summary>
        protected void OnJuxianzhuangFightResultVerifyAck(JuxianzhuangFightResultVerifyAck ack)
        {
            if (ack.Result >= 0)
            {
                this.JuXianZhuangRemainChallengeCount = ack.ChallengeNumLeft;
            }
            if (ack.DropInfo != null)
            {
                if (ack.DropInfo.IsPlayerLevelUp)
                {
                    DataEyeManger.instance.OnLevelUp(GameClient.instance.playerContext.bjLevel);
                }
            }
            if (this.EventOnJuxianzhuangFightResultVerifyAck != null)
            {
                this.EventOnJuxianzhuangFightResultVerifyAck(ack);
            }

        }

        /// <summary>
        /// On success, the remaining challenges, the refreshes used and the remaining refreshes are
        /// all updated from the ack, with the remainder derived from the VIP limit as in
        /// OnJuXianZhuangActiveInfoAck. Any non-zero Result leaves them unchanged, but the event
        /// still fires.
        /// </summary>
        protected void OnJuxianzhuangChallengeNumRefreshAck(JuxianzhuangChallengeNumRefreshAck ack)
        {
            if (ack.Result == 0)
            {
                this.JuXianZhuangRemainChallengeCount = ack.ChallengeNumLeft;
                this.JuXianZhuangUsedRefreshCount = ack.ChallengeNumSupply;
                ConfVIPPrivilege confVipInfo = LogicDataHelper.ConfigDataLoader.GetVIPPrivilege(GameClient.instance.playerContext.VIPLevel);
                this.JuXianZhuangRemainRefreshCount = confVipInfo.JuxianzhuangChallengeRefreshCount - ack.ChallengeNumSupply;
            }
            if (this.EventOnJuxianzhuangChallengeNumRefreshAck != null)
            {
                this.EventOnJuxianzhuangChallengeNumRefreshAck(ack);
            }
        }
        /// <summary>
        /// Only a Result of exactly 0 updates the remaining challenge count; the event fires in
        /// every case.
        /// </summary>
        protected void OnJuxianzhuangSweepAck(JuxianzhuangSweepAck ack)
        {
            if (ack.Result == 0)
            {
                this.JuXianZhuangRemainChallengeCount = ack.ChallengeNumLeft;
            }
            if (this.EventOnJuxianzhuangSweepAck != null)
            {
                this.EventOnJuxianzhuangSweepAck(ack);
            }
        }
        /// <summary>
        /// Requests the current JuXianZhuang state, which comes back through
        /// OnJuXianZhuangActiveInfoAck and refreshes the counters. A send failure is only logged.
        /// </summary>
        public void OnJuxianzhuangActiveInfoReq()
        {
            JuxianzhuangActiveInfoReq req = new JuxianzhuangActiveInfoReq();
            if (!this._serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage JuxianzhuangActiveInfoReq fail");
            }
        }
        /// <summary>
        /// Turns the local battle simulation into a protocol message for server verification. It
        /// copies the random seed, every player input command in its original order, and the
        /// winning team. CmdType is sent as the enum member's name string. Grid and location
        /// vectors are copied component by component into new ProVector2D objects.
        /// </summary>
        public void OnJuxianzhuangFightResultVerifyReq(int instanceId, int levelId, PveBattleSimCtx simCtx, bool isDefaultInstance)
        {
            JuxianzhuangFightResultVerifyReq req = new JuxianzhuangFightResultVerifyReq();
            req.IsDefaultActive = isDefaultInstance;
            req.JuxianzhuangInstanceId = instanceId;
            req.PveLevelId = levelId;
            req.RandomSeed = simCtx.RandomSeed;
            ProPveBattleSimCtx pveBattleSim = new ProPveBattleSimCtx();
            foreach (PlayerInputCmd cmd in simCtx.PlayerInputCmdList)
            {
                ProPlayerInputCmd proCmd = new ProPlayerInputCmd();
                proCmd.CmdType = cmd.CmdType.ToString();
                proCmd.DestGridIndex = new Protocol.ProVector2D() { X = cmd.DestGridIndex.X, Y = cmd.DestGridIndex.Y };
                proCmd.DestLocation = new Protocol.ProVector2D() { X = cmd.DestLocation.X, Y = cmd.DestLocation.Y };
                proCmd.InputTime = cmd.InputTime;
                proCmd.Param = cmd.Param;
                proCmd.SrcActor = cmd.SrcActor;

                // Commands are appended in the order they appear in PlayerInputCmdList, so the
                // message keeps the input sequence the simulation recorded.
                pveBattleSim.PlayerInput.Add(proCmd);
            }
            pveBattleSim.Result = simCtx.WinTeam;
            req.SimCtx = pveBattleSim;
            if (!this._serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage JuxianzhuangFightResultVerifyReq fail");
            }
        }
        /// <summary>
        /// Asks for more challenges on the default or dynamic activity; the updated counters come
        /// back in OnJuxianzhuangChallengeNumRefreshAck.
        /// </summary>
        public void OnJuxianzhuangChallengeNumRefreshReq(bool isDefaultActive)
        {
            JuxianzhuangChallengeNumRefreshReq req = new JuxianzhuangChallengeNumRefreshReq();
            req.IsDefaultActive = isDefaultActive;
            if (!this._serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage JuxianzhuangChallengeNumRefreshReq fail");
            }
        }

        /// <summary>
        /// Sends a sweep for one level; the remaining challenge count is updated only when
        /// OnJuxianzhuangSweepAck reports Result 0.
        /// </summary>
        public void OnJuxianzhuangSweepReq(int instanceId, int levelId, bool isDefaultActive)
        {
            JuxianzhuangSweepReq req = new JuxianzhuangSweepReq();
            req.InstanceId = instanceId;
            req.LevelId = levelId;
            req.IsDefaultActive = isDefaultActive;
            if(!this._serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage JuxianzhuangSweepReq fail");
            }
        }

        /// <summary>
        /// These counters are set from the JuXianZhuang acks above. RemainRefreshCount is always
        /// derived as the VIP limit minus UsedRefreshCount at the time of the ack.
        /// </summary>
        public int JuXianZhuangRemainChallengeCount { get; set; }
        public int JuXianZhuangRemainRefreshCount { get; set; }
        public int JuXianZhuangUsedRefreshCount { get; set; }

        /// <summary>
        /// Replaces the whole kongfu collection, keyed by instance id, and stamps
        /// lastKongfuListUpdateTime. A duplicate InstanceId in the ack would make Dictionary.Add
        /// throw. No event is raised here.
        /// </summary>
        void OnKongfuListAck(KongfuListAck kongfuListAck)
        {
            this.clientKongfuDict.Clear();
            foreach (ProKongfuInfo kongfuInfo in kongfuListAck.Kongfu)
            {
                this.clientKongfuDict.Add(kongfuInfo.InstanceId, new ClientKongfuInfo(kongfuInfo, true));
            }
            lastKongfuListUpdateTime = DateTime.Now;
        }

        /// <summary>
        /// Adds newly gained kongfu instances. Dictionary.Add throws if an instance id is already
        /// present, so each notified id must be new to the collection.
        /// </summary>
        protected void OnKongfuGetNtf(KongfuGetNtf msg)
        {
            foreach (ProKongfuInfo kongfuInfo in msg.Kongfus)
            {
                this.clientKongfuDict.Add(kongfuInfo.InstanceId, new ClientKongfuInfo(kongfuInfo, true));
            }
            lastKongfuListUpdateTime = DateTime.Now;
            if (this.EventOnKongfuGetNtf != null)
            {
                this.EventOnKongfuGetNtf();
            }
        }
        /// <summary>
        /// Removing an instance id that is not held does nothing, so repeated or stale removals are
        /// harmless to the dictionary.
        /// </summary>
        protected void OnKongfuRemoveNtf(KongfuRemoveNtf msg)
        {
            foreach (ulong kongfuInstanceId in msg.KongfuInstanceId)
            {
                this.clientKongfuDict.Remove(kongfuInstanceId);
            }
            lastKongfuListUpdateTime = DateTime.Now;
            if (this.EventOnKongfuRemoveNtf != null)
            {
                this.EventOnKongfuRemoveNtf();
            }
        }

        /// <summary>
        /// Rebuilds the fragment list from scratch and also stores the avoid-fight end time carried
        /// by this ack. Fragments whose CurrCount is 0 are dropped. Afterwards, each kongfu that
        /// config marks as keep-existing but that the server did not list with a count gets an
        /// empty placeholder entry, so these kongfu always appear even at zero.
        /// </summary>
        void OnKongfuFragmentListAck(KongfuFragmentListAck kongfuFragmentListAck)
        {
            this.clientKongfuFragmentList.Clear();
            //添加碎片列表
            this.avoidBattleEndTime = kongfuFragmentListAck.AvoidFightEndTime;
            HashSet<int> keepExistInServerList = new HashSet<int>();
            foreach (ProKongfuFragmentInfo fragmentInfo in kongfuFragmentListAck.Fragment)
            {
                ClientKongfuFragmentInfo clientFragInfo = new ClientKongfuFragmentInfo(fragmentInfo);
                // The skip happens before the keep-exist id is recorded, so a keep-existing kongfu
                // sent with zero count is not in the set and is re-added below as an empty
                // placeholder.
                if (clientFragInfo.CurrCount == 0)
                {
                    continue;
                }
                this.clientKongfuFragmentList.Add(clientFragInfo);
                if (clientFragInfo.ConfKongfuInfo.IsFragmentKeepExsit)
                {
                    keepExistInServerList.Add(clientFragInfo.KongfuId);
                }

            }

            //加上keepExist
            List<ConfKongfu> confKeepExistList = LogicDataHelper.ConfigDataLoader.GetKeepExistKongfuList(true);
            foreach (var confKeepExistKongfu in confKeepExistList)
            {
                if (!keepExistInServerList.Contains(confKeepExistKongfu.ID))
                {
                    // The placeholder carries only KongfuId and no fragment slots, which gives it
                    // a zero count.
                    ProKongfuFragmentInfo proKeepExistKongfuFragment = new ProKongfuFragmentInfo();
                    proKeepExistKongfuFragment.KongfuId = confKeepExistKongfu.ID;
                    this.clientKongfuFragmentList.Add(new ClientKongfuFragmentInfo(proKeepExistKongfuFragment));
                }
            }


            if (this.EventOnKongfuFragmentListAck != null)
            {
                this.EventOnKongfuFragmentListAck(kongfuFragmentListAck);
            }
        }

        /// <summary>
        /// Finds the entry with the same KongfuId and replaces all of its fragment slots with the
        /// notified ones. When every slot count is 0 and the kongfu is not keep-existing, the entry
        /// is removed. An unknown KongfuId is appended as a new entry, even if all of its counts
        /// are zero.
        /// </summary>
        void OnKongfuFragmentUpdateNtf(KongfuFragmentUpdateNtf msg)
        {
            bool isFind = false;
            //已经有了的话，更新
            foreach (var item in this.clientKongfuFragmentList)
            {
                if (item.KongfuId == msg.Fragment.KongfuId)
                {
                    isFind = true;
                    bool isCountZero = true;
                    item.Fragment.Clear();
                    foreach (ProKongfuFragmentInfo.KongfuFragment fragment in msg.Fragment.Fragment)
                    {
                        // Each slot index is narrowed to short when it is stored in the client
                        // fragment.
                        item.Fragment.Add(new ClientLogicData.KongfuFragment((short)(fragment.Index),fragment.Num));
                        if (fragment.Num != 0)
                        {
                            isCountZero = false;
                        }
                    }
                    //counts all == 0 and not keepExist
                    if (isCountZero && !item.ConfKongfuInfo.IsFragmentKeepExsit)
                    {
                        // The break right after this Remove is needed: continuing a foreach over a
                        // List after changing it makes the enumerator throw
                        // InvalidOperationException.
                        this.clientKongfuFragmentList.Remove(item);
                    }
                    break;
                }
            }
            //没有的话，添加
            if (!isFind)
            {
                ClientKongfuFragmentInfo client = new ClientKongfuFragmentInfo(msg.Fragment);
                this.clientKongfuFragmentList.Add(client);

            }
            LastKongfuFragmentListUpdateTime = DateTime.Now;
            if (this.EventOnKongfuFragmentUpdateNtf != null)
            {
                this.EventOnKongfuFragmentUpdateNtf();
            }
        }

        /// <summary>
        /// Only forwards the combine result; the fragment and kongfu collections change through
        /// their own update and get notifications, not here.
        /// </summary>
        protected void OnKongfuFragmentCombineAck(KongfuFragmentCombineAck msg)
        {

            if (this.EventOnKongfuFragmentCombineAck != null)
            {
                this.EventOnKongfuFragmentCombineAck(msg);
            }
        }

    }
}
