/*
 * Runs a PvP battle on the client from server-supplied fight data, then hands the outcome to a
 * result screen. SetupForStart must come first: it stores the fight info, team names and the
 * caller's task type, and builds both team infos. Starting shows a loading screen and loads the UI
 * layer and a set of dynamic assets. Whichever finishes last calls OnLoadResComplete, which wires
 * up the UI controllers. StartBattle then creates a seeded PvpBattle that OnTick advances in fixed
 * 10 ms frames, copying actor state into the scene controllers. Simulator callbacks drive damage
 * numbers, skill cut-ins and the end cut-scene, after which a result task chosen from the source
 * task's name is started and this task stops.
 */
using Quaterex.ProjectM.BattleSimulater;
using Quaterex.ProjectM.BattleSimulater.Buf;
using Quaterex.ProjectM.BattleSimulater.FightActorNs;
using Quaterex.ProjectM.BattleSimulater.Process;
using Quaterex.ProjectM.BattleSimulater.Skill;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.SDK;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// Passes itself as the listener when it constructs PvpBattle, so simulator events arrive
    /// through both interfaces and the OnPost overrides below. The `mXxx` members it uses without
    /// declaring them come from BattleTask.
    /// </summary>
    internal class PvpBattleTask : BattleTask, IBattleListener, IPvpBattleListener    
    {
        /// <summary>
        /// Set at battle end so the end flash plays almost frozen; waiting 1.5 * 0.01 = 0.015
        /// scaled seconds at this scale lasts about 1.5 real seconds.
        /// </summary>
        private const float PauseTimeScale = 0.01f;
        /// <summary>
        /// Starting point of the post-flash slow motion, which OnTick ramps from 0.3 back up to 1.
        /// </summary>
        private const float VictoryTimeScale = 0.3f;
        
        /// <summary>
        /// Seconds during which OnTick holds the simulation after its first frame; when mPauseTimer
        /// reaches this value the UI is told the battle has started.
        /// </summary>
        private float battleStartPauseTime = 3.5f; 

        private PvpBattleUIController mBattleUICtrl;

        protected PvpBattleSimCtx _currPvpBattleSimCtx;
        private PvpBattle _currBattle;
        /// <summary>
        /// The Result field is compared with _selfTeamIndex to decide which side celebrates and
        /// which goes to weak idle.
        /// </summary>
        protected ProPVPFightInfo _fightInfo;
        protected ProPVPFightDropInfo _dropInfo;
        protected string _team0Name;
        protected string _team1Name;
        protected PlayerBattleTeamInfo _team0;
        protected PlayerBattleTeamInfo _team1;
        /// <summary>
        /// Reset to exactly 0 by StartBattle; that zero value is what lets OnTick run a single
        /// frame during the opening pause.
        /// </summary>
        private float mPauseTimer;
        protected int _selfTeamIndex;
        /// <summary>
        /// Only its Name is used, to choose which result task OnBattleEndCutSceneOver opens.
        /// </summary>
        protected Type _srcTaskType;
        /// <summary>
        /// Forwarded to the result task only when the source is a result or replay task; other
        /// sources pass fixed mode strings.
        /// </summary>
        protected string _mode;
        protected bool _blockUIInput = false;


        /// <summary>
        /// Hides the base member with `new`. The setter writes both fields, so base-class code sees
        /// the same battle while this class gets it typed as PvpBattle without casting.
        /// </summary>
        protected new PvpBattle currBattle
        {
            get
            {
                return _currBattle;
            }
            set
            {
                base.currBattle = value;
                _currBattle = value;
            }
        }

        /// <summary>
        /// Uses this class's type name as the task name.
        /// </summary>
        public PvpBattleTask()
            : base(typeof(PvpBattleTask).Name)
        {
        }

        /// <summary>
        /// Lets a subclass register under its own type name while reusing this class's logic.
        /// </summary>
        protected PvpBattleTask(Type actualType)
            : base(actualType.Name)
        {
        }

        /// <summary>
        /// Must run before the task starts: StartLoadDynamicRes reads _team0 and _team1, and
        /// StartBattle reads _fightInfo. Both team infos are rebuilt from the fight info's slot
        /// data on every call.
        /// </summary>
        public void SetupForStart(ProPVPFightInfo fightInfo, ProPVPFightDropInfo dropInfo,
            string name0, string name1, int selfTeamIndex, Type srcTaskType, string mode = null)
        {
            _fightInfo = fightInfo;
            _dropInfo = dropInfo;
            _team0Name = name0;
            _team1Name = name1;
            _selfTeamIndex = selfTeamIndex;
            _srcTaskType = srcTaskType;
            _mode = mode;

            _team0 = new PlayerBattleTeamInfo();
            _team1 = new PlayerBattleTeamInfo();

            PlayerContext.InitTeamInfoFromSlotInfo(_team0, _fightInfo.Team0);
            PlayerContext.InitTeamInfoFromSlotInfo(_team1, _fightInfo.Team1);


            // This path is used both as a load request and as the lookup key when the loaded
            // background is instantiated.
            mBattleFieldBG = "Assets/ArtistAssets/Prefabs/Scene/PvpBattleBackground.prefab";
        }

        
        /// <summary>
        /// Returns true immediately and runs base.OnStart one tick later. The loading screen shown
        /// here is hidden again in OnLoadResComplete.
        /// </summary>
        protected override bool OnStart()
        {
            UITaskManager.Instance.ShowLoading(true);
            SDKManager.instance.ShowSDKToolbar(false);
           
                ExecAfterTicks(() => { base.OnStart(); }, 1);
           
          
           
            return true;
        }

        /// <summary>
        /// Undoes what starting did: stops the music, restores the SDK toolbar and releases the UI
        /// controller. It also nulls the fight data, which makes later OnTick calls fall through to
        /// base.OnTick.
        /// </summary>
        protected override void OnStop()
        {
           AudioManager.Instance.StopBackGroundMusic();
            SDKManager.instance.ShowSDKToolbar(true);

            if (mBattleUICtrl != null)
            {
                mBattleUICtrl.ClearContext();
                mBattleUICtrl = null;
            }

            ClearBattleSimContext();

            base.OnStop();
        }

        /// <summary>
        /// Looks up or creates the PvP UI layer and listens to its events until it reports loading
        /// finished.
        /// </summary>
        protected override void StartLoadUILayer()
        {
            uiLayer = Core.SceneManager.instance.FindOrCreateLayer(
                "PvpBattleScene_UI",
                ScreenLayerType.UI,
                new string[] { ResourcePathHelper.GetResPath("PvpBattleScene_UI") }
            );
            uiLayer.events += OnUiLayerLoadFinished;
        }

        /// <summary>
        /// Unsubscribes only when this layer reports LoadOk while the task is still running. The
        /// completion check runs on every event, so it does not matter whether the UI layer or the
        /// dynamic assets finish first.
        /// </summary>
        private void OnUiLayerLoadFinished(string layerName, string eventName, string param)
        {
            if (layerName == uiLayer.name && eventName == ScreenLayerEvent.LoadOk && state != TaskState.Stopped)
            {
                uiLayer.events -= OnUiLayerLoadFinished;
            }

            if (CheckLoadResComplete())
            {
                OnLoadResComplete();
            }
        }

        /// <summary>
        /// Destroys everything a previous load created and empties every cache and path list before
        /// building the new request. Without this, a reload would keep old instances alive and
        /// leave stale keys in the dictionaries.
        /// </summary>
        protected override void StartLoadDynamicRes()
        {
            //switch scene, need clear res first
            mIsDynamicResLoaded = false;
            mBodySprites.Clear();
            UnityEngine.Object.Destroy(mBattleFieldBackground);
            mBattleFieldBackground = null;
            foreach (KeyValuePair<string, GameObject> pair in mDynamicRes)
            {
                UnityEngine.Object.Destroy(pair.Value);
            }

            mDynamicRes.Clear();
            mDynamicResPaths.Clear();

            foreach (KeyValuePair<string, UIFont> pair in mFonts)
            {
                UnityEngine.Object.Destroy(pair.Value.gameObject);
            }
            mFonts.Clear();
            mFontResPaths.Clear();

            UnityEngine.Object.Destroy(mCharacterShadowPrefab);
            mCharacterShadowPrefab = null;

            foreach (KeyValuePair<string, GameObject> pair in mCharSelectionPrefabs)
            {
                UnityEngine.Object.Destroy(pair.Value);
            }

            mCharSelectionPrefabs.Clear();
            mCharSelectionResPaths.Clear();



            // A set, so a path requested twice, for example two cards whose cut-in art shares one
            // atlas, is loaded only once.
            HashSet<string> resPaths = new HashSet<string>();
            resPaths.Add(mBattleFieldBG);

            // Registers one cut-in sprite per card id of team 0. OnDynamicResLoadFinished later
            // fills in its atlas, and PlayUICutSceneAnimationWithDelay reads it.
            for (int i = 0; i < _team0.CardInfoList.Count; i++)
            {
                ConfCardInfo cardInfo = LogicDataHelper.ConfigDataLoader.GetCardInfo(_team0.CardInfoList[i].CardId);
                ConfCardPictureInfo cardPicInfo = LogicDataHelper.ConfigDataLoader.GetCardPictureInfo(cardInfo.CardPictureId);
                SpriteInfo sprite = new SpriteInfo(cardPicInfo.BattleCutInRes);

                mBodySprites[_team0.CardInfoList[i].CardId] = sprite;
                resPaths.Add(sprite.atlasPath);
            }

            // Same as the loop above for team 1. A card id present in both teams keeps a single
            // mBodySprites entry, because the dictionary is keyed by id.
            for (int i = 0; i < _team1.CardInfoList.Count; i++)
            {
                ConfCardInfo cardInfo = LogicDataHelper.ConfigDataLoader.GetCardInfo(_team1.CardInfoList[i].CardId);
                ConfCardPictureInfo cardPicInfo = LogicDataHelper.ConfigDataLoader.GetCardPictureInfo(cardInfo.CardPictureId);
                SpriteInfo sprite = new SpriteInfo(cardPicInfo.BattleCutInRes);

                mBodySprites[_team1.CardInfoList[i].CardId] = sprite;
                resPaths.Add(sprite.atlasPath);
            }

            //resoure filtering
            List<string> fighterResList = new List<string>();
            // The fighter paths are also kept in mDynamicResPaths, because OnCreateCharacterObject
            // later looks prefabs up in mDynamicRes by these same paths.
            Assets.Scripts.Core.BattleResouceFilter.Filter4PlayerTeam(_team0, fighterResList);

            foreach (string res in fighterResList)
            {
                mDynamicResPaths.Add(res);
                resPaths.Add(res);
            }

            List<string> fighterResList2 = new List<string>();
            Assets.Scripts.Core.BattleResouceFilter.Filter4PlayerTeam(_team1, fighterResList2);
            foreach (string res in fighterResList2)
            {
                mDynamicResPaths.Add(res);
                resPaths.Add(res);
            }

            // Each damage font path goes to both the load set and mFontResPaths. OnLoadResComplete
            // reads the fonts back with the same GetFontNameWithDamageType keys.
            mFontResPaths.Add(ClientDefine.GetFontNameWithDamageType(EDamageType.eOrdinary));
            resPaths.Add(ClientDefine.GetFontNameWithDamageType(EDamageType.eOrdinary));

            mFontResPaths.Add(ClientDefine.GetFontNameWithDamageType(EDamageType.eHealing));
            resPaths.Add(ClientDefine.GetFontNameWithDamageType(EDamageType.eHealing));

            mFontResPaths.Add(ClientDefine.GetFontNameWithDamageType(EDamageType.eHurtByActiveSkill));
            resPaths.Add(ClientDefine.GetFontNameWithDamageType(EDamageType.eHurtByActiveSkill));

            mFontResPaths.Add(ClientDefine.GetFontNameWithDamageType(EDamageType.ePoison));
            resPaths.Add(ClientDefine.GetFontNameWithDamageType(EDamageType.ePoison));

            mFontResPaths.Add(ClientDefine.GetFontNameWithDamageType(EDamageType.eDodge));
            resPaths.Add(ClientDefine.GetFontNameWithDamageType(EDamageType.eDodge));

            // Not stored in any list; OnDynamicResLoadFinished rebuilds the same concatenated path
            // to find the shadow prefab.
            resPaths.Add(ClientDefine.CHARACTER_ATTACHMENT_PREFAB_PATH + ClientDefine.CHARACTER_SHADOW_PREFAB_NAME);

            // One selection prefab is requested for each of the four profession types.
            string resPath = ClientDefine.GetSelectionPrefabName(ProfessionType.ProfessionType_Attacker);
            mCharSelectionResPaths.Add(resPath);
            resPaths.Add(resPath);

            resPath = ClientDefine.GetSelectionPrefabName(ProfessionType.ProfessionType_Defender);
            mCharSelectionResPaths.Add(resPath);
            resPaths.Add(resPath);

            resPath = ClientDefine.GetSelectionPrefabName(ProfessionType.ProfessionType_Healer);
            mCharSelectionResPaths.Add(resPath);
            resPaths.Add(resPath);

            resPath = ClientDefine.GetSelectionPrefabName(ProfessionType.ProfessionType_Shooter);
            mCharSelectionResPaths.Add(resPath);
            resPaths.Add(resPath);

            resPaths.Add(ClientDefine.BLOCK_EFFECT_NAME);


            // The load task fills loadedAssets keyed by path and reports completion through
            // onStop, which is handled by OnDynamicResLoadFinished.
            Dictionary<string, UnityEngine.Object> loadedAssets = new Dictionary<string, UnityEngine.Object>();
            LoadAssetsTask dynamicResLoadTask = new LoadAssetsTask(
                "LoadPveResourcesTask",
                resPaths,
                loadedAssets
            );
            dynamicResLoadTask.onStop += OnDynamicResLoadFinished;
        }

        /// <summary>
        /// Copies the loaded assets back into the caches using the paths recorded by
        /// StartLoadDynamicRes. A missing asset is logged and, inside the loops, skipped. Any other
        /// task type is rejected before anything is touched.
        /// </summary>
        protected virtual void OnDynamicResLoadFinished(Task task)
        {
            LoadAssetsTask assetsLoadTask = task as LoadAssetsTask;
            if (assetsLoadTask == null)
            {
                Debug.LogError("Unexpected task.");
                return;
            }
            UnityEngine.Object loadedAsset = null;
            bool getResult = assetsLoadTask.loadedAssets.TryGetValue(mBattleFieldBG, out loadedAsset);
            if (!getResult) { Debug.LogError("loadedAssets.TryGetValue fail", mBattleFieldBG);  }
            mBattleFieldBackground = UnityEngine.Object.Instantiate(loadedAsset as GameObject) as GameObject;

            // Attaches each card's UIAtlas to its SpriteInfo in place. A card whose atlas asset is
            // missing or has no UIAtlas keeps a null atlas.
            foreach (var kvp in mBodySprites)
            {
                getResult = assetsLoadTask.loadedAssets.TryGetValue(kvp.Value.atlasPath, out loadedAsset);
                if (!getResult) { Debug.LogError("loadedAssets.TryGetValue fail", kvp.Key); continue; }
                GameObject go = loadedAsset as GameObject;
                if (go == null)
                {
                    Debug.LogError("Can't get gameobject from asset ", kvp.Key);
                    continue;
                }
                UIAtlas atlas = go.GetComponent<UIAtlas>();
                if (atlas == null)
                {
                    Debug.LogError("Can't get UIAtlas from gameobject ", kvp.Key);
                }
                else
                {
                    kvp.Value.atlas = atlas;
                }
            }

            foreach (string resPath in mDynamicResPaths)
            {
                getResult = assetsLoadTask.loadedAssets.TryGetValue(resPath, out loadedAsset);
                if (!getResult) { Debug.LogError("loadedAssets.TryGetValue fail"); continue; }
                // Both teams can report the same fighter path, so the first loaded prefab for a
                // path is kept and later duplicates are ignored.
                if (!mDynamicRes.ContainsKey(resPath))
                {
                    mDynamicRes[resPath] = loadedAsset as GameObject;
                }
            }
            string shadowPrefabPath = ClientDefine.CHARACTER_ATTACHMENT_PREFAB_PATH + ClientDefine.CHARACTER_SHADOW_PREFAB_NAME;
            getResult = assetsLoadTask.loadedAssets.TryGetValue(shadowPrefabPath, out loadedAsset);
            if (!getResult) { Debug.LogError("loadedAssets.TryGetValue fail", shadowPrefabPath); }
            mCharacterShadowPrefab = loadedAsset as GameObject;


            foreach (string resPath in mCharSelectionResPaths)
            {
                getResult = assetsLoadTask.loadedAssets.TryGetValue(resPath, out loadedAsset);
                if (!getResult) { Debug.LogError("loadedAssets.TryGetValue fail", resPath); continue; }
                if (!mCharSelectionPrefabs.ContainsKey(resPath))
                {
                    mCharSelectionPrefabs[resPath] = loadedAsset as GameObject;
                }
            }

            getResult = assetsLoadTask.loadedAssets.TryGetValue(ClientDefine.BLOCK_EFFECT_NAME, out loadedAsset);
            if (!getResult) { Debug.LogError("loadedAssets.TryGetValue fail", ClientDefine.BLOCK_EFFECT_NAME); }
            mCharBlockEffectPrefab = loadedAsset as GameObject;

            foreach (string resPath in mFontResPaths)
            {
                getResult = assetsLoadTask.loadedAssets.TryGetValue(resPath, out loadedAsset);
                if (!getResult) { Debug.LogError("loadedAssets.TryGetValue fail"); continue; }
                if (!mFonts.ContainsKey(resPath))
                {
                    // Fonts are cached as their UIFont component, not as the GameObject.
                    mFonts[resPath] = (loadedAsset as GameObject).GetComponent<UIFont>();
                }
            }

            // Set only after every cache is filled, so CheckLoadResComplete cannot report
            // completion while the caches are half built.
            mIsDynamicResLoaded = true;

            if (CheckLoadResComplete())
            {
                OnLoadResComplete();
            }
        }
        //修改帧的执行
        protected override bool OnTick()
        {
            //已进入战斗界面
            if (currBattle != null)
            {
                // While a skill cut-in plays, the simulation and all position syncing stop; the
                // base tick does not run either.
                if (mIsInSkillCutScene)
                {
                    return true;
                }

                // Linear ramp from mTimeScaleStart to 1 over mAdjustTimeScaleDuration. For
                // example, with a start of 0.3 and a duration of 2, a timer of 1 gives 0.3 + 0.7 *
                // 1 / 2 = 0.65. It clamps to 1 and turns itself off at the end.
                if (mAdjustTimeScale)
                {
                    mAdjustTimeScaleTimer += Time.deltaTime;
                    Time.timeScale = mTimeScaleStart + (1 - mTimeScaleStart) * mAdjustTimeScaleTimer / mAdjustTimeScaleDuration;
                    if (Time.timeScale >= 1f || mAdjustTimeScaleTimer >= mAdjustTimeScaleDuration)
                    {
                        Time.timeScale = 1f;
                        mAdjustTimeScale = false;
                    }
                }

                // Opening pause: only the first tick, when mPauseTimer is still exactly 0,
                // advances the battle by one frame. After that the timer only accumulates until it
                // reaches battleStartPauseTime.
                if (mPauseTimer < battleStartPauseTime)
                {
                    if (Mathf.Abs(mPauseTimer) <= float.Epsilon)
                    {
                        currBattle.TickFrame();
                    }

                    mPauseTimer += Timer.deltaTime;
                    if (mPauseTimer >= battleStartPauseTime)
                    {
                        mBattleUICtrl.BattleStarted = true;
                    }
                }
                else
                {
                    //开始战斗
                    remainedTickTime += (int)(Timer.deltaTime * 1000);
                    // Fixed 10 ms step: the frame time is added in whole milliseconds and one
                    // frame runs per 10 ms, with the remainder carried over. For example, a 0.033
                    // s tick adds 33, runs three frames and leaves 3 for the next tick.
                    while (remainedTickTime >= 10)
                    {
                        // Checked inside the loop because a frame can start a skill cut-in. The
                        // unused milliseconds stay in remainedTickTime and run once the cut-in
                        // finishes.
                        if (mIsInSkillCutScene)
                        {
                            return true;
                        }
                        //帧执行
                        currBattle.TickFrame();
                        remainedTickTime -= 10;
                        //刷新角色位置(更新角色位置)
                        foreach (KeyValuePair<ushort, PMCharacterController> pair in mActorIdToCharCtrlMap)
                        {
                            FightActor fightActor = pair.Value.fightActor;
                            if (fightActor != null)
                            {
                                PMCharacterController ctrl = pair.Value;
                                Vector2D pos = fightActor.CurrLocation;
                                ctrl.SimPosition = pos;
                                ctrl.CurrentHP = fightActor.CurrHP;
                                ctrl.IsVisible = fightActor.IsVisible();
                            }
                        }
                    }
                }

                //更新飞行物位置
                if (mSceneObjectToFlyObjectMap != null)
                {
                    // Flying objects move once per tick and also during the opening pause. The X
                    // offset is multiplied by Direction so it mirrors with the object's facing.
                    foreach (KeyValuePair<GameObject, Quaterex.ProjectM.BattleSimulater.Process.ProcessFlyObject.FlyObject> pair in mSceneObjectToFlyObjectMap)
                    {
                        Quaterex.ProjectM.BattleSimulater.Process.ProcessFlyObject.FlyObject obj = pair.Value;
                        if (obj != null)
                        {
                            Quaterex.ProjectM.BattleSimulater.Vector2D pos = obj.CurrLocation;
                            Quaterex.ProjectM.BattleSimulater.Vector2D adjustPos = new Quaterex.ProjectM.BattleSimulater.Vector2D();
                            adjustPos.X = pos.X + ClientDefine.FLYOBJECT_OFFSET_X * obj.Direction;
                            adjustPos.Y = pos.Y + ClientDefine.FLYOBJECT_OFFSET_Y;
                            mBattleSceneCtrl.UpdateSceneObjectPosition(pair.Key, adjustPos);
                        }
                    }
                }

                return true;
            }

            return base.OnTick();
        }
        //场景资源
        protected override bool CheckLoadResComplete()
        {
            // Requires the field layer, the UI layer and the dynamic assets to all be loaded. It
            // is checked from both load callbacks, so whichever finishes last triggers
            // OnLoadResComplete.
            bool result = fieldLayer.isLoaded && uiLayer.isLoaded && mIsDynamicResLoaded;
            return result;
        }

        /// <summary>
        /// Runs once all loading has finished. It finds the UI and cut-in controllers inside the UI
        /// layer (inactive children included), hands the UI the cached fonts and the scene camera,
        /// then calls PostOnLoadResComplete. mBattleUICtrl is first assigned here, and
        /// UpdateBattleTimeScale and the event registration depend on it.
        /// </summary>
        protected override void OnLoadResComplete()
        {
            UITaskManager.Instance.ShowLoading(false);
            base.OnLoadResComplete();

            Core.SceneManager.instance.PushStack(uiLayer);

            mBattleUICtrl = uiLayer.GetComponentsInChildren(
                typeof(PvpBattleUIController), true)[0] as PvpBattleUIController;

            if (mBattleUICtrl == null)
            {
                Debug.LogError("Cannot find PveBattleUIController instance.");
            }
            mBattleUICtrl.ShowBattleUI(true);

            mSkillCutinAnimationCtrl = uiLayer.GetComponentsInChildren(
                typeof(SkillCutinAnimationController), true)[0] as SkillCutinAnimationController;

            if (mSkillCutinAnimationCtrl == null)
            {
                Debug.LogError("Cannot find SkillCutinAnimationController instance.");
            }

            mBattleUICtrl.ordinaryFont = mFonts[ClientDefine.GetFontNameWithDamageType(EDamageType.eOrdinary)];
            mBattleUICtrl.healingFont = mFonts[ClientDefine.GetFontNameWithDamageType(EDamageType.eHealing)];
            mBattleUICtrl.hurtBySkillFont = mFonts[ClientDefine.GetFontNameWithDamageType(EDamageType.eHurtByActiveSkill)];
            mBattleUICtrl.poisonFont = mFonts[ClientDefine.GetFontNameWithDamageType(EDamageType.ePoison)];
            mBattleUICtrl.dodgeFont = mFonts[ClientDefine.GetFontNameWithDamageType(EDamageType.eDodge)];
            mBattleUICtrl.MainCamera = mBattleSceneCtrl.MainCamera;

            PostOnLoadResComplete();
            
            PMCommonUtility.PlayBackgroundMusicWithID("PVPBattleBG");
        }

        /// <summary>
        /// Besides the base registrations, routes the skip and speed buttons to
        /// OnPvPUIButtonHandler and subscribes to the UI's application-pause event.
        /// </summary>
        protected override void RegisterControllerEvent()
        {
            base.RegisterControllerEvent();
            mBattleUICtrl.OnPvPBattleUIButtonEvent += OnPvPUIButtonHandler;

            mBattleUICtrl.EventOnApplicationPause += HandleEventOnApplicationPause;
        }

        void HandleEventOnApplicationPause()
        {
        }


        //开始战斗
        protected override bool StartBattle()
        {
            try
            {
                _currPvpBattleSimCtx = new PvpBattleSimCtx();

                Debug.LogWarning(string.Format("Start Battle: OnArenaPVPFightAck-------------------------------------result:{0}  random:{1}", _fightInfo.Result, _fightInfo.RandomSeed));

                currBattle = new PvpBattle(1,
                      Quaterex.ProjectM.LogicData.ConstDefine.BattleTickFrameTime,
                      _fightInfo.RandomSeed,
                      _currPvpBattleSimCtx,
                      this,
                      _team0,
                      _team1);

                mPauseTimer = 0f;
                // Restores the saved speed setting from PlayerPrefs, or 0 when none has been
                // saved. The key is shared with PvE battles, and the speed button writes back to
                // the same key.
                mCurrentBattleSpeed = (BATTLE_SPEED)PlayerPrefs.GetInt(ClientDefine.GetPvEBattleSpeedPlayerPrefKey(), 0);

                UpdateBattleTimeScale();
            }
            catch (Exception e)
            {
                Debug.SystemLogException(string.Format("PvpBattle() fail {0}", e.Message), e.StackTrace);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Going through the currBattle setter also clears base.currBattle. _team0Name, _team1Name,
        /// _selfTeamIndex and _mode are left untouched.
        /// </summary>
        protected void ClearBattleSimContext()
        {
            _currPvpBattleSimCtx = null;
            currBattle = null;
            _fightInfo = null;
            _dropInfo = null;
            _team0 = null;
            _team1 = null;
        }

        /// <summary>
        /// Freezes time almost completely and marks every controller as ended. When Result equals
        /// _selfTeamIndex, controllers for which IsArmy() is false enter weak idle and the rest
        /// enter idle; otherwise the reverse. The end cut-scene then runs as a coroutine.
        /// </summary>
        protected override void OnPostBattleEnd()
        {
            mBattleUICtrl.BattleStarted = false;
            Time.timeScale = PauseTimeScale;
            foreach (KeyValuePair<ushort, PMCharacterController> pair in mActorIdToCharCtrlMap)
            {
                pair.Value.IsBattleEnded = true;

                if ((_fightInfo.Result == _selfTeamIndex && !pair.Value.IsArmy())
                    || (_fightInfo.Result != _selfTeamIndex && pair.Value.IsArmy()))
                {
                    pair.Value.OnStateEnter(PMCharacterController.ECharacterStateType.eWeakIdle);
                }
                else
                {
                    pair.Value.OnStateEnter(PMCharacterController.ECharacterStateType.eIdle);
                }
            }

            coroutineManager.StartCoroutine(ShowBattleEndCutSceneAnimation());
        }

        /// <summary>
        /// Scripted ending: a 1.5 s flash and camera shake at 0.01 time scale, then slow motion
        /// from 0.3 ramped by OnTick over 2 s. After 2 * 1.3 / 2 = 1.3 scaled seconds time is
        /// forced back to 1. The side not put into weak idle then celebrates, and after 4 more
        /// seconds the result screen opens.
        /// </summary>
        private IEnumerator ShowBattleEndCutSceneAnimation()
        {
            float screenFlashDuration = 1.5f;
            mBattleUICtrl.ShowFlashMask(screenFlashDuration);


            Camera.main.GetComponent<BJCameraShake>().StartShake(screenFlashDuration);

            yield return new WaitForSeconds(screenFlashDuration * PauseTimeScale);

            Time.timeScale = VictoryTimeScale;
            mAdjustTimeScale = true;
            mTimeScaleStart = VictoryTimeScale;
            mAdjustTimeScaleDuration = 2f;

            yield return new WaitForSeconds(mAdjustTimeScaleDuration * 1.3f / 2);

            Time.timeScale = 1;

            // Both the map and the scene objects are cleared, so OnTick stops repositioning
            // projectiles that no longer exist.
            mSceneObjectToFlyObjectMap.Clear();
            mBattleSceneCtrl.ClearFlyObjects();

            foreach (KeyValuePair<ushort, PMCharacterController> pair in mActorIdToCharCtrlMap)
            {
                // Selects exactly the controllers that OnPostBattleEnd did not put into weak idle.
                if ((_fightInfo.Result == _selfTeamIndex && pair.Value.IsArmy())
                    || (_fightInfo.Result != _selfTeamIndex && !pair.Value.IsArmy()))//胜利 
                {
                    pair.Value.IsBattleEnded = true;
                    pair.Value.Celebrate();
                }
            }

            yield return new WaitForSeconds(4f);

            OnBattleEndCutSceneOver();
        }

        /// <summary>
        /// Reached either at the end of the cut-scene or directly through the Skip button. The
        /// fight fields are copied into locals for the setup callbacks, because
        /// ClearBattleSimContext nulls _fightInfo and _dropInfo when the task stops. If the source
        /// task's name matches no case, no result task opens, but the task still stops.
        /// </summary>
        protected virtual void OnBattleEndCutSceneOver()
        {
            Time.timeScale = 1;
            ProPVPFightInfo fightInfo = _fightInfo;
            ProPVPFightDropInfo dropInfo = _dropInfo;
            string name0 = _team0Name;
            string name1 = _team1Name;
            int selfTeamIndex = _selfTeamIndex;
            switch (_srcTaskType.Name)
            {
                case "PvpArenaUITask":
                    UITaskManager.Instance.StartUITask(typeof(PvpBattleResultTask).Name, (PvpBattleResultTask task) =>
                    {
                        task.SetupForStart(fightInfo, dropInfo, name0, name1, selfTeamIndex, false, "NormalPvp");
                    });
                    break;
                case "DaoChangUITask":
                    UITaskManager.Instance.StartUITask(typeof(PvpBattleResultTask).Name, (PvpBattleResultTask task) =>
                    {
                        task.SetupForStart(fightInfo, dropInfo, name0, name1, selfTeamIndex, false, "DaoChangPvp");
                    });
                    break;
                // When the battle was launched from a result screen, the flag passed is true and
                // the stored _mode is forwarded; the arena and DaoChang cases pass false with a
                // fixed mode.
                case "PvpBattleResultTask":
                    UITaskManager.Instance.StartUITask(typeof(PvpBattleResultTask).Name, (PvpBattleResultTask task) =>
                    {
                        task.SetupForStart(fightInfo, dropInfo, name0, name1, selfTeamIndex, true, _mode);
                    });
                    break;
                // Replay sources open a replay result task instead. Note that its argument order
                // puts selfTeamIndex before the two names.
                case "PvpArenaRelplayListUITask"://战斗回放结算 
                case "PvpBattleReplayResultUITask":
                    UITaskManager.Instance.StartUITask(typeof(PvpBattleReplayResultUITask).Name, (PvpBattleReplayResultUITask task) =>
                    {
                        task.SetupForStart(fightInfo, dropInfo, selfTeamIndex, name0, name1, _mode);
                    });
                    break;
                case "KongfuRobDlgReplayListUITask":
                case "KongfuRobReplayResultUITask":
                    UITaskManager.Instance.StartUITask(typeof(KongfuRobReplayResultUITask).Name, (KongfuRobReplayResultUITask task) =>
                    {
                        task.SetupForStart(fightInfo, dropInfo, selfTeamIndex, name0, name1, "NormalPvp");
                    });
                    break;
            }

            Stop();
        }

        /// <summary>
        /// Sets the cut-scene flag that halts OnTick, hides the battle UI and drops time to 0.1. A
        /// second call while a cut-in is already playing is only logged; it still restarts the
        /// animations.
        /// </summary>
        protected override void PlayActiveSkillCutSceneAnimation(FightActor _actor)
        {
            if (mIsInSkillCutScene)
            {
                Debug.LogWarning("battle task already in skill cut scene");
            }
            mIsInSkillCutScene = true;
            mBattleUICtrl.ShowBattleUI(false);
            Time.timeScale = 0.1f;

            float delay = 0.2f;

            // The scene animation receives the 0.2 delay as is. The UI cut-in coroutine below
            // waits 0.2 * 0.1 = 0.02 scaled seconds, which at the 0.1 time scale set here is about
            // 0.2 s of real time.
            mBattleSceneCtrl.PlaySkillCutSceneAnimation(GetCharacterControllerWithActorId(_actor.ActorId).gameObject, delay);

            coroutineManager.StartCoroutine(PlayUICutSceneAnimationWithDelay(_actor, delay));
        }

        /// <summary>
        /// Casts the actor to CardFightActor and shows the card's cut-in sprite loaded earlier into
        /// mBodySprites, with the skill name from config. The last argument is true for team 1
        /// actors.
        /// </summary>
        private IEnumerator PlayUICutSceneAnimationWithDelay(FightActor _actor, float _delay)
        {
            yield return new WaitForSeconds(_delay * 0.1f);

            ConfCardInfo cardInfo = (_actor as CardFightActor).CardInfo.ConfCardInfo;
            ConfCardPictureInfo picInfo = LogicDataHelper.ConfigDataLoader.GetCardPictureInfo(cardInfo.CardPictureId);
            string skillName = LogicDataHelper.ConfigDataLoader.GetActiveSkillInfo(cardInfo.ActiveSkillId).SkillName;
            mSkillCutinAnimationCtrl.GetComponent<SkillCutinAnimationController>().StartAnimation(
                skillName, mBodySprites[cardInfo.CardId].atlas, mBodySprites[cardInfo.CardId].spriteName, 0f, 1.25f, _actor.TeamId == 1);
        }

        /// <summary>
        /// Shows the battle UI again and clears the flag, so OnTick resumes and first runs any
        /// frame time it had banked.
        /// </summary>
        protected override void OnCutSceneAnimationFinished(GameObject _selChar)
        {
            base.OnCutSceneAnimationFinished(_selChar);
            if (mBattleUICtrl != null)
            {
                mBattleUICtrl.ShowBattleUI(true);
            }
            mIsInSkillCutScene = false;
        }

        /// <summary>
        /// Actors whose id appears as a value in mSubstituionActorIdDic enter the walk state as
        /// soon as they spawn.
        /// </summary>
        protected override void OnPostFightActorEnter(FightActor actor, PMCharacterController charCtrl)
        {
            mBattleUICtrl.OnCharacterBorn(charCtrl);
            ////替补再生新执行
            if (mSubstituionActorIdDic != null && mSubstituionActorIdDic.ContainsValue(actor.ActorId))
            {
                charCtrl.OnStateEnter(PMCharacterController.ECharacterStateType.eWalk);
            }
        }

        protected override void OnPostFightActorDead(FightActor fightActor)
        {
        }

        /// <summary>
        /// A dodge is shown with the dodge font and a value of 0.
        /// </summary>
        protected override void OnPostFightActorOnDodge(FightActor dstActor, ProcessSource source)
        {
            PMCharacterController dstCC = GetCharacterControllerWithActorId(dstActor.ActorId);
            mBattleUICtrl.ShowDamage(dstCC, EDamageType.eDodge, 0);
        }

        /// <summary>
        /// Active-skill hits always use the skill font, even when critical; other hits pick the
        /// critical or ordinary style.
        /// </summary>
        protected override void OnPostFightActorOnHit(FightActor srcActor, FightActor destActor, ActiveSkill skill, int damage, bool isCritical)
        {
            PMCharacterController dstCC = GetCharacterControllerWithActorId(destActor.ActorId);
            if (skill.IsActiveSkill())
            {
                mBattleUICtrl.ShowDamage(dstCC, EDamageType.eHurtByActiveSkill, damage);
            }
            else
            {
                mBattleUICtrl.ShowDamage(dstCC, isCritical ? EDamageType.eCriticalStrike : EDamageType.eOrdinary, damage);
            }
        }

        /// <summary>
        /// Damage from a buff is shown on the buff's owner using the poison font, whatever the buff
        /// is.
        /// </summary>
        protected override void OnPostFightActorOnHitByBuf(FightBuf buf, int damage)
        {
            PMCharacterController charCtrl = GetCharacterControllerWithActorId(buf.OwnerActor.ActorId);
            mBattleUICtrl.ShowDamage(charCtrl, EDamageType.ePoison, damage);
        }

        protected override void OnPostFightActorOnHeal(FightActor srcActor, FightActor destActor, ActiveSkill skill, int heal)
        {
            PMCharacterController charCtrl = GetCharacterControllerWithActorId(destActor.ActorId);
            mBattleUICtrl.ShowDamage(charCtrl, EDamageType.eHealing, heal);
        }

        /// <summary>
        /// Heals from skills and from buffs share the healing font.
        /// </summary>
        protected override void OnPostFightActorOnHealByBuf(FightActor destActor, FightBuf buf, int heal)
        {
            PMCharacterController charCtrl = GetCharacterControllerWithActorId(destActor.ActorId);
            mBattleUICtrl.ShowDamage(charCtrl, EDamageType.eHealing, heal);
        }

        protected override void OnPostBufAddSkillBallOnKill(Quaterex.ProjectM.Config.ProfessionType collor, bool isTake, FightActor fightActor)
        {
            int skillBallType = ClientDefine.GetSkillBallTypeWithProfessionType(collor);
        }

        /// <summary>
        /// The effect is shown on buf.OwnerActor, not on the fightActor argument; the same holds
        /// for the by-buff variant below.
        /// </summary>
        protected override void OnPostFightActorAttachBuf(FightActor fightActor, ActiveSkill skill, FightBuf buf)
        {
            PMCharacterController charCtrl = GetCharacterControllerWithActorId(buf.OwnerActor.ActorId);
            mBattleUICtrl.ShowBuffEffect(charCtrl, buf.BufInfo);
        }

        protected override void OnPostFightActorAttachBufByBuf(FightActor fightActor, FightBuf buf)
        {
            PMCharacterController charCtrl = GetCharacterControllerWithActorId(buf.OwnerActor.ActorId);
            mBattleUICtrl.ShowBuffEffect(charCtrl, buf.BufInfo);
        }

        /// <summary>
        /// Takes the actor's prefab from mDynamicRes through the avatar path. That path must have
        /// been loaded by StartLoadDynamicRes, or the indexer throws. The third argument is true
        /// for every team other than 0.
        /// </summary>
        protected override GameObject OnCreateCharacterObject(FightActor actor)
        {
            string resPath = GetFighterAvatorInfo(actor);
            GameObject resObj = mDynamicRes[resPath];
          
            GameObject selChar = CreateCharacter(resObj, actor.ProfessionType, actor.TeamId == 0 ? false : true, false);
            return selChar;
        }

        /// <summary>
        /// One-shot handler: it unsubscribes itself and then shows the character state bars.
        /// OnPvpFightStart subscribes it.
        /// </summary>
        private void OnBattleSceneStartEffectEnd()
        {
            mBattleSceneCtrl.OnStartBattleEffectEndEvent -= OnBattleSceneStartEffectEnd;
            mBattleUICtrl.ShowCharacterStateBars(true);
        }

        #region IBattleListener

        /// <summary>
        /// Adds a skill ball indicator to the controller of the notified actor.
        /// </summary>
        public void OnPvpFightActorTakeSkillBallPreNtf(FightActor actor)
        {
            mBattleUICtrl.AddSkillBallToCharacter(mActorIdToCharCtrlMap[actor.ActorId]);
        }

        #endregion

        // handle button click event
        public void OnPvPUIButtonHandler(PvpBattleUIController.EButtonType _type)
        {
            // Skip stops every running coroutine, including the end cut-scene or a pending cut-in,
            // and goes straight to the result screen. Speed cycles Normal, SpeedTwo, SpeedThree,
            // then back to Normal, saves the choice and applies it.
            PMCommonUtility.PlaySoundWithID("CommonButton");
            switch (_type)
            {
                case PvpBattleUIController.EButtonType.Skip:
                    coroutineManager.StopAllCoroutines();
                    OnBattleEndCutSceneOver();
                    break;
                case PvpBattleUIController.EButtonType.Speed:

                    switch (mCurrentBattleSpeed)
                    {
                        case BATTLE_SPEED.Normal:
                            mCurrentBattleSpeed = BATTLE_SPEED.SpeedTwo;
                            break;
                        case BATTLE_SPEED.SpeedTwo:
                            mCurrentBattleSpeed = BATTLE_SPEED.SpeedThree;
                            break;
                        case BATTLE_SPEED.SpeedThree:
                            mCurrentBattleSpeed = BATTLE_SPEED.Normal;
                            break;
                    }

                    PlayerPrefs.SetInt(ClientDefine.GetPvEBattleSpeedPlayerPrefKey(), (int)mCurrentBattleSpeed);
                    UpdateBattleTimeScale();
                    break;
            }
        }

        /// <summary>
        /// After the base applies the time scale, the UI's speed indicator is updated too, which
        /// needs mBattleUICtrl to be set.
        /// </summary>
        protected override void UpdateBattleTimeScale()
        {
            base.UpdateBattleTimeScale();

            mBattleUICtrl.UpdateBattleSpeed(mCurrentBattleSpeed);
        }

        #region IPvpBattleListener
        void IPvpBattleListener.OnPvpFightActorTakeSkillBall(bool taken, FightActor actor) 
        { 
        }

        /// <summary>
        /// Removes `cost` skill balls from the actor's controller.
        /// </summary>
        void IPvpBattleListener.OnPvpDecreaseSkillBall(FightActor actor, int cost) 
        { 
            mBattleUICtrl.RemoveSkillBallFromChar(mActorIdToCharCtrlMap[actor.ActorId], cost);
        }

        /// <summary>
        /// Team 1's name, actors and reinforcements are passed before team 0's. The end-of-effect
        /// handler is subscribed before the start effect plays one tick later, so the effect cannot
        /// finish unobserved.
        /// </summary>
        void IPvpBattleListener.OnPvpFightStart()
        {
            mBattleUICtrl.StartPvpBattle(this._team1Name, this._team0Name, currBattle.GetTeamActorList(1), currBattle.GetTeamReinforcement(1),
                currBattle.GetTeamActorList(0), currBattle.GetTeamReinforcement(0)); 
            mBattleSceneCtrl.OnStartBattleEffectEndEvent += OnBattleSceneStartEffectEnd;
            ExecAfterTicks(() =>
            {
                mBattleSceneCtrl.PlayPvPStartBattleEffect();
            }, 1);
        }
        #endregion

        /// <summary>
        /// A network transaction that tells playerContext to start a PvP demo fight and then waits
        /// for PVPFightResultNtf. Register and Unregister add and remove the same handler.
        /// </summary>
        private class PvpInstanceBattleCommitNetTask : NetworkTransactionTask
        {
            public PvpInstanceBattleCommitNetTask()
                : base(typeof(PvpInstanceBattleCommitNetTask).Name, 0, 8f, false, null)
            {
            }

            public PVPFightResultNtf Msg { get; private set; }

            protected override void RegisterNetworkEvent()
            {
                base.RegisterNetworkEvent();
                GameClient.instance.playerContext.EventOnPVPFightResultNtf += OnPVPCommonFightResultVerifyAck;
            }

            protected override void UnregisterNetworkEvent()
            {
                GameClient.instance.playerContext.EventOnPVPFightResultNtf -= OnPVPCommonFightResultVerifyAck;
                base.UnregisterNetworkEvent();
            }

            protected override void StartNetWorking()
            {
                base.StartNetWorking();
                GameClient.instance.playerContext.OnPVPDemoFightStart();
            }

            /// <summary>
            /// On the result notification it marks success, keeps the message in Msg and ends the
            /// transaction.
            /// </summary>
            private void OnPVPCommonFightResultVerifyAck(PVPFightResultNtf msg)
            {
                isSuccess = true;
                Msg = msg;
                Stop();
            }

        }




    }

   

}
