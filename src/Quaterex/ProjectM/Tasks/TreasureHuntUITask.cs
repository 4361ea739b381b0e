/*
 * Drives the treasure-hunt board screen: it loads its UI layer and step sprites, fills the
 * controller from the player's treasure-hunt context, and turns button clicks into network tasks.
 * Move and refresh handlers block input, start a net task, and on success set one of the update
 * flags before asking the base class to update the view. UpdateDynamicDataToViewImpl reads those
 * flags to choose between a full redraw, a one-step animation, a ten-step jump or a refresh
 * effect. The base task drives loading, the cache-timestamp check and the tick. A one-shot
 * user-guide callback is shared by most handlers through OnUserGuideEnd.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.CommonUtility;

namespace Quaterex.ProjectM.Tasks
{
	/// <summary>
	/// UI task whose base class handles layer loading, sprite loading and the dynamic-data refresh
	/// cycle; this class supplies the treasure-hunt parts of each step.
	/// </summary>
	internal class TreasureHuntUITask : UITaskBaseWithLoading
	{
		/// <summary>
		/// Reads the base class's boc flag; every click handler returns early while it is true.
		/// </summary>
		bool IsLoading { get { return boc; } }
		public TreasureHuntUITask() : base(typeof(TreasureHuntUITask).Name) {}
		
		/// <summary>
		/// Copy of the context timestamp taken when the cache was last updated; the base compares
		/// it with the live value to decide whether the cache is stale.
		/// </summary>
		private DateTime _lastTreasureHuntStepCtxUpdateTime = DateTime.MinValue;
		/// <summary>
		/// One-shot action queued when a user guide is launched; OnUserGuideEnd runs and clears it,
		/// while OnStop and OnResume drop it without running it.
		/// </summary>
		private event Action eventOnUserGuideEnd = null;
		
		/// <summary>
		/// Alias for the base _uiLayer, so the base and this class share one layer reference.
		/// </summary>
		private QuaterexScreenLayer _treasureHuntUILayer {get{return _uiLayer;} set{_uiLayer = value;}}
		/// <summary>
		/// Alias for the base _uiCtrl; the cast gives null if no controller is set yet or it is
		/// another type, and OnLoadResComplete relies on that null.
		/// </summary>
		private TreasureHuntUIController _treasureHuntUIController {get {return _uiCtrl as TreasureHuntUIController;} set {_uiCtrl = value;}}
		
		/// <summary>
		/// When set through SetupForStart, the next view update does a full InitSteps instead of an
		/// incremental one.
		/// </summary>
		private bool _needUpdateViewByStart = false;
		/// <summary>
		/// Set by UpdateDynamicDataCacheImpl after new context data arrives; the one-step animation
		/// callback consumes it to decide whether to rebuild the board.
		/// </summary>
		private bool isNeedUpdateStepsToView = false;
		/// <summary>
		/// The view-update branches check the start flag first, then the 1-move flag, the 10-move
		/// flag and the refresh flag; only the first set flag is handled and cleared in a given
		/// update.
		/// </summary>
		private bool _isUpdateViewFor1Move = false;
		private bool _isUpdateViewFor10Move = false;
		private bool _isUpdateViewForRefresh = false;
		/// <summary>
		/// Last successful move net task, kept so the view update can show the items that move
		/// produced.
		/// </summary>
		private OnTreasureHuntStepMoveNetTask _currMoveNetTesk = null;
		
		/// <summary>
		/// Name of the task that opened this screen; the return button uses it to choose where to
		/// go.
		/// </summary>
		private string _srcTaskName = null;
		
		/// <summary>
		/// Call before the task starts; a later call replaces both values.
		/// </summary>
		public void SetupForStart(bool needUpdateViewByStart, string srcTaskName = null)
		{
			_needUpdateViewByStart = needUpdateViewByStart;
			_srcTaskName = srcTaskName;
		}
		
		protected override bool OnStart ()
		{
			Debug.Log("TreasureHuntUITask::OnStart");
			
			return base.OnStart();
		}
		
		protected override void OnStop ()
		{
			Debug.Log("TreasureHuntUITask::OnStop");
			
			eventOnUserGuideEnd = null;
			
			base.OnStop ();
		}
		
		protected override bool OnResume ()
		{
			Debug.Log("TreasureHuntUITask::OnResume");
			
			eventOnUserGuideEnd = null;
			
			return base.OnResume ();
		}
		
		protected override void OnPause ()
		{
			Debug.Log("TreasureHuntUITask::OnPause");
			
			base.OnPause ();
		}
		
		/// <summary>
		/// Time.time value of the last countdown update; OnTick uses it to update the timer at most
		/// once per second.
		/// </summary>
		float _lastTickTime = 0.0f;
		
		/// <summary>
		/// Runs after the layer resources load. The controller is looked up and handlers are
		/// subscribed only when it is still null, so a resumed task does not subscribe them twice.
		/// </summary>
		protected override void OnLoadResComplete()
		{
			Debug.Log("TreasureHuntUITask::OnLoadResComplete");
			
			SceneManager.instance.PushStack(_uiLayer);
			
			if(_treasureHuntUIController == null)
			{
				TreasureHuntUIController[] components = _uiLayer.GetComponentsInChildren<TreasureHuntUIController>(true);
				if (components.Length == 0 )
				{
					// A layer without the controller cannot work, so loading fails loudly.
					throw new System.Exception("TreasureHuntUIController can not find");
				}
				_treasureHuntUIController = components[0];
				
				_treasureHuntUIController.EventOnMainSceneButtonClick += OnUIMainUIButtonClick;
				_treasureHuntUIController.EventOnReturnButtonClick += OnReturnButtonClick;
				_treasureHuntUIController.EventOnExplainButtonClick += OnExplainButtonClick;
				_treasureHuntUIController.EventOnDlgTitleCloseButtonClick += OnDlgTitleCloseButtonClick;
				_treasureHuntUIController.EventOnTodayCollectButtonClick += OnTodayCollectButtonClick;
				
				_treasureHuntUIController.EventOnAdvanceButtonClick += OnAdvanceButtonClick;
				_treasureHuntUIController.EventOnAdvanceX10ButtonClick += OnAdvanceX10ButtonClick;
				_treasureHuntUIController.EventFoodAdvanceX10ButtonClick += OnFoodAdvanceX10ButtonClick;
				
				_treasureHuntUIController.EventOnRefreshButtonClick += OnRefreshButtonClick;
				
				_treasureHuntUIController.EventOnSpriteClick += OnSpriteClick;
			}
			
			// Applies the stored update parameter so the first view matches the current context
			// before input is unblocked.
			UpdateDynamicDataToView(_storedUpdateViewParam);
			
			UnblockUIInput();
		}
		
		/// <summary>
		/// Finds or creates the shared layer under a fixed name and adds the base's callback to the
		/// layer's events.
		/// </summary>
		protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
		{
			SceneManager sceneMgr = SceneManager.instance;
			_treasureHuntUILayer = sceneMgr.FindOrCreateLayer("TreasureHuntUIPrefab", ScreenLayerType.UI, new string[] {
					ResourcePathHelper.GetResPath("TreasureHuntUIPrefab"),
				});
			_treasureHuntUILayer.events += OnLayerLoadFinished;
		}
		
		/// <summary>
		/// Returns true as soon as any step's sprite name is missing from the loaded sprite cache.
		/// Steps with no sprite name are skipped, and a missing context returns false, so no reload
		/// happens.
		/// </summary>
		protected override bool IsNeedReloadDynamicRes()
		{
			PlayerContext.TreasureHuntContext ctx = GameClient.instance.playerContext.treasureHuntContext;
			
			if (ctx == null)
			{
				Debug.LogError("Not have TreasureHuntContext");
				return false;
			}
			
			foreach (ConfTreasureHuntCheckerboardInfo step in ctx.StepList)
			{
				string currStepSpriteName = null;
				string currStepRewardEventSpriteName = null;
				string currStepitemInfoText = null;
				bool isNeedReturnItemsDetailInfoData = false;
				PlayerContext.GetDetailFromConfTreasureHuntCheckerboardInfo(step, ctx.RewardItemType, ctx.RewardItemId, out currStepSpriteName, out currStepRewardEventSpriteName, out currStepitemInfoText, ref isNeedReturnItemsDetailInfoData);
				if (currStepSpriteName != null && !_spriteDict.ContainsKey(currStepSpriteName))
				{
					return true;
				}
			}
			
			return false;
		}
		
		protected override bool IsNeedUpdateDynamicDataCache()
		{
			// Equal timestamps mean the context has not changed since the last cache update.
			return _lastTreasureHuntStepCtxUpdateTime != GameClient.instance.playerContext.LastTreasureHuntStepCtxUpdateTime;
		}		
		
		/// <summary>
		/// Adds one SpriteInfo per distinct step sprite name to the dictionary the base loads.
		/// Duplicate names are skipped, and steps whose details give no sprite name are logged by
		/// ID and not added.
		/// </summary>
		protected override void CollectAllSpriteForLoadDynamicRes(Dictionary<string, SpriteInfo> spriteDict)
		{
			PlayerContext.TreasureHuntContext ctx = GameClient.instance.playerContext.treasureHuntContext;
			
			if (ctx == null)
			{
				Debug.LogError("Not have TreasureHuntContext");
				return;
			}
			
			for (int i = 0; i < ctx.StepList.Count; ++i)
			{
				ConfTreasureHuntCheckerboardInfo step = ctx.StepList[i];
				
				string currStepSpriteName = null;
				string currStepRewardEventSpriteName = null;
				string currStepitemInfoText = null;
				bool isNeedReturnItemsDetailInfoData = false;
				PlayerContext.GetDetailFromConfTreasureHuntCheckerboardInfo(step, ctx.RewardItemType, ctx.RewardItemId, out currStepSpriteName, out currStepRewardEventSpriteName, out currStepitemInfoText, ref isNeedReturnItemsDetailInfoData);
				
				if (currStepSpriteName != null)
				{
					if (!spriteDict.ContainsKey(currStepSpriteName))
					{
						spriteDict.Add(currStepSpriteName, new SpriteInfo(currStepSpriteName) );
					}
				}
				else
				{
					Debug.LogError("TreasureHuntUITask::CollectAllSpriteForLoadDynamicRes GetDetailFromConfTreasureHuntCheckerboardInfo fail currentstepConfInfo = " + step.ID);
				}
			}
		}
		
		/// <summary>
		/// Applies the current context to the controller. The branch is chosen by the flags, and
		/// the labels after the branches are updated on every call.
		/// </summary>
		protected override void UpdateDynamicDataToViewImpl(string param = "")
		{
			PlayerContext.TreasureHuntContext ctx = GameClient.instance.playerContext.treasureHuntContext;
			
			if(_needUpdateViewByStart)
			{
				_needUpdateViewByStart = false;
				
				// Full rebuild: board, selected step and reward panel are all set directly, with
				// no animation.
				_treasureHuntUIController.InitSteps(ctx.StepList, ctx.RewardItemType, ctx.RewardItemId, ctx.CurrentStep, ctx.CurrentFood, _spriteDict);
				_treasureHuntUIController.SetCurrentStepSelected(ctx.CurrentStep);
				_treasureHuntUIController.SetTreasureItemInfo(ctx.RewardItemType, ctx.RewardItemId, _spriteDict, ctx.CurrentFood);
			}
			else if(_isUpdateViewFor1Move)
			{
				_isUpdateViewFor1Move = false;
				
				// Input stays blocked until the step animation's completion callback unblocks it.
				BlockUIInput();
				
				// Animates from LastStep to CurrentStep. The follow-up tips and reward display run
				// only after the animation completes.
				_treasureHuntUIController.SetCurrentStepSelectedAnimation(ctx.LastStep, GameClient.instance.playerContext.treasureHuntContext.CurrentStep, () => {
					UnblockUIInput();
					
					if (GameClient.instance.playerContext.treasureHuntContext.CurrentStep == 0)//角色进入标局时
					{
						TipsBoxTask.Show(
							LogicDataHelper.ConfigDataLoader.GetStringTableInfo("TreasureHunt_EnterBiaoju", "TreasureHunt_EnterBiaoju").Value);
						
						// The board is rebuilt only if this update came after dynamic resources
						// loaded or the cache changed since the last rebuild; the flag is cleared
						// so a later move does not rebuild again.
						if(param.Contains(UITaskBase.UVParam_DyResLoaded) || isNeedUpdateStepsToView)
						{
							isNeedUpdateStepsToView = false;
							
							_treasureHuntUIController.StartUpdateSetpsEffect(()=>{
								_treasureHuntUIController.InitSteps(ctx.StepList, ctx.RewardItemType, ctx.RewardItemId, ctx.CurrentStep, ctx.CurrentFood, _spriteDict);});
						}
					}
					else
					{
						// Items from the move open the item-gain screen; with no items, the
						// description of the step landed on is shown as a tip.
						if(_currMoveNetTesk.ItemList.Count > 0)
						{
							UITaskManager.Instance.StartUITask<GetItemUITask>(typeof(GetItemUITask).Name, (getItemTask) => {
								getItemTask.SetupForStart(_currMoveNetTesk.ItemList);
							});
						}
						else
						{
							ConfTreasureHuntCheckerboardInfo confInfo = GameClient.instance.playerContext.treasureHuntContext.GetCheckerboardInfoByStep(GameClient.instance.playerContext.treasureHuntContext.CurrentStep);
							TipsBoxTask.Show(confInfo.Desc);
						}
					}
					
					_treasureHuntUIController.SetTreasureItemInfo(ctx.RewardItemType, ctx.RewardItemId, _spriteDict, ctx.CurrentFood);
				});
			}
			else if(_isUpdateViewFor10Move)
			{
				// A ten-step move does no animation: it jumps the selection, shows any items, then
				// rebuilds the board inside the update effect.
				_isUpdateViewFor10Move = false;
				
				_treasureHuntUIController.SetCurrentStepSelected(ctx.CurrentStep);
				
				if(_currMoveNetTesk.ItemList.Count > 0)
				{
					UITaskManager.Instance.StartUITask<GetItemUITask>(typeof(GetItemUITask).Name, (getItemTask) => {
						getItemTask.SetupForStart(_currMoveNetTesk.ItemList);
					});
				}
				
				_treasureHuntUIController.StartUpdateSetpsEffect(() => {
					_treasureHuntUIController.InitSteps(ctx.StepList, ctx.RewardItemType, ctx.RewardItemId, ctx.CurrentStep, ctx.CurrentFood, _spriteDict);
				});
			}
			else if(_isUpdateViewForRefresh)
			{
				_isUpdateViewForRefresh = false;
				
				_treasureHuntUIController.SetCurrentStepSelected(ctx.CurrentStep);
				
				// A refresh keeps the current step and rebuilds the board with the newly generated
				// steps inside the update effect.
				_treasureHuntUIController.StartUpdateSetpsEffect(() => {_treasureHuntUIController.InitSteps(ctx.StepList, ctx.RewardItemType, ctx.RewardItemId, ctx.CurrentStep, ctx.CurrentFood, _spriteDict); });
			}
			
			_treasureHuntUIController.SetFoodAmountValueLabe(ctx.CurrentFood.ToString());
			
			// With food left, the controller shows the food cost mode; at zero food it shows the
			// other mode.
			_treasureHuntUIController.SwitchCostMode(ctx.CurrentFood > 0);
			
			_treasureHuntUIController.SetCurrGoldValueLabel(GameClient.instance.playerContext.goldMoney.ToString());
			_treasureHuntUIController.SetFreeRefreshNum(ctx.FreeRefreshNumLeft);
			
			// The food ten-move button is enabled only with at least 10 food, the same check
			// AdvanceButtonClick uses.
			_treasureHuntUIController.SetFoodMove10ButtonState(GameClient.instance.playerContext.treasureHuntContext.CurrentFood >= 10);
			
			// A guide for this screen that starts on UI load is launched here, with its block and
			// unblock callbacks; pausing the guide task is queued for the next OnUserGuideEnd.
			ConfUserGuideData guideData = UserGuideUITask.QueryUserGuide(UserGuideUITask.GetLocationByUITaskName(typeof(TreasureHuntUITask).Name));
			if (guideData != null && guideData.IsActivateByUILoading)
			{
				UserGuideUITask.LaunchUserGuide(guideData,null,()=>{BlockUIInput();},() => {UnblockUIInput();});
				eventOnUserGuideEnd += () => {UITaskManager.Instance.PauseUITask("UserGuideUITask");};
			}
		}
		
		/// <summary>
		/// Records the new context timestamp so the staleness check passes, and marks the board as
		/// needing a rebuild.
		/// </summary>
		protected override void UpdateDynamicDataCacheImpl()
		{
			_lastTreasureHuntStepCtxUpdateTime = GameClient.instance.playerContext.LastTreasureHuntStepCtxUpdateTime;
			isNeedUpdateStepsToView = true;
		}
		
		/// <summary>
		/// Time.time is in seconds, so with an interval of at least 1.0 the countdown label updates
		/// at most once per second; for example, ticks at 0.0, 0.6 and 1.1 update only at 1.1.
		/// </summary>
		protected override bool OnTick ()
		{
			float curTime = UnityEngine.Time.time;
			float interval = curTime - _lastTickTime;
			if (interval >= 1.0f)
			{
				UpdateActivityTimeInfo();
				
				_lastTickTime = curTime;
			}
			return base.OnTick ();
		}
		
		/// <summary>
		/// Shows the time left until the activity ends as hours:minutes:seconds, with days folded
		/// into hours; 1 day 2 h 3 min 4 s shows "26:03:04". Once server time reaches the end time
		/// it shows zeros.
		/// </summary>
		private void UpdateActivityTimeInfo()
		{
			if(_treasureHuntUIController != null)
			{
				DateTime activityStoptime = GameClient.instance.playerContext.treasureHuntContext.EndTime;
				DateTime curServerTime = GameClient.instance.playerContext.CurrentServerTime;
				
				if (curServerTime >= activityStoptime)
				{
					_treasureHuntUIController.SetOpenPeriodDescLabel("00:00:00");
				}
				else
				{
					TimeSpan ts = activityStoptime - curServerTime;
					_treasureHuntUIController.SetOpenPeriodDescLabel(string.Format("{0:D2}:{1:D2}:{2:D2}", ts.Days * 24 + ts.Hours, ts.Minutes, ts.Seconds));
				}
			}
		}
		
		/// <summary>
		/// Ends any pending guide step, then leaves either back to the activity screen or to the
		/// main scene.
		/// </summary>
		private void OnReturnButtonClick()
		{
			Debug.Log("TreasureHuntUITask::OnReturnButtonClick");
			
			if(IsLoading || state != TaskState.Running)
			{
				return;
			}
			
			PMCommonUtility.PlaySoundWithID("CancelButton");
			
			OnUserGuideEnd();

			switch (_srcTaskName)
			{
			case "GameActivityUITask":
				DoReturnActionWhenComeFromGameActivityUITask();
				break;
			default:
				Pause();
				UITaskManager.Instance.StartUITask<MainSceneUITask>(typeof(MainSceneUITask).Name);
				break;
			}
			
			// Cleared so a later return without a new SetupForStart goes to the main scene.
			_srcTaskName = null;
		}
		
		/// <summary>
		/// Requests fresh activity info before leaving. On failure a tip is shown and the screen
		/// stays open; on success it goes back to the activity tab if the hunt is still active,
		/// otherwise to the main scene with a notice.
		/// </summary>
		private void DoReturnActionWhenComeFromGameActivityUITask()
		{
			BlockUIInput();

			GameActivityInfoReqNetTask task = new GameActivityInfoReqNetTask();
			task.onStop += (Task t) =>
			{
				UnblockUIInput();
				
				GameActivityInfoReqNetTask gameInfoTask = t as GameActivityInfoReqNetTask;
				if(gameInfoTask.isSuccess == false)
				{
					if(gameInfoTask.isRelogin)
					{
						TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", string.Empty).Value);
					}
					else
					{
						TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", string.Empty).Value);
					}
					
					return;
				}
				
				if (GameClient.instance.playerContext.IsTreasureHuntActive())
				{
					Pause();
					UITaskManager.Instance.StartUITask<GameActivityUITask>(typeof(GameActivityUITask).Name, (gameActivityTask) => 
					{
						gameActivityTask.SetupForStartByCustomTabType(GameActivityUIController.ActivityType.TreasureHunt);
					});
					return;
				}
				else
				{
					Pause();
					
					TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_TreasureHuntRefresh", string.Empty).Value);
					
					UITaskManager.Instance.StartUITask<MainSceneUITask>(typeof(MainSceneUITask).Name);
					return;
				}
			};
			
			task.Start();
		}
		
		/// <summary>
		/// Opens the explanation panel; the close handler below hides it again.
		/// </summary>
		private void OnExplainButtonClick()
		{
			Debug.Log("TreasureHuntUITask::OnExplainButtonClick");
			
			if(IsLoading || state != TaskState.Running)
			{
				return;
			}
			
			PMCommonUtility.PlaySoundWithID("CommonButton");
			
			OnUserGuideEnd();
			
			_treasureHuntUIController.ShowExplain(true);
		}
		
		private void OnDlgTitleCloseButtonClick()
		{
			Debug.Log("TreasureHuntUITask::OnDlgTitleCloseButtonClick");
			
			if(IsLoading || state != TaskState.Running)
			{
				return;
			}
			
			PMCommonUtility.PlaySoundWithID("CommonButton");
			
			OnUserGuideEnd();
			
			_treasureHuntUIController.ShowExplain(false);
		}
		
		/// <summary>
		/// Fetches the list of rewards that can be collected, then opens the gift preview with the
		/// list sorted by sort ID.
		/// </summary>
		private void OnTodayCollectButtonClick()
		{
			Debug.Log("TreasureHuntUITask::OnTodayCollectButtonClick");
			
			if(IsLoading || state != TaskState.Running)
			{
				return;
			}
			
			PMCommonUtility.PlaySoundWithID("CommonButton");
			
			OnUserGuideEnd();
			
			BlockUIInput();
			OnTreasureHuntItemListNetTask task = new OnTreasureHuntItemListNetTask();
			task.onStop += (Task t) =>
			{
				OnTreasureHuntItemListNetTask taskNet = t as OnTreasureHuntItemListNetTask;
				UnblockUIInput();
				
				if(taskNet.isSuccess)
				{
					UITaskManager.Instance.StartUITask<GiftPreviewUITask>(typeof(GiftPreviewUITask).Name, (returnTask) => 
					{
						taskNet.ItemList.Sort(
							(ProDropItemInfo item1, ProDropItemInfo item2)=>
							{
								// Comparison by subtraction: a smaller sort ID comes first; for
								// example, IDs 3 and 7 give -4, so the first item is placed first.
								return GetTreasureHuntCheckerboardInfoSortID(item1) - GetTreasureHuntCheckerboardInfoSortID(item2);
							}
						);
						
						returnTask.SetupForStart(taskNet.ItemList);
					});
				}
				else
				{
					if(taskNet.isRelogin)
					{
						TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", string.Empty).Value);
					}
					else
					{
						TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", string.Empty).Value);
					}
				}
			};
			
			task.Start();
		}
		
		/// <summary>
		/// The current reward item takes the sort ID of checkerboard config 0; any other item takes
		/// its sort ID from item config, so the reward item's place in the list comes from that
		/// board entry.
		/// </summary>
		private int GetTreasureHuntCheckerboardInfoSortID(ProDropItemInfo itemInfo)
		{
			PlayerContext.TreasureHuntContext ctx = GameClient.instance.playerContext.treasureHuntContext;
			
			int sortId = 0;
			if (itemInfo.Type == (int)ctx.RewardItemType && itemInfo.Id == ctx.RewardItemId)
			{
				ConfTreasureHuntCheckerboardInfo confInfo = LogicDataHelper.ConfigDataLoader.GetTreasureHuntCheckerboardInfoById(0);
				sortId = confInfo.SortId;
			}
			else
			{
				sortId = LogicDataHelper.ConfigDataLoader.GetSortIdByItemInfo((ItemType)itemInfo.Type, itemInfo.Id);
			}
			
			return sortId;
		}
		
		private void OnAdvanceButtonClick()
		{
			Debug.Log("TreasureHuntUITask::OnAdvanceButtonClick");
			
			if(IsLoading || state != TaskState.Running)
			{
				return;
			}
			
			PMCommonUtility.PlaySoundWithID("CommonButton");
			
			OnUserGuideEnd();
			
			// If the activity is no longer active, the task pauses and returns to the main scene
			// instead of moving.
			if (!GameClient.instance.playerContext.IsTreasureHuntActive())
			{
				Pause();
				
				TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_TreasureHuntRefresh", string.Empty).Value);
				
				UITaskManager.Instance.StartUITask<MainSceneUITask>(typeof(MainSceneUITask).Name);
				return;
			}
			
			AdvanceButtonClick(1, false);
		}
		
		private void OnAdvanceX10ButtonClick()
		{
			Debug.Log("TreasureHuntUITask::OnAdvanceX10ButtonClick");
			
			if(IsLoading || state != TaskState.Running)
			{
				return;
			}
			
			PMCommonUtility.PlaySoundWithID("CommonButton");
			
			OnUserGuideEnd();
			
			if (!GameClient.instance.playerContext.IsTreasureHuntActive())
			{
				Pause();
				
				TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_TreasureHuntRefresh", string.Empty).Value);
				
				UITaskManager.Instance.StartUITask<MainSceneUITask>(typeof(MainSceneUITask).Name);
				return;
			}
			
			AdvanceButtonClick(10, false);
		}
		
		/// <summary>
		/// Food ten-move: same checks as the other advance handlers, but it passes the food flag so
		/// food is spent instead of gold.
		/// </summary>
		private void OnFoodAdvanceX10ButtonClick()
		{
			Debug.Log("TreasureHuntUITask::OnAdvanceX10ButtonClick");
			
			if(IsLoading || state != TaskState.Running)
			{
				return;
			}
			
			PMCommonUtility.PlaySoundWithID("CommonButton");
			
			if (!GameClient.instance.playerContext.IsTreasureHuntActive())
			{
				Pause();
				
				TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_TreasureHuntRefresh", string.Empty).Value);
				
				UITaskManager.Instance.StartUITask<MainSceneUITask>(typeof(MainSceneUITask).Name);
				return;
			}
			
			AdvanceButtonClick(10, true);
		}
		
		/// <summary>
		/// Chooses how a move is paid for. A food ten-move with at least 10 food goes straight to
		/// the server; with less food it logs an error and continues with the gold rules. A single
		/// move uses food when food is above zero; other moves pay gold.
		/// </summary>
		private void AdvanceButtonClick(int moveCount, bool isFoodMove10)
		{
			Debug.Log("TreasureHuntUITask::AdvanceButtonClick");

			if(IsLoading || state != TaskState.Running)
			{
				return;
			}
			
			PMCommonUtility.PlaySoundWithID("CommonButton");
			
			if (isFoodMove10)
			{
				if (GameClient.instance.playerContext.treasureHuntContext.CurrentFood >= 10)
				{
					StepMoveNetTaskImpl(moveCount, isFoodMove10);
					return;
				}
				else
				{
					Debug.LogError("TreasureHuntUITask Need Food");
				}
			}
			
			bool useFood = true;
			
			if (GameClient.instance.playerContext.treasureHuntContext.CurrentFood <= 0)
			{
				useFood = false;
			}
			
			if (moveCount > 1)
			{
				useFood = false;
			}
			
			if (useFood)
			{
				StepMoveNetTaskImpl(moveCount, false);
			}
			else
			{
				// Gold cost scales with the move count; with a per-step cost of C, ten moves need
				// 10*C gold.
				int moveStepCost = LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_TreasureHuntMoveStepCost).Value;
				// If gold is short, CheckGold handles the prompt and its callback reopens this
				// task; the move request is sent only when it returns true.
				if(UITaskManager.CheckGold(moveStepCost*moveCount, this, () => {
						UITaskManager.Instance.StartUITask<TreasureHuntUITask>(typeof(TreasureHuntUITask).Name);
					}))
				{
					StepMoveNetTaskImpl(moveCount, false);
				}
			}
		}
		
		/// <summary>
		/// Sends the move request with input blocked. On success it stores the task and sets the
		/// flag for the move count; on failure it picks a tip from the relogin flag, a null
		/// message, or the result code.
		/// </summary>
		private void StepMoveNetTaskImpl(int moveCount, bool isFoodMove10)
		{
			BlockUIInput();

			OnTreasureHuntStepMoveNetTask task = new OnTreasureHuntStepMoveNetTask(moveCount, isFoodMove10);
			task.onStop += (Task t) =>
			{
				UnblockUIInput();
				
				OnTreasureHuntStepMoveNetTask taskNet = t as OnTreasureHuntStepMoveNetTask;
				
				if(taskNet.isSuccess)
				{
					// Only counts of 1 and 10 set a view flag; any other count logs an error, and
					// the update then runs with no move branch selected.
					if(moveCount == 10)
					{
						_isUpdateViewFor10Move = true;
						_currMoveNetTesk = taskNet;
					}
					else if(moveCount == 1)
					{
						_isUpdateViewFor1Move = true;
						_currMoveNetTesk = taskNet;
					}
					else
					{
						Debug.LogError("OnTreasureHuntStepMove  Fail");
					}

					// The flags set above must be in place before this call, because the view
					// update reads them.
					UpdateDynamicDataAndView();
				}
				else
				{
					if(taskNet.isRelogin)
					{
						TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", string.Empty).Value);
					}
					else if(taskNet.Msg == null)
					{
						TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", "NetTaskFail").Value);
					}
					else if(taskNet.Msg.Result == -1)
					{
						// Result -1 pauses the task and returns to the main scene with the
						// activity-refresh notice.
						Pause();
						TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_TreasureHuntRefresh", string.Empty).Value);
						UITaskManager.Instance.StartUITask<MainSceneUITask>(typeof(MainSceneUITask).Name);
					}
					else if(taskNet.Msg.Result == -2)
					{
						TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("EquipInfoUI_NeedMoreGoldMoney", "NeedMoreGoldMoney").Value);
					}
					else
					{
						TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", string.Empty).Value);
					}
				}
			};
			
			task.Start();
		}
		
		/// <summary>
		/// Opens a confirm window. A free refresh confirms with zero gold; otherwise the gold price
		/// comes from the player's VIP level and the number of gold refreshes used so far.
		/// </summary>
		private void OnRefreshButtonClick()
		{
			Debug.Log("TreasureHuntUITask::OnRefreshButtonClick");
			if(IsLoading || state != TaskState.Running)
			{
				return;
			}
			
			PMCommonUtility.PlaySoundWithID("PageButton");

			OnUserGuideEnd();

			if (!GameClient.instance.playerContext.IsTreasureHuntActive())
			{
				Pause();
				
				TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_TreasureHuntRefresh", string.Empty).Value);
				
				UITaskManager.Instance.StartUITask<MainSceneUITask>(typeof(MainSceneUITask).Name);
				return;
			}
			
			PlayerContext.TreasureHuntContext ctx = GameClient.instance.playerContext.treasureHuntContext;

			if (ctx.FreeRefreshNumLeft > 0)
			{
				UITaskManager.Instance.StartUITask<TipsWindowUITask>(typeof(TipsWindowUITask).Name, (task) =>
					{
						task.SetupForTreasureHuntFree();
						task.SetEventOnConfirm(()=>{RefreshButtonClickImpl(0);});
					});
			}
			else
			{
				int refreshCount = 0;
				int refreshCountMax = 0;
				int refreshNeedGold = 0;
				
				ConfVIPPrivilege VIPInfo = LogicDataHelper.ConfigDataLoader.GetVIPPrivilege(GameClient.instance.playerContext.VIPLevel);
				refreshCount = ctx.GoldRefreshNum;
				
				UITaskManager.Instance.StartUITask<TipsWindowUITask>(typeof(TipsWindowUITask).Name, (task) =>
					{
						// Read again when the window starts, so the count shown and the price
						// match the context at that moment.
						refreshCount = ctx.GoldRefreshNum;
						
						refreshCountMax = VIPInfo.TreasureHuntGoldRefreshMaxNum;
						
						// The index is clamped to the last cost entry; with three costs and 5 gold
						// refreshes used, index 2 is used, so later refreshes keep the highest
						// listed price.
						int countIndex = refreshCount;
						if (countIndex > VIPInfo.TreasureHuntRefreshCost.Count-1)
						{
							countIndex = VIPInfo.TreasureHuntRefreshCost.Count-1;
						}
						
						refreshNeedGold = VIPInfo.TreasureHuntRefreshCost[countIndex];
						
						task.SetupForTreasureHuntGold(refreshCount, refreshCountMax, refreshNeedGold);
						task.SetEventOnConfirm(()=>{RefreshButtonClickImpl(refreshNeedGold);});
					});
			}
		}
		
		/// <summary>
		/// Runs when the confirm window is accepted. A zero price passes CheckGold and asks the
		/// server for a free refresh; a positive price asks for a gold refresh.
		/// </summary>
		private void RefreshButtonClickImpl(int needGold)
		{
			Debug.Log ("TreasureHuntUITask::RefreshButtonClickImpl");
			
			if(IsLoading || state != TaskState.Running)
			{
				return;
			}
			
			if(CheckGold(needGold))
			{
				BlockUIInput();

				bool isCostGold = needGold <= 0 ? false : true;
				OnTreasureHuntRefreshNetTask task = new OnTreasureHuntRefreshNetTask(isCostGold);
				task.onStop += (Task t) =>
				{
					UnblockUIInput();
					
					OnTreasureHuntRefreshNetTask taskNet = t as OnTreasureHuntRefreshNetTask;
					
					if(taskNet.isSuccess)
					{
						_isUpdateViewForRefresh = true;
						UpdateDynamicDataAndView();
					}
					else
					{
						if(taskNet.isRelogin)
						{
							TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", string.Empty).Value);
						}
						else if(taskNet.Msg == null)
						{
							TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", "NetTaskFail").Value);
						}
						else if(taskNet.Msg.Result == -1)
						{
							// For refreshes, result -1 means the refresh-count limit tip and -2
							// the not-enough-gold tip; other failure codes show no tip.
							TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("TreasureRefreshCountOver", "TreasureRefreshCountOver").Value);
						}
						else if(taskNet.Msg.Result == -2)
						{
							TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("EquipInfoUI_NeedMoreGoldMoney", "NeedMoreGoldMoney").Value);
						}
					}
				};
				
				task.Start();
			}
		}
		
		/// <summary>
		/// True when gold covers the price. Otherwise it opens the lack-of-money box, with one
		/// callback reopening this task and one pausing it.
		/// </summary>
		private bool CheckGold(int needGold)
		{
			if(GameClient.instance.playerContext.goldMoney < needGold)
			{
				UITaskManager.Instance.StartUITask<LackMoneyMsgBoxUITask>(typeof(LackMoneyMsgBoxUITask).Name, (task) => {
					task.SetupForStart(
						() => {
							UITaskManager.Instance.StartUITask<TreasureHuntUITask>(typeof(TreasureHuntUITask).Name);
						},
						() => {
							Pause();
						}
					);
				});
				
				return false;
			}
			
			return true;
		}
		
		/// <summary>
		/// Shows details for a clicked board cell. Add-food and double-reward cells show a config
		/// item with its count; other cells show a drop item, and closing that view restarts this
		/// task with a full rebuild.
		/// </summary>
		private void OnSpriteClick(TreasureHuntItemInfoController ctrl)
		{
			Debug.Log("TreasureHuntUITask::OnSpriteClick");
			
			if(IsLoading || state != TaskState.Running)
			{
				return;
			}

			PMCommonUtility.PlaySoundWithID("CommonButton");

			OnUserGuideEnd();

			if (ctrl.StepConfInfo.EventType == CheckerboardType.CheckerboardType_AddFood ||
				ctrl.StepConfInfo.EventType == CheckerboardType.CheckerboardType_DoubleReward)
			{
				UITaskManager.ShowConfItem(ctrl.confItem, ctrl.confItemNum);
			}
			else
			{
				UITaskManager.ShowProDropItem(ctrl.proDropItemInfo,()=>{
					UITaskManager.Instance.StartUITask<TreasureHuntUITask>(typeof(TreasureHuntUITask).Name, (returnTask) => 
					{
						returnTask.SetupForStart(true);
					});
				});
			}
		}
		
		/// <summary>
		/// Runs and clears any pending guide action first, so it runs once, then launches a guide
		/// that starts on a UI click, if there is one, and queues its pause for the next call.
		/// </summary>
		protected override void OnUserGuideEnd()
		{
			if (this.eventOnUserGuideEnd != null)
			{
				eventOnUserGuideEnd.Invoke();
				eventOnUserGuideEnd = null;
			}
			
			ConfUserGuideData guideData = UserGuideUITask.QueryUserGuide(UserGuideUITask.GetLocationByUITaskName(typeof(TreasureHuntUITask).Name));
			if (guideData != null && guideData.IsActivateByUIClicked)
			{
				UserGuideUITask.LaunchUserGuide(guideData,null,()=>{BlockUIInput();},() => {UnblockUIInput();});
				eventOnUserGuideEnd += () => {UITaskManager.Instance.PauseUITask("UserGuideUITask");};
			}
		}
	}
}
