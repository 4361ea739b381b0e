/*
 * Works out, for a `PlayerContext`, whether each game feature should show its "new" marker, and
 * keeps the client's PVE instance progress in step with the server. Most marker checks first
 * compare `bjLevel` with the feature's configured unlock level, then scan that feature's context
 * data and stop at the first entry that qualifies. `OnInstanceInfoAck` builds `clientInstanceDict`
 * from config on its first call, applies the server's chapter records, and derives which levels,
 * difficulties and instances are unlocked. The request methods save the instance, difficulty and
 * level they send: the `curr*` fields, `_currRefresh*` or `_currSweep*`. The matching ack handler
 * reads those fields, so each ack has to follow its own request. The fight-result, chest, refresh
 * and sweep ack handlers forward the message to their event after updating local state.
 */
using Quaterex.ProjectM.LibClient;
using Quaterex.ProjectM.BattleSimulater;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.Tasks;

namespace Quaterex.ProjectM.Core
{
    public partial class PlayerContext : IClientEventHandler
    {
        /// <summary>
        /// 魔教入侵红点提示
        /// </summary>
        public bool HasNewTag_MoJiaoRuQin()
        {            
            ConfMainSceneUIFunctionLevelRequirement confMainSceneUIFunctionLevelRequirement = LogicDataHelper.ConfigDataLoader.GetMainSceneUIFunctionLevelRequirement(UIFunctionType.UIFunctionType_MoJiaoRuQinTask);
            if (GameClient.instance.playerContext.bjLevel < confMainSceneUIFunctionLevelRequirement.NeedLevel)
            {
                return false;
            }
            return false;
        }

        /// <summary>
        /// 冒险之境红点提示
        /// </summary>
        public bool HasNewTag_Adventure()
        {
            //mainscene ui 等级检测
            ConfMainSceneUIFunctionLevelRequirement func_lvl = LogicDataHelper.ConfigDataLoader.GetMainSceneUIFunctionLevelRequirement(UIFunctionType.UIFunctionType_Adventure);
            // Below the configured unlock level the feature stays unmarked, whatever the adventure
            // data says.
            bool isLevelEnough = GameClient.instance.playerContext.bjLevel >= func_lvl.NeedLevel ? true : false;
            if (!isLevelEnough)
            {
                return false;
            }

            //冒险之境数据检测
            if (clientAdventrueInfo.RefreshCountLeftNum != 0)
            {
                // Any remaining refresh count shows the marker before the state is looked at, so a
                // finished adventure with refreshes left still shows it.
                return true;
            }
            if (clientAdventrueInfo.State == AdventrueState.AdventrueState_CompleteSuccess ||
                clientAdventrueInfo.State == AdventrueState.AdventrueState_CompleteFail)
            {
                // A finished adventure, won or lost, with no refreshes left shows nothing.
                return false;
            }
            if (clientAdventrueInfo.State == AdventrueState.AdventrueState_FightFail)
            {
                // After a lost fight the result depends only on revives left: RebornCountLeftNum 0
                // gives false, 1 gives true.
                return clientAdventrueInfo.RebornCountLeftNum == 0 ? false : true;
            }
            // Every other state, such as an adventure still in progress, shows the marker.
            return true;
        }

        /// <summary>
        /// 顺风快递红点提示
        /// </summary>
        /// <returns></returns>
        public bool HasNewTag_SFExpressage()
        {
            //mainscene ui 等级检测
            ConfMainSceneUIFunctionLevelRequirement func_lvl = LogicDataHelper.ConfigDataLoader.GetMainSceneUIFunctionLevelRequirement(UIFunctionType.UIFunctionType_SFExpress);
            // Below the unlock level the slot list is not scanned at all.
            if (bjLevel < func_lvl.NeedLevel)
            {
                return false;
            }
            //顺风快递数据检测
            foreach (var item in SFExpressCtx.SFExpressTaskSlotInfoList)
            {
                // States are compared as ints, so only Completed slots show the
                // marker.
                var state = (int)item.State;
                if (state == (int)ProSFExpressTaskSlotInfo.Types.StateType.StateType_Completed)
                {
                    return true;
                }
            }
            // Reached when the slot list is empty or no slot is in the Completed state.
            return false;
        }


        /// <summary>
        /// 道场红点提示
        /// </summary>
        /// <returns></returns>
        public bool HasNewTag_DaoChangActivity()
        {
            ConfMainSceneUIFunctionLevelRequirement confMainSceneUIFunctionLevelRequirement = LogicDataHelper.ConfigDataLoader.GetMainSceneUIFunctionLevelRequirement(UIFunctionType.UIFunctionType_DaoChang);
            // The level gate comes first, so the dao chang data is only read once the feature is
            // unlocked.
            if (bjLevel < confMainSceneUIFunctionLevelRequirement.NeedLevel)
            {
                return false;
            }

            ClientDaoChangActivity dcInfo = GameClient.instance.playerContext.clientDaoChangInfo;


            // In the application phase the marker stays on until ApplicationFinished is set.
            if (!dcInfo.ApplicationFinished && dcInfo.State == DaoChangActivityState.DaoChangActivityState_Application)
            {
                return true;
            }
            // In the fight phase only players who finished applying see it, and only while
            // challenges remain; ReleaseChallengeCount 0 gives false.
            if (dcInfo.ApplicationFinished && dcInfo.State == DaoChangActivityState.DaoChangActivityState_Fight)
            {
                if (dcInfo.ReleaseChallengeCount > 0)
                    return true;
            }
            return false;
        }


        /// <summary>
        /// 膳堂红点提示
        /// </summary>
        /// <returns></returns>
        public bool HasNewTag_Messhall()
        {
            // Each meal not yet marked finished shows the marker once the server clock's hour
            // reaches its configured start hour. With a start hour of 11, 11:05 gives true and
            // 10:59 gives false. No end hour is checked here, so the marker stays on for the rest
            // of the day while IsLunchFinished is false.
            if (!IsLunchFinished)
            {
                if (CurrentServerTime.Hour >= LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_MessHallLunchStartTime).Value)
                    return true;
            }

            // Supper is checked on its own, so either pending meal is enough to return true.
            if (!IsSupperFinished)
            {
                if (CurrentServerTime.Hour >= LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_MessHallSupperStartTime).Value)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// 累计充值红点提示
        /// </summary>
        /// <returns></returns>
        public bool HasNewTag_TotalRecharge()
        {
            // No box is considered until something has been recharged, even a box whose AchieveNum
            // is 0.
            if (RechargeActivityCtx.TotalRechargeNum > 0)
            {
                foreach (var item in RechargeActivityCtx.ActiveGiftBoxInfoList)
                {
                    // A box counts when it is unopened and the total reaches its threshold. With
                    // total 300, boxes at 100 (already open) and 500 give false; an unopened 100
                    // box gives true.
                    if (!item.IsOpen && RechargeActivityCtx.TotalRechargeNum >= item.AchieveNum)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 月充值红点提示
        /// </summary>
        /// <returns></returns>
        public bool HasNewTag_MonthVIP()
        {
            // Needs an active month card (days left above zero) and today's bonus not yet taken.
            if (MonthVIPExpireDayNum > 0 && !IsTodayMonthVIPBonusTaken)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 镖局收益新红点提示判定
        /// </summary>
        public bool HasNewTag_BiaoJuProfit()
        {
            foreach (var confItem in BiaoJuProfitInfoList)
            {
                // Any entry whose State equals 2 shows the marker; all other values are ignored.
                if (confItem.State == 2)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// 宝物寻宝新红点提示判定
        /// </summary>
        public bool HasNewTag_TresureHunt()
        {
            ConfMainSceneUIFunctionLevelRequirement confMainSceneUIFunctionLevelRequirement = LogicDataHelper.ConfigDataLoader.GetMainSceneUIFunctionLevelRequirement(UIFunctionType.UIFunctionType_Treasure);
            if (GameClient.instance.playerContext.bjLevel < confMainSceneUIFunctionLevelRequirement.NeedLevel)
            {
                return false;
            }

            // Past the level gate, the marker shows whenever any food is left.
            return treasureHuntContext.CurrentFood > 0;
        }

        /// <summary>
        /// 战力礼包新红点提示判定
        /// </summary>
        public bool HasNewTag_FightPowerGift()
        {
            ConfMainSceneUIFunctionLevelRequirement confMainSceneUIFunctionLevelRequirement = LogicDataHelper.ConfigDataLoader.GetMainSceneUIFunctionLevelRequirement(UIFunctionType.UIFunctionType_FightPowerGift);
            if (GameClient.instance.playerContext.bjLevel < confMainSceneUIFunctionLevelRequirement.NeedLevel)
            {
                return false;
            }

            // A gift still at State 0 whose required fight power is reached is moved to State 2
            // here, so calling this check changes FightPowerGiftInfoList. The loop returns at the
            // first such gift, so later gifts that also qualify are only moved on later calls.
            foreach (var item in FightPowerGiftInfoList)
            {
                if (fightPower >= item.ConfPlayerFightPowerGift.FightPower && item.State == 0)
                {
                    item.State = 2;
                    return true;
                }
                // Gifts moved to State 2 earlier, here or elsewhere, keep the marker on.
                if (item.State == 2)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// 每日充值红点提示
        /// </summary>
        public bool HasNewTag_DailyRechargeReward()
        {
            // There is no guard on a positive recharge amount here, so an untaken box with
            // AchieveNum 0 shows the marker.
            foreach (var item in DailyRechargeActivityCtx.ActivityRewardBoxInfoList)
            {
                if (!item.IsTaken && DailyRechargeActivityCtx.DailyRechargeNum >= item.AchieveNum)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 公会祈福次数是否有变化
        /// </summary>
        /// <returns></returns>
        public bool HasNewTag_GuildPrayCount()
        {
            int prayCount = GuildCtx.releasePrayBuyCount;
            // Any remaining purchasable pray count shows the marker.
            return prayCount > 0;
        }

        /// <summary>
        /// 消费有礼红点提示
        /// </summary>
        public bool HasNewTag_CumulativeConsumeReward()
        {
            foreach (var item in ConsumeActivityCtx.ActivityGiftBoxInfoList)
            {
                // Same rule as the daily recharge check, applied to total consumption; an empty
                // box list gives false.
                if (!item.IsTaken && ConsumeActivityCtx.TotalConsumeNum >= item.AchieveNum)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 运营活动提醒红点
        /// </summary>
        public bool HasNewTag_RemindActivity()
        {
            return false;
        }

        /// <summary>
        /// 月卡红点提示
        /// </summary>
        public bool HasNewTag_VIPProfit()
        {
            // Once today's reward is taken, neither stage is looked at.
            if (HasTakeTodayVIPProfitReward) return false;
            // The second stage is checked before the first, so when both flags are set only the
            // second-stage entries are scanned.
            if (SecondStageVIP)
            {
                // Second-stage gifts come after the first VIPFirstStageProfitKeepDays entries.
                // With 7 first-stage days and 30 gifts, indices 7 to 29 are scanned, and any
                // untaken one returns true.
                for (int i = (int)(VIPFirstStageProfitKeepDays); i < VIPProfitGiftList.Count; i++)
                {
                    if (!VIPProfitGiftList[i].IsTaken) { return true; }
                }
            }
            else if (FirstStageVIP)
            {
                // The first stage scans indices 0 to VIPFirstStageProfitKeepDays - 1, so the list
                // must hold at least that many entries or the indexer throws.
                for (int i = 0; i < VIPFirstStageProfitKeepDays; i++)
                {
                    if (!VIPProfitGiftList[i].IsTaken) { return true; }
                }
            }

            return false;
        }





        public bool HasNewTag_BattleTeamCardAutoEquip(int index)
        {
            // Delegates to the auto-equip test for a single battle-team slot index.
            return TestBattleTeamSlotNeedAutoEquip(index);
        }
        public bool HasNewTag_BattleTeamAccompanyAutoEquip(int index)
        {
            // Also passes the current bjLevel, read through the global client's context.
            return TestBattleTeamAccompanyNeedAutoEquip(index, GameClient.instance.playerContext.bjLevel);
        }

        public bool HasNewTag_MainSceneFormationButton()
        {
            // Tests every slot from 0 to ConstDefine.BattleTeamSize - 1, and returns true as soon
            // as one slot needs auto-equip.
            for (int i = 0; i < ConstDefine.BattleTeamSize; i++)
            {
                if (TestBattleTeamSlotNeedAutoEquip(i))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Uses the same two phases as HasNewTag_DaoChangActivity but has no unlock level gate.
        /// During the fight phase a nonzero ReleaseChallengeCount is enough, without requiring
        /// ApplicationFinished.
        /// </summary>
        public bool HasNewTag_MainSceneDaoChangButton()
        {
            if (clientDaoChangInfo.State == DaoChangActivityState.DaoChangActivityState_Application && !clientDaoChangInfo.ApplicationFinished)
            {
                return true;
            }
            if (clientDaoChangInfo.State == DaoChangActivityState.DaoChangActivityState_Fight && clientDaoChangInfo.ReleaseChallengeCount != 0)
            {
                return true;
            }

            return false;
        }

        public bool HasNewTag_MysteryBussinessman()
        {
            // All three must hold: the feature is open, free refreshes remain, and the merchant
            // has not left.
            bool bsOpen = isOpenMysteryBussiness() && (MysteryBussinessmanFreeRefreshCount > 0) && !MysteryBussinessmanCtx.IsLeave;
            return bsOpen;
        }

        #region 两天充值活动红点逻辑
        public bool HasNewTag_ShortTermRecharge()
        {
            // Same rule as HasNewTag_TotalRecharge, applied to the two-day recharge activity's
            // context.
            if (ShortTermRechargeActivityCtx.TotalRechargeNum > 0)
            {
                foreach (var item in ShortTermRechargeActivityCtx.ActiveGiftBoxInfoList)
                {
                    if (!item.IsOpen && ShortTermRechargeActivityCtx.TotalRechargeNum >= item.AchieveNum)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        #endregion



        #region events
        protected void OnInstanceInfoAck(InstanceInfoAck instanceInfoAck)
        {
            // The dictionary is filled from config only on the first ack. Later acks reuse it and
            // only update the existing entries.
            if (clientInstanceDict.Count == 0)
            {
                var confPveInstanceInfoMap = LogicDataHelper.ConfigDataLoader.GetPveInstanceInfoMap();
                foreach (var kv in confPveInstanceInfoMap)
                {
                    // Remembers the config id with SortId 1 as the first instance, used below when
                    // no chapter records arrive. If several share SortId 1, the last one
                    // enumerated wins; if none does, firstInstanceConfigId keeps whatever value it
                    // already had.
                    if (kv.Value.SortId == 1)
                            firstInstanceConfigId = kv.Key;

                    ClientPveInstanceInfo item = new ClientPveInstanceInfo(kv.Value);
                    // Instances with no prerequisite (UnlockInstanceId 0) start unlocked; every
                    // other instance starts locked.
                    item.IsLock = item.ConfPveInstanceInfo.UnlockInstanceId == 0 ? false : true;

                    clientInstanceDict.Add(kv.Key, item);
                }
            }

            foreach (var chapter in instanceInfoAck.Chapters)
            {
                // Chapter records for ids not present in the config map are skipped.
                if (clientInstanceDict.ContainsKey(chapter.InstanceId))
                {
                    clientInstanceDict[chapter.InstanceId].UpdateByProtocolData(chapter);
                }
            }

            if (instanceInfoAck.Chapters.Count == 0)
            {
                // 没有副本记录，解锁第一个副本的简单
                clientInstanceDict[firstInstanceConfigId].IsLock = false;
                // If the first instance has no easy difficulty, only the instance itself is
                // unlocked.
                ClientPveInstanceDifficultInfo easy = clientInstanceDict[firstInstanceConfigId].DifficultEasyInfo;
                if (easy != null)
                {
                    easy.LevelList[0].IsLock = false;
                }
            }
            else
            {
                // have records, determine unlock New levels
                foreach (var kv in clientInstanceDict)
                {
                    // Walks every difficulty of every instance and derives lock flags from the
                    // completion and star data already applied.
                    foreach (var levelInfo in kv.Value.DifficultList)
                    {
                        int cnt = levelInfo.LevelList.Count;
                        for (int i = 0; i < cnt; i++)
                        {
                            // Each completed level unlocks the one after it. For levels [done,
                            // done, locked, locked], index 2 opens and index 3 stays locked,
                            // because index 2 is not completed.
                            if (levelInfo.LevelList[i].IsCompleted && i + 1 < cnt && levelInfo.LevelList[i + 1].IsLock)
                            {
                                levelInfo.LevelList[i + 1].IsLock = false;
                            }
                        }
                        // Completing the last easy level has two effects: full easy stars open
                        // hard's first level, and completion alone opens the next instance.
                        if (levelInfo.diffcultType == InstanceDifficultType.InstanceDifficultType_Easy)
                        {
                            ClientPveInstanceDifficultInfo hard = kv.Value.DifficultHardInfo;
                            // Assumes every difficulty has at least one level, since cnt - 1
                            // indexes the last one.
                            if (levelInfo.LevelList[cnt - 1].IsCompleted)
                            {
                                // Hard opens only when every easy star is earned, for example
                                // StarNumCurr 27 of StarNumMax 27.
                                if (levelInfo.StarNumMax == levelInfo.StarNumCurr && hard != null)
                                {
                                    hard.LevelList[0].IsLock = false;
                                }

                                // 查找下一个副本
                                ClientPveInstanceInfo nextInfo = GetNextInstanceInfo(kv.Key);
                                // The next instance and its first easy level are unlocked only if
                                // it is still locked, so instances already open are left
                                // untouched.
                                if (nextInfo != null && nextInfo.IsLock)
                                {
                                    nextInfo.IsLock = false;
                                    var nextInfoEasy = nextInfo.DifficultEasyInfo;
                                    if (nextInfoEasy != null)
                                    {
                                        nextInfoEasy.LevelList[0].IsLock = false;
                                    }
                                }
                            }
                        }
                        else if (levelInfo.diffcultType == InstanceDifficultType.InstanceDifficultType_Hard)
                        {
                            // Hell's first level needs the last hard level completed with every
                            // hard star.
                            if (levelInfo.LevelList[cnt - 1].IsCompleted && levelInfo.StarNumCurr == levelInfo.StarNumMax)
                            {
                                var helldifficultInfo = kv.Value.DifficultHellInfo;
                                if (helldifficultInfo != null)
                                {
                                    helldifficultInfo.LevelList[0].IsLock = false;
                                }
                            }
                        }
                    }
                }
            } // else
        }

        protected void OnPVECommonFightResultVerifyAck(PVECommonFightResultVerifyAck msg)
        {
            // Progress is updated only when Result is 0; the level-up report and the event below
            // run for any result.
            if (msg.Result == 0)
            {
                ClientPveInstanceInfo instInfo = null;
                bool instUnlock = false;
                bool levelUnlock = false;

                // The curr fields are set by OnPveInstanceLevelStart, so this ack must come after
                // that call for the same level. A missing entry logs an error and skips the event.
                if (!clientInstanceDict.TryGetValue(currInstanceId, out instInfo) ||
                    instInfo == null)
                {
                    Debug.LogError("PlayerContext Can't find InstanceId in clientInstanceDict", currInstanceId);
                    return;
                }

                // Difficulty is looked up by the enum value's name string.
                ClientPveInstanceDifficultInfo instDifficultInfo = instInfo.GetDifficultInfo(currInstanceDifficulty.ToString());
                if (instDifficultInfo == null)
                {
                    Debug.LogError("PlayerContext currInstanceDifficulty error ", currInstanceDifficulty);
                    return;
                }

                ClientPveLevelInfo levelInfo = instDifficultInfo.GetLevelById(currInstanceLevelId);
                if (levelInfo == null)
                {
                    Debug.LogError("PlayerContext currInstanceLevelId error ", currInstanceLevelId);
                    return;
                }

                // Marks the played level as unlocked and completed, and adds one to today's
                // attempts.
                levelInfo.IsLock = false;
                levelInfo.IsCompleted = true;
                ++levelInfo.CompletedCountToday;
                // Keeps the best star count, so a weaker replay never lowers it: a stored 3 with a
                // message value of 2 stays 3.
                levelInfo.StarNum = msg.StarNum > levelInfo.StarNum ? msg.StarNum : levelInfo.StarNum;//server may not trans startNum

                // Each star-bonus box whose threshold is met by StarNumCurr and whose state is 0
                // moves to state 1; boxes in other states are left alone. With thresholds 10, 20
                // and 30 and StarNumCurr 22, boxes 0 and 1 move. boxState must have at least as
                // many entries as Reward.
                for (int i = 0; i < instDifficultInfo.ConfPveLevelListInfo.Reward.Count; i++)
                {
                    // unlock starbonus state
                    if ((long)instDifficultInfo.ConfPveLevelListInfo.Reward[i].StarNum <= instDifficultInfo.StarNumCurr
                        && instDifficultInfo.boxState[i] == 0)
                    {
                        instDifficultInfo.boxState[i] = 1;
                    }
                }

                // Winning unlocks the next level of the same difficulty. On easy, having no next
                // level means the next instance is opened below instead.
                ClientPveLevelInfo nextLevelInfo = instDifficultInfo.GetNextLevelById(currInstanceLevelId);
                if (nextLevelInfo != null && nextLevelInfo.IsLock)
                {
                    nextLevelInfo.IsLock = false;
                    levelUnlock = true;
                }
                else if (nextLevelInfo == null && currInstanceDifficulty == InstanceDifficultType.InstanceDifficultType_Easy)
                {
                    instUnlock = true;
                }

                if (currInstanceDifficulty == InstanceDifficultType.InstanceDifficultType_Easy)
                {
                    ClientPveInstanceDifficultInfo hardInfo = instInfo.DifficultHardInfo;
                    // Full stars on easy open hard's first level, matching the rule in
                    // OnInstanceInfoAck.
                    if (hardInfo != null && hardInfo.LevelList[0].IsLock &&
                        instDifficultInfo.StarNumMax == instDifficultInfo.StarNumCurr)
                    {
                        hardInfo.LevelList[0].IsLock = false;
                    }
                }

                if (instUnlock)
                {
                    // The next instance opens only if it has an easy difficulty and is still
                    // locked. Its id is then handed to SaveNextUnlockInstanceInfo, and the unlock
                    // counts for the guide trigger.
                    ClientPveInstanceInfo nextInstInfo = GetNextInstanceInfo(currInstanceId);
                    if (nextInstInfo != null &&
                        nextInstInfo.DifficultEasyInfo != null &&
                        nextInstInfo.IsLock)
                    {
                        nextInstInfo.IsLock = false;
                        nextInstInfo.DifficultEasyInfo.LevelList[0].IsLock = false;
                        SaveNextUnlockInstanceInfo(nextInstInfo.InstanceId);
                        levelUnlock = true;
                    }
                }

                if (levelUnlock
                    && instDifficultInfo.diffcultType == InstanceDifficultType.InstanceDifficultType_Easy)
                {
                    // The user guide fires only when an easy win unlocked something. It receives
                    // the instance id and the level's index plus one.
                    UserGuideUITask.TriggerUserGuide(UserGuideUITask.CreateTriggerCondByPveLevel(currInstanceId, instDifficultInfo.GetLevelIndex(levelInfo.LevelId) + 1));
                }
            }

            if (msg.DropInfo != null && msg.DropInfo.IsPlayerLevelUp)
            {
                // Whenever the drop info reports a level-up, passes the current bjLevel to
                // DataEyeManger.instance.OnLevelUp, whatever Result was.
                DataEyeManger.instance.OnLevelUp(GameClient.instance.playerContext.bjLevel);
            }

            if (EventOnPVECommonFightResultVerifyAck != null)
            {
                // Subscribers receive the ack after local state is updated, so they see the new
                // lock, star and box values.
                EventOnPVECommonFightResultVerifyAck(msg);
            }
        }

        protected void OnInstanceChestRewardAck(InstanceChestRewardAck ack)
        {
            if (EventOnInstanceChestRewardAck != null)
            {
                EventOnInstanceChestRewardAck(ack);
            }
        }

        protected void OnInstanceChallengeRefreshAck(InstanceChallengeRefreshAck ack)
        {
            // Uses the ids saved by OnInstanceChallengeRefreshReq; the difficulty was stored there
            // as an enum name string for GetDifficultInfo.
            ClientPveInstanceInfo instanceInfo = GetInstanceInfoById(_currRefreshInstanceId);
            ClientPveInstanceDifficultInfo difficultInfo = instanceInfo.GetDifficultInfo(_currRefreshDifficulty);
            ClientPveLevelInfo levelInfo = difficultInfo.GetLevelById(_currRefreshLevelId);
            if (ack.Result == 0)
            {
                // A successful refresh clears today's completions and records the extra challenges
                // granted by the server.
                levelInfo.CompletedCountToday = 0;
                levelInfo.RefreshCountToday = ack.ChallengeNumSupply;
            }

            if (EventOnInstanceChallengeRefreshAck != null)
            {
                EventOnInstanceChallengeRefreshAck(ack);
            }
        }

        protected void OnInstanceSweepAck(InstanceSeepAck ack)
        {
            // Uses the ids saved by OnInstanceSweepReq.
            ClientPveInstanceInfo instanceInfo = GetInstanceInfoById(_currSweepInstanceId);
            ClientPveInstanceDifficultInfo difficultInfo = instanceInfo.GetDifficultInfo(_currSweepDifficulty);
            ClientPveLevelInfo levelInfo = difficultInfo.GetLevelById(_currSweepLevelId);
            if (ack.Result == 0)
            {
                // Takes the server's completed count as the new value instead of adding the sweep
                // count locally.
                levelInfo.CompletedCountToday = ack.CompletedCountToday;
            }


            if (EventOnInstanceSweepAck != null)
            {
                EventOnInstanceSweepAck(ack);
            }
        }
        #endregion events

        public void OnPveInstanceLevelStart(int instanceId, InstanceDifficultType difficulty, ClientPveLevelInfo levelInfo)
        {
            PVECommonFightStartReq req = new PVECommonFightStartReq();
            req.LevelId = levelInfo.LevelId;
            // A failed send is only logged. The curr fields below are still overwritten, so a
            // later verify ack would refer to this level.
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage PVECommonFightStartReq fail");
            }

            // These three fields are what OnPVECommonFightResultVerifyAck reads to find the level
            // that was played.
            currInstanceId = instanceId;
            currInstanceDifficulty = difficulty;
            currInstanceLevelId = levelInfo.LevelId;
        }

        public void OnPveInstanceLevelComplete(int instanceId, InstanceDifficultType difficulty,
            ClientPveLevelInfo levelInfo, PveBattleSimCtx simCtx)
        {
            PVECommonFightResultVerifyReq req = new PVECommonFightResultVerifyReq();
            req.PveInstanceId = instanceId;
            req.PveLevelId = levelInfo.LevelId;
            // The difficulty travels as the enum's numeric value; the seed and winning team
            // follow.
            req.InstanceDifficulty = (uint)difficulty;
            req.RandomSeed = simCtx.RandomSeed;
            req.SimCtx = new ProPveBattleSimCtx();
            req.SimCtx.Result = simCtx.WinTeam;
            // Each input command is copied field by field into protocol form. The command type is
            // sent as its enum name, and both vectors are copied into new ProVector2D objects.
            foreach (PlayerInputCmd cmd in simCtx.PlayerInputCmdList)
            {
                ProPlayerInputCmd proCmd = new ProPlayerInputCmd();
                proCmd.SrcActor = cmd.SrcActor;
                proCmd.Param = cmd.Param;
                proCmd.InputTime = cmd.InputTime;
                proCmd.CmdType = cmd.CmdType.ToString();

                proCmd.DestGridIndex = new ProVector2D();
                proCmd.DestGridIndex.X = cmd.DestGridIndex.X;
                proCmd.DestGridIndex.Y = cmd.DestGridIndex.Y;
                proCmd.DestLocation = new ProVector2D();
                proCmd.DestLocation.X = cmd.DestLocation.X;
                proCmd.DestLocation.Y = cmd.DestLocation.Y;

                req.SimCtx.PlayerInput.Add(proCmd);                    
            }

            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage PVECommonFightResultVerifyReq fail");
            }
        }

        public void OnInstanceChestRewardReq(int pveInstanceId, int difficulty, int boxIndex)
        {
            InstanceChestRewardReq req = new InstanceChestRewardReq();
            req.InstanceId = pveInstanceId;
            req.InstanceDifficulty = (uint)difficulty;
            // boxIndex is sent unchanged as StarBonusIndex; a send failure is only logged.
            req.StarBonusIndex = (uint)boxIndex;
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage InstanceChestRewardReq fail");
            }
        }

        public void OnInstanceChallengeRefreshReq(int instanceId, uint difficulty, int levelId)
        {
            // Maps the numeric difficulty back to its enum name for the ack's lookup. Any value
            // other than easy or hard, for example 7, maps to hell.
            _currRefreshDifficulty = difficulty == (uint)InstanceDifficultType.InstanceDifficultType_Easy ? "InstanceDifficultType_Easy" :
                                     difficulty == (uint)InstanceDifficultType.InstanceDifficultType_Hard ? "InstanceDifficultType_Hard" :
                                                                                                            "InstanceDifficultType_Hell";
            // Saved for OnInstanceChallengeRefreshAck. A second request before the first ack
            // replaces these values, so both acks would use the later ids.
            _currRefreshInstanceId = instanceId;
            _currRefreshLevelId = levelId;
            InstanceChallengeRefreshReq req = new InstanceChallengeRefreshReq();
            req.InstanceDifficulty = difficulty;
            req.InstanceId = instanceId;
            req.LevelId = levelId;
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage InstanceChallengeRefreshReq fail");
            }
        }



        public void OnInstanceSweepReq(int instanceId, uint difficulty, int levelId, uint sweepNum)
        {
            // Same mapping as the refresh request: anything other than easy or hard becomes the
            // hell name.
            _currSweepDifficulty = difficulty == (uint)InstanceDifficultType.InstanceDifficultType_Easy ? "InstanceDifficultType_Easy" :
                         difficulty == (uint)InstanceDifficultType.InstanceDifficultType_Hard ? "InstanceDifficultType_Hard" :
                                                                                                               "InstanceDifficultType_Hell";
            // Saved for OnInstanceSweepAck; a later sweep request overwrites them before an
            // earlier ack arrives.
            _currSweepInstanceId = instanceId;
            _currSweepLevelId = levelId;
            InstanceSweepReq req = new InstanceSweepReq();
            req.InstanceDifficulty = difficulty;
            req.InstanceId = instanceId;
            req.LevelId = levelId;
            // sweepNum is passed through unchanged as SweepCount.
            req.SweepCount = sweepNum;
            if (!_serverConnection.SendMessage(req))
            {
                Debug.LogError("PlayerContext SendMessage InstanceSweepReq fail");
            }
        }
    }
}
