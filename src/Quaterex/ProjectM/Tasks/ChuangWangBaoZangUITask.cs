/*
 * Drives a two-tab level-selection screen for the active instances with ids 1 (money) and 2 (exp).
 * SetupForStart stores the server ack. UpdateDynamicDataCacheImpl then builds per-instance level
 * lists and per-level drop lists from config, and CollectAllSpriteForLoadDynamicRes gathers their
 * icons for loading. OnLoadResComplete binds the controller's events and fills the view. Click
 * handlers switch tabs, select levels, start a battle task or send a sweep request through
 * ChuangWangBaoZangSweepReqNetTask below, which reports back through isSuccess and Msg. Before
 * entering battle, the chosen instance id is saved as task global data so the same tab comes back
 * on return.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.LogicData;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// UI task for the screen. The base class calls the cache, sprite-collection, load-complete and
    /// view-update overrides, and the click handlers below react to the bound controller's events.
    /// </summary>
    public class ChuangWangBaoZangUITask : UITaskBase
    {
        /// <summary>
        /// Typed view of the base _uiCtrl field. The getter casts with as, so it yields null until
        /// a controller is assigned in OnLoadResComplete, and the setter writes straight back to
        /// _uiCtrl.
        /// </summary>
        private ChuangWangBaoZangBaseUIController _baseController
        {
            get { return _uiCtrl as ChuangWangBaoZangBaseUIController; }
            set { _uiCtrl = value; }
        }

        /// <summary>
        /// Display data for one distinct (type, id) drop entry of a level. All three fields are
        /// filled by PlayerContext.GetDetailFromItemIdAndType.
        /// </summary>
        public class DropItemInfo
        {
            public string itemName;
            public string iconPath;
            public bool isFragment;
        }

        /// <summary>
        /// The class name is the task name, and the same string is used as the global-data key and
        /// the user-guide location lookup key.
        /// </summary>
        public ChuangWangBaoZangUITask() :
            base(typeof(ChuangWangBaoZangUITask).Name)
        {

        }

        /// <summary>
        /// Set by SetupForStart. It has to be present before UpdateDynamicDataCacheImpl runs,
        /// because that method reads _msg.InstanceInfo directly.
        /// </summary>
        private ActiveInstanceInfoAck _msg;
        /// <summary>
        /// Entry of _msg with ActiveInstanceId 1, or null when the ack holds no such entry. Its
        /// IsOpen, ChallengeCountLeft and IsLevelPass drive the money tab.
        /// </summary>
        private ProPVEActiveInstanceInfo _moneyInstanceInfo;
        /// <summary>
        /// Entry of _msg with ActiveInstanceId 2, used the same way for the exp tab.
        /// </summary>
        private ProPVEActiveInstanceInfo _expInstanceInfo;
        /// <summary>
        /// Pairs of level config and unlock player level, in config SortLevelList order. Position i
        /// here is read together with IsLevelPass[i] in OnPlayButtonClick, so the order must match
        /// the server's.
        /// </summary>
        private List<KeyValuePair<ConfPveLevelInfo, int>> _moneyInstanceLevelList = new List<KeyValuePair<ConfPveLevelInfo, int>>();
        private List<KeyValuePair<ConfPveLevelInfo, int>> _expInstanceLevelList = new List<KeyValuePair<ConfPveLevelInfo, int>>();
        /// <summary>
        /// Shared by both instances and keyed by the level config object. A level config that
        /// appears in both lists keeps the drop list built first.
        /// </summary>
        private Dictionary<ConfPveLevelInfo, List<DropItemInfo>> _levelDropItemDict = new Dictionary<ConfPveLevelInfo, List<DropItemInfo>>();
        /// <summary>
        /// Level item currently highlighted. The fight, sweep and play handlers read its LevelInfo.
        /// </summary>
        private ChuangWangBaoZangLevelItemController _currSelectedLevel;
        /// <summary>
        /// 0 means no tab chosen yet, 1 is the money tab and 2 the exp tab. It is restored from
        /// task global data in UpdateDynamicDataToViewImpl.
        /// </summary>
        private int _currActiveInstanceId = 0;

        private Action _returnAction;
        /// <summary>
        /// When true, each tab, level, play and return click first calls OnUserGuideEnd so the
        /// guide can advance.
        /// </summary>
        private bool _isTriggerUserGuideEndOnClick = true;
        /// <summary>
        /// Action to run once when the current guide step ends. OnUserGuideEnd invokes it and then
        /// clears it.
        /// </summary>
        private event Action eventOnUserGuideEnd;

        protected override void OnPause()
        {
            // Drops any pending guide-end action so it cannot fire while the task is paused.
            eventOnUserGuideEnd = null;
            base.OnPause();
        }

        protected override void OnStop()
        {
            eventOnUserGuideEnd = null;
            base.OnStop();
        }

        /// <summary>
        /// Call before starting the task, since the cache build depends on msg. returnAction may be
        /// null, in which case the return button only plays a sound.
        /// </summary>
        public void SetupForStart(ActiveInstanceInfoAck msg, Action returnAction = null)
        {
            _msg = msg;

            _returnAction = returnAction;
        }

        /// <summary>
        /// Finds or creates the UI layer for the prefab and subscribes the base's callback to the
        /// layer's events, so loading continues once the prefab is ready.
        /// </summary>
        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            SceneManager sceneManager = SceneManager.instance;
            _uiLayer = sceneManager.FindOrCreateLayer(
                "ChuangWangBaoZangUIPrefab",
                ScreenLayerType.UI,
                new string[1] { ResourcePathHelper.GetResPath("ChuangWangBaoZangUIPrefab") }
            );
            _uiLayer.events += OnLayerLoadFinished;
        }

        /// <summary>
        /// Rebuilds every cache from _msg and config. The lists and dictionary are cleared first
        /// because IsNeedUpdateDynamicDataCache returns true, so this runs again on each update and
        /// would otherwise append duplicates.
        /// </summary>
        protected override void UpdateDynamicDataCacheImpl()
        {
            _expInstanceLevelList.Clear();
            _moneyInstanceLevelList.Clear();
            _levelDropItemDict.Clear();

            _moneyInstanceInfo = null;
            _expInstanceInfo = null;

            _moneyInstanceInfo = _msg.InstanceInfo.Find(elem => elem.ActiveInstanceId == 1);
            _expInstanceInfo = _msg.InstanceInfo.Find(elem => elem.ActiveInstanceId == 2);

            // 配置
            ConfActiveInstanceInfo moneyInstanceConf = LogicDataHelper.ConfigDataLoader.GetActiveInstanceInfo(1);
            // Levels are taken in config order, which is both the display order and the index used
            // against the server's IsLevelPass list.
            foreach (ActiveInstanceInfoSortLevelList levelInfo in moneyInstanceConf.SortLevelList)
            {
                ConfPveLevelInfo conf = LogicDataHelper.ConfigDataLoader.GetPveLevelInfo(levelInfo.LevelId);
                _moneyInstanceLevelList.Add(new KeyValuePair<ConfPveLevelInfo, int>(conf, levelInfo.UnlockPlayerLevel));
            }

            ConfActiveInstanceInfo expInstanceConf = LogicDataHelper.ConfigDataLoader.GetActiveInstanceInfo(2);
            foreach (ActiveInstanceInfoSortLevelList levelInfo in expInstanceConf.SortLevelList)
            {
                ConfPveLevelInfo conf = LogicDataHelper.ConfigDataLoader.GetPveLevelInfo(levelInfo.LevelId);
                _expInstanceLevelList.Add(new KeyValuePair<ConfPveLevelInfo, int>(conf, levelInfo.UnlockPlayerLevel));
            }

            // 提取item与对应关卡信息
            // money type
            foreach (KeyValuePair<ConfPveLevelInfo, int> data in _moneyInstanceLevelList)
            {
                // A set removes (type, id) pairs listed in both the normal and the boss drop
                // lists. For example, (T, 5) in both lists yields one DropItemInfo. The set's
                // enumeration order is unspecified, so the displayed drop order is not tied to
                // config order.
                var itemDropInfoSet = new HashSet<KeyValuePair<ItemType, int>>();
                ConfPveLevelInfo conf = data.Key;
                foreach (PveLevelInfoItemDropList item in conf.ItemDropList)
                {
                    itemDropInfoSet.Add(new KeyValuePair<ItemType, int>(item.Type, item.Id));
                }
                foreach (PveLevelInfoBossItemDropList bossItem in conf.BossItemDropList)
                {
                    itemDropInfoSet.Add(new KeyValuePair<ItemType, int>(bossItem.Type, bossItem.Id));
                }

                // A level config already present, for example one repeated in the sort list, is
                // not rebuilt.
                if (!_levelDropItemDict.ContainsKey(data.Key))
                {
                    _levelDropItemDict.Add(data.Key, new List<DropItemInfo>());
                    foreach (var i in itemDropInfoSet)
                    {
                        // A pair whose type or id is 0 produces no DropItemInfo and is never
                        // shown.
                        if (i.Key == 0 || i.Value == 0)
                            continue;

                        var info = new DropItemInfo();
                        // Icon path and name come back as out parameters. isFragment is passed by
                        // ref and starts at its default of false.
                        PlayerContext.GetDetailFromItemIdAndType(i.Key, i.Value, out info.iconPath, out info.itemName, ref info.isFragment);

                        _levelDropItemDict[data.Key].Add(info);
                    }
                }
            }

            // exp type
            foreach (KeyValuePair<ConfPveLevelInfo, int> data in _expInstanceLevelList)
            {
                // Same extraction as the money loop. Because the dictionary is shared, a level
                // already filled by the money loop keeps that list.
                var itemDropInfoSet = new HashSet<KeyValuePair<ItemType, int>>();
                ConfPveLevelInfo conf = data.Key;
                foreach (PveLevelInfoItemDropList item in conf.ItemDropList)
                {
                    itemDropInfoSet.Add(new KeyValuePair<ItemType, int>(item.Type, item.Id));
                }
                foreach (PveLevelInfoBossItemDropList bossItem in conf.BossItemDropList)
                {
                    itemDropInfoSet.Add(new KeyValuePair<ItemType, int>(bossItem.Type, bossItem.Id));
                }

                if (!_levelDropItemDict.ContainsKey(data.Key))
                {
                    _levelDropItemDict.Add(data.Key, new List<DropItemInfo>());
                    foreach (var i in itemDropInfoSet)
                    {
                        if (i.Key == 0 || i.Value == 0)
                            continue;

                        var info = new DropItemInfo();
                        PlayerContext.GetDetailFromItemIdAndType(i.Key, i.Value, out info.iconPath, out info.itemName, ref info.isFragment);

                        _levelDropItemDict[data.Key].Add(info);
                    }
                }
            }
        }

        /// <summary>
        /// Adds each distinct non-empty icon path of every cached drop item to spriteDict for the
        /// base class to load. UpdateSelectedLevelInfo later looks the loaded sprites up in
        /// _spriteDict by the same path.
        /// </summary>
        protected override void CollectAllSpriteForLoadDynamicRes(Dictionary<string, SpriteInfo> spriteDict)
        {
            foreach (var data in _levelDropItemDict)
            {
                foreach (var item in data.Value)
                {
                    // 如果已存在，就跳过
                    if (!string.IsNullOrEmpty(item.iconPath) && !spriteDict.ContainsKey(item.iconPath))
                    {
                        spriteDict.Add(item.iconPath, new SpriteInfo(item.iconPath));
                    }
                }
            }
        }

        /// <summary>
        /// Pushes the layer, binds the controller, fills the view and only then releases UI input.
        /// </summary>
        protected override void OnLoadResComplete()
        {
            Debug.Log("ChuangWangBaoZangUITask::OnLoadResComplete");

            SceneManager sceneManager = SceneManager.instance;
            sceneManager.PushStack(_uiLayer);

            // Binding happens only while no controller is held, so resuming the task does not
            // subscribe the handlers a second time.
            if (_baseController == null)
            {
                // Passing true includes inactive children, so the controller is found even if its
                // object starts hidden.
                ChuangWangBaoZangBaseUIController[] controllers = _uiLayer.GetComponentsInChildren<ChuangWangBaoZangBaseUIController>(true);

                if (controllers.Length == 0)
                {
                    // A prefab without the controller stops loading here, since every handler
                    // depends on it.
                    throw new Exception("ChuangWangBaoZangBaseUIController can not find");
                }

                _baseController = controllers[0];
                _baseController.eventOnMainUIButtonClick += OnUIMainUIButtonClick;
                _baseController.eventOnPlayButtonClick += OnPlayButtonClick;
                _baseController.eventOnPveEventTabClick += OnPveEventTabClick;
                _baseController.eventOnPveMoneyTabClick += OnPveMoneyTabClick;
                _baseController.eventOnReturnButtonClick += OnReturnButtonClick;
                _baseController.RegPveLevelItemClickEvent(OnPveLevelItemClick);
                // The Sweep sub-panel raises its own fight, sweep and close events.
                _baseController.Sweep.eventOnButtonFightClick += OnButtonFightClick;
                _baseController.Sweep.eventOnButtonSweepClick += OnButtonSweepClick;
                _baseController.Sweep.eventOnButtonCloseClick += OnButtonCloseClick;
            }

            UpdateDynamicDataToView();

            UnblockUIInput();
        }

        /// <summary>
        /// 更新金币副本数据
        /// </summary>
        private void UpdateMoneyInstanceInfo()
        {
            // A closed instance leaves the controller's level list as it was.
            if (!_moneyInstanceInfo.IsOpen)
                return;

            // 显示关卡
            List<ConfPveLevelInfo> levelInfos = new List<ConfPveLevelInfo>();
            List<bool> isLocked = new List<bool>();
            List<int> locks = new List<int>();
            foreach (KeyValuePair<ConfPveLevelInfo, int> info in _moneyInstanceLevelList)
            {
                levelInfos.Add(info.Key);
                // A level is locked when its unlock level is above bjLevel. For example, unlock 30
                // with bjLevel 25 is locked, while unlock 25 with bjLevel 25 is open.
                isLocked.Add(info.Value > GameClient.instance.playerContext.bjLevel);
                locks.Add(info.Value);
            }

            // The three lists are index-aligned: entry i gives the level, whether it is locked,
            // and the level that unlocks it.
            _baseController.SetPveLevels(levelInfos, isLocked, locks);
            _baseController.SetRemainChallengeCount(_moneyInstanceInfo.ChallengeCountLeft);
        }

        /// <summary>
        /// 更新经验副本数据
        /// </summary>
        private void UpdateExpInstanceInfo()
        {
            if (!_expInstanceInfo.IsOpen)
                return;

            // 显示关卡
            List<ConfPveLevelInfo> levelInfos = new List<ConfPveLevelInfo>();
            List<bool> isLocked = new List<bool>();
            List<int> locks = new List<int>();
            foreach (KeyValuePair<ConfPveLevelInfo, int> info in _expInstanceLevelList)
            {
                levelInfos.Add(info.Key);
                isLocked.Add(info.Value > GameClient.instance.playerContext.bjLevel);
                locks.Add(info.Value);
            }

            _baseController.SetPveLevels(levelInfos, isLocked, locks);
            _baseController.SetRemainChallengeCount(_expInstanceInfo.ChallengeCountLeft);
        }

        /// <summary>
        /// 刷新关卡描述与关卡掉落
        /// </summary>
        /// <param name="level">关卡.</param>
        private void UpdateSelectedLevelInfo(ChuangWangBaoZangLevelItemController level)
        {
            // A null level clears the controller's dynamic state and keeps the previous selection
            // field unchanged.
            if (level == null)
            {
                _baseController.ClearDynamicState();
                return;
            }

            // The old item is deselected before the new one is marked, so only one item shows as
            // selected.
            if (_currSelectedLevel != null)
            {
                _currSelectedLevel.SetSelectedState(false);
            }
            _currSelectedLevel = level;
            level.SetSelectedState(true);

            List<string> itemNames = new List<string>();
            List<SpriteInfo> itemIcons = new List<SpriteInfo>();
            List<bool> isFragments = new List<bool>();
            // level.LevelInfo must be one of the configs cached in _levelDropItemDict, otherwise
            // the indexer throws KeyNotFoundException.
            foreach (var info in _levelDropItemDict[level.LevelInfo])
            {
                itemNames.Add(info.itemName);
                // An icon whose sprite was not loaded becomes a null entry, which keeps the three
                // lists index-aligned for SetDropItems.
                if (!string.IsNullOrEmpty(info.iconPath) && _spriteDict.ContainsKey(info.iconPath))
                {
                    itemIcons.Add(_spriteDict[info.iconPath]);
                }
                else
                {
                    itemIcons.Add(null);
                }
                isFragments.Add(info.isFragment);
            }

            _baseController.SetDropItems(itemNames, itemIcons, isFragments);
            _baseController.SetLevelDescription(level.LevelInfo.Desc);
        }

        protected override void UpdateDynamicDataToViewImpl(string param = "")
        {
            // Clearing first means a tab that is closed or unset shows no stale levels.
            _baseController.ClearDynamicState();

            // 如果有缓存数据，优先使用缓存
            object cachedActiveInstanceId = UITaskManager.Instance.GetTaskGlobalData(typeof(ChuangWangBaoZangUITask).Name);
            // The value comes from the global data written just before a battle starts, so
            // returning from battle reopens the same tab.
            if (cachedActiveInstanceId != null)
            {
                _currActiveInstanceId = (int)cachedActiveInstanceId;
            }

            // 切换选中状态
            if (_currActiveInstanceId != 0)
            {
               // Any non-zero id other than 1 opens the exp tab.
               if (_currActiveInstanceId == 1)
                {
                    _baseController.SetPveMoneyTabSelected();
                    UpdateMoneyInstanceInfo();
                    SelectDefaultLevel();
                }
                else
                {
                    _baseController.SetPveEventTabSelected();
                    UpdateExpInstanceInfo();
                    SelectDefaultLevel();
                }
            }
            else
            {
                // 进入时默认选中开启的并且显示第一个关卡信息
                if (_moneyInstanceInfo.IsOpen)
                {
                    _currActiveInstanceId = 1;
                    _baseController.SetPveMoneyTabSelected();
                    UpdateMoneyInstanceInfo();
                    SelectDefaultLevel();
                }
                else if (_expInstanceInfo.IsOpen)
                {
                    _currActiveInstanceId = 2;
                    _baseController.SetPveEventTabSelected();
                    UpdateExpInstanceInfo();
                    SelectDefaultLevel();
                }
            }

            // A guide tied to this task's location starts on load only if its config sets
            // IsActivateByUILoading. Input is blocked and unblocked through the guide's callbacks,
            // and the queued end action pauses the guide task.
            ConfUserGuideData cfg = UserGuideUITask.QueryUserGuide(UserGuideUITask.GetLocationByUITaskName(typeof(ChuangWangBaoZangUITask).Name));
            if (cfg != null && cfg.IsActivateByUILoading)
            {
                UserGuideUITask.LaunchUserGuide(cfg, null, () => { BlockUIInput(); }, () => { UnblockUIInput(); });
                eventOnUserGuideEnd += () =>
                {
                    UITaskManager.Instance.PauseUITask(typeof(UserGuideUITask).Name);
                };
            }
        }

        /// <summary>
        /// The controller chooses the default item. When it returns null, nothing is selected and
        /// the drop area stays as ClearDynamicState left it.
        /// </summary>
        private void SelectDefaultLevel()
        {
            var defaultSelectedLevel = _baseController.GetDefaultSelectedLevel();
            if (defaultSelectedLevel != null)
            {
                UpdateSelectedLevelInfo(defaultSelectedLevel);
            }
        }

        private void OnButtonCloseClick()
        {
            _baseController.Sweep.gameObject.SetActive(false);
        }

        /// <summary>
        /// Starts the battle from the sweep panel. The instance id is stored as global data before
        /// the battle task starts, so the tab can be restored afterward. The level comes from
        /// _currSelectedLevel.
        /// </summary>
        private void OnButtonFightClick(ProJuxianzhuangLevelInfo noNeed)
        {
            _baseController.Sweep.gameObject.SetActive(false);
            Pause();
            UITaskManager.Instance.SetUITaskGlobalData(typeof(ChuangWangBaoZangUITask).Name, _currActiveInstanceId);

            UITaskManager.Instance.StartUITask<PveBattleTask>(typeof(PveBattleTask).Name,
                                                      (PveBattleTask task) =>
                                                          {
                                                              task.SetupForStartChuangWangBaoZang(_currActiveInstanceId, _currSelectedLevel.LevelInfo);
                                                          });
        }

        /// <summary>
        /// Hides the sweep panel first, then returns without a request when the task is not running
        /// or boc is set.
        /// </summary>
        private void OnButtonSweepClick(ProJuxianzhuangLevelInfo noNeed)
        {
            _baseController.Sweep.gameObject.SetActive(false);
            if (state != TaskState.Running)
                return;

            if (boc)
            { return; }

            CommonUtility.PMCommonUtility.PlaySoundWithID("CommonButton");

            // Input stays blocked until the reward box calls back; on failure it is released and
            // the tip box is shown.
            BlockUIInput();
            // The request carries the current instance id and the selected level's id. The result
            // arrives through onStop after the ack handler calls Stop.
            var netTask = new ChuangWangBaoZangSweepReqNetTask(_currActiveInstanceId, _currSelectedLevel.LevelInfo.LevelId);
            netTask.onStop += (Task task) =>
            {
                ChuangWangBaoZangSweepReqNetTask returnTask = task as ChuangWangBaoZangSweepReqNetTask;
                // On success the reward box opens with the ack's drop info and the level name, and
                // its close callback releases the input blocked above.
                if (returnTask.isSuccess)
                {
                    UITaskManager.Instance.StartUITask<SweepMsgBoxUITask>(typeof(SweepMsgBoxUITask).Name,
                                                               (SweepMsgBoxUITask sweepTask) =>
                                                               {
                                                                   sweepTask.SetupForStartForPveBattle(returnTask.Msg.DropInfo, _currSelectedLevel.LevelInfo.Name,
                                                                       name, () =>
                                                                       {
                                                                           UnblockUIInput();
                                                                       });
                                                               });

                    // The remaining-count label is refreshed from the playerContext counter that
                    // belongs to the active instance.
                    if (_currActiveInstanceId == 1)
                    {
                        _baseController.SetRemainChallengeCount(GameClient.instance.playerContext.MoneyInstanceChallengeCount);
                    }
                    else
                    {
                        _baseController.SetRemainChallengeCount(GameClient.instance.playerContext.ExpInstanceChallengeCount);
                    }
                }
                else
                {
                    UnblockUIInput();
                    // Both failure paths release input right away. The string key differs only
                    // when the task reports isRelogin.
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

        private void OnPlayButtonClick()
        {
            if (boc)
            { return; }

            CommonUtility.PMCommonUtility.PlaySoundWithID("BattleButton");

            // An instance with no challenges left shows a tip and returns before the guide
            // advances or any battle starts.
            if (_currActiveInstanceId == 1 &&
                GameClient.instance.playerContext.MoneyInstanceChallengeCount == 0)
            {
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo(
                        "ChuangWangBaoZang_ChallengeNumCountMax").Value, 2);
                return;
            }

            if (_currActiveInstanceId == 2 &&
                GameClient.instance.playerContext.ExpInstanceChallengeCount == 0)
            {
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo(
                        "ChuangWangBaoZang_ChallengeNumCountMax").Value, 2);
                return;
            }

            // The guide advances only after both challenge-count checks pass.
            if (_isTriggerUserGuideEndOnClick)
            {
                OnUserGuideEnd();
            }

            // Scans the active instance's level list for the selected level. If the server marks
            // that index as passed, the sweep panel opens instead of a battle. For example, if the
            // selected level is third in the exp list and IsLevelPass[2] is true, SetSweepEnable
            // runs and the method returns.
            if (_currActiveInstanceId == 2)
            {
                for (int i = 0; i < _expInstanceLevelList.Count; ++i)
                {
                    ConfPveLevelInfo level = _expInstanceLevelList[i].Key;
                    if (level.LevelId == _currSelectedLevel.LevelInfo.LevelId &&
                        _expInstanceInfo.IsLevelPass[i])
                    {
                        _baseController.SetSweepEnable();
                        return;
                    }
                }
            }
            else
            {
                for (int i = 0; i < _moneyInstanceLevelList.Count; ++i)
                {
                    ConfPveLevelInfo level = _moneyInstanceLevelList[i].Key;
                    if (level.LevelId == _currSelectedLevel.LevelInfo.LevelId &&
                        _moneyInstanceInfo.IsLevelPass[i])
                    {
                        _baseController.SetSweepEnable();
                        return;
                    }
                }
            }

            // A level not yet passed goes straight into battle. The instance id is saved first so
            // the tab can be restored on return.
            Pause();
            UITaskManager.Instance.SetUITaskGlobalData(typeof(ChuangWangBaoZangUITask).Name, _currActiveInstanceId);
            UITaskManager.Instance.StartUITask<PveBattleTask>(
                typeof(PveBattleTask).Name,
                (PveBattleTask task) =>
                {
                    task.SetupForStartChuangWangBaoZang(_currActiveInstanceId, _currSelectedLevel.LevelInfo);
                });
        }

        /// <summary>
        /// Exp tab click. When the instance is closed, the unlock description from config id 2 is
        /// shown and the current tab and id stay unchanged.
        /// </summary>
        private void OnPveEventTabClick()
        {
            if (boc)
            { return; }

            if (_isTriggerUserGuideEndOnClick)
            {
                OnUserGuideEnd();
            }

            if (!_expInstanceInfo.IsOpen)
            {
                var chuangWangBaoZang = LogicDataHelper.ConfigDataLoader.GetActiveInstanceInfo(2);
                TipsBoxTask.Show(chuangWangBaoZang.UnlockDescription, 2);
                return;
            }

            _currActiveInstanceId = 2;

            _baseController.SetPveEventTabSelected();
            UpdateExpInstanceInfo();
            SelectDefaultLevel();
        }

        /// <summary>
        /// Money tab click. When the instance is closed, the unlock description from config id 1 is
        /// shown and the current tab and id stay unchanged.
        /// </summary>
        private void OnPveMoneyTabClick()
        {
            if (boc)
            { return; }

            if (_isTriggerUserGuideEndOnClick)
            {
                OnUserGuideEnd();
            }

            if (!_moneyInstanceInfo.IsOpen)
            {
                var moneyInstance = LogicDataHelper.ConfigDataLoader.GetActiveInstanceInfo(1);
                TipsBoxTask.Show(moneyInstance.UnlockDescription, 2);
                return;
            }

            _currActiveInstanceId = 1;

            _baseController.SetPveMoneyTabSelected();
            UpdateMoneyInstanceInfo();
            SelectDefaultLevel();
        }

        /// <summary>
        /// The guide advances before the return callback runs.
        /// </summary>
        private void OnReturnButtonClick()
        {
            if (boc)
            { return; }

            CommonUtility.PMCommonUtility.PlaySoundWithID("CancelButton");

            if (_isTriggerUserGuideEndOnClick)
            {
                OnUserGuideEnd();
            }

            if (_returnAction != null)
                _returnAction();
        }

        /// <summary>
        /// A locked level shows the needed bjLevel in a formatted tip and keeps the previous
        /// selection.
        /// </summary>
        private void OnPveLevelItemClick(ChuangWangBaoZangLevelItemController sender)
        {
            if (boc)
            { return; }

            if (_isTriggerUserGuideEndOnClick)
            {
                OnUserGuideEnd();
            }

            // The lock check uses the item's own IsLocked and NeedBjLevel, which come from the
            // lists passed to SetPveLevels.
            if (sender.IsLocked)
            {
                var tips = string.Format(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("ActiveInstance_NeedBjLevel").Value,
                                         sender.NeedBjLevel.ToString());
                TipsBoxTask.Show(tips, 2);
                return;
            }

            UpdateSelectedLevelInfo(sender);
        }

        /// <summary>
        /// Runs the pending end action once and clears it, then may start the next guide if its
        /// config sets IsActivateByUIClicked. Because clearing happens before the new subscription,
        /// the newly queued action survives until the next call.
        /// </summary>
        protected override void OnUserGuideEnd()
        {
            if (eventOnUserGuideEnd != null)
            {
                eventOnUserGuideEnd();

                eventOnUserGuideEnd = null;
            }

            ConfUserGuideData cfg = UserGuideUITask.QueryUserGuide(UserGuideUITask.GetLocationByUITaskName(typeof(ChuangWangBaoZangUITask).Name));
            if (cfg != null && cfg.IsActivateByUIClicked)
            {
                UserGuideUITask.LaunchUserGuide(cfg, null, () => { BlockUIInput(); }, () => { UnblockUIInput(); });
                eventOnUserGuideEnd += () =>
                {
                    UITaskManager.Instance.PauseUITask(typeof(UserGuideUITask).Name);
                };
            }
        }

        /// <summary>
        /// Returning true makes the base reload dynamic resources each time, so the sprites
        /// collected above are loaded again.
        /// </summary>
        protected override bool IsNeedReloadDynamicRes()
        {
            return true;
        }

        /// <summary>
        /// Returning true makes UpdateDynamicDataCacheImpl run on every update, which is why it
        /// clears its caches first.
        /// </summary>
        protected override bool IsNeedUpdateDynamicDataCache()
        {
            return true;
        }
    }

    /// <summary>
    /// Sends one sweep request for an instance and level, waits for the sweep ack through a
    /// playerContext event and stops when it arrives.
    /// </summary>
    class ChuangWangBaoZangSweepReqNetTask : NetworkTransactionTask
    {
        private int _instanceId;
        private int _levelId;
        private bool _isDefaultActive = false;

        public ChuangWangBaoZangSweepReqNetTask(int instanceId, int levelId) :
            base(typeof(ChuangWangBaoZangSweepReqNetTask).Name)
        {
            _instanceId = instanceId;
            _levelId = levelId;
        }

        override protected void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();

            // The subscription here is matched by the removal in UnregisterNetworkEvent, so a
            // finished task does not keep receiving acks.
            GameClient.instance.playerContext.EventOnActiveSweepInfoAck += OnJuxianzhuangSweepAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnActiveSweepInfoAck -= OnJuxianzhuangSweepAck;

            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();

            // The request is sent only after the base has started networking.
            GameClient.instance.playerContext.OnActiveSweepReq(_instanceId, _levelId);
        }

        void OnJuxianzhuangSweepAck(ActiveInstanceSweepAck msg)
        {
            // Result 0 counts as success. Msg is set before Stop so onStop handlers can read the
            // ack.
            isSuccess = msg.Result == 0;
            Msg = msg;
            Stop();
        }

        /// <summary>
        /// The ack received for this request. It is written only inside the class and read by the
        /// sweep handler after the task stops.
        /// </summary>
        public ActiveInstanceSweepAck Msg
        {
            get;
            private set;
        }
    }
}
