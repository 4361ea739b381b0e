/*
 * Drives the screen for a multi-phase activity (preparing, application, fight, rest, settlement)
 * and its dialogs, running on the UI task framework. SetupForStart must run first: it fixes the
 * phase and the return callback, and the phase then decides both which icons are preloaded into
 * _spriteDict and which panel is filled on screen. OnLoadResComplete binds the controller and its
 * button events once, then shows the view. OnTick updates countdowns once per second and can queue
 * a data refresh. Click handlers share one guard and often run a request that blocks input until
 * its onStop runs.
 */
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.Core;
using UnityEngine;

namespace Quaterex.ProjectM.Tasks
{
    public class DaoChangUITask : UITaskBaseWithLoading
    {
        /// <summary>
        /// Each click handler below checks this together with the task state and drops the click
        /// while it is true. It only forwards the inherited boc value.
        /// </summary>
        bool isBlockedInput { get { return boc; } }
        public DaoChangUITask() : base(typeof(DaoChangUITask).Name)
        {

        }

        /// <summary>
        /// Callers pass this as the setup callback of StartUITask, so it runs before the task
        /// loads. Phase and return action stay fixed until the next setup, because nothing else in
        /// this class assigns _state.
        /// </summary>
        public void SetupForStart(DaoChangActivityState state, Action returnAction = null)
        {
            _state = state;
            _returnAction = returnAction;
            // The refresh queued in OnTick sets this flag to false. A failed refresh leaves it
            // false, so setting it here is what lets a restarted screen tick the challenge-count
            // countdown again.
            _needTickChallengeCount = true;
            // Drops actions queued during a previous run so a stale refresh request does not fire
            // once the screen comes back.
            _excuteNextSecond.Clear();
        }

        protected override void OnStop()
        {
            Debug.Log("BattleTeamUITask::OnStop");
            // Drops a pending guide-end handler so it cannot pause the guide screen after this
            // screen has stopped.
            eventOnUserGuideEnd = null;
            base.OnStop();
        }

        protected override void OnPause()
        {
            Debug.Log("BattleTeamUITask::OnPause");
            // Same reason as in OnStop: a handler armed before pausing must not run when the
            // screen resumes with different input.
            eventOnUserGuideEnd = null;
            base.OnPause();
        }

        /// <summary>
        /// Finds the layer by name or creates it from the prefab path. The base class's finish
        /// callback is added to the layer's events so it is told when the layer is ready.
        /// </summary>
        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            SceneManager sceneMgr = SceneManager.instance;
            _daoChangUILayer = sceneMgr.FindOrCreateLayer("DaoChangUIPrefab", ScreenLayerType.UI, ResourcePathHelper.GetResPath("DaoChangUIPrefab"));

            _daoChangUILayer.events += OnLayerLoadFinished;
        }

        /// <summary>
        /// Left empty because IsNeedUpdateDynamicDataCache returns false.
        /// </summary>
        protected override void UpdateDynamicDataCacheImpl()
        {
            //Do nothing
        }

        /// <summary>
        /// Adds the icon paths for the current phase, keyed by path, so the view can look them up
        /// in _spriteDict. Each add skips empty paths and keys already present, because
        /// Dictionary.Add throws on a duplicate key. Example: two rewards sharing one icon path
        /// produce a single entry.
        /// </summary>
        protected override void CollectAllSpriteForLoadDynamicRes(Dictionary<string, SpriteInfo> spriteDict)
        {
            switch (_state)
            {
                case DaoChangActivityState.DaoChangActivityState_Preparing:
                    {
                        // Preparing only needs the reward icons shown by
                        // UpdatePrepareUIDataToView.
                        var reward = _daoChangActivityInfo.GetCurrentActivityReward();
                        foreach (var info in reward)
                        {
                            if (!string.IsNullOrEmpty(info.IconPath) && 
                                !spriteDict.ContainsKey(info.IconPath))
                            {
                                spriteDict.Add(info.IconPath, new SpriteInfo(info.IconPath));
                            }
                        }
                    }
                    break;
                case DaoChangActivityState.DaoChangActivityState_Application:
                    {
                        var reward = _daoChangActivityInfo.GetCurrentActivityReward();
                        foreach (var info in reward)
                        {
                            if (!string.IsNullOrEmpty(info.IconPath) && !spriteDict.ContainsKey(info.IconPath))
                            {
                                spriteDict.Add(info.IconPath, new SpriteInfo(info.IconPath));
                            }
                        }
                        // Own card icons are collected as well. The apply dialog looks up the
                        // current team's icons from _spriteDict, and any that are missing come
                        // back as null slots.
                        var cardIconPathList = _daoChangActivityInfo.GetSelfCardIconPathes();
                        foreach (var path in cardIconPathList)
                        {
                            if (!string.IsNullOrEmpty(path) && !spriteDict.ContainsKey(path))
                            {
                                spriteDict.Add(path, new SpriteInfo(path));
                            }
                        }
                    }
                    break;
                case DaoChangActivityState.DaoChangActivityState_Fight:
                    {
                        // Matches the view. When the player has not applied, the fight and rest
                        // phases show the not-signed-up panel, which needs no sprites, so nothing
                        // is collected.
                        if (_daoChangActivityInfo.ApplicationFinished)
                        {
                            var info = _daoChangActivityInfo.CurrentActivityGroupInfo;
                            if (!string.IsNullOrEmpty(info.IconRes) &&
                                !spriteDict.ContainsKey(info.IconRes))
                            {
                                spriteDict.Add(info.IconRes, new SpriteInfo(info.IconRes));
                            }
                            // Collects reward icons for every grade, not only the current one, so
                            // the ranking reward panel can switch grades without another load.
                            CollectRankRewardDetailInfoRes(spriteDict);
                            // The ranking list shows the battle team cards of each listed player,
                            // so all of their icons are loaded up front.
                            CollectAllTeamPlayersCardRes(spriteDict);
                            var cardIconPathList = _daoChangActivityInfo.GetSelfCardIconPathes();
                            foreach (var path in cardIconPathList)
                            {
                                if (!string.IsNullOrEmpty(path) && !spriteDict.ContainsKey(path))
                                {
                                    spriteDict.Add(path, new SpriteInfo(path));
                                }
                            }
                        }
                    }
                    break;
                case DaoChangActivityState.DaoChangActivityState_Rest:
                    {
                        if (_daoChangActivityInfo.ApplicationFinished)
                        {
                            var info = _daoChangActivityInfo.CurrentActivityGroupInfo;
                            if (!string.IsNullOrEmpty(info.IconRes) &&
                                !spriteDict.ContainsKey(info.IconRes))
                            {
                                spriteDict.Add(info.IconRes, new SpriteInfo(info.IconRes));
                            }
                            // Rest has a reward-check button that opens the same ranking reward
                            // panel, so every grade's reward icons are needed here too.
                            CollectRankRewardDetailInfoRes(spriteDict);
                        }
                    }
                    break;
                case DaoChangActivityState.DaoChangActivityState_Settlement:
                    //Do nothing
                    break;
                default:
                    break;
            }
        }

        protected override void OnLoadResComplete()
        {
            // The log text is a fixed tag and does not affect behaviour.
            Debug.Log("AdventureUITask::OnLoadResComplete");

            SceneManager sceneMgr = SceneManager.instance;
            // The layer is pushed onto the scene stack before the controller is looked up, so the
            // controller lookup runs after the layer is on the stack.
            sceneMgr.PushStack(_daoChangUILayer);

            // Binding happens only while the controller is still null. This keeps handlers from
            // being added twice when the task loads again after a pause.
            if (_baseController == null)
            {
                // Passing true to GetComponentsInChildren includes inactive children, so the
                // controller is found even when its object starts hidden.
                var controllerArray = _daoChangUILayer.GetComponentsInChildren<DaoChangUIController>(true);
                if (controllerArray.Length == 0)
                {
                    throw new Exception("DaoChangUIController can not find");
                }
                // Only the first match is used. Setting it writes to the inherited _uiCtrl through
                // the property below.
                _baseController = controllerArray[0];
                _baseController.CommonRoot.eventOnInfoButtonClick += OnBaseUIInfoButtonClick;
                _baseController.CommonRoot.eventOnMainUIButtonClick += OnUIMainUIButtonClick;
                _baseController.CommonRoot.eventOnReturnButtonClick += OnBaseUIReturnButtonClick;
                _baseController.ExplainInfoRoot.eventOnCloseButtonClick += OnExplainInfoUICloseButtonClick;
                _baseController.ApplyRoot.eventOnSignUpButtonClick += OnApplyUISignUpButtonClick;
                _baseController.ApplyDialogRoot.eventOnConfirmButtonClick += OnApplyDialogUIConfirmButtonClick;
                _baseController.ApplyDialogRoot.eventOnCancelButtonClick += OnApplyDialogUICancelButtonClick;
                _baseController.ApplyDialogRoot.eventOnChangeBattleTeamButtonClick += OnApplyDialogUIChangeBattleTeamButtonClick;
                _baseController.FightRoot.eventOnBeginFightButtonClick += OnFightUIBeginFightButtonClick;
                _baseController.FightRoot.eventOnBuyFightCountButtonClick += OnFightUIBuyFightCountButtonClick;
                _baseController.FightRoot.eventOnCheckFightRecordButtonClick += OnFightUICheckFightRecordButtonClick;
                _baseController.FightRoot.eventOnCheckGroupRewardInfoButtonClick += OnFightUICheckGroupRewardInfoButtonClick;
                _baseController.FightDialogRoot.eventOnConfirmButtonClick += OnFightDialogUIConfirmButtonClick;
                _baseController.FightDialogRoot.eventOnChangeBattleTeamButtonClick += OnFightDialogUIChangeBattleTeamButtonClick;
                _baseController.FightDialogRoot.eventOnCancelButtonClick += OnFightDialogUICancelButtonClick;
                _baseController.FightChangeBattleTeamDialogRoot.eventOnConfirmButtonClick += OnFightChangeBattleTeamDialogUIConfirmButtonClick;
                _baseController.FightChangeBattleTeamDialogRoot.eventOnChangeBattleTeamButtonClick += OnFightChangeBattleTeamDialogUIGoToBattleTeamButtonClick;
                _baseController.FightChangeBattleTeamDialogRoot.eventOnCancelButtonClick += OnFightChangeBattleTeamDialogUICancelButtonClick;
                _baseController.CheckTheRankingRoot.eventOnGroupButtonClick += OnCheckTheRankingUIGroupButtonClick;
                _baseController.CheckTheRankingRoot.eventOnCancelButtonClick += OnCheckTheRankingUICancelButtonClick;
                _baseController.RestRoot.eventOnBattleRecordButtonClick += OnRestUIBattleRecordButtonClick;
                _baseController.RestRoot.eventOnCheckRewardButtonClick += OnRestUICheckRewardButtonClick;
                _baseController.SuperBuffTipsRoot.eventOnConfirmButtonClick += OnSuperBuffTipsUIConfirmButtonClick;
            }

            // The view is filled before input is unblocked, so the first click cannot hit an empty
            // panel.
            UpdateDynamicDataToView();
            UnblockUIInput();
        }

        /// <summary>
        /// Returning true makes the sprite set be rebuilt on every load, since the icons needed
        /// depend on the phase and the current activity data.
        /// </summary>
        protected override bool IsNeedReloadDynamicRes()
        {
            return true;
        }

        protected override bool IsNeedUpdateDynamicDataCache()
        {
            return false;
        }

        /// <summary>
        /// Hides every panel, then shows exactly one root for _state and fills it. For fight, rest
        /// and settlement, a player who has not applied sees the not-signed-up panel instead. After
        /// that, a user guide set up to start on screen load is launched.
        /// </summary>
        protected override void UpdateDynamicDataToViewImpl(string param = "")
        {
            _baseController.HideAllUI();

            switch (_state)
            {
                case DaoChangActivityState.DaoChangActivityState_Preparing:
                    _baseController.PrepareRoot.gameObject.SetActive(true);
                    UpdatePrepareUIDataToView();
                    break;
                case DaoChangActivityState.DaoChangActivityState_Application:
                    _baseController.ApplyRoot.gameObject.SetActive(true);
                    UpdateApplyUIDataToView();
                    break;
                case DaoChangActivityState.DaoChangActivityState_Fight:
                    if (_daoChangActivityInfo.ApplicationFinished)
                    {
                        _baseController.FightRoot.gameObject.SetActive(true);
                        UpdateFightUIDataToView();

                        // The super buff tips pop up on top of the fight panel each time it is
                        // refreshed while the buff state holds. They are closed through
                        // OnSuperBuffTipsUIConfirmButtonClick.
                        if (_daoChangActivityInfo.HasSuperBuffState())
                        {
                            _baseController.ShowSuperBuffTipsUI();
                        }
                    }
                    else
                    {
                        _baseController.DidNotSignUpRoot.gameObject.SetActive(true);
                        UpdateDidNotSignUpDataToView();
                    }
                    break;
                case DaoChangActivityState.DaoChangActivityState_Rest:
                    if (_daoChangActivityInfo.ApplicationFinished)
                    {
                        _baseController.RestRoot.gameObject.SetActive(true);
                        UpdateRestUIDataToView();
                    }
                    else
                    {
                        _baseController.DidNotSignUpRoot.gameObject.SetActive(true);
                        UpdateDidNotSignUpDataToView();
                    }
                    break;
                case DaoChangActivityState.DaoChangActivityState_Settlement:
                    if (_daoChangActivityInfo.ApplicationFinished)
                    {
                        _baseController.SettlementRoot.gameObject.SetActive(true);
                        UpdateSettlementUIDataToView();
                    }
                    else
                    {
                        _baseController.DidNotSignUpRoot.gameObject.SetActive(true);
                        UpdateDidNotSignUpDataToView();
                    }
                    break;
                default:
                    break;
            }

            var config = UserGuideUITask.QueryUserGuide(UserGuideUITask.GetLocationByUITaskName(typeof(DaoChangUITask).Name));
            if (config != null && config.IsActivateByUILoading)
            {
                // The guide blocks this screen's input while it starts, and its end callback
                // unblocks it.
                UserGuideUITask.LaunchUserGuide(config, null, () => BlockUIInput(), () => UnblockUIInput());
                // Armed here and fired by the next OnUserGuideEnd, which pauses the guide screen
                // when the player next clicks something.
                eventOnUserGuideEnd += () =>
                    {
                        UITaskManager.Instance.PauseUITask("UserGuideUITask");
                    };
            }
        }

        private void UpdatePrepareUIDataToView()
        {
            //准备期
            //活动开始时间
            DateTime time = _daoChangActivityInfo.GetCurrentStateEndTime();//注意这里是活动的结束时间而不是准备期结束的时间
            // The format string comes from the string table and gets year, month, day, hour and
            // minute as arguments 0 to 4, so the template decides their order and padding.
            _baseController.PrepareRoot.SetActivityStartTimeInfo(
                string.Format(
                    LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_TimeInfo").Value
                    , time.Year, time.Month, time.Day, time.Hour, time.Minute));

            //参赛要求
            _baseController.PrepareRoot.SetRequestInfo(_daoChangActivityInfo.CurrentActivityInfo.LimitedInfo);

            //活动奖励
            _baseController.PrepareRoot.SetActivityRewardItemInfo(
                _daoChangActivityInfo.GetCurrentActivityReward(),
                _spriteDict,
                OnItemSpriteIconClick);
        }

        private void UpdateApplyUIDataToView()
        {
            //报名期
            //报名截止时间
            DateTime time = _daoChangActivityInfo.GetCurrentStateEndTime();
            // This value is set once here; OnTick then rewrites the deadline every second from the
            // same countdown helper.
            _baseController.ApplyRoot.SetDeadlineTimeInfo(GetApplicationEndTimeCountDown());
            _baseController.ApplyRoot.SetDurationTimeInfo(_daoChangActivityInfo.GetApplyStateLastTime());

            //参赛要求
            _baseController.ApplyRoot.SetRequestCondInfo(_daoChangActivityInfo.CurrentActivityInfo.LimitedInfo);

            //活动奖励
            _baseController.ApplyRoot.SetActivityRewardItemInfo(
                _daoChangActivityInfo.GetCurrentActivityReward(),
                _spriteDict,
                OnItemSpriteIconClick);

            //当前队伍
            _baseController.ApplyRoot.SetApplicationState(_daoChangActivityInfo.ApplicationFinished);
            //对话框队伍情报
            var cardPathList = _daoChangActivityInfo.GetSelfCurrentTeamCardIconPathes();
            // The returned list has one slot per path, with null where no sprite was loaded, so
            // slots stay in line with card positions.
            List<SpriteInfo> cardSpriteList = GetSpriteListFromPathList(cardPathList);
            _baseController.ApplyDialogRoot.SetBattleTeamInfo(cardSpriteList);
            _baseController.ApplyDialogRoot.SetRequestCondInfo(_daoChangActivityInfo.CurrentActivityInfo.LimitedInfo);
        }

        private void UpdateFightUIDataToView()
        {
            //当前等级
            _baseController.FightRoot.SetFightDurationTimeInfo(_daoChangActivityInfo.GetFightAndRestStateLastTime());
            // This initial value is later refreshed each second by OnTick.
            _baseController.FightRoot.SetFightEndTimeInfo(GetFightEndTimeCountDown());
            SpriteInfo spriteInfo = null;
            ConfDaoChangActivityGroupInfo groupInfo = _daoChangActivityInfo.CurrentActivityGroupInfo;
            if (!string.IsNullOrEmpty(groupInfo.IconRes))
            {
                // TryGetValue leaves spriteInfo null on a miss, so a missing icon reaches
                // SetGroupLevelInfo as null rather than throwing.
                _spriteDict.TryGetValue(groupInfo.IconRes, out spriteInfo);
            }
            _baseController.FightRoot.SetGroupLevelInfo(groupInfo, spriteInfo);

            //超级BUFF倒计时
            string countDown = GetSuperBuffEndTimeCountDown();
            // The helper returns this zero string both when the buff has ended and when its end
            // time is DateTime.MaxValue, so either case hides the buff display.
            bool isShow = countDown != "00:00:00";
            DateTime commmonDateTime = _daoChangActivityInfo.SuperBuffEndTime;
            _baseController.FightRoot.SetSuperBuffInfo(isShow, countDown);

            //战意
            _baseController.FightRoot.SetButtonStateByFightCount(_daoChangActivityInfo.ReleaseChallengeCount);
            // With challenges left the panel shows the remaining count and the maximum. With none
            // it shows the recovery countdown, which is null when the recovery time is
            // DateTime.MaxValue.
            if (_daoChangActivityInfo.ReleaseChallengeCount > 0)
            {
                _baseController.FightRoot.SetFightCountInfo(_daoChangActivityInfo.ReleaseChallengeCount, _daoChangActivityInfo.MaxChallengeCount);
            }
            else
            {
                _baseController.FightRoot.SetFightCountRecoverInfo(GetChallengeCountRecoverCountDown());
            }

            //队伍排名
            _baseController.FightRoot.UpdateTeamRankingPlayers(_daoChangActivityInfo.CurrentActivityGroupInfo,
                _daoChangActivityInfo.PlayerList,
                GameClient.instance.playerContext.bjName);

            //对战对话框
            _baseController.FightDialogRoot.SetRequestCondInfo(_daoChangActivityInfo.CurrentActivityInfo.LimitedInfo);
            //己方队伍
            _baseController.FightDialogRoot.SetSelfTeamInfo(GameClient.instance.playerContext.bjName, _daoChangActivityInfo.GetSelfTeamRank(), GetSpriteListFromPathList(_daoChangActivityInfo.GetSelfBattleTeamCardIconPathes()));
            //对方队伍
            _baseController.FightDialogRoot.SetEnemyTeamInfo(_daoChangActivityInfo.GetNextEnemyInfo().Name, _daoChangActivityInfo.GetNextEnemyTeamRank(), GetSpriteListFromPathList(_daoChangActivityInfo.GetNextEnemyBattleTeamIconPathes()));

            //战阵调整对话框
            var cardPathList = _daoChangActivityInfo.GetSelfCurrentTeamCardIconPathes();
            // The change-team dialog shows the current team's cards. The fight dialog above shows
            // the saved battle team instead, and the two can differ.
            List<SpriteInfo> cardSpriteList = GetSpriteListFromPathList(cardPathList);
            _baseController.FightChangeBattleTeamDialogRoot.SetBattleTeamInfo(cardSpriteList);
            _baseController.FightChangeBattleTeamDialogRoot.SetRequestCondInfo(_daoChangActivityInfo.CurrentActivityInfo.LimitedInfo);
        }

        /// <summary>
        /// Fills the rest panel with the wait for the next fight, the player's battle totals, the
        /// grade the player will move to, and rewards adjusted by fight results.
        /// </summary>
        private void UpdateRestUIDataToView()
        {
            var deltaTime = _daoChangActivityInfo.GetCurrentActivitySettlementStartTime() - GameClient.instance.playerContext.CurrentServerTime;
            // TimeSpan.Days truncates toward zero, so this holds whenever less than a full day
            // separates now from the settlement start. Example: 23h 59m gives 0 and shows the
            // activity-end message; 30h gives 1 and shows the next-fight countdown.
            if (deltaTime.Days == 0)
            {
                _baseController.RestRoot.SetActivityEndInfo();
            }
            else
            {
                _baseController.RestRoot.SetNextFightTimeInfo(GetRestEndTimeCountDown(), _daoChangActivityInfo.GetFightAndRestStateLastTime());
            }
            var teamInfo = _daoChangActivityInfo.GetSelfTeamItemInfo();
            var changeState = _daoChangActivityInfo.GetSelfTeamRankChangeState();
            // Battles played are the sum of wins and losses, so a team with 4 wins and 2 losses
            // shows 6.
            _baseController.RestRoot.SetBattleCountInfo(teamInfo.WinCount + teamInfo.FailCount);
            _baseController.RestRoot.SetBattleWinCountInfo(teamInfo.WinCount);
            _baseController.RestRoot.SetTeamRankNumInfo(_daoChangActivityInfo.GetSelfTeamRank());
            _baseController.RestRoot.SetTotalScoreInfo(teamInfo.Score);
            SpriteInfo spriteInfo = null;
            // The grade shown is the one after the pending promotion or demotion, looked up by
            // group ID plus or minus one in GetGradeInfoAfterChange.
            ConfDaoChangActivityGroupInfo groupInfo = GetGradeInfoAfterChange();
            if (groupInfo.IconRes != null)
            {
                _spriteDict.TryGetValue(groupInfo.IconRes, out spriteInfo);
            }
            _baseController.RestRoot.SetGroupLevelInfo(groupInfo, spriteInfo, GetCurrentGradeChangeInfo());

            // Rewards here come from the fight-result variant, unlike the other phases, which use
            // the plain current activity reward.
            _baseController.RestRoot.SetActivityRewardItemInfo(_daoChangActivityInfo.GetCurrentActivityRewardWithFightResult(), _spriteDict, OnItemSpriteIconClick);
            
        }

        private void UpdateSettlementUIDataToView()
        {
            //下次活动开始时间
            _baseController.SettlementRoot.SetNextActivityStartTimeInfo(GetSettlementEndTimeCountDown());
            // The three lists are passed in a fixed order (silver, gold, diamond) and the root
            // decides how they are laid out.
            _baseController.SettlementRoot.UpdateRankListInfo(_daoChangActivityInfo.SilverRankList, _daoChangActivityInfo.GoldRankList, _daoChangActivityInfo.DiamondRankList);
        }

        private void UpdateDidNotSignUpDataToView()
        {
            // The root receives the activity's next start time info directly, with no countdown
            // formatting done here.
            _baseController.DidNotSignUpRoot.SetNextFightStartTimeInfo(_daoChangActivityInfo.GetNextActivityStartTimeInfo());
        }

        /// <summary>
        /// Gives the time left until the current phase ends as hours, minutes and seconds, with
        /// days folded into the hours. Example: 1 day 2h 3m 4s left gives "26:03:04". At or past
        /// the end it gives "00:00:00". The "00" format pads to at least two digits, so 100 or more
        /// hours show three digits.
        /// </summary>
        private string GetApplicationEndTimeCountDown()
        {
            var now = GameClient.instance.playerContext.CurrentServerTime;
            DateTime time = _daoChangActivityInfo.GetCurrentStateEndTime();
            if (now >= time)
            {
                return "00:00:00";
            }
            var delta = time - now;
            return string.Format("{0:00}:{1:00}:{2:00}", delta.Days * 24 + delta.Hours, delta.Minutes, delta.Seconds);
        }

        /// <summary>
        /// Same calculation as the application countdown, also measured to the current phase's end
        /// time. It is used for the fight panel's end time.
        /// </summary>
        private string GetFightEndTimeCountDown()
        {
            var now = GameClient.instance.playerContext.CurrentServerTime;
            DateTime time = _daoChangActivityInfo.GetCurrentStateEndTime();
            if (now >= time)
            {
                return "00:00:00";
            }
            var delta = time - now;
            return string.Format("{0:00}:{1:00}:{2:00}", delta.Days * 24 + delta.Hours, delta.Minutes, delta.Seconds);
        }

        /// <summary>
        /// Same format as the other countdowns, but measured to the super buff end time. A value of
        /// DateTime.MaxValue is treated like an expired buff and returns zeros, which the callers
        /// read as "hide the buff".
        /// </summary>
        private string GetSuperBuffEndTimeCountDown()
        {
            var now = GameClient.instance.playerContext.CurrentServerTime;
            DateTime time = _daoChangActivityInfo.SuperBuffEndTime;
            if (now >= time || time == DateTime.MaxValue)
            {
                return "00:00:00";
            }
            var delta = time - now;
            return string.Format("{0:00}:{1:00}:{2:00}", delta.Days * 24 + delta.Hours, delta.Minutes, delta.Seconds);
        }

        /// <summary>
        /// Unlike the other countdowns, this returns null when the recovery time is
        /// DateTime.MaxValue. OnTick relies on that null to tell "no recovery scheduled" apart from
        /// "recovery due now" (zeros), and only the zeros case queues a refresh.
        /// </summary>
        private string GetChallengeCountRecoverCountDown()
        {
            var now = GameClient.instance.playerContext.CurrentServerTime;
            DateTime time = _daoChangActivityInfo.ChallengeCountRecoverTime;
            if (time == DateTime.MaxValue)
            {
                return null;
            }
            if (now >= time)
            {
                return "00:00:00";
            }
            var delta = time - now;
            return string.Format("{0:00}:{1:00}:{2:00}", delta.Days * 24 + delta.Hours, delta.Minutes, delta.Seconds);
        }

        /// <summary>
        /// The hours here use "{0}" with no padding, so 5 hours shows as "5:03:04" while the other
        /// countdowns show "05:03:04". The zero case still returns the padded "00:00:00".
        /// </summary>
        private string GetRestEndTimeCountDown()
        {
            var now = GameClient.instance.playerContext.CurrentServerTime;
            DateTime time = _daoChangActivityInfo.GetCurrentStateEndTime();
            if (now >= time)
            {
                return "00:00:00";
            }
            var delta = time - now;
            return string.Format("{0}:{1:00}:{2:00}", delta.Days * 24 + delta.Hours, delta.Minutes, delta.Seconds);
        }

        /// <summary>
        /// Counts down to the end of the settlement phase, which the settlement panel shows as the
        /// time until the next activity starts.
        /// </summary>
        private string GetSettlementEndTimeCountDown()
        {
            var now = GameClient.instance.playerContext.CurrentServerTime;
            DateTime time = _daoChangActivityInfo.GetCurrentStateEndTime();
            if (now >= time)
            {
                return "00:00:00";
            }
            var delta = time - now;
            return string.Format("{0:00}:{1:00}:{2:00}", delta.Days * 24 + delta.Hours, delta.Minutes, delta.Seconds);
        }

        /// <summary>
        /// Builds the grade-change message from the sign of the rank change state: below zero uses
        /// the group one ID lower, zero the current group, above zero the group one ID higher.
        /// Example: current group ID 3 and state -1 put group 2's description into the reduce
        /// template. Keep this mapping in step with GetGradeInfoAfterChange so the icon and text
        /// agree.
        /// </summary>
        private string GetCurrentGradeChangeInfo()
        {
            var changeState = _daoChangActivityInfo.GetSelfTeamRankChangeState();
            string gradeName = null;
            if (changeState < 0)
            {
                // A group ID with no config entry would make .GroupDesc fail here, so the lowest
                // and highest groups rely on the change state never pointing beyond them.
                gradeName = LogicDataHelper.ConfigDataLoader.GetDaoChangActivityGroupInfo(_daoChangActivityInfo.CurrentActivityGroupInfo.ID - 1).GroupDesc;
                return string.Format(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("DaoChangActivityGroupReduceInfo").Value, gradeName);
            }
            if (changeState == 0)
            {
                gradeName = _daoChangActivityInfo.CurrentActivityGroupInfo.GroupDesc;
                return string.Format(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("DaoChangActivityGroupKeepInfo").Value, gradeName);
            }
            gradeName = LogicDataHelper.ConfigDataLoader.GetDaoChangActivityGroupInfo(_daoChangActivityInfo.CurrentActivityGroupInfo.ID + 1).GroupDesc;
            return string.Format(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("DaoChangActivityGroupUpgradeInfo").Value, gradeName);
        }

        /// <summary>
        /// Uses the same sign rule as GetCurrentGradeChangeInfo, but returns the config record
        /// itself, whose icon and data go to the rest panel.
        /// </summary>
        private ConfDaoChangActivityGroupInfo GetGradeInfoAfterChange()
        {
            var changeState = _daoChangActivityInfo.GetSelfTeamRankChangeState();
            if (changeState < 0)
            {
                return LogicDataHelper.ConfigDataLoader.GetDaoChangActivityGroupInfo(_daoChangActivityInfo.CurrentActivityGroupInfo.ID - 1);
            }
            if (changeState == 0)
            {
                return _daoChangActivityInfo.CurrentActivityGroupInfo;
            }
            return LogicDataHelper.ConfigDataLoader.GetDaoChangActivityGroupInfo(_daoChangActivityInfo.CurrentActivityGroupInfo.ID + 1);
        }

        /// <summary>
        /// Maps each path to its loaded sprite in order. Empty paths and paths missing from
        /// _spriteDict give null entries rather than being skipped, so the output always has the
        /// same length as the input.
        /// </summary>
        private List<SpriteInfo> GetSpriteListFromPathList(List<string> pathList)
        {
            List<SpriteInfo> spriteList = new List<SpriteInfo>();
            foreach (var path in pathList)
            {
                SpriteInfo spriteInfo = null;
                if (!string.IsNullOrEmpty(path))
                {
                    _spriteDict.TryGetValue(path, out spriteInfo);
                }
                spriteList.Add(spriteInfo);
            }
            return spriteList;
        }

        /// <summary>
        /// Walks every configured group key and, for each, the grade reward detail map. Each value
        /// there is a list of reward items, and every non-empty, unseen icon path is added to the
        /// dictionary.
        /// </summary>
        private void CollectRankRewardDetailInfoRes(Dictionary<string, SpriteInfo> spriteDic)
        {
            var groupInfoMap = LogicDataHelper.ConfigDataLoader.GetDaoChangActivityGroupInfoMap();
            foreach (var groupInfoKV in groupInfoMap)
            {
                var gradeDic = _daoChangActivityInfo.GetCurrentActivityGradeRewardDetailInfo(groupInfoKV.Key);
                foreach (var enemyKV in gradeDic)
                {
                    foreach (var rewardItemInfo in enemyKV.Value)
                    {
                        if (!string.IsNullOrEmpty(rewardItemInfo.IconPath) && !spriteDic.ContainsKey(rewardItemInfo.IconPath))
                        {
                            spriteDic.Add(rewardItemInfo.IconPath, new SpriteInfo(rewardItemInfo.IconPath));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For each player in the ranking list, collects the icon paths of that player's battle
        /// team cards, with the same empty and duplicate checks.
        /// </summary>
        private void CollectAllTeamPlayersCardRes(Dictionary<string, SpriteInfo> spriteDic)
        {
            foreach (var playerInfo in _daoChangActivityInfo.PlayerList)
            {
                var pathList = _daoChangActivityInfo.GetPlayerBattleTeamIconPathes(playerInfo);
                foreach (var path in pathList)
                {
                    if (!string.IsNullOrEmpty(path) && !spriteDic.ContainsKey(path))
                    {
                        spriteDic.Add(path, new SpriteInfo(path));
                    }
                }
            }
        }

        /// <summary>
        /// Queued actions run at the start of the next once-per-second pass in OnTick and are then
        /// cleared, so each runs once.
        /// </summary>
        private void AddExcuteNextSecond(Action action)
        {
            _excuteNextSecond.Add(action);
        }

        /// <summary>
        /// Leaves the screen when no return action was given. It blocks input, requests the info
        /// the next screen needs, and only pauses this screen and starts PVEEventUITask with the
        /// response once the request succeeds. On failure a tip is shown and this screen stays
        /// active.
        /// </summary>
        private void DefaultReturnAction()
        {
            BlockUIInput();
            JuxianzhuangActiveInfoReqNetTask netTask = new JuxianzhuangActiveInfoReqNetTask();
            netTask.onStop += (task) => 
            {
                UnblockUIInput();
                var returnTask = task as JuxianzhuangActiveInfoReqNetTask;
                if (returnTask.isSuccess)
                {
                    Pause();
                    // The response message goes straight into the next task's setup, so that
                    // screen opens with data already loaded.
                    UITaskManager.Instance.StartUITask<PVEEventUITask>(typeof(PVEEventUITask).Name, (startTask) => startTask.SetupForStart(returnTask.Msg));
                }
                else
                {
                    if (returnTask.isRelogin)
                    {
                        // A relogin failure and any other failure show different string-table
                        // tips. The same split is used by every request in this class.
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, 2);
                    }
                    else
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, 2);
                    }
                }
            };
            netTask.Start();
        }

        private void OnBaseUIInfoButtonClick()
        {
            // The shared guard: clicks are ignored unless the task is running and input is
            // unblocked, so clicks during a request, a guide start, or after pausing do nothing.
            if (state != TaskState.Running || isBlockedInput)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("FunctionButton");
            // Every handler calls this after its guard, so a click both finishes any pending guide
            // step and may start the next one.
            OnUserGuideEnd();

            _baseController.ShowExplainInfoUI();
        }

        private void OnExplainInfoUICloseButtonClick()
        {
            if (state != TaskState.Running || isBlockedInput)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("FunctionButton");
            OnUserGuideEnd();

            _baseController.HideExplainInfoUI();
        }

        /// <summary>
        /// Leaves the screen. With a caller-supplied return action, this task pauses before the
        /// action runs. Otherwise the default path pauses only after its request succeeds.
        /// </summary>
        private void OnBaseUIReturnButtonClick()
        {
            if (state != TaskState.Running || isBlockedInput)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("FunctionButton");
            OnUserGuideEnd();

            if (_returnAction != null)
            {
                Pause();
                _returnAction();
            }
            else
            {
                DefaultReturnAction();
            }
        }

        /// <summary>
        /// Compares the server time against the current phase end before opening the sign-up
        /// dialog. If the application phase is over, it shows a timeout tip and leaves the screen
        /// instead.
        /// </summary>
        private void OnApplyUISignUpButtonClick()
        {
            if (state != TaskState.Running || isBlockedInput)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("FunctionButton");
            OnUserGuideEnd();

            if (GameClient.instance.playerContext.CurrentServerTime >= _daoChangActivityInfo.GetCurrentStateEndTime())
            {
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("DaoChangActivity_ApplyTimeOut", "DaoChangActivity_ApplyTimeOut").Value, 2);
                if (_returnAction != null)
                {
                    Pause();
                    _returnAction();
                }
                else
                {
                    DefaultReturnAction();
                }
                return;
            }

            _baseController.ShowApplyDialogUI();
        }

        /// <summary>
        /// Confirms sign-up. The condition is checked first and a failure keeps the dialog open.
        /// The dialog is then hidden before the deadline is checked again, because the time may
        /// have run out while it was open.
        /// </summary>
        private void OnApplyDialogUIConfirmButtonClick()
        {
            if (state != TaskState.Running || isBlockedInput)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("FunctionButton");
            OnUserGuideEnd();

            if (!_daoChangActivityInfo.CheckApplicationCondition(null))
            {
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("DaoChangActivity_ApplyConditionNotEnough", "DaoChangActivity_ApplyConditionNotEnough").Value, 2);
                return;
            }

            _baseController.HideApplyDialogUI();
            if (GameClient.instance.playerContext.CurrentServerTime >= _daoChangActivityInfo.GetCurrentStateEndTime())
            {
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("DaoChangActivity_ApplyTimeOut", "DaoChangActivity_ApplyTimeOut").Value, 2);
                if (_returnAction != null)
                {
                    Pause();
                    _returnAction();
                }
                else
                {
                    DefaultReturnAction();
                }
                return;
            }

            // Input stays blocked until onStop, so double-clicking confirm cannot send a second
            // application.
            BlockUIInput();
            var netTask = new DaoChangApplicationReqNetTask();
            netTask.onStop += (task) => 
            {
                var returnTask = task as DaoChangApplicationReqNetTask;
                UnblockUIInput();
                if (netTask.isSuccess)
                {
                    // Result codes 0 and 1 both mark the player as applied. 2 reports unmet
                    // conditions, 3 reports the deadline and leaves the screen, and any other
                    // value is ignored without a tip.
                    switch (returnTask.ApplyResult)
                    {
                        case 0:
                        case 1:
                            // Only the panel's applied flag is changed; the rest of the view is
                            // not refreshed here.
                            _baseController.ApplyRoot.SetApplicationState(true);
                            TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("DaoChangActivity_ApplySuccess", "DaoChangActivity_ApplySuccess").Value, 2);
                            break;
                        case 2:
                            TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("DaoChangActivity_ApplyConditionNotEnough", "DaoChangActivity_ApplyConditionNotEnough").Value, 2);
                            break;
                        case 3:
                            TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("DaoChangActivity_ApplyTimeOut", "DaoChangActivity_ApplyTimeOut").Value, 2);
                            if (_returnAction != null)
                            {
                                Pause();
                                _returnAction();
                            }
                            else
                            {
                                DefaultReturnAction();
                            }
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    if (returnTask.isRelogin)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, 2);
                    }
                    else
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, 2);
                    }
                }
            };
            netTask.Start();
        }

        private void OnApplyDialogUICancelButtonClick()
        {
            if (state != TaskState.Running || isBlockedInput)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("FunctionButton");
            OnUserGuideEnd();

            _baseController.HideApplyDialogUI();
        }

        /// <summary>
        /// Hides the dialog and pauses this screen before opening the team editor set up for this
        /// activity's team. This screen refreshes from its own data when it loads again.
        /// </summary>
        private void OnApplyDialogUIChangeBattleTeamButtonClick()
        {
            if (state != TaskState.Running || isBlockedInput)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("FunctionButton");
            OnUserGuideEnd();

            _baseController.HideApplyDialogUI();

            Pause();
            UITaskManager.Instance.StartUITask<BattleTeamUITask>(typeof(BattleTeamUITask).Name, (task) =>
            {
                task.SetupForStartByDaoChangChangeTeamSelfTeam();
            });
        }

        /// <summary>
        /// Repeats the phase-end check on the client, so the fight dialog cannot open after the
        /// fight phase has ended.
        /// </summary>
        private void OnFightUIBeginFightButtonClick()
        {
            if (state != TaskState.Running || isBlockedInput)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("FunctionButton");
            OnUserGuideEnd();

            if (GameClient.instance.playerContext.CurrentServerTime >= _daoChangActivityInfo.GetCurrentStateEndTime())
            {
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("DaoChangActivity_FightTimeOut", "DaoChangActivity_FightTimeOut").Value, 2);
                if (_returnAction != null)
                {
                    Pause();
                    _returnAction();
                }
                else
                {
                    DefaultReturnAction();
                }
                return;
            }

            _baseController.ShowFightDialogUI();
        }

        private void OnFightUIBuyFightCountButtonClick()
        {
            if (state != TaskState.Running || isBlockedInput)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("FunctionButton");
            OnUserGuideEnd();

            // Opens the purchase confirmation; the actual checks and request happen in
            // OnChallegenCountRefreshConfirm.
            ShowWindowForChallengeCountRefresh();
        }

        /// <summary>
        /// Reads the cost, the count granted per purchase, how many purchases have been used, and
        /// the maximum, then passes them to the tips window for display. The window's confirm is
        /// routed to OnChallegenCountRefreshConfirm.
        /// </summary>
        private void ShowWindowForChallengeCountRefresh()
        {
            int moneyCost = LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_DaoChangActivityChallengeCountRefreshCost).Value;
            int refreshCount = LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_DaoChangActivityPurcharseChallengeCount).Value;
            int currUsedCount = _daoChangActivityInfo.ChallengeCountPurchaseCount;
            int maxUsefulCount = LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_DaoChangActivityChallengeCountRefreshNumMax).Value;
            UITaskManager.Instance.StartUITask<TipsWindowUITask>(typeof(TipsWindowUITask).Name, (task) => 
                {
                    task.SetupForDaoChangActivityChallengeCountRefresh(moneyCost, refreshCount, currUsedCount, maxUsefulCount);
                    task.SetEventOnConfirm(OnChallegenCountRefreshConfirm);
                });
        }

        /// <summary>
        /// Runs when the tips window confirms. It re-reads the same four values instead of
        /// capturing them, then checks in order: purchases used up, not enough gold, challenges
        /// still left. Only after all three pass does it send the purchase request. Example:
        /// maximum 3 and 3 used stops at the first check.
        /// </summary>
        private void OnChallegenCountRefreshConfirm()
        {
            int moneyCost = LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_DaoChangActivityChallengeCountRefreshCost).Value;
            int refreshCount = LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_DaoChangActivityPurcharseChallengeCount).Value;
            int currUsedCount = _daoChangActivityInfo.ChallengeCountPurchaseCount;
            int maxUsefulCount = LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_DaoChangActivityChallengeCountRefreshNumMax).Value;
            
            // The stop only triggers when the used count equals the configured maximum exactly.
            if (currUsedCount == maxUsefulCount)
            {
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("DaoChangActivityChallengeCountRefreshTimeMax", "DaoChangActivityChallengeCountRefreshTimeMax").Value, 2);
                return;
            }

            if (GameClient.instance.playerContext.goldMoney < moneyCost)
            {
                // Opens the lack-of-money box. Its first callback restarts this screen with the
                // same phase and return action, and its second pauses this screen.
                UITaskManager.Instance.StartUITask<LackMoneyMsgBoxUITask>(typeof(LackMoneyMsgBoxUITask).Name, (task) => 
                {
                    task.SetupForStart(
                        () => UITaskManager.Instance.StartUITask<DaoChangUITask>(typeof(DaoChangUITask).Name, pveInstanceLevelsTask => pveInstanceLevelsTask.SetupForStart(_state, _returnAction)),
                        () => {
                        Pause();                       
                    });
                });
                return;
            }

            // Buying is refused while any challenge remains, so a purchase is only sent at zero.
            // The server's -3 result below covers the same case.
            if (_daoChangActivityInfo.ReleaseChallengeCount != 0)
            {
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("DaoChangActivityChallengeCountRefreshNotNecessary", "DaoChangActivityChallengeCountRefreshNotNecessary").Value, 2);
                return;
            }

            BlockUIInput();
            var netTask = new DaoChangChallengeCountPurchaseReqNetTask();
            netTask.onStop += (task) =>
            {
                UnblockUIInput();
                var returnTask = task as DaoChangChallengeCountPurchaseReqNetTask;
                if (returnTask.isSuccess)
                {
                    if (returnTask.Result == -3)
                    {
                        //已经有战意了
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("DaoChangActivityChallengeCountRefreshNotNecessary", "DaoChangActivityChallengeCountRefreshNotNecessary").Value, 2);
                    }
                    else if(returnTask.Result == 0)
                    {
                        // The count and button state are read back from the shared activity info,
                        // not from the response, and the recovery countdown is not redrawn here.
                        _baseController.FightRoot.SetFightCountInfo(_daoChangActivityInfo.ReleaseChallengeCount, _daoChangActivityInfo.MaxChallengeCount);
                        _baseController.FightRoot.SetButtonStateByFightCount(_daoChangActivityInfo.ReleaseChallengeCount);
                    }
                }
                else
                {
                    if (returnTask.isRelogin)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, 2);
                    }
                    else
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, 2);
                    }
                }
            };
            netTask.Start();
        }

        /// <summary>
        /// Fetches this activity's PVP record list and, on success, opens the replay list tagged
        /// "DaoChangPvp". This screen is not paused first.
        /// </summary>
        private void OnFightUICheckFightRecordButtonClick()
        {
            if (state != TaskState.Running || isBlockedInput)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("FunctionButton");
            OnUserGuideEnd();

            BlockUIInput();
            PVPRecordListReqNetTask netTask = new PVPRecordListReqNetTask(PVPFightType.PVPFightType_DaoChang);
            netTask.onStop += (task) => 
            {
                // Uses the captured netTask rather than casting the callback argument; it is the
                // request object this handler created.
                var returnTask = netTask;
                UnblockUIInput();
                if (returnTask.isSuccess)
                {
                    UITaskManager.Instance.StartUITask<PvpArenaRelplayListUITask>(typeof(PvpArenaRelplayListUITask).Name, (newTask) => newTask.SetupForStart(returnTask.Msg, "DaoChangPvp"));
                }
                else
                {
                    if (returnTask.isRelogin)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, 2);
                    }
                    else
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, 2);
                    }
                }
            };
            netTask.Start();
        }

        /// <summary>
        /// Prepares the ranking reward panel before showing it: it loads the rewards for the
        /// default selected grade, resets the button selection to match, and sets the current
        /// group's icon and info.
        /// </summary>
        private void OnFightUICheckGroupRewardInfoButtonClick()
        {
            if (state != TaskState.Running || isBlockedInput)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("FunctionButton");
            OnUserGuideEnd();

            int gradeId = _baseController.CheckTheRankingRoot.GetDefaultSelectedButtonGradeId();
            _baseController.CheckTheRankingRoot.UpdateTeamRankRewardInfoList(_daoChangActivityInfo.GetCurrentActivityGradeRewardDetailInfo(gradeId), _spriteDict, OnItemSpriteIconClick);
            _baseController.CheckTheRankingRoot.SetDefaultSelectedButtonState();

            SpriteInfo spriteInfo = null;
            ConfDaoChangActivityGroupInfo groupInfo = _daoChangActivityInfo.CurrentActivityGroupInfo;
            if (!string.IsNullOrEmpty(groupInfo.IconRes))
            {
                _spriteDict.TryGetValue(groupInfo.IconRes, out spriteInfo);
            }
            _baseController.CheckTheRankingRoot.SetGroupLevelInfo(groupInfo, spriteInfo);

            _baseController.ShowCheckTheRankingUI();
        }

        /// <summary>
        /// Starts a fight with the saved battle team. It turns the team's card IDs into config
        /// records for the condition check, checks the phase deadline, then requests a fight
        /// verification against the next enemy. On success it opens the battle screen.
        /// </summary>
        private void OnFightDialogUIConfirmButtonClick()
        {
            if (state != TaskState.Running || isBlockedInput)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("FunctionButton");
            OnUserGuideEnd();

            List<ConfCardInfo> cardList = new List<ConfCardInfo>();
            // Each card ID is looked up in config, so the list has the same order and length as
            // the team's card ID list.
            _daoChangActivityInfo.GetSelfTeamItemInfo().CardIdList.ForEach(
                (cardId) => 
                {
                    cardList.Add(LogicDataHelper.ConfigDataLoader.GetCardInfo(cardId));
                });
            if (!_daoChangActivityInfo.CheckApplicationCondition(cardList))
            {
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("DaoChangActivity_FightConditionNotEnough", "DaoChangActivity_FightConditionNotEnough").Value, 2);
                return;
            }

            if (GameClient.instance.playerContext.CurrentServerTime >= _daoChangActivityInfo.GetCurrentStateEndTime())
            {
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("DaoChangActivity_FightTimeOut", "DaoChangActivity_FightTimeOut").Value, 2);
                if (_returnAction != null)
                {
                    _baseController.HideFightDialogUI();
                    Pause();
                    _returnAction();
                }
                else
                {
                    DefaultReturnAction();
                }
                return;
            }

            BlockUIInput();
            // The enemy is read once before the request, so the battle screen gets the same enemy
            // name that the request's user ID belongs to.
            ProDaoChangPlayerRankInfo enemyInfo = _daoChangActivityInfo.GetNextEnemyInfo();
            var netTask = new DaoChangPVPFightResultVerifyReqNetTask(enemyInfo.UserId, false);
            netTask.onStop += (task) => 
            {
                var returnTask = task as DaoChangPVPFightResultVerifyReqNetTask;
                UnblockUIInput();
                if (returnTask.isSuccess)
                {
                    _baseController.HideFightDialogUI();
                    Pause();
                    // This task's type is passed to the battle task together with the fight and
                    // drop info from the response.
                    UITaskManager.Instance.StartUITask<PvpBattleTask>(typeof(PvpBattleTask).Name, (battleTask) => 
                        battleTask.SetupForStart(returnTask.Msg.FightInfo, returnTask.Msg.DropInfo, GameClient.instance.playerContext.bjName, enemyInfo.Name, 0, this.GetType(), null));
                }
                else
                {
                    if (returnTask.isRelogin)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, 2);
                    }
                    else
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, 2);
                    }
                }
            };
            netTask.Start();
        }

        /// <summary>
        /// Opens the change-team dialog on top of the fight dialog, which stays open beneath it.
        /// </summary>
        private void OnFightDialogUIChangeBattleTeamButtonClick()
        {
            if (state != TaskState.Running || isBlockedInput)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("FunctionButton");
            OnUserGuideEnd();

            _baseController.ShowFightChangeBattleTeamDialogUI();
        }

        private void OnFightDialogUICancelButtonClick()
        {
            if (state != TaskState.Running || isBlockedInput)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("FunctionButton");
            OnUserGuideEnd();

            _baseController.HideFightDialogUI();
        }

        /// <summary>
        /// Closes both dialogs and pauses this screen before opening the team editor, so neither
        /// dialog is still showing when the player returns.
        /// </summary>
        private void OnFightChangeBattleTeamDialogUIGoToBattleTeamButtonClick()
        {
            if (state != TaskState.Running || isBlockedInput)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("FunctionButton");
            OnUserGuideEnd();

            _baseController.HideFightChangeBattleTeamDialogUI();
            _baseController.HideFightDialogUI();

            Pause();
            UITaskManager.Instance.StartUITask<BattleTeamUITask>(typeof(BattleTeamUITask).Name, (task) =>
            {
                task.SetupForStartByDaoChangChangeTeamSelfTeam();
            });
        }

        /// <summary>
        /// Same flow as the fight dialog's confirm, but the condition check passes null instead of
        /// a card list and the request is sent with true rather than false. On success both dialogs
        /// are closed before the battle starts.
        /// </summary>
        private void OnFightChangeBattleTeamDialogUIConfirmButtonClick()
        {
            if (state != TaskState.Running || isBlockedInput)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("FunctionButton");
            OnUserGuideEnd();

            // A failed check keeps both dialogs open so the player can still go and edit the team.
            if (!_daoChangActivityInfo.CheckApplicationCondition(null))
            {
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("DaoChangActivity_FightConditionNotEnough", "DaoChangActivity_FightConditionNotEnough").Value, 2);
                return;
            }

            if (GameClient.instance.playerContext.CurrentServerTime >= _daoChangActivityInfo.GetCurrentStateEndTime())
            {
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("DaoChangActivity_FightTimeOut", "DaoChangActivity_FightTimeOut").Value, 2);
                if (_returnAction != null)
                {
                    _baseController.HideFightChangeBattleTeamDialogUI();
                    _baseController.HideFightDialogUI();
                    Pause();
                    _returnAction();
                }
                else
                {
                    DefaultReturnAction();
                }
                return;
            }

            BlockUIInput();
            ProDaoChangPlayerRankInfo enemyInfo = _daoChangActivityInfo.GetNextEnemyInfo();
            var netTask = new DaoChangPVPFightResultVerifyReqNetTask(enemyInfo.UserId, true);
            netTask.onStop += (task) =>
            {
                var returnTask = task as DaoChangPVPFightResultVerifyReqNetTask;
                UnblockUIInput();
                if (returnTask.isSuccess)
                {
                    _baseController.HideFightChangeBattleTeamDialogUI();
                    _baseController.HideFightDialogUI();
                    Pause();
                    UITaskManager.Instance.StartUITask<PvpBattleTask>(typeof(PvpBattleTask).Name, (battleTask) =>
                            battleTask.SetupForStart(returnTask.Msg.FightInfo, returnTask.Msg.DropInfo, GameClient.instance.playerContext.bjName, enemyInfo.Name, 0, this.GetType(), null));
                }
                else
                {
                    if (returnTask.isRelogin)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, 2);
                    }
                    else
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, 2);
                    }
                }
            };
            netTask.Start();
        }

        private void OnFightChangeBattleTeamDialogUICancelButtonClick()
        {
            if (state != TaskState.Running || isBlockedInput)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("FunctionButton");
            OnUserGuideEnd();

            _baseController.HideFightChangeBattleTeamDialogUI();
        }

        /// <summary>
        /// The button index is zero-based and grade IDs are not: index 0 asks for grade ID 1, index
        /// 2 for grade ID 3.
        /// </summary>
        private void OnCheckTheRankingUIGroupButtonClick(int index)
        {
            if (state != TaskState.Running || isBlockedInput)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("FunctionButton");
            OnUserGuideEnd();

            _baseController.CheckTheRankingRoot.UpdateTeamRankRewardInfoList(_daoChangActivityInfo.GetCurrentActivityGradeRewardDetailInfo(index + 1), _spriteDict, OnItemSpriteIconClick);
        }

        private void OnCheckTheRankingUICancelButtonClick()
        {
            if (state != TaskState.Running || isBlockedInput)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("FunctionButton");
            OnUserGuideEnd();

            _baseController.HideCheckTheRankingUI();
        }

        /// <summary>
        /// Uses the same panel setup as the fight phase's reward button, so both phases show the
        /// panel starting from the default grade.
        /// </summary>
        private void OnRestUICheckRewardButtonClick()
        {
            if (state != TaskState.Running || isBlockedInput)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("FunctionButton");
            OnUserGuideEnd();

            int gradeId = _baseController.CheckTheRankingRoot.GetDefaultSelectedButtonGradeId();
            _baseController.CheckTheRankingRoot.UpdateTeamRankRewardInfoList(_daoChangActivityInfo.GetCurrentActivityGradeRewardDetailInfo(gradeId), _spriteDict, OnItemSpriteIconClick);
            _baseController.CheckTheRankingRoot.SetDefaultSelectedButtonState();

            SpriteInfo spriteInfo = null;
            ConfDaoChangActivityGroupInfo groupInfo = _daoChangActivityInfo.CurrentActivityGroupInfo;
            if (!string.IsNullOrEmpty(groupInfo.IconRes))
            {
                _spriteDict.TryGetValue(groupInfo.IconRes, out spriteInfo);
            }
            _baseController.CheckTheRankingRoot.SetGroupLevelInfo(groupInfo, spriteInfo);

            _baseController.ShowCheckTheRankingUI();
        }

        /// <summary>
        /// Same request and replay list as the fight phase's record button.
        /// </summary>
        private void OnRestUIBattleRecordButtonClick()
        {
            if (state != TaskState.Running || isBlockedInput)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("FunctionButton");
            OnUserGuideEnd();

            BlockUIInput();
            PVPRecordListReqNetTask netTask = new PVPRecordListReqNetTask(PVPFightType.PVPFightType_DaoChang);
            netTask.onStop += (task) => 
            {
                var returnTask = netTask;
                UnblockUIInput();
                if (returnTask.isSuccess)
                {
                    UITaskManager.Instance.StartUITask<PvpArenaRelplayListUITask>(typeof(PvpArenaRelplayListUITask).Name, (newTask) => newTask.SetupForStart(returnTask.Msg, "DaoChangPvp"));
                }
                else
                {
                    if (returnTask.isRelogin)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, 2);
                    }
                    else
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, 2);
                    }
                }
            };
            netTask.Start();
        }

        /// <summary>
        /// Only hides the tips. They appear again the next time the fight view is refreshed while
        /// the buff state holds.
        /// </summary>
        private void OnSuperBuffTipsUIConfirmButtonClick()
        {
            if (state != TaskState.Running || isBlockedInput)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("FunctionButton");
            OnUserGuideEnd();

            _baseController.HideSuperBuffTipsUI();
        }

        /// <summary>
        /// Opens a detail screen for a clicked reward icon, chosen by item type. Fragments use the
        /// same screen as their whole item, and types not listed do nothing.
        /// </summary>
        private void OnItemSpriteIconClick(ItemType itemType, int itemId)
        {
            if (state != TaskState.Running || isBlockedInput)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("FunctionButton");
            OnUserGuideEnd();

            switch (itemType)
            {
                case ItemType.ItemType_Card:
                case ItemType.ItemType_CardFragment:
                    {
                        ConfCardInfo cardInfo = LogicDataHelper.ConfigDataLoader.GetCardInfo(itemId);
                        UITaskManager.Instance.StartUITask<CardInfoUITask>(typeof(CardInfoUITask).Name, (task) =>
                            {
                                // The card screen gets an empty first callback and a second one
                                // that pauses this screen. The other detail screens are opened
                                // without pausing it.
                                task.SetupOnStart(cardInfo, string.Empty, () => { }, () => UITaskManager.Instance.PauseUITask(typeof(DaoChangUITask).Name));
                            });
                    }
                    break;
                case ItemType.ItemType_Equip:
                case ItemType.ItemType_EquipFragment:
                    {
                        ConfEquip equipInfo = LogicDataHelper.ConfigDataLoader.GetEquipInfo(itemId);

                        UITaskManager.Instance.StartUITask<EquipKongfuDetailUITask>(typeof(EquipKongfuDetailUITask).Name, (task) =>
                            {
                                task.SetupForStart(equipInfo, string.Empty, null);
                            });
                    }
                    break;
                case ItemType.ItemType_Kongfu:
                case ItemType.ItemType_KongfuFragment:
                    {
                        ConfKongfu kongfuInfo = LogicDataHelper.ConfigDataLoader.GetKongfuInfo(itemId);

                        UITaskManager.Instance.StartUITask<EquipKongfuDetailUITask>(typeof(EquipKongfuDetailUITask).Name, (task) =>
                            {
                                task.SetupForStart(kongfuInfo, string.Empty, null);
                            });
                    }
                    break;
                case ItemType.ItemType_Item:
                    {
                        ConfItem itemInfo = LogicDataHelper.ConfigDataLoader.GetItemInfo(itemId);
                        UITaskManager.Instance.StartUITask<ItemInfoUITask>(typeof(ItemInfoUITask).Name, (task) =>
                            {
                                task.SetupForStart(itemInfo);
                            });
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Runs its work at most once per second of Time.time, and only after the controller is
        /// bound. Each pass first runs and clears the queued actions, then updates the countdown
        /// for the current phase. Returning true keeps the tick alive.
        /// </summary>
        protected override bool OnTick()
        {
            if (Time.time - _lastTickTime >= 1f && _baseController != null)
            {
                _lastTickTime = Time.time;
                foreach (var action in _excuteNextSecond)
                {
                    action();
                }
                // Actions queued later in this same pass, such as the refresh below, are added
                // after this Clear and therefore run one second later.
                _excuteNextSecond.Clear();

                switch (_state)
                {
                    case DaoChangActivityState.DaoChangActivityState_Preparing:
                        break;
                    case DaoChangActivityState.DaoChangActivityState_Application:
                        //报名截止期结束时间
                        _baseController.ApplyRoot.SetDeadlineTimeInfo(GetApplicationEndTimeCountDown());
                        break;
                    case DaoChangActivityState.DaoChangActivityState_Fight:
                        //战斗期结束时间
                        _baseController.FightRoot.SetFightEndTimeInfo(GetFightEndTimeCountDown());

                        //超级BUFF倒计时
                        {
                            string countDown = GetSuperBuffEndTimeCountDown();
                            bool isShow = countDown != "00:00:00";
                            DateTime commmonDateTime = _daoChangActivityInfo.SuperBuffEndTime;
                            _baseController.FightRoot.SetSuperBuffInfo(isShow, countDown);
                        }

                        {
                            // Once the recovery countdown reaches zero, a refresh is queued. The
                            // queued action turns this flag off before sending, so later passes
                            // queue no repeats while the request is in flight. Only a success with
                            // this task still registered turns it back on; after a failure it
                            // stays off until SetupForStart.
                            if (_needTickChallengeCount)
                            {
                                //战意恢复倒计时
                                var recoverCountDownString = GetChallengeCountRecoverCountDown();
                                // A null countdown means no recovery is scheduled and must not
                                // start a refresh. Only an exact zero string does.
                                if (recoverCountDownString != null && recoverCountDownString == "00:00:00")
                                {
                                    //刷新挑战信息
                                    AddExcuteNextSecond(() =>
                                        {
                                            _needTickChallengeCount = false;
                                            DaoChangInfoReqNetTask netTask = new DaoChangInfoReqNetTask();
                                            netTask.onStop += (returnNetTask) => 
                                            {
                                                var returnTask = returnNetTask as DaoChangInfoReqNetTask;
                                                if (returnTask.isSuccess)
                                                {
                                                    // The success check confirms this task still exists
                                                    // in the manager before ticking resumes, since the
                                                    // screen may have been closed while the request ran.
                                                    if (UITaskManager.Instance.GetUITask(typeof(DaoChangUITask).Name) != null)
                                                    {
                                                        _needTickChallengeCount = true;
                                                    }
                                                }
                                                else
                                                {
                                                    if (returnTask.isRelogin)
                                                    {
                                                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, 2);
                                                    }
                                                    else
                                                    {
                                                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, 2);
                                                    }
                                                }
                                            };
                                            netTask.Start();
                                        });
                                }
                                // These updates run on every pass, so the count or the recovery
                                // countdown keeps up with changes in the shared activity info.
                                if (_daoChangActivityInfo.ReleaseChallengeCount == 0)
                                {
                                    //没战意
                                    _baseController.FightRoot.SetFightCountRecoverInfo(recoverCountDownString);
                                    // Passing 0 rather than the live count matches the branch
                                    // condition and sets the buttons to their no-challenge state.
                                    _baseController.FightRoot.SetButtonStateByFightCount(0);
                                }
                                else
                                {
                                    //有战意
                                    _baseController.FightRoot.SetFightCountInfo(_daoChangActivityInfo.ReleaseChallengeCount, _daoChangActivityInfo.MaxChallengeCount);
                                    _baseController.FightRoot.SetButtonStateByFightCount(_daoChangActivityInfo.ReleaseChallengeCount);
                                }
                            }
                        }
                        break;
                    case DaoChangActivityState.DaoChangActivityState_Rest:
                        //休息区结束时间
                        _baseController.RestRoot.SetNextFightStartTimeInfo(GetRestEndTimeCountDown());
                        break;
                    case DaoChangActivityState.DaoChangActivityState_Settlement:
                        //结算区结束时间
                        _baseController.SettlementRoot.SetNextActivityStartTimeInfo(GetSettlementEndTimeCountDown());
                        break;
                    default:
                        break;
                }
            }
            return true;
        }

        /// <summary>
        /// Runs and clears any pending guide-end handler exactly once, then looks for a guide set
        /// to start on click and, if found, launches it and arms a new handler. Each click
        /// therefore closes the previous guide step before the next one may begin.
        /// </summary>
        protected override void OnUserGuideEnd()
        {
            if (eventOnUserGuideEnd != null)
            {
                eventOnUserGuideEnd();
                eventOnUserGuideEnd = null;
            }

            var config = UserGuideUITask.QueryUserGuide(UserGuideUITask.GetLocationByUITaskName(typeof(DaoChangUITask).Name));
            if (config != null && config.IsActivateByUIClicked)
            {
                UserGuideUITask.LaunchUserGuide(config, null, () => BlockUIInput(), () => UnblockUIInput());
                eventOnUserGuideEnd += () =>
                    {
                        UITaskManager.Instance.PauseUITask("UserGuideUITask");
                    };
            }
        }

        /// <summary>
        /// Holds at most the handler that pauses the guide screen. It is cleared after firing and
        /// on stop or pause.
        /// </summary>
        private event Action eventOnUserGuideEnd;

        /// <summary>
        /// Aliases the inherited _uiLayer so the base class and this task share one layer
        /// reference.
        /// </summary>
        private QuaterexScreenLayer _daoChangUILayer
        {
            get
            {
                return _uiLayer;
            }
            set
            {
                _uiLayer = value;
            }
        }

        /// <summary>
        /// Casts the inherited _uiCtrl. This reads as null before binding or when the stored
        /// controller has another type, which is what the null checks in OnLoadResComplete and
        /// OnTick rely on.
        /// </summary>
        private DaoChangUIController _baseController
        {
            get
            {
                return _uiCtrl as DaoChangUIController;
            }
            set
            {
                _uiCtrl = value;
            }
        }

        /// <summary>
        /// Read again from the player context on every access, never cached, so each view update
        /// and tick sees the latest activity data.
        /// </summary>
        private ClientDaoChangActivity _daoChangActivityInfo
        {
            get
            {
                return GameClient.instance.playerContext.clientDaoChangInfo;
            }
        }

        /// <summary>
        /// The phase this screen shows. Only SetupForStart assigns it, so the screen does not
        /// change phase by itself when a countdown reaches zero.
        /// </summary>
        private DaoChangActivityState _state;
        /// <summary>
        /// The callback used when leaving the screen. When it is null, DefaultReturnAction is used
        /// instead.
        /// </summary>
        private Action _returnAction;
        /// <summary>
        /// Starts at zero, so the first tick pass runs once Time.time reaches one second.
        /// </summary>
        private float _lastTickTime = 0.0f;
        /// <summary>
        /// Actions to run on the next once-per-second pass of OnTick.
        /// </summary>
        private List<Action> _excuteNextSecond = new List<Action>();
        /// <summary>
        /// Enables the challenge-count part of each fight-phase tick. It is turned off while a
        /// refresh request is pending.
        /// </summary>
        bool _needTickChallengeCount = true;
    }
}
