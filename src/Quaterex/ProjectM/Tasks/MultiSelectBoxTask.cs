/*
 * UI task for an item that lets the player pick one of several rewards. SetupForStart stores the
 * item, the use count and the callbacks. During resource loading the box contents are read from
 * config and each entry's image is queued; OnLoadResComplete then binds the controller and passes
 * the list to the view. Confirming an index sends an ItemUseNetTask: on success the item list
 * refreshes, this task pauses and GetItemUITask shows the gained items. Tapping an entry opens its
 * item details.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    internal class MultiSelectBoxTask : UITaskBase
    {
        private ConfItem _itemInfo = null;
        /// <summary>
        /// Filled in CollectAllSpriteForLoadDynamicRes rather than in the data-cache step, so it is
        /// ready before the view update reads it.
        /// </summary>
        private List<MultiSelectBoxContent> _infoList = null;
        private int _useCount = 0;

        public bool _isPreMode = false;
        public System.Action _cardReturnActicon = null;
        public System.Action _beforeGoCard = null;

        /// <summary>
        /// Casts the base _uiCtrl; returns null when that holds another controller type.
        /// </summary>
        protected MultiSelectBoxController _selectUICtrl
        {
            get
            {
                return _uiCtrl as MultiSelectBoxController;
            }
            set
            {
                _uiCtrl = value;
            }
        }

        public MultiSelectBoxTask() : base(MethodInfo.GetCurrentMethod().DeclaringType.Name)
        {
        }

        /// <summary>
        /// Only the config part of itemInfo is kept; the live item is looked up again by ID when
        /// the player confirms.
        /// </summary>
        public void SetupForStart(ClientItemInfo itemInfo, int useCount, bool isPreMode = false, System.Action beforeGoCard = null, System.Action cardReturnActicon = null)
        {
            _itemInfo = itemInfo.confItem;
            _useCount = useCount;
            _isPreMode = isPreMode;
            _cardReturnActicon = cardReturnActicon;
            _beforeGoCard = beforeGoCard;
        }

        protected override bool OnStart()
        {
            Debug.Log("MultiSelectBoxTask::OnStart");
            return base.OnStart();
        }

        protected override void OnStop()
        {
            Debug.Log("MultiSelectBoxTask::OnStop");
            base.OnStop();
        }

        protected override bool OnResume()
        {
            Debug.Log("MultiSelectBoxTask::OnResume");
            return base.OnResume();
        }

        protected override void OnPause()
        {
            Debug.Log("MultiSelectBoxTask::OnPause");                        
            base.OnPause();
        }

        /// <summary>
        /// The controller and its three handlers are bound only on the first load, so reloading
        /// does not subscribe them twice.
        /// </summary>
        protected override void OnLoadResComplete()
        {
            Debug.Log("MultiSelectBoxTask::OnLoadResComplete");
            SceneManager.instance.PushStack(_uiLayer);

            if (_selectUICtrl == null)
            {
                MultiSelectBoxController[] uiCtrl = _uiLayer.GetComponentsInChildren<MultiSelectBoxController>(true);
                if (uiCtrl.Length == 0)
                {
                    throw new Exception("MultiSelectBoxTask can not find");
                }
                _selectUICtrl = uiCtrl[0];
                _selectUICtrl.EventOnCloseButtonClick += OnButtonCloseClick;
                _selectUICtrl.EventOnConfirmButtonClick += OnButtonConfirmClick;
                _selectUICtrl.EventOnSpriteClick += OnSpriteClick;
            }

            UpdateDynamicDataToView();
            UnblockUIInput();
        }

        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            var sceneManager = SceneManager.instance;
            _uiLayer = sceneManager.FindOrCreateLayer("MultiSelectBoxUI", ScreenLayerType.UI, new string[]
            {
                ResourcePathHelper.GetResPath("MultiSelectBoxUI")
            });
            _uiLayer.events += OnLayerLoadFinished;
        }

        protected override void OnLayerLoadFinished(string layerName, string eventName, string param)
        {
            Debug.Log("MultiSelectBoxTask::OnLayerLoadFinished");
            base.OnLayerLoadFinished(layerName, eventName, param);
        }

        protected override bool IsNeedReloadDynamicRes()
        {
            return true;
        }

        protected override bool IsNeedUpdateDynamicDataCache()
        {
            return false;
        }

        /// <summary>
        /// Left empty because the list is built during sprite collection.
        /// </summary>
        protected override void UpdateDynamicDataCacheImpl()
        {
        }

        protected override void UpdateDynamicDataToViewImpl(string param = "")
        {
            // Relies on _infoList from CollectAllSpriteForLoadDynamicRes, so sprite collection
            // must have run first.
            _selectUICtrl.InitWithList(_infoList, _spriteDict, _isPreMode);
        }

        protected override void CollectAllSpriteForLoadDynamicRes(Dictionary<string, SpriteInfo> spriteDict)
        {
            // The item's UseParam selects which box configuration to read.
            var infoList = LogicDataHelper.ConfigDataLoader.GetMultiSelectBoxInfo(_itemInfo.UseParam);
            foreach (var info in infoList.Content)
            {
                string imageName = null;
                string name = null;
                bool useImage = false;

                // An entry whose lookup fails gets no sprite but still stays in the list passed to
                // the view.
                if (PlayerContext.GetDetailFromItemIdAndType(info.Type, info.Id, out imageName, out name, ref useImage))
                {
                    // The ContainsKey check lets entries that share an image load it once and
                    // keeps Add from throwing on a duplicate key.
                    if (!string.IsNullOrEmpty(imageName) && !spriteDict.ContainsKey(imageName))
                    {
                        var spriteInfo = new SpriteInfo(imageName);
                        spriteDict.Add(imageName, spriteInfo);
                    }
                }
            }
            _infoList = infoList.Content;
        }

        protected void OnButtonCloseClick()
        {
            // Clicks are ignored while boc is set or the task is not running.
            if (boc || state != TaskState.Running) { return; }
            PMCommonUtility.PlaySoundWithID("CancelButton");
            // Resets the scroll value to 0 before pausing.
            _selectUICtrl.SetScrollViewValue(0);
            Pause();
        }

        /// <summary>
        /// index is the chosen entry and is passed straight to ItemUseNetTask. UI input stays
        /// blocked until the network task stops.
        /// </summary>
        protected void OnButtonConfirmClick(int index)
        {
            if (boc || state != TaskState.Running) { return; }
            PMCommonUtility.PlaySoundWithID("PageButton");
            BlockUIInput();

            var item = GameClient.instance.playerContext.GetItemInfoById((int)_itemInfo.ID);
            BlockUIInput();
            ItemUseNetTask itemUseNetTask = new ItemUseNetTask(item, _useCount, index);

            itemUseNetTask.onStop += (task) => {
                UnblockUIInput();
                ItemUseNetTask returnTask = task as ItemUseNetTask;
                // Success refreshes the item list to show the used item, then swaps this box for
                // the reward display.
                if (returnTask.isSuccess)
                {
                    ItemListUITask itemListTask = UITaskManager.Instance.GetUITask(typeof(ItemListUITask).Name) as ItemListUITask;
                    itemListTask.UpdateListAfterUseItem();

                    Pause();
                    UITaskManager.Instance.StartUITask<GetItemUITask>(typeof(GetItemUITask).Name, (getitemTask) => {
                        getitemTask.SetupForStart(returnTask.Msg.ItemList, null);
                    });
                }
                else if (returnTask.isRelogin)
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value);
                }
                else
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value);
                }
            };
            itemUseNetTask.Start();
        }

        protected void OnSpriteClick(ItemType itemType, int itemId)
        {
            if (boc || state != TaskState.Running) { return; }
            PMCommonUtility.PlaySoundWithID("CommonButton");

            var itemInfo = new ProDropItemInfo();
            itemInfo.Type = (int)itemType;
            itemInfo.Id = itemId;

            // The first callback calls _cardReturnActicon and starts this task again by name. The
            // last callback calls _beforeGoCard and pauses this task.
            UITaskManager.ShowProDropItem(itemInfo,
                ()=> {
                    if (_cardReturnActicon != null)
                    {
                        _cardReturnActicon();
                    }
                    UITaskManager.Instance.StartUITask<MultiSelectBoxTask>(typeof(MultiSelectBoxTask).Name);
                },
                null,
                ()=> {
                    if (_beforeGoCard != null)
                    {
                        _beforeGoCard();
                    }
                    Pause();
                }
            );
        }
    }
}
