/*
 * Shows one score reward box of the time-limited gacha and lets the player claim it. SetupForStart
 * must run first: it stores the box index, its state and the box item controller, and reads the
 * score the box needs from the player's reward list. The cache step turns the box's static content
 * into display items, their icons are collected for loading, and the view is filled once the layer
 * is up. Close and confirm only stop the task; the get button sends a claim request and, on
 * success, marks the box taken and opens the item receipt screen.
 */
using System;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;
using System.Collections.Generic;
using Quaterex.ProjectM.LogicData;


namespace Quaterex.ProjectM.Tasks
{
    class TimeLimitedGachaScoreRewardUITask : UITaskBase
    {
        /// <summary>
        /// When true, each of the three button handlers returns without acting.
        /// </summary>
        bool bIsInvokeKongfuRobOverController { get { return boc; } }
        public TimeLimitedGachaScoreRewardUITask() : base(typeof(TimeLimitedGachaScoreRewardUITask).Name)
        {
            
        }

        /// <summary>
        /// Stays -1 until SetupForStart; it indexes TimeLimitedGachaScoreRewardList both in setup
        /// and in the cache refresh, so it must exist in that list.
        /// </summary>
        private int _boxIndex = -1;
        private int _needScoresNum = 0;
        /// <summary>
        /// Passed unchanged to SetBaseInfo.
        /// </summary>
        private byte _boxState = 0;

        private List<PveInstanceLevelsBoxRewardUIController.BoxRewardItem> _rewardItemList = new List<PveInstanceLevelsBoxRewardUIController.BoxRewardItem>();
        /// <summary>
        /// The box item that opened this dialog; after a successful claim its state is set to
        /// taken.
        /// </summary>
        private PveInstanceLevelsBoxItemController _boxController = null;

        public void SetupForStart(int boxIndex, byte boxState, PveInstanceLevelsBoxItemController boxController)
        {
            _boxIndex = boxIndex;
            // The required score is read once at setup, not on each cache refresh.
            _needScoresNum = GameClient.instance.playerContext.TimeLimitedGachaScoreRewardList[boxIndex].Score;
            _boxState = boxState;
            _boxController = boxController;
        }

        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            SceneManager sceneMgr = SceneManager.instance;
            _uiLayer = sceneMgr.FindOrCreateLayer("PveInstanceLevelsBoxRewardPrefab", ScreenLayerType.UI, new string[] { ResourcePathHelper.GetResPath("PveInstanceLevelsBoxRewardPrefab") });
            _uiLayer.events += OnLayerLoadFinished;
        }

        protected override void UpdateDynamicDataCacheImpl()
        {
            // The entry's box id selects the static box config, and each content entry becomes one
            // display item with its icon, count and quality flag.
            TimeLimitedGachaInfoAck.ScoreReward dropInfo = GameClient.instance.playerContext.TimeLimitedGachaScoreRewardList[_boxIndex];

            var staticBoxInfo = LogicDataHelper.ConfigDataLoader.GetStaticBoxInfo(dropInfo.BoxId);
            _rewardItemList.Clear();
            foreach (var contentInfo in staticBoxInfo.Content)
            {
                string iconName = null;
                string qualityName = null;
                bool isRequireQuality = false;

                // Icon name and quality flag come from the item type and id; Num is cast to int
                // for the display item.
                PlayerContext.GetDetailFromItemIdAndType(contentInfo.Type, contentInfo.Id, out iconName, out qualityName, ref isRequireQuality);
                // The item list is cleared before each cache refresh, so a reused task holds only
                // the current box contents.
                _rewardItemList.Add(new PveInstanceLevelsBoxRewardUIController.BoxRewardItem(iconName, (int)contentInfo.Num, isRequireQuality));
            }
        }

        protected override void CollectAllSpriteForLoadDynamicRes(Dictionary<string, SpriteInfo> spriteDict)
        {
            // Each icon path is added once, and empty paths are skipped.
            foreach (var item in _rewardItemList)
            {
                if (!String.IsNullOrEmpty(item.ItemIconPath) && !spriteDict.ContainsKey(item.ItemIconPath))
                    spriteDict.Add(item.ItemIconPath, new SpriteInfo(item.ItemIconPath));
            }
        }

        protected override void OnLoadResComplete()
        {
            Debug.Log("PveInstanceLevelsBoxRewardUITask::OnLoadResComplete");

            SceneManager sceneMgr = SceneManager.instance;
            sceneMgr.PushStack(_uiLayer);

            // find ui controller
            if (_baseController == null)
            {
                // Lookup and the three button subscriptions run only while _baseController is
                // null, so a reload does not add them twice.
                var array = _uiLayer.GetComponentsInChildren<PveInstanceLevelsBoxRewardUIController>(true);
                if (array.Length == 0)
                    throw new System.Exception("PveInstanceLevelsBoxRewardUIController can not find");
                _baseController = array[0];

                _baseController.eventOnCloseButtonClick += OnCloseButtonClick;
                _baseController.eventOnConfirmButtonClick += OnConfirmButtonClick;
                _baseController.eventOnGetButtonClick += OnGetButtonClick;
            }

            UpdateDynamicDataToView();
            UnblockUIInput();
        }

        protected override void UpdateDynamicDataToViewImpl(string param = "")
        {
            // The UI type marks this shared box reward controller as the gacha score box; the
            // condition text is just the required score as a number.
            _baseController.SetBaseInfo(_boxIndex, _boxState, PveInstanceLevelsBoxRewardUIController.BoxRewardUIType.TimeLimitedGachaRewardBox);
            _baseController.SetRewardCondInfo(_needScoresNum.ToString());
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

        /// <summary>
        /// Private typed view of the base _uiCtrl, null until OnLoadResComplete assigns it.
        /// </summary>
        private PveInstanceLevelsBoxRewardUIController _baseController
        {
            get { return _uiCtrl as PveInstanceLevelsBoxRewardUIController; }
            set { _uiCtrl = value; }
        }

        private void OnCloseButtonClick()
        {
            if (bIsInvokeKongfuRobOverController)
                return;

            PMCommonUtility.PlaySoundWithID("CancelButton");

            Stop();
        }

        private void OnConfirmButtonClick()
        {
            if (bIsInvokeKongfuRobOverController)
                return;

            PMCommonUtility.PlaySoundWithID("CommonButton");

            Stop();
        }

        private void OnGetButtonClick(PveInstanceLevelsBoxRewardUIController sender)
        {
            if (bIsInvokeKongfuRobOverController)
                return;

            PMCommonUtility.PlaySoundWithID("CommonButton");
            // Input stays blocked until the network task stops, whether the request succeeded or
            // failed.
            BlockUIInput();

            // The request uses the index held by the sender controller, not _boxIndex.
            var networkTask = new TimeLimitedScoreRewardReqNetTask() { BoxIndex = sender.BoxIndex };
            networkTask.onStop += (task) =>
            {
                UnblockUIInput();
                var returnTask = task as TimeLimitedScoreRewardReqNetTask;
                if (returnTask.isSuccess)
                {
                    // On success the dialog stops, the box item is switched to taken, and the item
                    // receipt task shows the items from the ack.
                    Stop();
                    _boxController.SetBoxState((int)DropState.DropState_Taken);
                    UITaskManager.Instance.StartUITask<GetItemUITask>(typeof(GetItemUITask).Name, (getitemTask) =>
                    {
                        getitemTask.SetupForStart(returnTask.Msg.ItemList, null);
                    });
                }
                else
                {
                    // On failure, the relogin tip shows when the network task asks for relogin,
                    // and the activity-over tip shows otherwise.
                    if (returnTask.isRelogin)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", string.Empty).Value);
                    }
                    else
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_AcitivityIsOver", string.Empty).Value);
                    }
                }
            };
            networkTask.Start();
        }
    }
}
