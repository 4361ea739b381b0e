/*
 * Keeps the player's shop, daily sign-in, timed-reward and VIP-profit state on the client. Request
 * methods build a protocol message, send it through the server connection and log an error if
 * sending fails. Handler methods copy the server's acknowledgement into cached state and then
 * raise the matching event, so subscribers see the updated values. Each shop type has its own item
 * list: a list ack rebuilds it, and an exchange ack then updates single items in it. The
 * VIP-profit helpers index a gift list that stays null until the first profit-info ack arrives.
 * Nested classes hold activity, treasure-hunt, guild and level-profit data, and a comparer orders
 * PVE instances by sort id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LibClient;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.ClientLogicData;

namespace Quaterex.ProjectM.Core
{
    public partial class PlayerContext : IClientEventHandler
    {
        #region Shop

        /// <summary>
        /// Picks one shop's list by the shop type in the message, clears that list and rebuilds it
        /// from the ack, then stamps the list's update time. An unknown shop type changes no state,
        /// but the event is still raised.
        /// </summary>
        protected void OnShopListAck(ShopListAck msg)
        {
            if (msg.ShopType == (int)ShopInfo.ShopType.ShopType_PvpCredit)
            {
                // The list is cleared before it is refilled, so items left from an earlier ack
                // never stay mixed in with the new ones.
                PvpCreditShopItemList.Clear();
                if (msg.NeedCurrency != null)
                {
                    // The currency this shop spends arrives with the list, so the wallet value is
                    // synced here as well.
                    SetCurrencyValue(msg.NeedCurrency.Type, msg.NeedCurrency.Value);
                }
                // The PvP credit list is built from the whole arena-shop config and not from the
                // ack alone. Every configured entry appears once, in the map's enumeration order,
                // whether or not the server sent it.
                Dictionary<int, ConfArenaShop> arenaShopMap = LogicDataHelper.ConfigDataLoader.GetArenaShopMap();
                foreach (var pair in arenaShopMap)
                {
                    bool getItem = false;
                    // Linear search for the server's data on this config entry. For example, with
                    // 20 configured entries and 20 sent items, this is up to 400 comparisons.
                    foreach (var item in msg.Item)
                    {
                        if (pair.Key == item.ShopItemId)
                        {
                            ClientShopItemInfo info = new ClientShopItemInfo(pair.Value, item);
                            PvpCreditShopItemList.Add(info);
                            getItem = true;
                            break;
                        }
                    }
                    if (!getItem)
                    {
                        // No server item matched, so the entry is built from config alone using
                        // the one-argument constructor.
                        ClientShopItemInfo info = new ClientShopItemInfo(pair.Value);
                        PvpCreditShopItemList.Add(info);
                    }
                }
                // Local clock time is stored here, and the NeedSend checks below compare it with
                // the local clock.
                LastPvpCreditShopListUpdateTime = DateTime.Now;
            }
            else if (msg.ShopType == (int)ShopInfo.ShopType.ShopType_Mystery)
            {
                CardSoulShopItemList.Clear();
                if (msg.NeedCurrency != null)
                {
                    SetCurrencyValue(msg.NeedCurrency.Type, msg.NeedCurrency.Value);
                }
                // The mystery shop lists only the items the server sent, each paired with its
                // config looked up by shop item id.
                foreach (var item in msg.Item)
                {
                    ConfMysteryShop mysteryShopItemCfg = LogicDataHelper.ConfigDataLoader.GetMysteryShopItem(item.ShopItemId);
                    ClientShopItemInfo info = new ClientShopItemInfo(mysteryShopItemCfg, item);
                    CardSoulShopItemList.Add(info);
                }
                CardSoulShopFreeRefreshCount = msg.FreeRefreshNum;
                CardSoulShopGoldRefreshCount = msg.GoldRefreshNum;
                // The DateTime(long) constructor treats the value as a tick count, so the server
                // must send ticks for this to be read correctly.
                CardSoulShopNextFreeRefreshTime = new DateTime(msg.NextFreeRefreshTime);

                LastCardSoulShopListUpdateTime = DateTime.Now;
            }
            else if (msg.ShopType == (int)ShopInfo.ShopType.ShopType_Guild)
            {
                GuildShopItemList.Clear();
                if (msg.NeedCurrency != null)
                {
                    SetCurrencyValue(msg.NeedCurrency.Type, msg.NeedCurrency.Value);
                }
                foreach (var item in msg.Item)
                {
                    ConfGuildShop guildShopItemCfg = LogicDataHelper.ConfigDataLoader.GetGuildShopItem(item.ShopItemId);
                    ClientShopItemInfo info = new ClientShopItemInfo(guildShopItemCfg, item);
                    GuildShopItemList.Add(info);
                }
                GuildShopNextFreeRefreshTime = new DateTime(msg.NextFreeRefreshTime);
                GuildShopRefreshCount = msg.ContributeRefreshNum;

                LastGuildShopListUpdateTime = DateTime.Now;
            }
            else if (msg.ShopType == (int)ShopInfo.ShopType.ShopType_MysteryBussinessman)
            {
                // The leave time is updated even when the item list turns out to be empty.
                MysteryBussinessmanCtx.LeaveTime = new DateTime( msg.MysteryBussinessmanLeaveTime );
                MysteryBussinessmanShopItemList.Clear();
                if (msg.NeedCurrency != null)
                {
                    SetCurrencyValue(msg.NeedCurrency.Type, msg.NeedCurrency.Value);
                }
                foreach (var item in msg.Item)
                {
                    ConfMysteryBussinessman mysteryShopItemCfg = LogicDataHelper.ConfigDataLoader.GetMysteryMysteryBussinessmanItem(item.ShopItemId);
                    ClientShopItemInfo info = new ClientShopItemInfo(mysteryShopItemCfg, item);
                    MysteryBussinessmanShopItemList.Add(info);

                }
               
                // The refresh counters and the update time are overwritten only when at least one
                // item arrived. An empty list leaves the previous counters in place.
                if (MysteryBussinessmanShopItemList.Count > 0)
                {
                    MysteryBussinessmanFreeRefreshCount = msg.FreeRefreshNum;
                    MysteryBussinessmanShopGoldRefreshCount = msg.GoldRefreshNum;
                    MysteryBussinessmanShopNextFreeRefreshTime = new DateTime(msg.NextFreeRefreshTime);

                    // This shop's update time comes from CurrentServerTime, while the other shops
                    // use DateTime.Now.
                    LastMysteryBussinessmanShopListUpdateTime = CurrentServerTime;
                }
                
            }

            // Raised after the cached lists are updated, so handlers can read the new contents.
            if (EventOnShopListAck != null)
            {
                EventOnShopListAck(msg);
            }
        }

        /// <summary>
        /// On a successful exchange, finds the bought item in the matching shop list and copies the
        /// server's exchange counts and sold-out flag onto it. The event is raised whether or not
        /// the exchange succeeded.
        /// </summary>
        protected void OnShopExchangeAck(ShopExchangeAck msg)
        {
            if (msg.Result == 0)
            {
                if (msg.ShopType == (int)ShopInfo.ShopType.ShopType_PvpCredit)
                {
                    // PvP credit items are matched by id alone, since that list holds one entry
                    // per configured id.
                    foreach (var item in PvpCreditShopItemList)
                    {
                        if (item.ShopItemId == msg.ShopItemId)
                        {
                            item.TodayExchangeCount = msg.TodayExchangeNum;
                            item.TotalExchangeCount = msg.TotalExchangeNum;
                            item.IsSellout = msg.IsSellout;
                            break;
                        }
                    }
                    LastPvpCreditShopListUpdateTime = DateTime.Now;
                }
                else if (msg.ShopType == (int)ShopInfo.ShopType.ShopType_Mystery)
                {
                    foreach (var item in CardSoulShopItemList)
                    {
                        // The other three shops match on both id and slot index, so only the exact
                        // slot bought is updated.
                        if (item.ShopItemId == msg.ShopItemId && item.Index == msg.ShopItemIndex)
                        {
                            item.TodayExchangeCount = msg.TodayExchangeNum;
                            item.TotalExchangeCount = msg.TotalExchangeNum;
                            item.IsSellout = msg.IsSellout;
                            break;
                        }
                    }
                    LastCardSoulShopListUpdateTime = DateTime.Now;
                }
                else if (msg.ShopType == (int)ShopInfo.ShopType.ShopType_Guild)
                {
                    foreach (var item in GuildShopItemList)
                    {
                        if (item.ShopItemId == msg.ShopItemId && item.Index == msg.ShopItemIndex)
                        {
                            item.TodayExchangeCount = msg.TodayExchangeNum;
                            item.TotalExchangeCount = msg.TotalExchangeNum;
                            item.IsSellout = msg.IsSellout;
                            break;
                        }
                    }
                    LastGuildShopListUpdateTime = DateTime.Now;
                }
                else if (msg.ShopType == (int)ShopInfo.ShopType.ShopType_MysteryBussinessman)
                {
                    foreach (var item in MysteryBussinessmanShopItemList)
                    {
                        if (item.ShopItemId == msg.ShopItemId && item.Index == msg.ShopItemIndex)
                        {
                            item.TodayExchangeCount = msg.TodayExchangeNum;
                            item.TotalExchangeCount = msg.TotalExchangeNum;
                            item.IsSellout = msg.IsSellout;
                            break;
                        }
                    }
                    // As in the list handler, this shop's time stamp uses server time and not the
                    // local clock.
                    LastMysteryBussinessmanShopListUpdateTime = CurrentServerTime;
                }
            }
            if (EventOnShopExchangeAck != null)
            {
                EventOnShopExchangeAck(msg);
            }
        }

        public void OnPvpCreditShopListReq()
        {
            ShopListReq req = new ShopListReq();
            req.ShopType = (int)ShopInfo.ShopType.ShopType_PvpCredit;
            // A failed send is only logged. Nothing is retried and no error reaches the caller.
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage OnPvpShopListReq fail");
            }
        }

        public void OnMysteryBussinessShopListReq()
        {
            ShopListReq req = new ShopListReq();
            req.ShopType = (int)ShopInfo.ShopType.ShopType_MysteryBussinessman;
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage OnMysteryBussinessShopListReq fail");
            }
        }

        public void OnMysteryBussinessmanRefreshReq()
        {
            MysteryBussinessmanRefreshReq req = new MysteryBussinessmanRefreshReq();
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage OnMysteryBussinessmanRefreshReq fail");
            }
        }

        /// <summary>
        /// The caller supplies the shop type, item id, slot index and count. The result arrives
        /// later through OnShopExchangeAck.
        /// </summary>
        public void OnShopExchangeReq(int shopType, int shopItemId, int index, int exchangeCount)
        {
            ShopExchangeReq req = new ShopExchangeReq();
            req.ExchangeCount = exchangeCount; 
            req.ShopType = shopType;
            req.ShopItemId = shopItemId;
            req.ShopItemIndex = index;
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage ShopExchangeReq fail");
            }
        }

        public void OnCardSoulShopListReq()
        {
            ShopListReq req = new ShopListReq();
            req.ShopType = (int)ShopInfo.ShopType.ShopType_Mystery;
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage OnCardSoulShopListReq fail");
            }
        }

        public void OnGuildShopListReq()
        {
            ShopListReq req = new ShopListReq();
            req.ShopType = (int)ShopInfo.ShopType.ShopType_Guild;
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage OnGuildShopListReq fail");
            }
        }

        /// <summary>
        /// The two flags choose how the refresh is paid for, either with a refresh token or with
        /// gold. How they are checked is up to the server.
        /// </summary>
        public void OnCardSoulShopListRefreshReq(bool useToken, bool useGold)
        {
            ShopMysteryRefreshReq req = new ShopMysteryRefreshReq();
            req.IsItemRefresh = useToken;
            req.IsGoldRefresh = useGold;

            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage OnCardSoulShopListRefresh fail");
            }
        }

        public void OnGuildShopRefreshReq()
        {
            GuildShopRefreshReq req = new GuildShopRefreshReq();
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage OnGuildShopRefreshReq fail");
            }
        }


        /// <summary>
        /// True when the stored time differs from now in year or in day of month, for example last
        /// update on the 3rd and today the 4th. A DateTime left at its default (year 1) therefore
        /// always asks for a fetch.
        /// </summary>
        public bool NeedSendPvpCreditShopListReq()
        {
            return LastPvpCreditShopListUpdateTime.Year != DateTime.Now.Year ||
                !(LastPvpCreditShopListUpdateTime.Day == DateTime.Now.Day);
        }

        public bool NeedSendCardSoulShopListReq()
        {
            return LastCardSoulShopListUpdateTime.Year != DateTime.Now.Year ||
                !(LastCardSoulShopListUpdateTime.Day == DateTime.Now.Day);
        }

        public bool NeedSendGuildShopListReq()
        {
            return LastGuildShopListUpdateTime.Year != DateTime.Now.Year ||
                !(LastGuildShopListUpdateTime.Day == DateTime.Now.Day);
        }

        /// <summary>
        /// The mystery-businessman list is always refetched.
        /// </summary>
        public bool NeedSendMysteryBussinessmanShopListReq()
        {
            return true;
        }


        public int GetCardSoulShopRefreshTokenCount()
        {
            // The token's item id is a configurable constant, and the item count is cast to int.
            return (int)GetItemCountById(LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_MysteryShopRefreshItemId).Value);
        }

        /// <summary>
        /// Gold is needed only when no free refresh is left and no refresh token is held. For
        /// example, 0 free refreshes and 2 tokens returns false.
        /// </summary>
        public bool CheckCardSoulShopRefreshNeedGold()
        {
            if (CardSoulShopFreeRefreshCount != 0 || GetCardSoulShopRefreshTokenCount() != 0)
                return false;
            return true;
        }

        /// <summary>
        /// Compares gold refreshes already used with the VIP level's cap. For example, 3 used with
        /// a cap of 3 returns false.
        /// </summary>
        public bool CheckCardSoulShopGoldRefresh()
        {
            return CardSoulShopGoldRefreshCount < CardSoulShopGoldRefreshCountMax;
        }

        /// <summary>
        /// The list of that shop type is searched, and the first item with that id is returned.
        /// Any other shop type, or an id that is not found, returns null.
        /// </summary>
        public ClientShopItemInfo GetShopItemById(int shopType, int shopItemId)
        {
            if (shopType == (int)ShopInfo.ShopType.ShopType_PvpCredit)
            {
                foreach (var item in PvpCreditShopItemList)
                {
                    if (item.ShopItemId == shopItemId)
                        return item;
                }
            }
            else if (shopType == (int)ShopInfo.ShopType.ShopType_Mystery)
            {
                foreach (var item in CardSoulShopItemList)
                {
                    if (item.ShopItemId == shopItemId)
                        return item;
                }
            }
            else if (shopType == (int)ShopInfo.ShopType.ShopType_Guild)
            {
                return GuildShopItemList.Find(item => item.ShopItemId == shopItemId);
            }
            else if (shopType == (int)ShopInfo.ShopType.ShopType_MysteryBussinessman)
            {
                return MysteryBussinessmanShopItemList.Find(item => item.ShopItemId == shopItemId);
            }
            return null;
        }

        public int CardSoulShopFreeRefreshCountMax
        {
            // Every cap below is read from the current VIP level's privilege row, so a change in
            // VIP level changes these values at once.
            get { return LogicDataHelper.ConfigDataLoader.GetVIPPrivilege(VIPLevel).MysteryShopFreeRefreshMaxNum; }
        }

        public int CardSoulShopGoldRefreshCountMax
        {
            get { return LogicDataHelper.ConfigDataLoader.GetVIPPrivilege(VIPLevel).MysteryShopGoldRefreshMaxNum; }
        }

        public int CardSoulShopGoldRefreshCost
        {
            get { return LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_MysteryShopGoldRefreshCost).Value; }
        }

        public int CardSoulShopFreeRefreshCD
        {
            get { return LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_CardSoulShopFreeRefreshCD).Value; }
        }

        public int GuildShopRefreshCountMax
        {
            get { return LogicDataHelper.ConfigDataLoader.GetVIPPrivilege(VIPLevel).GuildShopRefreshMaxNum; }
        }

        public int GuildShopRefreshCost
        {
            // The next refresh cost is the VIP cost array's entry at the number of refreshes
            // already done. For example, 2 prior refreshes selects the third entry.
            get { return LogicDataHelper.ConfigDataLoader.GetVIPPrivilege(VIPLevel).GuildShopRefreshCost[GuildShopRefreshCount]; }
        }

        public int MysteryBussinessmanShopRefreshCountMax
        {
            get { return LogicDataHelper.ConfigDataLoader.GetVIPPrivilege(VIPLevel).MysteryBussinessmanRefreshCount; }
        }

        public int MysteryBussinessmanShopRefreshCost
        {
            // Same scheme as the guild cost, indexed by the businessman shop's gold-refresh count.
            get { return LogicDataHelper.ConfigDataLoader.GetVIPPrivilege(VIPLevel).MysteryBussinessmanRefreshCost[MysteryBussinessmanShopGoldRefreshCount]; }
        }
        #endregion

        #region Signin

        private void OnSignInfoAck(PlayerSignInfoAck ack)
        {
            // The list reference from the ack is stored as it is, replacing the previous one.
            SigInInfoList = ack.SignInfo;
            HasSignInToday = ack.HasSignInToday;
            if (EventOnSignInInfoAck != null)
            {
                EventOnSignInInfoAck(ack);
            }
        }


        private void OnPlayerSignInRewardAck(PlayerSignInRewardAck ack)
        {
            // A reward ack refreshes the sign-in list but leaves HasSignInToday unchanged.
            SigInInfoList = ack.SignInfo;
            if (EventOnPlayerSignInRewardAck != null)
            {
                EventOnPlayerSignInRewardAck(ack);
            }
        }

        public void OnSignInReq()
        {
            PlayerSignInfoReq req = new PlayerSignInfoReq();
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage OnSignInReq fail");
            }
        }

        public void OnSignInRewardReq()
        {
            PlayerSignInRewardReq req = new PlayerSignInRewardReq();
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage OnSignInRewardReq fail");
            }
        }
        #endregion

        #region TimeReward
        public int TimeRewardCount { get; set; }

        /// <summary>
        /// Stores the count and then passes the stored value to the event.
        /// </summary>
        private void OnTimeRewardNumberAck(TimeRewardNumberNtf ntf)
        {
            TimeRewardCount = ntf.RewardNum;
            if (EventOnTimeRewardNumberNtf != null)
            {
                EventOnTimeRewardNumberNtf(TimeRewardCount);
            }
        }

        public void OnTimeRewardReq()
        {
            TimeRewardReq req = new TimeRewardReq();
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage OnMallInfoReq fail");
            }
        }

        public void OnTimeRewardAck(TimeRewardAck ack)
        {
            if (EventOnTimeRewardAck != null)
            {
                EventOnTimeRewardAck(ack);
            }
        }

        /// <summary>
        /// Returns whether this index is in TimeRewardIndexList.
        /// </summary>
        public bool CheckTimeReward(int idx)
        {
            return TimeRewardIndexList.Contains(idx);
        }
        #endregion

        #region VIPProfit

        /// <summary>
        /// Null until OnVIPProfitProfitInfoAck runs. Every method below that indexes it needs that
        /// ack first.
        /// </summary>
        public List<VIPProfitProfitInfoAck.GiftInfo> VIPProfitGiftList
        {
            get;
            private set;
        } = null;

        public bool HasTakeTodayVIPProfitReward
        {
            get;
            private set;
        } = false;

        public bool FirstStageVIP
        {
            get;
            private set;
        } = false;

        public bool SecondStageVIP
        {
            get;
            private set;
        } = false;

        /// <summary>
        /// Number of days in the first profit stage, read from a configurable constant. Gift list
        /// indexes below this value belong to the first stage.
        /// </summary>
        public int VIPFirstStageProfitKeepDays
        {
            get { return LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_VIPProfitFirstStageKeepDays).Value; }
        }

        private void OnVIPProfitProfitInfoAck(VIPProfitProfitInfoAck ack)
        {
            // The gifts are copied into a new list, so later changes to the ack's list do not
            // affect the cache.
            VIPProfitGiftList = new List<VIPProfitProfitInfoAck.GiftInfo>();
            VIPProfitGiftList.AddRange(ack.GiftList);

            HasTakeTodayVIPProfitReward = ack.HasTakeRewardToday;
            FirstStageVIP = ack.FirstStageVIP;
            SecondStageVIP = ack.SecondStageVIP;

            if (EventOnVIPProfitProfitInfoAck != null)
            {
                EventOnVIPProfitProfitInfoAck(ack);
            }
        }

        private void OnVIPProfitGiftGetAck(VIPProfitGiftGetAck ack)
        {
            if (ack.Result == (int)ResultCode.RESULT_OK)
            {
                HasTakeTodayVIPProfitReward = true;
                // GiftTakenDay is treated as one-based: day 1 marks list index 0.
                VIPProfitGiftList[ack.GiftTakenDay - 1].IsTaken = true;
            }

            if (EventOnVIPProfitGiftGetAck != null)
            {
                EventOnVIPProfitGiftGetAck(ack);
            }
        }

        private void OnVIPProfitQualificateBuyAck(VIPProfitQualificateBuyAck ack)
        {
            // Stage flags change only on success. A failed purchase still raises the event so the
            // UI can react.
            if (ack.Result == (int)ResultCode.RESULT_OK)
            {
                HasTakeTodayVIPProfitReward = ack.HasTakeRewardToday;
                FirstStageVIP = ack.FirstStageVIP;
                SecondStageVIP = ack.SecondStageVIP;
            }

            if (EventOnVIPProfitQualificateBuyAck != null)
            {
                EventOnVIPProfitQualificateBuyAck(ack);
            }
        }

        public void OnVIPProfitProfitInfoReq()
        {
            VIPProfitProfitInfoReq req = new VIPProfitProfitInfoReq();
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage OnVIPProfitProfitInfoReq fail");
            }
        }

        public void OnVIPProfitGiftGetReq()
        {
            VIPProfitGiftGetReq req = new VIPProfitGiftGetReq();
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage VIPProfitGiftGetReq fail");
            }
        }

        //购买特权
        public void OnVIPProfitQualificateBuyReq(bool isFirstStage)
        {
            // The flag tells the server which stage is being bought.
            VIPProfitQualificateBuyReq req = new VIPProfitQualificateBuyReq();
            req.FirstStage = isFirstStage;
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage VIPProfitQualificateBuyReq fail");
            }
        }

        public bool IsEnoughToBuyFirstStageGift()
        {
            // The first stage can be bought only while it is not owned.
            return !FirstStageVIP;
        }

        public bool IsEnoughToBuySecondStageGift()
        {
            // The second stage can be bought when it is not owned, the last first-stage gift is
            // taken and the first second-stage gift is not. For example, with 7 keep days, index 6
            // must be taken and index 7 untaken.
            return !SecondStageVIP && VIPProfitGiftList[VIPFirstStageProfitKeepDays - 1].IsTaken &&
                !VIPProfitGiftList[VIPFirstStageProfitKeepDays].IsTaken;
        }



        //剩余可领取的每日超值奖励
        public List<VIPProfitGiftInfo> GetResidualVIPProfitGiftList()
        {
            List<VIPProfitGiftInfo> result = new List<VIPProfitGiftInfo>();

            // Once the last first-stage gift is taken, only the second stage is scanned. For
            // example, with 7 keep days and 14 gifts, the range is 7 to 13 when index 6 is taken,
            // and 0 to 6 otherwise.
            int beginIndex = VIPProfitGiftList[VIPFirstStageProfitKeepDays - 1].IsTaken ? VIPFirstStageProfitKeepDays : 0;
            int endIndex = VIPProfitGiftList[VIPFirstStageProfitKeepDays - 1].IsTaken ? VIPProfitGiftList.Count : VIPFirstStageProfitKeepDays;
            VIPProfitGiftInfo firstOpenGift = null;
            for (int i = beginIndex; i < endIndex; ++i)
            {
                VIPProfitProfitInfoAck.GiftInfo gift = VIPProfitGiftList[i];
                if (!gift.IsTaken)
                {
                    // The item's day is the gift's IndexDay plus one. The last argument is true
                    // for gifts within the first keep-days entries.
                    VIPProfitGiftInfo item = new VIPProfitGiftInfo(gift.IndexDay + 1, gift.GiftContent, false, i < VIPFirstStageProfitKeepDays); 
                    result.Add(item);
                    if (firstOpenGift == null)
                    {
                        firstOpenGift = item;
                    }
                }
            }

            // Only the earliest untaken gift can be marked receivable, and only if today's reward
            // has not been taken. The stage that day falls in must also be owned.
            if (firstOpenGift != null && !HasTakeTodayVIPProfitReward)
            {
                // This compares the day number shifted by one, so with 7 keep days, days 1 to 7
                // are first stage and day 8 onward is second stage.
                if (firstOpenGift.IndexDay <= VIPFirstStageProfitKeepDays && FirstStageVIP)
                {
                    firstOpenGift.IsReceivable = true;
                }
                else if (firstOpenGift.IndexDay > VIPFirstStageProfitKeepDays && SecondStageVIP)
                {
                    firstOpenGift.IsReceivable = true;
                }
            }

            return result;
        }

        public VIPProfitGiftInfo GetFinalVIPProfitGift()
        {
            VIPProfitProfitInfoAck.GiftInfo giftInfo = VIPProfitGiftList[VIPProfitGiftList.Count - 1];
            // Unlike the residual list, this uses IndexDay as received, without adding one, and
            // marks the gift as not receivable.
            return new VIPProfitGiftInfo(giftInfo.IndexDay, giftInfo.GiftContent, false, false);
        }

        public bool IsOpenVIPProfit()
        {
            // The feature counts as open until the last gift in the list is taken.
            return !VIPProfitGiftList[VIPProfitGiftList.Count - 1].IsTaken;
        }
        #endregion

        #region Activity

        public class FightPowerGiftInfo
        {
            public FightPowerGiftInfo(ConfPlayerFightPowerGift config, int state, ConfStaticBox confStaticBox)
            {
                ConfPlayerFightPowerGift = config;
                ConfStaticBox = confStaticBox;
                State = state;
            }

            public ConfStaticBox ConfStaticBox { get; set; }
            public ConfPlayerFightPowerGift ConfPlayerFightPowerGift { get; set; }
            public int State { get; set; }
        }

        /// <summary>
        /// The lists start empty, so a new context never exposes null collections. The box-info and
        /// box-state lists are kept as separate lists.
        /// </summary>
        public class RechargeActivityContext
        {
            public int CurrentActivityId { get; set; }
            public DateTime ActivityStartTime { get; set; }
            public DateTime ActivityEndTime { get; set; }
            public int TotalRechargeNum { get; set; }
            public List<RechargeActiveInfoAck.GiftBoxInfo> ActiveGiftBoxInfoList = new List<RechargeActiveInfoAck.GiftBoxInfo>();
            public List<int> ActiveGiftBoxStateList = new List<int>();
        }

        public class ConsumeActivityContext
        {
            public int CurrentActivityId { get; set; }
            public DateTime ActivityStartTime { get; set; }
            public DateTime ActivityEndTime { get; set; }
            public int TotalConsumeNum { get; set; }
            public List<ConsumeActiveInfoAck.GiftInfo> ActivityGiftBoxInfoList = new List<ConsumeActiveInfoAck.GiftInfo>();
            public List<int> ActivityGiftBoxStateList = new List<int>();
        }

        public class DailyRechargeActivityContext
        {
            public int CurrentActivityId { get; set; }
            public DateTime ActivityStartTime { get; set; }
            public DateTime ActivityEndTime { get; set; }
            public int DailyRechargeNum { get; set; }
            public List<DailyRechargeActiveInfoAck.GiftInfo> ActivityRewardBoxInfoList = new List<DailyRechargeActiveInfoAck.GiftInfo>();
            public List<int> ActivityRewardBoxStateList = new List<int>();
        }
        public class ShortTermRechargeActivityContext
        {
            public int CurrentActivityId { get; set; }
            public DateTime ActivityStartTime { get; set; }
            public DateTime ActivityEndTime { get; set; }
            public int TotalRechargeNum { get; set; }
            public List<ShortTermRechargeActiveInfoAck.GiftBoxInfo> ActiveGiftBoxInfoList = new List<ShortTermRechargeActiveInfoAck.GiftBoxInfo>();
            public List<int> ActiveGiftBoxStateList = new List<int>();
        }

        //藏宝图
        public class TreasureHuntContext
        {
            public DateTime StartTime;
            public DateTime EndTime;

            public ItemType RewardItemType;
            public int RewardItemId;
            public int CurrentStep;//当前格子
            public int LastStep;//上次格子
            public int CurrentFood;
            public int FreeRefreshNumLeft;
            public int GoldRefreshNum;

            public string RewardItemIconPath;
            public string RewardItemName;
            public bool RewardItemIsFragment;
            public List<ConfTreasureHuntCheckerboardInfo> StepList = new List<ConfTreasureHuntCheckerboardInfo>();





            /// <summary>
            /// Resets only the time window and the step list. Reward, step, food and refresh fields
            /// keep their values.
            /// </summary>
            public void ClernContex()
            {
                StartTime = DateTime.MinValue;
                EndTime = DateTime.MinValue;
                StepList.Clear();
            }

            /// <summary>
            /// Steps are one-based: step 1 returns StepList[0]. Step 0, negative steps and steps
            /// beyond the list count return null.
            /// </summary>
            public ConfTreasureHuntCheckerboardInfo GetCheckerboardInfoByStep(int step)
            {
                if (step < 1 || step > StepList.Count)
                {
                    return null;
                }
                return StepList[step - 1];
            }

        }

        //游戏币补领
        public class GameMoneySupplementContext
        {
            public GameMoneySupplementAck context = null;
        }

        //公会
        public class GuildContext
        {
            public string guildId;

            public List<ProGuildBriefInfo> proGuildBriefInfoList = null;

            public bool needLoadRes = false;

            /// <summary>
            /// Starts at 1, while todayPrayBuyCount starts at 0.
            /// </summary>
            public int releasePrayBuyCount = 1;//祷告购买发布次数
            public int todayPrayBuyCount;//今日祷告购买次数
            private ProGuildDetailInfo mProGuildDetaiInfo = null;
            public ProGuildDetailInfo proGuildDetailInfo
            {
                get { return mProGuildDetaiInfo; }
                // When an existing detail is replaced by another non-null one, needLoadRes is set
                // if any old member is not contained in the new member list. Setting null, or
                // setting the first value, leaves the flag as it is.
                set
                {
                    if (mProGuildDetaiInfo != null && value != null)
                    {
                        // Once set, the flag is never cleared by this setter, so the scan is
                        // skipped until other code resets it.
                        if (!needLoadRes)
                        {
                            foreach (var item in this.mProGuildDetaiInfo.MemberList)
                            {
                                if (!value.MemberList.Contains(item))
                                {
                                    needLoadRes = true;
                                    break;
                                }
                            }
                        }
                    }
                    mProGuildDetaiInfo = value;
                }
            }

            private GuildTitle mGuildTitle;
            public bool isNeedUpdateGuildTitleInfo = true;
            public GuildTitle guildTitle
            {
                // Recomputed lazily. When the update flag is set, the title of the member whose
                // Name equals the player context's bjName is taken. If no member matches, the
                // previous title is kept. proGuildDetailInfo must be non-null at that point.
                get
                {
                    if (isNeedUpdateGuildTitleInfo)
                    {
                        // The flag is cleared before the scan, so a later read returns the cached
                        // title until the flag is set again.
                        isNeedUpdateGuildTitleInfo = false;
                        foreach (ProGuildMemberInfo item in proGuildDetailInfo.MemberList)
                        {
                            if (item.Name == GameClient.instance.playerContext.bjName)
                            {
                                this.mGuildTitle = (GuildTitle)item.TitleId;
                            }
                        }
                    }
                    return mGuildTitle;
                }
                set
                {
                    // Setting the title directly does not touch the update flag, so a pending
                    // recompute would overwrite this value on the next read.
                    this.mGuildTitle = value;
                }
            }
        }


        public class RemindActivityContext
        {
            public List<ActivityRemindInfoAck.RemindItem> RemindActivityInfoList;
        }

        //神秘商人
        public partial class MysteryBussinessmanContext
        {
            bool isLeave = false;
            public IEnumerable<KeyValuePair<int, ConfMysteryBussinessman>> confMysteryBussinessman;
            List<ProDropItemInfo> mShowItemList = null;
            List<int> showCardIDList = null;
        }

        


        #endregion
        #region

        /// <summary>
        /// Comparison for sorting PVE instances by ascending SortId. Equal ids compare as 0, so
        /// their relative order after sorting depends on the sort used.
        /// </summary>
        private static int CompareBySortId(ClientPveInstanceInfo item1, ClientPveInstanceInfo item2)
        {
            uint sortId1 = item1.ConfPveInstanceInfo.SortId;
            uint sortId2 = item2.ConfPveInstanceInfo.SortId;

            // 重复的关卡
            if (sortId1 == sortId2)
            {
                return 0;
            }
            else
            {
                // Comparing the uints directly avoids the wrap-around that subtracting them would
                // cause. For example, 1 minus 2 as uint is a huge positive number.
                return (sortId1 < sortId2 ? -1 : 1);
            }
        }

        /// <summary>
        /// Pairs a level-profit config row with an integer state, held for the caller to read.
        /// </summary>
        public class PlayerLevelProfitInfo
        {
            public PlayerLevelProfitInfo(ConfPlayerLevelProfit config, int state)
            {
                ProfitConfig = config;
                State = state;
            }

            public ConfPlayerLevelProfit ProfitConfig
            {
                get;
                set;
            }

            public int State
            {
                get; set;
            }
        }
        #endregion
    }
}
