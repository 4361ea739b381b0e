/*
 * Shows the rewards of one winning-streak box and lets the player claim it. SetupForStart stores
 * the box's config id, index, required and current win counts, state and the box item controller
 * passed by the caller; the cache step expands the box's static content into reward rows, and the
 * view step pushes the stored values, the rows and _spriteDict into the controller bound in
 * OnLoadResComplete. The get button sends KongfuRobWinningStreakBonusReqNetTask for the stored
 * index; on success this task pauses, marks the passed box controller as open and starts
 * GetItemUITask with the granted items.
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
    class KongfuRobOpponentSelectBoxRewardUITask : UITaskBase
    {
        private int _boxItemId;
        private int _boxIndex;
        private int _needWinCount;
        private int _currWinCount;
        private byte _boxState;
        /// <summary>
        /// Kept so a successful claim can update that box's state directly.
        /// </summary>
        private KongfuOpponentSelectBoxItemController _boxController;

        private KongfuOpponentSelectBoxRewardUIController _baseController { get { return _uiCtrl as KongfuOpponentSelectBoxRewardUIController; } set { _uiCtrl = value; } }
        private List<KongfuOpponentSelectBoxRewardUIController.BoxRewardItem> _rewardItemList = new List<KongfuOpponentSelectBoxRewardUIController.BoxRewardItem>();

        public KongfuRobOpponentSelectBoxRewardUITask() : base(typeof(KongfuRobOpponentSelectBoxRewardUITask).Name) { }

        /// <summary>
        /// Only stores values; nothing is shown until the base task loads the layer and runs the
        /// cache and view steps.
        /// </summary>
        public void SetupForStart(
            int boxItemId,
            int boxIndex,
            int needWinCount,
            int currWinCount,
            byte boxState,
            KongfuOpponentSelectBoxItemController boxController
            )
        {
            _boxItemId = boxItemId;
            _boxIndex = boxIndex;
            _needWinCount = needWinCount;
            _currWinCount = currWinCount;
            _boxState = boxState;
            _boxController = boxController;
        }

        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            var sceneMgr = SceneManager.instance;

            _uiLayer = sceneMgr.FindOrCreateLayer("KongfuOpponentSelectBoxRewardUIPrefab", ScreenLayerType.UI,
                new string[]
                {
                    ResourcePathHelper.GetResPath("KongfuOpponentSelectBoxRewardUIPrefab"),
                });
            _uiLayer.events += OnLayerLoadFinished;
        }

        protected override void UpdateDynamicDataCacheImpl()
        {
            // Cleared so each cache update rebuilds the rows from config rather than appending to
            // old ones.
            _rewardItemList.Clear();

            var boxInfo = LogicDataHelper.ConfigDataLoader.GetStaticBoxInfo(_boxItemId);
            foreach (var boxContent in boxInfo.Content)
            {
                string itemName = null;
                string itemIconPath = null;
                bool isNeedGetFromServer = false;

                // Resolves display name, icon path and the server-fetch flag from the content's
                // type and id; the flag starts false and is passed by ref.
                PlayerContext.GetDetailFromItemIdAndType(boxContent.Type, boxContent.Id, out itemName, out itemIconPath, ref isNeedGetFromServer);
                // Each row takes the name, the count cast from Num to int, and the server-fetch
                // flag.
                _rewardItemList.Add(new KongfuOpponentSelectBoxRewardUIController.BoxRewardItem(itemName, (int)boxContent.Num, isNeedGetFromServer));
            }
        }

        protected override void CollectAllSpriteForLoadDynamicRes(Dictionary<string, SpriteInfo> spriteDict)
        {
            foreach (var elem in _rewardItemList)
            {
                // Skips rows with no icon path and paths already queued, since Add would throw on
                // a repeated key.
                if (!string.IsNullOrEmpty(elem.ItemIconPath) && !spriteDict.ContainsKey(elem.ItemIconPath))
                {
                    spriteDict.Add(elem.ItemIconPath, new SpriteInfo(elem.ItemIconPath));
                }
            }
        }

        protected override void OnLoadResComplete()
        {
            Debug.Log("KongfuOpponentSelectBoxRewardUITask::OnLoadResComplete");

            var sceneMgr = SceneManager.instance;

            sceneMgr.PushStack(_uiLayer);

            // Controller lookup and the three button subscriptions happen only once per task
            // instance.
            if (_baseController == null)
            {
                var controllers = _uiLayer.GetComponentsInChildren<KongfuOpponentSelectBoxRewardUIController>(true);

                if (controllers.Length == 0)
                    throw new System.Exception("KongfuOpponentSelectBoxRewardUIController can not find");
                _baseController = controllers[0];
                _baseController.eventOnCloseButtonClick += OnCloseButtonClick;
                _baseController.eventOnConfirmButtonClick += OnConfirmButtonClick;
                _baseController.eventOnGetButtonClick += OnGetButtonClick;

            }
            UpdateDynamicDataToView();
            UnblockUIInput();
        }

        protected override void UpdateDynamicDataToViewImpl(string param = "")
        {
            // Index and state drive the header, the two win counts the progress display, and the
            // rows with _spriteDict the reward list.
            _baseController.SetBaseInfo(_boxIndex, _boxState);
            _baseController.SetNeedWinCount(_needWinCount, _currWinCount);
            _baseController.UpdateRewardItems(_rewardItemList, _spriteDict);
        }

        protected override bool IsNeedReloadDynamicRes()
        {
            return true;
        }

        protected override bool IsNeedUpdateDynamicDataCache()
        {
            return true;
        }

        private void OnCloseButtonClick()
        {
            if (boc) return;
            PMCommonUtility.PlaySoundWithID("CancelButton");
            // Close and confirm both pause rather than stop the task, and both are ignored while
            // boc is set.
            Pause();
        }

        private void OnConfirmButtonClick()
        {
            if (boc) return;
            PMCommonUtility.PlaySoundWithID("CommonButton");

            Pause();
        }

        private void OnGetButtonClick(KongfuOpponentSelectBoxRewardUIController sender)
        {
            if (boc) return;
            PMCommonUtility.PlaySoundWithID("CommonButton");
            // Input stays blocked until the request task stops, on success or failure.
            BlockUIInput();

            var reqTask = new KongfuRobWinningStreakBonusReqNetTask(_boxIndex);
            reqTask.onStop += (Task task) =>
            {
                UnblockUIInput();
                var returnTask = task as KongfuRobWinningStreakBonusReqNetTask;
                if (returnTask.isSuccess)
                {
                    Pause();
                    // Marks the box open on the caller's item controller so it reflects the claim
                    // without a reload.
                    _boxController.SetBoxState((byte)EKongfuBoxState.OPEN);
                    UITaskManager.Instance.StartUITask<GetItemUITask>(typeof(GetItemUITask).Name, (GetItemUITask getItemTask) =>
                    {
                        // Passes the item list from the acknowledgement, which the request task
                        // stored in Msg before stopping.
                        getItemTask.SetupForStart(returnTask.Msg.ItemList, null);
                    });
                }
                else
                {
                    // Relogin failures show their own message; all other failures show the generic
                    // network message.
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
