/*
 * Runs the item bag screen. It loads four UI layers (the item list, an item info panel, a quantity
 * selector and a rename panel), fills the list from the player's item dictionary, and handles the
 * use, info and rename actions. StartLoadLayerRes creates the layers, and CheckLoadResComplete
 * waits until all four and the dynamic sprites are ready. OnLoadResComplete then binds the
 * controllers and draws the view. The cached list is refreshed only when the player context
 * reports a newer update time. Using an item and renaming are each sent as a network task, and UI
 * input stays blocked until that task stops.
 */
using Quaterex.ProjectM.Tasks;
using Quaterex.ProjectM.Config;
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.ClientLogicData;
using PMCommonUtility = Quaterex.ProjectM.CommonUtility.PMCommonUtility;

namespace Quaterex.ProjectM.Tasks
{
	internal class ItemListUITask : UITaskBaseWithLoading
	{
		/// <summary>
		/// Every click handler returns early while this is true or while the task is not Running.
		/// </summary>
		bool busy { get { return boc; } }
	
		public ItemListUITask() : base(typeof (ItemListUITask).Name)
		{
		}

		/// <summary>
		/// Stores the ReinitBySetup marker as an update-view parameter, so the next view update
		/// rebuilds the whole list instead of refreshing rows in place.
		/// </summary>
		public void SetupForStart(bool reinitList = true)
		{
			AddStoredUpdateViewParam(UVParam_ReinitBySetup);
		}

		override protected bool OnStart()
		{
			Debug.Log("ItemListUITask::OnStart");
			return base.OnStart();
		}

		/// <summary>
		/// Only the info and rename controllers are cleared and only their layers are destroyed
		/// here. The list layer and the quantity layer are not touched by this override.
		/// </summary>
		override protected void OnStop()
		{
			Debug.Log("ItemListUITask::OnStop");
			if (_itemInfoUICtrl != null) 
			{
				_itemInfoUICtrl.ClearContext();
				_itemInfoUICtrl = null;
			}

			if (_reNameTaskUICtrl != null)
			{
				_reNameTaskUICtrl.ClearContext();
				_reNameTaskUICtrl = null;
			}

			SceneManager.instance.DestroyLayer(_itemInfoUILayer);
			SceneManager.instance.DestroyLayer(_reNameTaskUILayer);

			base.OnStop();
		}

		override protected bool OnResume()
		{
			Debug.Log("ItemListUITask::OnResume");
			return base.OnResume();
		}

		/// <summary>
		/// Takes the info and rename popups off the scene stack so they do not stay stacked while
		/// the task is paused. Their controllers stay bound for a later resume.
		/// </summary>
		override protected void OnPause()
		{
			Debug.Log("ItemListUITask::OnPause");
			SceneManager.instance.RemoveFromStack(_itemInfoUILayer);
			SceneManager.instance.RemoveFromStack(_reNameTaskUILayer);
			base.OnPause();
		}

		/// <summary>
		/// Each controller is looked up only while its field is still null, so a later call reuses
		/// the bound controllers and does not subscribe the handlers a second time. If any layer
		/// lacks its controller, this throws, because the handlers use these fields without null
		/// checks.
		/// </summary>
		override protected void OnLoadResComplete()
		{
			Debug.Log("ItemListUITask::OnLoadResComplete");
			// Only the list layer is pushed here; the popup layers are pushed later by the
			// handlers that open them.
			SceneManager.instance.PushStack(_uiLayer);

			if(_itemListUICtrl == null)
			{
				ItemListUIController[] ret;
				ret = _uiLayer.GetComponentsInChildren<ItemListUIController>(true);
				if( ret.Length == 0)
				{
					throw new Exception("ItemListUIController can not find");
				}

				_itemListUICtrl = ret[0];
				_itemListUICtrl.EventOnMainUIButtonClick += OnUIMainUIButtonClick;
                _itemListUICtrl.anyItemListPrefabUIController.EventOnItemIconSpriteClick += OnItemIconSpriteClick;
                _itemListUICtrl.anyItemListPrefabUIController.EventOnItemUseButtonClick += OnItemUseButtonClick;
			}

			if(_itemInfoUICtrl == null)
			{
				ItemInfoUIController[] ret;
				ret = _itemInfoUILayer.GetComponentsInChildren<ItemInfoUIController>(true);
				if( ret.Length == 0)
				{
					throw new Exception("ItemInfoUIController can not find");
				}

				_itemInfoUICtrl = ret[0];
				_itemInfoUICtrl.EventOnCloseButtonClick += OnInfoUICloseButtonClick;
			}

			if (_selectUseItemUICtrl == null)
			{
				SelectMultiItemFactoryController[] ret;
				ret = _selectUseItemUILayer.GetComponentsInChildren<SelectMultiItemFactoryController>(true);
				if (ret.Length == 0)
				{
					throw new Exception("SelectMultiItemFactoryController can not find");
				}
				// Only the factory is kept. The selector controller for a given operation is
				// picked from it in ResetSelectItemUIInfo.
				_selectUIFactoryCtrl = ret[0];
			}

			if(_reNameTaskUICtrl == null)
			{
				RenameUIController[] ret;
				ret = _reNameTaskUILayer.GetComponentsInChildren<RenameUIController>(true);
				if( ret.Length == 0)
				{
					throw new Exception("RenameUIController can not find");
				}
				_reNameTaskUICtrl = ret[0];
				_reNameTaskUICtrl.EventOnCloseButtonClick += OnReNameUICloseButtonClick;
				_reNameTaskUICtrl.EventOnConfirmButtonClick += OnReNameUIConfirmButtonClick;
			}

			UpdateDynamicDataToView(string.Empty);

			// Input is unblocked only after the controllers are bound and the view is drawn, so no
			// click can reach a handler whose controller field is still null.
			UnblockUIInput();
		}

		/// <summary>
		/// When one of the three popup layers reports LoadOk, this drops that layer's subscription
		/// so its later events stop calling back here. The unsubscribe is skipped once the task has
		/// stopped. The list layer's events are only passed on to the base handler.
		/// </summary>
		override protected void OnLayerLoadFinished(string layerName, string eventName, string param)
		{
			if (layerName == _itemInfoUILayer.name && eventName == ScreenLayerEvent.LoadOk) 
			{
				if(state != TaskState.Stopped)
				{
					_itemInfoUILayer.events -= OnLayerLoadFinished;
				}
			}

			if (layerName == _selectUseItemUILayer.name && eventName == ScreenLayerEvent.LoadOk) 
			{
				if(state != TaskState.Stopped)
				{
					_selectUseItemUILayer.events -= OnLayerLoadFinished;
				}
			}

			if (layerName == _reNameTaskUILayer.name && eventName == ScreenLayerEvent.LoadOk)
			{
				if(state != TaskState.Stopped)
				{
					_reNameTaskUILayer.events -= OnLayerLoadFinished;
				}
			}

			base.OnLayerLoadFinished(layerName, eventName, param);
		}

		/// <summary>
		/// Subscribes the given callback on all four layers; OnLayerLoadFinished later removes it
		/// from the three popup layers as each one loads.
		/// </summary>
		override protected void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
		{
			SceneManager sceneMgr = SceneManager.instance;

			_uiLayer = sceneMgr.FindOrCreateLayer("ItemListUI", ScreenLayerType.UI, ResourcePathHelper.GetResPath("ItemListUI"));
			_uiLayer.events += OnLayerLoadFinished;

			_itemInfoUILayer = sceneMgr.FindOrCreateLayer("ItemInfoUI", ScreenLayerType.UI, ResourcePathHelper.GetResPath("ItemInfoUI"));
			_itemInfoUILayer.events += OnLayerLoadFinished;

			_selectUseItemUILayer = sceneMgr.FindOrCreateLayer("SelectItemNumPrefab", ScreenLayerType.UI, ResourcePathHelper.GetResPath("SelectItemNumPrefab"));
			_selectUseItemUILayer.events += OnLayerLoadFinished;

			_reNameTaskUILayer = sceneMgr.FindOrCreateLayer("PlayerNameChange", ScreenLayerType.UI, ResourcePathHelper.GetResPath("PlayerNameChange"));
			_reNameTaskUILayer.events += OnLayerLoadFinished;
		}

		/// <summary>
		/// Returns true as soon as one cached item's icon has no entry in _spriteDict. For example,
		/// a newly received item with an unseen icon triggers a reload, while an empty list never
		/// does.
		/// </summary>
		override protected bool IsNeedReloadDynamicRes()
		{
			foreach (ClientItemInfo info in _cachedItemList) 
			{
			
				if (!_spriteDict.ContainsKey(info.confItem.Icon)) 
				{
					return true;
				}
			}

			return false;
		}

		override protected bool IsNeedUpdateDynamicDataCache()
		{
			// The default _lastItemListUpdateTime is DateTime.MinValue, so the first check is true
			// whenever the context holds any later time.
			return _lastItemListUpdateTime < GameClient.instance.playerContext.lastItemListUpdateTime;
		}

		/// <summary>
		/// Replaces the cache with a snapshot of the dictionary values and records the timestamp
		/// that snapshot matches. Sorting happens later, in the view update.
		/// </summary>
		override protected void UpdateDynamicDataCacheImpl()
		{
			PlayerContext playerCtx = GameClient.instance.playerContext;
			_cachedItemList.Clear();
			_cachedItemList.AddRange(playerCtx.clientItemDict.Values);
			_lastItemListUpdateTime = playerCtx.lastItemListUpdateTime;
		}

		/// <summary>
		/// Adds one SpriteInfo for each distinct icon name. Items that share an icon add one entry,
		/// and icons already in the dictionary are left as they are.
		/// </summary>
		override protected void CollectAllSpriteForLoadDynamicRes(Dictionary<string, SpriteInfo> spriteDict)
		{
			foreach (ClientItemInfo info in _cachedItemList) 
			{
				if (!spriteDict.ContainsKey(info.confItem.Icon)) 
				{
					SpriteInfo spriteInfo = new SpriteInfo(info.confItem.Icon);
					spriteDict.Add(info.confItem.Icon, spriteInfo);
				}
			}
		}

		override protected bool CheckLoadResComplete()
		{
			return _reNameTaskUILayer.isLoaded && _selectUseItemUILayer.isLoaded && _uiLayer.isLoaded && _itemInfoUILayer.isLoaded && _isDynamicResLoaded;
		}

		/// <summary>
		/// The list is rebuilt unless the param carries NoInitList, and a data refresh, newly
		/// loaded sprites or a setup reinit force a rebuild even when NoInitList is also present.
		/// For example, "[NoInitList]" alone updates rows in place, while
		/// "[NoInitList][ReinitBySetup]" still rebuilds.
		/// </summary>
		override protected void UpdateDynamicDataToViewImpl(string param = "")
		{
			Debug.Log("ItemListUITask::UpdateDynamicDataToView");
			
			bool needCreateAll = true;
			if(param.Contains(UVParam_NoInitList))
			{
				needCreateAll = false;
			}
			if (param.Contains(UVParam_DataCacheUpdated) || param.Contains(UVParam_DyResLoaded) || param.Contains(UVParam_ReinitBySetup))
			{
				needCreateAll = true;
			}
				

			// _keepScrollPosition is a one-shot request that is read and then cleared. Only the
			// update that follows an item use or a rename keeps the scroll offset; every other
			// update passes false.
			bool keepScrollPosition = false;
			if (_keepScrollPosition != null)
			{
				keepScrollPosition = _keepScrollPosition.Value;
			}
			_keepScrollPosition = null;

			PlayerContext playerCtx = GameClient.instance.playerContext;
			if(needCreateAll)
			{
				// Sorting happens only on a full rebuild; the in-place update keeps the rows in
				// their current order.
				GameClient.instance.playerContext.SortItem(_cachedItemList, SortType.Default);
				_itemListUICtrl.anyItemListPrefabUIController.InitWithList<ClientItemInfo>(_cachedItemList,_spriteDict, "ItemUseButton", keepScrollPosition);
			}
			else
			{
				_itemListUICtrl.anyItemListPrefabUIController.UpdateListItemData<ClientItemInfo>(_cachedItemList);
			}
		}

		/// <summary>
		/// The tip showing the configured per-use maximum is written only on the first update after
		/// the dialog opens. Later calls refresh only the count label and the count-of-total label.
		/// </summary>
		void UpdateSelectItemUIInfo(bool isFirstUpdate = false)
		{
			if (isFirstUpdate)
			{
				_selectUseItemUICtrl.SetTipsLabelInfo(string.Format(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("UseItem_MaxUseCountTips").Value,
				LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_ItemUseMaxCount).Value.ToString()));
			}

			_selectUseItemUICtrl.SetNumberValueLabel(_currSelectedItemUseNum);

			_selectUseItemUICtrl.SetReleaseTimesValueLabel(_currSelectedItemUseNum, _currSelectedItemTotalNum);
		}

		/// <summary>
		/// Must run before UpdateSelectItemUIInfo, which writes to the controller chosen here.
		/// </summary>
		void ResetSelectItemUIInfo(SelectMultiItemFactoryController.OperationType type)
		{
			_selectUseItemUICtrl = _selectUIFactoryCtrl.GetSelectUIControllerByType(type);
			_selectUseItemUICtrl.EventOnCancelButtonClick += OnSelectItemUICancelButtonClick;
			_selectUseItemUICtrl.EventOnConfirmButtonClick += OnSelectItemUIConfirmButtonClick;
			_selectUseItemUICtrl.EventOnUpdateBuyNumButtonClick += OnSelectItemUpdateBuyNumButtonClick;
		}

        /// <summary>
        /// Shows the item's config info through ShowConfItem with a count of 1. The two callbacks
        /// restart this list task by name and pause it.
        /// </summary>
        void OnItemIconSpriteClick(ItemListItemUIController ctrl)
        {
			Debug.Log("ItemListUITask::OnItemIconSpriteClick");
			if (busy || state != TaskState.Running)
			{
				return;
			}
			PMCommonUtility.PlaySoundWithID("PageButton");     

			ConfItem itemConf = LogicDataHelper.ConfigDataLoader.GetItemInfo(ctrl.ItemId);
			
			UITaskManager.ShowConfItem(itemConf, 1, name, 
				() =>
			{
				UITaskManager.Instance.StartUITask<ItemListUITask>(typeof(ItemListUITask).Name);
			},
			() =>
			{
				Pause();
			});
        }

        /// <summary>
        /// Works out how many of the item may be used before opening the quantity dialog. Boxes
        /// that need another item, and keys, are capped at the smaller of the two counts, and
        /// having none of the needed item shows a tip instead of the dialog. Rename items skip the
        /// dialog and open the rename panel.
        /// </summary>
        void OnItemUseButtonClick(ItemListItemUIController ctrl)
        {
			Debug.Log("ItemListUITask::OnItemUseButtonClickClick");
			if (busy || state != TaskState.Running)
			{
				return;
			}
			PMCommonUtility.PlaySoundWithID("CommonButton");

			ClientItemInfo itemInfo = GameClient.instance.playerContext.GetItemInfoById(ctrl.ItemId);

			if (itemInfo.confItem.UseFunId == ItemUseFunctionType.ItemUseFunctionType_NameChange)
			{
				OnItemUseSubSolutionForChangeNameItem(ctrl, itemInfo);
				return;
			}

			if (itemInfo.confItem.UseFunId == ItemUseFunctionType.ItemUseFunctionType_RandomBox || itemInfo.confItem.UseFunId == ItemUseFunctionType.ItemUseFunctionType_StaticBox)
			{
				// When no config exists for NeedItemId, the box is treated as needing nothing and
				// the whole stack is usable.
				ConfItem noKeyItem = LogicDataHelper.ConfigDataLoader.GetItemInfo(itemInfo.confItem.NeedItemId);
				if (noKeyItem != null)
				{
					uint num = itemInfo.Count;
					uint keyNum = GameClient.instance.playerContext.GetItemCountById(itemInfo.confItem.NeedItemId);
					if (itemInfo.confItem.NeedItemId != 0 && keyNum == 0)
					{
						ConfItem keyConfInfo = LogicDataHelper.ConfigDataLoader.GetItemInfo(itemInfo.confItem.NeedItemId);
						float time = 2;
						TipsBoxTask.Show(string.Format(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("OpenBoxNeedKey").Value, keyConfInfo.Name), time);    
						return;
					}
					_currSelectedItemInfo = itemInfo;
					
					// Takes the minimum of the two uint counts before casting to int; for example,
					// 5 boxes and 3 keys allow 3.
					_currSelectedItemTotalNum = (int)Math.Min(num, keyNum);
				}
				else
				{
					_currSelectedItemInfo = itemInfo;
					_currSelectedItemTotalNum = (int)_currSelectedItemInfo.Count;
				}
			}
			else if (itemInfo.confItem.UseFunId == ItemUseFunctionType.ItemUseFunctionType_Key)
			{
				// For a key, the usable count is limited by how many of the required item
				// (NeedItemId) the player holds; with none, the UseKeyNeedBox tip is shown.
				uint num = itemInfo.Count;
				uint keyNum = GameClient.instance.playerContext.GetItemCountById(itemInfo.confItem.NeedItemId);
                if (keyNum == 0)
				{
					ConfItem keyItem = LogicDataHelper.ConfigDataLoader.GetItemInfo(itemInfo.confItem.NeedItemId);
                    float time = 2;
					TipsBoxTask.Show(string.Format(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("UseKeyNeedBox").Value, keyItem.Name), time);    
					return;
				}
				_currSelectedItemInfo = itemInfo;

				_currSelectedItemTotalNum = (int)Math.Min(keyNum, num);
            }
			else
			{
				_currSelectedItemInfo = itemInfo;
				_currSelectedItemTotalNum = (int)_currSelectedItemInfo.Count;
			}

			
			// The dialog always opens at a quantity of 1; the plus and minus buttons then move it
			// within 1..min(configured max, total).
			_currSelectedItemUseNum = 1;			

			ResetSelectItemUIInfo(SelectMultiItemFactoryController.OperationType.UseItem);

			UpdateSelectItemUIInfo(true);

			SceneManager.instance.PushStack(_selectUseItemUILayer);
        }

		/// <summary>
		/// Sets the rename panel to Normal mode and shows it. The name change itself is sent from
		/// OnReNameUIConfirmButtonClick.
		/// </summary>
		void OnItemUseSubSolutionForChangeNameItem(ItemListItemUIController ctrl, ClientItemInfo itemInfo)
		{
			if (busy || state != TaskState.Running)
			{
				return;
			}
			
			_reNameTaskUICtrl.SetMode("Normal");
			
			SceneManager.instance.PushStack(_reNameTaskUILayer);
			return;
		}

		void OnInfoUICloseButtonClick()
		{
			Debug.Log("ItemListUITask::OnInfoUICloseButtonClick");
			if (busy || state != TaskState.Running)
			{
				return;
			}
			PMCommonUtility.PlaySoundWithID("CancelButton");
			SceneManager.instance.RemoveFromStack(_itemInfoUILayer);
		}

		void OnSelectItemUICancelButtonClick()
		{
			if (busy || state != TaskState.Running)
			{
				return;
			}
			PMCommonUtility.PlaySoundWithID("CancelButton");
			// Clears the whole selection, so a cancelled item cannot be used by a later confirm.
			_currSelectedItemUseNum = 0;
			_currSelectedItemInfo = null;
			_currSelectedItemTotalNum = 0;
			SceneManager.instance.RemoveFromStack(_selectUseItemUILayer);
		}

		/// <summary>
		/// Multi-select boxes pass the chosen item and count to MultiSelectBoxTask instead of
		/// sending a use request. Any other item is sent as an ItemUseNetTask, with input blocked
		/// until that task stops.
		/// </summary>
		void OnSelectItemUIConfirmButtonClick()
		{
			if (busy || state != TaskState.Running)
			{
				return;
			}
			PMCommonUtility.PlaySoundWithID("CommonButton");
            SceneManager.instance.RemoveFromStack(_selectUseItemUILayer);
			
			if(_currSelectedItemInfo.confItem.UseFunId == ItemUseFunctionType.ItemUseFunctionType_MultiSelectBox)
			{
				UITaskManager.Instance.StartUITask<MultiSelectBoxTask>(typeof(MultiSelectBoxTask).Name, (newTask) =>
				{
					newTask.SetupForStart(_currSelectedItemInfo, _currSelectedItemUseNum);
				});
                return;
			}

            BlockUIInput();
            ItemUseNetTask newTask1 = new ItemUseNetTask(_currSelectedItemInfo, _currSelectedItemUseNum);
			// On success, the list is refreshed with its scroll position kept, and the follow-up
			// depends on the item's function type. Boxes and keys show the received items in
			// GetItemUITask, strength and energy items always show their success text, and
			// name-change items show nothing. Any other type shows its text only when the text is
			// non-empty.
			newTask1.onStop += (Task task) => {
				ItemUseNetTask returnTask = task as ItemUseNetTask;
				UnblockUIInput();
				if (returnTask.isSuccess) {
					UpdateListAfterUseItem();
                    switch (returnTask.ItemInfo.confItem.UseFunId)
                    {
						case ItemUseFunctionType.ItemUseFunctionType_StaticBox:
						case ItemUseFunctionType.ItemUseFunctionType_RandomBox:
						case ItemUseFunctionType.ItemUseFunctionType_Key:
						{
							UITaskManager.Instance.StartUITask<GetItemUITask>(typeof(GetItemUITask).Name, (newTask) =>
							{
								newTask.SetupForStart(returnTask.Msg.ItemList);
							});
						}
						break;
						case ItemUseFunctionType.ItemUseFunctionType_StrengthAdd:
						case ItemUseFunctionType.ItemUseFunctionType_EnergyAdd:
						{
							float time = 2;
							TipsBoxTask.Show(returnTask.ItemInfo.confItem.UseSuccessDesc, time);
						}
						break;
                        case ItemUseFunctionType.ItemUseFunctionType_NameChange:
                        {
                            
                        }
                        break;
						default:
						{
							if (!string.IsNullOrEmpty(returnTask.ItemInfo.confItem.UseSuccessDesc))
							{
								float time = 2;
								TipsBoxTask.Show(returnTask.ItemInfo.confItem.UseSuccessDesc, time);
							}
						}
                        break;
                    }
				} else {
					// isRelogin picks a separate failure tip from the plain network-failure one.
					if(returnTask.isRelogin) {
	                    float time = 2;
	                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, time);
					} else {
	                    float time = 2;
	                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, time);
					}
				}
			};
			newTask1.Start();
		}

		/// <summary>
		/// Sets the one-shot keep-scroll flag before refreshing, so the rebuilt list stays where
		/// the player was.
		/// </summary>
		public void UpdateListAfterUseItem()
		{
			_keepScrollPosition = true;
			UpdateDynamicDataAndView();
		}

		/// <summary>
		/// Adds num, which may be negative, to the chosen quantity and clamps the result to
		/// 1..maxNum, where maxNum is the smaller of the configured per-use limit and
		/// _currSelectedItemTotalNum. For example, with a limit of 10 and 4 owned, 3 plus 5 gives
		/// 4; pressing plus again at 4 shows the reach-max tip.
		/// </summary>
		void OnSelectItemUpdateBuyNumButtonClick(int num)
		{
			if (busy || state != TaskState.Running) {
				return;
			}
			PMCommonUtility.PlaySoundWithID("CommonButton");

			int minNum = 1;
			int maxNum = Math.Min(LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_ItemUseMaxCount).Value, _currSelectedItemTotalNum);
			if (_currSelectedItemUseNum + num < minNum) {
				_currSelectedItemUseNum = minNum;
				UpdateSelectItemUIInfo();
			} else if (_currSelectedItemUseNum + num > maxNum) {
				if (_currSelectedItemUseNum == maxNum) {
					float time = 2;
					TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("UseItem_ReachMaxCount", "UseItem_ReachMaxCount").Value, time);
				}
				_currSelectedItemUseNum = maxNum;
				UpdateSelectItemUIInfo();
			} else {
				_currSelectedItemUseNum += num;
				UpdateSelectItemUIInfo();
			}
		}

		void OnReNameUICloseButtonClick()
		{
			if (busy || state != TaskState.Running)
			{
				return;
			}
			PMCommonUtility.PlaySoundWithID("CommonButton");
			SceneManager.instance.RemoveFromStack(_reNameTaskUILayer);
		}

		/// <summary>
		/// An empty name is ignored without a tip. A name that fails the local character check
		/// shows IllegalName and no request is sent. Otherwise input is blocked until the server
		/// answers.
		/// </summary>
		void OnReNameUIConfirmButtonClick(string newName)
		{
			if (busy || state != TaskState.Running)
			{
				return;
			}
			PMCommonUtility.PlaySoundWithID("CommonButton");
			if (string.IsNullOrEmpty(newName))
			{
				return;
			}

			if (!LogicDataHelper.ConfigDataLoader.NameCharacterValidCheck(newName))
			{
				float time2 = 2;
				TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("IllegalName", "IllegalName").Value, time2);
				return;
			}

			BlockUIInput();
			PlayerNameChangeReqNetTask task = new PlayerNameChangeReqNetTask(newName, true);
			task.onStop += (Task ctask) =>
			{
				UnblockUIInput();
				PlayerNameChangeReqNetTask ntask = ctask as PlayerNameChangeReqNetTask;	
				if (ntask.isSuccess)
				{
					// On success, the list is refreshed with its scroll position kept and the
					// rename panel is closed before the success tip is shown.
					_keepScrollPosition = true;
					UpdateDynamicDataAndView();
					SceneManager.instance.RemoveFromStack(_reNameTaskUILayer);
					float time2 = 2;
					TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("ReNameSucceed", "ReNameSucceed").Value, time2);
				}
				else
				{
					if(ntask.isRelogin) 
					{
		                float time2 = 2;
		                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, time2);
					}
					else
					{
						// Known negative codes map to string-table tips: -1 IllegalName, -2
						// Repetitive, -3 NeedReNameItem, -4 TooLong. Any other code gets the
						// generic NetTaskFail tip.
						switch(ntask.result)
						{
							case -1:
							{
								float time2 = 2;
								TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("IllegalName", "IllegalName").Value, time2);
							}
							break;
							case -2:
							{
								float time2 = 2;
								TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("Repetitive", "Repetitive").Value, time2);
							}
							break;
							case -3:
							{
								float time2 = 2;
								TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NeedReNameItem", "NeedReNameItem").Value, time2);
							}
							break;
							case -4:
							{
								float time2 = 2;
								TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("TooLong", "TooLong").Value, time2);
							}
							break;
							default:
							{
				                float time2 = 2;
				                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, time2);
							}
							break;
						}
					}
				}
			};
			task.Start();
		}
		
		/// <summary>
		/// Stores the list controller in the base _uiCtrl field and reads it back with an as-cast,
		/// so the getter returns null if _uiCtrl holds a controller of another type.
		/// </summary>
		ItemListUIController _itemListUICtrl {
			get {
				return _uiCtrl as ItemListUIController;
			}
			set {
				_uiCtrl = value;
			}
		}
		
		QuaterexScreenLayer _itemInfoUILayer;
		ItemInfoUIController _itemInfoUICtrl;

		QuaterexScreenLayer _reNameTaskUILayer;
		RenameUIController _reNameTaskUICtrl;

		QuaterexScreenLayer _selectUseItemUILayer;
		SelectMultiItemFactoryController _selectUIFactoryCtrl;
		SelectMultiItemUIController _selectUseItemUICtrl;

		/// <summary>
		/// Null means no request. True asks the next view update to keep the scroll offset, and
		/// that update then resets the field to null.
		/// </summary>
		bool? _keepScrollPosition;
		/// <summary>
		/// The player context's item-list timestamp at the last cache refresh, compared in
		/// IsNeedUpdateDynamicDataCache.
		/// </summary>
		DateTime _lastItemListUpdateTime;
		List<ClientItemInfo> _cachedItemList = new List<ClientItemInfo>();
		
		/// <summary>
		/// The selection state for the quantity dialog: the item, the chosen count, and the usable
		/// total that bounds that count. All three are reset on cancel.
		/// </summary>
		ClientItemInfo _currSelectedItemInfo = null;						   
		int _currSelectedItemUseNum = 0;
		int _currSelectedItemTotalNum = 0;

		/// <summary>
		/// Update-view markers matched with string.Contains in UpdateDynamicDataToViewImpl.
		/// ReinitBySetup forces a full rebuild, and NoInitList asks for an in-place row update.
		/// </summary>
		protected static string UVParam_ReinitBySetup = "[ReinitBySetup]";
		protected static string UVParam_NoInitList = "[NoInitList]";
	}
}
