/*
 * Drives the guild pray screen. A static entry point fetches pray info and then starts this task
 * with it; the task loads its prefab layer, wires the controller's events, and renders either that
 * info or the latest pray result. Each button handler starts a network task with UI input blocked
 * and unblocks it in onStop. It then updates the controller or shows a tip chosen by isSuccess,
 * isRelogin and the ack's Result code. A successful pray plays animations; when they time out, a
 * reward panel appears whose OK button hands the rewards to GetItemUITask before the view
 * refreshes. Buying extra pray counts checks the VIP cost config and the player's gold before the
 * purchase request is sent.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;


namespace Quaterex.ProjectM.Tasks
{
	public class GuildPrayUITask : UITaskBaseWithLoading
	{
		#region 变量
		private PlayerContext _playerContext = null;
		#endregion

		#region 方法
		/// <summary>
		/// Re-reads GameClient.instance.playerContext on every access, so the backing field only
		/// holds the last value read. A null context is logged but still returned.
		/// </summary>
		private PlayerContext playerContext
		{
			get
			{
				_playerContext = GameClient.instance.playerContext;
				if (_playerContext == null)
				{
					Debug.LogError("GuildListAndCreateUITask:: PlayerContext Fail  is Null");
				}
				return _playerContext;
			}
		}

		/// <summary>
		/// Typed view over the base _uiCtrl field. The getter yields null until a
		/// GuildPrayUIController is assigned, and OnLoadResComplete relies on that to decide
		/// whether to wire events.
		/// </summary>
		private GuildPrayUIController _guildPrayUIController
		{
			get
			{
				return _uiCtrl as GuildPrayUIController;
			}
			set
			{
				_uiCtrl = value;
			}
		}

		private QuaterexScreenLayer _guildListUILayer
		{
			get
			{
				return _uiLayer;
			}
			set
			{
				_uiLayer = value;
			}
		}
		#endregion

		public GuildPrayUITask() : base(typeof(GuildPrayUITask).Name)
		{
		}

		#region 数据

		private string _srcTaskName = null;
		private UITaskBase _srcTask = null;
		private Action<UITaskBase> _returnBack = null;
		/// <summary>
		/// Pray info from the request made before the screen opened. It feeds the view until a pray
		/// ack is stored in _prayResult.
		/// </summary>
		GuildPrayInfoAck _guildPrayInfoAck;
		private bool _receiveRandlist1 = false;
		private GuildPrayRankListAck _listRankGuild = null;
		private GuildPrayRankListAck _listRankServer = null;
		private GuildPrayCountPurchaseAck _purchaseCount = null;
		/// <summary>
		/// Latest pray ack. Once it is non-null, UpdateDynamicDataToViewImpl and
		/// CollectAllSpriteForLoadDynamicRes read from it instead of _guildPrayInfoAck.
		/// </summary>
		GuildPrayAck _prayResult = null;
		DateTime _receivePrayTime = DateTime.MinValue;

		#endregion

		#region UI界面 创建某个TASk前依赖的操作 静态函数
		/// <summary>
		/// Opens the screen only after the pray info request stops. The onStop handler unblocks
		/// srcTask input whatever the outcome. On success it pauses srcTask and starts this task,
		/// set up with the ack. On failure it shows a relogin or generic tip, and srcTask is left
		/// running.
		/// </summary>
		public static void DoNetworkBeforeSetup( UITaskBase srcTask , Action<UITaskBase> returnAction)
		{
			var task = new GetGuildPrayInfoReqNetTask();
			task.onStop += (Task taskTemp) =>
			{
				srcTask.UnblockUIInput();

				var returntask = taskTemp as GetGuildPrayInfoReqNetTask;
				if (returntask.isSuccess)
				{
					srcTask.Pause();
					UITaskManager.Instance.StartUITask<GuildPrayUITask>(typeof(GuildPrayUITask).Name,guildTask =>{
						guildTask.SetupForStart(srcTask , returnAction ,returntask.guildPrayInfoAck );
					});
				}
				else
				{
					if (returntask.isRelogin)
						TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", string.Empty).Value,2);
					else
						TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", string.Empty).Value,2);
				}
			};
			task.Start();
		}

		/// <summary>
		/// Clears every ranking, purchase and pray result field. A second setup on the same
		/// instance therefore renders from the fresh info ack, not from results of an earlier
		/// visit.
		/// </summary>
		public void SetupForStart(UITaskBase srcTask , Action<UITaskBase> returnBack, GuildPrayInfoAck info)
		{
			_srcTask = srcTask;
			_returnBack = returnBack;
			_guildPrayInfoAck = info;
			_receiveRandlist1 = false;
			_listRankGuild = null;
			_listRankServer = null;
			_purchaseCount = null;
			_prayResult = null;
			_receivePrayTime = DateTime.MinValue;
		}

		protected override bool OnStart()
		{
			Debug.Log("GuildPrayUITask::OnStart");
			return base.OnStart();
		}

		protected override void OnStop()
		{
			Debug.Log("GuildPrayUITask::OnStop");
			base.OnStop();
		}

		protected override bool OnResume()
		{
			Debug.Log("GuildPrayUITask::OnResume");
			return base.OnResume();
		}

		protected override void OnPause()
		{
			Debug.Log("GuildPrayUITask::OnPause");
			base.OnPause();
		}

		#endregion

		#region 资源加载

		protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
		{
			var sceneMgr = SceneManager.instance;
			_uiLayer = sceneMgr.FindOrCreateLayer("GuildPrayUIPrefab", ScreenLayerType.UI, new string[1] { ResourcePathHelper.GetResPath("GuildPrayUIPrefab") });

			//事件发生器
			_uiLayer.events += OnLayerLoadFinished;
		}

		protected override void OnLoadResComplete()
		{
			Debug.Log("GuildUITak::OnLoadResComplete");
			var sceneMnger = SceneManager.instance;
            sceneMnger.PushStack(_uiLayer);
            // Controller lookup and event wiring happen only while no controller is cached, so
            // repeated load completions do not subscribe the handlers twice.
            if (_guildPrayUIController == null)
			{
				GuildPrayUIController[] gc = _uiLayer.GetComponentsInChildren<GuildPrayUIController>(true);
				// A prefab without the controller throws here, instead of leaving every later
				// handler with a null controller.
				if (gc.Length == 0)
				{
					throw new Exception("GuildUIController can not find");
				}

				_guildPrayUIController = gc[0];
				_guildPrayUIController.EventOnExplainButtonClick += OnExplainButtonClick;
				_guildPrayUIController.EventOnBackButtonClick += OnBackButtonClick;
				_guildPrayUIController.EventOnMainScceneButtonClick += OnMainScceneButtonClick;
				_guildPrayUIController.EventOnRankingButtonClick += OnRankingButtonClick;
				_guildPrayUIController.EventOnPrayButtonClick += OnPrayButtonClick;
				_guildPrayUIController.EventOnBuyButtonClick += OnBuyButtonClick;
                _guildPrayUIController.EventOnAniTimeOut += OnAniTimeOutCallback;

                _guildPrayUIController.GetPrayCountRoot.EventOnOKButtonClick += OnOKButtonClick;

				_guildPrayUIController.ContributionRankingRoot.EventOnGuildOnButtonClick += OnRankListModeSwitchButtonClick;
				_guildPrayUIController.ContributionRankingRoot.EventOnServerOnButtonClick += OnRankListModeSwitchButtonClick;
            }
			// Renders with the parameter the base class stored, and only then unblocks input.
			UpdateDynamicDataToView(_storedUpdateViewParam);
            UnblockUIInput();
        }
		#endregion

		#region 动态数据更新界面

		protected override bool IsNeedReloadDynamicRes()
		{
			return true;
		}

		protected override bool IsNeedUpdateDynamicDataCache()
		{
			return false;
		}

		/// <summary>
		/// Collects one SpriteInfo per distinct kongfu atlas, drawn from three sources: today's
		/// alternative list, the week's best result, and the latest pray result. Items whose lookup
		/// fails are logged and skipped. Empty atlas names and atlases already in the dictionary
		/// are not added, so two kongfu sharing one atlas yield a single entry.
		/// </summary>
		protected override void CollectAllSpriteForLoadDynamicRes(Dictionary<string, SpriteInfo> spriteDict)
		{
			//今日功法
			if (_guildPrayInfoAck.AlternativeKongfuList!= null)
			{
				foreach (var item in _guildPrayInfoAck.AlternativeKongfuList)
				{
					string atlasName = null;
					string spriteName = null;
					bool isUsingLocalAtlas = false;
					if (Quaterex.ProjectM.Core.PlayerContext.GetDetailFromItemIdAndType(Quaterex.ProjectM.Config.ItemType.ItemType_Kongfu, item, out atlasName, out spriteName, ref isUsingLocalAtlas))
					{
						if (!string.IsNullOrEmpty(atlasName) && !spriteDict.ContainsKey(atlasName))
						{
							var spriteInfo = new SpriteInfo(atlasName);
							spriteDict.Add(atlasName, spriteInfo);
						}
					}
					else
					{
						Debug.LogError("GuildPrayUITask::CollectAllSpriteForLoadDynamicRes get  fail id = " + item);
					}
				}
			}

			//本周最佳
			if(_guildPrayInfoAck.BestPrayResult != null)
			{
				foreach (var item in _guildPrayInfoAck.BestPrayResult.KongfuList)
				{
					string atlasName = null;
					string spriteName = null;
					bool isUsingLocalAtlas = false;
					if (Quaterex.ProjectM.Core.PlayerContext.GetDetailFromItemIdAndType(Quaterex.ProjectM.Config.ItemType.ItemType_Kongfu, item, out atlasName, out spriteName, ref isUsingLocalAtlas))
					{
						if (!string.IsNullOrEmpty(atlasName) && !spriteDict.ContainsKey(atlasName))
						{
							var spriteInfo = new SpriteInfo(atlasName);
							spriteDict.Add(atlasName, spriteInfo);
						}
					}
					else
					{
						Debug.LogError("GuildPrayUITask::CollectAllSpriteForLoadDynamicRes get  fail id = " + item);
					}
				}
			}

			// Non-null only after a pray reply has been stored. The sprites for the pray's own
			// kongfu list are therefore gathered only on refreshes that follow it.
			if (_prayResult != null)
			{
				foreach (var item in _prayResult.KongfuList)
				{
					string atlasName = null;
					string spriteName = null;
					bool isUsingLocalAtlas = false;
					if (Quaterex.ProjectM.Core.PlayerContext.GetDetailFromItemIdAndType(Quaterex.ProjectM.Config.ItemType.ItemType_Kongfu, item, out atlasName, out spriteName, ref isUsingLocalAtlas))
					{
						if (!string.IsNullOrEmpty(atlasName) && !spriteDict.ContainsKey(atlasName))
						{
							var spriteInfo = new SpriteInfo(atlasName);
							spriteDict.Add(atlasName, spriteInfo);
						}
					}
					else
					{
						Debug.LogError("GuildPrayUITask::CollectAllSpriteForLoadDynamicRes get  fail id = " + item);
					}
				}
			}

		}

		/// <summary>
		/// Picks the data source by _prayResult. Before any pray, the info ack fills the
		/// controller, today's list and the week's best. Afterwards the pray ack fills the same
		/// three, since it carries its own alternative list and best result.
		/// </summary>
		protected override void UpdateDynamicDataToViewImpl(string param = "")
		{
			// apply view
			if (_prayResult == null)
			{
				_guildPrayUIController.InitForStart(_guildPrayInfoAck);
				_guildPrayUIController.TodayKongFuRoot.SetUpForStart(_guildPrayInfoAck.AlternativeKongfuList, _spriteDict);
				_guildPrayUIController.WeekBestRoot.SetUpForStart(_guildPrayInfoAck.BestPrayResult , _spriteDict);
			}
			else
			{
				_guildPrayUIController.InitForStart(_prayResult);
				_guildPrayUIController.TodayKongFuRoot.SetUpForStart(_prayResult.AlternativeKongfuList, _spriteDict);
				_guildPrayUIController.WeekBestRoot.SetUpForStart(_prayResult.BestPrayResult, _spriteDict);
			}
			// The pray point multiplier comes from the guild level config for the player's current
			// guild level. It is shown together with the player's contribution and that level.
			int multi = LogicDataHelper.ConfigDataLoader.GetGuildLevelInfo(playerContext.GuildCtx.proGuildDetailInfo.Level).GuildPrayPointMulti;
			_guildPrayUIController.TopRoot.SetUpForStart(playerContext.guildContribute , playerContext.GuildCtx.proGuildDetailInfo.Level , multi);
		}
		#endregion

		/// <summary>
		/// The request task asks for both guild and server lists at once, and finishes only after
		/// both lists arrive.
		/// </summary>
		void OnRankingButtonClick()
		{
			if (boc || state != TaskState.Running)
			{
				return;
			}
			// req
			BlockUIInput();
			var req = new GuildPrayRankListReqNetTask();
			req.onStop += (taskTemp) =>
			{
				UnblockUIInput();

				var result = taskTemp as GuildPrayRankListReqNetTask;
				if (result.isSuccess)
				{
					_listRankGuild = result.resultGuild;
					_listRankServer = result.resultWorld;
					//自己的贡献和排名
					int myContribute = 0;
					int myRank = 0;
					// Finds the player's own row by comparing bjName with each guild entry's Name.
					// With no match, both the contribution and the rank stay 0.
					foreach (var item in _listRankGuild.GuildRankList)
					{
						if (playerContext.bjName == item.Name)
						{
							myContribute = Convert.ToInt32(item.PrayPoint);
							myRank = item.Rank;
							break;
						}
					}
					//上次刷新时间
					string lastRefreskTime = LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_GuildRankListRefreshHour).Value.ToString();
					// The guild ack supplies only the guild list; the world list, guild total and
					// world rank all come from the server ack.
					_guildPrayUIController.ContributionRankingRoot.SetupForInit(_listRankGuild.GuildRankList, _listRankServer.WorldRankList, _listRankServer.GuildTotalPrayPoint, _listRankServer.WorldRank, myContribute, myRank , lastRefreskTime);
				}
				else
				{
					if (result.isRelogin)
					{
						TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", string.Empty).Value, 2);
					}
					else
					{
						TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", string.Empty).Value, 2);
					}
				}
			};
			req.Start();
		}

        /// <summary>
        /// Runs when the controller reports that the pray animation timed out. It fills the reward
        /// panel from _prayResult, shows it, and refreshes the view so the view now reads the pray
        /// ack's data.
        /// </summary>
        void OnAniTimeOutCallback()
        {
            _guildPrayUIController.GetPrayCountRoot.SetUpForStart(_prayResult, _spriteDict);
            _guildPrayUIController.GetPrayCountRoot.gameObject.SetActive(true);
            UpdateDynamicDataAndView();
        }

        void OnPrayButtonClick()
        {
            if (boc || state != TaskState.Running)
            {
                return;
            }
            // req

            BlockUIInput();
            var req = new ProcessGuildPrayReqNetTask();
            req.onStop += (taskTemp) =>
            {
                UnblockUIInput();

                var result = taskTemp as ProcessGuildPrayReqNetTask;

                if (result.isSuccess)
                {
                    // Stored before the Result check, so even a refused pray's ack becomes the
                    // view's data source on the next refresh.
                    _prayResult = result.result;
                    if (_prayResult.Result == 0)
                    {
                        _guildPrayUIController.SisterRoot.SetUpForStart(_prayResult.KongfuList, _spriteDict);
                        // Only Result 0 starts the animations, whose timeout later leads to
                        // OnAniTimeOutCallback. Codes -1 and -2 only show tips, and any other code
                        // shows nothing.
                        _guildPrayUIController.ShownAllAni();
                        _receivePrayTime = DateTime.Now.AddSeconds(5.5f);
                    }
                    else
                    if (_prayResult.Result == -1)
                    {
                        //功法点次数不够
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GuildPrayFailCountFail", "GuildPrayFailCountFail").Value, 2);
                    }
                    else if (_prayResult.Result == -2)
                    {
                        //不在时间范围内
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GuildPrayFailTime", "GuildPrayFailTime").Value, 2);
                    }
                }
                else
                {
                    if (result.isRelogin)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", string.Empty).Value, 2);
                    }
                    else
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", string.Empty).Value, 2);
                    }
                }
            };
            req.Start();
        }


        /// <summary>
        /// Works out the price shown in the confirm window. It indexes the VIP cost list with
        /// todayPrayBuyCount + 1, clamped to the last entry. For example, with three costs and two
        /// purchases made, 3 is clamped to 2 and the last cost is shown. Confirming in the window
        /// calls OnBuyConfirm.
        /// </summary>
        void OnBuyButtonClick()
		{
			if (boc || state != TaskState.Running)
			{
				return;
			}
			Quaterex.ProjectM.Config.ConfVIPPrivilege config = Core.GameClient.instance.configLoader.GetVIPPrivilege(Core.GameClient.instance.playerContext.VIPLevel);
			int count = playerContext.GuildCtx.todayPrayBuyCount + 1;
			if (count >= config.GuildPrayGoldRefreshCost.Count)
			{
				count = config.GuildPrayGoldRefreshCost.Count - 1;
			}
			int moneyCost = config.GuildPrayGoldRefreshCost[count];
			int refreshCount = 1;//消耗数量
			int currUsedCount = playerContext.GuildCtx.todayPrayBuyCount;//已使用的数量
			int maxUsefulCount = config.GuildPrayGoldRefreshMaxNum;    //一共可个加

            UITaskManager.Instance.StartUITask<TipsWindowUITask>(typeof(TipsWindowUITask).Name,  task =>
			{
				task.SetupForGuildPrayBuy(moneyCost, refreshCount, currUsedCount, maxUsefulCount);
				task.SetEventOnConfirm(OnBuyConfirm);
			});
		}

		/// <summary>
		/// Recomputes the cost from current state rather than reusing the window's figure; here the
		/// index is todayPrayBuyCount itself, clamped to the cost list. It refuses when that count
		/// equals the VIP purchase maximum and sends the player to top up when gold is short.
		/// Otherwise it sends the purchase request with input blocked.
		/// </summary>
		void OnBuyConfirm()
		{
            //安全校验
            Quaterex.ProjectM.Config.ConfVIPPrivilege config = Core.GameClient.instance.configLoader.GetVIPPrivilege(Core.GameClient.instance.playerContext.VIPLevel);
			int count = playerContext.GuildCtx.todayPrayBuyCount;
			if (count >= config.GuildPrayGoldRefreshCost.Count)
			{
				count = config.GuildPrayGoldRefreshCost.Count - 1;
			}
			int moneyCost = config.GuildPrayGoldRefreshCost[count];
			int refreshCount = 1;//消耗数量
			int currUsedCount = count;//已使用的数量
			int maxUsefulCount = config.GuildPrayGoldRefreshMaxNum;    //一共可个加

			//已经用尽购买次数
			if (currUsedCount == maxUsefulCount)
			{
				TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GuildPrayFailBuyCount", "GuildPrayFailBuyCount").Value, 2);
				return;
			}
			// The message box gets two callbacks. The first starts this screen again with the
			// original source, return action and info ack; the second pauses this task. No
			// purchase is sent on this path.
			if (Core.GameClient.instance.playerContext.goldMoney < moneyCost)
			{
                //因为钱不够先去充值 充值完毕之后在跳转回来的task
                UITaskManager.Instance.StartUITask<LackMoneyMsgBoxUITask>(typeof(LackMoneyMsgBoxUITask).Name,  task =>
				{
					task.SetupForStart(() =>
					{
                        UITaskManager.Instance.StartUITask<GuildPrayUITask>(typeof(GuildPrayUITask).Name,  taskTemp => {
                            taskTemp.SetupForStart(_srcTask, _returnBack, _guildPrayInfoAck);
                        } );
                    }, () =>
					{
						this.Pause();
					});
				});
				return;
			}
			//极限情况
			BlockUIInput();
			var req = new GuildPrayCountPurchaseReqNetTask();
			req.onStop += (taskTemp) =>
			{
				UnblockUIInput();

				// result.result is null when no ack arrived, which is why each Result test checks
				// it first. A null result falls through to the relogin or generic tip.
				var result = taskTemp as GuildPrayCountPurchaseReqNetTask;
				if (result.isSuccess)
				{
					// Only the remaining-count label is updated; the rest of the view is left as
					// is.
					_guildPrayUIController.SetTodayParyNumberRemainLabel(result.result.PrayCountLeft.ToString());
				}
				else
				{
					//上面的客户端校验已经可以拦截这些错误了
					if (result.result != null && result.result.Result == -3)
					{
						//钱不够
						TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("EquipInfoUI_NeedMoreGoldMoney", "EquipInfoUI_NeedMoreGoldMoney").Value, 2);
					}
					else if (result.result != null && result.result.Result == -2)
					{
						//已经达到购买最大数
						TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GuildPrayFailBuyCount", "GuildPrayFailBuyCount").Value, 2);
					}
					else if (result.result != null && result.result.Result == -1)
					{
						//当前次数已购买最大数
						TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GuildPrayFailCurrentCount", "GuildPrayFailCurrentCount").Value, 2);
					}
					else if (result.isRelogin)
					{
						TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", string.Empty).Value, 2);
					}
					else
					{
						TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", string.Empty).Value, 2);
					}
				}
			};
			req.Start();
		}


		#region BUTTON


		/// <summary>
		/// Input is blocked before the return action runs, and this method does not unblock it.
		/// </summary>
		void OnBackButtonClick()
		{
			if (boc || state != TaskState.Running)
			{
				return;
			}
			BlockUIInput();
			if (_returnBack != null)
			{
				_returnBack(this);
			}

		}

		void OnMainScceneButtonClick()
		{
			this.OnUIMainUIButtonClick();
		}
		//获得功法领取奖励点击
		void OnOKButtonClick()
		{
			Debug.Log("GuildPrayUITask::OnOKButtonClick");
			if (boc || state != TaskState.Running)
			{
				return;
			}
			_guildPrayUIController.GetPrayCountRoot.gameObject.SetActive(false);


            // Builds a contribution entry from _prayResult.Contribute and inserts it at index 0,
            // so it shows first among the rewards. The insert changes the stored ack's RewardItem
            // list in place.
            ProDropItemInfo tepGuild = new ProDropItemInfo();
            tepGuild.Type = 13;//公会贡献
            tepGuild.Id = 0;
            tepGuild.Num = (uint)_prayResult.Contribute;
            _prayResult.RewardItem.Insert(0, tepGuild);
            if (_prayResult.RewardItem != null)
            {
                // The reward window's close callback hides the panel, resets the animations and
                // refreshes the view. The screen therefore returns to idle only after the player
                // dismisses the rewards.
                UITaskManager.Instance.StartUITask<GetItemUITask>(typeof(GetItemUITask).Name,  getitemTask => {
                    getitemTask.SetupForStart(_prayResult.RewardItem, () => {
                        HideGetPrayAndUpdateView();
                    });
                    
                } );
            }
            else
            {
                HideGetPrayAndUpdateView();
            }
		}


        /// <summary>
        /// Both reward paths end here, with and without a reward list, so either way the panel is
        /// hidden, the animations reset and the view refreshed.
        /// </summary>
        void HideGetPrayAndUpdateView()
        {
            _guildPrayUIController.GetPrayCountRoot.gameObject.SetActive(false);
            _guildPrayUIController.ResetAllAni();
            UpdateDynamicDataAndView();
        }

		void OnExplainButtonClick()
		{
			Debug.Log("GuildPrayUITask::GuildAnnouncementChangerUIRoot_EventOnCloseButtonClick");
			if (boc || state != TaskState.Running)
			{
				return;
			}
			_guildPrayUIController.ShowGuildPrayInfo(true);
		}

		/// <summary>
		/// Both ranking mode buttons route here, and the bool each passes goes straight to
		/// SwitchMode to pick the mode.
		/// </summary>
		void OnRankListModeSwitchButtonClick(bool value)
		{
			if (boc || state != TaskState.Running)
			{
				return;
			}
			_guildPrayUIController.ContributionRankingRoot.SwitchMode(value);
		}

        #endregion
    }


}
