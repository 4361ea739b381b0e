/*
 * Runs scripted tutorial battles on top of the regular PvE battle task. SetupForStart builds a
 * timed list of guide steps for levels 1011, 1012 and 1013, and StartBattle hands that list to a
 * UserGuidePveBattle. The battle calls back through IUserGuidePveBattleListener, which freezes
 * time, sets _isInUserGuideMode and shows either a dialog guide or a touch guide. While that flag
 * is set, OnTick simulates no frames. A dialog guide is cleared by OnUserGuideDialogEnd. A touch
 * guide is cleared by the overridden input handlers once the battle accepts the matching command;
 * they then resume at timeScale 2 and call OnUserGuideEnd.
 */
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.BattleSimulater;
using Quaterex.ProjectM.BattleSimulater.FightActorNs;
using Quaterex.ProjectM.BattleSimulater.Process;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Tasks;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Quaterex.ProjectM.Tasks
{
	class UserGuidePveBattleTask : PveBattleTask, IBattleListener, IPveBattleListener, IUserGuidePveBattleListener
	{
		#region IUserGuidePveBattleListener
		/// <summary>
		/// Pauses the game and shows a dialog guide. Its anchor is center-relative, so an id that
		/// finds no card (or is not in the anchored set) stays at the screen center before the
		/// fixed offset.
		/// </summary>
		void IUserGuidePveBattleListener.OnUserGuidePveBattleStartXiaoman(UserGuidePveBattleScriptItem userGuide)
		{
			_isInUserGuideMode = true;
			Time.timeScale = 0;

			Vector3 guidePos = Vector3.zero;

			// These ids place the bubble over the scripted card's on-screen position. The first
			// controller whose card matches wins.
			if (userGuide.xiaomanId == 205 || userGuide.xiaomanId == 207 || userGuide.xiaomanId == 209 || userGuide.xiaomanId == 210)
			{
				foreach(KeyValuePair<ushort, PMCharacterController> pair in mActorIdToCharCtrlMap)
				{
					if (pair.Value.cardFightActor != null)
					{
						if(pair.Value.cardFightActor.CardInfo.CardId == userGuide.pveUserGuideCardId)
						{
							guidePos = GetScreenPosFromScenePos(pair.Value.transform.position);
							break;
						}
					}
				}
			}
			else if(userGuide.xiaomanId == 104)
			{
				// Id 104 pre-selects the scripted card and blocks scene touches.
				// OnUIInputCastActiveSkill lifts that block after a successful cast.
				foreach(KeyValuePair<ushort, PMCharacterController> pair in mActorIdToCharCtrlMap)
				{
					if (pair.Value.cardFightActor != null)
					{
						if(pair.Value.cardFightActor.CardInfo.CardId == userGuide.pveUserGuideCardId)
						{
							OnGameObjectSelected(pair.Value.gameObject);
							break;
						}
					}
				}
				mIsSceneTouchBlocked = true;
			}

			// The offset applies to every dialog, anchored or not. A zero position ends up at
			// (-60, 35) from the screen center.
			guidePos.x -= 60;
			guidePos.y += 35;
			_guideUICtrl.ShowXiaomanGuide(userGuide.xiaomanId, guidePos);
		}
		/// <summary>
		/// Pauses the game and shows a touch guide that runs from the acting card to a target.
		/// Which target is used depends on pveUserGuideId. A start or end that finds no match stays
		/// at the screen center.
		/// </summary>
		void IUserGuidePveBattleListener.OnUserGuidePveBattleUserGuideStart(UserGuidePveBattleScriptItem userGuide)
		{
			_isInUserGuideMode = true;
			Time.timeScale = 0;

			Vector3 guidePosStart = Vector3.zero;
			Vector3 guidePosEnd = Vector3.zero;

			// Id 105 is the cast-skill step. It selects the card and blocks scene touches, so the
			// skill button is the intended input, and both points stay zero.
			if(userGuide.pveUserGuideId == 105)
			{
				foreach(KeyValuePair<ushort, PMCharacterController> pair in mActorIdToCharCtrlMap)
				{
					if (pair.Value.cardFightActor != null)
					{
						if(pair.Value.cardFightActor.CardInfo.CardId == userGuide.pveUserGuideCardId)
						{
							OnGameObjectSelected(pair.Value.gameObject);
							break;
						}
					}
				}
				mIsSceneTouchBlocked = true;
			}
			else if(userGuide.pveUserGuideId == 214 || userGuide.pveUserGuideId == 315)
			{
				// These steps point at the function buttons, so they are shown again after
				// StartBattle hid them for levels 1011 and 1012.
				mBattleUICtrl.ShowFunctionButtons(true);
			}
			else
			{
				foreach(KeyValuePair<ushort, PMCharacterController> pair in mActorIdToCharCtrlMap)
				{
					if (pair.Value.cardFightActor != null)
					{
						if(pair.Value.cardFightActor.CardInfo.CardId == userGuide.pveUserGuideCardId)
						{
							guidePosStart = GetScreenPosFromScenePos(pair.Value.transform.position);
							break;
						}
					}
				}

				// Move steps convert the destination grid index into simulator coordinates. For
				// example, with grid X=3 and Y at its default 0, X = -5000 + 3*2000 = 1000 and Y =
				// -2000 + 0*2000 = -2000.
				if(userGuide.pveUserGuideId == 102 || userGuide.pveUserGuideId == 208)
				{
					Vector2D simPos = userGuide.pveUserGuideInput.DestGridIndex;
					simPos.X = -5000 + simPos.X * 2000;
					simPos.Y = -2000 + simPos.Y * 2000;
					Vector3 scenePos = PMCommonUtility.TransferSimulatorPointToScene(simPos);

					guidePosEnd = GetScreenPosFromScenePos(scenePos);
				}
				else if(userGuide.pveUserGuideId == 103 || userGuide.pveUserGuideId == 206)
				{
					foreach(KeyValuePair<ushort, PMCharacterController> pair in mActorIdToCharCtrlMap)
					{
						if (pair.Value.monsterFightActor != null)
						{
							if(pair.Value.monsterFightActor.ConfMonsterInfo.MonsterId == userGuide.pveUserGuideDestMonsterId)
							{
								guidePosEnd = GetScreenPosFromScenePos(pair.Value.transform.position);
								break;
							}
						}
					}
				}
				else if(userGuide.pveUserGuideId == 212)
				{
					foreach(KeyValuePair<ushort, PMCharacterController> pair in mActorIdToCharCtrlMap)
					{
						if (pair.Value.cardFightActor != null)
						{
							if(pair.Value.cardFightActor.CardInfo.CardId == userGuide.pveUserGuideDestCardId)
							{
								guidePosEnd = GetScreenPosFromScenePos(pair.Value.transform.position);
								break;
							}
						}
					}
				}
			}

			// Both points get the same horizontal offset, including a point left at zero.
			guidePosStart.x += 50;
			guidePosEnd.x += 50;
			_guideUICtrl.ShowTouchGuide(userGuide.pveUserGuideId, guidePosStart, guidePosEnd);
		}
		/// <summary>
		/// Maps each profession in the given order to its skill ball type and replaces the UI skill
		/// points with that list. An empty list resets the UI to an empty list.
		/// </summary>
		void IUserGuidePveBattleListener.OnUserGuidePveBattleResetSkillBall(List<ProfessionType> skillBallList)
		{
			List<int> skillPointList = new List<int>();
			foreach (ProfessionType type in skillBallList)
			{
				int skillPointType = ClientDefine.GetSkillBallTypeWithProfessionType(type);
				skillPointList.Add(skillPointType);
			}
			mBattleUICtrl.ResetSkillPoints(skillPointList);
		}
		#endregion

		/// <summary>
		/// Views currBattle as a UserGuidePveBattle. The `as` cast yields null when the current
		/// battle is of another type, which is what OnTick checks first.
		/// </summary>
		protected UserGuidePveBattle userGuideBattle
		{
			get { return currBattle as UserGuidePveBattle; }
			set { currBattle = value; }
		}
		protected QuaterexScreenLayer _guideUILayer;
		protected UserGuideBattleUIController _guideUICtrl;
		protected List<UserGuidePveBattleScriptItem> _guideBattleScript;

		/// <summary>
		/// Set by both listener callbacks; cleared only when the guide ends through an accepted
		/// input or the dialog closing. While true, OnTick returns before simulating anything.
		/// </summary>
		private bool _isInUserGuideMode = false;
		/// <summary>
		/// True only in level 1013 when the stored auto-fight preference is 0. It makes
		/// UpdateBattleAutoFightState push the command itself instead of using the base behavior.
		/// </summary>
		private bool _isInAutofightGuideBattle = false;

		//--- implementation of base/abstract methods ---
		public override void SetupForStart(ClientPveInstanceInfo instance, ClientPveInstanceDifficultInfo diffcult, ClientPveLevelInfo level)
		{
			// The base setup runs first. The script list is then rebuilt on every call, so any
			// level other than the three below gets an empty script.
			base.SetupForStart(instance, diffcult, level);

			_guideBattleScript = new List<UserGuidePveBattleScriptItem>();

			// Level 1011 covers move, attack and skill-cast lessons. Each item fires at timeInWave
			// (milliseconds are suggested by values such as 7000) within its wave, in ascending
			// order.
			if (level.LevelId == 1011)
			{
				//script for xiaoman101
				UserGuidePveBattleScriptItem xiaomanItem1 = new UserGuidePveBattleScriptItem();
				xiaomanItem1.type = UserGuidePveBattleScriptItem.Type.StartXiaoman;
				xiaomanItem1.waveIndex = 0;
				xiaomanItem1.timeInWave = 7000;
				xiaomanItem1.xiaomanId = 101;
				_guideBattleScript.Add(xiaomanItem1);

				UserGuidePveBattleScriptItem userGuideItem1 = new UserGuidePveBattleScriptItem();
				userGuideItem1.type = UserGuidePveBattleScriptItem.Type.UserGuide;
				userGuideItem1.waveIndex = 0;
				userGuideItem1.timeInWave = 7500;
				userGuideItem1.pveUserGuideId = 102;
				// Card ids come from the player's current battle team by profession type. A
				// missing profession yields 0, which matches no card, so the guide keeps its
				// default position.
				userGuideItem1.pveUserGuideCardId = GetCardIdWithCardProfessionType(1);
				PlayerInputCmd userGuideInput1 = new PlayerInputCmd();
				userGuideInput1.CmdType = PlayerInputCmdType.ActorMove2Grid;
				// Only X is set; Y keeps its default value.
				userGuideInput1.DestGridIndex = new Vector2D{X=3};
				userGuideItem1.pveUserGuideInput = userGuideInput1;
				_guideBattleScript.Add(userGuideItem1);

				UserGuidePveBattleScriptItem userGuideItem2 = new UserGuidePveBattleScriptItem();
				userGuideItem2.type = UserGuidePveBattleScriptItem.Type.UserGuide;
				userGuideItem2.waveIndex = 1;
				userGuideItem2.timeInWave = 6500;
				userGuideItem2.pveUserGuideId = 103;
				userGuideItem2.pveUserGuideCardId = GetCardIdWithCardProfessionType(2);
				userGuideItem2.pveUserGuideDestMonsterId = 1109;
				PlayerInputCmd userGuideInput2 = new PlayerInputCmd();
				userGuideInput2.CmdType = PlayerInputCmdType.ActorAttack;
				userGuideItem2.pveUserGuideInput = userGuideInput2;
				_guideBattleScript.Add(userGuideItem2);

				//script for xiaoman104
				UserGuidePveBattleScriptItem xiaomanItem2 = new UserGuidePveBattleScriptItem();
				xiaomanItem2.type = UserGuidePveBattleScriptItem.Type.StartXiaoman;
				xiaomanItem2.waveIndex = 2;
				xiaomanItem2.timeInWave = 7800;
				xiaomanItem2.xiaomanId = 104;
				xiaomanItem2.pveUserGuideCardId = GetCardIdWithCardProfessionType(1);
				_guideBattleScript.Add(xiaomanItem2);

				UserGuidePveBattleScriptItem userGuideItem3 = new UserGuidePveBattleScriptItem();
				userGuideItem3.type = UserGuidePveBattleScriptItem.Type.CastSkillUserGuide;
				userGuideItem3.waveIndex = 2;
				userGuideItem3.timeInWave = 10000;
				userGuideItem3.pveUserGuideId = 105;
				userGuideItem3.pveUserGuideCardId = GetCardIdWithCardProfessionType(1);
				PlayerInputCmd userGuideInput3 = new PlayerInputCmd();
				userGuideInput3.CmdType = PlayerInputCmdType.ActorCastSkill;
				userGuideItem3.pveUserGuideInput = userGuideInput3;
				_guideBattleScript.Add(userGuideItem3);
			}
			else if(level.LevelId == 1012)
			{
				//script for xiaoman205
				UserGuidePveBattleScriptItem xiaomanItem1 = new UserGuidePveBattleScriptItem();
				xiaomanItem1.type = UserGuidePveBattleScriptItem.Type.StartXiaoman;
				xiaomanItem1.waveIndex = 0;
				xiaomanItem1.timeInWave = 6000;
				xiaomanItem1.xiaomanId = 205;
				xiaomanItem1.pveUserGuideCardId = GetCardIdWithCardProfessionType(2);
				_guideBattleScript.Add(xiaomanItem1);

				UserGuidePveBattleScriptItem userGuideItem1 = new UserGuidePveBattleScriptItem();
				userGuideItem1.type = UserGuidePveBattleScriptItem.Type.UserGuide;
				userGuideItem1.waveIndex = 0;
				userGuideItem1.timeInWave = 6300;
				userGuideItem1.pveUserGuideId = 206;
				userGuideItem1.pveUserGuideCardId = GetCardIdWithCardProfessionType(2);
				userGuideItem1.pveUserGuideDestMonsterId = 1302;
				PlayerInputCmd userGuideInput1 = new PlayerInputCmd();
				userGuideInput1.CmdType = PlayerInputCmdType.ActorAttack;
				userGuideItem1.pveUserGuideInput = userGuideInput1;
				_guideBattleScript.Add(userGuideItem1);

				//script for xiaoman207
				UserGuidePveBattleScriptItem xiaomanItem2 = new UserGuidePveBattleScriptItem();
				xiaomanItem2.type = UserGuidePveBattleScriptItem.Type.StartXiaoman;
				xiaomanItem2.waveIndex = 1;
				xiaomanItem2.timeInWave = 6000;
				xiaomanItem2.xiaomanId = 207;
				xiaomanItem2.pveUserGuideCardId = GetCardIdWithCardProfessionType(3);
				_guideBattleScript.Add(xiaomanItem2);

				UserGuidePveBattleScriptItem userGuideItem2 = new UserGuidePveBattleScriptItem();
				userGuideItem2.type = UserGuidePveBattleScriptItem.Type.UserGuide;
				userGuideItem2.waveIndex = 1;
				userGuideItem2.timeInWave = 6300;
				userGuideItem2.pveUserGuideId = 208;
				userGuideItem2.pveUserGuideCardId = GetCardIdWithCardProfessionType(3);
				PlayerInputCmd userGuideInput2 = new PlayerInputCmd();
				userGuideInput2.CmdType = PlayerInputCmdType.ActorMove2Grid;
				userGuideInput2.DestGridIndex = new Vector2D{X=5};
				userGuideItem2.pveUserGuideInput = userGuideInput2;
				_guideBattleScript.Add(userGuideItem2);

				//script for xiaoman209
				UserGuidePveBattleScriptItem xiaomanItem3 = new UserGuidePveBattleScriptItem();
				xiaomanItem3.type = UserGuidePveBattleScriptItem.Type.StartXiaoman;
				xiaomanItem3.waveIndex = 2;
				xiaomanItem3.timeInWave = 6000;
				xiaomanItem3.xiaomanId = 209;
				xiaomanItem3.pveUserGuideCardId = GetCardIdWithCardProfessionType(1);
				_guideBattleScript.Add(xiaomanItem3);

				//script for xiaoman210
				UserGuidePveBattleScriptItem xiaomanItem4 = new UserGuidePveBattleScriptItem();
				xiaomanItem4.type = UserGuidePveBattleScriptItem.Type.StartXiaoman;
				xiaomanItem4.waveIndex = 2;
				xiaomanItem4.timeInWave = 6500;
				xiaomanItem4.xiaomanId = 210;
				xiaomanItem4.pveUserGuideCardId = GetCardIdWithCardProfessionType(4);
				_guideBattleScript.Add(xiaomanItem4);

				UserGuidePveBattleScriptItem userGuideItem3 = new UserGuidePveBattleScriptItem();
				userGuideItem3.type = UserGuidePveBattleScriptItem.Type.ExchangeLocationUserGuide;
				userGuideItem3.waveIndex = 2;
				userGuideItem3.timeInWave = 6700;
				userGuideItem3.pveUserGuideId = 212;
				userGuideItem3.pveUserGuideCardId = GetCardIdWithCardProfessionType(1);
				userGuideItem3.pveUserGuideDestCardId = GetCardIdWithCardProfessionType(2);
				PlayerInputCmd userGuideInput3 = new PlayerInputCmd();
				userGuideInput3.CmdType = PlayerInputCmdType.ActorMove2Grid;
				// The exchange step carries two inputs: one for the selected card and one for the
				// card it swaps with.
				userGuideInput3.DestGridIndex = new Vector2D{X=3, Y=2};
				PlayerInputCmd userGuideInput4 = new PlayerInputCmd();
				userGuideInput4.CmdType = PlayerInputCmdType.ActorMove2Grid;
				userGuideInput4.DestGridIndex = new Vector2D{X=3, Y=1};
				userGuideItem3.pveUserGuideInput = userGuideInput3;
				userGuideItem3.pveUserGuideDestCardInput = userGuideInput4;
				_guideBattleScript.Add(userGuideItem3);

				//script for xiaoman213
				UserGuidePveBattleScriptItem xiaomanItem5 = new UserGuidePveBattleScriptItem();
				xiaomanItem5.type = UserGuidePveBattleScriptItem.Type.StartXiaoman;
				xiaomanItem5.waveIndex = 2;
				xiaomanItem5.timeInWave = 8500;
				xiaomanItem5.xiaomanId = 213;
				_guideBattleScript.Add(xiaomanItem5);
			}
			else if(level.LevelId == 1013)
			{
				// The auto-fight lesson is scripted only when the player has never turned
				// auto-fight on. Otherwise level 1013 runs with no guide steps.
				int autoFight = PlayerPrefs.GetInt(ClientDefine.GetAutoFightPlayerPrefKey(), 0);
				if(autoFight == 0)
				{
					_isInAutofightGuideBattle = true;

					UserGuidePveBattleScriptItem xiaomanItem1 = new UserGuidePveBattleScriptItem();
					xiaomanItem1.type = UserGuidePveBattleScriptItem.Type.StartXiaoman;
					xiaomanItem1.waveIndex = 0;
					xiaomanItem1.timeInWave = 6000;
					xiaomanItem1.xiaomanId = 314;
					_guideBattleScript.Add(xiaomanItem1);

					UserGuidePveBattleScriptItem userGuideItem1 = new UserGuidePveBattleScriptItem();
					userGuideItem1.type = UserGuidePveBattleScriptItem.Type.UserGuide;
					userGuideItem1.waveIndex = 0;
					userGuideItem1.timeInWave = 6300;
					userGuideItem1.pveUserGuideId = 315;
					PlayerInputCmd userGuideInput1 = new PlayerInputCmd();
					userGuideInput1.CmdType = PlayerInputCmdType.ChangeAutoFightState;
					userGuideItem1.pveUserGuideInput = userGuideInput1;
					_guideBattleScript.Add(userGuideItem1);
				}
			}
		}
		/// <summary>
		/// Returns the first card in the battle team whose profession matches. If none matches, it
		/// logs an error and returns 0.
		/// </summary>
		private int GetCardIdWithCardProfessionType(int type)
		{
			var battleTeamInfo = GameClient.instance.playerContext.GetPlayerBattleTeamInfo();
			foreach(var card in battleTeamInfo.CardInfoList)
			{
				if(card.ConfCardProfessionInfo.ProfessionType == type)
				{
					return card.CardId;
				}
			}
			Debug.LogError("Card Id not found with given ProfessionType:" + type);
			return 0;
		}
		/// <summary>
		/// Releases the guide controller and destroys the guide layer before the base task stops.
		/// </summary>
		protected override void OnStop()
		{
			if (_guideUICtrl != null)
			{
				_guideUICtrl.ClearContext();
				_guideUICtrl = null;
			}

			SceneManager.instance.DestroyLayer(_guideUILayer);

			base.OnStop();
		}
		protected override void StartLoadUILayer()
		{
			base.StartLoadUILayer();
			// The guide UI layer is loaded alongside the base field and UI layers.
			// OnGuideUILoadFinished is subscribed to its events.
			_guideUILayer = SceneManager.instance.FindOrCreateLayer("UserGuideBattle_UI", ScreenLayerType.UI, new string[] { ResourcePathHelper.GetResPath("UserGuideBattle_UI") });
			_guideUILayer.events += OnGuideUILoadFinished;
		}
		void OnGuideUILoadFinished(string layerName, string eventName, string param)
		{
			// After the layer reports LoadOk, the handler unsubscribes itself unless the task has
			// already stopped.
			if( layerName==_guideUILayer.name && eventName==ScreenLayerEvent.LoadOk)
			{
				if( state != TaskState.Stopped)
				{
					_guideUILayer.events -= OnGuideUILoadFinished;
				}
			}
				
			// Runs on every event from this layer, so whichever resource finishes last here
			// triggers OnLoadResComplete.
			if (CheckLoadResComplete())
			{
				OnLoadResComplete();
			}
		}
		protected override bool CheckLoadResComplete()
		{
			// Adds the guide layer to the base conditions. The battle cannot start until all four
			// resources are ready.
			bool ret = fieldLayer.isLoaded && uiLayer.isLoaded && _guideUILayer.isLoaded && mIsDynamicResLoaded;
			return ret;
		}
		protected override void OnLoadResComplete()
		{
			base.OnLoadResComplete();

			// The guide layer is pushed after the base completion work has run.
			SceneManager.instance.PushStack(_guideUILayer);

			// Takes the first UserGuideBattleUIController found under the layer, including
			// inactive children.
			System.Object obj = _guideUILayer.GetComponentsInChildren(typeof(UserGuideBattleUIController), true)[0];
			_guideUICtrl = obj as UserGuideBattleUIController;
			if(_guideUICtrl == null)
			{
				Debug.LogError("Cannot find UserGuideBattleUIController instance.");
			}
			// Dialog guides end through this event; touch guides end in the input handlers
			// instead.
			_guideUICtrl.EventOnGuideEnd += OnUserGuideDialogEnd;

			// Turns on the block that OnUserGuideDialogEnd lifts after dialog 210, which precedes
			// the position-exchange step in level 1012.
			mBattleUICtrl.ShiftCharacterBlock = true;
		}
		protected override bool StartBattle()
		{
			// start
			_currPveBattleSimCtx = new PveBattleSimCtx();

			try
			{
				// The random seed is the absolute value of the current tick count truncated to
				// int.
				ulong id = 1;
				var frameTime = ConstDefine.BattleTickFrameTime;
				var time = System.DateTime.Now;
				long timeSeed = time.Ticks;
				// The guide script is handed to the battle here. From this point on, the battle
				// drives the listener callbacks above.
				userGuideBattle = new UserGuidePveBattle(id, frameTime, Math.Abs((int)timeSeed), _pveLevel, _currPveBattleSimCtx, this, _confLevel.LevelId, GameClient.instance.playerContext.GetPlayerBattleTeamInfo(), false, 0, _guideBattleScript);

				// Disables the time-scale ramp in OnTick and fixes the speed at two.
				mAdjustTimeScale = false;

				mCurrentBattleSpeed = BattleTask.BATTLE_SPEED.SpeedTwo;
				UpdateBattleTimeScale();

				mAutoFight = PlayerPrefs.GetInt(ClientDefine.GetAutoFightPlayerPrefKey(), 0);
				// A stored auto-fight preference is applied at start. In the level 1013 lesson
				// this never runs, because the lesson is scripted only when the preference is 0.
				if (mAutoFight != 0)
				{
					UpdateBattleAutoFightState();
				}

				mBattleUICtrl.OnBattleStart();
				// The function buttons stay hidden in the first two levels until guide steps 214
				// or 315 show them.
				if(_level.LevelId == 1011 || _level.LevelId == 1012)
				{//novice levels
					mBattleUICtrl.ShowFunctionButtons(false);
				}

				mBattleUICtrl.MainCamera = mBattleSceneCtrl.MainCamera;

				mBattlePauseUI.HidePauseUI();

				GameClient.instance.playerContext.OnPveInstanceLevelStart(_instanceInfo.InstanceId, _difficult.diffcultType, _level);

				return true;
			}
			catch (Exception e)
			{
				// Any failure while constructing the battle is logged and reported as a failed
				// start.
				Debug.SystemLogException(string.Format("UserGuidePveBattle() fail {0}", e.Message), e.StackTrace);
				return false;
			}
		}
		protected override bool OnTick()
		{
			if (userGuideBattle != null)
			{
				// Cut scenes and guide pauses stop simulation outright. Because of this early
				// return, no tick time builds up while paused.
				if (mIsInSkillCutScene)
				{
					return true;
				}
				if (_isInUserGuideMode)
				{
					return true;
				}

				if (mAdjustTimeScale)
				{
					mAdjustTimeScaleTimer += Time.deltaTime;
					// Linear ramp toward 1. For example, with start 0.2, duration 1 and timer 0.5,
					// the scale is 0.2 + 0.8 * 0.5 = 0.6. It clamps to 1 when either bound is
					// reached.
					Time.timeScale = mTimeScaleStart + (1.0f - mTimeScaleStart) * mAdjustTimeScaleTimer / mAdjustTimeScaleDuration;
					if (Time.timeScale >= 1.0f || mAdjustTimeScaleTimer >= mAdjustTimeScaleDuration)
					{
						Time.timeScale = 1.0f;
						mAdjustTimeScale = false;
					}
				}

				// Elapsed milliseconds are consumed in fixed 10 ms frames. For example, 34 ms runs
				// three frames and carries 4 ms to the next call.
				remainedTickTime += (int)(Timer.deltaTime * 1000.0f);
				int count = 0;
				while (remainedTickTime >= 10)
				{
					// A frame can trigger a guide callback or a cut scene. Re-checking here stops
					// the loop at once and keeps the unspent time.
					if (mIsInSkillCutScene)
					{
						return true;
					}
					if (_isInUserGuideMode)
					{
						return true;
					}
						
					// Caps the catch-up at 10 frames per call. Any excess stays in
					// remainedTickTime for later calls.
					if (++count > 10)
					{
						break;
					}

					userGuideBattle.TickFrame();
					remainedTickTime -= 10;

					// After each frame, every controller copies position, HP and visibility from
					// its fight actor.
					foreach (KeyValuePair<ushort, PMCharacterController> pair in mActorIdToCharCtrlMap)
					{
						FightActor fightActor = pair.Value.fightActor;
						if (fightActor != null)
						{
							pair.Value.SimPosition = fightActor.CurrLocation;
							pair.Value.CurrentHP = fightActor.CurrHP;
							pair.Value.IsVisible = fightActor.IsVisible();
						}
					}
				}

				// sync flyobject，车的模拟器坐标表示的是车的尾部的坐标，
				// 所以额外加上车所在的攻击面到车正面的半边车宽的距离。
				if (mSceneObjectToFlyObjectMap != null)
				{
					foreach (KeyValuePair<GameObject, ProcessFlyObject.FlyObject> pair in mSceneObjectToFlyObjectMap)
					{
						ProcessFlyObject.FlyObject flyObj = pair.Value;
						if (flyObj != null)
						{
							Vector2D simPos = flyObj.CurrLocation;

							Vector2D viewPos = new Vector2D();
							viewPos = new Vector2D();
							// The horizontal offset follows the fly object's Direction, so it
							// flips with the facing.
							viewPos.X = simPos.X + (ClientDefine.FLYOBJECT_OFFSET_X * flyObj.Direction);
							viewPos.Y = simPos.Y + ClientDefine.FLYOBJECT_OFFSET_Y;

							mBattleSceneCtrl.UpdateSceneObjectPosition(pair.Key, viewPos);
						}
					}
				}
				OnPostTick();
			}
			return true;
		}

		/// <summary>
		/// Converts the touch into the scene controller's local space and snaps it to the nearest
		/// grid before issuing a move.
		/// </summary>
		protected override void ArmyCharacterMoveToPosition(Vector3 _fingerPos)
		{
			Vector3 touchPos = mBattleSceneCtrl.transform.InverseTransformPoint(_fingerPos);

			PlayerInputCmd cmd = new PlayerInputCmd();
			cmd.SrcActor = mSelectedArmyCharacter.fightActor.ActorId;
			cmd.CmdType = PlayerInputCmdType.ActorMove2Grid;
			cmd.DestGridIndex = PMCommonUtility.CheckTouchNearestGrid(touchPos);
			bool sucCmd = userGuideBattle.PushPlayerInputCmd(cmd);
			// Only an accepted command ends a guide. A rejected move leaves the game paused with
			// the guide still shown.
			if(_isInUserGuideMode && sucCmd)
			{
				Time.timeScale = 2;
				_isInUserGuideMode = false;
				_guideUICtrl.HideTouchGuide();
				userGuideBattle.OnUserGuideEnd();
			}
			// The selection is cleared whether or not the move was accepted.
			DeselectPreviousCharacter();
		}
		// touch other army character position
		protected override void OnArmyCharactersPositionExchange(Vector3 _fingerPosition, GameObject _selObj)
		{
			PMCharacterController srcCharacter = mSelectedArmyCharacter;
			PMCharacterController destCharacter = _selObj.GetComponent<PMCharacterController>();
			FightActor srcActor = srcCharacter.fightActor;
			FightActor destActor = destCharacter.fightActor;

			bool sucCmd = false;

			// each army moves its position  
			PlayerInputCmd cmd1 = new PlayerInputCmd();
			cmd1.SrcActor = srcActor.ActorId;
			cmd1.CmdType = PlayerInputCmdType.ActorMove2Grid;
			cmd1.DestGridIndex = destActor.BaseGridIndex.Value;
			sucCmd = currBattle.PushPlayerInputCmd(cmd1);
			// In guide mode, a rejected first move skips the second one, so the guide stays open.
			// Outside guide mode, both moves are always pushed.
			if(_isInUserGuideMode && !sucCmd)
			{
				return;
			}

			PlayerInputCmd cmd2 = new PlayerInputCmd();
			cmd2.SrcActor = destActor.ActorId;
			cmd2.CmdType = PlayerInputCmdType.ActorMove2Grid;
			cmd2.DestGridIndex = srcActor.BaseGridIndex.Value;
			sucCmd = currBattle.PushPlayerInputCmd(cmd2);
			if(_isInUserGuideMode && !sucCmd)
			{
				return;
			}

			// The guide ends only when both moves were accepted.
			if(_isInUserGuideMode && sucCmd)
			{
				Time.timeScale = 2;
				_isInUserGuideMode = false;
				_guideUICtrl.HideTouchGuide();
				userGuideBattle.OnUserGuideEnd();
			}
			Debug.Log("Change position with " + _selObj.name);
		}

		protected override void OnAttackEnemyCharacterFightMove2Start(Vector3 _fingerPosition, PMCharacterController _selChar)
		{
			PlayerInputCmd cmd = new PlayerInputCmd();
			cmd.CmdType = PlayerInputCmdType.ActorAttack;
			cmd.SrcActor = mSelectedArmyCharacter.fightActor.ActorId;
			// The attack target is passed as the actor id in Param.
			cmd.Param = _selChar.fightActor.ActorId;
			bool sucCmd = userGuideBattle.PushPlayerInputCmd(cmd);
			if(_isInUserGuideMode && sucCmd)
			{
				Time.timeScale = 2;
				_isInUserGuideMode = false;
				_guideUICtrl.HideTouchGuide();
				userGuideBattle.OnUserGuideEnd();
			}
		}

		// cast a active skill
		protected override void OnUIInputCastActiveSkill(ushort _selActorId)
		{
			// An unknown actor logs a warning, and an unavailable skill returns silently. Neither
			// case ends a guide.
			FightActor skillActor = currBattle.GetFightActorByActorId(_selActorId);
			if (skillActor == null)
			{
				Debug.LogWarning("OnCastActiveSkill skill actor not exist");
				return;
			}
			
			if (!skillActor.IsActiveSkillAvailable(false))
			{
				return;
			}

			PlayerInputCmd cmd = new PlayerInputCmd();
			cmd.SrcActor = skillActor.ActorId;
			cmd.CmdType = PlayerInputCmdType.ActorCastSkill;
			bool sucCmd = userGuideBattle.PushPlayerInputCmd(cmd);

			if(_isInUserGuideMode && sucCmd)
			{
				Time.timeScale = 2;
				_isInUserGuideMode = false;
				_guideUICtrl.HideTouchGuide();
				userGuideBattle.OnUserGuideEnd();
				// Also lifts the scene-touch block set by guide steps 104 and 105.
				mIsSceneTouchBlocked = false;
			}
		}
		protected override void UpdateBattleAutoFightState()
		{
			// In the auto-fight lesson, the toggle goes straight to the battle. During the guide,
			// the button state is refreshed only once the battle accepts the command.
			if(_isInAutofightGuideBattle)
			{
				PlayerInputCmd cmd = new PlayerInputCmd();
				cmd.CmdType = PlayerInputCmdType.ChangeAutoFightState;
				bool sucCmd = currBattle.PushPlayerInputCmd(cmd);
				if(_isInUserGuideMode)
				{
					if(sucCmd)
					{
						Time.timeScale = 2;
						_isInUserGuideMode = false;
						_guideUICtrl.HideTouchGuide();
						userGuideBattle.OnUserGuideEnd();
						mIsSceneTouchBlocked = false;

						mBattleUICtrl.UpdateAutoFightButtonState(mAutoFight != 0);
					}
				}
				else
				{
					mBattleUICtrl.UpdateAutoFightButtonState(mAutoFight != 0);
				}
			}
			else
			{
				base.UpdateBattleAutoFightState();
			}
		}

		/// <summary>
		/// Returns screen coordinates with the origin at the screen center, scaled by the UI
		/// factor. For example, on a 1920x1080 screen with factor 1, a point projected to (1200,
		/// 300) gives (240, -240, 0).
		/// </summary>
		Vector3 GetScreenPosFromScenePos(Vector3 _scenePos)
		{
			Vector3 screenPos = mBattleSceneCtrl.MainCamera.WorldToScreenPoint(_scenePos);
			return new Vector3((screenPos.x - Screen.width / 2.0f) * mBattleUICtrl.ScreenScaleFactor,
				(screenPos.y - Screen.height / 2.0f) * mBattleUICtrl.ScreenScaleFactor, 0.0f);
		}

		/// <summary>
		/// Only dialog guides end here; a touch guide ignores this event. Closing a dialog resumes
		/// at timeScale 2 and tells the battle the step is done.
		/// </summary>
		public void OnUserGuideDialogEnd()
		{
			if(_guideUICtrl.currentGuideType == UserGuideBattleUIController.GuideType.Xiaoman)
			{
				Time.timeScale = 2;
				_isInUserGuideMode = false;
				_guideUICtrl.HideXiaomanGuide();
				userGuideBattle.OnUserGuideEnd();

				// Closing dialog 210 lifts the character-shift block set in OnLoadResComplete,
				// ahead of the position-exchange lesson.
				if(_guideUICtrl.xiaomanId == 210)
				{
					mBattleUICtrl.ShiftCharacterBlock = false;
				}
			}
		}
	}
}
