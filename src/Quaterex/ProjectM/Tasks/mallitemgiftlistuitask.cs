/*
 * Runs the mall screen that lists either purchasable items or gifts, switched by a mode string of
 * "Item" or "Gift". It loads two layers together: the main list layer and a quantity picker layer.
 * Once both are loaded, it wires the controllers' click events and fills the list from the player
 * context. Buying goes through the picker, which keeps a running count bounded by purchase limits
 * or by gold, and then starts a MallItemBuyReqNetTask. Switching between items and gifts first
 * fetches the new list with MallItemListReqNetTask and changes the mode only when that request
 * succeeds.
 */
using System;
using System.Collections.Generic;
using Quaterex;
using Quaterex.ProjectM;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.Tasks;
using UnityEngine;

namespace Quaterex.ProjectM.Tasks
{
    class MallItemGiftListUITask : UITaskBaseWithLoading
    {
        /// <summary>
        /// Every click handler below returns early while this is true or while the task is not
        /// Running, so input is ignored during loading or pauses.
        /// </summary>
        bool blockingState { get { return boc; } }
        public MallItemGiftUIController _mallItemGiftUIController
        {
            get { return _uiCtrl as MallItemGiftUIController; }
            set { _uiCtrl = value; }
        }

        /// <summary>
        /// The list row whose buy button was pressed last; the picker handlers read its
        /// MallItemInfo, so it must be set before the picker is shown.
        /// </summary>
        private MallListItemUIController currentMallItemUIController = null;

        private QuaterexScreenLayer _selectMultiItemUILayer = null;
        private SelectMultiItemFactoryController _selectUIFactoryCtrl = null;
        public SelectMultiItemUIController _selectBuyUICtrl
        {
            get ;
            set;
        }
        /// <summary>
        /// Quantity chosen in the picker; it is reset to 1 on each buy click and kept at 1 or more
        /// by OnUpdateSelectBuyNumButtonClick.
        /// </summary>
        private int selectBuyNum = 1;
        /// <summary>
        /// Compared against "Item" and "Gift" throughout; any other value switches the controller
        /// but rebuilds no list.
        /// </summary>
        public string _mode = "Item";

        public MallItemGiftListUITask()
            : base(typeof(MallItemGiftListUITask).Name)
        {
        }

        /// <summary>
        /// Call this before Start so the first view opens in the wanted mode.
        /// </summary>
        public void SetupForStart(string mode)
        {
            this._mode = mode;
        }

        #region Override UITaskBaseWithLoading
        protected override bool OnStart()
        {
            Debug.Log("MallItemGiftUITask::OnStart");
            return base.OnStart();
        }

        protected override void OnStop()
        {
            Debug.Log("MallItemGiftUITask::OnStop");

            // The picker layer is destroyed here because this task created it in
            // StartLoadLayerRes; the main layer is left to the base class.
            SceneManager.instance.DestroyLayer(_selectMultiItemUILayer);

            base.OnStop();
        }

        protected override bool OnResume()
        {
            Debug.Log("MallItemGiftUITask::OnResume");
            return base.OnResume();
        }

        protected override void OnPause()
        {
            Debug.Log("ShopListUITask::OnPause");
            base.OnPause();
        }

        protected override void OnLoadResComplete()
        {
            // The main layer is pushed on every load completion, including reloads after a resume,
            // because IsNeedReloadDynamicRes returns true.
            SceneManager.instance.PushStack(this._uiLayer);

            // Controller lookup and event wiring happen only once, so a reload does not attach
            // duplicate handlers. A missing controller is a hard error rather than a silent empty
            // screen.
            if (_mallItemGiftUIController == null)
            {
                MallItemGiftUIController[] ctrls = this._uiLayer.GetComponentsInChildren<MallItemGiftUIController>(true);
                if (ctrls.Length <= 0)
                {
                    throw new Exception("MallItemGiftUIController can not find");
                }

                _mallItemGiftUIController = ctrls[0];
                this._mallItemGiftUIController.EventOnMainUIButtonClick += this.OnUIMainUIButtonClick;
                this._mallItemGiftUIController.EventOnRechargeButtonClick += this.OnRechargeButtonClick;
                this._mallItemGiftUIController.EventOnGachaButtonClick += this.OnGachaButtonClick;
                this._mallItemGiftUIController.EventOnGiftButtonClick += this.OnGiftButtonClick;
                this._mallItemGiftUIController.EventOnItemButtonClick += this.OnItemButtonClick;
                this._mallItemGiftUIController.anyItemListPrefabUIController.EventOnMallItemIconSpriteClick += this.OnMallItemIconSpriteClick;
                this._mallItemGiftUIController.anyItemListPrefabUIController.EventOnMallItemBuyButtonClick += this.OnMallItemBuyButtonClick;
            }  

            // When _selectBuyUICtrl is null, this looks up the picker factory inside the picker
            // layer. A picker controller is taken from that factory on each buy click.
            if (_selectBuyUICtrl == null)
            {
                SelectMultiItemFactoryController[] ctrls = this._selectMultiItemUILayer.GetComponentsInChildren<SelectMultiItemFactoryController>(true);
                if (ctrls.Length <= 0)
                {
                    throw new Exception("SelectMultiItemFactoryController can not find");
                }

                _selectUIFactoryCtrl = ctrls[0];
            }

            // Passing an empty string lets UpdateDynamicDataToViewImpl rebuild the list, since it
            // does not contain "NoUpdateList".
            UpdateDynamicDataToView(string.Empty);

            this.UnblockUIInput();
        }

        /// <summary>
        /// Both layers report to the same callback, and CheckLoadResComplete waits until both are
        /// loaded.
        /// </summary>
        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            SceneManager sceneMgr = SceneManager.instance;
            this._uiLayer = sceneMgr.FindOrCreateLayer(
                "MallItemGiftUI", 
                ScreenLayerType.UI,
                ResourcePathHelper.GetResPath("MallItemGiftUI"));
            this._uiLayer.events += OnLayerLoadFinished;

            this._selectMultiItemUILayer = sceneMgr.FindOrCreateLayer(
                "SelectItemNumPrefab", 
                ScreenLayerType.UI,
                ResourcePathHelper.GetResPath("SelectItemNumPrefab"));

            this._selectMultiItemUILayer.events += OnLayerLoadFinished;    
        }

        /// <summary>
        /// The picker layer is detached from the callback once it has loaded, unless the task has
        /// already stopped. Every event is then still forwarded to the base class.
        /// </summary>
        protected override void OnLayerLoadFinished(string layerName, string eventName, string param)
        {
            if (layerName == this._selectMultiItemUILayer.name && eventName == ScreenLayerEvent.LoadOk)
            {
                if (this.state != TaskState.Stopped)
                {
                    this._selectMultiItemUILayer.events -= OnLayerLoadFinished;
                }
            }
 
            base.OnLayerLoadFinished(layerName, eventName, param);
        }

        protected override bool IsNeedReloadDynamicRes()
        {
            return true;
        }

        protected override bool CheckLoadResComplete()
        {
            // All three must be true; the dynamic sprites come from
            // CollectAllSpriteForLoadDynamicRes.
            return this._uiLayer.isLoaded && this._selectMultiItemUILayer.isLoaded && this._isDynamicResLoaded;
        }

        #endregion

        #region Override UITaskBase
        protected override bool IsNeedUpdateDynamicDataCache()
        {
            return true;
        }

        /// <summary>
        /// Icons from both the item and the gift list are gathered, so switching mode needs no new
        /// sprite load.
        /// </summary>
        protected override void CollectAllSpriteForLoadDynamicRes(Dictionary<string, SpriteInfo> spriteDict)
        {
            List<ClientMallItemInfo> tmpMallItemList = GameClient.instance.playerContext.MallItemList;
            foreach (var itemInfo in tmpMallItemList)
            {
                // Lists often share icons, and Dictionary.Add throws on a duplicate key, so each
                // IconRes is added only once.
                if (!spriteDict.ContainsKey(itemInfo.IconRes))
                {
                    SpriteInfo spriteInfo = new SpriteInfo(itemInfo.IconRes);
                    spriteDict.Add(itemInfo.IconRes, spriteInfo);
                }
            }

            List<ClientMallItemInfo> tmpMallGiftList = GameClient.instance.playerContext.MallGiftList;
            foreach (var itemInfo in tmpMallGiftList)
            {
                if (!spriteDict.ContainsKey(itemInfo.IconRes))
                {
                    SpriteInfo spriteInfo = new SpriteInfo(itemInfo.IconRes);
                    spriteDict.Add(itemInfo.IconRes, spriteInfo);
                }
            }
        }

        protected override void UpdateDynamicDataToViewImpl(string param = "")
        {
            // The controller's mode is switched only when it differs, which avoids redoing the
            // switch on each refresh.
            if (_mallItemGiftUIController.Mode != this._mode)
            {
                _mallItemGiftUIController.SwitchMode(this._mode);
            }

			// Callers pass a param containing "NoUpdateList" to refresh only the gold label; any
			// other param, including a mode name, rebuilds the list.
			if (!param.Contains("NoUpdateList"))
			{
            switch (this._mode)
            {
                case "Item" :
                    // The list is sorted in place in the player context, so its order there
                    // changes too.
                    GameClient.instance.playerContext.MallItemList.Sort(SortComparisons.MallItemComparisons);
                    // The predicate is true when the item has no total limit or its limit is used
                    // up. For example, with TotalBuyCountMax 5 and TotalBuyCount 5 it returns
                    // true, and with 3 bought it returns false.
                    _mallItemGiftUIController.anyItemListPrefabUIController.InitWithList(GameClient.instance.playerContext.MallItemList,
                        this._spriteDict, string.Empty, false, itemInfo => itemInfo.TotalBuyCountMax == 0 || itemInfo.TotalBuyCount >= itemInfo.TotalBuyCountMax);
                    break;
                case "Gift" :
                    GameClient.instance.playerContext.MallGiftList.Sort(SortComparisons.MallItemComparisons);
                    // This predicate is the reverse case for gifts: it is true when there is no
                    // total limit or purchases remain. With max 5 and 3 bought it returns true,
                    // and with 5 bought it returns false.
                    _mallItemGiftUIController.anyItemListPrefabUIController.InitWithList(GameClient.instance.playerContext.MallGiftList,
                        this._spriteDict, string.Empty, false, itemInfo => itemInfo.TotalBuyCountMax == 0 || itemInfo.TotalBuyCount < itemInfo.TotalBuyCountMax);
                    break;
                    
            }
			}
            // Gold is refreshed on every call, even when the list is skipped.
            _mallItemGiftUIController.SetGoldMoney(GameClient.instance.playerContext.goldMoney);
        }
        #endregion
        #region UpdateView
        private void UpdateSelectBuyNumWnd()
        {
            // A total limit takes precedence over the daily one for the label, matching the order
            // of checks in OnUpdateSelectBuyNumButtonClick.
            if (this.currentMallItemUIController.MallItemInfo.TotalBuyCountMax != 0)
            {
                _selectBuyUICtrl.SetReleaseTimesValueLabel(this.currentMallItemUIController.MallItemInfo.TotalBuyCount, this.currentMallItemUIController.MallItemInfo.TotalBuyCountMax);
            }
            else
            {
                _selectBuyUICtrl.SetReleaseTimesValueLabel(this.currentMallItemUIController.MallItemInfo.TodayBuyCount, this.currentMallItemUIController.MallItemInfo.TodayBuyCountMax);
            }

            _selectBuyUICtrl.SetNumberValueLabel(selectBuyNum);
            // Cost is quantity times the current unit price; for example, 3 at 50 gold shows 150.
            _selectBuyUICtrl.SetTotalCostGoldValueLabel(selectBuyNum*this.currentMallItemUIController.MallItemInfo.CurrentGoldPrice);
        }
        private void ResetSelectItemUIInfo(SelectMultiItemFactoryController.OperationType type)
        {
            // New handlers are attached each time a buy button is pressed; the factory clears the
            // controller's earlier ones first, so each fires once.
            this._selectBuyUICtrl = this._selectUIFactoryCtrl.GetSelectUIControllerByType(type);
            this._selectBuyUICtrl.EventOnConfirmButtonClick += this.OnBuyNumConfirmButtonClick;
            this._selectBuyUICtrl.EventOnCancelButtonClick += this.OnBuyNumCancelButtonClick;
            this._selectBuyUICtrl.EventOnUpdateBuyNumButtonClick += this.OnUpdateSelectBuyNumButtonClick;
        }
        #endregion

        #region OnClick

        private void OnRechargeButtonClick()
        {
            Debug.Log("MallItemGiftListUITask::OnRechargeButtonClick");

            // Both the blocking flag and the Running state are checked, so clicks during a pause
            // or while a request is in flight do nothing.
            if (this.blockingState || this.state != TaskState.Running)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");
            // The guide is ended and this task is paused before the recharge task starts, so this
            // screen stops handling input while recharge is shown.
            OnUserGuideEnd();
            Pause();
            UITaskManager.Instance.StartUITask<RechargeUITask>(typeof(RechargeUITask).Name,
                uiTask => {
                                uiTask.SetupForStart("Recharge", null);
                         });
        }

        private void OnGachaButtonClick()
        {
            Debug.Log("MallItemGiftListUITask :: OnGachaButtonClick");

            if (this.blockingState || this.state != TaskState.Running)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");

            // Pausing before starting the mall task keeps this task's handlers inactive until it
            // resumes.
            Pause();
            UITaskManager.Instance.StartUITask<MallUITask>(typeof(MallUITask).Name,
                uiTask => uiTask.SetupForStart("GambleCharacter"));
        }

        private void OnGiftButtonClick()
        {
            this.OnMallItemListButtonClick(MallItemType.MallItemType_GIFT);
        }

        private void OnItemButtonClick()
        {
            this.OnMallItemListButtonClick(MallItemType.MallItemType_ITEM);
        }

        /// <summary>
        /// Callers pass a list type; ITEM and GIFT are the only types that change _mode.
        /// </summary>
        internal void OnMallItemListButtonClick(MallItemType type)
        {
            Debug.Log("MallItemGiftListUITask::OnMallItemListButtonClick");

            if (this.blockingState || this.state != TaskState.Running)
            {
                return;
            }

            // Asking for the mode already shown returns early, so no sound plays and no request is
            // sent.
            if ((type == MallItemType.MallItemType_ITEM && this._mode == "Item")
               || (type == MallItemType.MallItemType_GIFT && this._mode == "Gift"))
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");
            // Input stays blocked until the list request stops, which prevents a second switch or
            // purchase from overlapping it.
            BlockUIInput();
            var mallListReqTask = new MallItemListReqNetTask(type);
            mallListReqTask.onStop += (task) =>
            {
                // Input is unblocked first, whether or not the request succeeded.
                UnblockUIInput();

                var nwTask = task as MallItemListReqNetTask;
                if (nwTask.isSuccess)
                {
                    // _mode changes only after a successful fetch, so a failed request leaves the
                    // old list and mode on screen.
                    if (type == MallItemType.MallItemType_ITEM)
                    {
                        this._mode = "Item";
                    }

                    if (type == MallItemType.MallItemType_GIFT)
                    {
                        this._mode = "Gift";
                    }

                    // The full data-and-view update is used here rather than the Impl method, so
                    // dynamic data for the new list can be reloaded.
                    this.UpdateDynamicDataAndView();
                }
                else
                {
                    // A relogin failure and other failures show different string table messages;
                    // both close after the same value of 2.
                    if (nwTask.isRelogin)
                    {                     
                        ConfStringTable confTableMsgText = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin");
                        TipsBoxTask.Show(confTableMsgText.Value, 2);
                    }
                    else
                    {
                        ConfStringTable confTableMsgText2 = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail");
                        TipsBoxTask.Show(confTableMsgText2.Value, 2);
                    }

                    return;
                }
            };

            // Start is called only after onStop is attached, so the callback is in place before
            // the request can finish.
            mallListReqTask.Start();
        }

        private void OnMallItemIconSpriteClick(MallListItemUIController ctrl)
        {
            Debug.Log("MallItemGiftListUITask :: OnMallItemIconSpriteClick");

            if((this.blockingState) || (this.state != TaskState.Running))
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");

            ConfItem confItemTemp;
            // Entries that are not plain items have no item config, so a ConfItem is built from
            // the mall entry's own icon, name and description.
            if (ctrl.MallItemInfo.ItemType != ItemType.ItemType_Item)
            {
                confItemTemp = new ConfItem();
                confItemTemp.Icon = ctrl.MallItemInfo.IconRes;
                confItemTemp.Name = ctrl.MallItemInfo.Name;
                confItemTemp.DetailDesc = ctrl.MallItemInfo.DetailDesc;
            }
            else
            {
                // Plain items use their config entry, which supplies UseFunId and UseParam for the
                // check below.
                confItemTemp = LogicDataHelper.ConfigDataLoader.GetItemInfo(ctrl.MallItemInfo.ItemID);
            }

            // Static boxes open a contents preview; everything else opens the item info view with
            // the entry's ItemCount.
            if (confItemTemp.UseFunId == ItemUseFunctionType.ItemUseFunctionType_StaticBox)
            {
                UITaskManager.Instance.StartUITask<GiftPreviewUITask>(typeof(GiftPreviewUITask).Name, task =>
                    {
                        List<ProDropItemInfo> itemList = new List<ProDropItemInfo>();
                        // UseParam is read as the static box id, and each content entry is
                        // converted to a ProDropItemInfo with its Type cast to int.
                        ConfStaticBox confStaticBox = LogicDataHelper.ConfigDataLoader.GetStaticBoxInfo(confItemTemp.UseParam);
                        List<StaticBoxContent> itemInfoList = confStaticBox.Content;

                        foreach(var tempItemInfo in itemInfoList)
                        {
                            itemList.Add(new ProDropItemInfo()
                                                       {
                                                           Type = (int)tempItemInfo.Type,
                                                           Id = tempItemInfo.Id,
                                                           Num = tempItemInfo.Num
                                                       });
                        }
                        task.SetupForStart(itemList);
                    });
            }
            else
            {
                UITaskManager.Instance.StartUITask<ItemInfoUITask>(typeof(ItemInfoUITask).Name,
                    task => task.SetupForStart(confItemTemp, ctrl.MallItemInfo.ItemCount, null));      
            }
        }

        private void OnMallItemBuyButtonClick(MallListItemUIController ctrl)
        {
            Debug.Log("MallItemGiftListUITask::OnMallItemBuyButtonClick");

            if (this.blockingState || this.state != TaskState.Running)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");

            // The clicked row is stored first, because ResetSelectItemUIInfo and the picker
            // handlers that follow read it.
            this.currentMallItemUIController = ctrl;

            // A picker controller of the BuyItem type is fetched and wired before the layer is
            // shown.
            ResetSelectItemUIInfo(SelectMultiItemFactoryController.OperationType.BuyItem);
            SceneManager.instance.PushStack(this._selectMultiItemUILayer);
            // The quantity resets to 1 on each new buy, and the window is refreshed only after
            // that so its labels show 1.
            selectBuyNum = 1;
            UpdateSelectBuyNumWnd();
        }

        private void OnBuyNumConfirmButtonClick()
        {
            Debug.Log("MallItemGiftListUITask::OnBuyNumConfirmButtonClick");

            if (this.blockingState || this.state != TaskState.Running)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");

            // The picker closes before the gold check, so it is gone whether the purchase starts
            // or the lack-of-money box opens.
            SceneManager.instance.RemoveFromStack(this._selectMultiItemUILayer);

            // buy
            if (GameClient.instance.playerContext.goldMoney >= this.currentMallItemUIController.MallItemInfo.CurrentGoldPrice*selectBuyNum)
            {
                // Gold is checked on the client as unit price times quantity; for example, 4 at 50
                // needs at least 200 gold.
                MallItemBuyReqNetTask task = new MallItemBuyReqNetTask();
                task.MallItemID = this.currentMallItemUIController.MallItemInfo.MallItemID;
                task.PurchaseCount = selectBuyNum;
                // The success tip needs both isSuccess and a Result of zero; failures show the
                // relogin or generic message.
                task.onStop += (Task) =>
                {
                    var nwTask = (Task as MallItemBuyReqNetTask);
                    if (nwTask.isSuccess)
                    {
                        if ((Task as MallItemBuyReqNetTask).Result == 0)
                        {
                            ConfStringTable confString = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("MallItemGiftBuySucceed");
                            TipsBoxTask.Show(confString.Value, 2);                              
                        }

                    }
                    else
                    {
                        if (nwTask.isRelogin)
                        {
                            ConfStringTable confTableMsgText = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin");
                            TipsBoxTask.Show(confTableMsgText.Value, 2);
                        }
                        else
                        {
                            ConfStringTable confTableMsgText2 = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail");
                            TipsBoxTask.Show(confTableMsgText2.Value, 2);
                        }
                    }

                    // The view refreshes after every outcome. The mode string is passed as param,
                    // and since it does not contain "NoUpdateList", the list is rebuilt with the
                    // new counts.
                    UpdateDynamicDataToViewImpl(this._mode);
                };
                task.Start();
            }
            else
            {
                // The message box gets two callbacks: one starts another MallItemGiftListUITask in
                // the current mode, and the other pauses this task.
                UITaskManager.Instance.StartUITask<LackMoneyMsgBoxUITask>(typeof(LackMoneyMsgBoxUITask).Name,
                    task => task.SetupForStart(() =>
                        {
                            UITaskManager.Instance.StartUITask<MallItemGiftListUITask>(typeof(MallItemGiftListUITask).Name,
                                uiTask => uiTask.SetupForStart(this._mode));
                        },
                        () =>
                        {
                            this.Pause();
                        }));
                        return;  
            }
        }
        private void OnBuyNumCancelButtonClick()
        {
            Debug.Log("MallItemGiftListUITask::OnBuyNumCancelButtonClick");
            if (this.blockingState || this.state != TaskState.Running)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CancelButton");
            // selectBuyNum is left as it is; the next buy click resets it.
            SceneManager.instance.RemoveFromStack(this._selectMultiItemUILayer);       
        }

        /// <summary>
        /// num is a signed step added to the current quantity; the result is limited by the
        /// remaining total purchases, then the remaining daily purchases, and otherwise by gold,
        /// and is never below 1.
        /// </summary>
        private void OnUpdateSelectBuyNumButtonClick(int num)
        {
            Debug.Log("MallItemGiftListUITask::OnUpdateBuyNumButtonClick");
            if (this.blockingState || this.state != TaskState.Running)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");
            if (this.currentMallItemUIController.MallItemInfo.TotalBuyCountMax != 0)
            {
                // Remaining total purchases: for example, a limit of 10 with 7 bought leaves 3.
                int MallItemCanBuyMax = this.currentMallItemUIController.MallItemInfo.TotalBuyCountMax - this.currentMallItemUIController.MallItemInfo.TotalBuyCount;

                // The limit tip shows only when an increase is attempted at or past the remaining
                // count. With 3 remaining, selectBuyNum 3 and num 1, the tip shows, the sum 4 is
                // clamped back to 3.
                if (selectBuyNum >= MallItemCanBuyMax && num > 0)
                {
                    ConfStringTable confString = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("TotalPurchaseOut");
                    TipsBoxTask.Show(confString.Value, 2);
                }
                
                selectBuyNum = selectBuyNum + num;
                // If no purchases remain, this clamps to 0 or less, and the floor at the end
                // raises it to 1.
                if (selectBuyNum > MallItemCanBuyMax)
                {
                    selectBuyNum = MallItemCanBuyMax;
                }
            }
            else if (this.currentMallItemUIController.MallItemInfo.TodayBuyCountMax != 0)
            {
                // The daily limit applies only when there is no total limit and uses the same
                // rules, based on today's counts.
                int MallItemCanBuyMax = this.currentMallItemUIController.MallItemInfo.TodayBuyCountMax - this.currentMallItemUIController.MallItemInfo.TodayBuyCount;

                if (selectBuyNum >= MallItemCanBuyMax && num > 0)
                {
                    ConfStringTable confString = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("TotalPurchaseOut");
                    TipsBoxTask.Show(confString.Value, 2);
                }

                selectBuyNum = selectBuyNum + num;
                if (selectBuyNum > MallItemCanBuyMax)
                {
                    selectBuyNum = MallItemCanBuyMax;
                }
            }
            else
			{
			    selectBuyNum = selectBuyNum + num;
			    // With no limit, gold caps the quantity instead; this branch is the only one that
			    // looks at gold.
			    if (GameClient.instance.playerContext.goldMoney < (selectBuyNum * this.currentMallItemUIController.MallItemInfo.CurrentGoldPrice))
			    {
			        // Integer division gives the most units affordable: 230 gold at 50 each gives
			        // 4. With less gold than one unit this gives 0, and the floor below raises it
			        // to 1.
			        selectBuyNum = GameClient.instance.playerContext.goldMoney / this.currentMallItemUIController.MallItemInfo.CurrentGoldPrice;
			    }
			}

            // The floor at 1 runs after every branch, so decreases and clamping both leave at
            // least one unit selected.
            if (selectBuyNum < 1)
            {
                selectBuyNum = 1;
            }
            UpdateSelectBuyNumWnd();
        }

        #endregion
    }
}
