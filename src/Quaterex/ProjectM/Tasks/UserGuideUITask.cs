/*
 * Runs the step-by-step user guide. Static members record whether a guide is active and which step
 * it is on. TriggerUserGuide turns a trigger string from config into an active step,
 * QueryUserGuide and GetUserGuideParamInfo let screens ask about that step, and LaunchUserGuide
 * checks the level unlock condition before opening either this guide UI task or a storyboard task.
 * The UI task loads its prefab layer, hands the step's root names to its controller, and on pause
 * or stop calls OnUserGuideComplete, which either moves to the next untriggered step or ends the
 * guide. Server notice goes through UserGuideReqNetTask, which sends the step id and finishes on
 * the ack event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Quaterex.ProjectM;
using Quaterex.ProjectM.Core;
using ConfigData = Quaterex.ProjectM.Config;
using LogicData = Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.ClientLogicData;

namespace Quaterex.ProjectM.Tasks
{
    public class UserGuideUITask : UITaskBase
    {
        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            var sceneMgr = SceneManager.instance;
            // Finds or creates the layer by name, loading the prefab from its resource path. The
            // base class callback is attached to the layer's events so it runs when loading
            // finishes.
            _uiLayer = sceneMgr.FindOrCreateLayer("UserGuideUIPrefab", ScreenLayerType.UI, new string[] { ResourcePathHelper.GetResPath("UserGuideUIPrefab") });
            _uiLayer.events += OnLayerLoadFinished;
        }

        protected override void OnLoadResComplete()
        {
            Debug.Log("CardInfoUITask::OnLoadResComplete");
            var sceneMgr = SceneManager.instance;

            // Puts the loaded guide layer on the scene's layer stack before the controller is
            // looked up.
            sceneMgr.PushStack(_uiLayer);

            // The controller is looked up only once, including inactive children. A prefab without
            // a UserGuideUIController throws instead of continuing with a null controller.
            if (_baseController == null)
            {
                var controllerArray = _uiLayer.GetComponentsInChildren<UserGuideUIController>(true);

                if (controllerArray.Length == 0)
                    throw new Exception("UserGuideUIController can not find");

                _baseController = controllerArray[0];
            }

            // Fills the view from the step data, then releases this task's own UI input block.
            UpdateDynamicDataToView(string.Empty);
            UnblockUIInput();
        }

        /// <summary>
        /// Typed view of the base class's _uiCtrl. The getter yields null if the stored controller
        /// is of another type.
        /// </summary>
        UserGuideUIController _baseController
        {
            get { return _uiCtrl as UserGuideUIController; }
            set
            {
                _uiCtrl = value;
            }
        }

        /// <summary>
        /// Config of the step this task shows. SetupForStart sets it, and pausing, stopping and
        /// view refresh read it, so it has to be set before any of those run.
        /// </summary>
        ConfigData.ConfUserGuideData _userGuildData;

        /// <summary>
        /// Callbacks from the task that launched the guide: block runs at setup, unblock runs once
        /// the guide view has been filled.
        /// </summary>
        System.Action _actionBlockTaskInput;
        System.Action _actionUnblockTaskInput;

        public UserGuideUITask() : base(typeof(UserGuideUITask).Name)
        {
        }

        public void SetupForStart(ConfigData.ConfUserGuideData userGuideData, System.Action actionBlockTaskInput,
            System.Action actionUnblockTaskInput)
        {
            _userGuildData = userGuideData;
            _actionBlockTaskInput = actionBlockTaskInput;
            if (_actionBlockTaskInput != null)
            {
                // Blocks the source task's input at once, before this task's layer has finished
                // loading.
                _actionBlockTaskInput();
            }

            _actionUnblockTaskInput = actionUnblockTaskInput;
        }

        /// <summary>
        /// Pausing counts as finishing the step just as stopping does, so leaving the guide screen
        /// either way advances or ends the guide chain.
        /// </summary>
        protected override void OnPause()
        {
            OnUserGuideComplete(_userGuildData.UserGuideId);
            base.OnPause();
        }

        protected override void OnStop()
        {
            OnUserGuideComplete(_userGuildData.UserGuideId);
            base.OnStop();
        }

        protected override void UpdateDynamicDataToViewImpl(string param = "")
        {
            // Gives the controller the two root names from config. The unblock callback runs only
            // after this, so the source screen stays blocked until the guide is laid out.
            _baseController.SetUserGuideUI(_userGuildData.UserGuideUIRootName, _userGuildData.XiaomanUIRootName);
            
            if (_actionUnblockTaskInput != null)
            {
                _actionUnblockTaskInput();
            }
        }

        /// <summary>
        /// Both overrides return false, so the guide never reloads dynamic resources or refreshes
        /// its data cache.
        /// </summary>
        protected override bool IsNeedReloadDynamicRes()
        {
            return false;
        }
        protected override bool IsNeedUpdateDynamicDataCache()
        {
            return false;
        }

        #region UserGuide

        /// <summary>
        /// Shared by all instances and static calls. TriggerUserGuide and OnUserGuideComplete set
        /// them, and ClearUserGuideCommonData resets them to inactive at step 0.
        /// </summary>
        static bool _isUserGuideActive;
        static int _currUserGuideStep;

        public static void ClearUserGuideCommonData()
        {
            _isUserGuideActive = false;
            _currUserGuideStep = 0;
        }

        /// <summary>
        /// Lazily built map from trigger string, with spaces removed, to the step config it starts.
        /// </summary>
        static Dictionary<string, ConfigData.ConfUserGuideData> _trigger2UserGuideDict;

        static Dictionary<string, ConfigData.ConfUserGuideData> trigger2UserGuideDict
        {
            get
            {
                if (_trigger2UserGuideDict == null)
                {
                    _trigger2UserGuideDict = new Dictionary<string, ConfigData.ConfUserGuideData>();
                    var values = LogicData.LogicDataHelper.ConfigDataLoader.GetUserGuideDataDict();
                    foreach (var keyValue in values)
                    {
                        // Steps with no Trigger are left out. They are only reached by advancing
                        // from the previous step in OnUserGuideComplete.
                        if (!string.IsNullOrEmpty(keyValue.Value.Trigger))
                        {
                            // Spaces are stripped, so a config trigger "PveLevel: 3-2" is stored
                            // as "PveLevel:3-2". TriggerUserGuide looks up the caller's string
                            // unchanged, so callers must pass it without spaces. If two steps
                            // share a trigger, the one enumerated last replaces the other.
                            var key = keyValue.Value.Trigger.Replace(" ", string.Empty);
                            _trigger2UserGuideDict[key] = keyValue.Value;
                        }
                    }
                }

                return _trigger2UserGuideDict;
            }
        }

        /// <summary>
        /// Lazily built map from location, with spaces removed, to every step config placed there,
        /// in enumeration order.
        /// </summary>
        static Dictionary<string, List<ConfigData.ConfUserGuideData>> _location2UserGuideDict = null;

        static Dictionary<string, List<ConfigData.ConfUserGuideData>> location2UserGuideDict
        {
            get
            {
                if (_location2UserGuideDict == null)
                {
                    _location2UserGuideDict = new Dictionary<string, List<ConfigData.ConfUserGuideData>>();
                    var values = LogicData.LogicDataHelper.ConfigDataLoader.GetUserGuideDataDict();
                    foreach (var keyValue in values)
                    {
                        if (!string.IsNullOrEmpty(keyValue.Value.Location))
                        {
                            var key = keyValue.Value.Location.Replace(" ", string.Empty);
                            List<ConfigData.ConfUserGuideData> listData;
                            // TryGetValue leaves listData null for a new key, so each location's
                            // list is created and stored once.
                            _location2UserGuideDict.TryGetValue(key, out listData);
                            if (listData == null)
                            {
                                listData = new List<ConfigData.ConfUserGuideData>();
                                _location2UserGuideDict[key] = listData;
                            }

                            listData.Add(keyValue.Value);
                        }
                    }
                }

                return _location2UserGuideDict;
            }
        }

        public static ConfigData.ConfUserGuideData TriggerUserGuide(string trigger)
        {
            // Only one guide runs at a time. A trigger that arrives while one is active is
            // ignored.
            if (_isUserGuideActive)
                return null;

            ConfigData.ConfUserGuideData confData;
            if (trigger2UserGuideDict.TryGetValue(trigger, out confData))
            {
                // Steps at or below the player's recorded step count as done. Example: with
                // recorded step 5, a trigger mapped to id 3 gives null, while id 7 makes the guide
                // active at step 7.
                if (GameClient.instance.playerContext.UserGuideCurrStep >= confData.UserGuideId)
                {
                    return null;
                }
                else
                {
                    _isUserGuideActive = true;
                    _currUserGuideStep = confData.UserGuideId;
                    Debug.LogWarning("UserGuide Trigger id = " + confData.UserGuideId.ToString());

                    return confData;
                }
            }
            else
            {
                return null;
            }
        }

        public static ConfigData.ConfUserGuideData QueryUserGuide(string location)
        {
            if (!_isUserGuideActive)
                return null;
            // Only the current step is considered. It is returned only if its Location equals the
            // given string exactly, with no space stripping.
            ConfigData.ConfUserGuideData confData = GetUserGuideById(_currUserGuideStep);
            if (confData == null || confData.Location != location)
            {
                return null;
            }

            return confData;
        }

        /// <summary>
        /// 取出当前引导步骤的参数，(example：当前location为CardListUI，当前引导步骤配置的params为1234，那么在CardListUI里取出来1234，用来标识从卡片上拖下来的具体的卡id是1234)
        /// </summary>
        public static string GetUserGuideParamInfo()
        {
            // Null both when no guide is active and when the current step id has no config.
            if (!_isUserGuideActive)
                return null;
            ConfigData.ConfUserGuideData confData = GetUserGuideById(_currUserGuideStep);
            if (confData == null)
            {
                return null;
            }

            return confData.Param;
        }

        public static bool LaunchUserGuide(ConfigData.ConfUserGuideData data, System.Action actionAfterGuide, System.Action actionBlockSrcTaskInput, System.Action actionUnblockSrcTaskInput)
        {
            // Runs only while TriggerUserGuide or OnUserGuideComplete has left a guide active.
            if (!_isUserGuideActive)
                return false;

            // 增加等级解锁判断 首次进入流程不需要
            if (!string.IsNullOrEmpty(data.LevelUnlockedCond))
            {
                // 开启条件加“-”来配置本关条件
                string[] levelOpenSplits = data.LevelUnlockedCond.Split('-');
                // Defaults to open, so a condition with fewer than two parts or with non-numeric
                // parts does not block the step.
                bool validLevelOpen = true;
                if (levelOpenSplits.Length >= 2)
                {
                    int requireInstanceId = 0;
                    int requireLevelPos = 0;
                    if (int.TryParse(levelOpenSplits[0], out requireInstanceId) &&
                        int.TryParse(levelOpenSplits[1], out requireLevelPos))
                    {
                        var instDataOfTheType =
                            GameClient.instance.playerContext.GetInstanceInfoById(requireInstanceId);
                        if (instDataOfTheType == null)
                        {
                            validLevelOpen = false;
                        }
                        else
                        {
                            // The level position is 1-based: condition "3-2" checks LevelList[1]
                            // of instance 3's easy difficulty.
                            ClientPveLevelInfo levelInfo = instDataOfTheType.DifficultEasyInfo.LevelList[requireLevelPos - 1];
                            if (levelInfo.IsLock)
                            {
                                validLevelOpen = false;
                            }
                        }
                    }
                }

                // A blocked step ends the active guide and returns false. If the step needs server
                // notice, its id is still reported to the server.
                if (!validLevelOpen)
                {
                    _isUserGuideActive = false;
                    if (data.NeedNtfServer)
                    {
                        Debug.LogWarning("UserGuide Start Id= " + data.UserGuideId.ToString() + ", not enough level unlock condition");
                        UserGuideReqNetTask reqTask = new UserGuideReqNetTask(data.UserGuideId);
                        reqTask.onStop += (task) =>
                        {
                            var netTask = task as UserGuideReqNetTask;
                            if (netTask.isSuccess)
                            {
                            }
                            else
                            {
                                // On failure a relogin tip or a generic tip from the string table
                                // is shown. On success nothing more happens.
                                if (netTask.isRelogin)
                                {
                                    TipsBoxTask.Show(LogicData.LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", string.Empty).Value);
                                }
                                else
                                {
                                    TipsBoxTask.Show(LogicData.LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", string.Empty).Value);
                                }
                            }
                        };
                        reqTask.Start();
                    }
                    return false;
                }
            }

            if (data.ShowUserGuideUI)
            {
                // actionAfterGuide runs right after the guide UI task is asked to start, not when
                // it closes. SetupForStart runs in the task's setup callback and blocks the source
                // task's input.
                OnUserGuideStart(data.UserGuideId, delegate()
                {
                    UITaskManager.Instance.StartUITask<UserGuideUITask>(typeof(UserGuideUITask).Name, (UserGuideUITask task) =>
                    {
                        task.SetupForStart(data, actionBlockSrcTaskInput, actionUnblockSrcTaskInput);
                    });
                    if (actionAfterGuide != null)
                    {
                        actionAfterGuide();
                    }
                });
                return true;
            }
            else if (data.StoryBoardId != 0)
            {
                // For a storyboard step, actionAfterGuide is attached to the story's end event
                // instead, so it runs when the story finishes.
                OnUserGuideStart(data.UserGuideId, delegate()
                {
                    UITaskManager.Instance.StartUITask<StoryBoardTask>(typeof(StoryBoardTask).Name, (StoryBoardTask task) =>
                    {
                        task.SetupForStart(data.StoryBoardId);
                        if (actionAfterGuide != null)
                        {
                            task.OnStoryEndEvent += actionAfterGuide;
                        }
                    });
                });
                return true;
            }
            // With neither a guide UI nor a storyboard, nothing is launched and false is returned,
            // and the active flag stays set.
            return false;
        }

        public static void OnUserGuideStart(int userGuideId, System.Action action)
        {
            Debug.LogWarning("UserGuide Start Id= " + userGuideId.ToString());
            var confData = GetUserGuideById(userGuideId);
            // The request is sent without waiting for it: action runs straight away, before any
            // ack arrives.
            if (confData.NeedNtfServer)
            {
                UserGuideReqNetTask reqTask = new UserGuideReqNetTask(userGuideId);
                reqTask.onStop += (task) =>
                {
                    var netTask = task as UserGuideReqNetTask;
                    if (netTask.isSuccess)
                    {
                    }
                    else
                    {
                        if (netTask.isRelogin)
                        {
                            TipsBoxTask.Show(LogicData.LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", string.Empty).Value);
                        }
                        else
                        {
                            TipsBoxTask.Show(LogicData.LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", string.Empty).Value);
                        }
                    }
                };
                reqTask.Start();
            }

            if (action != null)
            {
                action();
            }
        }

        public static void OnUserGuideComplete(int userGuideId)
        {
            // Reports the finished step id to DataEyeManger as a "UserGuide" event.
            DataEyeManger.instance.OnEvent("UserGuide", userGuideId.ToString());
            var nextCfg = GetUserGuideById(userGuideId + 1);
            // Steps chain by consecutive ids. Example: finishing 4 while step 5 exists with no
            // Trigger makes 5 current and keeps the guide active. If 5 is missing or has its own
            // Trigger, the guide ends and 5 waits for that trigger.
            if (nextCfg == null || !string.IsNullOrEmpty(nextCfg.Trigger))
            {
                _isUserGuideActive = false;
                return;
            }
            _currUserGuideStep = userGuideId + 1;
            _isUserGuideActive = true;
        }

        public static string CreateTriggerCondByPlayerLevel(int level)
        {
            // Trigger key for reaching a player level: level 10 gives "Level:10".
            return "Level:" + level.ToString();
        }
        
        public static string CreateTriggerCondByPveLevel(int pveInstance, int levelPos)
        {
            // Instance 3 at position 2 gives "PveLevel:3-2", the same form as a space-stripped
            // config key.
            return string.Format("PveLevel:{0}-{1}", pveInstance.ToString(), levelPos.ToString());
        }

        public static string CreateTriggerCondByLocationStep(string location)
        {
            // Appends the player's recorded step: location "MainUI" at step 5 gives "MainUI:5".
            return string.Format("{0}:{1}", location, GameClient.instance.playerContext.UserGuideCurrStep);
        }
        public static string CreateTriggerCondByChangeNameFinished()
        {
            return "LoginIn";
        }

        public static string GetLocationByUITaskName(string name)
        {
            // Maps a UI task name to the location string used in guide config. Names not listed
            // give an empty string.
            switch (name)
            {
                case "MainSceneUITask":
                    return "MainUI";
                case "BattleTeamUITask":
                    return "BattleTeamUI";
                case "BattleTeamFormation":
                    return "BattleFormationUI";
                case "CardInfoUITask":
                    return "CardInfoUI";
                case "ChuangWangBaoZangUITask":
                    return "ChuangWangBaoZangUI";
                case "DecomposeUITask":
                    return "DecomposeUI";
                case "EquipEnhanceReformUITask":
                    return "EquipEnhanceReformUI";
                case "JuXianZhuangWeiRenUITask":
                    return "JuXianZhuangWeiRenUI";
                case "KongfuRobOpponentSelectTask":
                    return "KongfuRobOpponentSelectUI";
                case "KongfuRobUITask":
                    return "KongfuRobUI";
                case "KongfuRobBattleResultTask":
                    return "KongfuRobBattleResultUI";
                case "CardListUITask":
                    return "CardListUI";
                case "EquipListUITask":
                    return "EquipListUI";
                case "KongfuListUITask":
                    return "KongfuListUI";
                case "MallUITask":
                    return "MallUI";
                case "PVEEventUITask":
                    return "PVEEventUI";
                case "PveInstanceLevelsTask":
                    return "PveInstanceLevelsUI";
                case "PveInstanceTask":
                    return "PveInstanceUI";
                case "PvpArenaUITask":
                    return "PvpArenaUI";
                case "PvpBattleResultTask":
                    return "PvpBattleResultUI";
                case "SignInUITask":
                    return "SignInUI";
                case "GacheCutSceneUI":
                    return "GacheCutSceneUI";
                case "DailyTaskUI":
                    return "DailyTaskUI";
                case "PveInstanceLevelsBoxRewardUITask":
                    return "PveInstanceLevelsBoxRewardUI";
                case "EquipKongfuDetailUITask":
                    return "EquipKongfuDetailUI";
                case "GetItemUITask":
                    return "GetItemUI";
                case "SuperRareGachaDlg":
                    return "SuperRareGachaDlgUI";
                case "BookUITask":
                    return "BookUI";
                case "GameActivityUITask":
                    return "GameActivityUI";
                case "TreasureHuntUITask":
                    return "TreasureHuntUI";
                case "SFExpressageUITask":
                    return "SFExpressageUI";
                case "AdventureUITask":
                    return "AdventureUI";
                case "ShopListUITask":
                    return "ShopListUI";
                case "DaoChangUITask":
                    return "DaoChangUI";
                default:
                    return string.Empty;
            }
        }

        #endregion

        private static ConfigData.ConfUserGuideData GetUserGuideById(int userGuideId)
        {
            // QueryUserGuide, GetUserGuideParamInfo and OnUserGuideComplete treat a null result as
            // a missing step.
            return LogicData.LogicDataHelper.ConfigDataLoader.GetUserGuideById(userGuideId);
        }
    }

    /// <summary>
    /// Network transaction that reports a guide step id to the server. onStop subscribers read
    /// isSuccess and Msg.
    /// </summary>
    class UserGuideReqNetTask : NetworkTransactionTask
    {
        int _userGuideId;

        public UserGuideReqNetTask(int userGuideId) : base(typeof(UserGuideReqNetTask).Name)
        {
            _userGuideId = userGuideId;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            // The handler does not compare the ack with _userGuideId, so the first ack received
            // while this task is registered completes it.
            GameClient.instance.playerContext.EventOnUserGuideAck += OnUserGuideAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnUserGuideAck -= OnUserGuideAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnUserGuideReq(_userGuideId);
        }

        private void OnUserGuideAck(UserGuideAck msg)
        {
            // Result 0 counts as success. Stop ends the transaction, which fires the onStop
            // handlers that callers attached.
            isSuccess = msg.Result == 0;
            Msg = msg;
            Stop();
        }

        public UserGuideAck Msg { get; private set; }
    }
}
