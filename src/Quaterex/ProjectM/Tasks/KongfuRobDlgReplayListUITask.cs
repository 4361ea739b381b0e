/*
 * Lists the player's past PVP records and replays one when its button is clicked. Records passed
 * to SetupForStart flow into _pvpRecordList; the cache step maps each record's instance id to the
 * icon path of the enemy team leader's card, the sprite step requests those icons, and the view
 * step turns paths into loaded sprites from _spriteDict before handing a filtered record list to
 * the controller. A replay click blocks UI input, sends PVPRecordReplayReqNetTask, and on success
 * pauses this task and starts PvpBattleKongfuRobTask with the returned fight record and team
 * names.
 */
using System.Collections.Generic;
using Quaterex;
using Quaterex.ProjectM;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;
using UnityEngine;
using System.IO.Compression;

namespace Quaterex.ProjectM.Tasks
{
    public class KongfuRobDlgReplayListUITask : UITaskBase
    {
        /// <summary>
        /// Typed view of the base _uiCtrl field; the setter writes through so the base class holds
        /// the same controller.
        /// </summary>
        private KongfuRobDlgReplayListUIController _baseController { get { return _uiCtrl as KongfuRobDlgReplayListUIController; } set { _uiCtrl = value; } }
        /// <summary>
        /// Records are only appended, never cleared in this class, so each SetupForStart call adds
        /// to what is already here.
        /// </summary>
        private List<ClientPVPRecordInfo> _pvpRecordList = new List<ClientPVPRecordInfo>();
        /// <summary>
        /// Rebuilt from _pvpRecordList on each cache update; a value is the empty string when the
        /// card picture has no icon path.
        /// </summary>
        private Dictionary<ulong, string> _pvpRecordInstanceId2Icon = new Dictionary<ulong, string>();

        public KongfuRobDlgReplayListUITask() : base(typeof(KongfuRobDlgReplayListUITask).Name) { }

        public void SetupForStart(List<ProPVPRecordListBriefInfo> pvpRecordList)
        {
            foreach (var pvpRecord in pvpRecordList)
            {
                _pvpRecordList.Add(new ClientPVPRecordInfo(pvpRecord));
            }
        }

        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            var sceneMgr = SceneManager.instance;

            _uiLayer = sceneMgr.FindOrCreateLayer("KongfuRobDlgReplayListUIPrefab", ScreenLayerType.UI,
                new string[]
                {
                    ResourcePathHelper.GetResPath("KongfuRobDlgReplayListUIPrefab"),
                });
            _uiLayer.events += OnLayerLoadFinished;
        }

        protected override void UpdateDynamicDataCacheImpl()
        {
            // Cleared first because Add below throws on a key that is already present; two records
            // with the same instance id would still throw.
            _pvpRecordInstanceId2Icon.Clear();
            foreach (var e in _pvpRecordList)
            {
                // Resolves record to card, card to card picture, picture to icon path, all through
                // config data.
                var cardInfo = LogicDataHelper.ConfigDataLoader.GetCardInfo(e.GetPVPRecordEnemyTeamLeaderCardId());
                var cardPictureId = cardInfo.CardPictureId;
                var cardPictureInfo = LogicDataHelper.ConfigDataLoader.GetCardPictureInfo(cardPictureId);
                var iconResPath = cardPictureInfo.IconRes;
                // Null is stored as the empty string so that UpdateDynamicDataToViewImpl can
                // detect "no icon" with a single comparison against string.Empty.
                _pvpRecordInstanceId2Icon.Add(e.GetPVPRecordInstanceId(), string.IsNullOrEmpty(iconResPath) ? string.Empty : iconResPath);
            }
        }

        protected override void CollectAllSpriteForLoadDynamicRes(Dictionary<string, SpriteInfo> spriteDict)
        {
            foreach (var kv in _pvpRecordInstanceId2Icon)
            {
                // Skips empty paths and paths already queued, because several records can share
                // the same leader icon and Add would throw on the repeat.
                if (!string.IsNullOrEmpty(kv.Value) && !spriteDict.ContainsKey(kv.Value))
                {
                    spriteDict.Add(kv.Value, new SpriteInfo(kv.Value));
                }
            }
        }

        protected override void OnLoadResComplete()
        {
            Debug.Log("CardInfoUITask::OnLoadResComplete");

            var sceneMgr = SceneManager.instance;

            sceneMgr.PushStack(_uiLayer);

            // The controller is looked up and its close event subscribed only the first time, so
            // later loads reuse it without stacking handlers.
            if (_baseController == null)
            {
                var controllers = _uiLayer.GetComponentsInChildren<KongfuRobDlgReplayListUIController>(true);

                // Fails hard when the prefab has no controller anywhere under the layer, including
                // inactive children.
                if (controllers.Length == 0)
                    throw new System.Exception("KongfuRobDlgReplayListUIController can not find");
                _baseController = controllers[0];
                _baseController.eventOnButtonCloseClick += OnButtonCloseClick;
            }

            UpdateDynamicDataToView();
            UnblockUIInput();
        }

        protected override void UpdateDynamicDataToViewImpl(string param = "")
        {
            // Non-empty paths are read from _spriteDict with the indexer, which throws if a path
            // is absent; empty paths map to null so every record still gets an entry.
            var pvpRecordInstanceId2Icon = new Dictionary<ulong, SpriteInfo>();
            foreach (var kv in _pvpRecordInstanceId2Icon)
            {
                if (kv.Value != string.Empty)
                {
                    pvpRecordInstanceId2Icon.Add(kv.Key, _spriteDict[kv.Value]);
                }
                else
                {
                    pvpRecordInstanceId2Icon.Add(kv.Key, null);
                }
            }

            // Only records whose self team index is 1 reach the controller, while the icon map
            // above covers all records.
            var needRecordList = new List<ClientPVPRecordInfo>();
            _pvpRecordList.ForEach((elem) =>
            {
                if (elem.GetPVPRecordSelfTeamIndex() == 1)
                {
                    needRecordList.Add(elem);
                }
            }
            );

            _baseController.UpdatePVPRecords(needRecordList, pvpRecordInstanceId2Icon);

            // Subscribes the replay handler on every item the controller holds after
            // UpdatePVPRecords.
            foreach (var item in _baseController.itemList)
            {
                item.eventOnReplayButtonClick += OnReplayButtonClick;
            }
        }

        protected override bool IsNeedReloadDynamicRes()
        {
            return true;
        }

        protected override bool IsNeedUpdateDynamicDataCache()
        {
            return true;
        }

        private void OnButtonCloseClick()
        {
            // Closing is ignored unless the task is running and boc is false.
            if (!(state == TaskState.Running && !boc)) return;

            PMCommonUtility.PlaySoundWithID("CancelButton");
            Stop();
        }

        private void OnReplayButtonClick(KongfuRobDlgReplayListItemController sender)
        {
            if (state != TaskState.Running) return;
            if (boc) return;
            PMCommonUtility.PlaySoundWithID("CommonButton");
            // Input stays blocked until the request task stops, whether it succeeds or fails.
            BlockUIInput();

            var reqTask = new PVPRecordReplayReqNetTask(sender.recordInstanceId);
            reqTask.onStop += (Task task) =>
            {
                UnblockUIInput();
                var returnTask = task as PVPRecordReplayReqNetTask;
                if (returnTask.isSuccess)
                {
                    Pause();
                    // Linear search over all records; if several share the clicked instance id,
                    // the last one wins.
                    ClientPVPRecordInfo enemyRecordInfo = null;
                    _pvpRecordList.ForEach((elem) =>
                    {
                        if (elem.GetPVPRecordInstanceId() == sender.recordInstanceId)
                        {
                            enemyRecordInfo = elem;
                        }
                    });
                    var pvpRecordSelfTeamIndex = enemyRecordInfo.GetPVPRecordSelfTeamIndex();
                    var selfName = GameClient.instance.playerContext.bjName;
                    var enemyName = enemyRecordInfo.GetPVPRecordEnemyName();
                    var fightInfo = returnTask.Msg.Record;
                    // Self team index 0 or 2 puts the player in slot 0: name0 is the player's
                    // name, name1 the enemy's, selfTeamIndex 0; any other value, such as 1, swaps
                    // the names and gives selfTeamIndex 1.
                    var name0 = pvpRecordSelfTeamIndex == 0 || pvpRecordSelfTeamIndex == 2 ? selfName : enemyName;
                    var name1 = pvpRecordSelfTeamIndex == 0 || pvpRecordSelfTeamIndex == 2 ? enemyName : selfName;
                    var selfTeamIndex = pvpRecordSelfTeamIndex == 0 || pvpRecordSelfTeamIndex == 2 ? 0 : 1;
                    UITaskManager.Instance.StartUITask<PvpBattleKongfuRobTask>(typeof(PvpBattleKongfuRobTask).Name, (PvpBattleKongfuRobTask battleTask) =>
                    {
                        battleTask.SetupForStart(fightInfo, null, null, name0, name1, selfTeamIndex, 0, true);
                    });
                }
                else
                {
                    // A relogin failure gets its own string-table message; every other failure
                    // shows the generic network message.
                    if (returnTask.isRelogin)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, PMTipsReportType.NetTask);
                    }
                    else
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, PMTipsReportType.NetTask);
                    }
                }
            };
            reqTask.Start();
        }
    }
}
