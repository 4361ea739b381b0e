/*
 * Drives the mall screen's gacha view. It loads the MallUI layer, wires a MallUIController's
 * button events to handlers, and refreshes the draw counters and timers about once a second. A
 * draw goes through CheckGachaGold to confirm a free count, an item or enough gold, then sends a
 * MallGachaReqNetTask. On success it loads the atlases for the returned cards and hands them to
 * the controller for a one-card or ten-card presentation. UI input is blocked while the request
 * runs and, on success, stays blocked until the asset load finishes. Most handlers do nothing
 * while input is blocked or the task isn't Running. Guide steps queue pause actions in
 * eventOnUserGuideEnd, which OnUserGuideEnd fires and clears on each button press.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.CommonUtility;

namespace Quaterex.ProjectM.Tasks
{
	public class MallUITask : UITaskBaseWithLoading
	{
		/// <summary>
		/// Reads the inherited boc flag, which BlockUIInput and UnblockUIInput toggle around
		/// network and asset work; handlers check it before acting.
		/// </summary>
		bool IsUIInputBlocked { get { return boc; } }
		/// <summary>
		/// Sprite info for the last single draw, filled in OnGachaClick and given its atlas in
		/// OnGetOneFinished.
		/// </summary>
		SpriteInfo getOneNormalSpriteInfo;
		SpriteInfo getOneCutInSpriteInfo;
		/// <summary>
		/// Cards from the last ten-card draw, in server order; cleared at the start of each
		/// successful draw result.
		/// </summary>
		List<ClientCardInfo> tenGetCardInfoList = new List<ClientCardInfo>();
		ClientCardInfo getOneCardInfo;
		/// <summary>
		/// Type of the last successful draw; the again button reuses it, and CheckOneGetMode and
		/// OnGetOneFinished read it.
		/// </summary>
		GachaType LastGachType;
		/// <summary>
		/// Set by the again button so the next single-draw result uses the quick presentation;
		/// reset when that result is shown or the task resumes.
		/// </summary>
		bool isAgain;

		#region Ctor&OnStart&OnStop&OnPause
		public MallUITask() : base(typeof(MallUITask).Name)
		{

		}
		/// <summary>
		/// Pause actions queued when a user guide is launched from this screen; OnUserGuideEnd runs
		/// them once and then drops them.
		/// </summary>
		event Action eventOnUserGuideEnd;

		protected override bool OnStart()
		{
			Debug.Log("MallUITask::OnStart");
			return base.OnStart();
		}

		/// <summary>
		/// Clears the controller's context and drops queued guide actions before the base stop, so
		/// no stale guide pause fires later.
		/// </summary>
		protected override void OnStop()
		{
			Debug.Log("MallUITask::OnStop");

			if (_mallUIController != null)
			{
				_mallUIController.ClearContext();
			}

			eventOnUserGuideEnd = null;

			base.OnStop();
		}

		/// <summary>
		/// Resets isAgain so an again-press that never reached a result does not make the next draw
		/// use the quick presentation.
		/// </summary>
		protected override bool OnResume()
		{
			Debug.Log("MallUITask::OnResume");
			isAgain = false;
			return base.OnResume();
		}

		protected override void OnPause()
		{
			Debug.Log("MallUITask::OnPause");

			// Queued guide pauses are dropped rather than run when another task takes over the
			// screen.
			eventOnUserGuideEnd = null;

			base.OnPause();
		}
		#endregion

		#region Load
		protected override bool IsNeedReloadDynamicRes()
		{
			return true;
		}

		protected override bool IsNeedUpdateDynamicDataCache()
		{
			return true;
		}

		private string _mode;

		/// <summary>
		/// Must be called before the task starts: _mode decides which view
		/// UpdateDynamicDataToViewImpl shows, and _MallInfo feeds the gacha counters.
		/// </summary>
		public void SetupForStart(string mode)
		{
			_mode = mode;
			_MallInfo = GameClient.instance.playerContext.MallInfo;
		}

		protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
		{
			Debug.Log("MallUITask::StartLoadLayerRes");
			SceneManager sceneManager = SceneManager.instance;
			_uiLayer = sceneManager.FindOrCreateLayer("MallUI", ScreenLayerType.UI, ResourcePathHelper.GetResPath("MallUI"));
			// The handler stays subscribed until OnLayerLoadFinished sees a LoadOk event for this
			// layer.
			_uiLayer.events += OnLayerLoadFinished;
		}

		protected override void CollectAllSpriteForLoadDynamicRes(Dictionary<string, SpriteInfo> spriteDict)
		{

		}

		protected override void OnLayerLoadFinished(string layerName, string eventName, string param)
		{
			Debug.Log("MallUITask::OnLayerLoadFinished");
			// Unsubscribes only on a successful load of this layer while the task is not stopped;
			// other events still reach the base handler.
			if (layerName == _uiLayer.name && eventName == ScreenLayerEvent.LoadOk && state != TaskState.Stopped)
			{
				_uiLayer.events -= OnLayerLoadFinished;
			}

			base.OnLayerLoadFinished(layerName, eventName, param);
		}

		/// <summary>
		/// Runs after the layer has loaded. The controller lookup and event wiring happen only on
		/// the first call, so a reload does not subscribe the handlers twice.
		/// </summary>
		protected override void OnLoadResComplete()
		{
			Debug.Log("MallUITask::OnLoadResComplete");
			SceneManager.instance.PushStack(_uiLayer);

			if (_mallUIController == null)
			{
				var comps = _uiLayer.GetComponentsInChildren<MallUIController>(true);
				if (comps.Length == 0)
				{
					// Without the controller none of the handlers below can work, so loading stops
					// here.
					throw new Exception(("ShopUIController can not find"));
				}
				_mallUIController = comps[0];

				_mallUIController.EventOnMainUIButtonClick += this.OnUIMainUIButtonClick;
				_mallUIController.EventOnGachaButtonClick += OnGachaButtonClick;
				_mallUIController.EventOnItemButtonClick += OnItemButtonClick;
				_mallUIController.EventOnGiftButtonClick += OnGiftButtonClick;
				_mallUIController.EventOnRechargeButtonClick += OnRechargeButtonClick;
				_mallUIController.EventOnCommonGachaButtonClick += OnCommonGachaClick;
				_mallUIController.EventOnRareGachaButtonClick += OnRareGachaClick;
				_mallUIController.EventOnSuperRareGachaButtonClick += OnSuperRareGachaClick;
				_mallUIController.EventOnSuperRareGachaOneGetButtonClick += OnSuperRareGachaOneGetClick;
				_mallUIController.EventOnSuperRareGachaTenGetButtonClick += OnSuperRareGachaTenGetClick;
				_mallUIController.EventOnOneGetConfirmButtonClick += OnGetConfirmButtonClick;
				// The one-card and ten-card confirm buttons share one handler, which returns to
				// the gacha view.
				_mallUIController.EventOnTenGetConfirmButtonClick += OnGetConfirmButtonClick;
				_mallUIController.EventOnOneGetAgainButtonClick += OneGetAgainButtonClick;
				_mallUIController.EventOnCutSceneEnd += OnCutSceneEnd;
			}

			UpdateDynamicDataToView();

			// Input is unblocked only after the view has been filled, so no handler runs against
			// an empty view.
			UnblockUIInput();
		}

		protected override void UpdateDynamicDataToViewImpl(string param = "")
		{
			// Only "GambleCharacter" fills the gacha view; any other mode shows nothing here, but
			// the guide check below still runs.
			switch (_mode)
			{
				case "GambleCharacter":
					_mallUIController.ShowGacha();
					UpdateGachaUI();
					break;
			}

			var userGuideData = UserGuideUITask.QueryUserGuide(UserGuideUITask.GetLocationByUITaskName(typeof(MallUITask).Name));
			// Only guides that are triggered by loading start here; guides triggered by clicks are
			// started by OnUserGuideEnd.
			if (userGuideData != null && userGuideData.IsActivateByUILoading)
			{
				UserGuideUITask.LaunchUserGuide(userGuideData, null, () =>
				{
					BlockUIInput();
				}, () =>
				{
					UnblockUIInput();
				});
				// Queues a pause of the guide task for the next button press, so the guide closes
				// once the player acts.
				eventOnUserGuideEnd += () =>
				{
					UITaskManager.Instance.PauseUITask("UserGuideUITask");
				};
			}
		}
		#endregion

		#region GambleCharacter
		/// <summary>
		/// The config ids 1, 2 and 3 are the common, rare and super-rare gacha entries. Only the
		/// super-rare row also gets the player's count of its NeedItemId item.
		/// </summary>
		public void UpdateGachaUI()
		{
			var commonCharacterData = GameClient.instance.configLoader.GetGachaInfo(1);
			var rareCharacterData = GameClient.instance.configLoader.GetGachaInfo(2);
			var superRareData = GameClient.instance.configLoader.GetGachaInfo(3);

			_mallUIController.SetGoldMoney(GameClient.instance.playerContext.goldMoney);

			_mallUIController.CommonGachaRootCtrl.SetCommonGachaUI(_MallInfo.GachaCountLeft, _MallInfo.GachaCountAddNextTime, commonCharacterData);
			_mallUIController.RareGachaRootCtrl.SetRareGachaUI(_MallInfo.RareGachaCountLeft, _MallInfo.RareGachaCountAddNextTime, rareCharacterData);

			var itemCount = GameClient.instance.playerContext.GetItemCountById(superRareData.NeedItemId);
			_mallUIController.SuperRareGachaRootCtrl.SetSuperRareGachaUI(_MallInfo.SuperRareGachaCountLeft, _MallInfo.SuperRareGachaCountAddNextTime, superRareData, itemCount);
		}


		float lastTimeInfoUpdateTime = 0;
		protected override bool OnTick()
		{
			// Throttles the refresh to about once a second. For example, with the last update at
			// 10.0s, ticks at 10.5s and 11.0s skip, and a tick at 11.02s refreshes.
			if (Time.time - lastTimeInfoUpdateTime > 1)
			{
				lastTimeInfoUpdateTime = Time.time;
				UpdateGambleCharacterTime();
			}

			return true;
		}

		public void UpdateGambleCharacterTime()
		{
			var dateDict = GameClient.instance.playerContext.MallInfoGachaDate;
			// Ticks can arrive before the date dictionary or the controller exists; the refresh is
			// skipped until both are present.
			if (dateDict == null || _mallUIController == null)
			{
				return;
			}

			// The dictionary is indexed directly, so it must hold entries for all three gacha
			// types. The full counter refresh below also runs on every throttled tick.
			_mallUIController.CommonGachaRootCtrl.SetGachaTime(dateDict[GachaType.GachaType_Gacha]);
			_mallUIController.RareGachaRootCtrl.SetGachaTime(dateDict[GachaType.GachaType_RareGacha]);
			_mallUIController.SuperRareGachaRootCtrl.SetGachaTime(dateDict[GachaType.GachaType_SuperRareGacha]);
			UpdateGachaUI();
		}
		#endregion

		#region Props
		/// <summary>
		/// Returns null when the base _uiCtrl is not a MallUIController, which is how
		/// OnLoadResComplete knows it still has to look up the controller.
		/// </summary>
		protected MallUIController _mallUIController
		{
			get { return _uiCtrl as MallUIController; }
			set { _uiCtrl = value; }
		}

		/// <summary>
		/// Holds the sprite info for a ten-card draw, keyed by atlas path. Cards that share an
		/// atlas keep the first SpriteInfo added for that path.
		/// </summary>
		Dictionary<string, SpriteInfo> _spriteInfoDic = new Dictionary<string, SpriteInfo>();

		MallInfo _MallInfo;
		#endregion

		#region UI Event Handler
		protected override void OnUIMainUIButtonClick()
		{
			if (IsUIInputBlocked)
				return;

			if (state != TaskState.Running)
				return;
			PMCommonUtility.PlaySoundWithID("CommonButton");

			// Any pending guide is closed before this task stops, so its pause action does not
			// outlive the screen.
			OnUserGuideEnd();
			Stop();

			UITaskManager.Instance.StartUITask<MainSceneUITask>(typeof(MainSceneUITask).Name);
		}

		void OnRechargeButtonClick()
		{
			Debug.Log("MallUITask::OnRechargeButtonClick");
			if (IsUIInputBlocked || state != TaskState.Running)
			{
				return;
			}
			PMCommonUtility.PlaySoundWithID("CommonButton");
			OnUserGuideEnd();
			// This screen is paused, not stopped, so it can resume after the recharge screen
			// closes.
			Pause();

			UITaskManager.Instance.StartUITask<RechargeUITask>(typeof(RechargeUITask).Name, (uiTask) => {
				var task = uiTask as RechargeUITask;
				task.SetupForStart("Recharge", null);
			});
		}

		/// <summary>
		/// Has no blocked or state guard; it only logs.
		/// </summary>
		protected virtual void OnGachaButtonClick()
		{
			PMCommonUtility.PlaySoundWithID("CommonButton");
			OnUserGuideEnd();
			Debug.LogError(("ShopUI : OnGachaButtonClick"));
		}

		#region GiftBox & ItemBox 
		protected virtual void OnItemButtonClick()
		{
			OnMallItemListButtonClick(MallItemType.MallItemType_ITEM);
		}

		protected virtual void OnGiftButtonClick()
		{
			OnMallItemListButtonClick(MallItemType.MallItemType_GIFT);
		}

		/// <summary>
		/// Both the item and gift buttons come here. Input stays blocked until the list request
		/// finishes, and the list screen opens only on success, with mode "Item" or "Gift".
		/// </summary>
		internal void OnMallItemListButtonClick(MallItemType type)
		{
			Debug.Log("MallUITask::OnMallItemListButtonClick");
			if (IsUIInputBlocked || state != TaskState.Running)
			{
				return;
			}
			PMCommonUtility.PlaySoundWithID("CommonButton");
			OnUserGuideEnd();

			BlockUIInput();
			var netTask = new MallItemListReqNetTask(type);
			netTask.onStop += task =>
			{
				UnblockUIInput();
				var netTask2 = task as MallItemListReqNetTask;
				if (netTask2.isSuccess)
				{
					// Pausing inside the callback leaves the mall on screen if the request fails.
					Pause();
					var mode = "Item";
					if (type == MallItemType.MallItemType_GIFT)
					{
						mode = "Gift";
					}
					UITaskManager.Instance.StartUITask<MallItemGiftListUITask>(typeof(MallItemGiftListUITask).Name, uiTask =>
					{
						uiTask.SetupForStart(mode);
					});

					return;
				}
				else
				{
					// A relogin failure gets its own tip; every other failure shows the generic
					// net-failure text.
					if (netTask2.isRelogin)
					{
						TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", string.Empty).Value, 2);
					}
					else
					{
						TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", string.Empty).Value, 2);
					}

					return;
				}
			};
			netTask.Start();
		}
		#endregion

		#region Gacha
		void OnCommonGachaClick()
		{
			Debug.Log("MallUITask::OnCommonGachaClick");
			if (IsUIInputBlocked || state != TaskState.Running)
			{
				return;
			}
			PMCommonUtility.PlaySoundWithID("CommonButton");
			OnUserGuideEnd();
			OnGachaClick(GachaType.GachaType_Gacha);
		}

		void OnRareGachaClick()
		{
			Debug.Log("MallUITask::OnRareGachaClick");
			if (IsUIInputBlocked || state != TaskState.Running)
			{
				return;
			}
			PMCommonUtility.PlaySoundWithID("CommonButton");
			OnUserGuideEnd();
			OnGachaClick(GachaType.GachaType_RareGacha);
		}

		/// <summary>
		/// Has no blocked or state guard. The player's bjLevel must reach the configured level for
		/// the gacha function before the super-rare dialog opens.
		/// </summary>
		void OnSuperRareGachaClick()
		{
			PMCommonUtility.PlaySoundWithID("CommonButton");
			OnUserGuideEnd();

			var _LevelRequire = LogicDataHelper.ConfigDataLoader.GetMainSceneUIFunctionLevelRequirement(UIFunctionType.UIFunctionType_Gacha);
			if (GameClient.instance.playerContext.bjLevel < _LevelRequire.NeedLevel)
			{
				TipsBoxTask.Show(_LevelRequire.LowerLevelInfo, 2);
				return;
			}
			_mallUIController.ShowSuperRareGachDlg(true);

			// The dialog has its own guide location, so its guide can start when it opens.
			var userGuideData = UserGuideUITask.QueryUserGuide(UserGuideUITask.GetLocationByUITaskName("SuperRareGachaDlg"));
			if (userGuideData != null && userGuideData.IsActivateByUILoading)
			{
				UserGuideUITask.LaunchUserGuide(userGuideData, null, () =>
				{
					BlockUIInput();
				}, () =>
				{
					UnblockUIInput();
				});
				eventOnUserGuideEnd += () =>
				{
					UITaskManager.Instance.PauseUITask("UserGuideUITask");
				};
			}
		}

		void OnSuperRareGachaOneGetClick()
		{
			Debug.Log("MallUITask::OnSuperRareGachaOneGetClick");
			if (IsUIInputBlocked || state != TaskState.Running)
			{
				return;
			}
			OnUserGuideEnd();
			var _superRareData = GameClient.instance.configLoader.GetGachaInfo(3);
			OnGachaClick(GachaType.GachaType_SuperRareGacha);
		}

		/// <summary>
		/// The same super-rare path as the single draw, but with isContinuousGacha set, so the
		/// ten-draw gold price applies.
		/// </summary>
		void OnSuperRareGachaTenGetClick()
		{
			Debug.Log("MallUITask::OnSuperRareGachaOneGetClick");
			if (IsUIInputBlocked || state != TaskState.Running)
			{
				return;
			}
			OnUserGuideEnd();
			var _superRareData = GameClient.instance.configLoader.GetGachaInfo(3);
			OnGachaClick(GachaType.GachaType_SuperRareGacha, true);
		}

		/// <summary>
		/// Returns whether the draw may be sent. A false result has already shown a tip or the
		/// lack-money box. Common draws never cost gold here: they pass unless MallInfo exists and
		/// has no free count left.
		/// </summary>
		bool CheckGachaGold(GachaType type, bool isContinuousGacha)
		{
			if (type == GachaType.GachaType_Gacha)
			{
				if (GameClient.instance.playerContext.MallInfo != null && GameClient.instance.playerContext.MallInfo.GachaCountLeft <= 0)
				{
					TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GachaFreeNumOut", string.Empty).Value, 2);
					return false;
				}
				else
				{
					return true;
				}
			}
			else if (type == GachaType.GachaType_RareGacha)
			{
				// Rare draws use a free count first and fall back to the configured NeedGold.
				if (GameClient.instance.playerContext.MallInfo.RareGachaCountLeft > 0)
				{
					return true;
				}
				return CheckGold(GameClient.instance.configLoader.GetGachaInfo((int)type).NeedGold);
			}
			else
			{
				var gachaInfo = GameClient.instance.configLoader.GetGachaInfo((int)GachaType.GachaType_SuperRareGacha);
				var itemCount = GameClient.instance.playerContext.GetItemCountById(gachaInfo.NeedItemId);

				// The ten-draw price comes from a configurable constant; a single draw uses the
				// gacha entry's NeedGold.
				var needGold = isContinuousGacha ? LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_SRGachaTenDrawGoldCost).Value : gachaInfo.NeedGold;

				if (isContinuousGacha) // 十连抽扣钻货币
				{
					return CheckGold(needGold);
				}
				else // 单抽扣道具或钻货币
				{
					// A single super-rare draw checks its sources in order: free count, then item,
					// then gold. For example, with 0 free and 2 items it passes without checking
					// gold.
					var freeNum = GameClient.instance.playerContext.MallInfo.SuperRareGachaCountLeft;
					if (freeNum > 0)
					{
						return true;
					}
					if (itemCount > 0)
					{
						return true;
					}
					return CheckGold(needGold);
				}
			}
		}

		/// <summary>
		/// Returns false and opens the lack-money box when goldMoney is below the price, passing it
		/// two callbacks: one restarts this task in "GambleCharacter" mode and one pauses it.
		/// </summary>
		bool CheckGold(int needGold)
		{
			if (GameClient.instance.playerContext.goldMoney < needGold)
			{
				UITaskManager.Instance.StartUITask<LackMoneyMsgBoxUITask>(typeof(LackMoneyMsgBoxUITask).Name, (task) =>
				{
					task.SetupForStart(() =>
					{
						UITaskManager.Instance.StartUITask<MallUITask>(typeof(MallUITask).Name, (uiTask) =>
						{
							var task2 = uiTask as MallUITask;
							task2.SetupForStart("GambleCharacter");
						});
					}, () =>
					{
						Pause();
					});
				});

				return false;
			}
			else
			{
				return true;
			}
		}

		/// <summary>
		/// Shared by every draw button and by the again button. The cost check runs before the
		/// sound and before input is blocked, so a rejected draw does not lock the screen.
		/// </summary>
		void OnGachaClick(GachaType gachaType, bool isContinuousGacha = false)
		{
			Debug.Log("MallUITask :: OnGachaClick");
			if (IsUIInputBlocked || state != TaskState.Running)
			{
				return;
			}

			if (!CheckGachaGold(gachaType, isContinuousGacha))
			{
				return;
			}

			PMCommonUtility.PlaySoundWithID("CommonButton");
			OnUserGuideEnd();

			BlockUIInput();
			var netTask = new MallGachaReqNetTask();
			netTask.gachaType = gachaType;
			netTask.isContinuousGacha = isContinuousGacha;

			netTask.onStop += task =>
			{
				// Unblocked first so a failed request leaves the screen usable; a success blocks
				// input again below until the assets finish loading.
				UnblockUIInput();
				var netTask2 = task as MallGachaReqNetTask;
				if (netTask2.isSuccess)
				{
					LastGachType = gachaType;

					var dict = new Dictionary<string, UnityEngine.Object>();
					var needLoadAtlas = new HashSet<string>();

					// Both result holders are reset so a ten-card draw shows none of the previous
					// draw's cards.
					_spriteInfoDic.Clear();
					tenGetCardInfoList.Clear();

					// Ten or more returned ids take the ten-card path; any smaller count uses only
					// the first id.
					if (netTask2.Msg.CardInsIdList.Count >= 10)
					{
						foreach (var id in netTask2.Msg.CardInsIdList)
						{
							// Ids come as strings and are parsed to UInt64 to look up cards the
							// player context already holds.
							var info = GameClient.instance.playerContext.GetClientCardInfoById(UInt64.Parse(id));
							tenGetCardInfoList.Add(info);

							var normalSpriteInfo = new SpriteInfo(info.confCardPictureInfo.NormalPicRes);
							var cutInSpriteInfo = new SpriteInfo(info.confCardPictureInfo.BattleCutInRes);

							// Each atlas path is recorded once, so the load set has no duplicates
							// even when several cards share an atlas.
							if (!_spriteInfoDic.ContainsKey(normalSpriteInfo.atlasPath))
							{
								_spriteInfoDic.Add(normalSpriteInfo.atlasPath, normalSpriteInfo);
								needLoadAtlas.Add(normalSpriteInfo.atlasPath);
							}
							if (!_spriteInfoDic.ContainsKey(cutInSpriteInfo.atlasPath))
							{
								_spriteInfoDic.Add(cutInSpriteInfo.atlasPath, cutInSpriteInfo);
								needLoadAtlas.Add(cutInSpriteInfo.atlasPath);
							}
						}
						var loadAssetstask = new LoadAssetsTask(null, needLoadAtlas, dict);
						// OnGetTenFinished resolves the atlases once this load task stops.
						loadAssetstask.onStop += OnGetTenFinished;
					}
					else
					{
						var cardInstanceId = netTask2.Msg.CardInsIdList[0];
						var card1InstnaceId = UInt64.Parse(cardInstanceId);
						var getInfo = GameClient.instance.playerContext.GetClientCardInfoById(card1InstnaceId);
						getOneCardInfo = getInfo;

						getOneNormalSpriteInfo = new SpriteInfo(getInfo.confCardPictureInfo.NormalPicRes);
						needLoadAtlas.Add(getOneNormalSpriteInfo.atlasPath);

						getOneCutInSpriteInfo = new SpriteInfo(getInfo.confCardPictureInfo.BattleCutInRes);
						needLoadAtlas.Add(getOneCutInSpriteInfo.atlasPath);


						var loadAssetstask = new LoadAssetsTask(null, needLoadAtlas, dict);
						loadAssetstask.onStop += OnGetOneFinished;
					}
					// Input is unblocked again in OnGetOneFinished or OnGetTenFinished.
					BlockUIInput();
				}
				else
				{
					if (netTask2.isRelogin)
					{
						TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", string.Empty).Value, 2);
					}
					else
					{
						TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", string.Empty).Value, 2);
					}
				}
			};
			netTask.Start();
		}

		/// <summary>
		/// Returns from a one-card or ten-card result to the gacha view.
		/// </summary>
		public void OnGetConfirmButtonClick()
		{
			PMCommonUtility.PlaySoundWithID("CommonButton");
			OnUserGuideEnd();
			_mallUIController.ShowGacha();
		}

		public void OneGetAgainButtonClick()
		{
			PMCommonUtility.PlaySoundWithID("CommonButton");
			OnUserGuideEnd();
			isAgain = true;
			// Always a single draw of the last type, even after a ten-card draw; a rejected cost
			// check leaves isAgain set until the next single result or a resume.
			OnGachaClick(LastGachType);
		}

		/// <summary>
		/// When the draw cut scene ends, the guide for the cut-scene location can start, using the
		/// same launch and pause wiring as the screen's load-triggered guide.
		/// </summary>
		void OnCutSceneEnd()
		{
			var userGuideData = UserGuideUITask.QueryUserGuide(UserGuideUITask.GetLocationByUITaskName("GacheCutSceneUI"));
			if (userGuideData != null && userGuideData.IsActivateByUILoading)
			{
				UserGuideUITask.LaunchUserGuide(userGuideData, null, () =>
				{
					BlockUIInput();
				}, () =>
				{
					UnblockUIInput();
				});
				eventOnUserGuideEnd += () =>
				{
					UITaskManager.Instance.PauseUITask("UserGuideUITask");
				};
			}
		}
		#endregion

		/// <summary>
		/// Refreshes the counters first, then gives both sprite infos their atlases. Lookup
		/// failures are logged, and the method does not return early on them.
		/// </summary>
		void OnGetOneFinished(Task task)
		{
			UnblockUIInput();
			UpdateDynamicDataToView();

			var loadAssetsTask = task as LoadAssetsTask;
			if (loadAssetsTask == null)
			{
				Debug.LogError(("Unexpected task."));
				return;
			}

			UnityEngine.Object asset = null;
			var result = loadAssetsTask.loadedAssets.TryGetValue(getOneNormalSpriteInfo.atlasPath, out asset);
			if (!result)
			{
				Debug.LogError(("loadedAssets.TryGetValue fail"), getOneNormalSpriteInfo.atlasPath);
			}
			var go = asset as GameObject;
			if (go == null)
			{
				Debug.LogError(("Can't get gameobject from asset "), getOneNormalSpriteInfo.atlasPath);
			}
			var atlas = go.GetComponent<UIAtlas>();
			if (atlas == null)
			{
				Debug.LogError(("Can't get UIAtlas from gameobject "), getOneNormalSpriteInfo.atlasPath);
			}
			getOneNormalSpriteInfo.atlas = atlas;

			result = loadAssetsTask.loadedAssets.TryGetValue(getOneCutInSpriteInfo.atlasPath, out asset);
			if (!result)
			{
				Debug.LogError(("loadedAssets.TryGetValue fail"), getOneCutInSpriteInfo.atlasPath);
			}
			go = asset as GameObject;
			if (go == null)
			{
				Debug.LogError(("Can't get gameobject from asset "), getOneCutInSpriteInfo.atlasPath);
			}
			atlas = go.GetComponent<UIAtlas>();
			if (atlas == null)
			{
				Debug.LogError(("Can't get UIAtlas from gameobject "), getOneCutInSpriteInfo.atlasPath);
			}
			getOneCutInSpriteInfo.atlas = atlas;

			// isAgain picks the quick presentation once and is cleared so the next draw uses the
			// normal one.
			if (isAgain)
			{				
				isAgain = false;
				_mallUIController.ShowOneGetQuick(getOneCardInfo, getOneNormalSpriteInfo, getOneCutInSpriteInfo);
			}
			else
			{
				_mallUIController.ShowOneGet(getOneCardInfo, getOneNormalSpriteInfo, getOneCutInSpriteInfo);
			}

			// The result panel's mode and gold price follow the last draw type, so the again
			// button shows the cost the next draw would have.
			_mallUIController.CutSceneCtrl.OneGachaGetCtrl.SwitchMode(CheckOneGetMode());
			_mallUIController.CutSceneCtrl.OneGachaGetCtrl.SetNeedGold(GameClient.instance.configLoader.GetGachaInfo((int)LastGachType).NeedGold);
		}

		void OnGetTenFinished(Task task)
		{
			UnblockUIInput();
			UpdateDynamicDataToView();

			var loadAssetsTask = task as LoadAssetsTask;
			if (loadAssetsTask == null)
			{
				Debug.LogError(("Unexpected task."));
				return;
			}

			// An entry whose atlas can't be resolved is logged and skipped, keeping its atlas
			// unset, while the remaining entries are still filled.
			foreach (var spriteInfo in _spriteInfoDic)
			{
				UnityEngine.Object asset = null;
				var result = loadAssetsTask.loadedAssets.TryGetValue(spriteInfo.Value.atlasPath, out asset);
				if (!result)
				{
					Debug.LogError(("loadedAssets.TryGetValue fail"), spriteInfo.Key);
					continue;
				}
				var go = asset as GameObject;
				if (go == null)
				{
					Debug.LogError(("Can't get gameobject from asset "), spriteInfo.Key);
					continue;
				}
				var atlas = go.GetComponent<UIAtlas>();
				if (atlas == null)
				{
					Debug.LogError(("Can't get UIAtlas from gameobject "), spriteInfo.Key);
					continue;
				}
				spriteInfo.Value.atlas = atlas;
			}

			_mallUIController.ShowTenGet(tenGetCardInfoList, _spriteInfoDic);
		}

		/// <summary>
		/// Returns the cost mode for another draw of LastGachType. For example, a rare draw with 0
		/// free gives "Gold". A common draw with no free count gives "None", since common draws
		/// have no paid path.
		/// </summary>
		public string CheckOneGetMode()
		{
			var gachaInfo = GameClient.instance.configLoader.GetGachaInfo((int)GachaType.GachaType_SuperRareGacha);
			var commonCount = GameClient.instance.playerContext.MallInfo.GachaCountLeft;
			var rareCount = GameClient.instance.playerContext.MallInfo.RareGachaCountLeft;
			var superCount = GameClient.instance.playerContext.MallInfo.SuperRareGachaCountLeft;
			var itemCount = GameClient.instance.playerContext.GetItemCountById(gachaInfo.NeedItemId);

			switch (LastGachType)
			{
				case GachaType.GachaType_Gacha:
					if (commonCount > 0)
						return "Free";
					else
						return "None";
				case GachaType.GachaType_RareGacha:
					if (rareCount > 0)
						return "Free";
					else
						return "Gold";
				case GachaType.GachaType_SuperRareGacha:
					if (superCount > 0)
						return "Free";
					else if (itemCount > 0)
						return "Item";
					else
						return "Gold";
				default:
					return "None";
			}
		}
		#endregion
		
		/// <summary>
		/// Every button press calls this. It first runs and clears the queued guide pauses, then
		/// starts a click-triggered guide for this screen if one applies and queues a pause for it.
		/// </summary>
		protected override void OnUserGuideEnd()
		{
			if (eventOnUserGuideEnd != null)
			{
				eventOnUserGuideEnd();
				eventOnUserGuideEnd = null;
			}
			var userGuideData = UserGuideUITask.QueryUserGuide(UserGuideUITask.GetLocationByUITaskName(typeof(MallUITask).Name));
			if (userGuideData != null && userGuideData.IsActivateByUIClicked)
			{
				UserGuideUITask.LaunchUserGuide(userGuideData, null, () =>
				{
					BlockUIInput();
				}, () =>
				{
					UnblockUIInput();
				});
				eventOnUserGuideEnd += () =>
				{
					UITaskManager.Instance.PauseUITask("UserGuideUITask");
				};
			}
		}
	}
}
