/*
 * Shows a detail panel for a single equipment or kongfu item, taken either from an owned instance
 * or from config alone, and routes the panel's buttons to server requests or to other UI tasks.
 * Callers pick a SetupForStart overload before starting the task. The overload clears the previous
 * state and fills the item, card and callback fields plus _mode, which later drive sprite
 * collection, controller initialisation and button routing. When the layer finishes loading, the
 * controller is found, its button events are wired and the view is filled. Equip and remove
 * buttons send a set or unset net task chosen by _mode and _changeEquipTarget, blocking input
 * until the reply arrives. Enhance, exchange and find buttons pause this task and start another
 * one, and a user guide tied to this task's name may be launched on load or on click.
 */
using System;
using System.Collections.Generic;
using Quaterex.ProjectM;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
namespace Quaterex.ProjectM.Tasks
{
	internal class EquipKongfuDetailUITask : UITaskBase
	{
		/// <summary>
		/// Owned equipment instance, set only by the instance overload. When present,
		/// UpdateDynamicDataToViewImpl shows the instance view, and the set, unset and enhance
		/// actions read its InstanceId and SubType.
		/// </summary>
		private ClientEquipInfo _equip;

		private ClientKongfuInfo _kongfu;

		/// <summary>
		/// Equipment config, filled by both equip overloads (from the instance's ConfEquipInfo or
		/// directly), so icon collection and the find action work with or without an owned
		/// instance.
		/// </summary>
		private ConfEquip _confEquip;

		private ConfKongfu _confKongfu;

		/// <summary>
		/// Link entries from ClientEquipInfo.GetLinkList for this equipment; each non-empty, not
		/// yet collected LinkCardIconRes contributes one sprite.
		/// </summary>
		private List<ClientEquipLinkInfo> _equipLinkList;

		private List<ClientKongfuLinkInfo> _kongfuLinkList;

		private string _buttonNames;

		/// <summary>
		/// Card the item belongs to or would go to. Battle-team requests pass the whole card,
		/// accompany requests pass only its BattleTeamSlotIndex, and the exchange flow reopens
		/// BattleTeamUITask on its CardInstanceId.
		/// </summary>
		private ClientCardInfo _srcCardInfo;

		/// <summary>
		/// Optional callbacks looked up by key after an action. EquipButton runs after a successful
		/// set, RemoveButtonAndUnSetEffect or RemoveButtonAndUnSetKongfuEffect after a successful
		/// unset, and EquipEnhanceButton and KongfuEnhanceButton are handed to the enhance tasks. A
		/// null dictionary or a missing key means nothing runs.
		/// </summary>
		private Dictionary<string, Action> _returnActionDict;

		/// <summary>
		/// Either EquipInfo or KongfuInfo; selects the branch taken by sprite collection and by the
		/// equip, remove, exchange and find buttons. ClearSetupForStart does not reset it, so every
		/// overload assigns it.
		/// </summary>
		private string _mode;

		/// <summary>
		/// Task paused together with this one by PauseWithSrcUITask and forwarded to
		/// LookForDropUITask; null is accepted in both places.
		/// </summary>
		private UITaskBase _srcUITask;

		/// <summary>
		/// When non-null, the exchange flow reopens BattleTeamUITask through
		/// SetupForStartByDaoChangChangeTeamSelfTeam instead of SetupForStartByNormalSelfTeam, and
		/// the value is also passed to the list task. The config-only overloads force it to null.
		/// </summary>
		private string _specialSrcTaskName;

		/// <summary>
		/// BattleTeam or Accompany; picks which net task the equip and remove buttons send and
		/// which list mode exchange uses. Any other value makes those buttons stop after the sound
		/// and guide step. Neither ClearSetupForStart nor the config-only overloads touch it.
		/// </summary>
		private string _changeEquipTarget;

		/// <summary>
		/// Handlers to run once when the current user-guide step ends. OnUserGuideEnd invokes and
		/// then clears them, while OnStop and OnPause drop them without invoking.
		/// </summary>
		private event Action eventOnUserGuideEnd;

		/// <summary>
		/// Typed view of the base _uiCtrl. It reads as null until OnLoadResComplete assigns the
		/// controller found in the layer, and also whenever _uiCtrl holds a different type.
		/// </summary>
		protected EquipKongfuDetailUIController _detailUICtrl
		{
			get
			{
				return this._uiCtrl as EquipKongfuDetailUIController;
			}
			set
			{
				this._uiCtrl = value;
			}
		}

		public EquipKongfuDetailUITask() : base(typeof(EquipKongfuDetailUITask).Name)
		{
		}

		/// <summary>
		/// Sets up for an owned equipment instance. Both _equip and _confEquip end up set, and
		/// since _equip is checked first, the instance view is shown. equip must be non-null,
		/// because its ConfEquipInfo and EquipId are read immediately.
		/// </summary>
		public void SetupForStart(ClientEquipInfo equip, ClientCardInfo srcCardInfo, string buttonNames, Dictionary<string, Action> returnActionDict = null, UITaskBase srcUITask = null, string specialSrcTaskName = null, string changeEquipTarget = "BattleTeam")
		{
			this.ClearSetupForStart();
			this._equip = equip;
			this._srcCardInfo = srcCardInfo;
			this._confEquip = this._equip.ConfEquipInfo;
			this._equipLinkList = ClientEquipInfo.GetLinkList(equip.EquipId);
			this._buttonNames = buttonNames;
			this._returnActionDict = returnActionDict;
			this._srcUITask = srcUITask;
			this._specialSrcTaskName = specialSrcTaskName;
			this._changeEquipTarget = changeEquipTarget;
			this._mode = "EquipInfo";
		}

		/// <summary>
		/// Kongfu counterpart of the instance overload. equipActionDesc is stored in
		/// _changeEquipTarget, so it selects BattleTeam or Accompany handling exactly as
		/// changeEquipTarget does for equipment.
		/// </summary>
		public void SetupForStart(ClientKongfuInfo kongfu, ClientCardInfo srcCardInfo, string buttonNames, Dictionary<string, Action> returnActionDict = null, UITaskBase srcUITask = null, string specialSrcTaskName = null, string equipActionDesc = "BattleTeam")
		{
			this.ClearSetupForStart();
			this._kongfu = kongfu;
			this._srcCardInfo = srcCardInfo;
			this._confKongfu = this._kongfu.ConfKongfuInfo;
			this._kongfuLinkList = ClientKongfuInfo.GetLinkList(kongfu.KongfuId);
			this._buttonNames = buttonNames;
			this._returnActionDict = returnActionDict;
			this._specialSrcTaskName = specialSrcTaskName;
			this._changeEquipTarget = equipActionDesc;
			this._mode = "KongfuInfo";
			this._srcUITask = srcUITask;
		}

		/// <summary>
		/// Config-only kongfu setup that leaves _kongfu, _srcCardInfo and _returnActionDict null,
		/// so the view uses InitWithKongfuConf. The find button still has what it needs, because it
		/// reads only _confKongfu and _srcUITask.
		/// </summary>
		public void SetupForStart(ConfKongfu confKongfu, string buttonNames, UITaskBase srcUITask = null)
		{
			this.ClearSetupForStart();
			this._confKongfu = confKongfu;
			this._kongfuLinkList = ClientKongfuInfo.GetLinkList(confKongfu.ID);
			this._buttonNames = buttonNames;
			this._srcUITask = srcUITask;
			this._specialSrcTaskName = null;
			this._mode = "KongfuInfo";
		}

		/// <summary>
		/// Config-only equipment setup that leaves _equip, _srcCardInfo and _returnActionDict null,
		/// so the view uses InitWithEquipConf. The find button reads only _confEquip and
		/// _srcUITask.
		/// </summary>
		public void SetupForStart(ConfEquip confEquip, string buttonNames, UITaskBase srcUITask = null)
		{
			this.ClearSetupForStart();
			this._confEquip = confEquip;
			this._equipLinkList = ClientEquipInfo.GetLinkList(confEquip.ID);
			this._buttonNames = buttonNames;
			this._srcUITask = srcUITask;
			this._specialSrcTaskName = null;
			this._mode = "EquipInfo";
		}

		/// <summary>
		/// Nulls the item, card, link, button and callback fields so a reused task cannot show data
		/// from an earlier setup; for example, a stale _equip would otherwise win over a new kongfu
		/// in UpdateDynamicDataToViewImpl. _mode, _srcUITask and _changeEquipTarget are left as
		/// they were.
		/// </summary>
		protected void ClearSetupForStart()
		{
			this._equip = null;
			this._kongfu = null;
			this._srcCardInfo = null;
			this._confEquip = null;
			this._equipLinkList = null;
			this._kongfuLinkList = null;
			this._buttonNames = null;
			this._specialSrcTaskName = null;
			this._returnActionDict = null;
		}

		/// <summary>
		/// Pauses the source task before this one, so both screens are paused when an enhance task
		/// opens; with a null source, only this task pauses.
		/// </summary>
		protected void PauseWithSrcUITask()
		{
			if (this._srcUITask != null)
			{
				this._srcUITask.Pause();
			}
			base.Pause();
		}

		protected override bool OnStart()
		{
			Debug.Log("EquipKongfuDetailUITask::OnStart");
			return base.OnStart();
		}

		protected override void OnStop()
		{
			Debug.Log("EquipKongfuDetailUITask::OnStop");
			// Drops any pending guide-end handler without invoking it, so a later OnUserGuideEnd
			// cannot run a handler queued during the previous display.
			this.eventOnUserGuideEnd = null;
			base.OnStop();
		}

		protected override bool OnResume()
		{
			Debug.Log("EquipKongfuDetailUITask::OnResume");
			return base.OnResume();
		}

		protected override void OnPause()
		{
			Debug.Log("EquipKongfuDetailUITask::OnPause");
			// Same clearing as OnStop; a paused panel carries no queued guide handler into its
			// next resume.
			this.eventOnUserGuideEnd = null;
			base.OnPause();
		}

		/// <summary>
		/// The layer is pushed on the scene stack first, and the controller is looked up only on
		/// the first load. Later loads reuse it, which keeps each button handler subscribed once. A
		/// layer without a controller throws. The view is filled before input is unblocked, so no
		/// click reaches a half-filled panel.
		/// </summary>
		protected override void OnLoadResComplete()
		{
			Debug.Log("EquipKongfuDetailUITask::OnLoadResComplete");
			Core.SceneManager.instance.PushStack(this._uiLayer);
			if (this._detailUICtrl == null)
			{
				// Passing true includes inactive children in the search; the first match is used.
				EquipKongfuDetailUIController[] componentsInChildren = this._uiLayer.GetComponentsInChildren<EquipKongfuDetailUIController>(true);
				if (componentsInChildren.Length == 0)
				{
					throw new Exception("EquipKongfuDetailUIController can not find");
				}
				this._detailUICtrl = componentsInChildren[0];
				this._detailUICtrl.EventOnCloseButtonClick += new Action(this.OnUICloseButtonClick);
				this._detailUICtrl.EventOnEquipButtonClick += new Action(this.OnUIEquipButtonClick);
				this._detailUICtrl.EventOnEquipEnhanceButtonClick += new Action(this.OnUIEquipEnhanceButtonClick);
				this._detailUICtrl.EventOnExchangeButtonClick += new Action(this.OnUIExchangeButtonClick);
				this._detailUICtrl.EventOnKongfuEnhanceButtonClick += new Action(this.OnUIKongfuEnhanceButtonClick);
				this._detailUICtrl.EventOnRemoveButtonClick += new Action(this.OnUIRemoveButtonClick);
				this._detailUICtrl.EventOnFindButtonClick += new Action(this.OnUIFindButtonClick);
			}
			this.UpdateDynamicDataToView(string.Empty);
			this.UnblockUIInput();
		}

		/// <summary>
		/// Finds or creates the UI layer named EquipKongfuDetailUI from its resource path and
		/// subscribes the supplied callback parameter, not the override below, to the layer's
		/// events.
		/// </summary>
		protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
		{
			Core.SceneManager instance = Core.SceneManager.instance;
			this._uiLayer = instance.FindOrCreateLayer("EquipKongfuDetailUI", ScreenLayerType.UI, new string[]
			{
				Core.ResourcePathHelper.GetResPath("EquipKongfuDetailUI")
			});
			this._uiLayer.events += OnLayerLoadFinished;
		}

		protected override void OnLayerLoadFinished(string layerName, string eventName, string param)
		{
			Debug.Log("EquipKongfuDetailUITask::OnLayerLoadFinished");
			base.OnLayerLoadFinished(layerName, eventName, param);
		}

		protected override bool IsNeedReloadDynamicRes()
		{
			return true;
		}

		protected override bool IsNeedUpdateDynamicDataCache()
		{
			return true;
		}

		/// <summary>
		/// Collects sprites keyed by resource name for the current mode: the item's own icon first,
		/// then each link card's icon. Link icons that are null, empty or already present,
		/// including one equal to the item icon, are skipped, so three links sharing one card icon
		/// yield a single entry. With _mode null, nothing is added.
		/// </summary>
		protected override void CollectAllSpriteForLoadDynamicRes(Dictionary<string, Core.SpriteInfo> spriteDict)
		{
			string mode = this._mode;
			if (mode != null)
			{
				if (mode == "EquipInfo")
				{
					if (this._confEquip != null)
					{
						Core.SpriteInfo value = new Core.SpriteInfo(this._confEquip.IconRes);
						spriteDict.Add(this._confEquip.IconRes, value);
					}
					if (this._equipLinkList != null)
					{
						foreach (ClientEquipLinkInfo current in this._equipLinkList)
						{
							if (!string.IsNullOrEmpty(current.LinkCardIconRes) && !spriteDict.ContainsKey(current.LinkCardIconRes))
							{
								Core.SpriteInfo value2 = new Core.SpriteInfo(current.LinkCardIconRes);
								spriteDict.Add(current.LinkCardIconRes, value2);
							}
						}
						return;
					}
				}
				else
				{
					if (mode == "KongfuInfo")
					{
						if (this._confKongfu != null)
						{
							Core.SpriteInfo value3 = new Core.SpriteInfo(this._confKongfu.IconRes);
							spriteDict.Add(this._confKongfu.IconRes, value3);
						}
						if (this._kongfuLinkList != null)
						{
							foreach (ClientKongfuLinkInfo current2 in this._kongfuLinkList)
							{
								if (!string.IsNullOrEmpty(current2.LinkCardIconRes) && !spriteDict.ContainsKey(current2.LinkCardIconRes))
								{
									Core.SpriteInfo value4 = new Core.SpriteInfo(current2.LinkCardIconRes);
									spriteDict.Add(current2.LinkCardIconRes, value4);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Fills the controller from whichever source is set, checking in the order equip instance,
		/// equip config, kongfu instance, kongfu config, and throws when none is set. The position
		/// is reset after every fill, then a guide is launched if one bound to this task's location
		/// is configured to start on UI loading.
		/// </summary>
		protected override void UpdateDynamicDataToViewImpl(string param = "")
		{
			if (this._equip != null)
			{
				this._detailUICtrl.InitWithEquipInstance(this._equip, this._spriteDict, this._buttonNames);
			}
			else
			{
				if (this._confEquip != null)
				{
					this._detailUICtrl.InitWithEquipConf(this._confEquip, this._spriteDict, this._buttonNames);
				}
				else
				{
					if (this._kongfu != null)
					{
						this._detailUICtrl.InitWithKongfuInstance(this._kongfu, this._spriteDict, this._buttonNames);
					}
					else
					{
						if (this._confKongfu != null)
						{
							this._detailUICtrl.InitWithKongfuConf(this._confKongfu, this._spriteDict, this._buttonNames);
						}
						else
						{
							throw new Exception("UpdateDynamicDataToView nothing to update");
						}
					}
				}
			}
			this._detailUICtrl.ResetPosition();
			// The guide location is derived from this task's type name, so renaming the class
			// changes which guide applies.
			ConfUserGuideData confUserGuideData = UserGuideUITask.QueryUserGuide(UserGuideUITask.GetLocationByUITaskName(typeof(EquipKongfuDetailUITask).Name));
			if (confUserGuideData != null && confUserGuideData.IsActivateByUILoading)
			{
				// The two delegates block and unblock this task's input around the guide.
				UserGuideUITask.LaunchUserGuide(confUserGuideData, null, delegate
				{
					this.BlockUIInput();
				}, delegate
				{
					this.UnblockUIInput();
				});
				// Queues a handler that pauses UserGuideUITask. It runs the next time
				// OnUserGuideEnd fires, which every button handler triggers before acting.
				this.eventOnUserGuideEnd = (Action)Delegate.Combine(this.eventOnUserGuideEnd, new Action(delegate
				{
					UITaskManager.Instance.PauseUITask("UserGuideUITask");
				}));
			}
		}

		/// <summary>
		/// Clicks are ignored while base.boc is set or the task is not Running. Otherwise this ends
		/// any guide step and pauses the task without a server request or a return action.
		/// </summary>
		private void OnUICloseButtonClick()
		{
			Debug.Log("EquipKongfuDetailUITask::OnUICloseButtonClick");
			if (base.boc)
			{
				return;
			}
			if (this.state != TaskState.Running)
			{
				return;
			}
			CommonUtility.PMCommonUtility.PlaySoundWithID("CancelButton");
			this.OnUserGuideEnd();
			base.Pause();
		}

		/// <summary>
		/// Sends a set request chosen by _mode and _changeEquipTarget: equipment or kongfu, to a
		/// battle-team card or to an accompany slot. Unrecognised mode or target values end after
		/// the sound and guide step.
		/// </summary>
		private void OnUIEquipButtonClick()
		{
			Debug.Log("EquipKongfuDetailUITask::OnUIAcceptButtonClick");
			if (base.boc)
			{
				return;
			}
			if (this.state != TaskState.Running)
			{
				return;
			}
			CommonUtility.PMCommonUtility.PlaySoundWithID("CommonButton");
			this.OnUserGuideEnd();
			string mode = this._mode;
			if (mode != null)
			{
				if (mode == "EquipInfo")
				{
					if (this._changeEquipTarget == "BattleTeam")
					{
						this.DoChangeBattleTeamCardEquipProcess();
					}
					else
					{
						if (this._changeEquipTarget == "Accompany")
						{
							this.DoChangeAccompanyCardEquipProcess();
						}
					}
				}
				else
				{
					if (mode == "KongfuInfo")
					{
						if (this._changeEquipTarget == "BattleTeam")
						{
							this.DoChangeBattleTeamCardKongfuProcess();
						}
						else
						{
							if (this._changeEquipTarget == "Accompany")
							{
								this.DoChangAccompanyCardKongfuProcess();
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Equips _equip on the battle-team card, keeping input blocked until the reply. The slot
		/// index is the config SubType minus one, so SubType 3 becomes index 2. On success, this
		/// task pauses and the EquipButton action runs if supplied. On failure, a tip is shown (the
		/// relogin text when isRelogin is set) and the panel stays open.
		/// </summary>
		private void DoChangeBattleTeamCardEquipProcess()
		{
			this.BlockUIInput();
			EquipSetNetTask netTask = new EquipSetNetTask(this._srcCardInfo, (int)this._equip.ConfEquipInfo.SubType - 1, this._equip.InstanceId);
			netTask.onStop += delegate(Task task)
			{
				EquipSetNetTask equipSetNetTask = task as EquipSetNetTask;
				// Input is restored before the result is checked, so the panel responds again
				// whether the request succeeded or failed.
				this.UnblockUIInput();
				if (equipSetNetTask.isSuccess)
				{
					this.Pause();
					Action value;
					if (this._returnActionDict != null && this._returnActionDict.TryGetValue("EquipButton", out value))
					{
						value();
					}
				}
				else
				{
					if (equipSetNetTask.isRelogin)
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
		/// Same flow as the equipment set, for _kongfu, and it shares the EquipButton return key.
		/// </summary>
		private void DoChangeBattleTeamCardKongfuProcess()
		{
			this.BlockUIInput();
			KongfuSetNetTask netTask = new KongfuSetNetTask(this._srcCardInfo, (int)this._kongfu.ConfKongfuInfo.SubType - 1, this._kongfu.InstanceId);
			netTask.onStop += delegate(Task task)
			{
				KongfuSetNetTask kongfuSetNetTask = task as KongfuSetNetTask;
				this.UnblockUIInput();
				if (kongfuSetNetTask.isSuccess)
				{
					this.Pause();
					Action value;
					if (this._returnActionDict != null && this._returnActionDict.TryGetValue("EquipButton", out value))
					{
						value();
					}
				}
				else
				{
					if (kongfuSetNetTask.isRelogin)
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
		/// Unequips the slot given by SubType minus one from the battle-team card; no instance id
		/// is sent. Success runs RemoveButtonAndUnSetEffect.
		/// </summary>
		private void DoUnloadBattleTeamCardEquipProcess()
		{
			this.BlockUIInput();
			EquipUnsetNetTask netTask = new EquipUnsetNetTask(this._srcCardInfo, (int)this._equip.ConfEquipInfo.SubType - 1);
			netTask.onStop += delegate(Task task)
			{
				EquipUnsetNetTask equipUnsetNetTask = task as EquipUnsetNetTask;
				this.UnblockUIInput();
				if (equipUnsetNetTask.isSuccess)
				{
					this.Pause();
					Action value;
					if (this._returnActionDict != null && this._returnActionDict.TryGetValue("RemoveButtonAndUnSetEffect", out value))
					{
						value();
					}
				}
				else
				{
					if (equipUnsetNetTask.isRelogin)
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
		/// Kongfu unset for a battle-team card, using the same SubType-minus-one slot; success runs
		/// RemoveButtonAndUnSetKongfuEffect.
		/// </summary>
		private void DoUnloadBattleTeamCardKongfuProcess()
		{
			this.BlockUIInput();
			KongfuUnsetNetTask netTask = new KongfuUnsetNetTask(this._srcCardInfo, (int)this._kongfu.ConfKongfuInfo.SubType - 1);
			netTask.onStop += delegate(Task task)
			{
				KongfuUnsetNetTask kongfuUnsetNetTask = task as KongfuUnsetNetTask;
				this.UnblockUIInput();
				if (kongfuUnsetNetTask.isSuccess)
				{
					this.Pause();
					Action value;
					if (this._returnActionDict != null && this._returnActionDict.TryGetValue("RemoveButtonAndUnSetKongfuEffect", out value))
					{
						value();
					}
				}
				else
				{
					if (kongfuUnsetNetTask.isRelogin)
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
		/// Accompany variant: the request carries the card's BattleTeamSlotIndex instead of the
		/// card, plus the slot and instance id. Result handling matches the battle-team set,
		/// including the EquipButton key.
		/// </summary>
		private void DoChangeAccompanyCardEquipProcess()
		{
			this.BlockUIInput();
			AccompanyEquipSetReqNetTask netTask = new AccompanyEquipSetReqNetTask(this._srcCardInfo.BattleTeamSlotIndex, (int)this._equip.ConfEquipInfo.SubType - 1, this._equip.InstanceId);
			netTask.onStop += delegate(Task task)
			{
				AccompanyEquipSetReqNetTask accompanyEquipSetReqNetTask = task as AccompanyEquipSetReqNetTask;
				this.UnblockUIInput();
				if (accompanyEquipSetReqNetTask.isSuccess)
				{
					this.Pause();
					Action value;
					if (this._returnActionDict != null && this._returnActionDict.TryGetValue("EquipButton", out value))
					{
						value();
					}
				}
				else
				{
					if (accompanyEquipSetReqNetTask.isRelogin)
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
		/// Accompany kongfu set; same slot arithmetic and result handling as the accompany
		/// equipment set.
		/// </summary>
		private void DoChangAccompanyCardKongfuProcess()
		{
			this.BlockUIInput();
			AccompanyKongfuSetReqNetTask netTask = new AccompanyKongfuSetReqNetTask(this._srcCardInfo.BattleTeamSlotIndex, (int)this._kongfu.ConfKongfuInfo.SubType - 1, this._kongfu.InstanceId);
			netTask.onStop += delegate(Task task)
			{
				AccompanyKongfuSetReqNetTask accompanyKongfuSetReqNetTask = task as AccompanyKongfuSetReqNetTask;
				this.UnblockUIInput();
				if (accompanyKongfuSetReqNetTask.isSuccess)
				{
					this.Pause();
					Action value;
					if (this._returnActionDict != null && this._returnActionDict.TryGetValue("EquipButton", out value))
					{
						value();
					}
				}
				else
				{
					if (accompanyKongfuSetReqNetTask.isRelogin)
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
		/// Accompany equipment unset by BattleTeamSlotIndex and slot only; success runs
		/// RemoveButtonAndUnSetEffect.
		/// </summary>
		private void DoUnloadAccompanyCardEquipProcess()
		{
			this.BlockUIInput();
			AccompanyEquipUnSetReqNetTask netTask = new AccompanyEquipUnSetReqNetTask(this._srcCardInfo.BattleTeamSlotIndex, (int)this._equip.ConfEquipInfo.SubType - 1);
			netTask.onStop += delegate(Task task)
			{
				AccompanyEquipUnSetReqNetTask accompanyEquipUnSetReqNetTask = task as AccompanyEquipUnSetReqNetTask;
				this.UnblockUIInput();
				if (accompanyEquipUnSetReqNetTask.isSuccess)
				{
					this.Pause();
					Action value;
					if (this._returnActionDict != null && this._returnActionDict.TryGetValue("RemoveButtonAndUnSetEffect", out value))
					{
						value();
					}
				}
				else
				{
					if (accompanyEquipUnSetReqNetTask.isRelogin)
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
		/// Accompany kongfu unset; success runs RemoveButtonAndUnSetKongfuEffect.
		/// </summary>
		private void DoUnloadAccompanyCardKongfuProcess()
		{
			this.BlockUIInput();
			AccompanyKongfuUnSetReqNetTask netTask = new AccompanyKongfuUnSetReqNetTask(this._srcCardInfo.BattleTeamSlotIndex, (int)this._kongfu.ConfKongfuInfo.SubType - 1);
			netTask.onStop += delegate(Task task)
			{
				AccompanyKongfuUnSetReqNetTask accompanyKongfuUnSetReqNetTask = task as AccompanyKongfuUnSetReqNetTask;
				this.UnblockUIInput();
				if (accompanyKongfuUnSetReqNetTask.isSuccess)
				{
					this.Pause();
					Action value;
					if (this._returnActionDict != null && this._returnActionDict.TryGetValue("RemoveButtonAndUnSetKongfuEffect", out value))
					{
						value();
					}
				}
				else
				{
					if (accompanyKongfuUnSetReqNetTask.isRelogin)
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
		/// Opens the enhance screen for _equip in Enhance mode. This task, its source and
		/// EquipListUITask are paused first. The EquipEnhanceButton action, or null when absent, is
		/// passed to the new task's SetupForStart.
		/// </summary>
		private void OnUIEquipEnhanceButtonClick()
		{
			Debug.Log("EquipKongfuDetailUITask::OnUIEquipEnhanceButtonClick");
			if (base.boc)
			{
				return;
			}
			if (this.state != TaskState.Running)
			{
				return;
			}
			CommonUtility.PMCommonUtility.PlaySoundWithID("CommonButton");
			this.OnUserGuideEnd();
			this.PauseWithSrcUITask();
			UITaskManager.Instance.PauseUITask(typeof(EquipListUITask).Name);
			UITaskManager.Instance.StartUITask<EquipEnhanceReformUITask>(typeof(EquipEnhanceReformUITask).Name, delegate(EquipEnhanceReformUITask task)
			{
				Action returnButtonActionLv = null;
				if (this._returnActionDict != null)
				{
					this._returnActionDict.TryGetValue("EquipEnhanceButton", out returnButtonActionLv);
				}
				task.SetupForStart("Enhance", this._equip, returnButtonActionLv, null);
			});
		}

		/// <summary>
		/// Pauses this task and BattleTeamUITask, then opens the equipment or kongfu list with the
		/// item, its SubType and the card. The list task receives a callback that reopens
		/// BattleTeamUITask on the same card instance. Which setup method it calls depends on
		/// _specialSrcTaskName, and the accompany route passes true where the battle-team route
		/// passes false.
		/// </summary>
		private void OnUIExchangeButtonClick()
		{
			Debug.Log("EquipKongfuDetailUITask::OnUIExchangeButtonClick");
			if (base.boc)
			{
				return;
			}
			if (this.state != TaskState.Running)
			{
				return;
			}
			CommonUtility.PMCommonUtility.PlaySoundWithID("CommonButton");
			this.OnUserGuideEnd();
			this.Pause();
			string mode = this._mode;
			if (mode != null)
			{
				if (mode == "EquipInfo")
				{
					UITaskManager.Instance.PauseUITask(typeof(BattleTeamUITask).Name);
					UITaskManager.Instance.StartUITask<EquipListUITask>(typeof(EquipListUITask).Name, delegate(EquipListUITask task)
					{
						string changeEquipTarget = this._changeEquipTarget;
						if (changeEquipTarget != null)
						{
							if (changeEquipTarget == "BattleTeam")
							{
								task.SetupForStart("EquipSetForBattleTeamCard", this._srcCardInfo, this._equip.ConfEquipInfo.SubType, this._equip, false, true, delegate
								{
									if (this._specialSrcTaskName != null)
									{
										UITaskManager.Instance.StartUITask<BattleTeamUITask>(typeof(BattleTeamUITask).Name, delegate(BattleTeamUITask btTask)
										{
											btTask.SetupForStartByDaoChangChangeTeamSelfTeam(new ulong?(this._srcCardInfo.CardInstanceId), null, false, null, false, false, false);
										});
									}
									else
									{
										UITaskManager.Instance.StartUITask<BattleTeamUITask>(typeof(BattleTeamUITask).Name, delegate(BattleTeamUITask btTask)
										{
											btTask.SetupForStartByNormalSelfTeam(new ulong?(this._srcCardInfo.CardInstanceId), null, false, null, false, false, false);
										});
									}
								}, this._specialSrcTaskName);
								return;
							}
							if (changeEquipTarget == "Accompany")
							{
								task.SetupForStart("EquipSetForAccompany", this._srcCardInfo, this._equip.ConfEquipInfo.SubType, this._equip, false, true, delegate
								{
									if (this._specialSrcTaskName != null)
									{
										UITaskManager.Instance.StartUITask<BattleTeamUITask>(typeof(BattleTeamUITask).Name, delegate(BattleTeamUITask btTask)
										{
											btTask.SetupForStartByDaoChangChangeTeamSelfTeam(new ulong?(this._srcCardInfo.CardInstanceId), null, false, null, false, true, false);
										});
									}
									else
									{
										UITaskManager.Instance.StartUITask<BattleTeamUITask>(typeof(BattleTeamUITask).Name, delegate(BattleTeamUITask btTask)
										{
											btTask.SetupForStartByNormalSelfTeam(new ulong?(this._srcCardInfo.CardInstanceId), null, false, null, false, true, false);
										});
									}
								}, this._specialSrcTaskName);
							}
						}
					});
					return;
				}
				if (mode == "KongfuInfo")
				{
					UITaskManager.Instance.PauseUITask(typeof(BattleTeamUITask).Name);
					UITaskManager.Instance.StartUITask<KongfuListUITask>(typeof(KongfuListUITask).Name, delegate(KongfuListUITask task)
					{
						string changeEquipTarget = this._changeEquipTarget;
						if (changeEquipTarget != null)
						{
							if (changeEquipTarget == "BattleTeam")
							{
								task.SetupForStart("KongfuSetForBattleTeamCard", this._srcCardInfo, this._kongfu.ConfKongfuInfo.SubType, this._kongfu, false, true, delegate
								{
									if (this._specialSrcTaskName != null)
									{
										UITaskManager.Instance.StartUITask<BattleTeamUITask>(typeof(BattleTeamUITask).Name, delegate(BattleTeamUITask btTask)
										{
											btTask.SetupForStartByDaoChangChangeTeamSelfTeam(new ulong?(this._srcCardInfo.CardInstanceId), null, false, null, false, false, false);
										});
									}
									else
									{
										UITaskManager.Instance.StartUITask<BattleTeamUITask>(typeof(BattleTeamUITask).Name, delegate(BattleTeamUITask btTask)
										{
											btTask.SetupForStartByNormalSelfTeam(new ulong?(this._srcCardInfo.CardInstanceId), null, false, null, false, false, false);
										});
									}
								}, this._specialSrcTaskName);
								return;
							}
							if (changeEquipTarget == "Accompany")
							{
								task.SetupForStart("KongfuSetForAccompany", this._srcCardInfo, this._kongfu.ConfKongfuInfo.SubType, this._kongfu, false, true, delegate
								{
									if (this._specialSrcTaskName != null)
									{
										UITaskManager.Instance.StartUITask<BattleTeamUITask>(typeof(BattleTeamUITask).Name, delegate(BattleTeamUITask btTask)
										{
											btTask.SetupForStartByDaoChangChangeTeamSelfTeam(new ulong?(this._srcCardInfo.CardInstanceId), null, false, null, false, true, false);
										});
									}
									else
									{
										UITaskManager.Instance.StartUITask<BattleTeamUITask>(typeof(BattleTeamUITask).Name, delegate(BattleTeamUITask btTask)
										{
											btTask.SetupForStartByNormalSelfTeam(new ulong?(this._srcCardInfo.CardInstanceId), null, false, null, false, true, false);
										});
									}
								}, this._specialSrcTaskName);
							}
						}
					});
				}
			}
		}

		/// <summary>
		/// Opens LookForDropUITask for the item's fragment. The player's fragment record is used
		/// when one exists for the config ID; otherwise a new one is built from the config, so
		/// items with no record still work. The last argument is Star &gt; 2, so a 3-star item
		/// passes true and a 2-star item false.
		/// </summary>
		private void OnUIFindButtonClick()
		{
			Debug.Log("EquipKongfuDetailUITask::OnUIKongfuEnhanceButtonClick");
			if (base.boc)
			{
				return;
			}
			if (this.state != TaskState.Running)
			{
				return;
			}
			CommonUtility.PMCommonUtility.PlaySoundWithID("CommonButton");
			this.OnUserGuideEnd();
			this.Pause();
			string mode = this._mode;
			if (mode != null)
			{
				if (mode == "EquipInfo")
				{
					ClientEquipFragmentInfo fragmentInfo = Core.GameClient.instance.playerContext.GetClientEquipFragmentInfoById(this._confEquip.ID);
					if (fragmentInfo == null)
					{
						fragmentInfo = new ClientEquipFragmentInfo(this._confEquip);
					}
					UITaskManager.Instance.StartUITask<LookForDropUITask>(typeof(LookForDropUITask).Name, delegate(LookForDropUITask task)
					{
						task.SetupForStart(fragmentInfo, this._srcUITask, null, "ReturnToBookUI", this._confEquip.Star > 2);
					});
					return;
				}
				if (mode == "KongfuInfo")
				{
					ClientKongfuFragmentInfo fragmentInfo = Core.GameClient.instance.playerContext.GetClientKongfuFragmentInfoById(this._confKongfu.ID);
					if (fragmentInfo == null)
					{
						fragmentInfo = new ClientKongfuFragmentInfo(this._confKongfu);
					}
					UITaskManager.Instance.StartUITask<LookForDropUITask>(typeof(LookForDropUITask).Name, delegate(LookForDropUITask task)
					{
						task.SetupForStart(fragmentInfo, this._srcUITask, null, "ReturnToBookUI", this._confKongfu.Star > 2);
					});
				}
			}
		}

		/// <summary>
		/// Kongfu counterpart of the equipment enhance. It pauses this task and its source, but no
		/// list task, and forwards the KongfuEnhanceButton action.
		/// </summary>
		private void OnUIKongfuEnhanceButtonClick()
		{
			Debug.Log("EquipKongfuDetailUITask::OnUIKongfuEnhanceButtonClick");
			if (base.boc)
			{
				return;
			}
			if (this.state != TaskState.Running)
			{
				return;
			}
			CommonUtility.PMCommonUtility.PlaySoundWithID("CommonButton");
			this.OnUserGuideEnd();
			this.PauseWithSrcUITask();
			UITaskManager.Instance.StartUITask<KongfuReformEnhanceUITask>(typeof(KongfuReformEnhanceUITask).Name, delegate(KongfuReformEnhanceUITask task)
			{
				Action returnButtonActionLv = null;
				if (this._returnActionDict != null)
				{
					this._returnActionDict.TryGetValue("KongfuEnhanceButton", out returnButtonActionLv);
				}
				task.SetupForStart(this._kongfu, returnButtonActionLv);
			});
		}

		/// <summary>
		/// Follows the same mode and target routing as the equip button but sends unset requests,
		/// which carry only the slot and not the item instance.
		/// </summary>
		private void OnUIRemoveButtonClick()
		{
			Debug.Log("EquipKongfuDetailUITask::OnUIRemoveButtonClick");
			if (base.boc)
			{
				return;
			}
			if (this.state != TaskState.Running)
			{
				return;
			}
			CommonUtility.PMCommonUtility.PlaySoundWithID("CommonButton");
			this.OnUserGuideEnd();
			string mode = this._mode;
			if (mode != null)
			{
				if (mode == "EquipInfo")
				{
					if (this._changeEquipTarget == "BattleTeam")
					{
						this.DoUnloadBattleTeamCardEquipProcess();
					}
					else
					{
						if (this._changeEquipTarget == "Accompany")
						{
							this.DoUnloadAccompanyCardEquipProcess();
						}
					}
				}
				else
				{
					if (mode == "KongfuInfo")
					{
						if (this._changeEquipTarget == "BattleTeam")
						{
							this.DoUnloadBattleTeamCardKongfuProcess();
						}
						else
						{
							if (this._changeEquipTarget == "Accompany")
							{
								this.DoUnloadAccompanyCardKongfuProcess();
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Runs and clears any queued handler first, so a guide launched on loading is paused
		/// before the next step is considered. Then, if a guide for this location is set to start
		/// on a UI click, it is launched and a new pause handler is queued for the following end.
		/// </summary>
		protected override void OnUserGuideEnd()
		{
			if (this.eventOnUserGuideEnd != null)
			{
				this.eventOnUserGuideEnd();
				this.eventOnUserGuideEnd = null;
			}
			ConfUserGuideData confUserGuideData = UserGuideUITask.QueryUserGuide(UserGuideUITask.GetLocationByUITaskName(typeof(EquipKongfuDetailUITask).Name));
			if (confUserGuideData != null && confUserGuideData.IsActivateByUIClicked)
			{
				UserGuideUITask.LaunchUserGuide(confUserGuideData, null, delegate
				{
					this.BlockUIInput();
				}, delegate
				{
					this.UnblockUIInput();
				});
				this.eventOnUserGuideEnd = (Action)Delegate.Combine(this.eventOnUserGuideEnd, new Action(delegate
				{
					UITaskManager.Instance.PauseUITask("UserGuideUITask");
				}));
			}
		}
	}
}
