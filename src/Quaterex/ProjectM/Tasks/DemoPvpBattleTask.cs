/*
 * Runs a fixed, scripted PvP battle in place of a server-driven one, showing it with the regular
 * battle scene and a dedicated demo UI. SetupForStart must run first: it hard-codes both teams and
 * a timed list of script items that StartBattle hands to DemoPvpBattle, with this task as its
 * listener. OnTick advances the simulation in fixed steps and copies actor state to the scene, but
 * halts while a skill cut scene, a story board or the battle end is active. These states are
 * driven by listener callbacks and UI events, which also set Time.timeScale. The fade-out item
 * starts a chain of mask effects that ends by stopping the task and opening the main scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.BattleSimulater;
using Quaterex.ProjectM.BattleSimulater.FightActorNs;
using Quaterex.ProjectM.BattleSimulater.Buf;
using Quaterex.ProjectM.BattleSimulater.Skill;
using Quaterex.ProjectM.BattleSimulater.Process;
using Ctx = Quaterex.ProjectM.Core.PlayerContext;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// Subclass of PvpBattleTask that takes its battle data from code instead of a fight request,
    /// and receives demo-specific callbacks through IDemoPvpBattleListener.
    /// </summary>
    class DemoPvpBattleTask : PvpBattleTask, IDemoPvpBattleListener, IPvpBattleListener
    {
        /// <summary>
        /// Lowest time scale reached by the fade-out ramp in OnTick, and the scale that
        /// ShowFadeOutEffect forces once its wait ends.
        /// </summary>
        private const float BattleEndTimeScale = 0.05f;

        /// <summary>
        /// Timed events for DemoPvpBattle, built in SetupForStart and passed to the battle in
        /// StartBattle; it stays null until SetupForStart runs.
        /// </summary>
        List<DemoPvpBattleScriptItem> _battleScript;

        DemoPvpBattleUIController _demoBattleUICtrl;
        /// <summary>
        /// True from the start of a story board until its end event fires; while it is set, OnTick
        /// runs no simulation frames.
        /// </summary>
        bool _isInStoryMode;
        /// <summary>
        /// Set once the white mask has faded in and never cleared, so OnTick stops all simulation
        /// and time-scale ramping for the rest of the task.
        /// </summary>
        bool _isBattleEnd;

        public DemoPvpBattleTask() : base(typeof(DemoPvpBattleTask))
        {
        }

        void IPvpBattleListener.OnPvpFightActorTakeSkillBallPreNtf(FightActor actor)
        {
        }

        void IPvpBattleListener.OnPvpFightActorTakeSkillBall(bool taken, FightActor actor)
        {
        }

        void IPvpBattleListener.OnPvpDecreaseSkillBall(FightActor actor, int cost)
        {
        }

        void IPvpBattleListener.OnPvpFightStart()
        {
        }

        /// <summary>
        /// Pauses the battle for a story board: a time scale of zero freezes scaled time, and
        /// _isInStoryMode stops OnTick from ticking frames by hand.
        /// </summary>
        void IDemoPvpBattleListener.OnDemoPvpBattleStartStroyBoard(int storyBoardId)
        {
            _isInStoryMode = true;
            Time.timeScale = 0f;

            // The setup delegate hands the story board id to the new StoryBoardTask before it
            // starts.
            StoryBoardTask task = UITaskManager.Instance.StartUITask<StoryBoardTask>(
                typeof(StoryBoardTask).Name,
                (newTask) => { newTask.SetupForStart(storyBoardId); }
            );
            // On story end the flag is cleared and the scale returns to 2, the same fixed value
            // that UpdateBattleTimeScale uses.
            task.OnStoryEndEvent += () =>
            {
                _isInStoryMode = false;
                Time.timeScale = 2f;
            };
        }

        void IDemoPvpBattleListener.OnDemoPvpBattleFadeout()
        {
            // Runs as a coroutine because the fade-out waits on scaled time before showing the
            // white mask.
            coroutineManager.StartCoroutine(ShowFadeOutEffect());
        }

        /// <summary>
        /// Typed view of currBattle; it reads null whenever currBattle is not a DemoPvpBattle, and
        /// OnTick uses that null to fall back to the base tick.
        /// </summary>
        protected DemoPvpBattle currDemoBattle
        {
            get { return currBattle as DemoPvpBattle; }
            set { currBattle = value; }
        }

        /// <summary>
        /// Builds the whole demo fight in memory: the fight info, both team infos, the script and
        /// the background path. Each slot wraps a ProCardInfo in a ProCardDetailInfo, gives it a
        /// grid cell, and sets Index to 0 in every slot.
        /// </summary>
        public void SetupForStart()
        {
            _fightInfo = new ProPVPFightInfo();
            // A fixed seed of 0, so each demo run starts the simulation from the same random
            // state.
            _fightInfo.RandomSeed = 0;

            // Team 0 gets five cards (1015, 1013, 1012, 1011, 1014) at level 1, evolution 1, and
            // instance ids 23 to 27.
            ProBattleSlotInfo slotInfo000 = new ProBattleSlotInfo();
            ProCardDetailInfo cardDetailInfo000 = new ProCardDetailInfo();
            ProCardInfo cardInfo000 = new ProCardInfo();
            cardInfo000.CardId = 1015;
            cardInfo000.InstanceId = 23;
            cardInfo000.EvolutionLevel = 1;
            cardInfo000.Level = 1;
            cardDetailInfo000.Card = cardInfo000;
            slotInfo000.Card = cardDetailInfo000;
            slotInfo000.Index = 0;
            slotInfo000.Grid = new ProVector2D { X = 2, Y = 1 };
            _fightInfo.Team0.Add(slotInfo000);

            ProBattleSlotInfo slotInfo001 = new ProBattleSlotInfo();
            ProCardDetailInfo cardDetailInfo001 = new ProCardDetailInfo();
            ProCardInfo cardInfo001 = new ProCardInfo();
            cardInfo001.CardId = 1013;
            cardInfo001.InstanceId = 24;
            cardInfo001.EvolutionLevel = 1;
            cardInfo001.Level = 1;
            cardDetailInfo001.Card = cardInfo001;
            slotInfo001.Card = cardDetailInfo001;
            slotInfo001.Index = 0;
            slotInfo001.Grid = new ProVector2D{ X = 1, Y = 1 };
            _fightInfo.Team0.Add(slotInfo001);

            ProBattleSlotInfo slotInfo002 = new ProBattleSlotInfo();
            ProCardDetailInfo cardDetailInfo002 = new ProCardDetailInfo();
            ProCardInfo cardInfo002 = new ProCardInfo();
            cardInfo002.CardId = 1012;
            cardInfo002.InstanceId = 25;
            cardInfo002.EvolutionLevel = 1;
            cardInfo002.Level = 1;
            cardDetailInfo002.Card = cardInfo002;
            slotInfo002.Card = cardDetailInfo002;
            slotInfo002.Index = 0;
            slotInfo002.Grid = new ProVector2D{ X = 1, Y = 0 };
            _fightInfo.Team0.Add(slotInfo002);

            ProBattleSlotInfo slotInfo003 = new ProBattleSlotInfo();
            ProCardDetailInfo cardDetailInfo003 = new ProCardDetailInfo();
            ProCardInfo cardInfo003 = new ProCardInfo();
            cardInfo003.CardId = 1011;
            cardInfo003.InstanceId = 26;
            cardInfo003.EvolutionLevel = 1;
            cardInfo003.Level = 1;
            cardDetailInfo003.Card = cardInfo003;
            slotInfo003.Card = cardDetailInfo003;
            slotInfo003.Index = 0;
            slotInfo003.Grid = new ProVector2D{ X = 0, Y = 2 };
            _fightInfo.Team0.Add(slotInfo003);

            ProBattleSlotInfo slotInfo004 = new ProBattleSlotInfo();
            ProCardDetailInfo cardDetailInfo004 = new ProCardDetailInfo();
            ProCardInfo cardInfo004 = new ProCardInfo();
            cardInfo004.CardId = 1014;
            cardInfo004.InstanceId = 27;
            cardInfo004.EvolutionLevel = 1;
            cardInfo004.Level = 1;
            cardDetailInfo004.Card = cardInfo004;
            slotInfo004.Card = cardDetailInfo004;
            slotInfo004.Index = 0;
            slotInfo004.Grid = new ProVector2D{ X = 0, Y = 1 };
            _fightInfo.Team0.Add(slotInfo004);

            // Team 1 gets four slots; card ids 1001 and 1002 each appear twice and differ only in
            // instance id and grid cell.
            ProBattleSlotInfo slotInfo005 = new ProBattleSlotInfo();
            ProCardDetailInfo cardDetailInfo005 = new ProCardDetailInfo();
            ProCardInfo cardInfo005 = new ProCardInfo();
            cardInfo005.CardId = 1001;
            cardInfo005.InstanceId = 33;
            cardInfo005.EvolutionLevel = 1;
            cardInfo005.Level = 1;
            cardDetailInfo005.Card = cardInfo005;
            slotInfo005.Card = cardDetailInfo005;
            slotInfo005.Index = 0;
            slotInfo005.Grid = new ProVector2D { X = 0, Y = 2 };
            _fightInfo.Team1.Add(slotInfo005);

            ProBattleSlotInfo slotInfo006 = new ProBattleSlotInfo();
            ProCardDetailInfo cardDetailInfo006 = new ProCardDetailInfo();
            ProCardInfo cardInfo006 = new ProCardInfo();
            cardInfo006.CardId = 1001;
            cardInfo006.InstanceId = 35;
            cardInfo006.EvolutionLevel = 1;
            cardInfo006.Level = 1;
            cardDetailInfo006.Card = cardInfo006;
            slotInfo006.Card = cardDetailInfo006;
            slotInfo006.Index = 0;
            slotInfo006.Grid = new ProVector2D { X = 0, Y = 0 };
            _fightInfo.Team1.Add(slotInfo006);

            ProBattleSlotInfo slotInfo007 = new ProBattleSlotInfo();
            ProCardDetailInfo cardDetailInfo007 = new ProCardDetailInfo();
            ProCardInfo cardInfo007 = new ProCardInfo();
            cardInfo007.CardId = 1003;
            cardInfo007.InstanceId = 36;
            cardInfo007.EvolutionLevel = 1;
            cardInfo007.Level = 1;
            cardDetailInfo007.Card = cardInfo007;
            slotInfo007.Card = cardDetailInfo007;
            slotInfo007.Index = 0;
            slotInfo007.Grid = new ProVector2D { X = 1, Y = 1 };
            _fightInfo.Team1.Add(slotInfo007);

            ProBattleSlotInfo slotInfo008 = new ProBattleSlotInfo();
            ProCardDetailInfo cardDetailInfo008 = new ProCardDetailInfo();
            ProCardInfo cardInfo008 = new ProCardInfo();
            cardInfo008.CardId = 1002;
            cardInfo008.InstanceId = 37;
            cardInfo008.EvolutionLevel = 1;
            cardInfo008.Level = 1;
            cardDetailInfo008.Card = cardInfo008;
            slotInfo008.Card = cardDetailInfo008;
            slotInfo008.Index = 0;
            slotInfo008.Grid = new ProVector2D { X = 2, Y = 2 };
            _fightInfo.Team1.Add(slotInfo008);

            ProBattleSlotInfo slotInfo009 = new ProBattleSlotInfo();
            ProCardDetailInfo cardDetailInfo009 = new ProCardDetailInfo();
            ProCardInfo cardInfo009 = new ProCardInfo();
            cardInfo009.CardId = 1002;
            cardInfo009.InstanceId = 39;
            cardInfo009.EvolutionLevel = 1;
            cardInfo009.Level = 1;
            cardDetailInfo009.Card = cardInfo009;
            slotInfo009.Card = cardDetailInfo009;
            slotInfo009.Index = 0;
            slotInfo009.Grid = new ProVector2D { X = 2, Y = 0 };
            _fightInfo.Team1.Add(slotInfo009);

            // Script items are added in ascending time order, from 0 up to 18000.
            _battleScript = new List<DemoPvpBattleScriptItem>();

            // Story board 101 at time 0 opens the demo, so OnDemoPvpBattleStartStroyBoard pauses
            // the battle from its start.
            DemoPvpBattleScriptItem script000 = new DemoPvpBattleScriptItem();
            script000.type = DemoPvpBattleScriptItem.Type.StartStroyBoard;
            script000.time = 0;
            script000.stroyBoardId = 101;
            _battleScript.Add(script000);

            // Cast items for team 0 come every 3000 time units, from 1000 to 13000, and name each
            // team 0 card once.
            DemoPvpBattleScriptItem script001 = new DemoPvpBattleScriptItem();
            script001.type = DemoPvpBattleScriptItem.Type.CastSkill;
            script001.time = 1000;
            script001.team = 0;
            script001.cardId = 1015;
            _battleScript.Add(script001);

            DemoPvpBattleScriptItem script002 = new DemoPvpBattleScriptItem();
            script002.type = DemoPvpBattleScriptItem.Type.CastSkill;
            script002.time = 4000;
            script002.team = 0;
            script002.cardId = 1011;
            _battleScript.Add(script002);

            DemoPvpBattleScriptItem script003 = new DemoPvpBattleScriptItem();
            script003.type = DemoPvpBattleScriptItem.Type.CastSkill;
            script003.time = 7000;
            script003.team = 0;
            script003.cardId = 1012;
            _battleScript.Add(script003);

            DemoPvpBattleScriptItem script004 = new DemoPvpBattleScriptItem();
            script004.type = DemoPvpBattleScriptItem.Type.CastSkill;
            script004.time = 10000;
            script004.team = 0;
            script004.cardId = 1013;
            _battleScript.Add(script004);

            DemoPvpBattleScriptItem script005 = new DemoPvpBattleScriptItem();
            script005.type = DemoPvpBattleScriptItem.Type.CastSkill;
            script005.time = 13000;
            script005.team = 0;
            script005.cardId = 1014;
            _battleScript.Add(script005);

            // A second story board, 201, at 16000 comes before the single team 1 cast at 17000.
            DemoPvpBattleScriptItem script006 = new DemoPvpBattleScriptItem();
            script006.type = DemoPvpBattleScriptItem.Type.StartStroyBoard;
            script006.time = 16000;
            script006.stroyBoardId = 201;
            _battleScript.Add(script006);

            DemoPvpBattleScriptItem script007 = new DemoPvpBattleScriptItem();
            script007.type = DemoPvpBattleScriptItem.Type.CastSkill;
            script007.time = 17000;
            script007.team = 1;
            script007.cardId = 1003;
            _battleScript.Add(script007);

            DemoPvpBattleScriptItem script008 = new DemoPvpBattleScriptItem();
            // The fade-out item carries only a time; it leads to OnDemoPvpBattleFadeout and the
            // end-of-battle chain.
            script008.type = DemoPvpBattleScriptItem.Type.Fadeout;
            script008.time = 18000;
            _battleScript.Add(script008);

            _team0 = new PlayerBattleTeamInfo();
            _team1 = new PlayerBattleTeamInfo();

            // Team infos are filled from the same slot lists placed in _fightInfo, so the battle
            // and the fight info describe the same units.
            Ctx.InitTeamInfoFromSlotInfo(_team0, _fightInfo.Team0);
            Ctx.InitTeamInfoFromSlotInfo(_team1, _fightInfo.Team1);

            mBattleFieldBG = "Assets/ArtistAssets/Prefabs/Scene/DemoPvpBattleBackground.prefab";
        }

        /// <summary>
        /// Needs SetupForStart to have run, since it passes _team0, _team1 and _battleScript to
        /// DemoPvpBattle. Any exception during creation is logged and turned into a false return.
        /// </summary>
        protected override bool StartBattle()
        {
            try
            {
                Debug.WriteLine("DemoPvp start timescale-" + Time.timeScale);

                _currPvpBattleSimCtx = new PvpBattleSimCtx();
                // The battle gets this task as its listener, which is how the story board and
                // fade-out callbacks reach it.
                currDemoBattle = new DemoPvpBattle(ConstDefine.BattleTickFrameTime, 0, _currPvpBattleSimCtx, 
                    this, _team0, _team1, _battleScript);

                // Sets the fixed demo speed of 2.0 as soon as the battle exists.
                UpdateBattleTimeScale();
            }
            catch (Exception e)
            {
                Debug.SystemLogException(e.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// Tears down in this order: music, UI controller context, sim context, then base stop. The
        /// UI controller is cleared before the reference is dropped, so later callbacks find it
        /// null.
        /// </summary>
        protected override void OnStop()
        {
            Debug.WriteLine("DemoPvp stop");
            AudioManager.Instance.StopBackGroundMusic();
            if (_demoBattleUICtrl != null)
            {
                _demoBattleUICtrl.ClearContext();
            }
            _demoBattleUICtrl = null;
            ClearBattleSimContext();
            base.OnStop();
        }

        protected override void StartLoadUILayer()
        {
            // Loads the demo-specific UI prefab instead of the regular PvP UI layer.
            uiLayer = SceneManager.instance.FindOrCreateLayer("DemoPvpBattleUI", ScreenLayerType.UI, new string[] {
                ResourcePathHelper.GetResPath("DemoPvpBattleUI")
            });

            // The handler is attached before loading completes, so the LoadOk event of this layer
            // reaches it.
            uiLayer.events += OnUiLayerLoadFinished;
        }

        /// <summary>
        /// Unsubscribes only on LoadOk for this layer while the task is not stopped, but it checks
        /// overall resource completion on every event it gets.
        /// </summary>
        private void OnUiLayerLoadFinished(string layerName, string eventName, string param)
        {
            if (layerName == uiLayer.name && eventName == ScreenLayerEvent.LoadOk &&
                state != TaskState.Stopped)
            {
                uiLayer.events -= OnUiLayerLoadFinished;
            }
            if (CheckLoadResComplete())
            {
                OnLoadResComplete();
            }
        }

        /// <summary>
        /// Runs once all resources are loaded. It puts the field layer, then the UI layer, on the
        /// scene stack and wires the controllers found in them.
        /// </summary>
        protected override void OnLoadResComplete()
        {
            UITaskManager.Instance.ShowLoading(false);
            SceneManager.instance.PushStack(fieldLayer);
            // Takes the first BattleSceneController in the field layer, including inactive
            // children.
            mBattleSceneCtrl = fieldLayer.GetComponentsInChildren(
                typeof(BattleSceneController), true)[0] as BattleSceneController;
            if (mBattleSceneCtrl == null)
            {
                Debug.LogError("Cannot find BattleSceneController instance.");
            }
            mBattleSceneCtrl.SetBattleSceneBackground(mBattleFieldBackground);

            // push the ui layer
            SceneManager.instance.PushStack(uiLayer);
            // The demo UI controller is needed by almost every callback below; if it is missing,
            // the method returns before the event hookups, PostOnLoadResComplete and the music.
            _demoBattleUICtrl = uiLayer.GetComponentsInChildren(
                typeof(DemoPvpBattleUIController), true)[0] as DemoPvpBattleUIController;
            if (_demoBattleUICtrl == null)
            {
                Debug.LogError("Cannot find DemoPvpBattleUIController instance.");
                return;
            }
            _demoBattleUICtrl.ShowBattleUI(true);
            // Touch blocking stays on, since the demo is scripted and takes no player input.
            _demoBattleUICtrl.TouchBlock = true;
            // These two UI events drive the end of the demo: the white mask leads to
            // OnWhiteMaskFadeInFinished and the last hint-word tween leads to StopTaskWithDelay.
            _demoBattleUICtrl.EventOnWhiteMaskFadeInFinised += OnWhiteMaskFadeInFinished;
            _demoBattleUICtrl.EventOnLastHintWordTweenFinished += OnLastHintWordTweenFinished;

            mSkillCutinAnimationCtrl = uiLayer.GetComponentsInChildren(
                typeof(SkillCutinAnimationController), true)[0] as SkillCutinAnimationController;
            if (mSkillCutinAnimationCtrl == null)
            {
                Debug.LogError("Cannot find SkillCutinAnimationController instance.");
            }

            // Damage-number fonts come from mFonts, keyed by the font name that ClientDefine gives
            // for each damage type.
            _demoBattleUICtrl.ordinaryFont = mFonts[ClientDefine.GetFontNameWithDamageType(EDamageType.eOrdinary)];
            _demoBattleUICtrl.healingFont = mFonts[ClientDefine.GetFontNameWithDamageType(EDamageType.eHealing)];
            _demoBattleUICtrl.hurtBySkillFont = mFonts[ClientDefine.GetFontNameWithDamageType(EDamageType.eHurtByActiveSkill)];
            _demoBattleUICtrl.poisonFont = mFonts[ClientDefine.GetFontNameWithDamageType(EDamageType.ePoison)];
            _demoBattleUICtrl.MainCamera = mBattleSceneCtrl.MainCamera;

            PostOnLoadResComplete();

            PMCommonUtility.PlayBackgroundMusicWithID("PVPBattleBG");
        }

        /// <summary>
        /// Called each update while the demo battle exists. It ramps the time scale when asked,
        /// runs whole simulation frames from the time gathered so far, then copies positions to the
        /// scene objects.
        /// </summary>
        protected override bool OnTick()
        {
            if (currDemoBattle != null)
            {
                // A cut scene, a story board or the battle end freezes everything: no frames, no
                // ramp and no fly-object updates. True is still returned.
                if (mIsInSkillCutScene || _isInStoryMode || _isBattleEnd)
                {
                    return true;
                }

                // Linear ramp from mTimeScaleStart down to BattleEndTimeScale over
                // mAdjustTimeScaleDuration. With start 1.0 and duration 1.0, a timer of 0.5 gives
                // 1 + (0.05 - 1) * 0.5 = 0.525. The timer grows by Time.deltaTime, which is itself
                // scaled, so the ramp slows as the scale drops.
                if (mAdjustTimeScale == true)
                {
                    mAdjustTimeScaleTimer += Time.deltaTime;
                    Time.timeScale = mTimeScaleStart + (BattleEndTimeScale - mTimeScaleStart) * mAdjustTimeScaleTimer /
                        mAdjustTimeScaleDuration;

                    // Clamps to the end value and stops the ramp once the timer reaches the
                    // duration, so any overshoot of the formula is removed.
                    if (mAdjustTimeScaleTimer >= mAdjustTimeScaleDuration)
                    {
                        Time.timeScale = BattleEndTimeScale;
                        mAdjustTimeScale = false;
                    }
                }

                // Delta time in milliseconds, truncated to an int; a delta of 0.025 adds 25, which
                // runs two frames below and carries 5 into the next update.
                remainedTickTime += (int)(Timer.deltaTime * 1000);

                // Each TickFrame uses up a fixed step of 10; any remainder stays in
                // remainedTickTime for the next call.
                while (remainedTickTime >= 10)
                {
                    // Rechecked on each pass because a frame can start a cut scene or story board;
                    // the loop then exits at once and keeps the unused time.
                    if (mIsInSkillCutScene || _isInStoryMode)
                    {
                        return true;
                    }

                    currBattle.TickFrame();

                    remainedTickTime -= 10;

                    // After each frame, every mapped character controller with a fight actor takes
                    // that actor's simulated position, HP and visibility.
                    foreach (KeyValuePair<ushort, PMCharacterController> actorIdKeyPair in mActorIdToCharCtrlMap)
                    {
                        FightActor fighter = actorIdKeyPair.Value.fightActor;
                        if (fighter != null)
                        {
                            PMCharacterController charCtrl = actorIdKeyPair.Value;

                            Vector2D vec;

                            // Update character position
                            vec = fighter.CurrLocation;
                            charCtrl.SimPosition = vec;

                            // Update character HP
                            charCtrl.CurrentHP = fighter.CurrHP;

                            charCtrl.IsVisible = fighter.IsVisible();
                        }
                    }
                }

                // Fly objects are placed once per update, after all frames have run. The X offset
                // is multiplied by the object's Direction, so it mirrors for objects moving the
                // other way.
                if (mSceneObjectToFlyObjectMap != null)
                {
                    foreach (KeyValuePair<GameObject, ProcessFlyObject.FlyObject> keyPair in
                        mSceneObjectToFlyObjectMap)
                    {
                        ProcessFlyObject.FlyObject obj = keyPair.Value;
                        if (obj != null)
                        {
                            Vector2D vec;

                            // Update character anchor positon
                            vec = obj.CurrLocation;
                            vec = new Vector2D
                            {
                                X = vec.X + ClientDefine.FLYOBJECT_OFFSET_X * obj.Direction,
                                Y = vec.Y + ClientDefine.FLYOBJECT_OFFSET_Y
                            };
                            mBattleSceneCtrl.UpdateSceneObjectPosition(keyPair.Key, vec);
                        }
                    }
                }

                return true;
            }

            // Before the demo battle exists, the base task's tick runs instead.
            return base.OnTick();
        }

        protected override void RegisterControllerEvent()
        {
            // Routes the scene controller's cut-in end event to the override below, which restores
            // the UI and clears mIsInSkillCutScene.
            mBattleSceneCtrl.OnCutInAnimFinishedEvent += OnCutSceneAnimationFinished;
        }

        /// <summary>
        /// Team 1 actors get only an effect on the character and an immediate finish. Other actors
        /// pause the simulation, hide the UI, slow time to 0.1 and play the full cut scene.
        /// </summary>
        protected override void PlayActiveSkillCutSceneAnimation(FightActor _actor)
        {
            if (mIsInSkillCutScene)
            {
                Debug.LogWarning("battle task already in skill cut scene");
            }

            if (_actor.TeamId == 1)
            {
                GameObject actorObj = GetCharacterControllerWithActorId(_actor.ActorId).gameObject;
                mBattleSceneCtrl.AddSkillEffectOnCharacter(actorObj);
                // Calls the base finish directly, not the override, so the UI is not re-shown and
                // mIsInSkillCutScene is left untouched for team 1 skills.
                base.OnCutSceneAnimationFinished(actorObj);
                return;
            }

            mIsInSkillCutScene = true;
            _demoBattleUICtrl.ShowBattleUI(false);
            // Slows scaled time while the cut scene plays; OnTick runs no frames while
            // mIsInSkillCutScene is set.
            Time.timeScale = 0.1f;

            const float kDelay = 0.2f;

            mBattleSceneCtrl.PlaySkillCutSceneAnimation(GetCharacterControllerWithActorId(_actor.ActorId).gameObject,
                kDelay);
            // The UI cut-in starts after the same 0.2 delay given to the scene animation; the
            // coroutine below converts it for the slowed time scale.
            coroutineManager.StartCoroutine(PlayUICutSceneAnimationWithDelay(_actor, kDelay));
        }

        IEnumerator PlayUICutSceneAnimationWithDelay(FightActor _actor, float _delay)
        {
            // WaitForSeconds counts scaled time, so at the 0.1 scale set just before, 0.2 * 0.1 =
            // 0.02 scaled seconds is about 0.2 real seconds.
            yield return new WaitForSeconds(_delay * 0.1f);

            // Assumes the actor is a CardFightActor; the skill name and body sprite are looked up
            // from its card config and from mBodySprites by card id.
            ConfCardInfo cardInfo = (_actor as CardFightActor).CardInfo.ConfCardInfo;
            ConfCardPictureInfo picInfo = LogicDataHelper.ConfigDataLoader.GetCardPictureInfo(cardInfo.CardPictureId);
            string skillName = LogicDataHelper.ConfigDataLoader.GetActiveSkillInfo(cardInfo.ActiveSkillId).SkillName;

            // This coroutine is only started for actors not on team 1, so the last argument is
            // false on this path.
            mSkillCutinAnimationCtrl.GetComponent<SkillCutinAnimationController>().StartAnimation(
                skillName,
                mBodySprites[cardInfo.CardId].atlas,
                mBodySprites[cardInfo.CardId].spriteName,
                0.0f,
                1.25f,
                _actor.TeamId == 1);
        }

        /// <summary>
        /// Called when the scene controller reports the cut-in is done. The base handler runs
        /// first, then the battle UI comes back and OnTick may tick frames again.
        /// </summary>
        protected override void OnCutSceneAnimationFinished(GameObject _selChar)
        {
            base.OnCutSceneAnimationFinished(_selChar);
            if (_demoBattleUICtrl != null)
            {
                _demoBattleUICtrl.ShowBattleUI(true);
            }
            mIsInSkillCutScene = false;
        }

        /// <summary>
        /// Replaces the base scale logic with a fixed double speed for the demo.
        /// </summary>
        protected override void UpdateBattleTimeScale()
        {
            Time.timeScale = 2.0f;
        }

        protected override void OnPostFightActorEnter(FightActor actor, PMCharacterController charCtrl)
        {

        }

        protected override void OnPostFightActorDead(FightActor fightActor)
        {
        }

        /// <summary>
        /// A dodge is shown as an ordinary damage number of 0 on the target.
        /// </summary>
        protected override void OnPostFightActorOnDodge(FightActor dstActor, ProcessSource source)
        {
            PMCharacterController dstCharCtrl = GetCharacterControllerWithActorId(dstActor.ActorId);
            _demoBattleUICtrl.ShowDamage(dstCharCtrl, EDamageType.eOrdinary, 0);
        }

        protected override void OnPostFightActorOnHit(FightActor srcActor, FightActor destActor,
            ActiveSkill skill, int damage, bool isCritical)
        {
            PMCharacterController destCharCtrl = GetCharacterControllerWithActorId(destActor.ActorId);
            // Active-skill hits use the skill damage style; other hits pick critical or ordinary
            // from isCritical.
            if (skill.IsActiveSkill())
            {
                _demoBattleUICtrl.ShowDamage(destCharCtrl, EDamageType.eHurtByActiveSkill, damage);
            }
            else
            {
                _demoBattleUICtrl.ShowDamage(destCharCtrl, isCritical ?
                    EDamageType.eCriticalStrike : EDamageType.eOrdinary, damage);
            }
        }

        /// <summary>
        /// Damage over time from a buff is shown on the buff's owner with the poison style.
        /// </summary>
        protected override void OnPostFightActorOnHitByBuf(FightBuf buf, int damage)
        {
            PMCharacterController ownerCharCtrl = GetCharacterControllerWithActorId(buf.OwnerActor.ActorId);
            _demoBattleUICtrl.ShowDamage(ownerCharCtrl, EDamageType.ePoison, damage);
        }

        protected override void OnPostFightActorOnHeal(FightActor srcActor, FightActor destActor, ActiveSkill skill, int heal)
        {
            PMCharacterController destCharCtrl = GetCharacterControllerWithActorId(destActor.ActorId);
            _demoBattleUICtrl.ShowDamage(destCharCtrl, EDamageType.eHealing, heal);
        }

        protected override void OnPostFightActorOnHealByBuf(
            FightActor destActor, FightBuf buf, int heal)
        {
            PMCharacterController destCharCtrl = GetCharacterControllerWithActorId(destActor.ActorId);

            _demoBattleUICtrl.ShowDamage(destCharCtrl, EDamageType.eHealing, heal);
        }

        protected override void OnPostBufAddSkillBallOnKill(ProfessionType collor, bool isTake, FightActor fightActor)
        {
            int ballType = ClientDefine.GetSkillBallTypeWithProfessionType(collor);
        }

        protected override void OnPostFightActorAttachBuf(
            FightActor fightActor, ActiveSkill skill, FightBuf buf)
        {
            // The effect is shown on the buff's owner character, taken from buf.OwnerActor and not
            // from the fightActor argument.
            PMCharacterController ownerCharCtrl = GetCharacterControllerWithActorId(buf.OwnerActor.ActorId);

            _demoBattleUICtrl.ShowBuffEffect(ownerCharCtrl, buf.BufInfo);
        }

        protected override void OnPostFightActorAttachBufByBuf(FightActor fightActor, FightBuf buf)
        {
            PMCharacterController ownerCharCtrl = GetCharacterControllerWithActorId(buf.OwnerActor.ActorId);
            _demoBattleUICtrl.ShowBuffEffect(ownerCharCtrl, buf.BufInfo);
        }

        protected override GameObject OnCreateCharacterObject(FightActor actor)
        {
            // The avatar resource name from GetFighterAvatorInfo must be a key already loaded into
            // mDynamicRes.
            string randomBodyRes = GetFighterAvatorInfo(actor);

            GameObject tempResObject = null;
            tempResObject = mDynamicRes[randomBodyRes];
            // The third argument is true for every team other than 0, marking team 1 characters
            // apart from the player side.
            GameObject resObject = CreateCharacter(tempResObject, actor.ProfessionType, actor.TeamId != 0, false);
            return resObject;
        }

        /// <summary>
        /// Starts the slow-down ramp that OnTick carries out, waits, then forces the final scale
        /// and starts the white mask. Completion of the mask is reported through
        /// EventOnWhiteMaskFadeInFinised.
        /// </summary>
        IEnumerator ShowFadeOutEffect()
        {
            mAdjustTimeScale = true;
            mTimeScaleStart = 1.0f;
            mAdjustTimeScaleDuration = 1.0f;

            // Waits 1.0 * (1.0 + 0.05) / 2 + 0.1 = 0.625 seconds of scaled time, the ramp's
            // average scale times its duration plus a margin.
            yield return new WaitForSeconds(mAdjustTimeScaleDuration * (1.0f + BattleEndTimeScale) / 2.0f + 0.1f);
            Time.timeScale = BattleEndTimeScale;
            _demoBattleUICtrl.ShowWhiteMask();
        }

        /// <summary>
        /// Hooked to the UI white-mask event in OnLoadResComplete. It marks the battle as ended, so
        /// OnTick stops everything, and ends the ramp before restoring a normal scale.
        /// </summary>
        public void OnWhiteMaskFadeInFinished()
        {
            _isBattleEnd = true;
            mAdjustTimeScale = false;
            // The scale is raised again so the black mask, which runs while the simulation stays
            // frozen by _isBattleEnd, is not slowed down.
            Time.timeScale = 2.0f;
            _demoBattleUICtrl.ShowBlackMask();
        }

        /// <summary>
        /// Hooked to the last hint-word tween event; it ends the demo through a delayed stop.
        /// </summary>
        public void OnLastHintWordTweenFinished()
        {
            coroutineManager.StartCoroutine(StopTaskWithDelay());
        }

        IEnumerator StopTaskWithDelay()
        {
            // The scale is reset to 1.0 before the wait, so the 2.0 second WaitForSeconds lasts
            // about two real seconds and later tasks do not inherit the demo's scale.
            Time.timeScale = 1.0f;
            yield return new WaitForSeconds(2.0f);
            DataEyeManger.instance.OnEvent("UserGuide","FirstDemoPvp");
            // The task is stopped, running OnStop and its cleanup, before the main scene UI task
            // is started.
            Stop();
            UITaskManager.Instance.StartUITask<MainSceneUITask>(typeof(MainSceneUITask).Name, null);
        }
    }
}
