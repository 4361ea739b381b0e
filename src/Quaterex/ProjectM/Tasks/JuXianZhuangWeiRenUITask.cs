/*
 * Runs the screen that lists the instances of one Juxianzhuang active. Each instance shows the
 * first boss-drop item of its boss level, with the remaining challenge count and a countdown to
 * the active's end. SetupForStart must supply the active before the task starts. The task
 * overrides its loading base class's hooks to load three layers, build _instanceItemList and
 * gather its icons, and then binds the controllers. A click on an instance opens a difficulty
 * list, which leads either straight to a battle or, for completed levels, to a fight/sweep layer.
 * Refresh, sweep and return use network tasks whose onStop callbacks update the view or show a
 * failure tip.
 */
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;
using UnityEngine;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// Owns three screen layers: the main instance list, the difficulty selection and the level
    /// action. The two extra layers are pushed and removed on the scene stack on top of the main
    /// one.
    /// </summary>
    public class JuXianZhuangWeiRenUITask : UITaskBaseWithLoading
    {
        bool isPaused { get { return boc; } }
        /// <summary>
        /// Typed view of the base _uiCtrl. It reads null if that controller is not a
        /// JuXianZhuangWeiRenUIController, and assigning through it writes straight to _uiCtrl.
        /// </summary>
        protected JuXianZhuangWeiRenUIController _baseController
        {
            get { return _uiCtrl as JuXianZhuangWeiRenUIController; }
            set { _uiCtrl = value; }
        }

        /// <summary>
        /// Created in StartLoadLayerRes, pushed on demand by click handlers, removed from the stack
        /// on pause and destroyed on stop.
        /// </summary>
        protected QuaterexScreenLayer _difficultSelectLayer;
        protected QuaterexScreenLayer _levelActionLayer;

        /// <summary>
        /// Bound once in OnLoadResComplete and kept across pauses, so the event handlers are
        /// subscribed only once per controller instance.
        /// </summary>
        protected JuXianZhuangDifficultSelectUIController _difficultSelectController;
        protected JuXianZhuangLevelActionUIController _levelActionController;

        /// <summary>
        /// Server data for the active being shown: its instance ids, its level list and
        /// ActiveEndTime. Set only by SetupForStart.
        /// </summary>
        private ProJuxianzhuangActiveInfo _instanceInfo;
        /// <summary>
        /// Forwarded to every refresh, sweep and battle request so the server knows which active
        /// the action targets.
        /// </summary>
        private bool _isDefaultInstance;

        /// <summary>
        /// Rebuilt on every dynamic-data update with one entry per instance id, in the order of
        /// _instanceInfo.InstanceIdList.
        /// </summary>
        private List<JuXianZhuangWeiRenUIController.JuXiangZhuangInstanceItemInfo> _instanceItemList =
            new List<JuXianZhuangWeiRenUIController.JuXiangZhuangInstanceItemInfo>();

        /// <summary>
        /// Time.time of the last countdown refresh. OnTick uses it to limit label updates to one
        /// per second.
        /// </summary>
        private float _lastTickTime;

        /// <summary>
        /// Optional callback for the return button. When it is null, returning fetches fresh active
        /// info and opens PVEEventUITask instead.
        /// </summary>
        private Action _returnAction;

        public JuXianZhuangWeiRenUITask() : base(typeof(JuXianZhuangWeiRenUITask).Name)
        {
        }

        /// <summary>
        /// Holds at most the pending step that pauses the user guide task. OnUserGuideEnd invokes
        /// it once and then clears it.
        /// </summary>
        private event Action eventOnUserGuideEnd;

        /// <summary>
        /// Must be called in the StartUITask setup callback, before loading begins, because
        /// UpdateDynamicDataCacheImpl and the countdown read _instanceInfo without a null check.
        /// </summary>
        public void SetupForStart(ProJuxianzhuangActiveInfo instanceInfo, bool isDefaultInstance,
            Action returnAction = null)
        {
            _instanceInfo = instanceInfo;
            _isDefaultInstance = isDefaultInstance;
            _returnAction = returnAction;
        }

        /// <summary>
        /// Detaches all three controllers and destroys the two extra layers. Because the
        /// controllers are nulled, a later restart rebinds them and subscribes their events again.
        /// </summary>
        protected override void OnStop()
        {
            if (_baseController != null)
            {
                _baseController.ClearContext();
                _baseController = null;
            }

            if (_difficultSelectController != null)
            {
                _difficultSelectController.ClearContext();
                _difficultSelectController = null;
            }

            if (_levelActionController != null)
            {
                _levelActionController.ClearContext();
                _levelActionController = null;
            }

            // Only the difficulty and level-action layers are destroyed here.
            var sceneManger = SceneManager.instance;
            sceneManger.DestroyLayer(_difficultSelectLayer);
            sceneManger.DestroyLayer(_levelActionLayer);

            eventOnUserGuideEnd = null;
        }

        /// <summary>
        /// Takes both overlay layers off the stack so that neither is left showing above another
        /// task. It also drops any pending guide step before the base pause runs.
        /// </summary>
        protected override void OnPause()
        {
            var sceneManger = SceneManager.instance;
            sceneManger.RemoveFromStack(_difficultSelectLayer);
            sceneManger.RemoveFromStack(_levelActionLayer);

            eventOnUserGuideEnd = null;

            base.OnPause();
        }

        /// <summary>
        /// All three layers share OnLayerLoadFinished, which waits until every one of them has
        /// loaded.
        /// </summary>
        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            var sceneManger = SceneManager.instance;

            _uiLayer = sceneManger.FindOrCreateLayer("JuXianZhuangWeiRenUIPrefab", ScreenLayerType.UI,
                ResourcePathHelper.GetResPath("JuXianZhuangWeiRenUIPrefab"));
            _uiLayer.events += OnLayerLoadFinished;

            _difficultSelectLayer = sceneManger.FindOrCreateLayer("JuXianZhuangDifficultSelectUIPrefab",
                ScreenLayerType.UI, ResourcePathHelper.GetResPath("JuXianZhuangDifficultSelectUIPrefab"));
            _difficultSelectLayer.events += OnLayerLoadFinished;

            _levelActionLayer = sceneManger.FindOrCreateLayer("JuXianZhuangLevelActionUIPrefab", ScreenLayerType.UI,
                ResourcePathHelper.GetResPath("JuXianZhuangLevelActionUIPrefab"));
            _levelActionLayer.events += OnLayerLoadFinished;
        }

        /// <summary>
        /// For each instance, takes the first level of that instance whose battle has a boss wave
        /// and uses its first boss drop as the displayed item. If an instance has no such level,
        /// its entry keeps only InstanceId, with no icon or item.
        /// </summary>
        protected override void UpdateDynamicDataCacheImpl()
        {
            _instanceItemList.Clear();
            foreach (var instanceId in _instanceInfo.InstanceIdList)
            {
                var info = new JuXianZhuangWeiRenUIController.JuXiangZhuangInstanceItemInfo();
                info.InstanceId = instanceId;

                // Set when a boss wave is found, so that both the wave loop and the level loop
                // stop at the first match.
                var isInstanceFind = false;
                foreach (var levelinfo in _instanceInfo.LevelInfo)
                {
                    if (levelinfo.InstanceId == instanceId)
                    {
                        // The level and battle are looked up in config by id. A level without a
                        // boss wave falls through to the next level of the same instance.
                        var pveLevelInfo = LogicDataHelper.ConfigDataLoader.GetPveLevelInfo(levelinfo.LevelId);

                        var battleInfo = LogicDataHelper.ConfigDataLoader.GetBattleInfo(pveLevelInfo.BattleId);
                        foreach (var battleWaveId in battleInfo.WaveIdList)
                        {
                            var waveInfo = LogicDataHelper.ConfigDataLoader.GetBattleWaveInfo(battleWaveId);
                            if (waveInfo.IsBossWave == 1)
                            {
                                isInstanceFind = true;

                                string itemIconPath, itemContent;
                                var locked = false;
                                // Only the first entry of BossItemDropList is shown. When item
                                // details cannot be resolved, the entry stays without an icon, but
                                // the search still stops.
                                if (PlayerContext.GetDetailFromItemIdAndType(pveLevelInfo.BossItemDropList[0].Type,
                                    pveLevelInfo.BossItemDropList[0].Id, out itemIconPath,
                                    out itemContent, ref locked))
                                {
                                    info.ItemType = pveLevelInfo.BossItemDropList[0].Type;
                                    info.ItemId = pveLevelInfo.BossItemDropList[0].Id;
                                    info.ItemIconPath = itemIconPath;
                                }
                                break;
                            }
                        }
                    }

                    if (isInstanceFind)
                    {
                        break;
                    }
                }
                // Added whether or not a boss item was found, so the list length always equals
                // InstanceIdList.Count.
                _instanceItemList.Add(info);
            }
        }

        /// <summary>
        /// Registers each distinct, non-empty icon path once. Instances without a resolved item
        /// contribute nothing.
        /// </summary>
        protected override void CollectAllSpriteForLoadDynamicRes(Dictionary<string, SpriteInfo> spriteDict)
        {
            foreach (var info in _instanceItemList)
            {
                // Several instances can drop the same item, and the ContainsKey check keeps
                // Dictionary.Add from throwing on a duplicate path.
                if (!string.IsNullOrEmpty(info.ItemIconPath) && !spriteDict.ContainsKey(info.ItemIconPath))
                {
                    spriteDict.Add(info.ItemIconPath, new SpriteInfo(info.ItemIconPath));
                }
            }
        }

        /// <summary>
        /// Pushes the main layer and binds any controller not yet bound. It throws if a prefab
        /// lacks its controller component. Input is unblocked only after the view has been filled.
        /// </summary>
        protected override void OnLoadResComplete()
        {
            Debug.Log("JuXianZhuangWeiRenUITask::OnLoadResComplete");

            var sceneManger = SceneManager.instance;
            sceneManger.PushStack(_uiLayer);

            // The null checks make this safe to run again after a pause: existing controllers are
            // reused and handlers are not subscribed twice.
            if (_baseController == null)
            {
                var ctrls = _uiLayer.GetComponentsInChildren<JuXianZhuangWeiRenUIController>(true);
                if (ctrls.Length == 0)
                {
                    throw new Exception("JuXianZhuangWeiRenUIController can not find");
                }

                _baseController = ctrls[0];
                _baseController.eventOnMainUIButtonClick += OnUIMainUIButtonClick;
                _baseController.eventOnReturnButtonClick += OnReturnButtonClick;
            }

            if (_difficultSelectController == null)
            {
                var ctrls = _difficultSelectLayer.GetComponentsInChildren<JuXianZhuangDifficultSelectUIController>(true);
                if (ctrls.Length == 0)
                {
                    throw new Exception("JuXianZhuangDifficultUIController can not find");
                }

                _difficultSelectController = ctrls[0];
                _difficultSelectController.eventOnCloseButtonClick += OnDifficultSelectCloseButtonClick;
            }

            if (_levelActionController == null)
            {
                var ctrls = _levelActionLayer.GetComponentsInChildren<JuXianZhuangLevelActionUIController>(true);
                if (ctrls.Length == 0)
                {
                    throw new Exception("JuXianZhuangLevelActionUIController can not find");
                }

                _levelActionController = ctrls[0];
                _levelActionController.eventOnButtonCloseClick += OnLevelActionCloseButtonClick;
                _levelActionController.eventOnButtonFightClick += OnLevelActionFightButtonClick;
                _levelActionController.eventOnButtonSweepClick += OnLevelActionSweepButtonClick;
            }

            // Fills the main view, runs any load-triggered user guide, and then lets input
            // through.
            UpdateDynamicDataToView(string.Empty);

            UnblockUIInput();
        }

        /// <summary>
        /// Each layer unsubscribes itself once it reports LoadOk, unless the task has stopped.
        /// After every event the combined readiness is checked.
        /// </summary>
        protected override void OnLayerLoadFinished(string layerName, string eventName, string param)
        {
            if (layerName == _uiLayer.name && eventName == ScreenLayerEvent.LoadOk && state != TaskState.Stopped)
            {
                _uiLayer.events -= OnLayerLoadFinished;
            }

            if (layerName == _difficultSelectLayer.name && eventName == ScreenLayerEvent.LoadOk &&
                state != TaskState.Stopped)
            {
                _difficultSelectLayer.events -= OnLayerLoadFinished;
            }

            if (layerName == _levelActionLayer.name && eventName == ScreenLayerEvent.LoadOk && state != TaskState.Stopped)
            {
                _levelActionLayer.events -= OnLayerLoadFinished;
            }

            // Fires only once all three layers and the dynamic sprites are loaded.
            if (CheckLoadResComplete())
            {
                OnLoadResComplete();
            }
        }

        protected override bool CheckLoadResComplete()
        {
            return _uiLayer.isLoaded && _difficultSelectLayer.isLoaded && _levelActionLayer.isLoaded &&
                   _isDynamicResLoaded;
        }

        /// <summary>
        /// Writes the challenge count, the countdown and the instance items with their sprites into
        /// the main view. It then checks for a user guide that triggers on UI loading.
        /// </summary>
        protected override void UpdateDynamicDataToViewImpl(string param = "")
        {
            _baseController.SetReleaseChallengeCount(GameClient.instance.playerContext.JuXianZhuangRemainChallengeCount);
            _baseController.SetReleaseFreshTime(GetCountDownTimeString(_instanceInfo.ActiveEndTime));

            _baseController.UpdateJuXianZhuangInstanceItems(_instanceItemList, _spriteDict, OnInstanceItemSpriteClick,
                OnInstanceChallengeButtonClick);

            // The guide location is looked up by this task's type name.
            var info =
                UserGuideUITask.QueryUserGuide(
                    UserGuideUITask.GetLocationByUITaskName(typeof(JuXianZhuangWeiRenUITask).Name));
            if (info != null && info.IsActivateByUILoading)
            {
                UserGuideUITask.LaunchUserGuide(info, null, () => { BlockUIInput(); }, () => { UnblockUIInput(); });

                // Queues a step that pauses the guide task at the next OnUserGuideEnd, which is
                // the next click on this screen.
                eventOnUserGuideEnd += () => { UITaskManager.Instance.PauseUITask("UserGuideUITask"); };
            }
        }

        /// <summary>
        /// Formats the time left as a single unit: whole days if any, otherwise whole hours,
        /// otherwise whole minutes. For example, 2.5 days left gives 2 followed by the Day string.
        /// A past or equal end time gives "0".
        /// </summary>
        private string GetCountDownTimeString(long endTime)
        {
            // The long value is used as DateTime ticks, so it must be on the same tick scale as
            // CurrentServerTime.
            var endTimeInDate = new DateTime(endTime);
            var nowInDate = GameClient.instance.playerContext.CurrentServerTime;

            string result = null;
            if (endTimeInDate <= nowInDate)
            {
                result += "0";
            }
            else
            {
                var diff = endTimeInDate - nowInDate;
                // The casts truncate toward zero, so 23.9 hours counts as 0 days and shows as 23
                // hours.
                if ((int)diff.TotalDays > 0)
                {
                    result += ((int) diff.TotalDays) + LogicDataHelper.ConfigDataLoader.GetStringTableInfo("Day").Value;
                }
                else if ((int)diff.TotalHours > 0)
                {
                    result += ((int) diff.TotalHours) + LogicDataHelper.ConfigDataLoader.GetStringTableInfo("Hour").Value;
                }
                else if ((int)diff.TotalMinutes > 0)
                {
                    result += ((int) diff.TotalMinutes) +
                              LogicDataHelper.ConfigDataLoader.GetStringTableInfo("Minute").Value;
                }
            }
            return result;
        }

        protected override bool IsNeedReloadDynamicRes()
        {
            return true;
        }

        protected override bool IsNeedUpdateDynamicDataCache()
        {
            return true;
        }

        /// <summary>
        /// Returning true keeps the task ticking. The countdown label is refreshed at most once per
        /// second of Time.time.
        /// </summary>
        protected override bool OnTick()
        {
            var time = Time.time;

            // _lastTickTime starts at 0, so the first update happens once Time.time reaches 1
            // second. The null check skips ticks that arrive before the controller is bound.
            if (time - _lastTickTime >= 1f && _baseController != null)
            {
                _baseController.SetReleaseFreshTime(GetCountDownTimeString(_instanceInfo.ActiveEndTime));

                _lastTickTime = time;
            }

            return true;
        }

        /// <summary>
        /// Opens the detail view that matches the clicked item's type. Any other ItemType is
        /// ignored.
        /// </summary>
        private void OnInstanceItemSpriteClick(ItemType itemType, int itemId)
        {
            // Each click handler ignores input unless the task is running and not paused.
            if (state != TaskState.Running || isPaused) return;

            // Firing the guide hook first lets a pending guide be paused and a click-triggered
            // guide be launched before the action proceeds.
            OnUserGuideEnd();

            switch (itemType)
            {
                case ItemType.ItemType_Card:
                case ItemType.ItemType_CardFragment:
                {
                    // Only the card branch pauses this task. Its close callback restarts this task
                    // with the same active and no return action.
                    Pause();
                    var cardInfo = LogicDataHelper.ConfigDataLoader.GetCardInfo(itemId);
                    UITaskManager.Instance.StartUITask<CardInfoUITask>(typeof (CardInfoUITask).Name, task =>
                    {
                        task.SetupOnStart(cardInfo, string.Empty, () =>
                        {
                            UITaskManager.Instance.StartUITask<JuXianZhuangWeiRenUITask>(
                                typeof (JuXianZhuangWeiRenUITask).Name,
                                returnTask =>
                                {
                                    // Passing null as the return action means that, after coming
                                    // back from a card, the return button goes through the
                                    // active-info request.
                                    returnTask.SetupForStart(_instanceInfo, _isDefaultInstance, null);
                                }
                                );
                        }, null, null);
                    });
                    break;
                }
                // Equip, kongfu and item details open without pausing this task.
                case ItemType.ItemType_Equip:
                case ItemType.ItemType_EquipFragment:
                {
                    var equipInfo = LogicDataHelper.ConfigDataLoader.GetEquipInfo(itemId);
                    UITaskManager.Instance.StartUITask<EquipKongfuDetailUITask>(typeof (EquipKongfuDetailUITask).Name,
                        task => { task.SetupForStart(equipInfo, string.Empty, null); });
                    break;
                }
                case ItemType.ItemType_Kongfu:
                case ItemType.ItemType_KongfuFragment:
                {
                    var kongfuInfo = LogicDataHelper.ConfigDataLoader.GetKongfuInfo(itemId);
                    UITaskManager
                        .Instance.StartUITask<EquipKongfuDetailUITask>(typeof (EquipKongfuDetailUITask).Name,
                            task => { task.SetupForStart(kongfuInfo, string.Empty, null); });
                    break;
                }
                case ItemType.ItemType_Item:
                {
                    var itemInfo = LogicDataHelper.ConfigDataLoader.GetItemInfo(itemId);
                    UITaskManager.Instance.StartUITask<ItemInfoUITask>(typeof (ItemInfoUITask).Name,
                        task => { task.SetupForStart(itemInfo); });
                    break;
                }
            }
        }

        /// <summary>
        /// Chooses one of three paths. With challenges left, it shows that instance's levels for
        /// difficulty selection. With no challenges and no refreshes left, it shows a tip.
        /// Otherwise it offers a paid refresh of the challenge count.
        /// </summary>
        private void OnInstanceChallengeButtonClick(int instanceId)
        {
            if (state != TaskState.Running || isPaused) return;

            PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();

            // The difficulty layer lists only the LevelInfo entries whose InstanceId matches the
            // clicked instance.
            if (GameClient.instance.playerContext.JuXianZhuangRemainChallengeCount > 0)
            {
                _difficultSelectController.UpdateLevelList(
                    _instanceInfo.LevelInfo.FindAll(elem => elem.InstanceId == instanceId),
                    OnDifficultSelectSpriteClick);
                SceneManager.instance.PushStack(_difficultSelectLayer);
            }
            else if (GameClient.instance.playerContext.JuXianZhuangRemainRefreshCount == 0)
            {
                // Below the maximum VIP level, a different tip text is shown than at the maximum.
                if (GameClient.instance.playerContext.VIPLevel < ConstDefine.VIPLevelMax)
                {
                    TipsBoxTask.Show(
                        LogicDataHelper.ConfigDataLoader.GetStringTableInfo("JuXianZhuangRefreshCountMax").Value,
                        2);
                }
                else
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("RefreshCountMax").Value,
                        2);
                }
            }
            else
            {
                // The refresh cost is indexed by how many refreshes have already been used. For
                // example, after 1 used refresh the second entry of
                // JuxianzhuangChallengeRefreshCost is charged.
                var privilegeInfo =
                    LogicDataHelper.ConfigDataLoader.GetVIPPrivilege(GameClient.instance.playerContext.VIPLevel);
                var refreshTime = GameClient.instance.playerContext.JuXianZhuangUsedRefreshCount;
                var refreshCost = privilegeInfo.JuxianzhuangChallengeRefreshCost[refreshTime];
                UITaskManager.Instance.StartUITask<TipsWindowUITask>(typeof(TipsWindowUITask).Name, task =>
                {
                    task.SetupForStartByJuXianZhuangChallengeCountRefresh(
                        GameClient.instance.playerContext.JuXianZhuangRemainRefreshCount
                        , refreshCost);
                    task.SetEventOnConfirm(OnJuXianZhuangChallengeCountRefreshConfirm);
                });
            }
        }

        /// <summary>
        /// Looks up the current VIP refresh cost again at confirm time. If gold is short, it opens
        /// the lack-money box; otherwise it sends the refresh request and updates the count on
        /// success.
        /// </summary>
        private void OnJuXianZhuangChallengeCountRefreshConfirm()
        {
            var privilegeInfo =
                LogicDataHelper.ConfigDataLoader.GetVIPPrivilege(GameClient.instance.playerContext.VIPLevel);

            // The comparison uses the same index as the price shown in the confirm window: the
            // used refresh count.
            if (GameClient.instance.playerContext.goldMoney <
                privilegeInfo.JuxianzhuangChallengeRefreshCost[
                    GameClient.instance.playerContext.JuXianZhuangUsedRefreshCount])
            {
                //钻石不够，提示充值界面
                UITaskManager.Instance.StartUITask<LackMoneyMsgBoxUITask>(typeof (LackMoneyMsgBoxUITask).Name,
                    task =>
                    {
                        // The first callback reloads the active from the server and restarts this
                        // task with it. The second callback pauses this task.
                        task.SetupForStart(() =>
                        {
                            var activeInfoNetTask = new JuxianzhuangActiveInfoReqNetTask();
                            activeInfoNetTask.onStop += stoppedTask =>
                            {
                                var returnTask = stoppedTask as JuxianzhuangActiveInfoReqNetTask;
                                if (returnTask.isSuccess)
                                {
                                    UITaskManager.Instance.StartUITask<JuXianZhuangWeiRenUITask>(
                                        typeof (JuXianZhuangWeiRenUITask).Name, newTask =>
                                        {
                                            // Prefers DefaultActive, falls back to DynamicActive,
                                            // and records which one was chosen so later requests
                                            // target the same active.
                                            var activeInfo = returnTask.Msg.DefaultActive == null
                                                ? returnTask.Msg.DynamicActive
                                                : returnTask.Msg.DefaultActive;
                                            var isDefault = returnTask.Msg.DefaultActive != null;
                                            newTask.SetupForStart(activeInfo, isDefault, null);
                                        });
                                }
                                else if (returnTask.isRelogin)
                                {
                                    TipsBoxTask.Show(
                                        LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value,
                                        2);
                                }
                                else
                                {
                                    TipsBoxTask.Show(
                                        LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value,
                                        2);
                                }
                            };
                            activeInfoNetTask.Start();
                        }, () => { Pause(); });
                    });
            }
            else
            {
                // Input stays blocked until the refresh request reports back in onStop.
                BlockUIInput();

                // The request needs no cost argument. Only the flag for the default or dynamic
                // active is sent.
                var netTask = new JuxianzhuangChallengeNumRefreshReqNetTask(_isDefaultInstance);
                netTask.onStop += task =>
                {
                    UnblockUIInput();

                    // The stopped task is cast back to read isSuccess, which the task sets from
                    // the acknowledgement.
                    netTask = task as JuxianzhuangChallengeNumRefreshReqNetTask;
                    if (netTask.isSuccess)
                    {
                        _baseController.SetReleaseChallengeCount(
                            GameClient.instance.playerContext.JuXianZhuangRemainChallengeCount);
                    }
                    else
                    {
                        TipsBoxTask.Show(
                            LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value,
                            2);
                    }
                };

                netTask.Start();
            }
        }

        /// <summary>
        /// Leaves through _returnAction when one was given. Otherwise it requests fresh active info
        /// and, on success, pauses and opens PVEEventUITask with the reply.
        /// </summary>
        private void OnReturnButtonClick()
        {
            if (state != TaskState.Running || isPaused) return;

            PMCommonUtility.PlaySoundWithID("CancelButton");
            OnUserGuideEnd();

            // The task is paused before the caller's return action runs.
            if (_returnAction != null)
            {
                Pause();
                _returnAction();
            }
            else
            {
                BlockUIInput();

                // On failure, input is unblocked and this screen stays active, with a relogin tip
                // or a generic failure tip.
                var netTask = new JuxianzhuangActiveInfoReqNetTask();
                netTask.onStop += task =>
                {
                    UnblockUIInput();

                    var returnTask = task as JuxianzhuangActiveInfoReqNetTask;
                    if (returnTask.isSuccess)
                    {
                        // The pause happens only after a successful reply, so a failed request
                        // leaves the screen usable.
                        Pause();

                        UITaskManager.Instance.StartUITask<PVEEventUITask>(typeof (PVEEventUITask).Name, startTask => 
                        {
                            startTask.SetupForStart(returnTask.Msg);
                        });
                    }
                    else
                    {
                        if (returnTask.isRelogin)
                        {
                            TipsBoxTask.Show(
                                LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value,
                                2);
                        }
                        else
                        {
                            TipsBoxTask.Show(
                                LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value,
                                2);
                        }
                    }
                };

                netTask.Start();
            }
        }

        private void OnDifficultSelectCloseButtonClick()
        {
            if (state != TaskState.Running || isPaused) return;

            PMCommonUtility.PlaySoundWithID("CancelButton");
            OnUserGuideEnd();

            SceneManager.instance.RemoveFromStack(_difficultSelectLayer);
        }

        /// <summary>
        /// Closes the difficulty layer. A completed level then shows the fight/sweep layer, and any
        /// other level starts a battle at once.
        /// </summary>
        private void OnDifficultSelectSpriteClick(ProJuxianzhuangLevelInfo levelInfo)
        {
            if (state != TaskState.Running || isPaused) return;

            OnUserGuideEnd();

            SceneManager.instance.RemoveFromStack(_difficultSelectLayer);

            // Only completed levels reach the sweep option.
            if (levelInfo.IsCompleted)
            {
                _levelActionController.SetLevelInfo(levelInfo);
                SceneManager.instance.PushStack(_levelActionLayer);
            }
            else
            {
                // This task is paused before the battle task starts, so its overlay layers are
                // removed from the stack.
                Pause();
                UITaskManager.Instance.StartUITask<PveBattleTask>(typeof (PveBattleTask).Name, task =>
                {
                    task.SetupForStartJuXianZhuang(levelInfo.InstanceId, levelInfo, _isDefaultInstance);
                });
            }
        }

        private void OnLevelActionCloseButtonClick()
        {
            if (state != TaskState.Running || isPaused) return;

            PMCommonUtility.PlaySoundWithID("CancelButton");
            OnUserGuideEnd();

            SceneManager.instance.RemoveFromStack(_levelActionLayer);
        }

        private void OnLevelActionFightButtonClick(ProJuxianzhuangLevelInfo levelInfo)
        {
            if (state != TaskState.Running || isPaused) return;

            PMCommonUtility.PlaySoundWithID("BattleButton");
            OnUserGuideEnd();

            Pause();

            UITaskManager.Instance.StartUITask<PveBattleTask>(typeof (PveBattleTask).Name, task =>
            {
                task.SetupForStartJuXianZhuang(levelInfo.InstanceId, levelInfo, _isDefaultInstance);
            });
        }

        /// <summary>
        /// Sends a sweep request for the chosen level. On success it shows the rewards and
        /// refreshes the challenge count; on failure it shows a tip.
        /// </summary>
        private void OnLevelActionSweepButtonClick(ProJuxianzhuangLevelInfo levelInfo)
        {
            if (state != TaskState.Running || isPaused) return;

            PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();

            // On success, input stays blocked until the sweep result box invokes its callback. On
            // failure, it is unblocked in the else branch.
            BlockUIInput();

            // The level-action layer is removed before the request is sent, whatever the result.
            SceneManager.instance.RemoveFromStack(_levelActionLayer);
            
            var netTask = new JuxianzhuangSweepReqNetTask(levelInfo.InstanceId, levelInfo.LevelId, _isDefaultInstance);
            netTask.onStop += task =>
            {
                // The result is read from the captured request object rather than from the task
                // parameter.
                var returnTask = netTask;
                if (returnTask.isSuccess)
                {
                    var instanceinfo =
                        LogicDataHelper.ConfigDataLoader.GetJuxianzhuangInstanceInfo(levelInfo.InstanceId);

                    //展示扫荡得到的各种奖励信息
                    UITaskManager.Instance.StartUITask<SweepMsgBoxUITask>(typeof (SweepMsgBoxUITask).Name,
                        sweepTask =>
                        {
                            // The rewards come from the acknowledgement's DropInfo, and the title
                            // from the instance's config Name.
                            sweepTask.SetupForStartForPveBattle(returnTask.Msg.DropInfo, instanceinfo.Name, name,
                                () => { UnblockUIInput(); }, null);
                        });

                    // The count is read after the request completes, so the label shows the
                    // updated remaining challenges.
                    _baseController.SetReleaseChallengeCount(GameClient.instance.playerContext
                            .JuXianZhuangRemainChallengeCount);
                }
                else
                {
                    UnblockUIInput();

                    if (returnTask.isRelogin)
                    {
                        TipsBoxTask.Show(
                            LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value,
                            2);
                    }
                    else
                    {
                        TipsBoxTask.Show(
                            LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value,
                            2);
                    }
                }
            };

            netTask.Start();
        }

        /// <summary>
        /// Called at the start of each click handler. It runs and clears any pending guide step,
        /// then launches a guide that is set to trigger on UI clicks.
        /// </summary>
        protected override void OnUserGuideEnd()
        {
            // Clearing after the invocation ensures the pending pause step runs at most once.
            if (eventOnUserGuideEnd != null)
            {
                eventOnUserGuideEnd();
                eventOnUserGuideEnd = null;
            }

            var info =
                UserGuideUITask.QueryUserGuide(
                    UserGuideUITask.GetLocationByUITaskName(typeof(JuXianZhuangWeiRenUITask).Name));
            // A guide launched here queues its own pause step for the next click.
            if (info != null && info.IsActivateByUIClicked)
            {
                UserGuideUITask.LaunchUserGuide(info, null, () => { BlockUIInput(); }, () => { UnblockUIInput(); });

                eventOnUserGuideEnd += () => { UITaskManager.Instance.PauseUITask("UserGuideUITask"); };
            }
        }
    }
}
