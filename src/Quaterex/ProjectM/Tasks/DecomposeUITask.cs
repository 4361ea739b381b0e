/*
 * Runs a screen for breaking down cards, equipment or kongfu items and for rebirth of one card,
 * switching between a "Decompose" and a "Reborn" mode kept in _mode. Each add button picks up to
 * six eligible items from the player context into one selection list, loads any missing icon
 * sprites and redraws through the DecomposeUIController. Each confirm button sends a net task,
 * clears the selection and shows the rewards in a GetItemUITask. Selection slots pause this task
 * and open a list task whose callback restarts this one through SetupForStart(false, mode). User
 * guide steps start on load or on click, and a running guide is paused the next time
 * OnUserGuideEnd runs.
 */
namespace Quaterex.ProjectM.Tasks
{
	using UnityEngine;
	using System;
	using System.Collections;
	using System.Collections.Generic;

	using Quaterex;
	using Quaterex.ProjectM;
	using Quaterex.ProjectM.Core;
	using Quaterex.ProjectM.Protocol;
	using Quaterex.ProjectM.Config;
	using Quaterex.ProjectM.LogicData;
	using Quaterex.ProjectM.ClientLogicData;
	using Quaterex.ProjectM.CommonUtility;

	public class DecomposeUITask : UITaskBaseWithLoading
	{
		/// <summary>
		/// Holds "Decompose" or "Reborn". CollectAllSpriteForLoadDynamicRes throws on any other
		/// value, while UpdateDynamicDataToViewImpl skips the slot update for it.
		/// </summary>
		protected string _mode = "Decompose";
		
		/// <summary>
		/// Every Set... method clears all four selection fields before filling one, so at most one
		/// of them holds data at a time.
		/// </summary>
		protected List<ClientCardInfo> _cardItemList = new List<ClientCardInfo>();
		protected List<ClientEquipInfo> _equipItemList = new List<ClientEquipInfo>();
		protected List<ClientKongfuInfo> _kongfuItemList = new List<ClientKongfuInfo>();
		protected ClientCardInfo _cardForReborn = null;

		/// <summary>
		/// Holds the action that pauses the running UserGuideUITask. OnUserGuideEnd invokes and
		/// clears it; OnStop and OnPause drop it without invoking it.
		/// </summary>
		private event Action eventOnUserGuideEnd;

		public DecomposeUITask():
        base(typeof(DecomposeUITask).Name)
		{
		}

		/// <summary>
		/// Clears the selection when initCtx is true or when the requested mode differs from the
		/// current one, then stores the mode. With initCtx false and the same mode, the earlier
		/// selection is kept.
		/// </summary>
		public void SetupForStart(bool initCtx, string Mode)
		{
			if (initCtx)
			{
				ClearDynamicContext();
			}
			if (_mode != Mode)
			{
				ClearDynamicContext();
			}
			_mode = Mode;
		}

		/// <summary>
		/// Resets the selection and sets the mode back to "Decompose" before the base start runs.
		/// </summary>
		protected override bool OnStart()
		{
			Debug.Log("DecomposeUITask::OnStart");
			ClearDynamicContext();
			return base.OnStart();
		}

		protected override void OnStop()
		{
			Debug.Log("DecomposeUITask::OnStop");
			// Drops a pending guide pause without running it.
			eventOnUserGuideEnd = null;
			base.OnStop();
		}

		protected override bool OnResume()
		{
			Debug.Log("DecomposeUITask::OnResume");
			return base.OnResume();
		}

		protected override void OnPause()
		{
			Debug.Log("DecomposeUITask::OnPause");
			// Stops coroutines that were started on the layer before the task pauses.
			_uiLayer.StopAllCoroutines();
			eventOnUserGuideEnd = null;
			base.OnPause();
		}

		/// <summary>
		/// Runs on each load. The layer is pushed only when it is not already on the stack, and the
		/// controller lookup and handler subscriptions happen only while no controller is cached,
		/// so a second load adds no duplicate handlers.
		/// </summary>
		protected override void OnLoadResComplete()
		{
			Debug.Log("DecomposeUITask::OnLoadResComplete");
			if (SceneManager.instance.GetDepthInStack(_uiLayer) == -1)
			{
				SceneManager.instance.PushStack(_uiLayer);
			}
			if (_decomposeUICtrl == null)
			{
				// The true argument also searches inactive children. With no controller found, the
				// task throws and input stays blocked.
				DecomposeUIController[] controllers = _uiLayer.GetComponentsInChildren<DecomposeUIController>(true);
				if (controllers.Length == 0)
				{
					throw new Exception("DecomposeUIController can not find");
				}
				_decomposeUICtrl = controllers[0];
				_decomposeUICtrl.EventOnMainUIButtonClick += OnUIMainUIButtonClick;
				_decomposeUICtrl.EventOnDecomposeTabClick += OnDecomposeTabClick;
				_decomposeUICtrl.EventOnRebornTabClick += OnRebornTabClick;
				_decomposeUICtrl.EventOnShopTabClick += OnShopTabClick;
				_decomposeUICtrl.EventOnAddCardButtonClick += OnAddCardButtonClick;
				_decomposeUICtrl.EventOnAddEquipButtonClick += OnAddEquipButtonClick;
				_decomposeUICtrl.EventOnAddKongfuButtonClick += OnAddKongfuButtonClick;
				_decomposeUICtrl.EventOnDecomposeConfirmButtonClick += OnDecomposeConfirmButtonClick;
				_decomposeUICtrl.EventOnRebornlConfirmButtonClick += OnRebornlConfirmButtonClick;
				// All decompose slots share one handler; the clicked slot is not used to choose
				// the list.
				foreach (DecomposeItemUIController itemCtrl in _decomposeUICtrl.DecomposeItemList)
				{
					itemCtrl.EventOnItemSpriteClick += OnDecomposeItemSpriteClick;
				}
				_decomposeUICtrl.RebornItemSelect.EventOnItemSpriteClick += OnRebornItemSpriteClick;
			}
			// Draws the current state first, then lets input through.
			UpdateDynamicDataToView(string.Empty);
			UnblockUIInput();
		}

		protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
		{
			SceneManager sceneManager = SceneManager.instance;
			// Finds or creates the "DecomposeUI" UI layer; the load callback is attached to its
			// events.
			_uiLayer = sceneManager.FindOrCreateLayer("DecomposeUI", ScreenLayerType.UI, new string[] { ResourcePathHelper.GetResPath("DecomposeUI") });
			_uiLayer.events += OnLayerLoadFinished;
		}

		protected override void OnLayerLoadFinished(string layerName, string eventName, string param)
		{
			Debug.Log("DecomposeUITask::OnLayerLoadFinished");
			base.OnLayerLoadFinished(layerName, eventName, param);
		}

		/// <summary>
		/// Returns true as soon as any selected item's icon path is missing from _spriteDict. All
		/// lists and the reborn card are checked, whatever the mode. For example, three selected
		/// cards with one icon path absent gives true, and the add handlers then start a dynamic
		/// resource load.
		/// </summary>
		protected override bool IsNeedReloadDynamicRes()
		{
			foreach (ClientCardInfo card in _cardItemList)
			{
				if (!_spriteDict.ContainsKey(card.confCardPictureInfo.IconRes))
				{
					return true;
				}
			}
			foreach (ClientEquipInfo equip in _equipItemList)
			{
				if (!_spriteDict.ContainsKey(equip.ConfEquipInfo.IconRes))
				{
					return true;
				}
			}
			foreach (ClientKongfuInfo kongfu in _kongfuItemList)
			{
				if (!_spriteDict.ContainsKey(kongfu.ConfKongfuInfo.IconRes))
				{
					return true;
				}
			}
			if (_cardForReborn != null && !_spriteDict.ContainsKey(_cardForReborn.confCardPictureInfo.IconRes))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Always false, so the cached dynamic data is never asked to refresh.
		/// </summary>
		protected override bool IsNeedUpdateDynamicDataCache()
		{
			return false;
		}

		/// <summary>
		/// Adds one SpriteInfo per distinct icon path, only for items the current mode displays.
		/// The ContainsKey check keeps Add from throwing when two items share an icon, so two cards
		/// with one icon path give a single entry.
		/// </summary>
		protected override void CollectAllSpriteForLoadDynamicRes(Dictionary<string, SpriteInfo> spriteDict)
		{
			switch (_mode)
			{
			case "Decompose":
				foreach (ClientCardInfo card in _cardItemList)
				{
					if (!spriteDict.ContainsKey(card.confCardPictureInfo.IconRes))
					{
						SpriteInfo spriteInfo = new SpriteInfo(card.confCardPictureInfo.IconRes);
						spriteDict.Add(card.confCardPictureInfo.IconRes, spriteInfo);
					}
				}
				foreach (ClientEquipInfo equip in _equipItemList)
				{
					if (!spriteDict.ContainsKey(equip.ConfEquipInfo.IconRes))
					{
						SpriteInfo spriteInfo = new SpriteInfo(equip.ConfEquipInfo.IconRes);
						spriteDict.Add(equip.ConfEquipInfo.IconRes, spriteInfo);
					}
				}
				foreach (ClientKongfuInfo kongfu in _kongfuItemList)
				{
					if (!spriteDict.ContainsKey(kongfu.ConfKongfuInfo.IconRes))
					{
						SpriteInfo spriteInfo = new SpriteInfo(kongfu.ConfKongfuInfo.IconRes);
						spriteDict.Add(kongfu.ConfKongfuInfo.IconRes, spriteInfo);
					}
				}
				break;
			case "Reborn":
				if (_cardForReborn != null && !spriteDict.ContainsKey(_cardForReborn.confCardPictureInfo.IconRes))
				{
					SpriteInfo spriteInfo = new SpriteInfo(_cardForReborn.confCardPictureInfo.IconRes);
					spriteDict.Add(_cardForReborn.confCardPictureInfo.IconRes, spriteInfo);
				}
				break;
			default:
				throw new Exception("Unknown mode");
			}
		}

		/// <summary>
		/// Refreshes the shop tab tag and the soul count, switches the controller's mode only when
		/// it differs, fills the slots for the mode, then starts a guide that is set to activate on
		/// UI loading.
		/// </summary>
		protected override void UpdateDynamicDataToViewImpl(string param = "")
		{
			Debug.Log("DecomposeUITask::UpdateDynamicDataToView");
			Transform newEventTag = _decomposeUICtrl.ShopTab.transform.Find("NewEventTag");
			if (newEventTag != null)
			{
				newEventTag.gameObject.SetActive(GameClient.instance.playerContext.HasNewTag_Decompose());
			}
			_decomposeUICtrl.SetSoulNumber(GameClient.instance.playerContext.CardSoul);
			if (_decomposeUICtrl.Mode != _mode)
			{
				_decomposeUICtrl.SwitchMode(_mode);
			}
			switch (_mode)
			{
			case "Decompose":
				// Card selection takes precedence, then equipment. When all three lists are empty,
				// the kongfu setter receives the empty list, which draws empty slots.
				if (_cardItemList.Count != 0)
				{
					_decomposeUICtrl.SetDecomposeCardList(_cardItemList, _spriteDict);
				}
				else if (_equipItemList.Count != 0)
				{
					_decomposeUICtrl.SetDecomposeEquipList(_equipItemList, _spriteDict);
				}
				else
				{
					_decomposeUICtrl.SetDecomposeKongfuList(_kongfuItemList, _spriteDict);
				}
				if (_decomposeUICtrl != null)
				{
					_decomposeUICtrl.ResetTweenEffect();
				}
				break;
			case "Reborn":
				_decomposeUICtrl.SetRebornCard(_cardForReborn, _spriteDict);
				break;
			default:
				break;
			}
			// The new-event tag shows while at least one free shop refresh remains.
			_decomposeUICtrl.ShowNewEventTag(GameClient.instance.playerContext.CardSoulShopFreeRefreshCount > 0);
			ConfUserGuideData guideData = UserGuideUITask.QueryUserGuide(UserGuideUITask.GetLocationByUITaskName(typeof(DecomposeUITask).Name));
			if (guideData != null && guideData.IsActivateByUILoading)
			{
				// Input is blocked while the guide starts and unblocked when it ends. The queued
				// action pauses the guide task at the next OnUserGuideEnd.
				UserGuideUITask.LaunchUserGuide(guideData, null, () => { BlockUIInput(); }, () => { UnblockUIInput(); });
				eventOnUserGuideEnd += () =>
				{
					UITaskManager.Instance.PauseUITask("UserGuideUITask");
				};
			}
		}

		/// <summary>
		/// Replaces the whole selection with these cards. Callers must still load sprites or
		/// redraw, as the add handlers do.
		/// </summary>
		public void SetDecomposeCardList(List<ClientCardInfo> cardList)
		{
			ClearDecomposeContext();
			ClearRebornContext();
			_cardItemList.AddRange(cardList);
		}

		public void SetDecomposeEquipList(List<ClientEquipInfo> equipList)
		{
			ClearDecomposeContext();
			ClearRebornContext();
			_equipItemList.AddRange(equipList);
		}

		public void SetDecomposeKongfuList(List<ClientKongfuInfo> kongfuList)
		{
			ClearDecomposeContext();
			ClearRebornContext();
			_kongfuItemList.AddRange(kongfuList);
		}

		public void SetRebornCard(ClientCardInfo card)
		{
			ClearDecomposeContext();
			ClearRebornContext();
			_cardForReborn = card;
		}

		private void ClearDecomposeContext()
		{
			_cardItemList.Clear();
			_equipItemList.Clear();
			_kongfuItemList.Clear();
		}

		private void ClearRebornContext()
		{
			_cardForReborn = null;
		}

		/// <summary>
		/// Full reset: empty selection and "Decompose" mode.
		/// </summary>
		private void ClearDynamicContext()
		{
			ClearDecomposeContext();
			ClearRebornContext();
			_mode = "Decompose";
		}

		/// <summary>
		/// Same guard as every handler here: returns when boc is set or the task is not Running.
		/// OnUserGuideEnd runs before the same-tab check, so clicking the active tab still advances
		/// the guide.
		/// </summary>
		private void OnDecomposeTabClick()
		{
			Debug.Log("DecomposeUITask::OnDecomposeTabClick");
			if (boc || state != TaskState.Running)
			{
				return;
			}
			OnUserGuideEnd();
			if (_mode == "Decompose")
			{
				return;
			}
			PMCommonUtility.PlaySoundWithID("CommonButton");
			// Switching tabs discards any selection from the other mode before redrawing.
			ClearDecomposeContext();
			ClearRebornContext();
			_mode = "Decompose";
			UpdateDynamicDataToView(string.Empty);
		}

		private void OnRebornTabClick()
		{
			Debug.Log("DecomposeUITask::OnRebornTabClick");
			if (boc || state != TaskState.Running)
			{
				return;
			}
			OnUserGuideEnd();
			if (_mode == "Reborn")
			{
				return;
			}
			PMCommonUtility.PlaySoundWithID("CommonButton");
			ClearDecomposeContext();
			ClearRebornContext();
			_mode = "Reborn";
			UpdateDynamicDataToView(string.Empty);
		}

		/// <summary>
		/// Asks the server for the shop list only when the player context says it is needed. On
		/// success, or when no request is needed, pauses this task and opens ShopListUITask with
		/// "CardSoulShop". On failure, shows a relogin tip or a general failure tip and stays here.
		/// </summary>
		private void OnShopTabClick()
		{
			Debug.Log("DecomposeUITask::OnShopTabClick");
			if (boc || state != TaskState.Running)
			{
				return;
			}
			PMCommonUtility.PlaySoundWithID("CommonButton");
			OnUserGuideEnd();
			if (GameClient.instance.playerContext.NeedSendCardSoulShopListReq())
			{
				// Input is blocked for the request and unblocked in onStop, whatever the outcome.
				BlockUIInput();
				CardSoulShopListReqNetTask netTask = new CardSoulShopListReqNetTask();
				netTask.onStop += (Task task) =>
				{
					UnblockUIInput();
					CardSoulShopListReqNetTask returnTask = task as CardSoulShopListReqNetTask;
					if (returnTask.isSuccess)
					{
						Pause();
						UITaskManager.Instance.StartUITask<ShopListUITask>(typeof(ShopListUITask).Name, (ShopListUITask shopTask) =>
						{
							shopTask.SetupForStart("CardSoulShop");
						});
					}
					else
					{
						if (returnTask.isRelogin)
						{
							TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", string.Empty).Value, 2);
							return;
						}
						TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", string.Empty).Value, 2);
					}
				};
				netTask.Start();
			}
			else
			{
				Pause();
				UITaskManager.Instance.StartUITask<ShopListUITask>(typeof(ShopListUITask).Name, (ShopListUITask shopTask) =>
				{
					shopTask.SetupForStart("CardSoulShop");
				});
			}
		}

		/// <summary>
		/// Candidates are cards outside the battle team, not locked, not IsInSFExpress, at star 3
		/// or more and with no MasterCard. They are sorted by SubStarDec and cut to the first six;
		/// nine candidates, for example, give RemoveRange(6, 3), which leaves six.
		/// </summary>
		private void OnAddCardButtonClick()
		{
			Debug.Log("DecomposeUITask::OnAddCardButtonClick");
			if (boc || state != TaskState.Running)
			{
				return;
			}
			PMCommonUtility.PlaySoundWithID("CommonButton");
			OnUserGuideEnd();
			List<ClientCardInfo> cardList = new List<ClientCardInfo>();
			foreach (ClientCardInfo card in GameClient.instance.playerContext.clientCardInfoList)
			{
				if (!card.IsInBattleTeam() && !card.IsLock && !card.IsInSFExpress && card.Star >= 3 && card.MasterCard == null)
				{
					cardList.Add(card);
				}
			}
			GameClient.instance.playerContext.SortCard(cardList, SortType.SubStarDec);
			if (cardList.Count > 6)
			{
				cardList.RemoveRange(6, cardList.Count - 6);
			}
			SetDecomposeCardList(cardList);
			// When an icon is missing, input stays blocked while sprites load. Otherwise the view
			// is redrawn at once.
			if (IsNeedReloadDynamicRes())
			{
				BlockUIInput();
				StartLoadDynamicRes(OnDynamicResLoadFinished);
			}
			else
			{
				UpdateDynamicDataToView(string.Empty);
			}
		}

		/// <summary>
		/// Candidates are unequipped items at star 3 or more, sorted and cut to six the same way as
		/// cards.
		/// </summary>
		private void OnAddEquipButtonClick()
		{
			Debug.Log("DecomposeUITask::OnAddEquipButtonClick");
			if (boc || state != TaskState.Running)
			{
				return;
			}
			PMCommonUtility.PlaySoundWithID("CommonButton");
			OnUserGuideEnd();
			List<ClientEquipInfo> equipList = new List<ClientEquipInfo>();
			foreach (KeyValuePair<ulong, ClientEquipInfo> pair in GameClient.instance.playerContext.clientEquipDict)
			{
				if (!pair.Value.IsEquiped() && pair.Value.Star >= 3)
				{
					equipList.Add(pair.Value);
				}
			}
			GameClient.instance.playerContext.SortEquip(equipList, SortType.SubStarDec);
			if (equipList.Count > 6)
			{
				equipList.RemoveRange(6, equipList.Count - 6);
			}
			SetDecomposeEquipList(equipList);
			if (IsNeedReloadDynamicRes())
			{
				BlockUIInput();
				StartLoadDynamicRes(OnDynamicResLoadFinished);
			}
			else
			{
				UpdateDynamicDataToView(string.Empty);
			}
		}

		/// <summary>
		/// Same filter, sort and six-item cap as equipment, applied to the kongfu dictionary.
		/// </summary>
		private void OnAddKongfuButtonClick()
		{
			Debug.Log("DecomposeUITask::OnAddKongfuButtonClick");
			if (boc || state != TaskState.Running)
			{
				return;
			}
			PMCommonUtility.PlaySoundWithID("CommonButton");
			OnUserGuideEnd();
			List<ClientKongfuInfo> kongfuList = new List<ClientKongfuInfo>();
			foreach (KeyValuePair<ulong, ClientKongfuInfo> pair in GameClient.instance.playerContext.clientKongfuDict)
			{
				if (!pair.Value.IsEquiped() && pair.Value.Star >= 3)
				{
					kongfuList.Add(pair.Value);
				}
			}
			GameClient.instance.playerContext.SortKongfu(kongfuList, SortType.SubStarDec);
			if (kongfuList.Count > 6)
			{
				kongfuList.RemoveRange(6, kongfuList.Count - 6);
			}
			SetDecomposeKongfuList(kongfuList);
			if (IsNeedReloadDynamicRes())
			{
				BlockUIInput();
				StartLoadDynamicRes(OnDynamicResLoadFinished);
			}
			else
			{
				UpdateDynamicDataToView(string.Empty);
			}
		}

		/// <summary>
		/// With nothing selected, shows a tip and returns. Otherwise builds the instance id list of
		/// the one non-empty selection. If any item is star 4 or more, the net call waits for a
		/// TipsWindowUITask confirm; stars 3, 3 and 4 need confirmation, while 3, 3 and 3 decompose
		/// at once.
		/// </summary>
		private void OnDecomposeConfirmButtonClick()
		{
			Debug.Log("DecomposeUITask::OnDecomposeConfirmButtonClick");
			if (boc || state != TaskState.Running)
			{
				return;
			}
			PMCommonUtility.PlaySoundWithID("CommonButton");
			OnUserGuideEnd();
			if (_cardItemList.Count == 0 && _equipItemList.Count == 0 && _kongfuItemList.Count == 0)
			{
				TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("DecomposeUISelectDecomposeItemFirst", "DecomposeUISelectDecomposeItemFirst").Value, 2);
				return;
			}
			// Shared by the three branches; only one branch can run, since at most one list is
			// non-empty.
			bool needConfirm = false;
			if (_cardItemList.Count != 0)
			{
				List<ulong> idList = new List<ulong>();
				foreach (ClientCardInfo card in _cardItemList)
				{
					if (card.Star >= 4)
					{
						needConfirm = true;
					}
					idList.Add(card.CardInstanceId);
				}
				if (needConfirm)
				{
					UITaskManager.Instance.StartUITask<TipsWindowUITask>(typeof(TipsWindowUITask).Name, (TipsWindowUITask task) =>
					{
						task.SetupForStartByDecomposRefresh("DecomposeCardConfirm");
						task.SetEventOnConfirm(() => { DecomposeCard(idList); });
					});
				}
				else
				{
					DecomposeCard(idList);
				}
			}
			else if (_equipItemList.Count != 0)
			{
				List<ulong> idList = new List<ulong>();
				foreach (ClientEquipInfo equip in _equipItemList)
				{
					if (equip.Star >= 4)
					{
						needConfirm = true;
					}
					idList.Add(equip.InstanceId);
				}
				if (needConfirm)
				{
					UITaskManager.Instance.StartUITask<TipsWindowUITask>(typeof(TipsWindowUITask).Name, (TipsWindowUITask task) =>
					{
						task.SetupForStartByDecomposRefresh("DecomposeEquipConfirm");
						task.SetEventOnConfirm(() => { DecomposeEquip(idList); });
					});
				}
				else
				{
					DecomposeEquip(idList);
				}
			}
			else if (_kongfuItemList.Count != 0)
			{
				List<ulong> idList = new List<ulong>();
				foreach (ClientKongfuInfo kongfu in _kongfuItemList)
				{
					if (kongfu.Star >= 4)
					{
						needConfirm = true;
					}
					idList.Add(kongfu.InstanceId);
				}
				if (needConfirm)
				{
					UITaskManager.Instance.StartUITask<TipsWindowUITask>(typeof(TipsWindowUITask).Name, (TipsWindowUITask task) =>
					{
						task.SetupForStartByDecomposRefresh("DecomposeKongfuConfirm");
						task.SetEventOnConfirm(() => { DecomposeKongfu(idList); });
					});
				}
				else
				{
					DecomposeKongfu(idList);
				}
			}
		}

		/// <summary>
		/// Blocks input and sends the ids. Both outcomes unblock input, clear the selection and
		/// redraw. On failure, a relogin or general tip follows. On success, the rewards appear
		/// after DelayShowGetItem's three-second delay.
		/// </summary>
		public void DecomposeCard(List<ulong> idList)
		{
			BlockUIInput();
			CardDecomposeNetTask netTask = new CardDecomposeNetTask(idList);
			netTask.onStop += (Task task) =>
			{
				UnblockUIInput();
				CardDecomposeNetTask returnTask = task as CardDecomposeNetTask;
				if (!returnTask.isSuccess)
				{
					ClearDecomposeContext();
					UpdateDynamicDataToView(string.Empty);
					if (returnTask.isRelogin)
					{
						TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", string.Empty).Value, 2);
						return;
					}
					TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", string.Empty).Value, 2);
					return;
				}
				ClearDecomposeContext();
				UpdateDynamicDataToView(string.Empty);
				// The coroutine runs on the controller, not on the layer.
				_decomposeUICtrl.StartCoroutine(DelayShowGetItem(3f, returnTask.Ack.ItemGet));
			};
			netTask.Start();
		}

		/// <summary>
		/// Equipment counterpart of DecomposeCard, with the same clear, redraw and delayed reward
		/// steps.
		/// </summary>
		public void DecomposeEquip(List<ulong> idList)
		{
			BlockUIInput();
			EquipDecomposeNetTask netTask = new EquipDecomposeNetTask(idList);
			netTask.onStop += (Task task) =>
			{
				UnblockUIInput();
				EquipDecomposeNetTask returnTask = task as EquipDecomposeNetTask;
				if (!returnTask.isSuccess)
				{
					ClearDecomposeContext();
					UpdateDynamicDataToView(string.Empty);
					if (returnTask.isRelogin)
					{
						TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", string.Empty).Value, 2);
						return;
					}
					TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", string.Empty).Value, 2);
					return;
				}
				ClearDecomposeContext();
				UpdateDynamicDataToView(string.Empty);
				_decomposeUICtrl.StartCoroutine(DelayShowGetItem(3f, returnTask.Ack.ItemGet));
			};
			netTask.Start();
		}

		/// <summary>
		/// Kongfu counterpart of DecomposeCard, with the same clear, redraw and delayed reward
		/// steps.
		/// </summary>
		public void DecomposeKongfu(List<ulong> idList)
		{
			BlockUIInput();
			KongfuDecomposeNetTask netTask = new KongfuDecomposeNetTask(idList);
			netTask.onStop += (Task task) =>
			{
				UnblockUIInput();
				KongfuDecomposeNetTask returnTask = task as KongfuDecomposeNetTask;
				if (!returnTask.isSuccess)
				{
					ClearDecomposeContext();
					UpdateDynamicDataToView(string.Empty);
					if (returnTask.isRelogin)
					{
						TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", string.Empty).Value, 2);
						return;
					}
					TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", string.Empty).Value, 2);
					return;
				}
				ClearDecomposeContext();
				UpdateDynamicDataToView(string.Empty);
				_decomposeUICtrl.StartCoroutine(DelayShowGetItem(3f, returnTask.Ack.ItemGet));
			};
			netTask.Start();
		}

		/// <summary>
		/// Blocks input and plays the tween for the given seconds (callers pass 3), then unblocks
		/// input, resets the tween and opens GetItemUITask with the received items.
		/// </summary>
		private IEnumerator DelayShowGetItem(float time, List<ProDropItemInfo> ItemList)
		{
			BlockUIInput();
			_decomposeUICtrl.playTweenEffect();
			yield return new WaitForSeconds(time);
			UnblockUIInput();
			_decomposeUICtrl.ResetTweenEffect();
			UITaskManager.Instance.StartUITask<GetItemUITask>(typeof(GetItemUITask).Name, (GetItemUITask getitemTask) =>
			{
				getitemTask.SetupForStart(ItemList, null);
			});
		}

		/// <summary>
		/// Needs a chosen card, otherwise shows a tip. Sends its CardInstanceId; both outcomes
		/// clear the reborn card and redraw. Unlike decomposition, success opens GetItemUITask at
		/// once, with no delay.
		/// </summary>
		private void OnRebornlConfirmButtonClick()
		{
			Debug.Log("DecomposeUITask::OnRebornlConfirmButtonClick");
			if (boc || state != TaskState.Running)
			{
				return;
			}
			OnUserGuideEnd();
			if (_cardForReborn == null)
			{
				TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("DecomposeUISelectRebornItemFirst", "DecomposeUISelectRebornItemFirst").Value, 2);
				return;
			}
			BlockUIInput();
			CardRebornNetTask netTask = new CardRebornNetTask(_cardForReborn.CardInstanceId);
			netTask.onStop += (Task task) =>
			{
				UnblockUIInput();
				CardRebornNetTask returnTask = task as CardRebornNetTask;
				if (!returnTask.isSuccess)
				{
					ClearRebornContext();
					UpdateDynamicDataToView(string.Empty);
					if (returnTask.isRelogin)
					{
						TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", string.Empty).Value, 2);
						return;
					}
					TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", string.Empty).Value, 2);
					return;
				}
				ClearRebornContext();
				UpdateDynamicDataToView(string.Empty);
				UITaskManager.Instance.StartUITask<GetItemUITask>(typeof(GetItemUITask).Name, (GetItemUITask getitemTask) =>
				{
					getitemTask.SetupForStart(returnTask.Ack.ItemGet, null);
				});
			};
			netTask.Start();
		}

		/// <summary>
		/// Pauses this task and opens the list task for the selected item type, checking equipment,
		/// then kongfu, and falling back to cards when nothing is selected. The order differs from
		/// the view's card-first order, but only one list can be non-empty. The list task's
		/// callback restarts this task in "Decompose" mode without resetting the selection.
		/// </summary>
		private void OnDecomposeItemSpriteClick(DecomposeItemUIController obj)
		{
			Debug.Log("DecomposeUITask::OnDecomposeItemSpriteClick");
			if (boc || state != TaskState.Running)
			{
				return;
			}
			OnUserGuideEnd();
			Pause();
			if (_equipItemList.Count != 0)
			{
				UITaskManager.Instance.StartUITask<EquipListUITask>(typeof(EquipListUITask).Name, (EquipListUITask listTask) =>
				{
					listTask.SetupForStartForDecomposeSelect(_equipItemList, true, () =>
					{
						UITaskManager.Instance.StartUITask<DecomposeUITask>(typeof(DecomposeUITask).Name, (DecomposeUITask decomposeTask) =>
						{
							decomposeTask.SetupForStart(false, "Decompose");
						});
					});
				});
			}
			else if (_kongfuItemList.Count != 0)
			{
				UITaskManager.Instance.StartUITask<KongfuListUITask>(typeof(KongfuListUITask).Name, (KongfuListUITask listTask) =>
				{
					listTask.SetupForStartForDecomposeSelect(_kongfuItemList, true, () =>
					{
						UITaskManager.Instance.StartUITask<DecomposeUITask>(typeof(DecomposeUITask).Name, (DecomposeUITask decomposeTask) =>
						{
							decomposeTask.SetupForStart(false, "Decompose");
						});
					});
				});
			}
			else
			{
				UITaskManager.Instance.StartUITask<CardListUITask>(typeof(CardListUITask).Name, (CardListUITask listTask) =>
				{
					listTask.SetupForStartForDecomposeSelect(_cardItemList, true, () =>
					{
						UITaskManager.Instance.StartUITask<DecomposeUITask>(typeof(DecomposeUITask).Name, (DecomposeUITask decomposeTask) =>
						{
							decomposeTask.SetupForStart(false, "Decompose");
						});
					});
				});
			}
		}

		/// <summary>
		/// Pauses and opens CardListUITask in reborn select mode; its callback restarts this task
		/// in "Reborn" mode with initCtx false.
		/// </summary>
		private void OnRebornItemSpriteClick(DecomposeItemUIController obj)
		{
			Debug.Log("DecomposeUITask::OnRebornItemSpriteClick");
			if (boc || state != TaskState.Running)
			{
				return;
			}
			OnUserGuideEnd();
			Pause();
			UITaskManager.Instance.StartUITask<CardListUITask>(typeof(CardListUITask).Name, (CardListUITask listTask) =>
			{
				listTask.SetupForStartForRebornSelect(true, () =>
				{
					UITaskManager.Instance.StartUITask<DecomposeUITask>(typeof(DecomposeUITask).Name, (DecomposeUITask decomposeTask) =>
					{
						decomposeTask.SetupForStart(false, "Reborn");
					});
				});
			});
		}

        /// <summary>
        /// First runs and clears any pending pause action, which ends the previous guide step.
        /// Then, if this task's guide location is set to activate on click, it launches that guide
        /// with input block and unblock callbacks and queues a new pause action for the next call.
        /// Each click handler calls this, so a step started by one click is paused at the next.
        /// </summary>
        protected override void OnUserGuideEnd ()
        {
          if (eventOnUserGuideEnd != null)
          {
            eventOnUserGuideEnd ();
            eventOnUserGuideEnd = null;
          }
          ConfUserGuideData guideData = UserGuideUITask.QueryUserGuide (UserGuideUITask.GetLocationByUITaskName (typeof(DecomposeUITask).Name));
          if (guideData != null && guideData.IsActivateByUIClicked)
          {
            Action onGuideStart = delegate {
              this.BlockUIInput ();
            };
            Action onGuideEnd = delegate {
              this.UnblockUIInput ();
            };
            UserGuideUITask.LaunchUserGuide (guideData, null, onGuideStart, onGuideEnd);
            this.eventOnUserGuideEnd += delegate {
              UITaskManager.Instance.PauseUITask ("UserGuideUITask");
            };
          }
        }

		/// <summary>
		/// Typed view of the base _uiCtrl; the getter yields null while _uiCtrl is not a
		/// DecomposeUIController, which is what the lookup in OnLoadResComplete checks.
		/// </summary>
		protected DecomposeUIController _decomposeUICtrl
		{
			get
			{
				return _uiCtrl as DecomposeUIController;
			}
			set
			{
				_uiCtrl = value;
			}
		}
	}
}
