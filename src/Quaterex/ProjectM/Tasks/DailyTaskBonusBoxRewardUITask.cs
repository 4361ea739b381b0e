/*
 * Shows the reward popup for one daily-task bonus box and lets the player claim it. SetupForStart
 * stores the box index and state and reads the required task count from config. The reward list is
 * then rebuilt from config, and its icons are gathered for loading. Once resources load, the layer
 * is pushed and the controller's buttons are wired. The Get button runs
 * DailyTaskBonusBoxRewardReqNetTask, which waits for the server ack; on success the popup closes
 * and GetItemUITask opens, and on failure a tips box appears.
 */
namespace Quaterex.ProjectM.Tasks
{
    using System.Collections.Generic;
    using Config;
    using Core;
    using Quaterex.ProjectM;
    using Quaterex.ProjectM.CommonUtility;
    using LogicData;
    using UnityEngine;

    internal class DailyTaskBonusBoxRewardUITask : UITaskBase
    {
        private int _boxIndex;
        private int _needTasksNum;
        private byte _boxState;
        /// <summary>
        /// Rebuilt from the box's config on every cache update and passed to the controller along
        /// with the loaded sprites.
        /// </summary>
        private List<PveInstanceLevelsBoxRewardUIController.BoxRewardItem> _rewardItemList = new List<PveInstanceLevelsBoxRewardUIController.BoxRewardItem>();

        public DailyTaskBonusBoxRewardUITask() : base(typeof(DailyTaskBonusBoxRewardUITask).Name)
        {
        }

        /// <summary>
        /// Must be called before the task starts, because the cache and view updates read
        /// _boxIndex, _needTasksNum and _boxState.
        /// </summary>
        public void SetupForStart(int boxIndex, byte boxState)
        {
            _boxIndex = boxIndex;
            ConfDailyTaskBonusBox cfg = LogicDataHelper.ConfigDataLoader.GetDailyTaskBonusBox(_boxIndex);
            _needTasksNum = cfg.AchieveNum;
            _boxState = boxState;
        }

        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            SceneManager sceneManager = SceneManager.instance;
            // Reuses the PVE box reward prefab and controller; the view is switched to daily-task
            // mode by the BoxRewardUIType passed in UpdateDynamicDataToViewImpl.
            _uiLayer = sceneManager.FindOrCreateLayer("PveInstanceLevelsBoxRewardPrefab", ScreenLayerType.UI, new string[] { ResourcePathHelper.GetResPath("PveInstanceLevelsBoxRewardPrefab") });
            _uiLayer.events += OnLayerLoadFinished;
        }

        protected override void UpdateDynamicDataCacheImpl()
        {
            // Cleared first so that a repeated refresh replaces the entries instead of appending a
            // second copy of each.
            _rewardItemList.Clear();

            ConfDailyTaskBonusBox box = LogicDataHelper.ConfigDataLoader.GetDailyTaskBonusBox(_boxIndex);
            foreach (DailyTaskBonusBoxReward reward in box.Reward)
            {
                uint rewardNum = reward.Num;

                string sName = null;
                string sIconPath = null;
                bool bIsUseMoneyIcon = false;

                PlayerContext.GetDetailFromItemIdAndType(reward.Type, reward.Id, out sName, out sIconPath, ref bIsUseMoneyIcon);

                // The uint count is cast to int, so an unchecked value above int.MaxValue would
                // become negative.
                _rewardItemList.Add(new PveInstanceLevelsBoxRewardUIController.BoxRewardItem(sName, (int)rewardNum, bIsUseMoneyIcon));
            }
        }

        protected override void CollectAllSpriteForLoadDynamicRes(Dictionary<string, SpriteInfo> spriteDict)
        {
            foreach (PveInstanceLevelsBoxRewardUIController.BoxRewardItem item in _rewardItemList)
            {
                // Dictionary.Add throws on a duplicate key, so a path shared by two rewards is
                // added once, and empty paths are skipped.
                if (!string.IsNullOrEmpty(item.ItemIconPath) && !spriteDict.ContainsKey(item.ItemIconPath))
                {
                    spriteDict.Add(item.ItemIconPath, new SpriteInfo(item.ItemIconPath));
                }
            }
        }

        protected override void OnLoadResComplete()
        {
            Debug.Log("PveInstanceLevelsBoxRewardUITask::OnLoadResComplete");

            SceneManager sceneManager = SceneManager.instance;
            sceneManager.PushStack(_uiLayer);

            // The controller is looked up and its events subscribed only on the first load, so
            // later loads do not attach the handlers twice.
            if (_baseController == null)
            {
                PveInstanceLevelsBoxRewardUIController[] controllers = _uiLayer.GetComponentsInChildren<PveInstanceLevelsBoxRewardUIController>(true);
                if (controllers.Length == 0)
                {
                    throw new System.Exception("PveInstanceLevelsBoxRewardUIController can not find");
                }
                // Only the first controller found under the layer is used.
                _baseController = controllers[0];
                _baseController.eventOnCloseButtonClick += OnCloseButtonClick;
                _baseController.eventOnConfirmButtonClick += OnConfirmButtonClick;
                _baseController.eventOnGetButtonClick += OnGetButtonClick;
            }

            UpdateDynamicDataToView();
            // Input is unblocked only after the view holds the current data.
            UnblockUIInput();
        }

        protected override void UpdateDynamicDataToViewImpl(string param = "")
        {
            _baseController.SetBaseInfo(_boxIndex, _boxState, PveInstanceLevelsBoxRewardUIController.BoxRewardUIType.DailyTaskBonusBox);
            _baseController.SetRewardCondInfo(_needTasksNum.ToString());
            _baseController.UpdateRewardItems(_rewardItemList, _spriteDict);
        }

        /// <summary>
        /// Both overrides return true, so every refresh rebuilds the reward list and reloads its
        /// sprites.
        /// </summary>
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
            // Clicks are ignored while boc is true.
            if (boc) return;

            PMCommonUtility.PlaySoundWithID("CancelButton");

            Stop();
        }

        private void OnConfirmButtonClick()
        {
            if (boc) return;

            PMCommonUtility.PlaySoundWithID("CommonButton");

            Stop();
        }

        private void OnGetButtonClick(PveInstanceLevelsBoxRewardUIController sender)
        {
            if (boc) return;

            PMCommonUtility.PlaySoundWithID("CommonButton");

            // Input stays blocked until the request task stops, which prevents a second claim
            // being sent meanwhile.
            BlockUIInput();

            DailyTaskBonusBoxRewardReqNetTask netTask = new DailyTaskBonusBoxRewardReqNetTask(_boxIndex);
            netTask.onStop += delegate (Task task)
            {
                // Unblocked on both outcomes; otherwise a failed request would leave the UI
                // frozen.
                UnblockUIInput();

                DailyTaskBonusBoxRewardReqNetTask returnTask = task as DailyTaskBonusBoxRewardReqNetTask;
                if (returnTask.isSuccess)
                {
                    // The popup stops before GetItemUITask starts, and the dropped items come from
                    // the ack kept in Msg.
                    Stop();

                    UITaskManager.Instance.StartUITask<GetItemUITask>(typeof(GetItemUITask).Name,
                        delegate (GetItemUITask getitemTask)
                        {
                            getitemTask.SetupForStart(returnTask.Msg.DropItem);
                        });
                }
                else
                {
                    // isRelogin picks between the relogin and the generic failure string from the
                    // string table.
                    if (returnTask.isRelogin)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, TipsBoxTask.BoxType.OK);
                    }
                    else
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, TipsBoxTask.BoxType.OK);
                    }
                }
            };

            netTask.Start();
        }

        private PveInstanceLevelsBoxRewardUIController _baseController
        {
            get
            {
                return _uiCtrl as PveInstanceLevelsBoxRewardUIController;
            }

            set
            {
                _uiCtrl = value;
            }
        }
    }

    /// <summary>
    /// Sends one claim request for a box index and ends when the matching ack event arrives from
    /// playerContext.
    /// </summary>
    internal class DailyTaskBonusBoxRewardReqNetTask : NetworkTransactionTask
    {
        private int _boxIndex;

        public DailyTaskBonusBoxRewardReqNetTask(int boxIndex) : base(typeof(DailyTaskBonusBoxRewardReqNetTask).Name)
        {
            _boxIndex = boxIndex;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            // Paired with the removal in UnregisterNetworkEvent so that the handler does not
            // outlive the task.
            GameClient.instance.playerContext.EventOnDailyTaskBonusBoxAck += OnDailyTaskBonusBoxAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnDailyTaskBonusBoxAck -= OnDailyTaskBonusBoxAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnDailyTaskBonusBoxReq(_boxIndex);
        }

        private void OnDailyTaskBonusBoxAck(Protocol.DailyTaskBonusBoxAck msg)
        {
            // Msg is set before Stop so that onStop handlers can read the dropped items.
            Msg = msg;
            // A Result of 0 counts as success, and any other value counts as failure.
            isSuccess = (msg.Result == 0);
            Stop();
        }

        public Protocol.DailyTaskBonusBoxAck Msg { get; private set; }
    }
}
