/********************************************************************
生成日期:	3:22:2014 11:33
类    名: 	PlayerContext
描    述:	玩家在运行期间的上下文数据,直接保存到内存
*********************************************************************/
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.LibClient;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.ClientLogicData;

namespace Quaterex.ProjectM.Core
{
    public partial class PlayerContext : LibClient.IClientEventHandler
    {
        public partial class MysteryBussinessmanContext
        {
            /// <summary>
            /// Holds client-side helper types for the player context: the mystery merchant's state
            /// and display lists, courier task data, VIP daily gifts, a card sort key, fragment
            /// drop sources, chat log entries and gacha counters. Most members either hold server
            /// data as is or read from LogicDataHelper.ConfigDataLoader, the string table or
            /// GameClient.instance.playerContext, often building a value on first use. LeaveTime
            /// starts at DateTime.MinValue until set, and IsLeave compares it with the current
            /// server time.
            /// </summary>
            public DateTime LeaveTime = DateTime.MinValue;

            /// <summary>
            /// The getter reads the merchant context from GameClient.instance.playerContext rather
            /// than from this instance, and stores the result. If that context or its merchant
            /// context is null, it returns the last stored value, which the setter can supply.
            /// Example: LeaveTime 10:00 and server time 10:05 gives true.
            /// </summary>
            public bool IsLeave
            {
                get
                {
                    if (GameClient.instance.playerContext != null && GameClient.instance.playerContext.MysteryBussinessmanCtx != null)
                    {
                        isLeave = GameClient.instance.playerContext.MysteryBussinessmanCtx.LeaveTime < GameClient.instance.playerContext.CurrentServerTime;
                    }
                    return isLeave;
                }
                set
                {
                    isLeave = value;
                }
            }

            public List<ProDropItemInfo> ShowItemList
            {
                get
                {
                    // The list is built once and cached. Assigning null through the setter makes
                    // the next read rebuild it from config.
                    if (mShowItemList == null)
                    {
                        mShowItemList = new List<ProDropItemInfo>();                      
                        confMysteryBussinessman = LogicDataHelper.ConfigDataLoader.GetMysteryMysteryBussinessmanMap();
                        List<ConfMysteryBussinessman> tempMysteryList = new List<ConfMysteryBussinessman>();
                        foreach (var item in confMysteryBussinessman)
                        {
                            // Only entries with a PreviewSortId of zero or more are shown. A
                            // negative id keeps an item out of the preview.
                            if (item.Value.PreviewSortId >= 0)
                            {
                                tempMysteryList.Add(item.Value);
                            }
                        }                    
                        // The entries are sorted before mapping, so the order of the output
                        // follows the comparer and not the order of the config map.
                        tempMysteryList.Sort(sortMysteryBussinessmanItemInfo);
                        foreach (var item in tempMysteryList)
                        {
                            // Each config entry becomes a drop-item record with its type cast to
                            // int, its id and its count.
                            ProDropItemInfo info = new ProDropItemInfo();
                            info.Type = (int)item.ItemType;
                            info.Id = item.ItemId;
                            info.Num = item.ItemNum;
                            mShowItemList.Add(info);
                        }                       
                    }
                    return mShowItemList;
                }
                set { mShowItemList = value; }
            }

            /// <summary>
            /// Both constants are read from config when the context object is created, so later
            /// config changes do not update an existing instance.
            /// </summary>
            public int ForeverBuyPrice = LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_MysteryBusinessmanForeverSummonCost).Value;      //终身买断的价格
            public int ForeverBuyVIPLevel = LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_MysteryBusinessmanForeverVIPLevel).Value;   //终身买断的VIP限制

            public List<int> ShowCardIDList
            {
                get
                {
                    // The list is filled once from four config constants, in order 01 to 04. The
                    // getter has no setter, so the cached list is never replaced.
                    if (showCardIDList == null)
                    {
                        showCardIDList = new List<int>();
                        showCardIDList.Add(LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_MysteryBussinessmanShowCardID01).Value);
                        showCardIDList.Add(LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_MysteryBussinessmanShowCardID02).Value);
                        showCardIDList.Add(LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_MysteryBussinessmanShowCardID03).Value);
                        showCardIDList.Add(LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_MysteryBussinessmanShowCardID04).Value);
                    }
                    return showCardIDList;
                }
            }
        }
        /// <summary>
        /// Holds one courier task slot. CompleteTime is an unsigned value and CompleteStar an int,
        /// both stored as given with no conversion here.
        /// </summary>
        public class SFExpressTaskSlotInfo
        {
            public int InfoIndex;
            public int State;
            public int TaskId;
            public List<UInt64> CardInsIdList;
            public UInt64 CompleteTime;
            public int CompleteStar;
            public List<ProDropItemInfo> ItemGet;
        }
        /// <summary>
        /// Both lists start empty rather than null, so callers can enumerate them before any server
        /// data arrives.
        /// </summary>
        public class SFExpressContext
        {
            public int GoldRefreshNum;
            public int FreeReffreshNumLeft;
            public List<int> TaskList = new List<int>();
            public List<ProSFExpressTaskSlotInfo> SFExpressTaskSlotInfoList = new List<ProSFExpressTaskSlotInfo>();
        }
        public class VIPProfitGiftInfo
        {
            /// <summary>
            /// The constructor only copies its arguments into the auto-properties and does no
            /// validation.
            /// </summary>
            public VIPProfitGiftInfo(int indexDay, ProDropItemInfo giftContent, bool isReceivable, bool isFirstStage)
            {
                IndexDay = indexDay;
                GiftContent = giftContent;
                IsReceivable = isReceivable;
                IsFirstStageGift = isFirstStage;
            }
            /// <summary>
            /// Fetches a format string from the string table and fills its first placeholder with
            /// the day number. Days above 7 are shifted down by 7, so day 9 shows as 2 and day 7
            /// shows as 7.
            /// </summary>
            public string GetGiftIndexDayInfo()
            {
                return (string.Format(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_VIPProfitIndexDayInfo", string.Empty).Value,
                    (IndexDay > 7) ? IndexDay - 7 : IndexDay));
            }


            public int IndexDay { get; set; }
            public ProDropItemInfo GiftContent { get; set; }
            public bool IsReceivable { get; set; }
            public bool IsFirstStageGift { get; set; }
        }
    }
    /// <summary>
    /// Serves as a sort key for card instances. Item2 and Item3 hold the values passed as subStar
    /// and enhanceLevel.
    /// </summary>
    class MyTuple : IComparable
    {
        public MyTuple(ulong insId, int subStar, uint enhanceLevel, int configId)
        {
            Item1 = insId;
            Item2 = subStar;
            Item3 = enhanceLevel;
            Item4 = configId;
        }
        public UInt64 Item1 { get; set; }
        public Int32 Item2 { get; set; }
        public UInt32 Item3 { get; set; }
        public Int32 Item4 { get; set; }

        /// <summary>
        /// Orders in descending order by Item2, then Item3, then Item1, because each comparison
        /// takes other minus this. Example: Item2 of 5 against another's 3 returns -2, so the 5
        /// sorts first. An object of a different type compares as -1.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj.GetType() != this.GetType())
            {
                return -1;
            }
            MyTuple other = (MyTuple)obj;
            if (other.Item2 != Item2)
            {
                return other.Item2 - Item2;
            }
            else if (other.Item3 != Item3)
            {
                return (int)(other.Item3 - Item3);
            }
            else
            {
                // This is the last tiebreak. Comparing other's Item1 to this one keeps the
                // descending direction for equal Item2 and Item3.
                return other.Item1.CompareTo(this.Item1);
            }
        }
    }
    /// <summary>
    /// Describes where a fragment drops and reads its display text and progress from config and
    /// from the player context.
    /// </summary>
    public class FragmentDropInfo
    {
        public Config.ItemType ItemType { get; set; }
        public int ItemId { get; set; }
        public Int32 PveInstanceId { get; set; }
        public Int32 difficultyId { get; set; }    //难度1-难度3
        public Int32 PveLevelId { get; set; }
        public string GetPveInstanceName()
        {
            Config.ConfPveInstanceInfo info = LogicDataHelper.ConfigDataLoader.GetPveInstanceInfo(PveInstanceId);
            return info.Name;
        }

        /// <summary>
        /// Maps difficultyId 0, 1 and 2 to the Easy, Hard and Hell string-table entries. Any other
        /// value returns null.
        /// </summary>
        public string GetPveInstanceDifficultyInfo()
        {
            string retString = null;
            if (difficultyId == 0)
            {
                retString = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("PveLevelDifficulty_Easy", string.Empty).Value;
            }
            else if (difficultyId == 1)
            {
                retString = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("PveLevelDifficulty_Hard", string.Empty).Value;
            }
            else if (difficultyId == 2)
            {
                retString = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("PveLevelDifficulty_Hell", string.Empty).Value;
            }
            return retString;
        }

        public string GetPveLevelName()
        {
            Config.ConfPveLevelInfo info = LogicDataHelper.ConfigDataLoader.GetPveLevelInfo(PveLevelId);
            return info.Name;
        }

        /// <summary>
        /// Uses difficultyId directly as the index into DifficultList, so it must be a valid index
        /// for that instance. The lock flag comes from the level found by PveLevelId.
        /// </summary>
        public bool GetPveLevelLockState()
        {
            ClientPveInstanceInfo instanceInfo = GameClient.instance.playerContext.GetInstanceInfoById(PveInstanceId);
            ClientPveInstanceDifficultInfo difficultInfo = instanceInfo.DifficultList[difficultyId];
            ClientPveLevelInfo levelInfo = difficultInfo.GetLevelById(PveLevelId);
            return levelInfo.IsLock;
        }
        /// <summary>
        /// Returns the current star count for the whole difficulty, not for the single level.
        /// </summary>
        public int GetCurrentStarNum()
        {
            ClientPveInstanceInfo instanceInfo = GameClient.instance.playerContext.GetInstanceInfoById(PveInstanceId);
            ClientPveInstanceDifficultInfo difficultInfo = instanceInfo.DifficultList[difficultyId];

            return difficultInfo.StarNumCurr;
        }

        /// <summary>
        /// Shows remaining over maximum challenges. Example: a max of 5 with 2 completed today
        /// gives "3/5".
        /// </summary>
        public string GetChallengeCountInfo()
        {
            ClientPveInstanceInfo instanceInfo = GameClient.instance.playerContext.GetInstanceInfoById(PveInstanceId);
            ClientPveInstanceDifficultInfo difficultInfo = instanceInfo.DifficultList[difficultyId];
            ClientPveLevelInfo levelInfo = difficultInfo.GetLevelById(PveLevelId);
            return string.Format("{0}/{1}", (levelInfo.MaxChallengeCount - levelInfo.CompletedCountToday), levelInfo.MaxChallengeCount);
        }
        /// <summary>
        /// Picks the locked picture when the level is locked and the normal picture otherwise. The
        /// result is null if the chosen field is empty.
        /// </summary>
        public string GetPveInstancePicturePath()
        {
            Config.ConfPveInstanceInfo info = LogicDataHelper.ConfigDataLoader.GetPveInstanceInfo(PveInstanceId);
            string picPath = null;
            if (GetPveLevelLockState())
            {
                if (!string.IsNullOrEmpty(info.LockPicture))
                {
                    picPath = info.LockPicture;
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(info.Picture))
                {
                    picPath = info.Picture;
                }

            }
            return picPath;
        }
    }

    /// <summary>
    /// Holds one chat log entry. Which payload field is used depends on ChatMessageType.
    /// </summary>
    public class ChatLogItem
    {
        public int Seq;
        public string FormUserID;
        public string FormUserName;
        public string FormUserLevel;
        public string FormUserGuildID;
        public string FormUserGuildName;
        public Config.GuildTitle FormGuildTitle;

        public enum ChatLogType
        {
            System      = 0,
            Word        = 1,
            Private     = 2,
            Guild       = 3,
        }

        private ChatLogType mChatMessageType;
        public ChatLogType ChatMessageType
        {
            get { return mChatMessageType;}
            set { mChatMessageType = value; }
        }
        public Quaterex.ProjectM.Protocol.UserChatInfoNtf UserMessage;
        public Quaterex.ProjectM.Protocol.PlayerAnnouncementNtf Notification;
        public Quaterex.ProjectM.Protocol.ProPVPFightInfo PVPFightInfo;

        /// <summary>
        /// Returns the localized channel label, using each key as its own default. Private and any
        /// other type return an empty string.
        /// </summary>
        public string GetChanleName()
        {
            if (this.ChatMessageType == ChatLogType.System)
            {
                return (LogicDataHelper.ConfigDataLoader.GetStringTableInfo("ChatFontSystem", "ChatFontSystem").Value);
            }
            else if (this.ChatMessageType == ChatLogType.Word)
            {
                return LogicDataHelper.ConfigDataLoader.GetStringTableInfo("ChatFontWorld", "ChatFontWorld").Value;
            }
            else if (this.ChatMessageType == ChatLogType.Guild)
            {
                return LogicDataHelper.ConfigDataLoader.GetStringTableInfo("ChatFontGuild", "ChatFontGuild").Value;
            }
            else
            {
                return string.Empty;
            }
        }
        /// <summary>
        /// Word and Guild entries read UserMessage and System entries read Notification. The
        /// matching field must be set, or the property access fails. Private and any other type
        /// give an empty string.
        /// </summary>
        public string GetContent()
        {
            string content = string.Empty;
            switch (this.ChatMessageType)
            {
                case ChatLogType.Word:
                case ChatLogType.Guild:
                    {
                        content = this.UserMessage.Content;
                        if (string.IsNullOrEmpty(content) && this.PVPFightInfo != null)
                        {
                            content = string.Format("{0}   {1}", string.Empty, string.Empty);
                        }
                        break;
                    }
                case ChatLogType.System:
                    {
                        content = this.Notification.Content;
                        break;
                    }
                default:
                    break;
            }

            return content;
        }

    }

    public class MallInfo
    {
        public int GachaCountLeft;    
        public DateTime GachaCountAddNextTime; //下一次次数恢复时间
        public int RareGachaCountLeft;
        public DateTime RareGachaCountAddNextTime; //下一次次数恢复时间
        public int SuperRareGachaCountLeft;
        public DateTime SuperRareGachaCountAddNextTime;//下一次次数恢复时间
        public int SuperRareGachaOutBurstCount;//距离暴击未命中的次数
        /// <summary>
        /// Copies the server acknowledgement and builds each next-recovery DateTime from its value
        /// as a tick count, via the DateTime(long) constructor.
        /// </summary>
        public MallInfo(MallInfoAck info)
        {
            this.GachaCountLeft = info.GachaCountLeft;
            this.GachaCountAddNextTime = new DateTime(info.GachaCountAddNextTime);
            this.RareGachaCountLeft = info.RareGachaCountLeft;
            this.RareGachaCountAddNextTime = new DateTime(info.RareGachaCountAddNextTime);
            this.SuperRareGachaCountLeft = info.SuperRareGachaCountLeft;
            this.SuperRareGachaCountAddNextTime = new DateTime(info.SuperRareGachaCountAddNextTime);
            this.SuperRareGachaOutBurstCount = info.SuperRareGachaOutBurstCount;
        }
    }
}
