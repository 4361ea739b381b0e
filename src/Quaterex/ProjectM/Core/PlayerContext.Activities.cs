/*
 * Keeps the client-side state of the player's timed events and reward activities in step with the
 * server. Each feature pairs request senders, which build a protocol message, pass it to
 * _serverConnection.SendMessage and only log an error when that returns false, with reply
 * handlers, which copy the reply into a context object or properties and then raise the matching
 * event if it has subscribers. Local state changes only when a reply arrives, never when a request
 * is sent. Several activities turn their box list into a parallel state list of codes: 1 when
 * already taken, 0 while the player's total is below the box's AchieveNum, and 2 once that total
 * is reached but the box is not taken. A later successful claim reply flips one entry to 1.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LibClient;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.LogicData;

namespace Quaterex.ProjectM.Core
{
    public partial class PlayerContext : IClientEventHandler
    {
        #region 等级相关奖励
        /// <summary>
        /// Asks the server for the level reward list. Nothing local changes here, and a false
        /// return from SendMessage is only logged, so callers get no signal that the request was
        /// not sent.
        /// </summary>
        public void OnPlayerLevelProfitInfoReq()
        {
            PlayerLevelProfitInfoReq req = new PlayerLevelProfitInfoReq();
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage PlayerLevelProfitInfoReq fail");
            }
        }

        /// <summary>
        /// Requests the level reward at the given index. The index is passed through unchecked, so
        /// its valid range is whatever the server accepts.
        /// </summary>
        public void OnPlayerLevelProfitGetReq(int index)
        {
            PlayerLevelProfitGetReq req = new PlayerLevelProfitGetReq();
            req.Index = index;
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage PlayerLevelProfitGetReq fail");
            }
        }

        /// <summary>
        /// Updates level rewards locally from the new level, with no server round trip. Only
        /// entries still in State 0 whose ProfitConfig.NeedLevel is at or below newLevel move to
        /// State 2; entries in any other state are left alone. Example: NeedLevel 10 with newLevel
        /// 12 gives 2, while NeedLevel 15 stays 0 until a later call with 15 or more.
        /// </summary>
        private void UpdateBiaoJuProfitInfoForLevelUp(int newLevel)
        {
            foreach (PlayerLevelProfitInfo profit in BiaoJuProfitInfoList)
            {
                if (profit.State == 0 && newLevel >= profit.ProfitConfig.NeedLevel)
                {
                    profit.State = 2;
                }
            }
        }
        #endregion

        /// <summary>
        /// Rebuilds the consume activity from the server's snapshot, reading StartTime and EndTime
        /// as DateTime tick counts. Both lists are cleared before refilling so the state list stays
        /// index-aligned with ActivityGiftBoxInfoList. The box-open reply relies on that alignment
        /// when it writes a state by index.
        /// </summary>
        public void OnConsumeActivityInfoAck(ConsumeActiveInfoAck msg)
        {
            ConsumeActivityCtx.CurrentActivityId = msg.ActiveId;
            ConsumeActivityCtx.ActivityStartTime = new DateTime(msg.StartTime);
            ConsumeActivityCtx.ActivityEndTime = new DateTime(msg.EndTime);
            ConsumeActivityCtx.TotalConsumeNum = msg.ConsumeTotalNum;
            ConsumeActivityCtx.ActivityGiftBoxInfoList.Clear();
            ConsumeActivityCtx.ActivityGiftBoxInfoList.AddRange(msg.GiftList);
            ConsumeActivityCtx.ActivityGiftBoxStateList.Clear();
            // Derives one state per box. Example: with TotalConsumeNum 300, a taken box gives 1,
            // an untaken box with AchieveNum 500 gives 0, and an untaken box with AchieveNum 200
            // gives 2. A total exactly equal to AchieveNum counts as reached.
            for (int i = 0; i < ConsumeActivityCtx.ActivityGiftBoxInfoList.Count; i++)
            {
                if (ConsumeActivityCtx.ActivityGiftBoxInfoList[i].IsTaken)
                {
                    ConsumeActivityCtx.ActivityGiftBoxStateList.Add(1);
                }
                else
                {
                    if (ConsumeActivityCtx.TotalConsumeNum < ConsumeActivityCtx.ActivityGiftBoxInfoList[i].AchieveNum)
                        ConsumeActivityCtx.ActivityGiftBoxStateList.Add(0);
                    else
                        ConsumeActivityCtx.ActivityGiftBoxStateList.Add(2);
                }
            }
            if (EventOnConsumeActivityInfoAck != null)
                EventOnConsumeActivityInfoAck(msg);
        }

        /// <summary>
        /// Marks one box opened after a successful reply. The box is found by AchieveNum, not by
        /// position; only the first match changes, and if none matches nothing changes. On a
        /// nonzero Result the lists are untouched but the event still fires, so subscribers must
        /// check msg.Result themselves.
        /// </summary>
        public void OnConsumeAcitivityRewardBoxOpenAck(ConsumeActiveRewardAck msg)
        {
            if (msg.Result == 0)
            {
                int achieveNum = msg.AchieveNum;
                for (int i = 0; i < ConsumeActivityCtx.ActivityGiftBoxInfoList.Count; i++)
                {
                    if (ConsumeActivityCtx.ActivityGiftBoxInfoList[i].AchieveNum == achieveNum)
                    {
                        ConsumeActivityCtx.ActivityGiftBoxInfoList[i].IsTaken = true;
                        // Indexes the state list with the info list's position, which holds only
                        // while both lists were filled together by OnConsumeActivityInfoAck.
                        ConsumeActivityCtx.ActivityGiftBoxStateList[i] = 1;
                        break;
                    }
                }
            }
            if (EventOnConsumeActivityRewardBoxOpenAck != null)
                EventOnConsumeActivityRewardBoxOpenAck(msg);
        }

        public void OnCumulativeConsumeInfoReq()
        {
            ConsumeActiveInfoReq req = new ConsumeActiveInfoReq();
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage RechargeActiveInfoReq fail");
            }
        }
        /// <summary>
        /// The box to open is named by its threshold value rather than a list index, matching how
        /// the reply handler finds it.
        /// </summary>
        public void OnCumulativeConsumeRewardBoxOpenReq(int _achieveNum)
        {
            ConsumeActiveRewardReq req = new ConsumeActiveRewardReq();
            req.AchieveNum = _achieveNum;
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage ConsumeActiveRewardReq fail");
            }
        }
        /// <summary>
        /// True only when an activity id is set (0 means none) and the server time lies between the
        /// start and end times, with both ends inclusive.
        /// </summary>
        public bool IsConsumeActivityOpen()
        {
            return ConsumeActivityCtx.CurrentActivityId != 0
              && this.CurrentServerTime >= ConsumeActivityCtx.ActivityStartTime
              && this.CurrentServerTime <= ConsumeActivityCtx.ActivityEndTime;
        }

        /// <summary>
        /// Unlike the consume handler, an ActiveId of 0 stores the id, fires the event and returns
        /// early. The times, recharge total and lists from any earlier reply stay in place, but
        /// IsOpenDailyRechargeReward still reports closed because it checks the id first.
        /// </summary>
        private void OnDailyRechargInfoAck(DailyRechargeActiveInfoAck DailyRechargeInfoAck)
        {
            DailyRechargeActivityCtx.CurrentActivityId = DailyRechargeInfoAck.ActiveId;
            if (DailyRechargeInfoAck.ActiveId == 0)
            {
                if (EventOnDailyRechargeInfoAck != null)
                    EventOnDailyRechargeInfoAck(DailyRechargeInfoAck);
                return;
            }
            DailyRechargeActivityCtx.CurrentActivityId = DailyRechargeInfoAck.ActiveId;
            DailyRechargeActivityCtx.DailyRechargeNum = DailyRechargeInfoAck.DailyRechargeNum;
            DailyRechargeActivityCtx.ActivityStartTime = new DateTime(DailyRechargeInfoAck.StartTime);
            DailyRechargeActivityCtx.ActivityEndTime = new DateTime(DailyRechargeInfoAck.EndTime);
            DailyRechargeActivityCtx.ActivityRewardBoxInfoList.Clear();
            DailyRechargeActivityCtx.ActivityRewardBoxInfoList.AddRange(DailyRechargeInfoAck.GiftList);
            DailyRechargeActivityCtx.ActivityRewardBoxStateList.Clear();
            // Uses the same state rule as the consume activity, compared against DailyRechargeNum.
            // Example: DailyRechargeNum 60 with untaken boxes at 30 and 100 gives states 2 and 0.
            for (int i = 0; i < DailyRechargeActivityCtx.ActivityRewardBoxInfoList.Count; i++)
            {
                if (DailyRechargeActivityCtx.ActivityRewardBoxInfoList[i].IsTaken)
                {
                    DailyRechargeActivityCtx.ActivityRewardBoxStateList.Add(1);
                }
                else
                {
                    if (DailyRechargeActivityCtx.DailyRechargeNum < DailyRechargeActivityCtx.ActivityRewardBoxInfoList[i].AchieveNum)
                        DailyRechargeActivityCtx.ActivityRewardBoxStateList.Add(0);
                    else
                        DailyRechargeActivityCtx.ActivityRewardBoxStateList.Add(2);
                }
            }
            if (EventOnDailyRechargeInfoAck != null)
                EventOnDailyRechargeInfoAck(DailyRechargeInfoAck);
        }

        /// <summary>
        /// Applies a successful claim by finding the first box whose AchieveNum equals the reply's,
        /// then setting it taken and its state to 1. The event fires whatever the Result is.
        /// </summary>
        private void OnDailyRechargeRewardAck(DailyRechargeActiveRewardAck DailyRechargeRewardAck)
        {
            if (DailyRechargeRewardAck.Result == 0)
            {
                int achieveNum = DailyRechargeRewardAck.AchieveNum;
                for (int i = 0; i < DailyRechargeActivityCtx.ActivityRewardBoxInfoList.Count; i++)
                {
                    if (DailyRechargeActivityCtx.ActivityRewardBoxInfoList[i].AchieveNum == achieveNum)
                    {
                        DailyRechargeActivityCtx.ActivityRewardBoxInfoList[i].IsTaken = true;
                        DailyRechargeActivityCtx.ActivityRewardBoxStateList[i] = 1;
                        break;
                    }
                }
            }
            if (EventOnDailyRechargeRewardAck != null)
                EventOnDailyRechargeRewardAck(DailyRechargeRewardAck);

        }

        public void OnDailyRechargeInfoReq()
        {
            DailyRechargeActiveInfoReq req = new DailyRechargeActiveInfoReq();
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage OnDailyRechargeInfoReq fail");
            }
        }

        /// <summary>
        /// Sends the threshold of the daily recharge box to claim.
        /// </summary>
        public void OnDailyRechargeRewardReq(int achieveNum)
        {
            DailyRechargeActiveRewardReq req = new DailyRechargeActiveRewardReq();
            req.AchieveNum = achieveNum;
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage OnDailyRechargeInfoReq fail");
            }
        }

        /// <summary>
        /// Uses the same open check as the consume activity, inclusive at both ends, over the daily
        /// recharge context.
        /// </summary>
        public bool IsOpenDailyRechargeReward()
        {
            return DailyRechargeActivityCtx.CurrentActivityId != 0
              && (this.CurrentServerTime >= DailyRechargeActivityCtx.ActivityStartTime
              && this.CurrentServerTime <= DailyRechargeActivityCtx.ActivityEndTime);
        }

        public bool IsHasNewFightPowerGift { get; private set; }

        /// <summary>
        /// Rebuilds the fight power gift list from static config rather than from the message. It
        /// makes one entry per value in GetFightPowerGiftMap, each built from its config item, 0
        /// and the static box info looked up by the item's ContentId. The message supplies only the
        /// taken bitmask, which is applied afterwards. No event is raised here.
        /// </summary>
        private void OnFightPowerGfitInfoNtf(FightPowerGiftInfoNtf fightPowerGiftInfoNtf)
        {
            var confMap = LogicDataHelper.ConfigDataLoader.GetFightPowerGiftMap();
            FightPowerGiftInfoList.Clear();
            foreach (var item in confMap.Values)
            {
                int boxId = item.ContentId;
                var staticBoxInfo = LogicDataHelper.ConfigDataLoader.GetStaticBoxInfo(boxId);
                FightPowerGiftInfo fightPowerGiftInfo = new PlayerContext.FightPowerGiftInfo(item, 0, staticBoxInfo);
                FightPowerGiftInfoList.Add(fightPowerGiftInfo);
            }
            // A gift's list position becomes its bit index in the mask, so the enumeration order
            // of confMap.Values decides which gift each bit refers to.
            UpdateFightPowerGiftTaken(fightPowerGiftInfoNtf.PlayerFightPowerGiftTaken);
        }

        /// <summary>
        /// Reapplies the taken mask from the reply before raising the event. There is no Result
        /// check, so the mask is applied as received.
        /// </summary>
        private void OnFightPowerGiftAck(FightPowerGiftAck fightPowerGiftAck)
        {
            UpdateFightPowerGiftTaken(fightPowerGiftAck.PlayerFightPowerGiftTaken);
            if (EventOnFightPowerGiftAck != null)
                EventOnFightPowerGiftAck(fightPowerGiftAck);
        }

        /// <summary>
        /// Sends the index of the gift to claim.
        /// </summary>
        public void OnFightPowerGiftReq(int index)
        {
            FightPowerGiftReq req = new FightPowerGiftReq();
            req.Index = index;
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage OnFightPowerGiftReq fail");
            }
        }

        /// <summary>
        /// Sets each gift's State from the fightPower field and bit i of the mask. A gift whose
        /// FightPower requirement is above fightPower gets 0 regardless of its bit. Otherwise a set
        /// bit gives 1 and a clear bit gives 2.
        /// </summary>
        private void UpdateFightPowerGiftTaken(long playerFightPowerGiftTaken)
        {
            for (int i = 0; i < FightPowerGiftInfoList.Count; i++)
            {
                var item = FightPowerGiftInfoList[i];
                // Shift binds tighter than &, so this reads (mask >> i) & 1. Example: mask 5
                // (binary 101) gives 1 for i = 0, 0 for i = 1 and 1 for i = 2.
                int taken = (int)(playerFightPowerGiftTaken >> i & 1);

                if (fightPower < item.ConfPlayerFightPowerGift.FightPower)
                {
                    item.State = 0;// Not reached
                }
                else
                {
                    item.State = (taken == 1) ? 1 : 2;
                }
            }
        }

        /// <summary>
        /// Stores both meal flags from the server and computes the next midnight from the current
        /// server time. At 14:30 on some day, CurrentServerTime.Date.AddDays(1) is 00:00 of the
        /// following day.
        /// </summary>
        public void OnMesshallInfoAck(MesshallInfoAck msg)
        {
            IsLunchFinished = msg.FinishedLunch;
            IsSupperFinished = msg.FinishedSupper;
            NextDayZeroTime = CurrentServerTime.Date.AddDays(1);
            if (EventOnMesshallInfoAck != null)
                EventOnMesshallInfoAck(msg);
        }

        /// <summary>
        /// On success, sets the flag for each meal the reply names. Flags are only ever set to true
        /// here, never cleared, so resetting them waits for a later OnMesshallInfoAck. On failure
        /// nothing changes, but the event still fires.
        /// </summary>
        public void OnMesshallMealAck(MesshallMealAck msg)
        {
            if (msg.Result == 0)
            {
                if (msg.IsLunch) IsLunchFinished = true;
                if (msg.IsSupper) IsSupperFinished = true;
            }
            if (EventOnMesshallMealAck != null)
                EventOnMesshallMealAck(msg);
        }

        public bool IsLunchFinished { get; private set; }
        public bool IsSupperFinished { get; private set; }
        /// <summary>
        /// Private to this class, and in this code set only by OnMesshallInfoAck.
        /// </summary>
        DateTime NextDayZeroTime { get; set; }

        public void OnMesshallInfoReq()
        {
            MesshallInfoReq req = new MesshallInfoReq();
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage MesshallInfoReq fail");
            }
        }

        /// <summary>
        /// Only IsLunch is filled in on the request.
        /// </summary>
        public void OnMesshallHaveMealReq(bool _isLunch)
        {
            MesshallMealReq req = new MesshallMealReq();
            req.IsLunch = _isLunch;
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage MesshallMealReq fail");
            }
        }

        /// <summary>
        /// Replaces the expiry day count, the daily bonus list and today's taken flag with the
        /// server's values. The bonus list is cleared and then refilled item by item.
        /// </summary>
        public void OnMonthVIPInfoAck(MonthVIPInfoAck msg)
        {
            this.MonthVIPExpireDayNum = msg.MonthVIPExpireDay;
            MonthVIPDailyBonus.Clear();
            foreach (var itemReward in msg.Bonus)
            {
                MonthVIPDailyBonus.Add(itemReward);
            }
            this.IsTodayMonthVIPBonusTaken = msg.IsTodayBounsTaken;

            if (EventOnMonthVIPInfoAck != null)
                EventOnMonthVIPInfoAck(msg);
        }

        /// <summary>
        /// On success, the bonus list is replaced with the reply's items and today's bonus is
        /// marked taken. On failure both stay as they were, and the event still fires.
        /// </summary>
        public void OnMonthVIPBonusAck(MonthVIPBounusAck msg)
        {
            if (msg.Result == 0)
            {
                MonthVIPDailyBonus.Clear();
                foreach (var itemReward in msg.Bonus)
                {
                    MonthVIPDailyBonus.Add(itemReward);
                }
                this.IsTodayMonthVIPBonusTaken = true;
            }

            if (EventOnMonthVIPBonusAck != null)
                EventOnMonthVIPBonusAck(msg);
        }

        public void OnMonthVIPInfoReq()
        {
            MonthVIPInfoReq req = new MonthVIPInfoReq();
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage MonthVIPInfoReq fail");
            }
        }

        public void OnMonthVIPBonusReq()
        {
            MonthVIPBounusReq req = new MonthVIPBounusReq();
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage MonthVIPBounusReq fail");
            }
        }

        public int MonthVIPExpireDayNum { get; private set; }
        public bool IsTodayMonthVIPBonusTaken { get; private set; }


        /// <summary>
        /// Does the same rebuild as the consume activity, but for RechargeActivityCtx. It uses
        /// IsOpen instead of IsTaken and TotalRechargeNum as the running total, and keeps the state
        /// list index-aligned with ActiveGiftBoxInfoList.
        /// </summary>
        public void OnRechargeActiveInfoAck(RechargeActiveInfoAck msg)
        {
            RechargeActivityCtx.CurrentActivityId = msg.ActiveId;
            RechargeActivityCtx.ActivityStartTime = new DateTime(msg.StartTime);
            RechargeActivityCtx.ActivityEndTime = new DateTime(msg.EndTime);
            RechargeActivityCtx.TotalRechargeNum = msg.RechargeTotalNum;
            RechargeActivityCtx.ActiveGiftBoxInfoList.Clear();
            RechargeActivityCtx.ActiveGiftBoxInfoList.AddRange(msg.GiftBoxList);
            RechargeActivityCtx.ActiveGiftBoxStateList.Clear();
            for (int i = 0; i < RechargeActivityCtx.ActiveGiftBoxInfoList.Count; i++)
            {
                if (RechargeActivityCtx.ActiveGiftBoxInfoList[i].IsOpen)
                {
                    RechargeActivityCtx.ActiveGiftBoxStateList.Add(1);
                }
                else
                {
                    if (RechargeActivityCtx.TotalRechargeNum < RechargeActivityCtx.ActiveGiftBoxInfoList[i].AchieveNum)
                        RechargeActivityCtx.ActiveGiftBoxStateList.Add(0);
                    else
                        RechargeActivityCtx.ActiveGiftBoxStateList.Add(2);
                }
            }
            if (EventOnRechargeActiveInfoAck != null)
                EventOnRechargeActiveInfoAck(msg);
        }

        /// <summary>
        /// Only when Result is 0, marks the first box with the reply's AchieveNum as open and sets
        /// its state to 1. The event fires either way.
        /// </summary>
        public void OnRechargeActiveGiftBoxOpenAck(RechargeActiveGiftBoxOpenAck msg)
        {
            if (msg.Result == 0)
            {
                int achieveNum = msg.AchieveNum;
                for (int i = 0; i < RechargeActivityCtx.ActiveGiftBoxInfoList.Count; i++)
                {
                    if (RechargeActivityCtx.ActiveGiftBoxInfoList[i].AchieveNum == achieveNum)
                    {
                        RechargeActivityCtx.ActiveGiftBoxInfoList[i].IsOpen = true;
                        RechargeActivityCtx.ActiveGiftBoxStateList[i] = 1;
                        break;
                    }
                }
            }
            if (EventOnRechargeActiveGiftBoxOpenAck != null)
                EventOnRechargeActiveGiftBoxOpenAck(msg);
        }

        public void OnRechargeActiveInfoReq()
        {
            RechargeActiveInfoReq req = new RechargeActiveInfoReq();
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage RechargeActiveInfoReq fail");
            }
        }

        public void OnRechargeActiveInfoGiftBoxOpenReq(int _achieveNum)
        {
            RechargeActiveGiftBoxOpenReq req = new RechargeActiveGiftBoxOpenReq();
            req.AchieveNum = _achieveNum;
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage RechargeActiveGiftBoxOpenReq fail");
            }
        }

        /// <summary>
        /// Stores the reply's ActiveList in the remind context, replacing what was there, then
        /// raises the event.
        /// </summary>
        public void OnRemindActivityInfoAck(ActivityRemindInfoAck msg)
        {
            RemindActivityCtx.RemindActivityInfoList = msg.ActiveList;
            if (EventOnRemindActivityInfoAck != null)
                EventOnRemindActivityInfoAck(msg);
        }

        public void OnRemindActivityInfoReq()
        {
            ActivityRemindInfoReq req = new ActivityRemindInfoReq();
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage ActivityRemindInfoReq fail");
            }
        }

        /// <summary>
        /// Open here means only that the stored list is non-null and non-empty. No time window is
        /// checked, unlike the other activities.
        /// </summary>
        public bool IsRemindActivityOpen()
        {
            return (RemindActivityCtx.RemindActivityInfoList != null && RemindActivityCtx.RemindActivityInfoList.Count != 0);
        }

        /// <summary>
        /// Mirrors OnRechargeActiveInfoAck on ShortTermRechargeActivityCtx, which keeps its own id,
        /// times, total and index-aligned box and state lists. Example: a total of 80 with untaken
        /// boxes at 50 and 120 gives states 2 and 0.
        /// </summary>
        public void OnShortTermRechargeActiveInfoAck(ShortTermRechargeActiveInfoAck msg)
        {
            ShortTermRechargeActivityCtx.CurrentActivityId = msg.ActiveId;
            ShortTermRechargeActivityCtx.ActivityStartTime = new DateTime(msg.StartTime);
            ShortTermRechargeActivityCtx.ActivityEndTime = new DateTime(msg.EndTime);
            ShortTermRechargeActivityCtx.TotalRechargeNum = msg.RechargeTotalNum;
            ShortTermRechargeActivityCtx.ActiveGiftBoxInfoList.Clear();
            ShortTermRechargeActivityCtx.ActiveGiftBoxInfoList.AddRange(msg.GiftBoxList);
            ShortTermRechargeActivityCtx.ActiveGiftBoxStateList.Clear();
            for (int i = 0; i < ShortTermRechargeActivityCtx.ActiveGiftBoxInfoList.Count; i++)
            {
                if (ShortTermRechargeActivityCtx.ActiveGiftBoxInfoList[i].IsOpen)
                {
                    ShortTermRechargeActivityCtx.ActiveGiftBoxStateList.Add(1);
                }
                else
                {
                    if (ShortTermRechargeActivityCtx.TotalRechargeNum < ShortTermRechargeActivityCtx.ActiveGiftBoxInfoList[i].AchieveNum)
                        ShortTermRechargeActivityCtx.ActiveGiftBoxStateList.Add(0);
                    else
                        ShortTermRechargeActivityCtx.ActiveGiftBoxStateList.Add(2);
                }
            }
            if (EventOnShortTermRechargeActiveInfoAck != null)
                EventOnShortTermRechargeActiveInfoAck(msg);
        }

        /// <summary>
        /// Marks the first matching box open when Result is 0, and fires the event regardless.
        /// </summary>
        public void OnShortTermRechargeActiveGiftBoxOpenAck(ShortTermRechargeActiveGiftBoxOpenAck msg)
        {
            if (msg.Result == 0)
            {
                int achieveNum = msg.AchieveNum;
                for (int i = 0; i < ShortTermRechargeActivityCtx.ActiveGiftBoxInfoList.Count; i++)
                {
                    if (ShortTermRechargeActivityCtx.ActiveGiftBoxInfoList[i].AchieveNum == achieveNum)
                    {
                        ShortTermRechargeActivityCtx.ActiveGiftBoxInfoList[i].IsOpen = true;
                        ShortTermRechargeActivityCtx.ActiveGiftBoxStateList[i] = 1;
                        break;
                    }
                }
            }
            if (EventOnShortTermRechargeActiveGiftBoxOpenAck != null)
                EventOnShortTermRechargeActiveGiftBoxOpenAck(msg);
        }

        public void OnShortTermRechargeActiveInfoReq()
        {
            ShortTermRechargeActiveInfoReq req = new ShortTermRechargeActiveInfoReq();
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage ShortTermRechargeActiveInfoReq fail");
            }
        }

        public void OnShortTermRechargeActiveInfoGiftBoxOpenReq(int _achieveNum)
        {
            ShortTermRechargeActiveGiftBoxOpenReq req = new ShortTermRechargeActiveGiftBoxOpenReq();
            req.AchieveNum = _achieveNum;
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage ShortTermRechargeActiveGiftBoxOpenReq fail");
            }
        }

        #region 限时扭蛋

        /// <summary>
        /// When the reply says the gacha is closed, only the flag is updated; the times, card list,
        /// rank, score, lists and counters keep their earlier values. Times are stored as raw longs
        /// here, not converted to DateTime as in the activity contexts.
        /// </summary>
        public void OnTimeLimitedGachaInfoAck(TimeLimitedGachaInfoAck msg)
        {
            this.IsTimeLimitedGachaOpen = msg.IsOpen;
            if (this.IsTimeLimitedGachaOpen)
            {
                this.TimeLimitedGachaStartTime = msg.StartTime;
                this.TimeLimitedGachaEndTime = msg.EndTime;

                // Each list is cleared before copying, so repeated replies replace their contents
                // rather than append to them.
                TimeLimitedGachaCardList.Clear();
                foreach (int cardId in msg.SuperGachaCardList)
                {
                    TimeLimitedGachaCardList.Add(cardId);
                }

                TimeLimitedPlayerRank = msg.Rank;
                TimeLimitedPlayerScore = msg.Score;

                this.TimeLimitedGachaRankList.Clear();
                foreach (var rank in msg.RankList)
                {
                    TimeLimitedGachaRankList.Add(rank);
                }

                this.TimeLimitedGachaScoreRewardList.Clear();
                foreach (var reward in msg.BonusBox)
                {
                    this.TimeLimitedGachaScoreRewardList.Add(reward);
                }
                this.TimeLimitedGachaRewardDesc = msg.RankRewardDesc;
                this.TimeLimitedGachaSRBurstCount = msg.SuperRareGachaOutBurstCount;
                this.TimeLimitedGachaCountLeft = msg.GachaCountLeft;
                this.TimeLimitedGachaNextFreeCountAddTime = msg.FreeGachaCountAddNextTime;
            }

            if (EventOnTimeLimitedGachaInfoAck != null)
                EventOnTimeLimitedGachaInfoAck(msg);
        }

        /// <summary>
        /// On success, refreshes the counters, next free-count time, rank, score and rank list. The
        /// card list, score reward list and times come only from the info reply.
        /// </summary>
        public void OnTimeLimitedGachaAck(TimeLimitedGachaAck msg)
        {
            if (msg.Result == 0)
            {
                this.TimeLimitedGachaSRBurstCount = msg.SuperRareGachaOutBurstCount;
                this.TimeLimitedGachaCountLeft = msg.GachaCountLeft;
                this.TimeLimitedGachaNextFreeCountAddTime = msg.FreeGachaCountAddNextTime;
                this.TimeLimitedPlayerRank = msg.Rank;
                this.TimeLimitedPlayerScore = msg.Score;
                this.TimeLimitedGachaRankList.Clear();
                foreach (var rank in msg.RankList)
                {
                    TimeLimitedGachaRankList.Add(rank);
                }
            }

            if (EventOnTimeLimitedGachaAck != null)
                EventOnTimeLimitedGachaAck(msg);
        }

        /// <summary>
        /// No local state is kept for score rewards; the reply is only forwarded to subscribers.
        /// </summary>
        public void OnTimeLimitedScoreRewardAck(TimeLimitedScoreRewardAck msg)
        {
            if (EventOnTimeLimitedScoreRewardAck != null)
                EventOnTimeLimitedScoreRewardAck(msg);
        }

        /// <summary>
        /// Replaces the rank list unconditionally, with no Result check.
        /// </summary>
        public void OnTimeLimitedGachaRankInfoAck(TimeLimitedGachaRankInfoAck msg)
        {
            TimeLimitedGachaRankList.Clear();
            TimeLimitedGachaRankList.AddRange(msg.RankList);

            if (EventOnTimeLimitedRankInfoAck != null)
                EventOnTimeLimitedRankInfoAck(msg);
        }

        public void OnTimeLimitedGachaInfoReq()
        {
            TimeLimitedGachaInfoReq req = new TimeLimitedGachaInfoReq();
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage TimeLimitedGachaInfoReq fail");
            }
        }

        public void OnTimeLimitedGachaReq(bool _isContinuousGacha)
        {
            TimeLimitedGachaReq req = new TimeLimitedGachaReq();
            req.IsContinuousGacha = _isContinuousGacha;
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage TimeLimitedGachaReq fail");
            }
        }

        /// <summary>
        /// Sends the chosen reward position as RewardIndex.
        /// </summary>
        public void OnTimeLimitedScoreRewardReq(int _idx)
        {
            TimeLimitedScoreRewardReq req = new TimeLimitedScoreRewardReq();
            req.RewardIndex = _idx;
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage TimeLimitedScoreRewardReq fail");
            }
        }

        public void OnTimeLimitedGachaRankInfoReq()
        {
            TimeLimitedGachaRankInfoReq req = new TimeLimitedGachaRankInfoReq();
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage TimeLimitedGachaRankInfoReq fail");
            }
        }

        public bool IsTimeLimitedGachaOpen { get; private set; }
        public long TimeLimitedGachaStartTime { get; private set; }
        public long TimeLimitedGachaEndTime { get; private set; }
        public int TimeLimitedPlayerRank { get; private set; }
        public int TimeLimitedPlayerScore { get; private set; }
        public string TimeLimitedGachaRewardDesc { get; private set; }
        public int TimeLimitedGachaSRBurstCount { get; private set; }
        /// <summary>
        /// This is the only one of these properties with a public setter, so other code can change
        /// it between replies; the others are written only by the handlers above.
        /// </summary>
        public int TimeLimitedGachaCountLeft { get; set; }
        public long TimeLimitedGachaNextFreeCountAddTime { get; private set; }
        #endregion

        #region 藏宝图

        /// <summary>
        /// An Id of 0 clears the treasure hunt context through ClernContex. Otherwise the handler
        /// copies times, reward item and food, then resolves the reward's icon path, name and
        /// fragment flag locally through GetDetailFromItemIdAndType. The event fires in both cases.
        /// </summary>
        void OnTreasureHuntBriefInfoAck(TreasureHuntBriefInfoAck treasureHuntBriefInfoAck)
        {
            if (treasureHuntBriefInfoAck.Id == 0)
            {
                _treasureHuntCtx.ClernContex();
            }
            else
            {
                _treasureHuntCtx.StartTime = new DateTime(treasureHuntBriefInfoAck.StartTime);
                _treasureHuntCtx.EndTime = new DateTime(treasureHuntBriefInfoAck.EndTime);
                _treasureHuntCtx.RewardItemId = treasureHuntBriefInfoAck.RewardItemId;
                _treasureHuntCtx.RewardItemType = (ItemType)treasureHuntBriefInfoAck.RewardItemType;
                _treasureHuntCtx.CurrentFood = treasureHuntBriefInfoAck.CurrentFood;
                string rewardItemIconPath;
                string rewardItemName;
                // Initialised because it is passed by ref, which C# requires to be definitely
                // assigned first; it stays false unless the callee sets it.
                bool rewardItemIsFragment = false;

                GetDetailFromItemIdAndType(_treasureHuntCtx.RewardItemType, _treasureHuntCtx.RewardItemId, out rewardItemIconPath, out rewardItemName, ref rewardItemIsFragment);
                _treasureHuntCtx.RewardItemIconPath = rewardItemIconPath;
                _treasureHuntCtx.RewardItemName = rewardItemName;
                _treasureHuntCtx.RewardItemIsFragment = rewardItemIsFragment;
            }

            if (EventOnTreasureHuntBriefInfoAck != null)
            {
                EventOnTreasureHuntBriefInfoAck(treasureHuntBriefInfoAck);
            }
        }

        /// <summary>
        /// Records the update time first, even when the context is missing. If the context exists,
        /// the handler copies times, reward, food and refresh counts and rebuilds StepList; if it
        /// is null, it logs an error. The event is raised either way.
        /// </summary>
        void OnTreasureHuntDetailInfoAck(TreasureHuntDetailInfoAck treasureHuntDetailInfoAck)
        {
            // Reads the time through GameClient.instance.playerContext rather than through this
            // instance.
            LastTreasureHuntStepCtxUpdateTime = GameClient.instance.playerContext.CurrentServerTime;
            if (_treasureHuntCtx == null)
            {
                UnityEngine.Debug.LogError("TreasureHunt fail   Not Open");
            }
            else
            {
                _treasureHuntCtx.StartTime = new DateTime(treasureHuntDetailInfoAck.StartTime);
                _treasureHuntCtx.EndTime = new DateTime(treasureHuntDetailInfoAck.EndTime);
                _treasureHuntCtx.RewardItemId = treasureHuntDetailInfoAck.RewardItemId;
                _treasureHuntCtx.RewardItemType = (ItemType)treasureHuntDetailInfoAck.RewardItemType;
                _treasureHuntCtx.CurrentStep = treasureHuntDetailInfoAck.CurrentStep;
                // CurrentStep and LastStep both take the server's step, so they compare equal
                // right after this reply.
                _treasureHuntCtx.LastStep = treasureHuntDetailInfoAck.CurrentStep;
                _treasureHuntCtx.CurrentFood = treasureHuntDetailInfoAck.CurrentFood;
                _treasureHuntCtx.StepList.Clear();
                // Maps each checkerboard id to its config entry in the order received, so StepList
                // positions follow the server's board order.
                foreach (var item in treasureHuntDetailInfoAck.CheckerboardList)
                {
                    var conf = LogicDataHelper.ConfigDataLoader.GetTreasureHuntCheckerboardInfoById(item);
                    _treasureHuntCtx.StepList.Add(conf);
                }
                _treasureHuntCtx.FreeRefreshNumLeft = treasureHuntDetailInfoAck.FreeRefreshNumLeft;
                // Icon path, name and fragment flag are not re-resolved here; they keep the values
                // from the last brief info reply.
                _treasureHuntCtx.GoldRefreshNum = treasureHuntDetailInfoAck.GoldRefreshNum;
            }
            if (EventOnTreasureHuntDetailInfoAck != null)
            {
                EventOnTreasureHuntDetailInfoAck(treasureHuntDetailInfoAck);
            }
        }

        #endregion
    }
}
