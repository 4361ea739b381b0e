/*
 * Shows the rewards configured for one adventure bonus box and lets the player inspect an item or
 * claim the box. SetupForStart must store the box controller first, because both the cache build
 * and the view update read its BoxIndex. The cache step turns each config content entry into two
 * parallel lists, a view item and a drop item, and the icon paths of the view items become sprites
 * to load. Once resources load, the layer is pushed, the controller is found and bound once, the
 * view is filled and input is unblocked. Claiming sends a network request with input blocked, and
 * guide launches queue pause handlers in a private event that OnUserGuideEnd fires once.
 */
using System;
using System.Collections.Generic;

using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.CommonUtility;

namespace Quaterex.ProjectM.Tasks
{
    internal class AdventureBonusBoxRewardUITask : UITaskBase
    {
        /// <summary>
        /// Every click handler returns early while this is true.
        /// </summary>
        bool _isUIInputBlocked { get { return boc; } }
        private AdventureUISpecialWayPointController _boxController;
        /// <summary>
        /// Both lists are filled in the same order from the same config entries, so an index the
        /// view reports for one item also selects its drop entry in the other list.
        /// </summary>
        private List<PveInstanceLevelsBoxRewardUIController.BoxRewardItem> _rewardItemList = new List<PveInstanceLevelsBoxRewardUIController.BoxRewardItem>();
        private List<ProDropItemInfo> _rewardDropItemList = new List<ProDropItemInfo>();

        public AdventureBonusBoxRewardUITask() : base(typeof(AdventureBonusBoxRewardUITask).Name)
        {
        }

        /// <summary>
        /// Handlers queued when a user guide is launched; OnStop and OnPause drop them without
        /// running them.
        /// </summary>
        private event Action eventOnUserGuideEnd;

        /// <summary>
        /// Casts the base controller field, so it reads null until OnLoadResComplete assigns one.
        /// </summary>
        private PveInstanceLevelsBoxRewardUIController _baseController
        {
            get { return _uiCtrl as PveInstanceLevelsBoxRewardUIController; }
            set { _uiCtrl = value; }
        }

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

        /// <summary>
        /// Must run before the task starts: with no controller set, UpdateDynamicDataCacheImpl
        /// throws on reading BoxIndex.
        /// </summary>
        public void SetupForStart(AdventureUISpecialWayPointController boxController)
        {
            _boxController = boxController;
        }

        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            SceneManager sceneManager = SceneManager.instance;
            _uiLayer = sceneManager.FindOrCreateLayer("PveInstanceLevelsBoxRewardPrefab", ScreenLayerType.UI,
                new string[] { ResourcePathHelper.GetResPath("PveInstanceLevelsBoxRewardPrefab") });
            _uiLayer.events += OnLayerLoadFinished;
        }

        protected override void UpdateDynamicDataCacheImpl()
        {
            // Cleared first, so a rebuild replaces the entries instead of appending to them;
            // IsNeedUpdateDynamicDataCache allows a rebuild every time.
            _rewardItemList.Clear();
            _rewardDropItemList.Clear();
            ConfAdventrueLevelInfo levelInfo = LogicDataHelper.ConfigDataLoader.GetAdventrueLevelInfo(_boxController.BoxIndex);
            foreach (AdventrueLevelInfoContent content in levelInfo.Content)
            {
                string iconPath = null;
                string itemName = null;
                bool isFragment = false;
                // isFragment starts false and is passed by ref, so it stays false unless the
                // helper sets it; a null or empty iconPath is skipped later by the sprite step.
                PlayerContext.GetDetailFromItemIdAndType(content.Type, content.Id, out iconPath, out itemName, ref isFragment);
                // The view item gets Num cast to int, while the drop item below keeps the config
                // value uncast.
                _rewardItemList.Add(new PveInstanceLevelsBoxRewardUIController.BoxRewardItem(iconPath, (int)content.Num, isFragment));

                ProDropItemInfo dropItem = new ProDropItemInfo();
                dropItem.Id = content.Id;
                dropItem.Type = (int)content.Type;
                dropItem.Num = content.Num;
                _rewardDropItemList.Add(dropItem);
            }
        }

        protected override void CollectAllSpriteForLoadDynamicRes(Dictionary<string, SpriteInfo> spriteDict)
        {
            foreach (PveInstanceLevelsBoxRewardUIController.BoxRewardItem item in _rewardItemList)
            {
                // Empty paths are skipped. The key check matters because Dictionary.Add throws on
                // a duplicate: two rewards sharing one icon path add a single SpriteInfo.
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
            // Lookup and event binding run only while no controller is stored, so a later load for
            // the same task does not subscribe the handlers twice.
            if (_baseController == null)
            {
                // Passing true also searches inactive children; only the first controller found is
                // used.
                PveInstanceLevelsBoxRewardUIController[] controllers = _uiLayer.GetComponentsInChildren<PveInstanceLevelsBoxRewardUIController>(true);
                if (controllers.Length == 0)
                {
                    throw new Exception("PveInstanceLevelsBoxRewardUIController can not find");
                }
                _baseController = controllers[0];
                _baseController.eventOnCloseButtonClick += OnCloseButtonClick;
                _baseController.eventOnConfirmButtonClick += OnConfirmButtonClick;
                _baseController.eventOnGetButtonClick += OnGetButtonClick;
                _baseController.eventOnIconSpriteClick += OnIconSpriteClick;
            }
            // Input is unblocked only after the view holds the current data.
            UpdateDynamicDataToView(string.Empty);
            UnblockUIInput();
        }

        protected override void UpdateDynamicDataToViewImpl(string param = "")
        {
            ConfAdventrueLevelInfo levelInfo = LogicDataHelper.ConfigDataLoader.GetAdventrueLevelInfo(_boxController.BoxIndex);
            // BoxState is narrowed to a byte for the controller.
            _baseController.SetBaseInfo(_boxController.BoxIndex, (byte)_boxController.BoxState, PveInstanceLevelsBoxRewardUIController.BoxRewardUIType.AdventureBonusBox);
            _baseController.SetRewardCondInfo(levelInfo.Name);
            _baseController.UpdateRewardItems(_rewardItemList, _spriteDict);

            // The guide for this task's location starts here only if it is flagged to start on UI
            // loading. Its two callbacks block and unblock input, and a handler that pauses
            // UserGuideUITask is queued for OnUserGuideEnd.
            ConfUserGuideData guideData = UserGuideUITask.QueryUserGuide(UserGuideUITask.GetLocationByUITaskName(typeof(AdventureBonusBoxRewardUITask).Name));
            if (guideData != null && guideData.IsActivateByUILoading)
            {
                UserGuideUITask.LaunchUserGuide(guideData, null, () => BlockUIInput(), () => UnblockUIInput());
                eventOnUserGuideEnd += () => UITaskManager.Instance.PauseUITask("UserGuideUITask");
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

        private void OnCloseButtonClick()
        {
            if (_isUIInputBlocked)
            {
                return;
            }
            PMCommonUtility.PlaySoundWithID("CancelButton");
            // Ending the guide step first runs any queued pause handler before the task stops.
            OnUserGuideEnd();
            Stop();
        }

        private void OnConfirmButtonClick()
        {
            if (_isUIInputBlocked)
            {
                return;
            }
            PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();
            Stop();
        }

        private void OnIconSpriteClick(int index)
        {
            if (_isUIInputBlocked)
            {
                return;
            }
            PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();

            // The index comes from the view and picks the drop entry at the same position as its
            // view item; an index outside the list throws ArgumentOutOfRangeException.
            ProDropItemInfo dropItem = _rewardDropItemList[index];
            ItemType itemType = (ItemType)dropItem.Type;
            int itemId = dropItem.Id;
            switch (itemType)
            {
                // A whole item and its fragment share this branch, so both open the detail view
                // looked up by the same itemId.
                case ItemType.ItemType_Card:
                case ItemType.ItemType_CardFragment:
                    ConfCardInfo cardInfo = LogicDataHelper.ConfigDataLoader.GetCardInfo(itemId);
                    UITaskManager.Instance.StartUITask<CardInfoUITask>(typeof(CardInfoUITask).Name, (CardInfoUITask task) =>
                    {
                        task.SetupOnStart(cardInfo, string.Empty, () => { }, () =>
                        {
                            UITaskManager.Instance.StopUITask(name);
                            UITaskManager.Instance.PauseUITask(typeof(AdventureUITask).Name);
                        }, null);
                    });
                    break;
                case ItemType.ItemType_Equip:
                case ItemType.ItemType_EquipFragment:
                    ConfEquip equipInfo = LogicDataHelper.ConfigDataLoader.GetEquipInfo(itemId);
                    UITaskManager.Instance.StartUITask<EquipKongfuDetailUITask>(typeof(EquipKongfuDetailUITask).Name, (EquipKongfuDetailUITask task) =>
                    {
                        task.SetupForStart(equipInfo, string.Empty, (UITaskBase)null);
                    });
                    break;
                case ItemType.ItemType_Kongfu:
                case ItemType.ItemType_KongfuFragment:
                    ConfKongfu kongfuInfo = LogicDataHelper.ConfigDataLoader.GetKongfuInfo(itemId);
                    UITaskManager.Instance.StartUITask<EquipKongfuDetailUITask>(typeof(EquipKongfuDetailUITask).Name, (EquipKongfuDetailUITask task) =>
                    {
                        task.SetupForStart(kongfuInfo, string.Empty, (UITaskBase)null);
                    });
                    break;
                case ItemType.ItemType_Item:
                    ConfItem itemInfo = LogicDataHelper.ConfigDataLoader.GetItemInfo(itemId);
                    UITaskManager.Instance.StartUITask<ItemInfoUITask>(typeof(ItemInfoUITask).Name, (ItemInfoUITask task) =>
                    {
                        task.SetupForStart(itemInfo, (string)null);
                    });
                    break;
                // Other item types open nothing, though the sound and guide step above have
                // already run.
                default:
                    break;
            }
        }

        private void OnGetButtonClick(PveInstanceLevelsBoxRewardUIController sender)
        {
            if (_isUIInputBlocked)
            {
                return;
            }
            PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();
            // Input stays blocked until the request finishes, so further taps are ignored and a
            // second claim request cannot be sent meanwhile.
            BlockUIInput();

            AdventureBonusBoxReqNetTask reqTask = new AdventureBonusBoxReqNetTask(_boxController.BoxIndex);
            // The stop handler unblocks input first, so input is released on every outcome.
            reqTask.onStop += (Task task) =>
            {
                UnblockUIInput();
                AdventureBonusBoxReqNetTask netTask = task as AdventureBonusBoxReqNetTask;
                if (netTask.isSuccess)
                {
                    // On success the window closes and the box controller is set to state 2.
                    // GetItemUITask is then shown with the same drop list this window displayed.
                    Stop();
                    _boxController.SetBoxState(2);
                    UITaskManager.Instance.StartUITask<GetItemUITask>(typeof(GetItemUITask).Name, (GetItemUITask getItemTask) =>
                    {
                        getItemTask.SetupForStart(_rewardDropItemList, (Action)null);
                    });
                }
                else if (netTask.isRelogin)
                {
                    // A relogin failure and any other failure show different string-table
                    // messages; the box state is left unchanged in both cases.
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", string.Empty).Value, 2);
                }
                else
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", string.Empty).Value, 2);
                }
            };
            reqTask.Start();
        }

        /// <summary>
        /// Queued handlers run once and the event is cleared, so they cannot run twice. A guide
        /// flagged to start on click may then launch and queue a fresh handler, which waits for the
        /// next call.
        /// </summary>
        protected override void OnUserGuideEnd()
        {
            if (eventOnUserGuideEnd != null)
            {
                eventOnUserGuideEnd();
                eventOnUserGuideEnd = null;
            }

            ConfUserGuideData guideData = UserGuideUITask.QueryUserGuide(UserGuideUITask.GetLocationByUITaskName(typeof(AdventureBonusBoxRewardUITask).Name));
            if (guideData != null && guideData.IsActivateByUIClicked)
            {
                UserGuideUITask.LaunchUserGuide(guideData, null, () => BlockUIInput(), () => UnblockUIInput());
                eventOnUserGuideEnd += () => UITaskManager.Instance.PauseUITask("UserGuideUITask");
            }
        }
    }
}
