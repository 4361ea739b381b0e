/*
 * Shows the reward popup for one star box on a PVE instance levels screen and lets the player
 * claim it. SetupForStart stores the box and its controller; the reward lists are rebuilt from the
 * box config, their icons are collected for loading, and once loaded the layer is pushed, the
 * controller is hooked and the view filled. Claiming sends InstanceChestRewardReqNetTask, and on
 * success marks the box as got, closes the popup and shows the items. Guide steps may launch on
 * loading and on clicks, with pause actions queued in eventOnUserGuideEnd and run by
 * OnUserGuideEnd.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.CommonUtility;

namespace Quaterex.ProjectM.Tasks
{
    internal class PveInstanceLevelsBoxRewardUITask : UITaskBase
    {
        /// <summary>
        /// Each click handler returns without acting while this is true.
        /// </summary>
        bool IsInputBlock { get { return boc; } }
        private int _boxItemId;

        private int _pveInstanceId;

        private string _difficulty;

        private int _boxIndex;

        private int _needStarNum;

        /// <summary>
        /// Passed to the view through SetBaseInfo; a successful claim writes RewardAlreadyGot to
        /// the shared instance data and the box controller, not to this field.
        /// </summary>
        private byte _boxState;

        private PveInstanceLevelsBoxItemController _boxController;

        /// <summary>
        /// Built together with _rewardDropItemList, one entry per box content entry in the same
        /// order, so an icon index in this list is also a valid index into the drop list.
        /// </summary>
        private List<PveInstanceLevelsBoxRewardUIController.BoxRewardItem> _rewardItemList = new List<PveInstanceLevelsBoxRewardUIController.BoxRewardItem>();

        private List<ProDropItemInfo> _rewardDropItemList = new List<ProDropItemInfo>();

        /// <summary>
        /// Actions queued to run at the next OnUserGuideEnd; cleared after running and on stop or
        /// pause so none fires once the popup has gone.
        /// </summary>
        private event System.Action eventOnUserGuideEnd;

        private PveInstanceLevelsBoxRewardUIController _baseController
        {
            get { return _uiCtrl as PveInstanceLevelsBoxRewardUIController; }
            set { _uiCtrl = value; }
        }

        public PveInstanceLevelsBoxRewardUITask() : base(typeof(PveInstanceLevelsBoxRewardUITask).Name)
        {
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
        /// Must be called before the task starts: the cache and view steps read every stored value,
        /// and the claim callback writes back through boxController.
        /// </summary>
        public void SetupForStart(int boxItemId, int pveInstanceId, string difficulty, int boxIndex, int needStarNum, byte boxState, PveInstanceLevelsBoxItemController boxController)
        {
            _boxItemId = boxItemId;
            _pveInstanceId = pveInstanceId;
            _difficulty = difficulty;
            _boxIndex = boxIndex;
            _needStarNum = needStarNum;
            _boxState = boxState;
            _boxController = boxController;
        }

        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            SceneManager sceneMgr = SceneManager.instance;
            // The layer is found or created under the prefab's name, and OnLayerLoadFinished is
            // attached to its events.
            _uiLayer = sceneMgr.FindOrCreateLayer("PveInstanceLevelsBoxRewardPrefab", ScreenLayerType.UI, ResourcePathHelper.GetResPath(("PveInstanceLevelsBoxRewardPrefab")));
            _uiLayer.events += OnLayerLoadFinished;
        }

        protected override void UpdateDynamicDataCacheImpl()
        {
            // Both lists are cleared first because this runs on every start
            // (IsNeedUpdateDynamicDataCache returns true); without it rewards would pile up across
            // openings.
            _rewardItemList.Clear ();
            _rewardDropItemList.Clear ();

            ConfStaticBox stBox = LogicDataHelper.ConfigDataLoader.GetStaticBoxInfo(_boxItemId);
            foreach (var item in stBox.Content)
            {
                string itemIconPath = null;
                string quality = null;
                bool isFragment = false;
                // Resolves the icon path and fragment flag shown for the entry from its type and
                // id.
                PlayerContext.GetDetailFromItemIdAndType(item.Type, item.Id, out itemIconPath, out quality, ref isFragment);
                _rewardItemList.Add (new PveInstanceLevelsBoxRewardUIController.BoxRewardItem (itemIconPath, (int)item.Num, isFragment));

                // The parallel drop entry keeps the raw id, type and count, used later to open the
                // detail view for the clicked icon.
                ProDropItemInfo dropItem = new ProDropItemInfo ();
                dropItem.Id = item.Id;
                dropItem.Type = (int)item.Type;
                dropItem.Num = item.Num;
                _rewardDropItemList.Add (dropItem);
            }
        }

        protected override void CollectAllSpriteForLoadDynamicRes(Dictionary<string, SpriteInfo> spriteDict)
        {
            foreach (var item in _rewardItemList)
            {
                // Empty paths are skipped and a path already in the dictionary is not added again,
                // since Add throws on a duplicate key; two rewards sharing an icon give one
                // SpriteInfo.
                if (!string.IsNullOrEmpty(item.ItemIconPath) && !spriteDict.ContainsKey(item.ItemIconPath))
                {
                    spriteDict.Add(item.ItemIconPath, new SpriteInfo(item.ItemIconPath));
                }
            }
        }

        protected override void OnLoadResComplete()
        {
            Debug.Log("PveInstanceLevelsBoxRewardUITask::OnLoadResComplete");

            SceneManager sceneMgr = SceneManager.instance;

            // The layer is pushed before the view is filled, and input is unblocked only as the
            // last step.
            sceneMgr.PushStack(_uiLayer);


            // The controller is looked up and its four button events hooked only on the first
            // load, so reloading does not subscribe the handlers twice; finding no controller
            // throws.
            if (_baseController == null)
            {
                var ctrlArray = _uiLayer.GetComponentsInChildren<PveInstanceLevelsBoxRewardUIController>(true);
                if (ctrlArray.Length == 0)
                {
                    throw new Exception("PveInstanceLevelsBoxRewardUIController can not find");
                }
                _baseController = ctrlArray[0] as PveInstanceLevelsBoxRewardUIController;
                _baseController.eventOnCloseButtonClick += OnCloseButtonClick;
                _baseController.eventOnConfirmButtonClick += OnConfirmButtonClick;
                _baseController.eventOnGetButtonClick += OnGetButtonClick;
                _baseController.eventOnIconSpriteClick += OnIconSpriteClick;
            }

            UpdateDynamicDataToView(String.Empty);

            UnblockUIInput();
        }

        protected override void UpdateDynamicDataToViewImpl(string param = "")
        {
            ClientPveInstanceInfo cInstance = GameClient.instance.playerContext.GetInstanceInfoById(_pveInstanceId);
            ClientPveInstanceDifficultInfo cDifficultInfo = cInstance.GetDifficultInfo(_difficulty);

            // The box index, its state, the required star count and the reward icons with their
            // loaded sprites are pushed to the view.
            _baseController.SetBaseInfo(_boxIndex, _boxState, PveInstanceLevelsBoxRewardUIController.BoxRewardUIType.InstanceLevelBox);
            _baseController.SetRewardCondInfo(_needStarNum.ToString());
            _baseController.UpdateRewardItems(_rewardItemList, _spriteDict);

            ConfUserGuideData stUserGuide = UserGuideUITask.QueryUserGuide(UserGuideUITask.GetLocationByUITaskName(typeof(PveInstanceLevelsBoxRewardUITask).Name));
            // A guide step set to activate on UI loading is launched with callbacks that block and
            // unblock this popup's input, and a pause of UserGuideUITask is queued for the next
            // guide end.
            if(stUserGuide != null && stUserGuide.IsActivateByUILoading)
            {
                UserGuideUITask.LaunchUserGuide(stUserGuide,
                    null,
                    () =>
                    {
                        BlockUIInput();
                    },
                    () =>
                    {
                        UnblockUIInput();
                    });

                eventOnUserGuideEnd += () => { UITaskManager.Instance.PauseUITask("UserGuideUITask"); };
            }
        }

        /// <summary>
        /// Returning true makes resources and the data cache rebuild on every start, so a popup
        /// reused for a different box shows that box's rewards.
        /// </summary>
        protected override bool IsNeedReloadDynamicRes()
        {
            return true;
        }

        protected override bool IsNeedUpdateDynamicDataCache()
        {
            return true;
        }

        #region button event handler

        private void OnCloseButtonClick()
        {
            if (IsInputBlock)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CancelButton");
            // Queued guide actions run before Stop, since OnStop would otherwise discard them.
            OnUserGuideEnd();
            Stop();
        }

        private void OnConfirmButtonClick()
        {
            if (IsInputBlock)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();

            // The next guide step belongs to the levels screen: if it is set to activate on click,
            // it is launched with that screen's input block callbacks and that screen's own
            // guide-end queue gets the pause.
            PveInstanceLevelsTask targetTask = UITaskManager.Instance.GetUITask(typeof(PveInstanceLevelsTask).Name) as PveInstanceLevelsTask;
            ConfUserGuideData stUserGuide = UserGuideUITask.QueryUserGuide(UserGuideUITask.GetLocationByUITaskName(typeof(PveInstanceLevelsTask).Name));
            if (stUserGuide != null && stUserGuide.IsActivateByUIClicked)
            {
                UserGuideUITask.LaunchUserGuide(stUserGuide,
                    null,
                    () =>
                    {
                        targetTask.BlockUIInput();
                    },
                    () =>
                    {
                        targetTask.UnblockUIInput();
                    });

                targetTask.eventOnUserGuideEnd += () => { UITaskManager.Instance.PauseUITask("UserGuideUITask"); };
            }

            Stop();
        }

        private void OnIconSpriteClick(int index)
        {
            if (IsInputBlock)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();

            // index comes from the controller and is used directly on the drop list, which matches
            // the icon list built in UpdateDynamicDataCacheImpl; e.g. clicking the third icon of a
            // three-item box opens details for content entry 2.
            ProDropItemInfo item = _rewardDropItemList[index];
            ItemType itemType = (ItemType)item.Type;
            int id = item.Id;

            // A piece and its fragment open the same detail view; any other item type does nothing
            // beyond the sound and guide step.
            switch (itemType)
            {
                case ItemType.ItemType_Card:
                case ItemType.ItemType_CardFragment:
                {
                    ConfCardInfo cardInfo = LogicDataHelper.ConfigDataLoader.GetCardInfo(id);
                    UITaskManager.Instance.StartUITask<CardInfoUITask>(typeof(CardInfoUITask).Name,
                        task =>
                        {
                            // The fourth argument stops the UI task by name and pauses
                            // PveInstanceLevelsTask; the third is a no-op.
                            task.SetupOnStart(cardInfo, string.Empty, () => { }, ()=>{
                                UITaskManager.Instance.StopUITask(name);
                                UITaskManager.Instance.PauseUITask(typeof(PveInstanceLevelsTask).Name);
                            }, (string)null);
                        });
                    break;
                }
                case ItemType.ItemType_Equip:
                case ItemType.ItemType_EquipFragment:
                {
                    ConfEquip equipInfo = LogicDataHelper.ConfigDataLoader.GetEquipInfo(id);
                    UITaskManager.Instance.StartUITask<EquipKongfuDetailUITask>(typeof(EquipKongfuDetailUITask).Name,
                        task =>
                        {
                            task.SetupForStart(equipInfo, string.Empty, (UITaskBase)null);
                        });
                    break;
                }
                case ItemType.ItemType_Kongfu:
                case ItemType.ItemType_KongfuFragment:
                {
                    ConfKongfu kongfuInfo = LogicDataHelper.ConfigDataLoader.GetKongfuInfo(id);
                    UITaskManager.Instance.StartUITask<EquipKongfuDetailUITask>(typeof(EquipKongfuDetailUITask).Name,
                        task =>
                        {
                            task.SetupForStart(kongfuInfo, string.Empty, (UITaskBase)null);
                        });
                    break;
                }
                case ItemType.ItemType_Item:
                {
                    ConfItem itemInfo = LogicDataHelper.ConfigDataLoader.GetItemInfo(id);
                    UITaskManager.ShowConfItem(itemInfo, 0, name, null, null);
                    break;
                }
                default:
                    break;
            }
        }

        private void OnGetButtonClick(PveInstanceLevelsBoxRewardUIController sender)
        {
            if (IsInputBlock)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();
            // Input is blocked for the whole request and unblocked first thing in onStop, whether
            // the request succeeded or not.
            BlockUIInput();

            int difficult = 0;
            // Maps the difficulty name to the enum value sent to the server; an unrecognised name
            // leaves difficult at 0. E.g. "InstanceDifficultType_Hard" sends
            // (int)InstanceDifficultType.InstanceDifficultType_Hard.
            switch (_difficulty)
            {
                case "InstanceDifficultType_Easy":
                    difficult = (int)InstanceDifficultType.InstanceDifficultType_Easy;
                    break;
                case "InstanceDifficultType_Hard":
                    difficult = (int)InstanceDifficultType.InstanceDifficultType_Hard;
                    break;
                case "InstanceDifficultType_Hell":
                    difficult = (int)InstanceDifficultType.InstanceDifficultType_Hell;
                    break;
                default:
                    break;
            }
            InstanceChestRewardReqNetTask task = new InstanceChestRewardReqNetTask(_pveInstanceId, difficult, _boxIndex);
            task.onStop += (Task t) =>
                {
                    UnblockUIInput();
                    InstanceChestRewardReqNetTask returnTask = t as InstanceChestRewardReqNetTask;
                    // isSuccess is true only when the ack's Result was zero.
                    if (returnTask.isSuccess)
                    {
                        // On success the popup closes, the cached box state for this difficulty
                        // and the box item on the levels screen are both set to RewardAlreadyGot,
                        // and the received ItemList is shown.
                        Stop();

                        //Update BoxState
                        ClientPveInstanceInfo cInstance = GameClient.instance.playerContext.GetInstanceInfoById(_pveInstanceId);
                        ClientPveInstanceDifficultInfo cDifficult = cInstance.GetDifficultInfo(_difficulty);
                        // _boxIndex is used directly as the index into boxState, so it must be in
                        // that array's range.
                        cDifficult.boxState[_boxIndex] = (byte)PlayerBoxState.RewardAlreadyGot;
                        _boxController.SetBoxState((int)PlayerBoxState.RewardAlreadyGot);

                        UITaskManager.Instance.StartUITask<GetItemUITask>(typeof(GetItemUITask).Name,
                            getItemTask =>
                            {
                                // When the item popup finishes, the levels screen's
                                // click-activated guide step, if any, is launched the same way as
                                // in OnConfirmButtonClick.
                                getItemTask.SetupForStart(returnTask.Msg.ItemList, () =>
                                {
                                    PveInstanceLevelsTask targetTask = UITaskManager.Instance.GetUITask(typeof(PveInstanceLevelsTask).Name) as PveInstanceLevelsTask;
                                    ConfUserGuideData stUserGuide = UserGuideUITask.QueryUserGuide(UserGuideUITask.GetLocationByUITaskName(typeof(PveInstanceLevelsTask).Name));
                                    if (stUserGuide != null && stUserGuide.IsActivateByUIClicked)
                                    {
                                        UserGuideUITask.LaunchUserGuide(stUserGuide,
                                            null,
                                            () =>
                                            {
                                                targetTask.BlockUIInput();
                                            },
                                            () =>
                                            {
                                                targetTask.UnblockUIInput();
                                            });

                                        targetTask.eventOnUserGuideEnd += () => { UITaskManager.Instance.PauseUITask("UserGuideUITask"); };
                                    }
                                });
                            });

                    }
                    else
                    {
                        // Failure shows the relogin text when the task flags a relogin, otherwise
                        // the generic network failure text; the popup stays open with input
                        // unblocked.
                        if (returnTask.isRelogin)
                        {
                            TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, TipsBoxTask.TipsType.ErrorTipsBox);
                        }
                        else
                        {
                            TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, TipsBoxTask.TipsType.ErrorTipsBox);
                        }
                    }
                };
            task.Start();
        }

        #endregion

        protected override void OnUserGuideEnd()
        {
            // Queued actions run once and are then dropped, so a second call does not pause the
            // guide again.
            if (eventOnUserGuideEnd != null)
            {
                eventOnUserGuideEnd.Invoke();
                eventOnUserGuideEnd = null;
            }

            // After the queue has run, a click-activated guide step for this popup may launch and
            // queue a new pause for the next call.
            ConfUserGuideData stUserGuide = UserGuideUITask.QueryUserGuide(UserGuideUITask.GetLocationByUITaskName(typeof(PveInstanceLevelsBoxRewardUITask).Name));
            if (stUserGuide != null && stUserGuide.IsActivateByUIClicked)
            {
                UserGuideUITask.LaunchUserGuide(stUserGuide,
                    null,
                    () =>
                    {
                        BlockUIInput();
                    },
                    () =>
                    {
                        UnblockUIInput();
                    });

                eventOnUserGuideEnd += () => { UITaskManager.Instance.PauseUITask("UserGuideUITask"); };
            }
        }
    }
}
