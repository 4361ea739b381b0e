/*
 * Shows the details of one item in a UI layer. A caller first picks a SetupForStart overload,
 * which stores a ConfItem (or builds one from a drop entry), a count and an optional source task
 * name. The base task then loads the layer, collects the item's icon sprite and calls
 * OnLoadResComplete, which pushes the layer, binds the controller on first load and fills the
 * view. The find button opens LookForDropUITask with the source task and this task, and its
 * callback starts the source task again by name.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Quaterex.ProjectM;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.Tasks;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// 查看物品详情任务
    /// </summary>
    class ItemInfoUITask : UITaskBase
    {
        /// <summary>
        /// Typed view of the base class's _uiCtrl; the getter yields null until OnLoadResComplete
        /// assigns a controller, or if _uiCtrl holds another type.
        /// </summary>
        private ItemInfoUIController _baseController
        {
            get
            {
                return _uiCtrl as ItemInfoUIController;
            }
            set
            {
                _uiCtrl = value;
            }
        }

        public ItemInfoUITask()
            : base(typeof(ItemInfoUITask).Name)
        {
        }
        private ConfItem _itemInfo = null;
        private ProDropItemInfo _dropItemInfo = null;
        private int _itemNum = 0;
        private string _srcTask = null;
        /// <summary>
        /// Leaves _itemNum and _dropItemInfo as they were; only the item and source task are
        /// replaced.
        /// </summary>
        public void SetupForStart(ConfItem itemInfo, string srcTaskName = null)
        {
            _itemInfo = itemInfo;
            _srcTask = srcTaskName;
        }
        public void SetupForStart(ConfItem itemInfo,int Num, string srcTaskName = null)
        {
            _itemInfo = itemInfo;
            _itemNum = Num;
            _srcTask = srcTaskName;
        }
        /// <summary>
        /// Builds a temporary ConfItem holding only the name, icon and description that
        /// PlayerContext resolves from the drop entry; _srcTask keeps its earlier value.
        /// </summary>
        public void SetupForStart(ProDropItemInfo dropItemInfo,int num = 0)
        {
            _dropItemInfo = dropItemInfo;
            string icon;
            string name;
            string desc;
            // canFind is passed by ref, so it must be initialised; its result is not used
            // afterwards.
            bool canFind = false;
            PlayerContext.GetDetailFromDropItemInfo(dropItemInfo, out icon, out name, out desc, ref canFind);
            ConfItem itemInfo = new ConfItem();
            itemInfo.Name = name;
            itemInfo.Icon = icon;
            itemInfo.DetailDesc = desc;
            _itemInfo = itemInfo;
            _itemNum = num;
        }
        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            SceneManager sceneMgr = SceneManager.instance;
            _uiLayer = sceneMgr.FindOrCreateLayer("ItemInfoUI", ScreenLayerType.UI, ResourcePathHelper.GetResPath("ItemInfoUI"));
			_uiLayer.events += OnLayerLoadFinished;
        }
        protected override void CollectAllSpriteForLoadDynamicRes(Dictionary<string, SpriteInfo> spriteDict)
        {
            // Items without an icon request no sprite, which later sends
            // UpdateDynamicDataToViewImpl to its fallback branch.
            if (!string.IsNullOrEmpty(_itemInfo.Icon))
            {
                spriteDict.Add(_itemInfo.Icon, new SpriteInfo(_itemInfo.Icon));
            }
        }
        protected override void OnLoadResComplete()
        {
            Debug.Log("CardInfoUITask::OnLoadResComplete");
            SceneManager sceneMgr = SceneManager.instance;
            sceneMgr.PushStack(_uiLayer);
            // The controller and its two button handlers are bound only once, so reloading the
            // layer does not subscribe the handlers twice.
            if (null == _baseController)
            {
                ItemInfoUIController[] itemInfoController = _uiLayer.GetComponentsInChildren<ItemInfoUIController>(true);
                if (0 == itemInfoController.Length)
                {
                    // A layer without an ItemInfoUIController cannot show anything, so loading
                    // stops here with an exception.
                    throw new Exception("ItemInfoUIController can not find");
                }
                _baseController = itemInfoController[0];
                _baseController.EventOnCloseButtonClick += _OnCloseButtonClick;
                _baseController.EventOnFindButtonClick += _OnFindButtonClick;
            }
            UpdateDynamicDataToView(string.Empty);

            // Input is unblocked only after the view has been filled.
            UnblockUIInput();
        }
        protected override void UpdateDynamicDataToViewImpl(string param = "")
        {
            SpriteInfo itemIcon;
            // Both checks are needed: the icon name must be set and its sprite must have been
            // loaded into _spriteDict.
            if (!string.IsNullOrEmpty(_itemInfo.Icon)
                && _spriteDict.TryGetValue(_itemInfo.Icon, out itemIcon))
            {
                // The last argument is true when a source task name was given, false otherwise.
                if (_srcTask == null)
                {
                    _baseController.InitWithItemConfig(_itemInfo,itemIcon, _itemNum,false);
                }
                else
                {
                    _baseController.InitWithItemConfig(_itemInfo, itemIcon, _itemNum,true);
                }
            }
            else
            {
                // Without a loaded sprite the view gets no icon, a count of 0 and true, whatever
                // _itemNum and _srcTask hold.
                _baseController.InitWithItemConfig(_itemInfo, null,0,true);
            }
        }
        /// <summary>
        /// Returning true makes the base class reload the icon and refresh cached data on each
        /// start.
        /// </summary>
        protected override bool IsNeedReloadDynamicRes()
        {
            return true;
        }
        protected override bool IsNeedUpdateDynamicDataCache()
        {
            return true;
        }
        private void _OnCloseButtonClick()
        {
			// Returns early while boc is set, before any sound plays or the task pauses.
			if (boc)
			{
				return;
			}
			
			PMCommonUtility.PlaySoundWithID("CancelButton");
            Pause();
        }
        private void _OnFindButtonClick()
        {
            Debug.Log("ItemInfoUITask::OnFindButtonClick");
            // Ignores clicks while boc is set or the task is not running.
            if (boc || state != TaskState.Running)
			{
				return;
			}
			
			PMCommonUtility.PlaySoundWithID("CommonButton");

            OnUserGuideEnd();

            // The source task comes first; the `as` cast yields null if no UI task is registered
            // under _srcTask.
            UITaskBase[] paramTask = new UITaskBase[2] { UITaskManager.Instance.GetUITask(_srcTask) as UITaskBase, this };
            
            ClientItemInfo temp;
            // Falls back to a lookup outside the player context when the item is not in it.
            temp = GameClient.instance.playerContext.GetItemInfoById(_itemInfo.ID);
            if (temp == null)
            {
                temp = GameClient.instance.playerContext.GetItemInfoByIdNotInContext(_itemInfo.ID);
            }

            UITaskManager.Instance.StartUITask<LookForDropUITask>(typeof(LookForDropUITask).Name, (task) =>
                {
                    task.SetupForStart(temp, paramTask, () => {
                        // A null or unlisted _srcTask matches no case, so the callback starts no
                        // task.
                        switch (_srcTask)
                        {
                            case "ItemListUITask":
                                {
                                    UITaskManager.Instance.StartUITask<ItemListUITask>(typeof(ItemListUITask).Name);
                                }
                                break;
                            case "CardInfoUITask":
                                {
                                    UITaskManager.Instance.StartUITask<CardInfoUITask>(typeof(CardInfoUITask).Name);
                                }
                                break;
                            case "ShopListUITask":
                                {
                                    UITaskManager.Instance.StartUITask<ShopListUITask>(typeof(ShopListUITask).Name);
                                }
                                break;
							case "PveInstanceLevelsBoxRewardUITask":
								{
							    UITaskManager.Instance.StartUITask<PveInstanceLevelsBoxRewardUITask>(typeof(PveInstanceLevelsBoxRewardUITask).Name);
								}
								break;
                        }
                    }, null, true);
                });
        }
    }
}
