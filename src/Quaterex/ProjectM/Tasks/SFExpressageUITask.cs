/*
 * Runs the SF express screen as a UI task that loads one layer, wires six sub-controllers to its
 * handlers, and switches the view between the modes ExpressageStart, TaskSelect, TaskDetail and
 * TaskAward held in _mode. Slot and task data come from the player context's SFExpressCtx.
 * Handlers change _mode and then either call SwitchMode directly or call UpdateDynamicDataAndView,
 * which leads to UpdateDynamicDataToViewImpl. Network actions block UI input, start a net task,
 * and unblock in its onStop callback before acting on the result. _currentProSFExpressTaskSlotInfo
 * is set when a slot is clicked and is shared by the award, accept and sprite-collection paths.
 */
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;
using UnityEngine;

namespace Quaterex.ProjectM.Tasks
{
    public class SFExpressageUITask : UITaskBaseWithLoading
    {
        bool isBlockUI { get { return boc; } }

        /// <summary>
        /// Casts the base _uiCtrl with "as", so it reads null until OnLoadResComplete assigns it,
        /// or if the stored controller is some other type.
        /// </summary>
        private SFExpressageUIController _sFExpressageUIController
        {
            get { return _uiCtrl as SFExpressageUIController;}
            set { _uiCtrl = value; }
        }

        /// <summary>
        /// Alias for the base _uiLayer, which StartLoadLayerRes fills and OnLoadResComplete pushes
        /// onto the scene stack.
        /// </summary>
        private QuaterexScreenLayer _sFExpressageUILayer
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
        /// Flipped by both the explain button and the info close button, so the two buttons share
        /// one show state.
        /// </summary>
        private bool _sFExpressageInfoIsShow;
        private SFTaskStartRootUIController _sFTaskStartRootUIController;
        private SFTaskDetailRootUIController _sFTaskDetailRootUIController;
        private SFTaskSelectRootUIController _sFTaskSelectRootUIController;
        private SFTaskAwardRootUIController _sFTaskAwardRootUIController;
        private SFExpressageInfoUIController _sFExpressageInfoUIController;
        /// <summary>
        /// Selects which sub-view SwitchMode shows and which branch UpdateDynamicDataToViewImpl
        /// fills; it starts empty until SetupForStart or a handler sets it.
        /// </summary>
        private string _mode = string.Empty;
        private Action _returnAction;
        /// <summary>
        /// The slot last clicked for starting or for its award; its Index is sent by the slot-start
        /// and slot-end requests, and its ItemGet icons join the sprite checks.
        /// </summary>
        private ProSFExpressTaskSlotInfo _currentProSFExpressTaskSlotInfo;
        /// <summary>
        /// Time.time of the last countdown refresh in OnTick, used to throttle that refresh to
        /// about once a second.
        /// </summary>
        private float lastTimeInfoUpdateTime = 0;

        public SFExpressageUITask() : base(typeof(SFExpressageUITask).Name)
        {
        }

        /// <summary>
        /// Stores the mode and the return callback before the task starts, and is also called on
        /// restarted instances after the card selection and the slot-start request return.
        /// </summary>
        public void SetupForStart(string mode, Action returnAction)
        {
            _returnAction = returnAction;
            _mode = mode;
        }

        protected override bool OnStart()
        {
            Debug.Log("SFExpressageUITask::OnStart");
            return base.OnStart();
        }

        protected override void OnStop()
        {
            Debug.Log("SFExpressageUITask::OnStop");
            // Drops any guide-pause action from this run, so a later OnUserGuideEnd cannot pause a
            // guide started elsewhere.
            eventOnUserGuideEnd = null;
            base.OnStop();
        }

        protected override bool OnResume()
        {
            Debug.Log("SFExpressageUITask::OnResume");
            // Cleared on resume for the same reason as in OnStop, since the pending action belongs
            // to the guide launched before the pause.
            eventOnUserGuideEnd = null;
            return base.OnResume();
        }

        protected override void OnPause()
        {
            Debug.Log("SFExpressageUITask::OnPause");
            base.OnPause();
        }

        /// <summary>
        /// Runs after the layer loads, then wires each controller's events at most once; the null
        /// checks keep a second load from adding duplicate subscriptions that would fire each
        /// handler twice.
        /// </summary>
        protected override void OnLoadResComplete()
        {
            Debug.Log("SFExpressageUITask::OnLoadResComplete");
            SceneManager.instance.PushStack(_uiLayer);

            if (_sFExpressageUIController == null)
            {
                _sFExpressageUIController = GetController<SFExpressageUIController>(_uiLayer.gameObject);
                _sFExpressageUIController.EventOnReturnButtonClick += OnReturnButtonClick;
                _sFExpressageUIController.EventOnMainUIButtonClick += OnUIMainUIButtonClick;
                _sFExpressageUIController.EventOnExplainButtonClick += OnExplainButtonClick;
            }

            if (_sFTaskStartRootUIController == null)
            {
                _sFTaskStartRootUIController = GetController<SFTaskStartRootUIController>(_uiLayer.gameObject);
                _sFTaskStartRootUIController.EventOnTaskStartStartButtonClick += OnTaskStartStartButtonClick;
                _sFTaskStartRootUIController.EventOnAwardButtonClick += OnAwardButtonClick;
            }
            if (_sFTaskSelectRootUIController == null)
            {
                _sFTaskSelectRootUIController = GetController<SFTaskSelectRootUIController>(_uiLayer.gameObject);
                _sFTaskSelectRootUIController.EventOnTaskItemDetailButtonClick += OnTaskItemDetailButtonClick;
                _sFTaskSelectRootUIController.EventOnSelectTaskOnRefreshButtonClickClick += OnSelectTaskOnRefreshButtonClick;
            }
            if (_sFTaskDetailRootUIController == null)
            {
                _sFTaskDetailRootUIController = GetController<SFTaskDetailRootUIController>(_uiLayer.gameObject);
                _sFTaskDetailRootUIController.EventOnDropItemClick+=OnDropItemClick;
                _sFTaskDetailRootUIController.EventOnTaskDetailAcceptButtonClick += OnTaskDetailAcceptButtonClick;
                _sFTaskDetailRootUIController.EventOnTaskDetailCancelButtonClick += OnTaskDetailCancelButtonClick;
            }
            if (_sFTaskAwardRootUIController == null)
            {
                _sFTaskAwardRootUIController = GetController<SFTaskAwardRootUIController>(_uiLayer.gameObject);
                _sFTaskAwardRootUIController.EventOnAwardGetButtonClick += OnAwardGetButtonClick;
            }
            if (_sFExpressageInfoUIController == null)
            {
                _sFExpressageInfoUIController = GetController<SFExpressageInfoUIController>(_uiLayer.gameObject);
                _sFExpressageInfoUIController.EventOnExpressageInfoCloseUIButtonClick += OnExpressageInfoCloseUIButtonClick;
            }
            
            // Fills the view only after every controller exists, because
            // UpdateDynamicDataToViewImpl uses them without null checks.
            UpdateDynamicDataToView(_storedUpdateViewParam);
            UnblockUIInput();
        }

        /// <summary>
        /// Finds or creates the UI layer for the SFExpressageUIPrefab resource and subscribes the
        /// caller's delegate, which fires when the layer has loaded.
        /// </summary>
        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            SceneManager sceneManager = SceneManager.instance;
            _sFExpressageUILayer = sceneManager.FindOrCreateLayer("SFExpressageUIPrefab", ScreenLayerType.UI,new string[] {ResourcePathHelper.GetResPath("SFExpressageUIPrefab"),});
            _sFExpressageUILayer.events += OnLayerLoadFinished;
        }

        /// <summary>
        /// Reports whether any icon the view needs is missing from _spriteDict, walking the same
        /// sources as CollectAllSpriteForLoadDynamicRes and returning true at the first missing
        /// path.
        /// </summary>
        protected override bool IsNeedReloadDynamicRes()
        {
            PlayerContext playerContext = GameClient.instance.playerContext;
            foreach (ProSFExpressTaskSlotInfo progress in playerContext.SFExpressCtx.SFExpressTaskSlotInfoList)
            {
                // Each card instance id in a slot must resolve to a card with picture info,
                // because the lookups below are dereferenced without null checks.
                foreach (UInt64 cardInsId in progress.CardInsId)
                {
                    string icon = null;
                    ClientCardInfo info = playerContext.GetClientCardInfoById(cardInsId);
                    icon = LogicDataHelper.ConfigDataLoader.GetCardPictureInfo(info.ConfCardInfo.CardPictureId).IconRes;
                    if (icon != null && !_spriteDict.ContainsKey(icon)) return true;
                }
            }

            foreach (Int32 taskId in playerContext.SFExpressCtx.TaskList)
            {
                // A zero task id is skipped and treated as an empty entry in the task list.
                if (taskId == 0)
                {
                    continue;
                }

                ConfSFExpressTaskInfo confTaskInfo = LogicDataHelper.ConfigDataLoader.GetSFExpressTaskInfo(taskId);
                if (confTaskInfo == null)
                {
                    Debug.LogError("SFExpressageUITask::CollectAllSpriteForLoadDynamicRes   ConfTaskInfo is Null  TaskId:" + taskId);
                    continue;
                }
                
                string itemIcon = null;
                string itemBg = null;
                string itemMask = null;
                Boolean bMultiChoice = false;
                foreach (SFExpressTaskInfoRewardItemList rewardItemList in confTaskInfo.RewardItemList)
                {
                    // The drop item is built only to look up its icon, so Num is 0 and the bg,
                    // mask and multi-choice outputs are ignored.
                    ProDropItemInfo proDropItemInfo = new ProDropItemInfo { Type = (Int32)rewardItemList.itemType, Id = rewardItemList.itemId, Num = 0 };
                    PlayerContext.GetDetailFromDropItemInfo(proDropItemInfo, out itemIcon, out itemBg, out itemMask, ref bMultiChoice);
                    if (itemIcon != null && !_spriteDict.ContainsKey(itemIcon)) return true;
                }
                // The task's head icon is checked without a null test, so every configured task
                // needs a HeadIconPath.
                if (!_spriteDict.ContainsKey(confTaskInfo.HeadIconPath)) return true;
            }

            // A clicked slot's ItemGet rewards are needed by the award view, so they are checked
            // as well.
            if (_currentProSFExpressTaskSlotInfo != null)
            {
                foreach (ProDropItemInfo proDropItemInfo in _currentProSFExpressTaskSlotInfo.ItemGet)
                {
                    string itemIcon = null;
                    string itemBg = null;
                    string itemMask = null;
                    Boolean bMultiChoice = false;
                    PlayerContext.GetDetailFromDropItemInfo(proDropItemInfo, out itemIcon, out itemBg, out itemMask, ref bMultiChoice);
                    if (itemIcon != null && !_spriteDict.ContainsKey(itemIcon)) return true;
                }
            }
            return false;
        }

        protected override bool IsNeedUpdateDynamicDataCache()
        {
            // Always false, so the base class never refreshes a dynamic data cache for this task.
            return false;
        }

        /// <summary>
        /// Adds a SpriteInfo for each icon path used by slot cards, task rewards, task head icons
        /// and the current slot's rewards, using each path as its key.
        /// </summary>
        protected override void CollectAllSpriteForLoadDynamicRes(Dictionary<string, SpriteInfo> spriteDict)
        {
            PlayerContext playerContext = GameClient.instance.playerContext;
            foreach (ProSFExpressTaskSlotInfo progress in playerContext.SFExpressCtx.SFExpressTaskSlotInfoList)
            {
                foreach (UInt64 cardInsId in progress.CardInsId)
                {
                    string icon = null;
                    ClientCardInfo info = playerContext.GetClientCardInfoById(cardInsId);
                    icon = LogicDataHelper.ConfigDataLoader.GetCardPictureInfo(info.ConfCardInfo.CardPictureId).IconRes;
                    if (icon != null)
                    {
                        // ContainsKey keeps each path added once, which matters because one card
                        // icon or reward icon can appear in several slots and tasks.
                        if (!spriteDict.ContainsKey(icon))
                        {
                            spriteDict.Add(icon, new SpriteInfo(icon));
                        }
                    }
                    else
                    {
                        Debug.LogError("SFExpressageUITask::CollectAllSpriteForLoadDynamicRes GetDetailNormalPicFromCardID fail ClientCardInfo = " + info.CardId);
                    }
                }

                // The task list and the current slot's rewards are walked inside the slot loop, so
                // they are visited once per slot, and the ContainsKey checks keep the repeats from
                // adding entries.
                foreach (Int32 taskId in playerContext.SFExpressCtx.TaskList)
                {
                    if (taskId == 0)
                    {
                        continue;
                    }

                    ConfSFExpressTaskInfo confTaskInfo = LogicDataHelper.ConfigDataLoader.GetSFExpressTaskInfo(taskId);
                    if (confTaskInfo == null)
                    {
                        Debug.LogError("SFExpressageUITask::CollectAllSpriteForLoadDynamicRes   ConfTaskInfo is Null  TaskId:" + taskId);
                        continue;
                    }

                    string itemIcon = null;
                    string itemBg = null;
                    string itemMask = null;
                    Boolean bMultiChoice = false;
                    foreach (SFExpressTaskInfoRewardItemList rewardItemList in confTaskInfo.RewardItemList)
                    {
                        ProDropItemInfo proDropItemInfo = new ProDropItemInfo { Type = (Int32)rewardItemList.itemType, Id = rewardItemList.itemId, Num = 0 };
                        PlayerContext.GetDetailFromDropItemInfo(proDropItemInfo, out itemIcon, out itemBg, out itemMask, ref bMultiChoice);
                        if (itemIcon != null)
                        {
                            if (!spriteDict.ContainsKey(itemIcon))
                            {
                                spriteDict.Add(itemIcon, new SpriteInfo(itemIcon));
                            }
                        }
                        else
                        {
                            // A reward without an icon is logged, skipped, and does not stop the
                            // collection.
                            Debug.LogError("SFExpressageUITask::CollectAllSpriteForLoadDynamicRes GetDetailFromDropItemInfo fail confTaskInfo = " + confTaskInfo.Name);
                        }
                    }
                    if (!spriteDict.ContainsKey(confTaskInfo.HeadIconPath))
                    {
                        spriteDict.Add(confTaskInfo.HeadIconPath,new SpriteInfo(confTaskInfo.HeadIconPath));
                    }
                }

                if (_currentProSFExpressTaskSlotInfo != null)
                {
                    foreach (ProDropItemInfo proDropItemInfo in _currentProSFExpressTaskSlotInfo.ItemGet)
                    {
                        string itemIcon = null;
                        string itemBg = null;
                        string itemMask = null;
                        Boolean bMultiChoice = false;
                        PlayerContext.GetDetailFromDropItemInfo(proDropItemInfo, out itemIcon, out itemBg, out itemMask, ref bMultiChoice);
                        // Unlike the branches above, a null icon here is skipped silently without
                        // a log.
                        if(itemIcon !=null && !spriteDict.ContainsKey(itemIcon)) spriteDict.Add(itemIcon,new SpriteInfo(itemIcon));
                    }
                }
            }
        }

        /// <summary>
        /// Shows the sub-view for _mode and fills it with data; TaskDetail has no branch because
        /// OnTaskItemDetailButtonClick fills that view itself.
        /// </summary>
        protected override void UpdateDynamicDataToViewImpl(string param = "")
        {
            _sFExpressageUIController.SwitchMode(_mode);
            PlayerContext player = GameClient.instance.playerContext;
            switch (_mode)
            {
                case "ExpressageStart":
                    _sFTaskStartRootUIController.UpdateSlotInfo(player.SFExpressCtx.SFExpressTaskSlotInfoList, _spriteDict);
                    break;
                case "TaskSelect":
                    _sFTaskSelectRootUIController.UpdateTaskListInfo(GameClient.instance.playerContext.SFExpressCtx, _spriteDict);
                    break;
                case "TaskAward":
                    // In TaskAward mode _currentProSFExpressTaskSlotInfo must be set, which
                    // OnAwardButtonClick does before it triggers this update.
                    ConfSFExpressTaskInfo confTaskInfo = LogicDataHelper.ConfigDataLoader.GetSFExpressTaskInfo(_currentProSFExpressTaskSlotInfo.TaskId);
                    _sFTaskAwardRootUIController.UpdateAwardInfo(_currentProSFExpressTaskSlotInfo, confTaskInfo, _spriteDict);
                    break;
            }

            ConfUserGuideData confUserGuide = UserGuideUITask.QueryUserGuide(UserGuideUITask.GetLocationByUITaskName(typeof(SFExpressageUITask).Name));
            // A guide set to start on UI loading runs with input blocked and then unblocked, and a
            // pause of the guide task is queued for the next OnUserGuideEnd call.
            if (confUserGuide != null && confUserGuide.IsActivateByUILoading)
            {
                UserGuideUITask.LaunchUserGuide(confUserGuide, null, () => { BlockUIInput(); }, () => { UnblockUIInput(); });
                eventOnUserGuideEnd += () => { UITaskManager.Instance.PauseUITask(typeof(UserGuideUITask).Name); };
            }
        }

        /// <summary>
        /// Refreshes the slot countdowns when more than one second has passed since the last
        /// refresh, and returns true in every case.
        /// </summary>
        protected override bool OnTick()
        {
            if (Time.time - lastTimeInfoUpdateTime > 1)
            {
                lastTimeInfoUpdateTime = Time.time;
                // Before OnLoadResComplete creates the controller the timestamp still advances, so
                // the next attempt waits another second.
                if (_sFTaskStartRootUIController == null)
                {
                    return true;
                }

                PlayerContext player = GameClient.instance.playerContext;
                for (int i = 0; i < player.SFExpressCtx.SFExpressTaskSlotInfoList.Count; i++)
                {
                    ProSFExpressTaskSlotInfo slotInfo = player.SFExpressCtx.SFExpressTaskSlotInfoList[i];
                    // Slot info and slot controllers are paired by index, so TaskSlotCtrlList
                    // needs at least as many entries as SFExpressTaskSlotInfoList.
                    SFTaskSlotUIController slotUIController = _sFTaskStartRootUIController.TaskSlotCtrlList[i];
                    if (slotInfo.State == (Int32)SFExpressTaskState.SFExpressTaskState_Progress)
                    {
                        // CompleteTime is read as DateTime ticks; for example, a completion 90
                        // seconds after the server time shows a remaining span of 00:01:30, and
                        // once it passes the slot is marked complete.
                        DateTime completeTime = new DateTime(slotUIController.SfExpressTaskSlotInfo.CompleteTime);
                        if (completeTime >= GameClient.instance.playerContext.CurrentServerTime)
                        {
                            TimeSpan timeSpan = completeTime - GameClient.instance.playerContext.CurrentServerTime;
                            slotUIController.SetCompleteTime(timeSpan);
                        }
                        else
                        {
                            slotUIController.SetToComplete();
                        }
                    }
                    else if (slotInfo.State == (Int32) SFExpressTaskState.SFExpressTaskState_Complete)
                    {
                        slotUIController.SetToComplete();
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// From TaskSelect it steps back to ExpressageStart with SwitchMode only and does not
        /// reload data; in any other mode it calls the stored return callback if one was given.
        /// </summary>
        private void OnReturnButtonClick()
        {
            Debug.Log("TreasureHuntUITask::OnReturnButtonClick");
            // Every handler ignores clicks while input is blocked or while the task is not
            // running, which keeps a click from landing during a request or a guide.
            if (isBlockUI || state != TaskState.Running) return;
            PMCommonUtility.PlaySoundWithID("CancelButton");
            OnUserGuideEnd();
            
            if (_mode == "TaskSelect")
            {
                _mode = "ExpressageStart";
                _sFExpressageUIController.SwitchMode(_mode);
            }
            else if (_returnAction != null)
            {
                _returnAction();
            }
        }
        private void OnExplainButtonClick()
        {
            Debug.Log("TreasureHuntUITask::OnExplainButtonClick");
            if (isBlockUI || state != TaskState.Running) return;
            PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();
            // Toggles the info panel; OnExpressageInfoCloseUIButtonClick flips the same flag.
            _sFExpressageInfoIsShow = !_sFExpressageInfoIsShow;
            _sFExpressageUIController.ShowExpressageInofUI(_sFExpressageInfoIsShow);
        }

        /// <summary>
        /// Starting a slot first fetches the task list for that slot, and the view changes to
        /// TaskSelect only after the server replies with success.
        /// </summary>
        private void OnTaskStartStartButtonClick(SFTaskSlotUIController ctrl)
        {
            Debug.Log("TreasureHuntUITask::OnStartButtonClick");
            if (isBlockUI || state != TaskState.Running) return;
            PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();
            
            // A slot in the Unlock state shows the SFExpressageLocked tip and a slot in progress
            // shows the SFExpressageTasking tip; neither sends a request.
            if (ctrl.SfExpressTaskSlotInfo.State == (Int32)SFExpressTaskState.SFExpressTaskState_Unlock)
            {
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("SFExpressageLocked", "SFExpressageLocked").Value);
                return;
            }
            if (ctrl.SfExpressTaskSlotInfo.State == (Int32)SFExpressTaskState.SFExpressTaskState_Progress)
            {
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("SFExpressageTasking", "SFExpressageTasking").Value);
                return;
            }
            BlockUIInput();
            // The slot is stored before the request because the later accept step reads its Index.
            _currentProSFExpressTaskSlotInfo = ctrl.SfExpressTaskSlotInfo;
            SFExpressTaskListNetTask netTask = new SFExpressTaskListNetTask(ctrl.SfExpressTaskSlotInfo.Index);
            netTask.onStop += (task) =>
            {
                UnblockUIInput();
                SFExpressTaskListNetTask netTask1 = task as SFExpressTaskListNetTask;
                if (netTask1.isSuccess)
                {
                    _mode = "TaskSelect";
                    UpdateDynamicDataAndView();
                }
                else if (netTask1.isRelogin)
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", string.Empty).Value);
                }
                else if (netTask1 == null)
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", "NetTaskFail").Value);
                }
            };
            netTask.Start();
        }
        /// <summary>
        /// Opens the award view for the clicked slot; the slot is stored before
        /// UpdateDynamicDataAndView because the sprite checks and the TaskAward branch read its
        /// ItemGet and TaskId.
        /// </summary>
        private void OnAwardButtonClick(SFTaskSlotUIController ctrl)
        {
            Debug.Log("TreasureHuntUITask::OnAwardButtonClick");
            if (isBlockUI || state != TaskState.Running) return;
            PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();

            _mode = "TaskAward";
            _currentProSFExpressTaskSlotInfo = ctrl.SfExpressTaskSlotInfo;
            UpdateDynamicDataAndView();
        }

        /// <summary>
        /// The detail view is filled straight from the list item's config data, with no request and
        /// no sprite reload, so it relies on sprites already in _spriteDict.
        /// </summary>
        private void OnTaskItemDetailButtonClick(SFTaskListItemUIController ctr)
        {
            Debug.Log("TreasureHuntUITask::OnTaskItemDetailButtonClick");
            if (isBlockUI || state != TaskState.Running) return;
            PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();

            _mode = "TaskDetail";
            _sFExpressageUIController.SwitchMode(_mode);
            _sFTaskDetailRootUIController.UpdateTaskDetail(ctr.confTaskInfo, _spriteDict);
        }

        private void OnSelectTaskOnRefreshButtonClick(SFTaskSelectRootUIController ctr)
        {
            Debug.Log("TreasureHuntUITask::OnSelectTaskOnRefreshButtonClickClick");
            if (isBlockUI || state != TaskState.Running) return;
            PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();
            
            // Free refreshes are used first; only when none remain is a gold refresh offered after
            // CheckGold passes and the player confirms.
            if (GameClient.instance.playerContext.SFExpressCtx.FreeReffreshNumLeft > 0)
            {
                TaskOnRefreshImp(false);
            }
            else
            {
                Int32 needGold = LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_SFExpressRefreshGoldMoneyNeed).Value;
                Int32 currentRefreshCount = GameClient.instance.playerContext.SFExpressCtx.GoldRefreshNum;
                ConfVIPPrivilege confVIPPrivilege = LogicDataHelper.ConfigDataLoader.GetVIPPrivilege(GameClient.instance.playerContext.VIPLevel);
                Int32 refreshCountMax = confVIPPrivilege.SFExpressGoldRefreshMaxNum;
                // CheckGold receives a callback that restarts this task; the confirm window opens
                // only when CheckGold returns true.
                if (UITaskManager.CheckGold(needGold, this, () =>
                    {
                        UITaskManager.Instance.StartUITask<SFExpressageUITask>(typeof(SFExpressageUITask).Name);
                    }))
                {
                    UITaskManager.Instance.StartUITask<TipsWindowUITask>(typeof(TipsWindowUITask).Name
                        , (TipsWindowUITask task) =>
                        {
                            // The window shows the gold cost, the gold refreshes used so far and
                            // the VIP level's maximum; TaskOnRefreshImp(true) runs only on
                            // confirm.
                            task.SetupForSFExpressageRefresh(needGold, currentRefreshCount, refreshCountMax);
                            task.SetEventOnConfirm(() =>
                            {
                                TaskOnRefreshImp(true);
                            });
                        });
                }
            }
        }

        /// <summary>
        /// Sends the refresh request with the given flag, which is false on the free path and true
        /// after gold confirmation, and on success reloads the view in TaskSelect mode.
        /// </summary>
        void TaskOnRefreshImp(Boolean isFreeRefresh)
        {
            BlockUIInput();
            SFExpressTaskRefreshNetTask netTask = new SFExpressTaskRefreshNetTask(isFreeRefresh);
            netTask.onStop += (task) =>
            {
                UnblockUIInput();
                SFExpressTaskRefreshNetTask netTask1 = task as SFExpressTaskRefreshNetTask;
                if (netTask1.isSuccess)
                {
                    _mode = "TaskSelect";
                    UpdateDynamicDataAndView();
                }
                else if (netTask1.isRelogin)
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", string.Empty).Value);
                }
                else if (netTask1.Result == -1)
                {
                    Debug.LogError("SFExpressageUITask::TaskOnRefreshImp   SFExpressageRefreshCountOut");
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("StrengthRefreshCountMax", "StrengthRefreshCountMax").Value);
                }
                else if (netTask1.Result == -2)
                {
                    Debug.LogError("SFExpressageUITask::TaskOnRefreshImp   Need Gold");
                }
                else
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", string.Empty).Value);
                }
            };
            netTask.Start();
        }

        /// <summary>
        /// Pauses this task and opens the card list to pick up to five cards for the task shown in
        /// the detail view.
        /// </summary>
        private void OnTaskDetailAcceptButtonClick(SFTaskDetailRootUIController ctrl)
        {
            Debug.Log("TreasureHuntUITask::OnTaskDetailAcceptButtonClick");
            if (isBlockUI || state != TaskState.Running) return;
            PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();
            Pause();

            UITaskManager.Instance.StartUITask<CardListUITask>(typeof(CardListUITask).Name, (CardListUITask task) =>
            {
                task.SetupForSFCardSelect(5, ctrl.TaskInfo, (ClientCardInfo clientCardInfo) =>
                {
                    // Cards already on an express task are always rejected; otherwise the task
                    // type decides, so for example ProfessionLimit with TaskParam 3 accepts only
                    // cards whose profession casts to 3, and an unknown type rejects every card.
                    if (clientCardInfo.IsInSFExpress) return false;
                    switch ((SFExpressTaskType)ctrl.TaskInfo.TaskType)
                    {
                        case SFExpressTaskType.SFExpressTaskType_NONE:
                            return true;
                        case SFExpressTaskType.SFExpressTaskType_CardLimit:
                            if (clientCardInfo.NameId == ctrl.TaskInfo.TaskParam) return true;
                            return false;
                        case SFExpressTaskType.SFExpressTaskType_GenderLimit:
                            if (clientCardInfo.Gender == ctrl.TaskInfo.TaskParam) return true;
                            return false;
                        case SFExpressTaskType.SFExpressTaskType_ProfessionExclude:
                            if ((Int32)clientCardInfo.GetCardProfession() != ctrl.TaskInfo.TaskParam) return true;
                            return false;
                        case SFExpressTaskType.SFExpressTaskType_ProfessionLimit:
                            if ((Int32)clientCardInfo.GetCardProfession() == ctrl.TaskInfo.TaskParam) return true;
                            return false;
                    }
                    return false;
                }, true, () =>
                {
                    // This callback restarts this task paused and set back to TaskSelect with the
                    // same return callback.
                    UITaskManager.Instance.StartUITask<SFExpressageUITask>(typeof(SFExpressageUITask).Name, (SFExpressageUITask returnTask) =>
                    {
                        returnTask.Pause();
                        returnTask.SetupForStart("TaskSelect", _returnAction);
                    });
                }, (List<ClientCardInfo> clientCardInfoList) =>
                {
                    // The chosen cards are sent by instance id, together with the stored slot's
                    // Index and the task's ID, to start the slot.
                    List<UInt64> cardInsList = new List<UInt64>();
                    foreach (ClientCardInfo clientCardInfo in clientCardInfoList)
                    {
                        cardInsList.Add(clientCardInfo.CardInstanceId);
                    }
                    SFExpressTaskSlotStartNetTask netTask = new SFExpressTaskSlotStartNetTask(_currentProSFExpressTaskSlotInfo.Index, ctrl.TaskInfo.ID, cardInsList);
                    netTask.onStop += (SlotStart) =>
                    {
                        UnblockUIInput();
                        // The screen is restarted in ExpressageStart before the result is checked,
                        // so each outcome returns to the slot view and only the tips differ.
                        UITaskManager.Instance.StartUITask<SFExpressageUITask>(typeof(SFExpressageUITask).Name, (SFExpressageUITask sFExpressageUITask) =>
                        {
                            sFExpressageUITask.Pause();
                            sFExpressageUITask.SetupForStart("ExpressageStart", _returnAction);
                        });
                        SFExpressTaskSlotStartNetTask netTask1 = SlotStart as SFExpressTaskSlotStartNetTask;
                        if (netTask1.isSuccess)
                        {
                        }
                        else if (netTask1.isRelogin)
                        {
                            TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", string.Empty).Value);
                        }
                        else if (netTask1 == null)
                        {
                            TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", "NetTaskFail").Value);
                        }
                        else if (netTask1.Result == -1)
                        {
                            Debug.LogError("Task ID Fail");
                            TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("SFExpressageGetTaskFail", "SFExpressageGetTaskFail").Value);
                        }
                        else if (netTask1.Result == -2)
                        {
                            Debug.LogError("Slot State Fail");
                            TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("SFExpressageGetTaskFail", "SFExpressageGetTaskFail").Value);

                        }
                        else if (netTask1.Result == -3)
                        {
                            Debug.LogError("Card State Fail");
                            TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("SFExpressageGetTaskFail", "SFExpressageGetTaskFail").Value);

                        }
                        else
                        {
                            TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", string.Empty).Value);
                        }

                    };
                    netTask.Start();
                });
            });
        }
        private void OnTaskDetailCancelButtonClick()
        {
            Debug.Log("TreasureHuntUITask::OnTaskDetailCancelButtonClick");
            if (isBlockUI || state != TaskState.Running) return;
            PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();
            // Cancelling the detail view returns to TaskSelect with SwitchMode only, since that
            // list was filled before the detail opened.
            _mode = "TaskSelect";
            _sFExpressageUIController.SwitchMode(_mode);
        }

        private void OnDropItemClick(CommonDropItemUIController ctr)
        {
            Debug.Log("TreasureHuntUITask::OnDropItemClick");
            if (isBlockUI || state != TaskState.Running) return;
            PMCommonUtility.PlaySoundWithID("CommonButton");

            OnUserGuideEnd();
            // Shows the clicked item's details; when that view closes the callback restarts this
            // task with no setup, keeping its current mode.
            UITaskManager.ShowProDropItem(ctr.DropItemInfo, () =>
            {
                UITaskManager.Instance.StartUITask<SFExpressageUITask>(typeof(SFExpressageUITask).Name,null);
            });
        }
        /// <summary>
        /// Claims the stored slot's reward, and on success shows the items the server returned and
        /// reloads the view in ExpressageStart mode.
        /// </summary>
        private void OnAwardGetButtonClick(SFTaskAwardRootUIController ctr)
        {
            Debug.Log("TreasureHuntUITask::OnAwardGetButtonClick");
            if (isBlockUI || state != TaskState.Running) return;
            PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();
            BlockUIInput();
            SFExpressTaskSlotEndNetTask netTask = new SFExpressTaskSlotEndNetTask(_currentProSFExpressTaskSlotInfo.Index);
            netTask.onStop += (task) =>
            {
                UnblockUIInput();
                SFExpressTaskSlotEndNetTask returnTask = task as SFExpressTaskSlotEndNetTask;
                if (returnTask.isSuccess)
                {
                    UITaskManager.Instance.StartUITask<GetItemUITask>(typeof(GetItemUITask).Name, (GetItemUITask getItemTask) =>
                    {
                        getItemTask.SetupForStart(returnTask.Msg.ItemGet);
                    });
                    _mode = "ExpressageStart";
                    UpdateDynamicDataAndView();
                }
                else if (returnTask.isRelogin)
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", string.Empty).Value);
                }
                else if (returnTask.Result == -1)
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("SFExpressageTasking", "SFExpressageTasking").Value);
                    _mode = "ExpressageStart";
                    UpdateDynamicDataAndView();
                }
                else
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", string.Empty).Value);
                }
            };
            netTask.Start();
        }

        private void OnExpressageInfoCloseUIButtonClick()
        {
            Debug.Log("TreasureHuntUITask::OnExpressageInfoClosetButtonClick");
            if (isBlockUI || state != TaskState.Running) return;
            PMCommonUtility.PlaySoundWithID("CancelButton");
            OnUserGuideEnd();
            _sFExpressageInfoIsShow = !_sFExpressageInfoIsShow;
            _sFExpressageUIController.ShowExpressageInofUI(_sFExpressageInfoIsShow);
        }
        /// <summary>
        /// Holds at most one pending pause of the guide task, since each call site that adds to it
        /// clears it first or clears it right after firing it.
        /// </summary>
        private event System.Action eventOnUserGuideEnd;
        /// <summary>
        /// Fires and clears any pending guide pause, then starts a click-activated guide if one is
        /// configured for this screen and queues that guide's pause for the next call.
        /// </summary>
        protected override void OnUserGuideEnd()
        {
            if (eventOnUserGuideEnd != null)
            {
                eventOnUserGuideEnd();
                eventOnUserGuideEnd = null;
            }
            ConfUserGuideData confUserGuide = UserGuideUITask.QueryUserGuide(UserGuideUITask.GetLocationByUITaskName(typeof(SFExpressageUITask).Name));
            if (confUserGuide != null && confUserGuide.IsActivateByUIClicked)
            {
                UserGuideUITask.LaunchUserGuide(confUserGuide, null, () => { BlockUIInput(); }, () => { UnblockUIInput(); });
                eventOnUserGuideEnd += () => { UITaskManager.Instance.PauseUITask(typeof(UserGuideUITask).Name); };
            }

        }
    }
}
