/*
 * Runs the client side of the kongfu rob screen. Three network transaction tasks each send one
 * request through playerContext, subscribe to the matching acknowledgement event, and stop when it
 * arrives, exposing the reply in Msg. A replay-result screen sends the player back to the main
 * screen or to the team view. The main screen task must be set up through one of its SetupForStart
 * methods before it loads. It sorts the fragment list, loads the icon sprites, binds its
 * controller events once, redraws the view, and ticks a countdown of the avoid-battle time. Each
 * button handler returns early unless the task is Running and boc is false, and it ends any
 * pending user guide before acting. Requests run with UI input blocked until the request task's
 * onStop delegate unblocks it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Quaterex;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.CommonUtility;

/*******************************************************
 * 武侠秘愿系列任务
 * 
 * ***************************************************/
namespace Quaterex.ProjectM.Tasks
{
    //请求玩家列表网络数据任务
    class KongfuRobRefreshReqNetTask : NetworkTransactionTask
    {
        //服务器返回的数据信息
        public KongfuRobPlayerListAck Msg { get; private set; }

        /// <summary>
        /// The task passes its own type name as the task name, and the other two base arguments are
        /// passed through unchanged.
        /// </summary>
        public KongfuRobRefreshReqNetTask() : base(typeof(KongfuRobRefreshReqNetTask).Name, 0, 8)
        {

        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            // The handler is added here and removed in UnregisterNetworkEvent with a new delegate
            // for the same method. Delegate removal matches on target and method, so that removal
            // takes off this subscription.
            GameClient.instance.playerContext.EventOnKongfuRobPlayerListAck += new Action<KongfuRobPlayerListAck>(OnKongfuRobPlayerListAck);
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnKongfuRobPlayerListAck -= new Action<KongfuRobPlayerListAck>(OnKongfuRobPlayerListAck);
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            // The refresh request is sent only after the base networking setup has run. The reply
            // comes back through the event subscribed above.
            GameClient.instance.playerContext.OnKongfuRobRefreshReq();
        }

        /// <summary>
        /// Any acknowledgement counts as success because no result code is checked. The message is
        /// kept in Msg for whoever reads the task after it stops.
        /// </summary>
        private void OnKongfuRobPlayerListAck(KongfuRobPlayerListAck msg)
        {
            Msg = msg;

            isSuccess = true;
            Stop();
        }
    }

    //发起PVP战斗请求网络数据任务
    class KognfuRobPVPFightReqNetTask : NetworkTransactionTask
    {
        //要攻击的对象index
        public uint OpponentIndex { get; private set; }

        //返回数据
        public KognfuRobPVPFightAck Msg { get; private set; }

        /// <summary>
        /// The opponent index is stored at construction so that StartNetWorking can send it later.
        /// </summary>
        public KognfuRobPVPFightReqNetTask(uint index) : base(typeof(KognfuRobPVPFightReqNetTask).Name, 0, 8)
        {
            OpponentIndex = index;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnKongfuRobPVPFightAck += new Action<KognfuRobPVPFightAck>(OnKongfuRobPVPFightAck);
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnKongfuRobPVPFightAck -= new Action<KognfuRobPVPFightAck>(OnKongfuRobPVPFightAck);
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            // The stored opponent index is the only argument sent with the fight request.
            GameClient.instance.playerContext.OnKognfuRobPVPFightReq(OpponentIndex);
        }

        private void OnKongfuRobPVPFightAck(KognfuRobPVPFightAck msg)
        {
            // Success requires a Result of zero or more. Msg is stored in both cases, so a caller
            // can still read a negative Result after a failure.
            isSuccess = (msg.Result >= 0);
            Msg = msg;
            Stop();
        }
    }

    //连续发起PVP战斗请求网络数据任务
    class KognfuContinueRobPVPFightReqNetTask : NetworkTransactionTask
    {
        //要攻击的对象index
        public uint OpponentIndex { get; private set; }

        //返回数据
        public KognfuContinueRobPVPFightAck Msg { get; private set; }

        /// <summary>
        /// This task mirrors the single fight request task but uses the continue-fight request and
        /// acknowledgement pair. The opponent index is again kept for StartNetWorking.
        /// </summary>
        public KognfuContinueRobPVPFightReqNetTask(uint index)
            : base(typeof(KognfuContinueRobPVPFightReqNetTask).Name, 0, 8)
        {
            OpponentIndex = index;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnKongfuContinueRobPVPFightAck += new Action<KognfuContinueRobPVPFightAck>(OnKognfuContinueRobPVPFightAck);
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnKongfuContinueRobPVPFightAck -= new Action<KognfuContinueRobPVPFightAck>(OnKognfuContinueRobPVPFightAck);
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnKognfuContinueRobPVPFightReq(OpponentIndex);
        }

        private void OnKognfuContinueRobPVPFightAck(KognfuContinueRobPVPFightAck msg)
        {
            // The success rule is the same as the single fight task: a negative Result fails while
            // still leaving Msg set.
            isSuccess = (msg.Result >= 0);
            Msg = msg;
            Stop();
        }
    }

    //武侠秘愿，战报回顾UI任务
    class KongfuRobReplayResultUITask : PvpBattleReplayResultUITask
    {
        /// <summary>
        /// This replay screen reuses the PvP replay result base and overrides only the three button
        /// handlers, so that they lead back into the kongfu rob screens.
        /// </summary>
        public KongfuRobReplayResultUITask() : base(typeof(KongfuRobReplayResultUITask)) { }

        /// <summary>
        /// Confirm stops this screen and starts the main kongfu rob task. It hooks a handler that
        /// opens the record list as soon as that task has drawn its data, so the player lands back
        /// on the battle record list.
        /// </summary>
        protected override void OnButtonConfirmClick()
        {
            if (boc)
            {
                return;
            }

            Stop();

            UITaskManager.Instance.StartUITask(typeof(KongfuRobUITask).Name, (KongfuRobUITask task) =>
            {
                KongfuRobUITask newTask = task;

                // eventOnDynamicDataToViewFinished is cleared right after it fires in
                // OnLoadResComplete, so this handler runs once per start.
                newTask.eventOnDynamicDataToViewFinished += (KongfuRobUITask newTask2) =>
                {
                    newTask2.OnCheckRecordButtonClick();
                };

                // The setup takes the fragment list and the avoid-battle end time from
                // playerContext. It uses the variant that leaves _returnAction as it is.
                newTask.SetupForStartWithOldReturnAction(GameClient.instance.playerContext.clientKongfuFragmentList, GameClient.instance.playerContext.avoidBattleEndTime);
            });
        }

        protected override void OnButtonBattleTeamClick()
        {
            if (boc)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");

            // This screen is paused rather than stopped. The team view's return callback then
            // starts a replay result task again with the same fight info, names and team index.
            Pause();

            UITaskManager.Instance.StartUITask(typeof(BattleTeamUITask).Name, (BattleTeamUITask task) =>
            {
                // The view shows the team that is not the player's own. With _selfTeamIndex 0 it
                // shows Team1, and with any other value it shows Team0.
                List<ProBattleSlotInfo> battleTeam = _selfTeamIndex == 0 ? _fightInfo.Team1 : _fightInfo.Team0;

                task.SetupForStartByAnotherTeam(battleTeam, () =>
                {
                    UITaskManager.Instance.StartUITask(typeof(KongfuRobReplayResultUITask).Name, (KongfuRobReplayResultUITask returnTask) =>
                    {
                        returnTask.SetupForStart(_fightInfo, null, _selfTeamIndex, _team0Name, _team1Name, "NormalPvp");
                    });
                });
            });
        }

        protected override void OnButtonReplayClick()
        {
            if (boc)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");

            // Replay starts the kongfu rob battle task with the stored fight and drop info, so the
            // recorded fight is played again.
            UITaskManager.Instance.StartUITask(typeof(PvpBattleKongfuRobTask).Name, (PvpBattleKongfuRobTask task) =>
            {
                task.SetupForStart(
                    _fightInfo,
                    _dropInfo,
                    null,
                    _team0Name,
                    _team1Name,
                    _selfTeamIndex, 0, true
                    );
            });
        }
    }

    /// <summary>
    /// 武侠秘愿，主界面任务
    /// </summary>
    public class KongfuRobUITask : UITaskBaseWithLoading
    {
        /// <summary>
        /// This is the list the screen shows. The SetupForStart methods sort it in place, so a list
        /// passed in from playerContext is reordered there as well.
        /// </summary>
        private List<ClientKongfuFragmentInfo> _kongfuFragmentInfoList;

        /// <summary>
        /// The end of the avoid-battle period is held in DateTime ticks and compared against
        /// CurrentServerTime.Ticks.
        /// </summary>
        private long _avoidFightEndTime;

        /// <summary>
        /// When this is set, the return button calls it instead of opening KongfuListUITask.
        /// </summary>
        private System.Action _returnAction;

        /// <summary>
        /// This holds the Time.time of the last countdown redraw, which OnTick uses to limit
        /// redraws to one per second.
        /// </summary>
        private float _lastUpdateAvoidFightInfoTime;

        /// <summary>
        /// This records whether the countdown is showing, so that hiding it after it expires
        /// happens on only one tick.
        /// </summary>
        private bool _isAvoidFightInfoVisible = false;

        //当前需要默认选择的武功Id
        private int? _currSelectedKongfuId;

        public KongfuRobUITask() : base(typeof(KongfuRobUITask).Name) { }

        //数据加载完成事件
        public event Action<KongfuRobUITask> eventOnDynamicDataToViewFinished;
        /// <summary>
        /// This holds the action that pauses UserGuideUITask. OnStop and OnPause clear it, so a
        /// handler added during one run does not fire after the task is stopped or paused.
        /// </summary>
        private event Action eventOnUserGuideEnd;

        protected override void OnStop()
        {
            eventOnUserGuideEnd = null;

            base.OnStop();
        }

        protected override void OnPause()
        {
            eventOnUserGuideEnd = null;

            base.OnPause();
        }

        //客户端请求，进入该系统
        public void SetupForStartWithNewReturnAction(
            List<ClientKongfuFragmentInfo> clientKongfuFragmentInfoList,
            long avoidFightEndTime,
            System.Action returnAction,
            int? selectedKongfuId=null
        )
        {
            // The Setup methods are expected to run before loading, because loading reads these
            // fields. A null selectedKongfuId makes RefreshFragmentList select the first item.
            _kongfuFragmentInfoList = clientKongfuFragmentInfoList;
            _avoidFightEndTime = avoidFightEndTime;
            _returnAction = returnAction;
            _currSelectedKongfuId = selectedKongfuId;

            //升序排序
            SortFragmentInfoList(_kongfuFragmentInfoList);
        }

        //服务器ACK确认，进入该系统
        public void SetupForStartWithOldReturnAction(
            List<ClientKongfuFragmentInfo> clientKongfuFragmentInfoList,
            long avoidFightEndTime,
            int? selectedKongfuId = null
        )
        {
            // Unlike the other setup, this one does not assign _returnAction. A task started this
            // way keeps any earlier return action, and if there is none the return button opens
            // the kongfu list.
            _kongfuFragmentInfoList = clientKongfuFragmentInfoList;
            _avoidFightEndTime = avoidFightEndTime;
            _currSelectedKongfuId = selectedKongfuId;

            //升序排序
            SortFragmentInfoList(_kongfuFragmentInfoList);
        }

        //排序规则是，先根据SubStar排序；SubStar相同的话，再根据KongfuId排序
        void SortFragmentInfoList(List<ClientKongfuFragmentInfo> clientKongfuFragmentInfoList)
        {
            // The list is sorted ascending by SubStar, with ties ordered by KongfuId. For example,
            // (SubStar 2, id 5), (1, 9), (1, 3) becomes (1, 3), (1, 9), (2, 5).
            clientKongfuFragmentInfoList.Sort(
                (ClientKongfuFragmentInfo elem1, ClientKongfuFragmentInfo elem2) =>
                {
                    if (elem1.SubStar < elem2.SubStar)
                    {
                        return -1;
                    }
                    else if(elem1.SubStar > elem2.SubStar)
                    {
                        return 1;
                    }

                    if(elem1.KongfuId < elem2.KongfuId)
                    {
                        return -1;
                    }

                    return 1;
                }
            );
        }

        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            SceneManager sceMgr = SceneManager.instance;

            // The layer is found or created under the prefab name. The load callback is attached
            // to its events so the base class learns when the prefab is ready.
            _uiLayer = sceMgr.FindOrCreateLayer(
                "KongfuRobUIPrefab",
                ScreenLayerType.UI,
                ResourcePathHelper.GetResPath("KongfuRobUIPrefab"));

            _uiLayer.events += OnLayerLoadFinished;
        }

        protected override void CollectAllSpriteForLoadDynamicRes(Dictionary<string, SpriteInfo> spriteDict)
        {
            // Icons are collected from the playerContext fragment list. An empty icon name is
            // skipped, and a name already in the dictionary is added only once.
            foreach(ClientKongfuFragmentInfo item in GameClient.instance.playerContext.clientKongfuFragmentList)
            {
                string iconResName = item.ConfKongfuInfo.IconRes;

                if (string.IsNullOrEmpty(iconResName))
                {
                    continue;
                }

                if (spriteDict.ContainsKey(iconResName) == false)
                {
                    spriteDict.Add(iconResName, new SpriteInfo(iconResName));
                }
            }
        }

        //资源加载完成
        protected override void OnLoadResComplete()
        {
            Debug.Log("KongfuRobUITask::OnLoadResComplete");

            SceneManager sceMgr = SceneManager.instance;
            // The layer is pushed onto the scene stack before the controller is looked up and the
            // view is filled.
            sceMgr.PushStack(_uiLayer);

            //获取UI controller对象
            if (_robController == null)
            {
                // The lookup includes inactive children. It runs only while _robController is
                // null, and since the property reads the base _uiCtrl, a later load of the same
                // task skips this block and the handlers are not bound twice. A prefab without the
                // controller throws.
                KongfuRobUIController[] controllers = _uiLayer.gameObject.GetComponentsInChildren<KongfuRobUIController>(true);

                if (controllers.Length == 0)
                {
                    throw new Exception("KongfuRobUIController can not find");
                }

                _robController = controllers[0];

                _robController.eventOnAvoidBattleButtonClick += new Action(OnAvoidBattleButtonClick);
                _robController.eventOnCheckRecordButtonClick += new Action(OnCheckRecordButtonClick);
                _robController.eventOnCombineButtonClick += new Action(OnCombineButtonClick);
                _robController.eventOnMainUIButtonClick += new Action(OnUIMainUIButtonClick);
                _robController.eventOnReturnButtonClick += new Action(OnReturnButtonClick);
                _robController.eventOnFragmentItemClick += new Action<KongfuRobFragmentItemUIController>(OnFragmentItemClick);
                _robController.eventOnFragmentPartClick += new Action<KongfuRobFragmentPartUIController>(OnFragmentPartClick);
                _robController.eventOnKongfuSpriteClick += new Action<ClientKongfuFragmentInfo>(OnKongfuSpriteClick);
            }

            //更新UI
            UpdateDynamicDataToView();

            //打开输入
            UnblockUIInput();

            //数据加载完成事件
            if (eventOnDynamicDataToViewFinished != null)
            {
                // This event fires after the view is filled and input is unblocked, and it is then
                // cleared so it fires only once. That lets a caller such as the replay screen run
                // button logic that requires the Running state.
                eventOnDynamicDataToViewFinished(this);
                eventOnDynamicDataToViewFinished = null;
            }
        }

        protected override void UpdateDynamicDataToViewImpl(string param = "")
        {
            // An empty param means a full redraw. It clears dynamic resources and the selection,
            // then sets the countdown, the new-record tag and the energy. Any other param only
            // rebuilds the fragment list and rechecks the guide.
            if (param == string.Empty)
            {
                ClearDynamicRes();

                _robController.ClearSelectedFragmentIndexInfo();

                SetAvoidBattleTime(IsAvoidBattleTimeExist());

                _robController.SetKongfuRobNewEventTag(GameClient.instance.playerContext.IsExistNewKongfuRobRecord);

                _robController.SetCurrEnergy(GameClient.instance.playerContext.energy, GameClient.instance.playerContext.energyMax);
            }

            RefreshFragmentList();

            //启动用户指引判定
            ConfUserGuideData guideData = UserGuideUITask.QueryUserGuide(
                UserGuideUITask.GetLocationByUITaskName(typeof(KongfuRobUITask).Name));

            // A guide that activates on UI loading is launched with callbacks that block and
            // unblock input. A pause of UserGuideUITask is queued for the next OnUserGuideEnd.
            if (guideData != null && guideData.IsActivateByUILoading)
            {
                UserGuideUITask.LaunchUserGuide(
                    guideData as ConfUserGuideData,
                    null,
                    () => { BlockUIInput(); },
                    () => { UnblockUIInput(); }
                    );

                eventOnUserGuideEnd += () => { UITaskManager.Instance.PauseUITask("UserGuideUITask"); };
            }
        }

        //刷新武功碎片列表
        void RefreshFragmentList()
        {
            // The sprite list is built parallel to the fragment list, one entry per fragment. It
            // holds null where the icon name is empty or the sprite was not loaded, so both lists
            // the controller receives have equal length.
            List<SpriteInfo> fragmentSpriteList = new List<SpriteInfo>();
            foreach (ClientKongfuFragmentInfo item in _kongfuFragmentInfoList)
            {
                SpriteInfo spriteInfo;

                if (!string.IsNullOrEmpty(item.ConfKongfuInfo.IconRes) && _spriteDict.TryGetValue(item.ConfKongfuInfo.IconRes, out spriteInfo))
                {
                    fragmentSpriteList.Add(spriteInfo);
                }
                else
                {
                    fragmentSpriteList.Add(null);
                }
            }

            _robController.UpdateKongfuFragmentList(_kongfuFragmentInfoList, fragmentSpriteList, false);

            // A remembered kongfu id takes priority. Otherwise the fragment at index 0 is
            // selected.
            if (_currSelectedKongfuId != null)
            {
                _robController.SetSelectedFragmentByKongfuId(_currSelectedKongfuId.Value);
            }
            else
            {
                _robController.SetSelectedFragmentByIndex(0);
            }
        }

        bool IsAvoidBattleTimeExist()
        {
            // This is true while the server time is earlier than the stored end time in ticks.
            return GameClient.instance.playerContext.CurrentServerTime.Ticks < _avoidFightEndTime;
        }

        void SetAvoidBattleTime(bool isExist)
        {
            // The controller can still be null before the first load completes, so the call does
            // nothing then.
            if (_robController == null)
            {
                return;
            }

            if (isExist == false)
            {
                _robController.SetAvoidBattleTimeExist(false);
            }
            else
            {
                _robController.SetAvoidBattleTimeExist(true);

                // Whole days are folded into the hour field, so the hours can exceed 23. For
                // example, 1 day 2 h 5 min 9 s is shown as "26:05:09". Minutes and seconds are
                // padded to two digits, and hours are not padded.
                var timeSpan = new DateTime(_avoidFightEndTime) - GameClient.instance.playerContext.CurrentServerTime;
                _robController.SetAvoidBattleTimeInfo(string.Format(
                    "{0}:{1:D2}:{2:D2}",
                    (timeSpan.Days*24 + timeSpan.Hours).ToString(),
                    timeSpan.Minutes,
                    timeSpan.Seconds
                    ));
            }
        }

        /// <summary>
        /// Returning true here and in IsNeedUpdateDynamicDataCache makes every start reload the
        /// dynamic resources and the data cache.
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
        /// While the avoid-battle time lasts, the countdown is redrawn at most once per second.
        /// After it ends, it is hidden on one tick only. The method always returns true.
        /// </summary>
        protected override bool OnTick()
        {
            if (IsAvoidBattleTimeExist())
            {
                // _lastUpdateAvoidFightInfoTime starts at 0, so the first tick after Time.time
                // reaches one second redraws at once.
                if (Time.time - _lastUpdateAvoidFightInfoTime >= 1.0f)
                {
                    SetAvoidBattleTime(true);
                    _isAvoidFightInfoVisible = true;
                    _lastUpdateAvoidFightInfoTime = Time.time;
                }
            }
            else
            {
                if (_isAvoidFightInfoVisible == true)
                {
                    SetAvoidBattleTime(false);
                    _isAvoidFightInfoVisible = false;
                }
            }

            return true;
        }

        private void OnReturnButtonClick()
        {
            // This guard and the boc check are repeated in every handler, so clicks are ignored
            // while the task is not Running or while boc is true.
            if (state != TaskState.Running)
            {
                return;
            }

            if (boc)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CancelButton");

            // Any running guide is ended before leaving the screen, so its pause handler runs now
            // rather than after navigation.
            OnUserGuideEnd();

            if (_returnAction != null)
            {
                _returnAction();
            }
            else
            {
                // Without a return action the screen pauses and opens the kongfu list with the
                // "KongfuList" key and the invalid subtype.
                Pause();

                UITaskManager.Instance.StartUITask(typeof(KongfuListUITask).Name, (KongfuListUITask task) =>
                {
                    task.SetupForStart(
                        "KongfuList",
                        null,
                        KongfuSubType.KongfuSubType_Invalid
                    );
                });
            }
        }

        private void OnFragmentItemClick(KongfuRobFragmentItemUIController sender)
        {
            if (state != TaskState.Running)
            {
                return;
            }

            if (boc)
            {
                return;
            }

            OnUserGuideEnd();

            // The clicked item's fragmentIndex is passed straight to the controller, and no
            // request is sent.
            _robController.SetSelectedFragmentByIndex(sender.fragmentIndex);
        }

        private void OnFragmentPartClick(KongfuRobFragmentPartUIController sender)
        {
            if (state != TaskState.Running)
            {
                return;
            }

            if (boc)
            {
                return;
            }

            OnUserGuideEnd();

            // A part the player already owns only shows a tip, and no opponent list request is
            // sent.
            if (sender.IsFragmentPartExist)
            {
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("KongfuRob_AlreadyHasFragmentPart").Value, 2);
                return;
            }

            BlockUIInput();

            // The part index is sent one lower than the controller holds it. For example, part 3
            // is requested as 2.
            KongfuRobPlayerListReqNetTask task = new KongfuRobPlayerListReqNetTask(sender.KongfuId, sender.KongfuFragmentIndex - 1);

            // Input is unblocked whatever the outcome. A failure shows the relogin tip or the
            // generic failure tip and leaves this screen open.
            task.onStop += delegate (Task task_)
            {
                KongfuRobPlayerListReqNetTask returnTask = task_ as KongfuRobPlayerListReqNetTask;

                UnblockUIInput();

                if (returnTask.isSuccess == false)
                {
                    if (returnTask.isRelogin)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, 2);
                    }
                    else
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, 2);
                    }

                    return;
                }

                //去对手选择界面
                Pause();
                // The opponent select screen gets the player list, the bonus flag, the win streak
                // count and a callback. That callback always starts this main task again with
                // playerContext's current fragment list and end time.
                UITaskManager.Instance.StartUITask(typeof(KongfuRobOpponentSelectTask).Name, (KongfuRobOpponentSelectTask newTask) =>
                {
                    newTask.SetupForStart(
                    returnTask.Msg.PlayerList, 
                    returnTask.Msg.BonusTaken, 
                    returnTask.Msg.WinningStreakCount,
                    () =>
                    {
                        //设置，只会返回到KongfuRobUITask
                        UITaskManager.Instance.StartUITask(typeof(KongfuRobUITask).Name, (KongfuRobUITask returnUITask) =>
                        {
                            returnUITask.SetupForStartWithOldReturnAction(GameClient.instance.playerContext.clientKongfuFragmentList, GameClient.instance.playerContext.avoidBattleEndTime);
                        });
                    }
                    );
                });
            };

            task.Start();
        }

        private void OnKongfuSpriteClick(ClientKongfuFragmentInfo fragmentInfo)
        {
            if (state != TaskState.Running)
            {
                return;
            }

            if (boc)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");

            OnUserGuideEnd();

            UITaskManager.Instance.StartUITask(typeof(EquipKongfuDetailUITask).Name, (EquipKongfuDetailUITask task) =>
            {
                // The detail screen receives the fragment's config info and an empty second
                // argument.
                task.SetupForStart(fragmentInfo.ConfKongfuInfo, string.Empty);
            });
        }

        private void OnAvoidBattleButtonClick()
        {
            if (state != TaskState.Running)
            {
                return;
            }

            if (boc)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");

            OnUserGuideEnd();

            // The prompt picks the item cost when the player holds any of the configured item, and
            // the gold cost otherwise. The confirm callback reloads the end time from
            // playerContext and redraws the countdown.
            UITaskManager.Instance.StartUITask(typeof(KongfuRobAvoidBattleMsgBoxTask).Name, (KongfuRobAvoidBattleMsgBoxTask task) =>
            {
                //物品消耗类型优先：如果此物品数量有的时候，消耗这些花钱打开
                string promptId = null;
                if (GameClient.instance.playerContext.GetItemCountById(
                    LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_KongfuRobAvoidFightItemCost).Value) != 0)
                {
                    promptId = "CostByItem";
                }
                else
                {
                    promptId = "CostByGold";
                }

                task.SetupForStart(promptId, () => { 
                    _avoidFightEndTime = GameClient.instance.playerContext.avoidBattleEndTime;
                    SetAvoidBattleTime(IsAvoidBattleTimeExist());
                });
            });
        }

        private void OnCombineButtonClick()
        {
            if (state != TaskState.Running)
            {
                return;
            }

            if (boc)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");

            OnUserGuideEnd();

            // The index is looked up before the null check. When nothing is selected the predicate
            // returns false for every element, so the index is -1, and the null check below
            // returns before the index is used.
            ClientKongfuFragmentInfo fragmentInfo = _robController.GetCurrentSelectedFragmentInfo();

            int index = _kongfuFragmentInfoList.FindIndex((ClientKongfuFragmentInfo elem) => { return fragmentInfo != null && elem.KongfuId == fragmentInfo.KongfuId; });

            if (fragmentInfo == null)
            {
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("KongfuRob_NoneOfAnyFragment").Value, 2);
                return;
            }

            //判斷是否能夠合成
            if (fragmentInfo.CurrCount < fragmentInfo.CombineCount)
            {
                // The combine is refused when CurrCount is below CombineCount. For example, 4 of 5
                // pieces is refused and 5 of 5 goes ahead.
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("KongfuRob_NotEnoughFragmentCount").Value, 2);
                return;
            }

            BlockUIInput();

            // The combine request is sent with only the kongfu id. Input stays blocked until its
            // onStop delegate runs.
            KongfuFragmentCombineReqNetTask task = new KongfuFragmentCombineReqNetTask(fragmentInfo.KongfuId);

            task.onStop += delegate (Task task_)
            {
                UnblockUIInput();

                KongfuFragmentCombineReqNetTask returnTask = task_ as KongfuFragmentCombineReqNetTask;

                if (returnTask.isSuccess == false)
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
                else
                {
                    // The reward shown is one item of kongfu type with the combined kongfu's id,
                    // and GetItemUITask displays it after the list update.
                    List<ProDropItemInfo> itemList = new List<ProDropItemInfo>();

                    ProDropItemInfo itemInfo = new ProDropItemInfo();
                    itemInfo.Id = fragmentInfo.KongfuId;
                    itemInfo.Num = 1;
                    itemInfo.Type = (int)ItemType.ItemType_Kongfu;
                    itemList.Add(itemInfo);

                    //碎片性武功保留的情况下，只刷新当前选中的碎片部件；否则这个item会从列表中删除
                    if (fragmentInfo.ConfKongfuInfo.IsFragmentKeepExsit == true)
                    {
                        // When the fragment entry is kept after combining, only the parts of the
                        // selected fragment are redrawn.
                        _robController.UpdateCurrentSelectedFragmentParts();
                    }
                    else
                    {
                        //碎片性武功不存在的情况下，选择之前的武功
                        _kongfuFragmentInfoList = GameClient.instance.playerContext.clientKongfuFragmentList;

                        // The entry is removed, so the list is replaced with playerContext's list
                        // and a neighbour is selected. For example, if index 4 was removed from
                        // five items, the four-item list gives 4 >= 4, so the last item (index 3)
                        // is chosen. An empty list clears the id, so index 0 is selected.
                        if (_kongfuFragmentInfoList.Count == 0)
                        {
                            _currSelectedKongfuId = null;
                        }
                        else if (index >= _kongfuFragmentInfoList.Count)
                        {
                            _currSelectedKongfuId = _kongfuFragmentInfoList[_kongfuFragmentInfoList.Count-1].KongfuId;
                        }
                        else
                        {
                            _currSelectedKongfuId = _kongfuFragmentInfoList[index].KongfuId;
                        }

                        RefreshFragmentList();
                    }

                    UITaskManager.Instance.StartUITask(typeof(GetItemUITask).Name, (GetItemUITask getItemTask) =>
                    {
                        getItemTask.SetupForStart(itemList);
                    });
                }
            };

            task.Start();
        }

        //点击战报，显示界面的逻辑
        public void OnCheckRecordButtonClick()
        {
            if (state != TaskState.Running)
            {
                return;
            }

            if (boc)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");

            OnUserGuideEnd();

            BlockUIInput();

            // The record list request is limited to the kongfu rob fight type.
            PVPRecordListReqNetTask task = new PVPRecordListReqNetTask(PVPFightType.PVPFightType_KongfuRob);

            task.onStop += delegate (Task task_)
            {
                UnblockUIInput();

                //正在当前task，更新数据
                _robController.SetKongfuRobNewEventTag(GameClient.instance.playerContext.IsExistNewKongfuRobRecord);

                PVPRecordListReqNetTask returnTask = task_ as PVPRecordListReqNetTask;

                if (returnTask.isSuccess == false)
                {
                    if (returnTask.isRelogin)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, 2);
                    }
                    else
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, 2);
                    }

                    return;
                }

                //进入战报列表
                UITaskManager.Instance.StartUITask(typeof(KongfuRobDlgReplayListUITask).Name, (KongfuRobDlgReplayListUITask newTask) =>
                {
                    // The record list from the acknowledgement is handed to the replay list
                    // screen. This screen is not paused here.
                    newTask.SetupForStart(returnTask.Msg.RecordList);
                });
            };

            task.Start();
        }

        /// <summary>
        /// This first fires and clears any queued pause of the guide task. It then launches a guide
        /// that activates on clicks, if one is configured, and queues a new pause for the next
        /// call. Each click therefore closes the previous guide step before a new one can start.
        /// </summary>
        protected override void OnUserGuideEnd()
        {
            if (eventOnUserGuideEnd != null)
            {
                eventOnUserGuideEnd();
                eventOnUserGuideEnd = null;
            }

            ConfUserGuideData guideData = UserGuideUITask.QueryUserGuide(
                UserGuideUITask.GetLocationByUITaskName(typeof(KongfuRobUITask).Name));

            if (guideData != null && guideData.IsActivateByUIClicked)
            {
                UserGuideUITask.LaunchUserGuide(
                    guideData as ConfUserGuideData,
                    null,
                    () => { BlockUIInput(); },
                    () => { UnblockUIInput(); }
                    );

                eventOnUserGuideEnd += () => { UITaskManager.Instance.PauseUITask("UserGuideUITask"); };
            }
        }

        /// <summary>
        /// The controller is stored in the base _uiCtrl field. The getter uses an as cast, so it
        /// returns null while _uiCtrl is unset or of another type.
        /// </summary>
        KongfuRobUIController _robController
        {
            get { return _uiCtrl as KongfuRobUIController; }
            set { _uiCtrl = value; }
        }
    }
}
