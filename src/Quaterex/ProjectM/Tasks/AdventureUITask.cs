/*
 * Runs the adventure screen: it loads its UI layer, collects the one state-specific sprite the
 * current adventure state needs, and then redraws the view from the player's adventure context.
 * Each redraw fills the shared header and the path strip, then shows exactly one incident panel
 * chosen by the adventure state. Button handlers send a network request while input is blocked,
 * and on success they redraw from the same context, open another screen, or stop this one. Every
 * handler first calls OnUserGuideEnd, which fires and clears any pending user-guide handler and
 * may launch the next guide step.
 */
namespace Quaterex.ProjectM.Tasks
{
    using System;
    using System.Collections.Generic;
    using Quaterex.ProjectM.Core;
    using Quaterex.ProjectM.ClientLogicData;
    using Quaterex.ProjectM.Config;
    using Quaterex.ProjectM.CommonUtility;
    using Quaterex.ProjectM.LogicData;

    /// <summary>
    /// UI task for the adventure screen, built on the loading-aware base task. State is never
    /// cached here; every read of adventure data goes through _adventureInfo to the live player
    /// context.
    /// </summary>
    public class AdventureUITask : UITaskBaseWithLoading
    {
        /// <summary>
        /// Each click handler below returns early while this is true, and the check sits alongside
        /// the Running-state check.
        /// </summary>
        bool IsNopasue { get { return boc; } }
        /// <summary>
        /// Registers the task under its class name, the same string other screens pass to
        /// StartUITask and the user-guide lookup passes to GetLocationByUITaskName.
        /// </summary>
        public AdventureUITask():base(typeof(AdventureUITask).Name)
        {
        }

        /// <summary>
        /// Must be called before the task starts to take effect. A non-null action makes the return
        /// button stop this screen and run the action directly; with null, the return button
        /// instead goes through a network request and opens the PVE event screen.
        /// </summary>
        public void SetupForStart(Action returnAction)
        {
            _returnAction = returnAction;
        }

        /// <summary>
        /// Drops any pending user-guide handler so the pause of UserGuideUITask it carries does not
        /// fire once this screen is gone.
        /// </summary>
        protected override void OnStop()
        {
            eventOnUserGuideEnd = null;
            base.OnStop();
        }

        /// <summary>
        /// Clears the pending user-guide handler for the same reason as OnStop; a resumed screen
        /// re-arms it only through a later redraw or click.
        /// </summary>
        protected override void OnPause()
        {
            eventOnUserGuideEnd = null;
            base.OnPause();
        }

        /// <summary>
        /// Finds the adventure layer by name or creates it from its resource path, then hooks the
        /// base's finish callback onto the layer's events so loading completion reaches
        /// OnLoadResComplete.
        /// </summary>
        protected override void StartLoadLayerRes( ScreenLayerDelegate OnLayerLoadFinished )
        {
            SceneManager scene = SceneManager.instance;
            _adventureUILayer = scene.FindOrCreateLayer("AdventureUIPrefab", ScreenLayerType.UI, new string[] { ResourcePathHelper.GetResPath("AdventureUIPrefab") });
            _adventureUILayer.events += OnLayerLoadFinished;
        }

        /// <summary>
        /// Left empty: IsNeedUpdateDynamicDataCache returns false, and view code reads the context
        /// live instead of from a cache.
        /// </summary>
        protected override void UpdateDynamicDataCacheImpl()
        {
        }

        /// <summary>
        /// Adds at most one sprite, chosen by the current adventure state: the stand-by image
        /// before a fight, the victory image on reward, or the failure image on a lost fight. Every
        /// other state adds nothing. The redraw methods later look these names up in _spriteDict
        /// with TryGetValue, so a sprite skipped here simply shows as null.
        /// </summary>
        protected override void CollectAllSpriteForLoadDynamicRes(Dictionary<string, SpriteInfo> spriteDict)
        {
            ClientAdventrueContext adventureInfo = Core.GameClient.instance.playerContext.clientAdventrueInfo;
            switch (adventureInfo.State)
            {
                case AdventrueState.AdventrueState_None:
                    break;
                case AdventrueState.AdventrueState_ChooseRoad:
                    break;
                case AdventrueState.AdventrueState_BeforeFight:
                    // The event id is the context's CurrentEvent cast to int. The empty-name check
                    // skips events with no image, and ContainsKey keeps Dictionary.Add from
                    // throwing on a name that is already queued.
                    ConfAdventrueEventInfo beforeFightEventInfo = LogicDataHelper.ConfigDataLoader.GetAdventrueEventInfo((int)adventureInfo.CurrentEvent);
                    if (!string.IsNullOrEmpty(beforeFightEventInfo.BattleStandByRes) && !spriteDict.ContainsKey(beforeFightEventInfo.BattleStandByRes))
                    {
                        spriteDict.Add(beforeFightEventInfo.BattleStandByRes, new SpriteInfo(beforeFightEventInfo.BattleStandByRes));
                    }
                    break;
                case AdventrueState.AdventrueState_GetReward:
                    ConfAdventrueEventInfo getRewardEventInfo = LogicDataHelper.ConfigDataLoader.GetAdventrueEventInfo((int)adventureInfo.CurrentEvent);
                    if (!string.IsNullOrEmpty(getRewardEventInfo.BattleVictoryRes) && !spriteDict.ContainsKey(getRewardEventInfo.BattleVictoryRes))
                    {
                        spriteDict.Add(getRewardEventInfo.BattleVictoryRes, new SpriteInfo(getRewardEventInfo.BattleVictoryRes));
                    }
                    break;
                case AdventrueState.AdventrueState_FightFail:
                    ConfAdventrueEventInfo fightFailEventInfo = LogicDataHelper.ConfigDataLoader.GetAdventrueEventInfo((int)adventureInfo.CurrentEvent);
                    if (!string.IsNullOrEmpty(fightFailEventInfo.BattleFailRes) && !spriteDict.ContainsKey(fightFailEventInfo.BattleFailRes))
                    {
                        spriteDict.Add(fightFailEventInfo.BattleFailRes, new SpriteInfo(fightFailEventInfo.BattleFailRes));
                    }
                    break;
                case AdventrueState.AdventrueState_ExchangeHonour:
                    break;
                case AdventrueState.AdventrueState_CompleteFail:
                case AdventrueState.AdventrueState_CompleteSuccess:
                    break;
            }
        }

        /// <summary>
        /// Called after resources load. It pushes the layer onto the scene stack and redraws, then
        /// unblocks input.
        /// </summary>
        protected override void OnLoadResComplete()
        {
            UnityEngine.Debug.Log("AdventureUITask::OnLoadResComplete");
            SceneManager scene = SceneManager.instance;
            scene.PushStack(_adventureUILayer);

            // Controller lookup and event wiring happen only while _baseController is null, so a
            // second load reuses the bound controller instead of subscribing every handler twice.
            if (_baseController == null)
            {
                // Searches inactive children too (true), since most incident panels are hidden at
                // any moment. The first controller found is used; none found throws.
                AdventureUIController[] tmpControllerArray = _adventureUILayer.GetComponentsInChildren<AdventureUIController>(true);
                if (tmpControllerArray.Length == 0)
                {
                    throw new Exception("AdventureUITask can not find");
                }
                _baseController = tmpControllerArray[0];

                AdventureUIBaseController commonUITemplete = _baseController.CommonRoot;
                commonUITemplete.eventOnInfoButtonClick += OnAdventureBaseUIInfoButtonClick;
                commonUITemplete.eventOnInquireHonourButtonClick += OnAdventureBaseUIInquireHonourButtonClick;
                commonUITemplete.eventOnMainUIButtonClick += OnUIMainUIButtonClick;
                commonUITemplete.eventOnReturnButtonClick += OnAdventureBaseUIReturnButtonClick;
                commonUITemplete.eventOnAdventureInfoUICloseButtonClick += OnAdventureBaseUIAdventureInfoUICloseButtonClick;
                
                AdventureUIIncidentSubActivityLostRootController incidentActivityLostRootController = _baseController.IncidentRoot.ActivityLostRoot;
                incidentActivityLostRootController.eventOnRestartAdventureButtonClick += OnIncidentActivityLostUIRestartAdventureButtonClick;

                AdventureUIIncidentSubActivityWinRootController incidentActivityWinRootController = _baseController.IncidentRoot.ActivityWinRoot;
                incidentActivityWinRootController.eventOnRestartAdventureButtonClick += OnIncidentActivityWinUIRestartAdventureButtonClick;

                AdventureUIIncidentSubBattleLostRootController incidentBattleLostController = _baseController.IncidentRoot.BattleLostRoot;
                incidentBattleLostController.eventOnReselectPathButtonClick += OnIncidentBattleLostUIReselectPathButtonClick;

                AdventureUIIncidentSubBattleWinRootController incidentBattleWinRootController = _baseController.IncidentRoot.BattleWinRoot;
                incidentBattleWinRootController.eventOnContinueAdventureButtonClick += OnIncidentBattleWinUIContinueAdventureButtonClick;

                AdventureUIIncidentSubInitRootController incidentInitRootController = _baseController.IncidentRoot.InitRoot;
                incidentInitRootController.eventOnStartAdventureButtonClick += OnIncidentInitUIStartAdventureButtonClick;

                AdventureUIIncidentSubPreparingFightRootController incidentPreparingFightRootController = _baseController.IncidentRoot.PreparingFightRoot;
                incidentPreparingFightRootController.eventOnStartBattleButtonClick += OnIncidentPreparingFightUIStartBattleButtonClick;

                AdventureUIIncidentSubSelectingHonourBufRootController incidentHonourBufRootController = _baseController.IncidentRoot.SelectingHonourBufRoot;
                incidentHonourBufRootController.eventOnUnselectingHonourBufButtonClick += OnIncidentSelectingHonourBufUnselectingButtonClick;
            }
            // The redraw must come before UnblockUIInput, so the first click cannot see a
            // half-filled view.
            UpdateDynamicDataToView();
            UnblockUIInput();
        }

        /// <summary>
        /// Header values: honour and remaining rebirths, refreshed on every redraw regardless of
        /// state.
        /// </summary>
        private void UpdateAdventureBaseDataToView()
        {   
            AdventureUIBaseController commonUIRootController = _baseController.CommonRoot;
            commonUIRootController.SetHonourNum(_adventureInfo.Honour);
            commonUIRootController.SetRebirthNum(_adventureInfo.RebornCountLeftNum);
        }

        /// <summary>
        /// Both the lost and won end panels show RefreshCountLeftNum, the same counter the restart
        /// handlers check before sending a refresh request.
        /// </summary>
        private void UpdateIncidentActivityLostDataToView()
        {   
            AdventureUIIncidentSubActivityLostRootController activityLostRoot = _baseController.IncidentRoot.ActivityLostRoot;
            activityLostRoot.SetResidueNumber(_adventureInfo.RefreshCountLeftNum);
        }

        private void UpdateIncidentActivityWinDataToView()
        {
            AdventureUIIncidentSubActivityWinRootController activityWinRoot = _baseController.IncidentRoot.ActivityWinRoot;
            activityWinRoot.SetResidueNumber(_adventureInfo.RefreshCountLeftNum);
        }

        /// <summary>
        /// Looks up the failure sprite queued by CollectAllSpriteForLoadDynamicRes in the FightFail
        /// state; an empty resource name or a missing entry passes null to the panel.
        /// </summary>
        private void UpdateIncidentBattleLostDataToView()
        {
            AdventureUIIncidentSubBattleLostRootController battleLostRoot = _baseController.IncidentRoot.BattleLostRoot;
            SpriteInfo tmpSpriteInfo = null;
            if (!string.IsNullOrEmpty(_adventureInfo.CurrEventInfo.BattleFailRes))
            {
                _spriteDict.TryGetValue(_adventureInfo.CurrEventInfo.BattleFailRes, out tmpSpriteInfo);
            }
            battleLostRoot.SetBattleLoseSprite(tmpSpriteInfo);
        }

        private void UpdateIncidentBattleWinDataToView()
        {
            AdventureUIIncidentSubBattleWinRootController battleWinRoot = _baseController.IncidentRoot.BattleWinRoot;
            // Win type is a flag: any non-zero FightStar counts as a starred win. The last
            // argument is the product, for example FightHonour 10 and FightStar 3 give 30; zero
            // stars give 0.
            battleWinRoot.SetBattleWinType(_adventureInfo.FightStar != 0);
            battleWinRoot.SetHonourValueInfo(_adventureInfo.FightHonour, _adventureInfo.FightStar, _adventureInfo.RewardHonour, _adventureInfo.FightHonour * _adventureInfo.FightStar);
            battleWinRoot.SetBattleWinInfo(_adventureInfo.CurrEventInfo.Desc);
            SpriteInfo tmpSpriteInfo = null;
            if (!string.IsNullOrEmpty(_adventureInfo.CurrEventInfo.BattleVictoryRes))
            {
                _spriteDict.TryGetValue(_adventureInfo.CurrEventInfo.BattleVictoryRes, out tmpSpriteInfo);
            }
            battleWinRoot.SetBattleWinSprite(tmpSpriteInfo);
        }

        /// <summary>
        /// The Init panel has nothing to fill; the None case still calls it like every other case.
        /// </summary>
        private void UpdateIncidentInitDataToView()
        {   
        }

        /// <summary>
        /// Uses the stand-by sprite queued for the BeforeFight state (null if absent) and the PVE
        /// difficulty from the context.
        /// </summary>
        private void UpdateIncidentPreparingFightDataToView()
        {
            AdventureUIIncidentSubPreparingFightRootController preparingFightRootController = _baseController.IncidentRoot.PreparingFightRoot;
            SpriteInfo tmpSpriteInfo = null;
            if (!string.IsNullOrEmpty(_adventureInfo.CurrEventInfo.BattleStandByRes))
            {
                _spriteDict.TryGetValue(_adventureInfo.CurrEventInfo.BattleStandByRes, out tmpSpriteInfo);
            }
            preparingFightRootController.SetPreparingFightSprite(tmpSpriteInfo);
            preparingFightRootController.SetBattleDifficultyLevel(_adventureInfo.PveDifficulty);
        }

        /// <summary>
        /// Builds config entries in the same order as HonourExchangeBufList. The item callback
        /// receives a position in this list, and OnIncidentSelectingHonourBufUIBufItemClick reads
        /// HonourExchangeBufList at that same position, so the two lists must stay aligned.
        /// </summary>
        private void UpdateIncidentSelectingHonourBufDataToView()
        {
            AdventureUIIncidentSubSelectingHonourBufRootController honourBufRootController = _baseController.IncidentRoot.SelectingHonourBufRoot;
            honourBufRootController.SetChallengeArrivedPointInfo(_adventureInfo.CurrLevelInfo.Name);
            List<ConfAdventrueHonourBufInfo> tmpBufInfoList = new List<ConfAdventrueHonourBufInfo>();
            foreach (var value in _adventureInfo.HonourExchangeBufList)
            {
                tmpBufInfoList.Add(LogicDataHelper.ConfigDataLoader.GetAdventrueHonourBufInfo(value));
            }
            honourBufRootController.UpdateHonourBufItems(tmpBufInfoList, OnIncidentSelectingHonourBufUIBufItemClick);
        }

        private void UpdateIncidentSelectingPathDataToView()
        {
            AdventureUIIncidentSubSelectingPathRootController selectingPathRootController = _baseController.IncidentRoot.SelectingPathRoot;

            // When there is no next special point, the distance label is left as it was. Otherwise
            // the distance is the point's ID minus CurrentLevel, for example ID 15 at level 12
            // gives 3.
            ConfAdventrueLevelInfo nextSpecialPointInfo = _adventureInfo.GetNextSpecialPointInfo();
            if (nextSpecialPointInfo != null)
            {
                selectingPathRootController.SetNextSpecialPointDistance(nextSpecialPointInfo.Name, (nextSpecialPointInfo.ID - _adventureInfo.CurrentLevel));
            }

            // The two callbacks receive an index into RoadEventList: one shows an info tip, the
            // other chooses that road.
            selectingPathRootController.UpdateSelectingPathItems(_adventureInfo.RoadEventList, OnIncidentSelectingPathUIIncidentInfoButtonClick, OnIncidentSelectingPathUIPathItemButtonClick);
        }

        /// <summary>
        /// Switches the mascot picture on the _baseController's XiaoMan root to the given type.
        /// </summary>
        private void UpdateXiaoManDataToView(AdventureUIXiaoManRootController.AdventureUIXiaoManType type)
        {
            AdventureUIXiaoManRootController xiaomanRootController = _baseController.XiaoMan;
            xiaomanRootController.SetXiaoManPicByType(type);
        }

        /// <summary>
        /// Marks the current level as reached, rebinds the special-point click handler, and sets
        /// reward markers from BonusTaken relative to CurrentLevel.
        /// </summary>
        private void UpdateWayDataToView()
        {
            AdventureUIWayRootController wayRootController = _baseController.WayRoot;
            wayRootController.SetArrivedPoint(_adventureInfo.CurrentLevel);
            wayRootController.SetSpecialPointClickEvent(OnWayUISpecialPointClick);
            wayRootController.SetSpecialPointRewardState(_adventureInfo.BonusTaken, _adventureInfo.CurrentLevel);
        }
        
        /// <summary>
        /// Full redraw. The header and path strip come first; then the state picks one incident
        /// root, fills it, and sets the mascot mood. ExchangeHonour leaves the mascot picture
        /// unchanged, and an unknown state changes no panel. After the switch, a user guide
        /// configured to start on UI loading is launched with input blocked during its steps.
        /// </summary>
        protected override void UpdateDynamicDataToViewImpl(string param = "")
        {
            UpdateAdventureBaseDataToView();
            UpdateWayDataToView();
            switch (_adventureInfo.State)
            {
                case AdventrueState.AdventrueState_None:
                    _baseController.IncidentRoot.SetIncidentRoot(AdventureUIIncidentController.IncidentRootType.Init);
                    UpdateIncidentInitDataToView();
                    UpdateXiaoManDataToView(AdventureUIXiaoManRootController.AdventureUIXiaoManType.Normal);
                    break;
                case AdventrueState.AdventrueState_ChooseRoad:
                    _baseController.IncidentRoot.SetIncidentRoot(AdventureUIIncidentController.IncidentRootType.SelectingPath);
                    UpdateIncidentSelectingPathDataToView();
                    UpdateXiaoManDataToView(AdventureUIXiaoManRootController.AdventureUIXiaoManType.Normal);
                    break;
                case AdventrueState.AdventrueState_BeforeFight:
                    _baseController.IncidentRoot.SetIncidentRoot(AdventureUIIncidentController.IncidentRootType.PreparingFight);
                    UpdateIncidentPreparingFightDataToView();
                    UpdateXiaoManDataToView(AdventureUIXiaoManRootController.AdventureUIXiaoManType.Frightened);
                    break;
                case AdventrueState.AdventrueState_GetReward:
                    _baseController.IncidentRoot.SetIncidentRoot(AdventureUIIncidentController.IncidentRootType.BattleWin);
                    UpdateIncidentBattleWinDataToView();
                    UpdateXiaoManDataToView(AdventureUIXiaoManRootController.AdventureUIXiaoManType.Happy);
                    break;
                case AdventrueState.AdventrueState_FightFail:
                    _baseController.IncidentRoot.SetIncidentRoot(AdventureUIIncidentController.IncidentRootType.BattleLost);
                    UpdateIncidentBattleLostDataToView();
                    UpdateXiaoManDataToView(AdventureUIXiaoManRootController.AdventureUIXiaoManType.Depressed);
                    break;
                case AdventrueState.AdventrueState_ExchangeHonour:
                    _baseController.IncidentRoot.SetIncidentRoot(AdventureUIIncidentController.IncidentRootType.SelectingHonourBuf);
                    UpdateIncidentSelectingHonourBufDataToView();
                    break;
                case AdventrueState.AdventrueState_CompleteFail:
                    _baseController.IncidentRoot.SetIncidentRoot(AdventureUIIncidentController.IncidentRootType.ActivityLost);
                    UpdateIncidentActivityLostDataToView();
                    UpdateXiaoManDataToView(AdventureUIXiaoManRootController.AdventureUIXiaoManType.Depressed);
                    break;
                case AdventrueState.AdventrueState_CompleteSuccess:
                    _baseController.IncidentRoot.SetIncidentRoot(AdventureUIIncidentController.IncidentRootType.ActivityWin);
                    UpdateIncidentActivityWinDataToView();
                    UpdateXiaoManDataToView(AdventureUIXiaoManRootController.AdventureUIXiaoManType.Happy);
                    break;
                default:
                    break;
            }
            ConfUserGuideData data = UserGuideUITask.QueryUserGuide(UserGuideUITask.GetLocationByUITaskName(typeof(AdventureUITask).Name));
            if (data != null && data.IsActivateByUILoading)
            {
                UserGuideUITask.LaunchUserGuide(data, null, () => {
                    BlockUIInput();
                }, () => {
                    UnblockUIInput();
                });
                // Registered handler runs at the next OnUserGuideEnd, which pauses the guide task
                // when the player clicks anything on this screen.
                eventOnUserGuideEnd += () => {
                    UITaskManager.Instance.PauseUITask("UserGuideUITask");
                };
            }
        }

        /// <summary>
        /// Always answers true, so the base is told that dynamic resources need reloading, which
        /// lets the state-dependent sprite set be rebuilt.
        /// </summary>
        protected override bool IsNeedReloadDynamicRes()
        {
            return true;
        }

        /// <summary>
        /// False, because nothing is cached: the view reads _adventureInfo directly.
        /// </summary>
        protected override bool IsNeedUpdateDynamicDataCache()
        {
            return false;
        }

        // event handle

        private void OnAdventureBaseUIInfoButtonClick()
        {
            // Same gate as every handler: ignore clicks unless the task is Running and IsNopasue
            // is false.
            if (state != TaskState.Running || IsNopasue)
            {
                return;
            }
            PMCommonUtility.PlaySoundWithID("FunctionButton");
            OnUserGuideEnd();
            _baseController.CommonRoot.ShowAdventureInfo();
        }

        /// <summary>
        /// Maps each id in HonourBufList to its configured name, keeping list order, and opens
        /// InfoListUITask with those names. Unlike the sibling buttons it plays no sound.
        /// </summary>
        private void OnAdventureBaseUIInquireHonourButtonClick()
        {
            if (state != TaskState.Running || IsNopasue)
            {
                return;
            }
            OnUserGuideEnd();
            List<string> honourBufInfoList = new List<string>();
            _adventureInfo.HonourBufList.ForEach((int elem) => {
                ConfAdventrueHonourBufInfo honourBufInfo = LogicDataHelper.ConfigDataLoader.GetAdventrueHonourBufInfo(elem);
                honourBufInfoList.Add(honourBufInfo.Name);
            });
            UITaskManager.Instance.StartUITask<InfoListUITask>(typeof(InfoListUITask).Name, (InfoListUITask task) =>
            {
                task.SetupForStart(honourBufInfoList);
            });
        }

        /// <summary>
        /// Blocks input before choosing a path, so no second click can arrive while the screen is
        /// leaving or the request is in flight.
        /// </summary>
        private void OnAdventureBaseUIReturnButtonClick()
        {
            if (state != TaskState.Running || IsNopasue)
            {
                return;
            }
            PMCommonUtility.PlaySoundWithID("FunctionButton");
            OnUserGuideEnd();
            BlockUIInput();
            // With a caller-supplied return action the screen stops at once, with no network call.
            // Input is unblocked in that case before the screen stops.
            if(_returnAction != null)
            {   
                UnblockUIInput();
                Stop();
                _returnAction();
            }
            else
            {
                var returnTask = new JuxianzhuangActiveInfoReqNetTask();
                // Every outcome unblocks input first. Success stops this screen and opens
                // PVEEventUITask with the reply message; failure keeps the screen and shows either
                // the relogin tip or the generic network-failure tip.
                returnTask.onStop += (task) => {
                    var taskEnd = task as JuxianzhuangActiveInfoReqNetTask;
                    UnblockUIInput();
                    if (taskEnd.isSuccess)
                    {
                        Stop();
                        UITaskManager.Instance.StartUITask<PVEEventUITask>(typeof(PVEEventUITask).Name, (PVEEventUITask startTask) =>
                        {
                            startTask.SetupForStart(taskEnd.Msg);
                        });
                    }
                    else if (taskEnd.isRelogin)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value);
                    }
                    else
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value);
                    }
                };
                returnTask.Start();
            }
        }

        private void OnAdventureBaseUIAdventureInfoUICloseButtonClick()
        {
            if (state != TaskState.Running || IsNopasue)
            {
                return;
            }
            PMCommonUtility.PlaySoundWithID("FunctionButton");
            OnUserGuideEnd();
            _baseController.CommonRoot.HideAdventureInfo();
        }

        /// <summary>
        /// Same two checks as the other handlers, written as separate returns. It stops this screen
        /// before starting the main scene task.
        /// </summary>
        protected override void OnUIMainUIButtonClick()
        {
            if (IsNopasue)
            {
                return;
            }
            if (state != TaskState.Running)
            {
                return;
            }
            PMCommonUtility.PlaySoundWithID("CancelButton");

            OnUserGuideEnd();
            Stop();

            UITaskManager.Instance.StartUITask<MainSceneUITask>(typeof(MainSceneUITask).Name);
        }

        /// <summary>
        /// Checks run in order: a pending box reward blocks a restart even with refreshes left.
        /// Next, a positive RefreshCountLeftNum sends a refresh request. Otherwise, for example at
        /// 0 refreshes, a not-enough tip is shown and no request is sent.
        /// </summary>
        private void OnIncidentActivityLostUIRestartAdventureButtonClick()
        {
            if (state != TaskState.Running || IsNopasue)
            {
                return;
            }
            OnUserGuideEnd();

            if (_adventureInfo.CheckHasValidBoxReward())
            {
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("AdventureHasValidBoxReward", "AdventureHasValidBoxReward").Value);
            }
            else if (_adventureInfo.RefreshCountLeftNum > 0)
            {
                BlockUIInput();
                AdventureRefreshReqNetTask refreshTask = new AdventureRefreshReqNetTask();
                // On success the context has been refreshed by the request, so a full redraw shows
                // the new state; failures only show a tip.
                refreshTask.onStop += (Task task) =>
                {
                    AdventureRefreshReqNetTask taskStop = task as AdventureRefreshReqNetTask;
                    UnblockUIInput();
                    if (taskStop.isSuccess)
                    {
                        UpdateDynamicDataAndView();
                    }
                    else if (taskStop.isRelogin)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value);
                    }
                    else
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value);
                    }
                };
                refreshTask.Start();
            }
            else
            {
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("AdventureRefreshCountNotEnough", "AdventureRefreshCountNotEnough").Value);
            }
        }

        /// <summary>
        /// Same flow as the lost-activity restart: box-reward check, then refresh-count check, then
        /// a refresh request whose success triggers a full redraw.
        /// </summary>
        private void OnIncidentActivityWinUIRestartAdventureButtonClick()
        {
            if (state != TaskState.Running || IsNopasue)
            {
                return;
            }
            OnUserGuideEnd();

            if (_adventureInfo.CheckHasValidBoxReward())
            {
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("AdventureHasValidBoxReward", "AdventureHasValidBoxReward").Value);
            }
            else if (_adventureInfo.RefreshCountLeftNum > 0)
            {
                BlockUIInput();
                AdventureRefreshReqNetTask refreshTask = new AdventureRefreshReqNetTask();
                refreshTask.onStop += (Task task) =>
                {
                    AdventureRefreshReqNetTask taskStop = task as AdventureRefreshReqNetTask;
                    UnblockUIInput();
                    if (taskStop.isSuccess)
                    {
                        UpdateDynamicDataAndView();
                    }
                    else if (taskStop.isRelogin)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value);
                    }
                    else
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value);
                    }
                };
                refreshTask.Start();
            }
            else
            {
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("AdventureRefreshCountNotEnough", "AdventureRefreshCountNotEnough").Value);
            }
        }

        /// <summary>
        /// Requests a new road list after a lost battle; success redraws so the state-driven switch
        /// can show the matching panel.
        /// </summary>
        private void OnIncidentBattleLostUIReselectPathButtonClick()
        {
            if (state != TaskState.Running || IsNopasue)
            {
                return;
            }
            OnUserGuideEnd();
            BlockUIInput();
            AdventureRoadListReqNetTask refreshReqTask = new AdventureRoadListReqNetTask();
            refreshReqTask.onStop += (Task task)=>
            {
                AdventureRoadListReqNetTask refreshTask = task as AdventureRoadListReqNetTask;
                UnblockUIInput();
                if (refreshTask.isSuccess)
                {
                    UpdateDynamicDataAndView();
                }
                else if(refreshTask.isRelogin)
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value);
                }
                else
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value);
                }
            };
            refreshReqTask.Start();
        }

        /// <summary>
        /// Claims the battle reward, then opens GetItemUITask. With a non-empty RewardItemList it
        /// shows those items; with an empty list it shows the event's RewardBufDesc text. Both pass
        /// UpdateDynamicDataAndView, which is the callback that item screen is handed.
        /// </summary>
        private void OnIncidentBattleWinUIContinueAdventureButtonClick()
        {
            if (state != TaskState.Running || IsNopasue)
            {
                return;
            }
            OnUserGuideEnd();
            BlockUIInput();
            var getRewardReqTask = new AdventureGetRewardReqNetTask();
            getRewardReqTask.onStop += (Task task) =>
            {
                var getRewardTask = task as AdventureGetRewardReqNetTask;
                UnblockUIInput();
                if (getRewardTask.isSuccess)
                {
                    if (_adventureInfo.RewardItemList.Count != 0)
                    {
                        UITaskManager.Instance.StartUITask<GetItemUITask>(typeof(GetItemUITask).Name, (GetItemUITask getItemTask) =>
                        {
                            getItemTask.SetupForStart(_adventureInfo.RewardItemList, UpdateDynamicDataAndView);
                        });
                    }
                    else
                    {
                        UITaskManager.Instance.StartUITask<GetItemUITask>(typeof(GetItemUITask).Name, (GetItemUITask getItemTask) =>
                        {
                            getItemTask.SetupForStart(_adventureInfo.CurrEventInfo.RewardBufDesc, UpdateDynamicDataAndView);
                        });
                    }
                }
                else if (getRewardTask.isRelogin)
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value);
                }
                else
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value);
                }
            };
            getRewardReqTask.Start();
        }

        /// <summary>
        /// Starting the adventure from the Init panel sends the same road-list request as
        /// reselecting a path after a loss.
        /// </summary>
        private void OnIncidentInitUIStartAdventureButtonClick()
        {
            if (state != TaskState.Running || IsNopasue)
            {
                return;
            }
            OnUserGuideEnd();
            BlockUIInput();
            AdventureRoadListReqNetTask initRefreshReqTask = new AdventureRoadListReqNetTask();
            initRefreshReqTask.onStop += (Task task) =>
            {
                AdventureRoadListReqNetTask initRefreshTask = task as AdventureRoadListReqNetTask;
                UnblockUIInput();
                if (initRefreshTask.isSuccess)
                {
                    UpdateDynamicDataAndView();
                }
                else if (initRefreshTask.isRelogin)
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value);
                }
                else
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value);
                }
            };
            initRefreshReqTask.Start();
        }

        /// <summary>
        /// Stops this screen before starting the battle; the lambda still reads _adventureInfo,
        /// which goes to the player context and not to this task.
        /// </summary>
        private void OnIncidentPreparingFightUIStartBattleButtonClick()
        {
            if (state != TaskState.Running || IsNopasue)
            {
                return;
            }
            OnUserGuideEnd();

            Stop();
            UITaskManager.Instance.StartUITask<PveBattleTask>(typeof(PveBattleTask).Name, (PveBattleTask task) =>
            {
                task.SetupForStartAdventure(_adventureInfo.PveLevelId, _adventureInfo.PveMonsterLevel);
            });
        }

        /// <summary>
        /// Skipping the honour exchange sends the exchange request with int.MaxValue instead of a
        /// list position, a value no valid index of HonourExchangeBufList can equal.
        /// </summary>
        private void OnIncidentSelectingHonourBufUnselectingButtonClick()
        {
            if (state != TaskState.Running || IsNopasue)
            {
                return;
            }
            OnUserGuideEnd();
            BlockUIInput();
            AdventureHonourExchangeReqNetTask exchangeReqTask = new AdventureHonourExchangeReqNetTask(int.MaxValue);
            exchangeReqTask.onStop += (Task task) =>
            {
                AdventureHonourExchangeReqNetTask exchangeTask = task as AdventureHonourExchangeReqNetTask;
                UnblockUIInput();
                if (exchangeTask.isSuccess)
                {
                    UpdateDynamicDataAndView();
                }
                else if (exchangeTask.isRelogin)
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value);
                }
                else
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value);
                }
            };
            exchangeReqTask.Start();
        }

        /// <summary>
        /// The index comes from the item list built in UpdateIncidentSelectingHonourBufDataToView.
        /// The honour check happens before any request: with Honour 40 and NeedHonour 50 only a tip
        /// is shown, while equal values pass and send the exchange for that index.
        /// </summary>
        private void OnIncidentSelectingHonourBufUIBufItemClick(int index)
        {
            if (state != TaskState.Running || IsNopasue)
            {
                return;
            }
            OnUserGuideEnd();
            ConfAdventrueHonourBufInfo bufInfo = LogicDataHelper.ConfigDataLoader.GetAdventrueHonourBufInfo(_adventureInfo.HonourExchangeBufList[index]);
            if (_adventureInfo.Honour < bufInfo.NeedHonour)
            {
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("AdventureHonourNotEnough", "AdventureHonourNotEnough").Value);
            }
            else
            {
                BlockUIInput();

                AdventureHonourExchangeReqNetTask exchangeReqTask = new AdventureHonourExchangeReqNetTask(index);
                exchangeReqTask.onStop += (Task task) =>
                {
                    AdventureHonourExchangeReqNetTask exchangeTask = task as AdventureHonourExchangeReqNetTask;
                    UnblockUIInput();
                    if (exchangeTask.isSuccess)
                    {
                        UpdateDynamicDataAndView();
                    }
                    else if (exchangeTask.isRelogin)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value);
                    }
                    else
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value);
                    }
                };
                exchangeReqTask.Start();
            }
        }

        /// <summary>
        /// Shows one of three tip strings by the road event's type: box kinds share one, fight has
        /// its own, and the buff and move kinds share the third. Any other type shows nothing.
        /// </summary>
        private void OnIncidentSelectingPathUIIncidentInfoButtonClick(int index)
        {
            if (state != TaskState.Running || IsNopasue)
            {
                return;
            }
            OnUserGuideEnd();
            switch (_adventureInfo.RoadEventList[index].Value)
            {
                case AdventrueEventType.AdventrueEventType_CopperBox:
                case AdventrueEventType.AdventrueEventType_SliverBox:
                case AdventrueEventType.AdventrueEventType_GoldenBox:
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("AdventureBoxEventInfo", "AdventureBoxEventInfo").Value);
                    break;
                case AdventrueEventType.AdventrueEventType_Fight:
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("AdventureFightEventInfo", "AdventureFightEventInfo").Value);
                    break;
                case AdventrueEventType.AdventrueEventType_HPBuf:
                case AdventrueEventType.AdventrueEventType_AttackBuf:
                case AdventrueEventType.AdventrueEventType_DoubleHonourNext:
                case AdventrueEventType.AdventrueEventType_MoveForward:
                case AdventrueEventType.AdventrueEventType_MoveBackward:
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("AdventureOtherEventInfo", "AdventureOtherEventInfo").Value);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// After a successful choice, input is blocked again for the travel animation, and only the
        /// animation's completion callback unblocks and redraws. If the request leaves the state at
        /// BeforeFight, the animation gets an extra delay from random.Next(1, 2800) / 1000, that is
        /// 0.001 to 2.799 seconds; other states pass null.
        /// </summary>
        private void OnIncidentSelectingPathUIPathItemButtonClick(int index)
        {
            if (state != TaskState.Running || IsNopasue)
            {
                return;
            }
            OnUserGuideEnd();
            BlockUIInput();

            AdventureRoadChoooseReqNetTask chooseReqTask = new AdventureRoadChoooseReqNetTask(index);
            chooseReqTask.onStop += (Task task)=>
            {
                AdventureRoadChoooseReqNetTask chooseTask = task as AdventureRoadChoooseReqNetTask;
                UnblockUIInput();
                if (chooseTask.isSuccess)
                {
                    // The Scene root replaces the path panel while the animation plays; the redraw
                    // in the completion callback then switches to the panel for the new state.
                    _baseController.IncidentRoot.SetIncidentRoot(AdventureUIIncidentController.IncidentRootType.Scene);
                    float? delayDuration = null;
                    if (_adventureInfo.State == AdventrueState.AdventrueState_BeforeFight)
                    {
                        delayDuration = random.Next(1, 2800) / 1000.0f;
                    }
                    BlockUIInput();
                    _baseController.IncidentRoot.SceneRoot.StartAdventureAnimation(delayDuration, ()=>{
                        UnblockUIInput();
                        UpdateDynamicDataAndView();
                    });
                }
                else if (chooseTask.isRelogin)
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value);
                }
                else
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value);
                }
            };
            chooseReqTask.Start();
        }

        /// <summary>
        /// Opens the bonus box screen for the clicked special point, passing the point's controller
        /// straight through.
        /// </summary>
        private void OnWayUISpecialPointClick(AdventureUISpecialWayPointController wayPoint)
        {
            if (state != TaskState.Running || IsNopasue)
            {
                return;
            }
            OnUserGuideEnd();
            UITaskManager.Instance.StartUITask<AdventureBonusBoxRewardUITask>(typeof(AdventureBonusBoxRewardUITask).Name, (AdventureBonusBoxRewardUITask task) =>
            {
                task.SetupForStart(wayPoint);
            });
        }

        /// <summary>
        /// Called first by every handler. It invokes the pending guide handler once and then clears
        /// it, so it cannot fire twice. A guide configured to start on UI clicks is then launched,
        /// and a fresh pause handler is armed for the next click. Clearing before re-arming means
        /// the new handler survives until the following call.
        /// </summary>
        protected override void OnUserGuideEnd()
        {
            if (eventOnUserGuideEnd != null)
            {
                eventOnUserGuideEnd();
                eventOnUserGuideEnd = null;
            }
            ConfUserGuideData data = UserGuideUITask.QueryUserGuide(UserGuideUITask.GetLocationByUITaskName(typeof(AdventureUITask).Name));
            if (data != null && data.IsActivateByUIClicked)
            {
                UserGuideUITask.LaunchUserGuide(data, null, () => {
                    BlockUIInput();
                }, () => {
                    UnblockUIInput();
                });
                eventOnUserGuideEnd += () => {
                    UITaskManager.Instance.PauseUITask("UserGuideUITask");
                };
            }
        }

        /// <summary>
        /// Alias for the base's _uiLayer, so the base task and this class share one layer
        /// reference.
        /// </summary>
        private QuaterexScreenLayer _adventureUILayer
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
        /// Reads the base's _uiCtrl through an as cast, which yields null if the stored controller
        /// is of another type; OnLoadResComplete relies on null to decide whether to bind.
        /// </summary>
        private AdventureUIController _baseController
        {
            get
            {
                return _uiCtrl as AdventureUIController;
            }
            set
            {
                _uiCtrl = value;
            }
        }

        /// <summary>
        /// No backing field: each access returns the player context's current adventure info, so
        /// values updated by a finished request are seen on the next read.
        /// </summary>
        private ClientAdventrueContext _adventureInfo
        {
            get
            {
                return Core.GameClient.instance.playerContext.clientAdventrueInfo;
            }
        }

        /// <summary>
        /// Holds at most the handler armed by the last guide launch, apart from repeated redraws,
        /// which each add one. OnUserGuideEnd, OnStop and OnPause clear it.
        /// </summary>
        private event Action eventOnUserGuideEnd;

        /// <summary>
        /// Set only by SetupForStart; null selects the network path of the return button.
        /// </summary>
        private Action _returnAction;
        /// <summary>
        /// One instance per task, reused for every delay, instead of creating a new generator on
        /// each click.
        /// </summary>
        private Random random = new Random();
    }
}
