/*
 * Shows a list of PvP fight records and lets the player replay or share one, and also defines
 * network tasks for record list, replay and share requests. The list task receives the record list
 * ack through SetupForStart before it starts. It turns the ack into client records sorted newest
 * first and maps each record id to the enemy team leader's card icon. The icon atlases are loaded
 * and attached to those sprite infos, and then the controller is bound and filled. Replay and
 * share clicks each block input, run one network task, unblock input when it stops and show a tip
 * on failure; a successful replay pauses this task and opens the battle task with the fight.
 */
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.Config;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// Record list screen; SetupForStart must run before loading because StartLoadDynamicRes reads
    /// the stored ack.
    /// </summary>
    internal class PvpArenaRelplayListUITask : UITaskBase
    {
        public PvpArenaRelplayListUITask():base(typeof(PvpArenaRelplayListUITask).Name)
        {}

        /// <summary>
        /// The mode defaults to NormalPvp; it chooses the flag passed to the view and is passed on
        /// to the battle task when a record is replayed.
        /// </summary>
        public void SetupForStart(PVPRecordListAck ack, string mode = "NormalPvp")
        {
            _pvpRecordListAck = ack;
            this._mode = mode;
        }

        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            _uiLayer = SceneManager.instance.FindOrCreateLayer("PvpArenaRelplayListUI", ScreenLayerType.UI,
            ResourcePathHelper.GetResPath("PvpArenaRelplayListUI"));
            _uiLayer.events += OnLayerLoadFinished;
        }

        /// <summary>
        /// Together with IsNeedUpdateDynamicDataCache this returns true, so records and their
        /// sprites are rebuilt each time the task loads.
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
        /// Clears and rebuilds the records and sprite infos from the stored ack, then hands the set
        /// of atlas paths to a LoadAssetsTask whose stop event reports back through OnFinished.
        /// </summary>
        protected override void StartLoadDynamicRes(Action<Task> OnFinished)
        {
            _isDynamicResLoaded = false;
            ClearDynamicRes();

            // prepare cache date
            foreach(ProPVPRecordListBriefInfo info in _pvpRecordListAck.RecordList)
            {
                _recordDataList.Add(new ClientPVPRecordInfo(info));
            }

            // ¸ù¾ÝÕ½¶·Ê±¼ä½øÐÐ×îÐÂ×î¿ÕÇ°ÅÅÐò
            _recordDataList.Sort(delegate(ClientPVPRecordInfo data1, ClientPVPRecordInfo data2)
            {
                // Sorts by fight time in descending order, so a record fought later comes first;
                // equal times compare as 0, and List.Sort does not keep their original order.
                if (data1.GetFightTime() > data2.GetFightTime())
                {
                    return -1;
                }
                else if (data1.GetFightTime() < data2.GetFightTime())
                {
                    return 1;
                }
                return 0;
            });

            // prepare sprite info
            HashSet<string> spriteInfosCollection = new HashSet<string>();
            foreach (ClientPVPRecordInfo info in _recordDataList)
            {
                // Records whose leader card has no picture info get no sprite entry, so they have
                // no icon.
                ConfCardPictureInfo cpInfo = LogicDataHelper.ConfigDataLoader.GetCardPictureInfo(info.GetPVPRecordEnemyTeamLeaderCardId());
                if (cpInfo != null)
                {
                    _mapRecordId2Sprite[info.GetPVPRecordInstanceId()] = new SpriteInfo(cpInfo.IconRes);
                    // The HashSet keeps one path per atlas even when several records share it.
                    spriteInfosCollection.Add(_mapRecordId2Sprite[info.GetPVPRecordInstanceId()].atlasPath);
                }
            }

            // then start
            Dictionary<string, UnityEngine.Object> loadedAssets = new Dictionary<string, UnityEngine.Object>(); ;
            // Loaded assets are gathered into loadedAssets, which OnDynamicResLoadFinished looks
            // up by atlas path.
            LoadAssetsTask loadResTask = new LoadAssetsTask("LoadRelplayListUISprite", spriteInfosCollection, loadedAssets);
            if (OnFinished != null)
            {
                loadResTask.onStop += OnFinished;
            }
        }

        /// <summary>
        /// Attaches each loaded atlas to its SpriteInfo. A missing asset, or one without a UIAtlas
        /// component, is logged and left without an atlas, and loading still counts as finished.
        /// </summary>
        protected override void OnDynamicResLoadFinished(Task task)
        {
            LoadAssetsTask loadAssetsTask = task as LoadAssetsTask;
            if (loadAssetsTask == null)
            {
                Debug.LogError("Unexpected task.");
                return;
            }

            foreach (KeyValuePair<UInt64, SpriteInfo> kv in _mapRecordId2Sprite)
            {
                UnityEngine.Object go = null;
                if (!loadAssetsTask.loadedAssets.TryGetValue(kv.Value.atlasPath, out go))
                {
                    Debug.LogError("can not load res " + kv.Key);
                    continue;
                }
                UnityEngine.GameObject gameObject = go as UnityEngine.GameObject;
                if (gameObject != null)
                { kv.Value.atlas = gameObject.GetComponent<UIAtlas>(); }
                if (kv.Value.atlas == null)
                {
                    Debug.LogError("can not load res " + kv.Key);
                    continue;
                }
            }
            

            _isDynamicResLoaded = true;
            // The view is built only once the base check also reports the other loading as done.
            if (CheckLoadResComplete())
            {
                OnLoadResComplete();
            }
        }
        /// <summary>
        /// Shows the layer, binds the controller once together with its close handler, then fills
        /// the view and re-enables input.
        /// </summary>
        protected override void OnLoadResComplete()
        {
            var sceneManager = SceneManager.instance;
            sceneManager.PushStack(_uiLayer);

            if (_uiCtrl == null)
            {
                PvpArenaRelplayListUIController[] ctrls = _uiLayer.GetComponentsInChildren<PvpArenaRelplayListUIController>(true);
                if (ctrls.Length == 0) { throw new Exception("PvpArenaRelplayListUIController can not find"); }
                _uiCtrl = ctrls[0];
                (_uiCtrl as PvpArenaRelplayListUIController).eventOnButtonCloseClick += OnButtonCloseClick;
            }


            UpdateDynamicDataToView();
            UnblockUIInput();
        }

        /// <summary>
        /// Passes true for NormalPvp and false for DaoChangPvp or any other mode, then subscribes
        /// the replay and share handlers on every item controller in the updated list.
        /// </summary>
        protected override void UpdateDynamicDataToViewImpl(string param = "")
        {
            PvpArenaRelplayListUIController t_uiCtrl = _uiCtrl as PvpArenaRelplayListUIController;
            bool bDaoChang = false;
            switch (_mode)
            {
                case "NormalPvp":
                    bDaoChang = true;
                    break;
                case "DaoChangPvp":
                    bDaoChang = false;
                    break;
                default:
                    break;
            }
            t_uiCtrl.UpdatePVPRecords(_recordDataList, _mapRecordId2Sprite, bDaoChang);
            foreach(PvpArenaRelplayListItemUIController ctrl in t_uiCtrl.itemList)
            {
                ctrl.eventOnReplayButtonClick += OnButtonReplayClick;
                ctrl.eventOnShareButtonClick += OnShareButtonClick;
            }
        }

        protected override void ClearDynamicRes()
        {
            _recordDataList.Clear();
            _mapRecordId2Sprite.Clear();
        }
        /// <summary>
        /// Closes the screen by pausing this task, under the boc guard.
        /// </summary>
        private void OnButtonCloseClick()
        {
            if (boc) { return; }
            PMCommonUtility.PlaySoundWithID("CancelButton");
            Pause();
        }

        /// <summary>
        /// Requests the full fight for the clicked record. On success it finds the matching client
        /// record, reads the names and the player's team index from it, and starts the battle task.
        /// </summary>
        private void OnButtonReplayClick(PvpArenaRelplayListItemUIController sender)
        {
            if (boc) { return; }
            PMCommonUtility.PlaySoundWithID("CommonButton");

            BlockUIInput();
            PVPRecordReplayReqNetTask task = new PVPRecordReplayReqNetTask(sender.recordInstanceId);
            task.onStop += delegate(Task task1)
            {
                UnblockUIInput();
                var t = task1 as PVPRecordReplayReqNetTask;
                if (t.isSuccess)
                {
                    this.Pause();
                        ClientPVPRecordInfo enemyRecordInfo = null;
                        // Scans every record and keeps the last one whose id matches the clicked
                        // item.
                        _recordDataList.ForEach(delegate(ClientPVPRecordInfo elem)
                        {
                            if (elem.GetPVPRecordInstanceId() == sender.recordInstanceId)
                            {
                                enemyRecordInfo = elem;
                            }
                        });

                        int curUserTeamIndex = enemyRecordInfo.GetPVPRecordSelfTeamIndex();
                        string myName = GameClient.instance.playerContext.bjName;
                        string enemyName = enemyRecordInfo.GetPVPRecordEnemyName();
        
                        ProPVPFightInfo fightInfo = t.Msg.Record;

                        // Team index 0 or 2 puts the player on side 0, and any other value on side
                        // 1. Example: index 1 gives teamName0 the enemy name, teamName1 the
                        // player's name and selfTeamIndex 1.
                        string teamName0 = (curUserTeamIndex == 0 || curUserTeamIndex == 2) ? myName : enemyName;
                        string teamName1 = (curUserTeamIndex == 0 || curUserTeamIndex == 2) ? enemyName : myName;
                        int selfTeamIndex = (curUserTeamIndex == 0 || curUserTeamIndex == 2) ? 0 : 1;

                        var pvpTask = UITaskManager.Instance.StartUITask<PvpBattleTask>(typeof(PvpBattleTask).Name, delegate(PvpBattleTask battleTask)
                        {
                            battleTask.SetupForStart(fightInfo, null, teamName0, teamName1, selfTeamIndex, typeof(PvpArenaRelplayListUITask), _mode);
                        });
                }
                else
                {
                    // A relogin failure gets its own message; other failures get a generic one.
                    if (t.isRelogin)
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo(@"NetTaskFailRelogin", string.Empty).Value);
                    else
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo(@"NetTaskFail", string.Empty).Value);
                }
            };
            task.Start();
        }

        /// <summary>
        /// Shares the clicked record with shareToWorld true and shareToGuild false, under the boc
        /// and running-state guards.
        /// </summary>
        private void OnShareButtonClick(PvpArenaRelplayListItemUIController sender)
        {
            Debug.Log("ChatLogUITask::OnCloseButtonClick");
            if (boc || state != TaskState.Running) { return; }
            PMCommonUtility.PlaySoundWithID("CancelButton");
            BlockUIInput();

            OnPVPRecordShareReqNetTask task = new OnPVPRecordShareReqNetTask(sender.recordInstanceId, true, false);
            task.onStop += delegate(Task task1)
            {
                UnblockUIInput();
                var t = task1 as OnPVPRecordShareReqNetTask;
                if (t.isSuccess)
                {
                }
                else
                {
                    // Nothing is shown on success. On failure, relogin gets its own tip, and a
                    // Result of -1 shows no tip at all.
                    if (t.isRelogin)
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo(@"NetTaskFailRelogin", "NetTaskFailRelogin").Value);
                    else if (t.Result != -1)
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo(@"NetTaskFail", "NetTaskFail").Value);
                }
            };
            task.Start();
        }

        /// <summary>
        /// Set by SetupForStart and read when dynamic resources load.
        /// </summary>
        PVPRecordListAck _pvpRecordListAck;
        private String _mode;
        private List<ClientPVPRecordInfo> _recordDataList = new List<ClientPVPRecordInfo>();
        /// <summary>
        /// Maps record instance id to icon sprite; filled in StartLoadDynamicRes and given atlases
        /// in OnDynamicResLoadFinished.
        /// </summary>
        private Dictionary<UInt64, SpriteInfo> _mapRecordId2Sprite = new Dictionary<ulong, SpriteInfo>();
    }

    /// <summary>
    /// Fetches a stored fight for replay; any ack counts as success and is kept in Msg.
    /// </summary>
    internal class PVPRecordReplayReqNetTask : NetworkTransactionTask
    {
        public PVPRecordReplayReqNetTask(UInt64 instanceId)
            : base(typeof(PVPRecordReplayReqNetTask).Name)
        {
            this._instanceId = instanceId;
        }

        #region Overrides
        // register network event
        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnPVPRecordReplayAck += OnPVPRecordReplayAck;
        }

        // unregister network event
        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnPVPRecordReplayAck -= OnPVPRecordReplayAck;
            base.UnregisterNetworkEvent();
        }

        // prepare params and send request
        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnPVPRecordReplayReq(_instanceId);
        }

        #endregion

        #region Net Work Event Handler
        void OnPVPRecordReplayAck(PVPRecordReplayAck msg)
        {
            isSuccess = true;
            this.Msg = msg;
            Stop();
        }

        #endregion
        private UInt64 _instanceId;

        public PVPRecordReplayAck Msg { get; private set; }
    }

    /// <summary>
    /// Fetches the record list for one fight type; any ack counts as success and is kept in Msg.
    /// </summary>
    internal class PVPRecordListReqNetTask : NetworkTransactionTask
    {
        public PVPRecordListReqNetTask( PVPFightType fightType)
            : base(typeof(PVPRecordListReqNetTask).Name)
        {
            this._fightType = fightType;
        }

        #region Overrides
        // register network event
        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnPVPRecordListAck +=OnPVPRecordListAck;
        }

        // unregister network event
        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnPVPRecordListAck -= OnPVPRecordListAck;
            base.UnregisterNetworkEvent();
        }

        // prepare params and send request
        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnPVPRecordListReq(_fightType);
        }

        #endregion

        #region Net Work Event Handler
        void OnPVPRecordListAck(PVPRecordListAck msg)
        {
            Msg = msg;
            isSuccess = true;
            Stop();
        }

        #endregion
        private PVPFightType _fightType;

        public PVPRecordListAck Msg { get; private set; }
    }

    /// <summary>
    /// Asks the server to share a record; success means a zero Result, and Result is public so
    /// callers can tell failure codes apart.
    /// </summary>
    internal class OnPVPRecordShareReqNetTask : NetworkTransactionTask
    {
        public OnPVPRecordShareReqNetTask(UInt64 instanceID, Boolean shareToWorld, Boolean shareToGuild):base(typeof(OnPVPRecordShareReqNetTask).Name)
        {
            this.mInstanceID = instanceID;
            this.mShareToWorld = shareToWorld;
            this.mShareToGuild = shareToGuild;
        }

        #region Overrides
        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnPVPRecordShareAck += OnPVPRecordShareAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnPVPRecordShareAck -= OnPVPRecordShareAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnPVPRecordShareReq(mInstanceID, mShareToWorld, mShareToGuild);
        }
        #endregion

        #region event Handler
        void OnPVPRecordShareAck(PVPRecordShareAck ack)
        {
            isSuccess = ack.Result == 0;
            Result = ack.Result;
            Stop();
        }

        #endregion

        /// <summary>
        /// Zero until an ack arrives, then set to the ack's result code.
        /// </summary>
        public int Result;

        public UInt64 mInstanceID;
        public Boolean mShareToWorld;
        public Boolean mShareToGuild;
    }
}
