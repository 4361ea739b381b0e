/*
 * Adds client glue to the player context for the mall and recharge lists, the mystery businessman,
 * name changes, coupons, user guides, announcements and the SFExpress task slots. Each request
 * method builds a protocol message and sends it through the shared _serverConnection; a failed
 * send is only logged. The matching Ack and Ntf handlers copy server data into shared state such
 * as mysteryBussinessmanCtx, sFExpressCtx, the announcement queues and clientCardInfoDict, then
 * raise the matching event when a listener is attached. Config-derived lists are built on first
 * access and cached, and static helpers turn an item type and id into an icon path, a name and a
 * description.
 */
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.LibClient;

namespace Quaterex.ProjectM.Core
{
    /// <summary>
    /// 为Pai显示设计的结构
    /// </summary>
    public partial class PlayerContext : IClientEventHandler
    {
        /// <summary>
        /// Scans MallItemList in order and returns the first entry whose MallItemID matches, or
        /// null when none does, so with duplicate ids only the earliest is ever returned.
        /// </summary>
        public ClientMallItemInfo GetClientMallItemInfoByMallID(int mallID){
            foreach(var item in MallItemList){
                if(item.MallItemID == mallID){
                    return item;
                }
            }
            return null;
        }
        /// <summary>
        /// Same first-match scan as above, but over MallGiftList; returns null when no gift has
        /// this id.
        /// </summary>
        public ClientMallItemInfo GetClientMallGiftInfoFoMallID(int mallID){
            foreach (var item in MallGiftList)
            {
                if (item.MallItemID == mallID)
                {
                    return item;
                }
            }
            return null;
        }
        public MallInfo MallInfo { get; private set; }


        /// <summary>
        /// Built from the recharge config map on the first read and cached in
        /// _mallRechargeInfoList; every later read returns that same list object, so a caller that
        /// changes it changes what all later callers see.
        /// </summary>
        public List<ConfMallRecharge> MallRechargeInfoList {
            get {
                if (_mallRechargeInfoList == null)
                {
                    _mallRechargeInfoList = new List<ConfMallRecharge>();
                    foreach (KeyValuePair<int, ConfMallRecharge> kv in LogicDataHelper.ConfigDataLoader.GetMallRechargeMap())
                    {
                        _mallRechargeInfoList.Add(kv.Value);
                    }
                    // Sorts ascending by SortId through subtraction: SortId 3 against 7 gives -4,
                    // so 3 comes first. The sort runs only when the list is first built.
                    _mallRechargeInfoList.Sort((ConfMallRecharge a, ConfMallRecharge b) =>
                    {
                        return a.SortId - b.SortId;
                    });
                }
                return _mallRechargeInfoList;
            }
        }

        public List<ConfFirstRechargeGiftBox> FirstConfRechargeGiftBoxList{
            get{
                // Unlike the recharge list this one is never sorted, so it keeps whatever order
                // the config map enumerates in.
                if(_firstRechargeGiftBoxList == null){
                    _firstRechargeGiftBoxList = new List<ConfFirstRechargeGiftBox>();
                    foreach(var kv in LogicDataHelper.ConfigDataLoader.GetFirstRechargeGfitBoxMap()){
                        _firstRechargeGiftBoxList.Add(kv.Value);
                    }
                }
                return _firstRechargeGiftBoxList;
            }
        }

        public List<ConfVIPPrivilege> VIPPrivilageList{
            get{
                // Cached on first read like the lists above and also left unsorted.
                if (_vipPrivilageList == null)
                {
                    _vipPrivilageList = new List<ConfVIPPrivilege>();
                    foreach (KeyValuePair<int, ConfVIPPrivilege> kv in LogicDataHelper.ConfigDataLoader.GetVIPPrivilegeMap())
                    {
                        _vipPrivilageList.Add(kv.Value);
                    }
                }
                return _vipPrivilageList;
            }
        }

        //仅用于pai的显示
        public void OnMysteryBussinessmanForeverSummonAck(MysteryBussinessmanForeverSummonAck msg)
        {
            // The leave time changes only on a successful result, but listeners are notified for
            // every result, failures included.
            if (msg.Result == (int)ResultCode.RESULT_OK) {
                // The server sends the leave time as a tick count, which the DateTime(long)
                // constructor turns back into a date.
                mysteryBussinessmanCtx.LeaveTime = new DateTime(msg.MysteryBussinessmanLeaveTime);
            }
            if (EventOnMysteryBussinessmanForeverSummonAck != null)
            {
                EventOnMysteryBussinessmanForeverSummonAck(msg);
            }
        }

		//仅用于pai的显示
        public void OnMysterBussinessmanOccureNtf(MysteryBussinessmanOccurNtf msg)
        {
            // A notification carries no result code, so the leave time is overwritten
            // unconditionally.
            mysteryBussinessmanCtx.LeaveTime = new DateTime(msg.MysteryBussinessmanLeaveTime);

            if (EventOnMysteryBussinessmanOccurNtf != null)
            {
                EventOnMysteryBussinessmanOccurNtf(msg);
            }
        }

        public void OnMysteryBussinessmanForeverSummonReq()
        {
            // The reply arrives later through OnMysteryBussinessmanForeverSummonAck; when the send
            // fails it is only logged and the caller gets no signal.
            MysteryBussinessmanForeverSummonReq msg = new MysteryBussinessmanForeverSummonReq();
            if (!_serverConnection.SendMessage(msg))
            {
                Debug.LogError("PlayerContext SendMessage OnMysteryBussinessmanForeverSummonReq fail");
            }
        }

		//是否开启神秘商人系统 PAI
		public bool isOpenMysteryBussiness(){
			// Reads bjLevel through the GameClient singleton rather than this instance and
			// compares it with the configurable required level; reaching exactly that level
			// already counts as open.
			return GameClient.instance.playerContext.bjLevel >= LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_MysteryBussinessmanOccurNeedLevel).Value;
		}

		//神秘商人上下文类 PAI
		public MysteryBussinessmanContext MysteryBussinessmanCtx {
			get {
				return mysteryBussinessmanCtx;
			}
			set {
				mysteryBussinessmanCtx = value;
			}
		}


		// 显示神秘商人子物品list
		private static int sortMysteryBussinessmanItemInfo(ConfMysteryBussinessman info1, ConfMysteryBussinessman info2)
		{
			// Orders ascending by PreviewSortId and returns 1, 0 or -1; comparing rather than
			// subtracting keeps the result in range for any pair of ints.
			int ret = info1.PreviewSortId > info2.PreviewSortId ? 1 : info1.PreviewSortId == info2.PreviewSortId ? 0 : -1;
			return ret;
		}

        public void Disconnect()
        {
            _serverConnection.Disconnect();
        }

		#region ServerNotifyClient
        private void OnPlayerNameChangeAck(PlayerNameChangeAck ack)
		{
			// Only a successful change stores the new name, written through the GameClient
			// singleton's player context; listeners still receive failed acks.
			if (ack.Result == (int)ResultCode.RESULT_OK)
			{
				//这是对现在玩家的,crossserver的不保存
				GameClient.instance.playerContext.SetBjName(ack.NewName);	
			}
            if (EventOnPlayerNameChangeAck != null)
            {
                EventOnPlayerNameChangeAck(ack);
            }
		}

        public void OnUserGuideAck(UserGuideAck ack)
        {
            if (EventOnUserGuideAck != null)
            {
                EventOnUserGuideAck(ack);
            }
        }

        private void OnCouponExchangeAck(CouponExchangeAck ack)
        {
            if (EventOnCouponExchangeAck != null)
            {
                EventOnCouponExchangeAck(ack);
            }
        }

        private void OnGoldMoneyGetConsumeNtf(GoldMoneyGetConsumeNtf ntf)
        {
            Debug.Log(string.Format("PlayerContextOthers::OnGoldMoneyGetConsumeNtf  IsGetMoney {0}  Reason {1}  Num {2}     Left {3}", ntf.IsGetMoney, ntf.Reason, ntf.Num, ntf.Left));

            // IsGetMoney picks between recording a gain and a loss under the fixed "GoldMoney"
            // label; Reason, Num and Left are passed through unchanged.
            if (ntf.IsGetMoney)
            {
                DataEyeManger.instance.CoinGain(ntf.Reason, "GoldMoney", ntf.Num, ntf.Left);
            }
            else
            {
                DataEyeManger.instance.CoinLost(ntf.Reason, "GoldMoney", ntf.Num, ntf.Left);

            }
            if (EventOnGoldMoneyGetConsumeNtf != null)
            {
                EventOnGoldMoneyGetConsumeNtf(ntf);
            }


        }

        public void OnPVPDemoFightStart()
        {
            PVPDemoFightStartReq msg = new PVPDemoFightStartReq();
            // The demo enemy id is fixed at 1; callers cannot choose another.
            msg.DemoEnemyId = 1;
            if (!_serverConnection.SendMessage(msg))
            {
                Debug.LogError("PlayerContext SendMessage PVPDemoFightStartReq fail");
            }
        }

        public void OnUserGuideReq(int userGuideId)
        {
            UserGuideReq msg = new UserGuideReq();
            msg.UserGuideId = userGuideId;
            if (!_serverConnection.SendMessage(msg))
            {
                Debug.LogError("PlayerContext SendMessage UserGuideReq fail");
            }
        }

		public void OnPlayerNameChangeReq(string newName, bool needItem)
		{
			PlayerNameChangeReq msg = new PlayerNameChangeReq();
            msg.Name = newName;
            // NeedItem is forwarded as given; the result comes back through OnPlayerNameChangeAck,
            // which updates the name only on success.
            msg.NeedItem = needItem;
            if (!_serverConnection.SendMessage(msg))
            {
                Debug.LogError("PlayerContext SendMessage PlayerNameChangeReq fail");
            }
		}

		public void OnCouponExchangeReq(string couponString)
		{
			CouponExchangeReq msg = new CouponExchangeReq();
            msg.Code = couponString;
            if (!_serverConnection.SendMessage(msg))
            {
                Debug.LogError("PlayerContext SendMessage CouponExchangeReq fail");
            }
		}

		#endregion

        /// <summary>
        /// Shorter overload that calls the full version and throws away the description.
        /// </summary>
        public static bool GetDetailFromDropItemInfo(ProDropItemInfo _dropItemInfo, out string _atlasInfo, out string _itemName, ref bool _isFragment)
        {
            string _des;
            return GetDetailFromDropItemInfo(_dropItemInfo, out _atlasInfo, out _itemName,out _des, ref _isFragment);
        }

        public static bool GetDetailFromDropItemInfo(ProDropItemInfo _dropItemInfo, out string _atlasInfo, out string _itemName, out string _des, ref bool _isFragment)
        { 
            // Reset first so every branch that is not a fragment, the failure branch included,
            // reports false.
            _isFragment = false;
            // The protocol carries the type as an int; any value without a matching case falls to
            // default.
            var type = (ItemType)_dropItemInfo.Type;
            switch (type)
            { 
                // Cards and card fragments share one lookup and differ only in the fragment flag;
                // the icon takes a second lookup, the picture record named by the card's
                // CardPictureId.
                case ItemType.ItemType_Card:
                case ItemType.ItemType_CardFragment:
                    ConfCardInfo cardInfo = LogicDataHelper.ConfigDataLoader.GetCardInfo(_dropItemInfo.Id);
                    _atlasInfo = LogicDataHelper.ConfigDataLoader.GetCardPictureInfo(cardInfo.CardPictureId).IconRes;
                    _itemName = cardInfo.CharacterName;
                    _des = cardInfo.CharacterDesc;

                    _isFragment = type == ItemType.ItemType_CardFragment;
                    return true;
                // Currency-like types have no per-id config: the icon comes from a fixed resource
                // key, the name from the string table, and Id is ignored; here the description
                // simply repeats the name.
                case ItemType.ItemType_CardSoul:
                    _atlasInfo = ResourcePathHelper.GetResPath("CardSoulIcon");
                    _itemName = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("BattleResult_CardSoul", string.Empty).Value;
                    _des = _itemName;
                    return true;
                // Equipment and its fragments use one config record, like cards, with the flag
                // telling them apart.
                case ItemType.ItemType_Equip:
                case ItemType.ItemType_EquipFragment:
                    ConfEquip equipInfo = LogicDataHelper.ConfigDataLoader.GetEquipInfo(_dropItemInfo.Id);
                    _atlasInfo = equipInfo.IconRes;
                    _itemName = equipInfo.Name;
                    _des = equipInfo.BriefDesc;

                    _isFragment = type == ItemType.ItemType_EquipFragment;
                    return true;
                // Both money types take a separate description string rather than repeating the
                // name.
                case ItemType.ItemType_GameMoney:
                    _atlasInfo = ResourcePathHelper.GetResPath("GameMoneyIcon");
                    _itemName = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("BattleResult_GameMoney", string.Empty).Value;
                    _des = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameMoneyDetailDesc", string.Empty).Value;
                    return true;
                case ItemType.ItemType_GoldMoney:
                    _atlasInfo = ResourcePathHelper.GetResPath("GoldMoneyIcon");
                    _itemName = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("BattleResult_GoldMoney", string.Empty).Value;
                    _des = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GoldMoneyDetailDesc", string.Empty).Value;
                    return true;
                // Plain items never set the fragment flag, so it stays at the false set on entry.
                case ItemType.ItemType_Item:
                    ConfItem itemInfo = LogicDataHelper.ConfigDataLoader.GetItemInfo(_dropItemInfo.Id);
                    _atlasInfo = itemInfo.Icon;
					_itemName = itemInfo.Name;
					_des = itemInfo.BriefDesc;
                    return true;
                // Kongfu follows the same whole-or-fragment pattern as cards and equipment.
                case ItemType.ItemType_Kongfu:
                case ItemType.ItemType_KongfuFragment:
                    ConfKongfu kongfuInfo = LogicDataHelper.ConfigDataLoader.GetKongfuInfo(_dropItemInfo.Id);
                    _atlasInfo = kongfuInfo.IconRes;
                    _itemName = kongfuInfo.Name;
                    _des = kongfuInfo.BriefDesc;

                    _isFragment = type == ItemType.ItemType_KongfuFragment;
                    return true;
                case ItemType.ItemType_LegacyPoint:
                    _atlasInfo = ResourcePathHelper.GetResPath("LegacyPoint");
					_itemName = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("BattleResult_LagecyPoint", "BattleResult_LagecyPoint").Value;
					_des = _itemName;
                    return true;
                case ItemType.ItemType_ArenaCredit:
                    _atlasInfo = ResourcePathHelper.GetResPath("ArenaCredit");
                    _itemName = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("BattleResult_ArenaCredit", "BattleResult_ArenaCredit").Value;
                    _des = _itemName;
                    return true;
                case ItemType.ItemType_GuildContribute:
                    _atlasInfo = ResourcePathHelper.GetResPath("GuildContribute");
                    _itemName = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GuildContribute", "GuildContribute").Value;
                    _des = _itemName;
                    return true;
                // Unknown types log the id and type, set all three outputs to null and return
                // false, so callers must check the return value before using the strings.
                default:
                    Debug.LogError(String.Format( "Invalid drop type! ItemId={0}, Type={1}",_dropItemInfo.Id.ToString(),_dropItemInfo.Type.ToString()));
                    _atlasInfo = null;
                    _itemName = null;
                    _des = null;
                    return false;
            }
        }

        /// <summary>
        /// Wraps the type and id in a temporary ProDropItemInfo so that both entry points share the
        /// single switch above.
        /// </summary>
        public static bool GetDetailFromItemIdAndType(ItemType type,int id, out string _atlasInfo, out string _itemName, ref bool _isFragment)
        { 
            string _des;
            return GetDetailFromDropItemInfo(new ProDropItemInfo() { Type = (int)type, Id = id }, out _atlasInfo, out _itemName,out _des,ref _isFragment);
        }

        public static bool GetDetailFromItemIdAndType(ItemType type, int id, out string _atlasInfo, out string _itemName, out string _des, ref bool _isFragment)
        {
            return GetDetailFromDropItemInfo(new ProDropItemInfo() { Type = (int)type, Id = id }, out _atlasInfo, out _itemName, out _des, ref _isFragment);
        }

        /// <summary>
        /// Unlike the drop lookups this always returns true; the three card helpers differ only in
        /// which picture field they read: LongPicRes here, then NormalPicRes and IconRes.
        /// </summary>
        public static bool GetDetailLongPicFromCardID(int id, out string _atlasInfo, out string _itemName)
        {
            ConfCardInfo cardInfo = LogicDataHelper.ConfigDataLoader.GetCardInfo(id);
            _atlasInfo = LogicDataHelper.ConfigDataLoader.GetCardPictureInfo(cardInfo.CardPictureId).LongPicRes;
            _itemName = cardInfo.CharacterName;
            return true;
        }

         public static bool GetDetailNormalPicFromCardID(int id, out string _atlasInfo, out string _itemName) {
             ConfCardInfo cardInfo = LogicDataHelper.ConfigDataLoader.GetCardInfo(id);
             _atlasInfo = LogicDataHelper.ConfigDataLoader.GetCardPictureInfo(cardInfo.CardPictureId).NormalPicRes;
             _itemName = cardInfo.CharacterName;
             return true;
         }

         public static bool GetDetailIconPicFromCardID(int id, out string _atlasInfo, out string _itemName) {
             ConfCardInfo cardInfo = LogicDataHelper.ConfigDataLoader.GetCardInfo(id);
             _atlasInfo = LogicDataHelper.ConfigDataLoader.GetCardPictureInfo(cardInfo.CardPictureId).IconRes;
             _itemName = cardInfo.CharacterName;
             return true;
         }

        public string GetCountDownTimeString(DateTime endDateTime)
        {
            // Remaining time is measured against server time, not the device clock.
            var currentTime = GameClient.instance.playerContext.CurrentServerTime;

            string timeString = null;
            // An end time that has already passed, or equals now, shows zeros.
            if (endDateTime <= currentTime)
            {
                // timeString starts as null; concatenating a string onto null yields just that
                // string.
                timeString += "00:00:00";
            }
            else
            {
                TimeSpan leftTime = endDateTime - currentTime;
                // A day or more shows only whole days plus the localized "Day" text, so 2 days 5
                // hours shows 2 and the suffix. Less than a day shows hours, minutes and seconds,
                // so 3h 4m 5s shows 03:04:05.
                if (((int)leftTime.TotalDays) > 0)
                {
                    timeString += (int)leftTime.TotalDays + LogicDataHelper.ConfigDataLoader.GetStringTableInfo("Day", string.Empty).Value;
                }
                else
                {
                    timeString += leftTime.Hours.ToString("00") + ":" + leftTime.Minutes.ToString("00") + ":" + leftTime.Seconds.ToString("00");
                }
            }
            return timeString;
        }

        #region PAI Texts for UserGuide

        /// <summary>
        /// Only this class can set it, so outside code can read the current guide step but not move
        /// it.
        /// </summary>
        public int UserGuideCurrStep { get; private set; }

        #endregion

        #region PAI Texts for Title Advertisement

        private void OnPlayerAnnouncementNtf(PlayerAnnouncementNtf msg)
        {
            // DirectOutput text goes to the front of the advertise queue, so the newest direct
            // announcement is shown first; Event announcements are built from config and appended
            // to the game-event queue.
            if (msg.Type == (int)AnnounceType.DirectOutput)
            {
                titleAdvertiseStringList.Insert(0, msg.Content);
            } 
            else if (msg.Type == (int)AnnounceType.Event)
            {
                ConfSystemAnnouncement sysAnnouncementInfo = LogicDataHelper.ConfigDataLoader.GetSystemAnnouncement(msg.Id);
                // A missing config entry returns at once, so no chat log entry is added, no event
                // fires and the chat state is not updated.
                if (sysAnnouncementInfo == null) { Debug.LogError("OnPlayerAnnouncementNtf :: Not Find the id in config"); return; }
                
                string s1 = sysAnnouncementInfo.Content;
                // One to three extra parameters fill the config text's placeholders; with zero or
                // more than three, s stays empty and an error is logged, yet that empty string is
                // still queued and written into msg.Content.
                int paramsCount = msg.ExtraParam.Count;
                string s = string.Empty;
                switch (paramsCount)
                {
                    case 1:
                        s = string.Format(s1, msg.ExtraParam[0]);
                        break;
                    case 2:
                        s = string.Format(s1, msg.ExtraParam[0], msg.ExtraParam[1]);
                        break;
                    case 3:
                        s = string.Format(s1, msg.ExtraParam[0], msg.ExtraParam[1], msg.ExtraParam[2]);
                        break;
                    default:
                        Debug.LogError("SystemAnnouncement Fail");
                        break;
                }
                
                // The check runs before Add and uses >, so the queue settles at limit plus one:
                // with a limit of 5, a count of 6 drops the oldest and the new entry brings it
                // back to 6.
                if (titleGameEventStringList.Count > LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_TitleAdvertiseTextQueueLength).Value)
                {
                    titleGameEventStringList.RemoveAt(0);
                }
                titleGameEventStringList.Add(s);

                // Writes the formatted text back into the message so that the chat log entry
                // below, which stores the message itself, carries it.
                msg.Content = s;
            }

            // Both announcement types also become a System entry in the world and system chat log.
            ChatLogItem newChatLog = new ChatLogItem();
            newChatLog.ChatMessageType = ChatLogItem.ChatLogType.System;
            newChatLog.Notification = msg;

            // Checking with >= before Add keeps the log at most chatLogMaxCount long by dropping
            // the oldest entry.
            if (ChatLogWorldAndSystemList.Count >= chatLogMaxCount)
            {
                ChatLogWorldAndSystemList.RemoveAt(0);
            }
            ChatLogWorldAndSystemList.Add(newChatLog);

            hasNewChatLog = true;

            if (EventOnPlayerAnnouncementNtf != null)
            {
                EventOnPlayerAnnouncementNtf();
            }

            // Runs last, after the chat log has changed and listeners have been told.
            UpdateChatState();
        }
        /// <summary>
        /// Takes one announcement per call: queued direct announcements come before game events,
        /// and when both queues are empty a client-only announcement from config is returned and
        /// nothing is removed.
        /// </summary>
        public string GetPlayerAnnouncement()
        {
            string _announcement = string.Empty;
            if (titleAdvertiseStringList.Count > 0)
            {
                _announcement = titleAdvertiseStringList[0];
                titleAdvertiseStringList.RemoveAt(0);
            }
            else if (titleGameEventStringList.Count > 0)
            {
                _announcement = titleGameEventStringList[0];
                titleGameEventStringList.RemoveAt(0);
            }
            else
            { 
                _announcement = LogicDataHelper.ConfigDataLoader.GetClientOnlySystemAnnouncement();
            }
            return _announcement;
        }
        #endregion

        #region SFExpress

        public void OnSFExpressInfoAck(SFExpressInfoAck ack)
        {
            // Takes the server's slot list as it is, then appends each slot's TaskId to the
            // existing TaskList without clearing it first.
            SFExpressCtx.SFExpressTaskSlotInfoList = ack.TaskSlotList;
            for (int i = 0; i < SFExpressCtx.SFExpressTaskSlotInfoList.Count; i++)
            {
                SFExpressCtx.TaskList.Add(SFExpressCtx.SFExpressTaskSlotInfoList[i].TaskId);
            }
            if (EventOnSFExpressInfoAck != null)
            {
                EventOnSFExpressInfoAck(ack);
            }
        }

        public void OnSFExpressTaskListAck(SFExpressTaskListAck ack)
        {
            // A task-list ack replaces the offered tasks and both refresh counters, the same three
            // fields the refresh ack sets.
            sFExpressCtx.TaskList = ack.TaskList;
            sFExpressCtx.FreeReffreshNumLeft = ack.FreeRefreshNumLeft;
            sFExpressCtx.GoldRefreshNum = ack.GoldRefreshNum;

            if (EventOnSFExpressTaskListAck != null)
            {
                EventOnSFExpressTaskListAck(ack);
            }
        }

        public void OnSFExpressTaskSlotStartAck(SFExpressTaskSlotStartAck ack)
        {
            // On success the slot at ack.Info.Index is replaced whole, so the index must lie
            // within the slot list loaded by OnSFExpressInfoAck.
            if (ack.Result == (int)ResultCode.RESULT_OK)
            {
                int i = ack.Info.Index;
                SFExpressCtx.SFExpressTaskSlotInfoList[i] = ack.Info;

                foreach (var cardInsId in ack.Info.CardInsId)
                {
                    ClientCardInfo clientCardInfo = null;
                    // Cards that are missing from clientCardInfoDict, or map to null, are skipped;
                    // only cards that are found get marked as in SFExpress.
                    if (!clientCardInfoDict.TryGetValue(cardInsId, out clientCardInfo) || clientCardInfo == null)
                    { 
                    }
                    else
                    { 
                        clientCardInfo.IsInSFExpress = true;
                    }
                }
            }

            if (EventOnSFExpressTaskSlotStartAck != null)
            {
                EventOnSFExpressTaskSlotStartAck(ack);
            }
        }

        public void OnSFExpressTaskSlotEndAck(SFExpressTaskSlotEndAck ack)
        {
            if (ack.Result == (int)ResultCode.RESULT_OK)
            {
                int i = ack.Index;
                // Resets the slot in place: State 1, TaskId 0, CompleteStar 1 and a completion
                // time of DateTime.MaxValue in ticks.
                SFExpressCtx.SFExpressTaskSlotInfoList[i].State = 1;
                SFExpressCtx.SFExpressTaskSlotInfoList[i].TaskId = 0;
                SFExpressCtx.SFExpressTaskSlotInfoList[i].CompleteStar = 1;
                SFExpressCtx.SFExpressTaskSlotInfoList[i].CompleteTime = DateTime.MaxValue.Ticks;
                // Cards are released before CardInsId is cleared, because this loop reads the ids
                // from that same list.
                foreach (var cardInsId in SFExpressCtx.SFExpressTaskSlotInfoList[i].CardInsId)
                {
                    ClientCardInfo clientCardInfo = null;
                    if (!clientCardInfoDict.TryGetValue(cardInsId, out clientCardInfo) || clientCardInfo == null)
                    {
                    }
                    else
                    {
                        clientCardInfo.IsInSFExpress = false;
                    }
                }
                SFExpressCtx.SFExpressTaskSlotInfoList[i].CardInsId.Clear();
            }

            if (EventOnSFExpressTaskSlotEndAck != null)
            {
                EventOnSFExpressTaskSlotEndAck(ack);
            }
        }

        public void OnSFExpressRefreshAck(SFExpressRefreshAck ack)
        {
            sFExpressCtx.TaskList = ack.TaskList;
            sFExpressCtx.FreeReffreshNumLeft = ack.FreeRefreshNumLeft;
            sFExpressCtx.GoldRefreshNum = ack.GoldRefreshNum;
            if (EventOnSFExpressRefreshAck != null)
            {
                EventOnSFExpressRefreshAck(ack);
            }
        }

        public void OnSFExpressInfoReq()
        {
            SFExpressInfoReq msg = new SFExpressInfoReq();
            if (!_serverConnection.SendMessage(msg))
            {
                Debug.LogError("PlayerContext SendMessage OnSFExpressInfoReq fail");
            }
        }

        public void OnSFExpressTaskListReq(int index)
        {
            SFExpressTaskListReq msg = new SFExpressTaskListReq();
            msg.Index = index;
            if (!_serverConnection.SendMessage(msg))
            {
                Debug.LogError("PlayerContext SendMessage OnSFExpressTaskListReq fail");
            }
        }


        public void OnSFExpressTaskSlotStartReq(int index, int taskId, List<UInt64> cardInsIdList)
        {
            SFExpressTaskSlotStartReq msg = new SFExpressTaskSlotStartReq();
            msg.Index = index;
            msg.TaskId = taskId;
            // Copies the card ids into the message's own list instead of attaching the caller's
            // list.
            msg.CardInsId.AddRange(cardInsIdList);
            if (!_serverConnection.SendMessage(msg))
            {
                Debug.LogError("PlayerContext SendMessage OnSFExpressTaskSlotStartReq fail");
            }
        }


        public void OnSFExpressTaskSlotEndReq(int index)
        {
            SFExpressTaskSlotEndReq msg = new SFExpressTaskSlotEndReq();
            msg.Index = index;
            if (!_serverConnection.SendMessage(msg))
            {
                Debug.LogError("PlayerContext SendMessage OnSFExpressTaskSlotStartReq fail");
            }
        }

        public void OnSFExpressRefreshReq(bool isGoldRefresh)
        {
            SFExpressRefreshReq msg = new SFExpressRefreshReq();
            // The flag is forwarded as given; the new task list and counters come back through
            // OnSFExpressRefreshAck.
            msg.IsGoldRefresh = isGoldRefresh;
            if (!_serverConnection.SendMessage(msg))
            {
                Debug.LogError("PlayerContext SendMessage OnSFExpressRefreshReq fail");
            }
        }

        internal int SFCalcTaskPredictive(List<ClientCardInfo> cardList, ConfSFExpressTaskInfo taskInfo)
        {
            // A CardLimit task with at least one card returns 100 at once; an empty card list
            // falls through to the point calculation.
            if (taskInfo.TaskType == SFExpressTaskType.SFExpressTaskType_CardLimit && cardList.Count > 0)
            {
                return 100;
            }
            int preScore = 0;
            foreach (var v in cardList)
            {
                // Each card adds the SFExpressPoint configured for its SubStar value.
                preScore += LogicDataHelper.ConfigDataLoader.GetCardSubStartInfo(v.SubStar).SFExpressPoint;
            }
            // Divides the points by SubStarNeed1, caps the ratio at 1 and truncates it to a whole
            // percent: 30 points against 40 give 0.75, so 75, while 90 against 60 cap at 100.
            float fizzPredictive = preScore / (float)taskInfo.SubStarNeed1;
            if (fizzPredictive > 1)
            {
                fizzPredictive = 1;
            }
            return (int)(fizzPredictive * 100);
        }
        /// <summary>
        /// The setter is private, so other classes share the one context object but cannot replace
        /// it.
        /// </summary>
        public SFExpressContext SFExpressCtx
        {
            get { return sFExpressCtx; }
            private set { sFExpressCtx = value; }
        }
        #endregion

    }


}
