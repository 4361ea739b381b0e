/*
 * Builds and runs a selection screen of PVE event entries and opens the chosen event's own UI
 * task. Each entry is locked when the player's bjLevel is below the NeedLevel configured for its
 * function type. Before start, SetupForStart stores the JuXianZhuang activity ack;
 * StartLoadLayerRes creates the layer, and OnLoadResComplete binds the controller and fills the
 * view from that ack. Entering an event either starts the target UI task directly or first runs a
 * network request, then pauses this task and hands the target a return action; ReturnBack
 * re-requests the ack and restarts this screen. ActiveInstanceReqNetTask sends one request and
 * finishes when its ack arrives.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.CommonUtility;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// The ack must be handed in through SetupForStart before resources finish loading, because
    /// UpdateDynamicDataToViewImpl reads _juXianZhuangMsg without a null check on the message
    /// itself.
    /// </summary>
    internal class PVEEventUITask : UITaskBase
    {
        /// <summary>
        /// Both click handlers return at once while this is true, so clicks made during a pending
        /// request or a running guide step are ignored.
        /// </summary>
        bool IsUIInputBlocking { get { return boc; } }
        /// <summary>
        /// Either DynamicActive or DefaultActive may be null. Both are read when building the list
        /// and again when the JuXianZhuang entry is entered.
        /// </summary>
        private JuxianzhuangActiveInfoAck _juXianZhuangMsg;
        /// <summary>
        /// A one-shot handler that pauses the user guide task. It is invoked and cleared by
        /// OnUserGuideEnd and re-registered each time a guide is launched.
        /// </summary>
        private event Action eventOnUserGuideEnd;

        public PVEEventUITask()
            : base(typeof(PVEEventUITask).Name)
        {
        }

        protected override void OnPause()
        {
            // Clearing here and in OnStart keeps a handler registered during an earlier run from
            // pausing the guide task after the screen comes back.
            eventOnUserGuideEnd = null;
            base.OnPause();
        }

        protected override bool OnStart()
        {
            eventOnUserGuideEnd = null;
            return base.OnStart();
        }

        /// <summary>
        /// ReturnBack calls this inside the StartUITask setup callback, which runs before the view
        /// is filled from the message.
        /// </summary>
        public void SetupForStart(JuxianzhuangActiveInfoAck msg)
        {
            _juXianZhuangMsg = msg;
        }

        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            SceneManager sm = SceneManager.instance;

            // The layer is looked up or created under a fixed name, and the base class's
            // load-finished delegate is attached to its events so it learns when the prefab is
            // ready.
            _uiLayer = sm.FindOrCreateLayer("PVEEventUIPrefab", ScreenLayerType.UI,
                new string[] { ResourcePathHelper.GetResPath("PVEEventUIPrefab") });
            _uiLayer.events += OnLayerLoadFinished;
        }

        protected override void OnLoadResComplete()
        {
            Debug.Log("PVEEventUITask::OnLoadResComplete");

            SceneManager sm = SceneManager.instance;

            // The layer is pushed onto the scene stack before the controller is located and the
            // view is filled.
            sm.PushStack(_uiLayer);

            // The lookup and both button subscriptions run only while no controller is bound, so a
            // later load reuses the same controller without adding the handlers twice.
            if (_baseController == null)
            {
                // Passing true includes inactive children, so the controller is found even if its
                // object is disabled in the prefab.
                PVEEventUIController[] controllerList = _uiLayer.GetComponentsInChildren<PVEEventUIController>(true);

                if (controllerList.Length == 0)
                {
                    throw new Exception("PVEEventUIController can not find");
                }

                // When several controllers exist, only the first one found is bound.
                _baseController = controllerList[0];
                _baseController.eventOnEnterButtonClick += OnEnterButtonClick;
                _baseController.eventOnMainUIButtonClick += OnUIMainUIButtonClick;
            }

            UpdateDynamicDataToView();

            // Input is unblocked only after the list and selection are built, so no click reaches
            // a half-filled view.
            UnblockUIInput();
        }

        /// <summary>
        /// No sprites are collected for this screen.
        /// </summary>
        protected override void CollectAllSpriteForLoadDynamicRes(Dictionary<string, SpriteInfo> spriteDict)
        {
        }

        protected override void UpdateDynamicDataToViewImpl(string param = "")
        {
            // Scroll views are enabled and items reloaded before new entries are added; the
            // load-triggered guide branch below disables them again.
            _baseController.EnableAllScrollView();

            _baseController.ReloadItems();

            ConfMainSceneUIFunctionLevelRequirement info = LogicDataHelper.ConfigDataLoader.GetMainSceneUIFunctionLevelRequirement(UIFunctionType.UIFunctionType_SFExpress);
            // Locked means strictly below the requirement. With NeedLevel 20, a bjLevel of 19 is
            // locked and 20 is unlocked. The other entries below use the same rule.
            bool bLocked = GameClient.instance.playerContext.bjLevel < info.NeedLevel;
            _baseController.AddSFExpressageItem(bLocked);

            if (_juXianZhuangMsg.DynamicActive != null)
            {
                // The single-argument DateTime constructor reads these values as ticks.
                DateTime start = new DateTime(_juXianZhuangMsg.DynamicActive.ActiveStartTime);
                DateTime end = new DateTime(_juXianZhuangMsg.DynamicActive.ActiveEndTime);

                // Both bounds are inclusive. Outside the window the special entry is not added at
                // all.
                if (GameClient.instance.playerContext.CurrentServerTime >= start && GameClient.instance.playerContext.CurrentServerTime <= end)
                {
                    TimeSpan ts = end - GameClient.instance.playerContext.CurrentServerTime;

                    // Days, Hours and Minutes are the components of the remaining span, so Hours
                    // runs 0–23 and seconds are dropped. For 1 day, 0 hours, 5 minutes the text is
                    // "1"+Day+"5"+Minute; under one minute it is empty.
                    int day = ts.Days;
                    int hour = ts.Hours;
                    int min = ts.Minutes;

                    string timeStr = (day == 0 ? string.Empty : day.ToString() + LogicDataHelper.ConfigDataLoader.GetStringTableInfo("Day").Value) +
                                     (hour == 0 ? string.Empty : hour.ToString() + LogicDataHelper.ConfigDataLoader.GetStringTableInfo("Hour").Value) +
                                     (min == 0 ? string.Empty : min.ToString() + LogicDataHelper.ConfigDataLoader.GetStringTableInfo("Minute").Value);

                    ConfMainSceneUIFunctionLevelRequirement data = LogicDataHelper.ConfigDataLoader.GetMainSceneUIFunctionLevelRequirement(UIFunctionType.UIFunctionType_JuxianzhuangTask);
                    bool isLocked = GameClient.instance.playerContext.bjLevel < data.NeedLevel;
                    _baseController.AddJuXianZhuangSpecialItem(isLocked, timeStr);
                }
            }

            // The regular entry appears with a countdown inside its window and is left out outside
            // it. When DefaultActive is null it is added locked with no countdown.
            if (_juXianZhuangMsg.DefaultActive != null)
            {
                DateTime start = new DateTime(_juXianZhuangMsg.DefaultActive.ActiveStartTime);
                DateTime end = new DateTime(_juXianZhuangMsg.DefaultActive.ActiveEndTime);

                if (GameClient.instance.playerContext.CurrentServerTime >= start && GameClient.instance.playerContext.CurrentServerTime <= end)
                {
                    TimeSpan ts = end - GameClient.instance.playerContext.CurrentServerTime;

                    int day = ts.Days;
                    int hour = ts.Hours;
                    int min = ts.Minutes;

                    string timeStr = (day == 0 ? string.Empty : day.ToString() + LogicDataHelper.ConfigDataLoader.GetStringTableInfo("Day").Value) +
                                     (hour == 0 ? string.Empty : hour.ToString() + LogicDataHelper.ConfigDataLoader.GetStringTableInfo("Hour").Value) +
                                     (min == 0 ? string.Empty : min.ToString() + LogicDataHelper.ConfigDataLoader.GetStringTableInfo("Minute").Value);

                    ConfMainSceneUIFunctionLevelRequirement data = LogicDataHelper.ConfigDataLoader.GetMainSceneUIFunctionLevelRequirement(UIFunctionType.UIFunctionType_JuxianzhuangTask);
                    bool isLocked = GameClient.instance.playerContext.bjLevel < data.NeedLevel;
                    _baseController.AddJuXianZhuangItem(isLocked, timeStr);
                }
            }
            else
            {
                ConfMainSceneUIFunctionLevelRequirement data = LogicDataHelper.ConfigDataLoader.GetMainSceneUIFunctionLevelRequirement(UIFunctionType.UIFunctionType_JuxianzhuangTask);
                // Without a default activity the regular entry is locked whatever the player's
                // level.
                bool isLocked = true;
                _baseController.AddJuXianZhuangItem(isLocked);

            }

            ConfMainSceneUIFunctionLevelRequirement info1 = LogicDataHelper.ConfigDataLoader.GetMainSceneUIFunctionLevelRequirement(UIFunctionType.UIFunctionType_KongfuRob);
            bool bLocked1 = GameClient.instance.playerContext.bjLevel < info1.NeedLevel;
            _baseController.AddJieBiaoItem(bLocked1);

            ConfMainSceneUIFunctionLevelRequirement info5 = LogicDataHelper.ConfigDataLoader.GetMainSceneUIFunctionLevelRequirement(UIFunctionType.UIFunctionType_Adventure);
            bool bLocked5 = GameClient.instance.playerContext.bjLevel < info5.NeedLevel;
            _baseController.AddAdventureItem(bLocked5);
            
            ConfMainSceneUIFunctionLevelRequirement info2 = LogicDataHelper.ConfigDataLoader.GetMainSceneUIFunctionLevelRequirement(UIFunctionType.UIFunctionType_ActiveInstance);
            bool bLocked2 = GameClient.instance.playerContext.bjLevel < info2.NeedLevel;
            _baseController.AddChuanWangBaoZangItem(bLocked2);

            ConfMainSceneUIFunctionLevelRequirement info3 = LogicDataHelper.ConfigDataLoader.GetMainSceneUIFunctionLevelRequirement(UIFunctionType.UIFunctionType_DaoChang);
            bool bLocked3 = GameClient.instance.playerContext.bjLevel < info3.NeedLevel;
            _baseController.AddDaoChangItem(bLocked3);

            // FinishAddAction runs after every Add call, and only then is subControllerList walked
            // to wire clicks and choose a selection.
            _baseController.FinishAddAction();

            foreach (PVEEventItemController subController in _baseController.subControllerList)
            {
                // Removing before adding keeps exactly one subscription per item when an item
                // controller survives a reload.
                subController.eventOnPVEEventItemClick -= OnPVEEventItemClick;
                subController.eventOnPVEEventItemClick += OnPVEEventItemClick;
            }

            // The guide is looked up by the location mapped from this task's name, and the same
            // query is repeated in OnUserGuideEnd.
            ConfUserGuideData userGuideData = UserGuideUITask.QueryUserGuide(UserGuideUITask.GetLocationByUITaskName(typeof(PVEEventUITask).Name));

            // Without a guide, or with one not triggered by loading, the first unlocked item in
            // subControllerList order is selected and its LowerLevelInfo shown. If all items are
            // locked nothing is selected, and Enter then does nothing.
            if (userGuideData == null || userGuideData.IsActivateByUILoading == false)
            {
                foreach (PVEEventItemController subController in _baseController.subControllerList)
                {
                    if (subController.IsLocked != true)
                    {
                        _baseController.SetCurrentSelectedItem(subController);
                        _baseController.SetDescribeInfo(LogicDataHelper.ConfigDataLoader.GetMainSceneUIFunctionLevelRequirement(subController.PVEEventType).LowerLevelInfo);

                        break;
                    }
                }
            }
            else
            {
                // The guide's Param selects a fixed entry and scroll position (0 or 1) regardless
                // of whether that entry is locked. An unknown Param leaves no selection.
                switch (userGuideData.Param)
                {
                    case "SelectJuXianZhuang":
                        _baseController.SetCurrentSelectedItem(_baseController.normalJuXianZhuangController);
                        _baseController.SetDescribeInfo(LogicDataHelper.ConfigDataLoader.GetMainSceneUIFunctionLevelRequirement(_baseController.normalJuXianZhuangController.PVEEventType).LowerLevelInfo);
                        _baseController.SetScrollBarPosition(0f);

                        break;
                    case "SelectKongFuRob":
                        _baseController.SetCurrentSelectedItem(_baseController.jieBiaoController);
                        _baseController.SetDescribeInfo(LogicDataHelper.ConfigDataLoader.GetMainSceneUIFunctionLevelRequirement(_baseController.jieBiaoController.PVEEventType).LowerLevelInfo);
                        _baseController.SetScrollBarPosition(0f);

                        break;
                    case "SelectChuangWang":
                        _baseController.SetCurrentSelectedItem(_baseController.chuangWangBaoZangController);
                        _baseController.SetDescribeInfo(LogicDataHelper.ConfigDataLoader.GetMainSceneUIFunctionLevelRequirement(_baseController.chuangWangBaoZangController.PVEEventType).LowerLevelInfo);
                        _baseController.SetScrollBarPosition(1f);

                        break;
                    case "SelectSFExpress":
                        _baseController.SetCurrentSelectedItem(_baseController.SFExpressageController);
                        _baseController.SetDescribeInfo(LogicDataHelper.ConfigDataLoader.GetMainSceneUIFunctionLevelRequirement(_baseController.SFExpressageController.PVEEventType).LowerLevelInfo);
                        _baseController.SetScrollBarPosition(0f);

                        break;
                    case "SelectAdventure":
                        _baseController.SetCurrentSelectedItem(_baseController.adventureController);
                        _baseController.SetDescribeInfo(LogicDataHelper.ConfigDataLoader.GetMainSceneUIFunctionLevelRequirement(_baseController.adventureController.PVEEventType).LowerLevelInfo);
                        _baseController.SetScrollBarPosition(1f);
                        break;
                    case "SelectDaoChang":
                        _baseController.SetCurrentSelectedItem(_baseController.daoChangController);
                        _baseController.SetDescribeInfo(LogicDataHelper.ConfigDataLoader.GetMainSceneUIFunctionLevelRequirement(_baseController.daoChangController.PVEEventType).LowerLevelInfo);
                        _baseController.SetScrollBarPosition(1f);
                        break;
                    default:
                        break;
                }

                // Three callbacks are passed: the first disables all scroll views, and the others
                // block and unblock this task's input.
                UserGuideUITask.LaunchUserGuide(userGuideData, () =>
                {
                    _baseController.DisableAllScrollView();
                }, () => { BlockUIInput(); }, () => { UnblockUIInput(); });

                // Registered here, this handler runs on the next click, when OnUserGuideEnd pauses
                // the guide task.
                eventOnUserGuideEnd += () =>
                {
                    UITaskManager.Instance.PauseUITask("UserGuideUITask");
                };
            }
        }

        /// <summary>
        /// Both of these overrides return true unconditionally.
        /// </summary>
        protected override bool IsNeedReloadDynamicRes()
        {
            return true;
        }

        protected override bool IsNeedUpdateDynamicDataCache()
        {
            return true;
        }

        /// <summary>
        /// A blocked click is ignored; otherwise the pending guide is closed before the selected
        /// event is entered.
        /// </summary>
        private void OnEnterButtonClick()
        {
            if (IsUIInputBlocking)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");

            OnUserGuideEnd();

            EnterSelectedEvent();
        }

        /// <summary>
        /// Clicking an unselected unlocked item selects it and shows its description. Clicking the
        /// already selected unlocked item blocks input and lets the controller play its click
        /// action, passing EnterSelectedEvent to run after it. A locked unselected item shows its
        /// LowerLevelInfo as a tip, and a locked item that is already selected gets no response.
        /// </summary>
        private void OnPVEEventItemClick(PVEEventItemController sender)
        {
            if (IsUIInputBlocking)
            {
                return;
            }

            // The guide is ended before the click is handled, so any click on an item counts as
            // finishing the current guide step.
            OnUserGuideEnd();

            PMCommonUtility.PlaySoundWithID("CommonButton");

            if (_baseController.currentSelectedItem == sender)
            {
                if (sender.IsLocked == false)
                {
                    BlockUIInput();
                    _baseController.DoEventOnEventItemClick(sender, EnterSelectedEvent);
                }
            }
            else
            {
                if (sender.IsLocked == false)
                {
                    _baseController.SetCurrentSelectedItem(sender);
                    _baseController.SetDescribeInfo(LogicDataHelper.ConfigDataLoader.GetMainSceneUIFunctionLevelRequirement(sender.PVEEventType).LowerLevelInfo);
                }
                else
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetMainSceneUIFunctionLevelRequirement(sender.PVEEventType).LowerLevelInfo, 2);
                }
            }
        }
  
        /// <summary>
        /// Fires and clears the pending pause handler, then launches the next guide step if this
        /// location's guide is triggered by clicks, registering the pause handler again for that
        /// step.
        /// </summary>
        protected override void OnUserGuideEnd()
        {
            if (eventOnUserGuideEnd != null)
            {
                eventOnUserGuideEnd();

                // Clearing after the call makes the handler run once per registration.
                eventOnUserGuideEnd = null;
            }

            ConfUserGuideData userGuideData = UserGuideUITask.QueryUserGuide(UserGuideUITask.GetLocationByUITaskName(typeof(PVEEventUITask).Name));

            if (userGuideData != null && userGuideData.IsActivateByUIClicked)
            {
                UserGuideUITask.LaunchUserGuide(userGuideData, null, () => { BlockUIInput(); }, () => { UnblockUIInput(); });

                eventOnUserGuideEnd += () =>
                {
                    UITaskManager.Instance.PauseUITask("UserGuideUITask");
                };
            }
        }

        private void EnterSelectedEvent()
        {
            // Nothing happens when no item is selected, for example when every item is locked.
            PVEEventItemController selected = _baseController.currentSelectedItem;

            if (selected == null)
            {
                return;
            }

            // JuXianZhuang and KongfuRob open at once. ActiveInstance, Adventure, SFExpress and
            // DaoChang first block input and run a network request, then on success pause this
            // task and start the target, and on failure show a tip. MoJiaoRuQinTask and any other
            // type do nothing.
            switch (selected.PVEEventType)
            {
                case UIFunctionType.UIFunctionType_ActiveInstance:
                    {
                        BlockUIInput();

                        ActiveInstanceReqNetTask task = new ActiveInstanceReqNetTask();
                        // onStop is where the request's result is read; input is unblocked before
                        // the outcome is checked, so it is released on success and failure alike.
                        task.onStop += (Task t) =>
                        {
                            UnblockUIInput();

                            ActiveInstanceReqNetTask realTask = t as ActiveInstanceReqNetTask;

                            if (realTask.isSuccess)
                            {
                                Pause();

                                UITaskManager.Instance.StartUITask<ChuangWangBaoZangUITask>(typeof(ChuangWangBaoZangUITask).Name,
                                (ChuangWangBaoZangUITask uiTask) =>
                                {
                                    // The target gets the received ack and a return action that
                                    // rebuilds this screen through ReturnBack with the target task
                                    // as source.
                                    uiTask.SetupForStart(realTask.Msg, () => { ReturnBack(uiTask); });
                                });
                            }
                            else
                            {
                                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, 2);
                            }
                        };
                        task.Start();
                    }
                    break;
                case UIFunctionType.UIFunctionType_JuxianzhuangTask:
                    {
                        // No request is made here; the data come from _juXianZhuangMsg, stored
                        // when this screen was set up.
                        Pause();

                        UITaskManager.Instance.StartUITask<JuXianZhuangWeiRenUITask>(typeof(JuXianZhuangWeiRenUITask).Name,
                        (JuXianZhuangWeiRenUITask task) =>
                        {
                            // The special item opens the dynamic activity; the regular one the default
                            // activity when present, otherwise the dynamic one. isDefaultInstance is true
                            // exactly when the default one opens.
                            bool isDefaultInstance = _juXianZhuangMsg.DefaultActive != null && selected != _baseController.specialJuXianZhuangController;
                            ProJuxianzhuangActiveInfo act = isDefaultInstance ? _juXianZhuangMsg.DefaultActive : _juXianZhuangMsg.DynamicActive;

                            task.SetupForStart(act, isDefaultInstance, null);
                        });
                    }
                    break;
                case UIFunctionType.UIFunctionType_KongfuRob:
                    {
                        Pause();

                        UITaskManager.Instance.StartUITask<KongfuRobUITask>(typeof(KongfuRobUITask).Name,
                        (KongfuRobUITask newTask) =>
                        {
                            // The new task is paused inside its own setup callback before it
                            // receives the fragment list, avoidBattleEndTime and the return
                            // action.
                            newTask.Pause();
                            newTask.SetupForStartWithNewReturnAction(
                                GameClient.instance.playerContext.clientKongfuFragmentList,
                                GameClient.instance.playerContext.avoidBattleEndTime,
                                () => { ReturnBack(newTask); });
                        });
                    }

                    break;
                case UIFunctionType.UIFunctionType_MoJiaoRuQinTask:
                    break;
                case UIFunctionType.UIFunctionType_Adventure:
                    {
                        BlockUIInput();

                        AdventrueInfoReqNetTask task = new AdventrueInfoReqNetTask();
                        task.onStop += (Task t) =>
                        {
                            AdventrueInfoReqNetTask realTask = t as AdventrueInfoReqNetTask;

                            UnblockUIInput();

                            if (realTask.isSuccess)
                            {
                                 Pause();

                                 // This target is started without a setup callback, so it receives
                                 // no return action from this screen.
                                 UITaskManager.Instance.StartUITask<AdventureUITask>(typeof(AdventureUITask).Name);
                            }
                            else if (realTask.isRelogin)
                            {
                                 // A failure flagged isRelogin shows the NetTaskFailRelogin text;
                                 // any other failure shows NetTaskFail.
                                 TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, 2);
                            }
                            else
                            {
                                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, 2);
                            }
                        };
                        task.Start();
                    }
                    
                    break;
                case UIFunctionType.UIFunctionType_SFExpress:
                    {
                        BlockUIInput();

                        SFExpressInfoNetTask task = new SFExpressInfoNetTask();

                        task.onStop += (Task t) =>
                        {
                            SFExpressInfoNetTask realTask = t as SFExpressInfoNetTask;

                            UnblockUIInput();

                            if (realTask.isSuccess)
                            {
                                Pause();

                                UITaskManager.Instance.StartUITask<SFExpressageUITask>(typeof(SFExpressageUITask).Name, (returnUIStartTask) =>
                                {
                                    // The target gets the "ExpressageStart" parameter and a return
                                    // action that goes through ReturnBack.
                                    returnUIStartTask.SetupForStart("ExpressageStart", () => { ReturnBack(returnUIStartTask); });
                                });
                            }
                            else if (realTask.isRelogin)
                            {
                                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, 2);
                            }
                            else
                            {
                                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, 2);
                            }
                        };

                        task.Start();
                    }
                    break;
                case UIFunctionType.UIFunctionType_DaoChang:
                    {
                        BlockUIInput();

                        DaoChangInfoReqNetTask task = new DaoChangInfoReqNetTask();
                        task.onStop += (Task t) =>
                        {
                            UnblockUIInput();

                            DaoChangInfoReqNetTask realTask = t as DaoChangInfoReqNetTask;

                            if (realTask.isSuccess)
                            {
                                Pause();

                                UITaskManager.Instance.StartUITask<DaoChangUITask>(typeof(DaoChangUITask).Name,
                                    (DaoChangUITask uiTask) =>
                                    {
                                        // The target is set up from the DaoChang state held in the
                                        // player context, with null as its second argument.
                                        uiTask.SetupForStart(GameClient.instance.playerContext.clientDaoChangInfo.State, null);
                                    });
                            }
                            else if (realTask.isRelogin)
                            {
                                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, 2);
                            }
                            else
                            {
                                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, 2);
                            }
                        };
                        task.Start();
                    }

                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Runs as the return action of a target UI task. It blocks the target's input, requests
        /// fresh JuXianZhuang activity info and, on success, pauses the target and starts a new
        /// PVEEventUITask with the new ack, so the list and countdowns reflect current activity
        /// windows. On failure the target stays active and shows a tip.
        /// </summary>
        private void ReturnBack(UITaskBase srcTask)
        {
            srcTask.BlockUIInput();

            JuxianzhuangActiveInfoReqNetTask returnNetTask = new JuxianzhuangActiveInfoReqNetTask();

            returnNetTask.onStop += (Task returnNetTaskStop) =>
            {
                JuxianzhuangActiveInfoReqNetTask subActualTask = returnNetTaskStop as JuxianzhuangActiveInfoReqNetTask;

                srcTask.UnblockUIInput();

                // The fresh ack goes into the new screen through SetupForStart inside the start
                // callback, which keeps the precondition that _juXianZhuangMsg is set before the
                // view is filled.
                if (subActualTask.isSuccess)
                {
                    srcTask.Pause();

                    UITaskManager.Instance.StartUITask<PVEEventUITask>(typeof(PVEEventUITask).Name, (returnUIStartTask) =>
                    {
                        returnUIStartTask.SetupForStart(subActualTask.Msg);
                    });
                }
                else if (returnNetTask.isRelogin)
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, 2);
                }
                else
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, 2);
                }
            };
            returnNetTask.Start();
        }

        /// <summary>
        /// Reads the base class's _uiCtrl through an "as" cast, so it is null when _uiCtrl is unset
        /// or holds another controller type. This is what the null check in OnLoadResComplete
        /// tests.
        /// </summary>
        private PVEEventUIController _baseController
        {
            get { return _uiCtrl as PVEEventUIController; }
            set { _uiCtrl = value; }
        }
    }

    /// <summary>
    /// One request/response exchange for the active instance: StartNetWorking sends the request and
    /// the matching ack ends the task, carrying the result in Msg.
    /// </summary>
    internal class ActiveInstanceReqNetTask : NetworkTransactionTask
    {
        public ActiveInstanceInfoAck Msg { get; set; }

        public ActiveInstanceReqNetTask()
            : base("ActiveInstanceReqNetTask", 0, 8f, false)
        {
        }

        /// <summary>
        /// The ack handler is added after the base registration and removed before the base
        /// unregistration, so the two steps mirror each other.
        /// </summary>
        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();

            GameClient.instance.playerContext.EventOnActiveInstanceInfoAck += OnActiveInstanceInfoAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnActiveInstanceInfoAck -= OnActiveInstanceInfoAck;

            base.UnregisterNetworkEvent();
        }

        /// <summary>
        /// The base start runs first, then the request goes out through the player context.
        /// </summary>
        protected override void StartNetWorking()
        {
            base.StartNetWorking();

            GameClient.instance.playerContext.OnActiveInstanceReq();
        }

        /// <summary>
        /// Msg and isSuccess are set before Stop(), so they are in place for code that runs when
        /// the task stops, such as the onStop handler in EnterSelectedEvent that reads
        /// realTask.Msg.
        /// </summary>
        private void OnActiveInstanceInfoAck(ActiveInstanceInfoAck ack)
        {
            Msg = ack;

            isSuccess = true;

            Stop();
        }
    }
}
