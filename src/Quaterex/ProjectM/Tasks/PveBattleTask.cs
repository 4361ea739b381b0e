/*
 * Runs one PvE battle on the client. A SetupForStart* call records the level and mode. The start
 * sequence then loads the UI layer and the dynamic art, and builds a PveBattle simulator with this
 * task as its listener, so the simulator's wave, skill-ball and combat callbacks arrive here and
 * drive the battle UI. Touches on the field become PlayerInputCmd objects pushed into the
 * simulator; the touch handlers and the per-tick update share the selection, hover and drag-line
 * fields. When the battle ends, a victory or failure sequence plays, the simulation context goes
 * to the server through a net task chosen by _mode, and the task stops and opens the result screen
 * or a tips window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Core;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.BattleSimulater;
using Quaterex.ProjectM.BattleSimulater.Buf;
using Quaterex.ProjectM.BattleSimulater.Process;
using Quaterex.ProjectM.BattleSimulater.FightActorNs;
using Quaterex.ProjectM.BattleSimulater.Skill;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.SDK;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// Team 0 is the player side throughout: its actors fill the skill buttons, a WinTeam of 0
    /// plays the victory sequence and is reported as a completion, and actors with TeamId 1 skip
    /// the full skill cut-in.
    /// </summary>
    internal class PveBattleTask : BattleTask, IBattleListener, IPveBattleListener
    {
        /// <summary>
        /// Battle variant recorded by whichever SetupForStart* method ran last; StartBattle,
        /// OnBattleEndCutSceneOver and the pause menu's quit button each switch on it to pick their
        /// branch.
        /// </summary>
        enum PveBattleType
        {
            NormalPveBattle,
            ChuangWangBaoZang,
            JuXianZhuang,
            Adventure
        }

        #region UI handler reference

        /// <summary>
        /// Slot-reel UI shown at each wave start; when it hides, OnGachaUIShow(false) moves the
        /// three drawn balls from _gachaSkillBalls into the battle UI.
        /// </summary>
        PveBattleSkillBallGachaUIController mGachaUICtrl;
        protected PveBattleUIController mBattleUICtrl;
        protected PveBattlePauseUIController mBattlePauseUI;
        /// <summary>
        /// Set while a quit request from the pause menu waits for its net task;
        /// OnPauseUIButtonHandler ignores every pause button until that task's callback clears it
        /// again.
        /// </summary>
        protected bool mIsPauseUIButtonClicked;
        /// <summary>
        /// Head icons keyed by card id, built in StartLoadDynamicRes for every card of the battle
        /// team, and given their atlas in OnDynamicResLoadFinished; the skill buttons and the
        /// substitution effect look them up by CardId, so a card that was not preloaded throws
        /// KeyNotFoundException there.
        /// </summary>
        Dictionary<int, SpriteInfo> mCharHeadSprites = new Dictionary<int, SpriteInfo>();
        protected PveBattleTouchController mBattleTouchCtrl;
        /// <summary>
        /// Alert range object for the selected or dragged character. Both methods that create one
        /// destroy or clear the previous one first, so at most one exists at a time.
        /// </summary>
        SkillRangeObjectController mNormalSkillRangeObjCtrl;

        #endregion

        #region Help variables for UI

        /// <summary>
        /// Player character chosen by the last touch; the drag line and the move, swap and attack
        /// commands all act on it, and DeselectPreviousCharacter turns its highlight off and resets
        /// it to null.
        /// </summary>
        protected PMCharacterController mSelectedArmyCharacter;
        /// <summary>
        /// Character currently drawn in the hover state; OnCharacterHover replaces it and
        /// OnCharacterHoverEnd clears it.
        /// </summary>
        PMCharacterController mHoveringCharacter;
        /// <summary>
        /// Grid position whose alert area and highlight are currently shown, so the next move can
        /// clear exactly that grid before showing another; only grid positions with X &gt;= 0 are
        /// stored here.
        /// </summary>
        Vector2D mLastTouchPosition;
        /// <summary>
        /// Nearest grid to the selected character when its drag started; moves that land on no grid
        /// reset mLastTouchPosition back to it.
        /// </summary>
        Vector2D mSelCharOriPosition;
        /// <summary>
        /// True when touch-down hit the character that was already selected; on touch-up this turns
        /// the second tap into a deselect instead of a move.
        /// </summary>
        bool mSameCharacterTouched;
        /// <summary>
        /// Enemy the drag currently points at, set by hovering a non-army character. On touch-up it
        /// becomes the attack target when the finger is released over something that is neither
        /// army area, army nor enemy; it is then cleared.
        /// </summary>
        PMCharacterController mSelectedDestEnemyCharacter;
        /// <summary>
        /// The touch-down, touch-move and touch-up handlers return at once while this is set.
        /// </summary>
        protected bool mIsSceneTouchBlocked;
        /// <summary>
        /// Time scale held during the victory flash; ShowVictoryCutSceneAnimation multiplies its
        /// wait by this value so that the wait lasts the intended real seconds.
        /// </summary>
        private const float PauseTimeScale = 0.01f;
        /// <summary>
        /// Scale the victory sequence drops to after the flash; it is also handed to the base class
        /// as the start value of its time-scale ramp.
        /// </summary>
        private const float VictoryTimeScale = 0.3f;

        #endregion

        #region Data context/init parameters
        /// <summary>
        /// The level, difficulty and instance fields are set only by SetupForStart and are read
        /// only in the normal mode (level start, result commit, result screen and quit), so the
        /// other setup methods do not fill them.
        /// </summary>
        protected ClientPveLevelInfo _level;
        /// <summary>
        /// Level config read by every mode: its BattleId picks the battle and the background,
        /// LevelId goes to the simulator and to the server, and Name is reported in OnStop.
        /// ClearBattleSimContext sets it to null, so code that needs it after Stop copies the
        /// values first.
        /// </summary>
        protected ConfPveLevelInfo _confLevel;
        protected ClientPveInstanceDifficultInfo _difficult;
        protected ClientPveInstanceInfo _instanceInfo;
        protected int _currPveBattleId;
        /// <summary>
        /// Monster level passed to the PveBattle constructor. It comes from the config's
        /// MonsterLevel, from the caller (default JuXianZhuang and Adventure) or from the test
        /// preference.
        /// </summary>
        protected int _pveLevel;
        /// <summary>
        /// Simulation context handed to PveBattle and later sent to the server by the commit net
        /// tasks; StartBattle creates a fresh one each time.
        /// </summary>
        protected PveBattleSimCtx _currPveBattleSimCtx;

        /// <summary>
        /// Active instance id for ChuangWangBaoZang, sent with its result verify request and reset
        /// by ClearBattleSimContext.
        /// </summary>
        int _activeInstanceId;

        /// <summary>
        /// Instance id and default flag sent with the JuXianZhuang result verify request; the flag
        /// also decided where the monster level came from.
        /// </summary>
        int _juXianZhuangInstanceId;
        bool _isDefaultJuXianZhuangActive;

        /// <summary>
        /// Three gacha slots filled by OnPveWaveStartDelayEnd: 0 after the reset, -1 for a slot
        /// picked to stay empty, otherwise a skill ball type. StopSlots and AddSkillBallsFromGacha
        /// read them.
        /// </summary>
        private int[] _gachaSkillBalls = new int[3];
        #endregion

        #region Battle result

        private PVECommonFightResultVerifyAck mBattleResult;
        private PVEActiveFightResultVerifyAck mActiveInstanceFightResult;
        private JuxianzhuangFightResultVerifyAck mJuXianZhuangFightResult;
        #endregion

        #region Battle start parameters

        PveBattleType _mode;

        /// <summary>
        /// Atlas path for the field background: the battle config's BackGroundSprite, or the fixed
        /// fallback when the battle has none. It is loaded with the other assets, and its material
        /// is cloned onto the background.
        /// </summary>
        string mBattleBackgroundMaterial;

        #endregion

        #region Battle simulator

        /// <summary>
        /// Hides the base property with the PveBattle type. The setter writes both base.currBattle
        /// and the typed field, so the base class and this task always refer to the same battle.
        /// </summary>
        protected new PveBattle currBattle
        {
            get { return _currBattle; }
            set
            {
                base.currBattle = value;
                _currBattle = value;
            }
        }

        PveBattle _currBattle;

        #endregion

        #region Battle auto fight

        /// <summary>
        /// Auto-fight setting as 0 or 1. It is read from PlayerPrefs when the battle starts and
        /// flipped with 1 - value by the Auto button.
        /// </summary>
        protected int mAutoFight;

        /// <summary>
        /// Set when the pause menu opens and cleared by ResumeGame.
        /// </summary>
        protected bool mPauseMenuShowState;

        // turn flag on when story playing, to pause the game
        protected bool mIsInStoryBoardState;

        #endregion

        #region Mouse input

        /// <summary>
        /// Last touch point in simulator coordinates. Move and stationary touch events update it,
        /// and OnPostTick reuses it every tick while the finger rests.
        /// </summary>
        private Vector2D touchSimPosition = new Vector2D();
        /// <summary>
        /// True from a stationary-touch start or update until its end, touch-up, the next wave
        /// start or the battle end.
        /// </summary>
        private bool mPlayerTouchStationary = false;

        #endregion

        /// <summary>
        /// Uses the class name as the task name for the base task.
        /// </summary>
        public PveBattleTask()
            : base(typeof(PveBattleTask).Name)
        {
        }

        /// <summary>
        /// Simulator callback at each wave start. Only the first wave (index 0) builds the skill
        /// buttons; every wave then opens the gacha with a 1-based wave number, so index 0 of a
        /// 3-wave battle shows as wave 1 of 3.
        /// </summary>
        void IPveBattleListener.OnPveWaveStart(int index, ConfBattleWaveInfo confWaveInfo)
        {
            if (index == 0)
            {
                // prepare head and profession icons for battle ui
                var team = currBattle.GetTeamActorList(0);
                // Builds four parallel lists with one entry per player actor, capped at the first
                // five, kept index-aligned for InitCharacterSkillButtons. Each actor must be a
                // CardFightActor whose CardId was preloaded into mCharHeadSprites.
                var actorIdList = new List<UInt16>();
                var headIconList = new List<SpriteInfo>();
                var professionList = new List<ProfessionType>();
                var costList = new List<int>();
                // last actor for exchanger card
                for (int n = 0; n < team.Count && n < 5; ++n)
                {
                    actorIdList.Add(team[n].ActorId);

                    var cardInfo = (team[n] as CardFightActor).CardInfo.ConfCardInfo;
                    var headIcon = mCharHeadSprites[cardInfo.CardId];
                    headIconList.Add(headIcon);

                    // The cost shown on each button is the Cost from that card's active skill
                    // config.
                    var conf = LogicDataHelper.ConfigDataLoader.GetActiveSkillInfo(cardInfo.ActiveSkillId);
                    professionList.Add(cardInfo.ProfessionType);
                    costList.Add(conf.Cost);
                }
                mBattleUICtrl.InitCharacterSkillButtons(actorIdList, headIconList, professionList, costList, currBattle.PlayerTeamSkillBalls);
            }
            ShowGachaUI(index + 1, currBattle.WaveCount, confWaveInfo.IsBossWave == 1);
            Debug.Log("Wave start at:" + Timer.realtimeSinceStartup);
        }

        void IPveBattleListener.OnPveWaveEnd(int index)
        {
            // Hides the drag line at wave end when a character is still selected, because the line
            // is drawn from that selection.
            if ( mSelectedArmyCharacter != null )
            {
                mBattleSceneCtrl.ShowDraggingLine(false, mSelectedArmyCharacter);
            }
        }

        void IPveBattleListener.OnWaveEndDropItem(MonsterFightActor deadActor, bool isBossDrop)
        {
            // Finds the dead monster's controller by actor id and plays the bonus effect on its
            // object, so the actor must still be in mActorIdToCharCtrlMap when the drop is
            // reported.
            mBattleUICtrl.ShowWaveBonus(mActorIdToCharCtrlMap[deadActor.ActorId].gameObject, true);
        }

        void IPveBattleListener.OnPveWaveStartDelayEnd(List<ProfessionType> skillBallRandomRecord,
            int skillBallTakeCount)
        {
            // Called when the wave-start delay ends, with the drawn professions; turns them into
            // three gacha slots and stops the reels on that result.
            Debug.Log("Wave delay end:" + Timer.realtimeSinceStartup);
            //using skill ball which you took
            int i = 0;
            // Resets all three slots to 0 first, so no value from the previous wave survives.
            for (; i < 3; i++)
            {
                _gachaSkillBalls[i] = 0;
            }
            // With fewer than three draws, the loop makes 3 - Count passes, and each pass marks
            // one slot -1 at a random index below the shrinking idx count. For two draws: n = 1,
            // Next(3) returns say 1, and slot 1 becomes -1.
            if (skillBallRandomRecord.Count < 3)
            {
                List<int> idx = new List<int>(3);
                idx.Add(1);
                idx.Add(2);
                idx.Add(3);
                int n = 3 - skillBallRandomRecord.Count;
                while (n-- > 0)
                {
                    int random = ThreadSafeRandom.ThisThreadsRandom.Next(idx.Count);
                    idx.Remove(idx[random]);
                    _gachaSkillBalls[random] = -1;
                }
            }

            // Writes the draws in order into the slots not marked -1. Continuing the example,
            // draws [A, B] with slot 1 empty give {type(A), -1, type(B)}.
            i = 0;
            foreach (var skillBallRandom in skillBallRandomRecord)
            {
                while (_gachaSkillBalls[i] == -1)
                {
                    ++i;
                }
                _gachaSkillBalls[i++] = ClientDefine.GetSkillBallTypeWithProfessionType(skillBallRandom);
            }

            mGachaUICtrl.StopSlots(_gachaSkillBalls);
        }

        void IPveBattleListener.OnPveTakeSkillBallOnBattleStart(List<ProfessionType> skillBallRandomRecord,
            int skillBallTakeCount)
        {
            // Converts the drawn professions to skill ball types and keeps at most
            // skillBallTakeCount of them in draw order; [Attacker, Healer, Shooter] with a count
            // of 2 adds the first two. The check runs after each add, so a count of 0 or less
            // still adds the first ball when the list is not empty.
            var skillBallTypeList = new List<int>();

            foreach (var skillBallRandom in skillBallRandomRecord)
            {
                int skillBallType = ClientDefine.GetSkillBallTypeWithProfessionType(skillBallRandom);
                skillBallTypeList.Add(skillBallType);
                if (skillBallTypeList.Count >= skillBallTakeCount)
                {
                    break;
                }
            }

            mBattleUICtrl.AddSkillBalls(skillBallTypeList);
        }

        void IPveBattleListener.OnPveMonsterPreEnterBattle(int startLine)
        {
            // Turns on the warning indicator for the line that monsters will enter. OnEnemyOnBoard
            // and OnPostFightActorDead turn it off again.
            mBattleSceneCtrl.ShowEnemyIndicator(startLine, true);
        }

        void IPveBattleListener.OnPveDecreaseTeamSkillBall(ProfessionType professionType, int cost)
        {
            // A cast that costs nothing leaves the ball display untouched.
            if (cost == 0)
            {
                return;
            }
            //set using skill ball color in ball
            int skillBallType = ClientDefine.GetSkillBallTypeWithProfessionType(professionType);
            // Maps the profession to the same ball type used when the balls were added, so balls
            // of the matching colour are removed.
            mBattleUICtrl.RemoveSkillPoint(skillBallType, cost);
        }

        void IPveBattleListener.OnRandomBallStart()
        {
            // The four random-ball callbacks only forward to the battle UI's boss skill ball;
            // tapping that ball reaches OnBossSkillBallItemTouched, which pushes a
            // PickUpFlySkillBall command.
            mBattleUICtrl.BossSkillBallMoveStart();
        }

        void IPveBattleListener.OnRandomBallEnd(ProfessionType endColor, bool isFullBallCapacity)
        {
            mBattleUICtrl.BossSkillBallMoveEnd(endColor, isFullBallCapacity);
        }

        void IPveBattleListener.OnRandomBallDisappear()
        {
            mBattleUICtrl.BossSkillBallDisappear();
        }

        void IPveBattleListener.OnRandomBallChangeColor(ProfessionType newColor)
        {
            mBattleUICtrl.BossSkillBallChangeColor(newColor);
        }

        /// <summary>
        /// Setup for a normal instance level. It must run before Start, because OnStart,
        /// StartLoadDynamicRes and StartBattle read _confLevel, _currPveBattleId and _pveLevel.
        /// </summary>
        public virtual void SetupForStart(ClientPveInstanceInfo instance, ClientPveInstanceDifficultInfo diffcult, ClientPveLevelInfo level)
        {
            _instanceInfo = instance;
            _difficult = diffcult;
            _level = level;
            _confLevel = level.ConfPveLevelInfo;
            _currPveBattleId = _confLevel.BattleId;
            _pveLevel = (int)_confLevel.MonsterLevel;
            _mode = PveBattleType.NormalPveBattle;

            // Field background prefab path; StartLoadDynamicRes requests it, and
            // OnDynamicResLoadFinished instantiates it.
            mBattleFieldBG = "Assets/ArtistAssets/Prefabs/Scene/PveBattleBackground.prefab";

            // for test scene jump to
            if (GameClient.instance.preferences.TestPveLevelId != 0 && GameClient.instance.preferences.TestPveMonsterLevel != 0)
            {
                // When both test preferences are non-zero, they replace the level config, battle
                // id and monster level. _level keeps the caller's level, so the normal-mode
                // level-start and commit calls still send the caller's level.
                _confLevel = LogicDataHelper.ConfigDataLoader.GetPveLevelInfo(GameClient.instance.preferences.TestPveLevelId);
                _currPveBattleId = _confLevel.BattleId;
                _pveLevel = GameClient.instance.preferences.TestPveMonsterLevel;
            }
        }

        public void SetupForStartChuangWangBaoZang(int activeInstanceId, ConfPveLevelInfo activeInstanceLevelInfo)
        {
            // The active instance's level config arrives directly, and the monster level comes
            // from its MonsterLevel; the instance id is kept for the verify request.
            _activeInstanceId = activeInstanceId;
            _confLevel = activeInstanceLevelInfo;
            _pveLevel = (int)_confLevel.MonsterLevel;
            _currPveBattleId = activeInstanceLevelInfo.BattleId;
            _mode = PveBattleType.ChuangWangBaoZang;

            mBattleFieldBG = "Assets/ArtistAssets/Prefabs/Scene/PveBattleBackground.prefab";

            // for test scene jump to
            if (GameClient.instance.preferences.TestPveLevelId != 0 && GameClient.instance.preferences.TestPveMonsterLevel != 0)
            {
                _confLevel = LogicDataHelper.ConfigDataLoader.GetPveLevelInfo(GameClient.instance.preferences.TestPveLevelId);
                _currPveBattleId = _confLevel.BattleId;
                _pveLevel = GameClient.instance.preferences.TestPveMonsterLevel;
            }
        }

        public void SetupForStartJuXianZhuang(int juXianZhuangInstanceId, ProJuxianzhuangLevelInfo levelInfo, bool isDefaultJuXianZhuang)
        {
            _juXianZhuangInstanceId = juXianZhuangInstanceId;
            // Both branches load the config by LevelId. A default JuXianZhuang takes its monster
            // level from the server's level info, any other one from the config.
            if (isDefaultJuXianZhuang)
            {
                _confLevel = LogicDataHelper.ConfigDataLoader.GetPveLevelInfo(levelInfo.LevelId);
                _pveLevel = levelInfo.MonsterLevel;
            }
            else
            {
                _confLevel = LogicDataHelper.ConfigDataLoader.GetPveLevelInfo(levelInfo.LevelId);
                _pveLevel = (int)_confLevel.MonsterLevel;
            }
            _isDefaultJuXianZhuangActive = isDefaultJuXianZhuang;

            _currPveBattleId = _confLevel.BattleId;
            _mode = PveBattleType.JuXianZhuang;

            mBattleFieldBG = "Assets/ArtistAssets/Prefabs/Scene/PveBattleBackground.prefab";

            // for test scene jump to
            if (GameClient.instance.preferences.TestPveLevelId != 0 && GameClient.instance.preferences.TestPveMonsterLevel != 0)
            {
                _confLevel = LogicDataHelper.ConfigDataLoader.GetPveLevelInfo(GameClient.instance.preferences.TestPveLevelId);
                _currPveBattleId = _confLevel.BattleId;
                _pveLevel = GameClient.instance.preferences.TestPveMonsterLevel;
            }
        }

        public void SetupForStartAdventure(int pveLevelId, int monsterLevel)
        {
            // Adventure takes the level id and monster level from the caller and, unlike the other
            // setups, has no test-preference override.
            _confLevel = LogicDataHelper.ConfigDataLoader.GetPveLevelInfo(pveLevelId);
            _pveLevel = monsterLevel;
            _currPveBattleId = _confLevel.BattleId;
            _mode = PveBattleType.Adventure;

            mBattleFieldBG = "Assets/ArtistAssets/Prefabs/Scene/PveBattleBackground.prefab";
        }

        protected override bool OnStart()
        {
            // Shows the loading screen, hides the SDK toolbar and reports the level start, then
            // runs base.OnStart one tick later through ExecAfterTicks. It returns true at once,
            // before the base start has run.
            UITaskManager.Instance.ShowLoading(true);

            SDKManager.instance.ShowSDKToolbar( false );

            DataEyeManger.instance.LevelBegin(_confLevel.LevelId, _confLevel.LevelId.ToString());
            ExecAfterTicks(() => {
                base.OnStart();
            }, 1);
            return true;
        }

        protected override void OnStop()
        {
            // Reports the outcome before anything is cleared: a WinTeam of 0 is reported as a
            // completion, any other result of an existing battle as a failure, and nothing is
            // reported when no battle was created.
            if (currBattle != null && currBattle.SimCtx.WinTeam == 0)
            {
                DataEyeManger.instance.LevelComplete(_confLevel.Name);
            }
            else if (currBattle != null)
            {
                DataEyeManger.instance.LevelFail(_confLevel.Name, "Unknown");
            }
            AudioManager.Instance.StopBackGroundMusic();
            SDKManager.instance.ShowSDKToolbar(true);

            // Each controller is cleared only if present, because these fields stay null until
            // OnLoadResComplete looks them up.
            if (mBattleUICtrl != null)
                mBattleUICtrl.ClearContext();
            mBattleUICtrl = null;

            if (mGachaUICtrl != null)
                mGachaUICtrl.ClearContext();
            mGachaUICtrl = null;

            if (mBattlePauseUI != null)
                mBattlePauseUI.ClearContext();
            mBattlePauseUI = null;

            if (mBattleTouchCtrl != null)
                mBattleTouchCtrl.ClearContext();
            mBattleTouchCtrl = null;

            // Runs after the report above, because it sets _confLevel and currBattle to null;
            // base.OnStop comes last.
            ClearBattleSimContext();

            base.OnStop();
        }

        protected override void StartLoadUILayer()
        {
            // Requests the battle UI layer and subscribes to its events, so OnUiLayerLoadFinished
            // sees the load complete.
            uiLayer = SceneManager.instance.FindOrCreateLayer("BattleScene_UI", ScreenLayerType.UI,
                    new string[] {
                        ResourcePathHelper.GetResPath("BattleScene_UI")
                    });
            uiLayer.events += OnUiLayerLoadFinished;
        }

        protected override void StartLoadDynamicRes()
        {
            #region clear old loaded resource
            // Clears everything a previous load left behind (sprites, background, NPC prefabs,
            // fonts, shadow, selection and aim prefabs). The flag goes false first, so
            // CheckLoadResComplete stays false until the new load finishes.
            mIsDynamicResLoaded = false;
            mCharHeadSprites.Clear();
            GameObject.Destroy(mBattleFieldBackground);
            mBattleFieldBackground = null;
            mBodySprites.Clear();
            foreach (var dynamicRes in mDynamicRes)
            {
                GameObject.Destroy(dynamicRes.Value);
            }
            mDynamicRes.Clear();
            mDynamicResPaths.Clear();
            foreach (var font in mFonts)
            {
                GameObject.Destroy(font.Value.gameObject);
            }
            mFonts.Clear();
            mFontResPaths.Clear();
            // remove unused prefab to make sure every thing is clean
            GameObject.Destroy(mCharacterShadowPrefab);
            mCharacterShadowPrefab = null;
            foreach (var prefab in mCharSelectionPrefabs)
            {
                GameObject.Destroy(prefab.Value);
            }
            mCharSelectionPrefabs.Clear();
            mCharSelectionResPaths.Clear();
            GameObject.Destroy(mFriendAimPrefab);
            mFriendAimPrefab = null;
            GameObject.Destroy(mEnemyAimPrefab);
            mEnemyAimPrefab = null;
            #endregion

            // preload common prefabs or resource
            HashSet<string> unloadedResCollection = new HashSet<string>();
            // The HashSet removes duplicate paths across categories for the single load request,
            // while the per-category lists and maps remember which loaded asset goes where when
            // OnDynamicResLoadFinished sorts the results.
            unloadedResCollection.Add(mBattleFieldBG);
            var battleInfo = LogicDataHelper.ConfigDataLoader.GetBattleInfo(_currPveBattleId);
            // A missing battle config and a null BackGroundSprite both fall back to the fixed
            // atlas path below.
            mBattleBackgroundMaterial = battleInfo == null ? null : battleInfo.BackGroundSprite;
            if (mBattleBackgroundMaterial == null)
            {
                mBattleBackgroundMaterial = "Assets/ArtistAssets/UI/Chapters/Bamboo/Bamboo.prefab";
            }
            unloadedResCollection.Add(mBattleBackgroundMaterial);
            // For each team card, head and battle cut-in sprites are stored by CardId; two cards
            // with the same id share one entry, and the later card wins.
            for (int i = 0; i < GameClient.instance.playerContext.battleTeamCardList.Count; ++i)
            {
                var card = GameClient.instance.playerContext.battleTeamCardList[i];
                var pictureInfo = LogicDataHelper.ConfigDataLoader.GetCardPictureInfo(card.ConfCardInfo.CardPictureId);
                var headSprite = new SpriteInfo(pictureInfo.IconRes);
                mCharHeadSprites[card.CardId] = headSprite;
                unloadedResCollection.Add(headSprite.atlasPath);
                var bodySprite = new SpriteInfo(pictureInfo.BattleCutInRes);
                mBodySprites[card.CardId] = bodySprite;
                unloadedResCollection.Add(bodySprite.atlasPath);
            }
            // NPC character prefab paths for this battle come from BattleResouceFilter, given the
            // player's team and the battle id.
            var npcCharacterArray = BattleResouceFilter.Filter4PveBattle(GameClient.instance.playerContext.GetPlayerBattleTeamInfo(), (ushort)_currPveBattleId);
            foreach (var npcPath in npcCharacterArray)
            {
                mDynamicResPaths.Add(npcPath);
                unloadedResCollection.Add(npcPath);
            }
            // Five damage fonts are requested; OnLoadResComplete looks up each of them by path.
            mFontResPaths.Add(ClientDefine.GetFontNameWithDamageType(EDamageType.eOrdinary));
            unloadedResCollection.Add(ClientDefine.GetFontNameWithDamageType(EDamageType.eOrdinary));
            mFontResPaths.Add(ClientDefine.GetFontNameWithDamageType(EDamageType.eHealing));
            unloadedResCollection.Add(ClientDefine.GetFontNameWithDamageType(EDamageType.eHealing));
            mFontResPaths.Add(ClientDefine.GetFontNameWithDamageType(EDamageType.eHurtByActiveSkill));
            unloadedResCollection.Add(ClientDefine.GetFontNameWithDamageType(EDamageType.eHurtByActiveSkill));
            mFontResPaths.Add(ClientDefine.GetFontNameWithDamageType(EDamageType.ePoison));
            unloadedResCollection.Add(ClientDefine.GetFontNameWithDamageType(EDamageType.ePoison));
            mFontResPaths.Add(ClientDefine.GetFontNameWithDamageType(EDamageType.eDodge));
            unloadedResCollection.Add(ClientDefine.GetFontNameWithDamageType(EDamageType.eDodge));
            // Shadow, a selection ring per profession, both aim markers and the block effect are
            // requested here, and each is mapped back to its own field after loading.
            unloadedResCollection.Add(ClientDefine.CHARACTER_ATTACHMENT_PREFAB_PATH + ClientDefine.CHARACTER_SHADOW_PREFAB_NAME);
            var selectionPrefabName = ClientDefine.GetSelectionPrefabName(ProfessionType.ProfessionType_Attacker);
            mCharSelectionResPaths.Add(selectionPrefabName);
            unloadedResCollection.Add(selectionPrefabName);
            selectionPrefabName = ClientDefine.GetSelectionPrefabName(ProfessionType.ProfessionType_Defender);
            mCharSelectionResPaths.Add(selectionPrefabName);
            unloadedResCollection.Add(selectionPrefabName);
            selectionPrefabName = ClientDefine.GetSelectionPrefabName(ProfessionType.ProfessionType_Healer);
            mCharSelectionResPaths.Add(selectionPrefabName);
            unloadedResCollection.Add(selectionPrefabName);
            selectionPrefabName = ClientDefine.GetSelectionPrefabName(ProfessionType.ProfessionType_Shooter);
            mCharSelectionResPaths.Add(selectionPrefabName);
            unloadedResCollection.Add(selectionPrefabName);
            unloadedResCollection.Add(ClientDefine.CHARACTER_ATTACHMENT_PREFAB_PATH + ClientDefine.TARGET_ARMY_PREFAB_NAME);
            unloadedResCollection.Add(ClientDefine.CHARACTER_ATTACHMENT_PREFAB_PATH + ClientDefine.TARGET_ENEMY_PREFAB_NAME);

            unloadedResCollection.Add(ClientDefine.BLOCK_EFFECT_NAME);

            var loadedResCollection = new Dictionary<string, UnityEngine.Object>();
            // Results go into loadedResCollection; onStop hands the finished task to
            // OnDynamicResLoadFinished, which reads its loadedAssets.
            LoadAssetsTask loadAssetsTask = new LoadAssetsTask("LoadPveResourcesTask", unloadedResCollection, loadedResCollection);
            loadAssetsTask.onStop += OnDynamicResLoadFinished;
        }

        protected override bool CheckLoadResComplete()
        {
            // Ready only when the field layer, the UI layer and the dynamic assets have all
            // loaded. Both load callbacks in this class call this check, so whichever finishes
            // last triggers OnLoadResComplete.
            bool isComplete = fieldLayer.isLoaded && uiLayer.isLoaded && mIsDynamicResLoaded;
            return isComplete;
        }

        void OnUiLayerLoadFinished(string layerName, string eventName, string param)
        {
            // On the UI layer's LoadOk this handler unsubscribes itself, unless the task has
            // already stopped. Completion is checked after every event it receives, not only after
            // LoadOk.
            if (layerName == uiLayer.name)
            {
                if (eventName == ScreenLayerEvent.LoadOk)
                {
                    if (state != TaskState.Stopped)
                    {
                        uiLayer.events -= OnUiLayerLoadFinished;
                    }
                }
            }

            if (CheckLoadResComplete())
            {
                OnLoadResComplete();
            }
        }

        void OnDynamicResLoadFinished(Task task)
        {
            // Sorts the loaded assets back by path. The single assets (background, background
            // atlas, shadow, aim and block prefabs) only log when missing, while the loops over
            // sprites, NPC prefabs, selection prefabs and fonts skip missing entries. At the end
            // the dynamic assets are flagged as loaded and overall completion is checked.
            var loadAssetsTask = task as LoadAssetsTask;
            if (loadAssetsTask == null)
            {
                Debug.LogError("Unexpected task.");
                return;
            }
            UnityEngine.Object result = null;
            var isOk = loadAssetsTask.loadedAssets.TryGetValue(mBattleFieldBG, out result);
            if (!isOk)
            {
                Debug.LogError("loadedAssets.TryGetValue fail " + mBattleFieldBG);
            }
            // Instantiates the prefab, so the scene gets its own background object.
            mBattleFieldBackground = UnityEngine.Object.Instantiate(result as GameObject) as GameObject;
            //This resource should be loaded in the future field background as dynamic 
            result = null;
            isOk = loadAssetsTask.loadedAssets.TryGetValue(mBattleBackgroundMaterial, out result);
            if (!isOk)
            {
                Debug.LogError("loadedAssets.TryGetValue fail" + mBattleBackgroundMaterial);
            }
            var uiAtlas = (result as GameObject).GetComponent<UIAtlas>();
            // Instantiating the atlas material yields a separate copy, so switching its shader to
            // Mobile/Diffuse for the field background leaves the atlas's shared material
            // unchanged.
            var clonedBGMat = UnityEngine.Object.Instantiate(uiAtlas.spriteMaterial) as Material;
            clonedBGMat.shader = Shader.Find("Mobile/Diffuse");
            mBattleFieldBackground.GetComponent<PveBattleSceneBackgroundController>().SetBackgroundMaterial(clonedBGMat);
            foreach (var charHeadSprite in mCharHeadSprites)
            {
                result = null;
                isOk = loadAssetsTask.loadedAssets.TryGetValue(charHeadSprite.Value.atlasPath, out result);
                if (!isOk)
                {
                    Debug.LogError("loadedAssets.TryGetValue fail " + charHeadSprite.Key);
                    continue;
                }
                var gameObject = result as GameObject;
                if (gameObject == null)
                {
                    Debug.LogError("Can't get gameobject from asset " + charHeadSprite.Key);
                    continue;
                }
                var atlas = gameObject.GetComponent<UIAtlas>();
                if (atlas == null)
                {
                    Debug.LogError("Can't get UIAtlas from gameobject " + charHeadSprite.Key);
                    continue;
                }
                // The SpriteInfo objects here are the same ones stored in mCharHeadSprites, so
                // setting atlas completes the icons that OnPveWaveStart later passes to the UI.
                charHeadSprite.Value.atlas = atlas;
            }

            foreach (var bodySprite in mBodySprites)
            {
                result = null;
                isOk = loadAssetsTask.loadedAssets.TryGetValue(bodySprite.Value.atlasPath, out result);
                if (!isOk)
                {
                    Debug.LogError("loadedAssets.TryGetValue fail " + bodySprite.Key);
                    continue;
                }
                var gameObject = result as GameObject;
                if (gameObject == null)
                {
                    Debug.LogError("Can't get gameobject from asset " + bodySprite.Key);
                    continue;
                }
                var atlas = gameObject.GetComponent<UIAtlas>();
                if (atlas == null)
                {
                    Debug.LogError("Can't get UIAtlas from gameobject " + bodySprite.Key);
                    continue;
                }
                bodySprite.Value.atlas = atlas;
            }

            foreach (var path in mDynamicResPaths)
            {
                result = null;
                isOk = loadAssetsTask.loadedAssets.TryGetValue(path, out result);
                if (!isOk)
                {
                    Debug.LogError("loadedAssets.TryGetValue fail " + path);
                    continue;
                }
                // The first asset stored for a path is kept; the ContainsKey check keeps it from
                // being overwritten.
                if (!mDynamicRes.ContainsKey(path))
                {
                    mDynamicRes[path] = result as GameObject;
                }
            }

            string shadowPrefabPath = ClientDefine.CHARACTER_ATTACHMENT_PREFAB_PATH + ClientDefine.CHARACTER_SHADOW_PREFAB_NAME;
            UnityEngine.Object prefab = null;
            isOk = loadAssetsTask.loadedAssets.TryGetValue(shadowPrefabPath, out prefab);
            if (!isOk)
            {
                Debug.LogError("loadedAssets.TryGetValue fail" + shadowPrefabPath);
            }
            // The shadow prefab is held for later character creation; a missing asset leaves this
            // field null.
            mCharacterShadowPrefab = prefab as GameObject;

            foreach (var path in mCharSelectionResPaths)
            {
                result = null;
                isOk = loadAssetsTask.loadedAssets.TryGetValue(path, out result);
                if (!isOk)
                {
                    Debug.LogError("loadedAssets.TryGetValue fail " + path);
                    continue;
                }
                if (!mCharSelectionPrefabs.ContainsKey(path))
                {
                    mCharSelectionPrefabs[path] = result as GameObject;
                }
            }

            string charArmyAimPath = ClientDefine.CHARACTER_ATTACHMENT_PREFAB_PATH + ClientDefine.TARGET_ARMY_PREFAB_NAME;
            result = null;
            isOk = loadAssetsTask.loadedAssets.TryGetValue(charArmyAimPath, out result);
            if (!isOk)
            {
                Debug.LogError("loadedAssets.TryGetValue fail " + charArmyAimPath);
            }
            mFriendAimPrefab = result as GameObject;

            string charEnemyAimPath = ClientDefine.CHARACTER_ATTACHMENT_PREFAB_PATH + ClientDefine.TARGET_ENEMY_PREFAB_NAME;
            result = null;
            isOk = loadAssetsTask.loadedAssets.TryGetValue(charEnemyAimPath, out result);
            if (!isOk)
            {
                Debug.LogError("loadedAssets.TryGetValue fail " + charEnemyAimPath);
            }
            mEnemyAimPrefab = result as GameObject;

            #region Load prefab for prepare skill
            UnityEngine.Object prepareSkillPrefab = null;
            isOk = loadAssetsTask.loadedAssets.TryGetValue(ClientDefine.BLOCK_EFFECT_NAME, out prepareSkillPrefab);
            if (!isOk)
            {
                Debug.LogError("loadedAssets.TryGetValue fail " + ClientDefine.BLOCK_EFFECT_NAME);
            }
            mCharBlockEffectPrefab = prepareSkillPrefab as GameObject;
            #endregion

            foreach (var path in mFontResPaths)
            {
                result = null;
                isOk = loadAssetsTask.loadedAssets.TryGetValue(path, out result);
                if (!isOk)
                {
                    Debug.LogError("loadedAssets.TryGetValue fail " + path);
                    continue;
                }
                if (!mFonts.ContainsKey(path))
                {
                    // Each font asset is a GameObject carrying a UIFont, stored by its path for
                    // OnLoadResComplete.
                    mFonts[path] = (result as GameObject).GetComponent<UIFont>();
                }
            }

            mIsDynamicResLoaded = true;
            if (CheckLoadResComplete())
            {
                OnLoadResComplete();
            }
        }

        protected override void OnLoadResComplete()
        {
            // Hides loading, runs the base completion and pushes the UI layer, then finds the
            // controllers, hands the fonts to the battle UI, calls PostOnLoadResComplete and
            // starts the music.
            UITaskManager.Instance.ShowLoading(false);
            base.OnLoadResComplete();
            SceneManager.instance.PushStack(uiLayer);

            // Get controller reference
            mGachaUICtrl = uiLayer.GetComponentsInChildren(typeof(PveBattleSkillBallGachaUIController), true)[0] as PveBattleSkillBallGachaUIController;
            if (mGachaUICtrl == null)
            {
                Debug.LogError("Cannot find PveBattleSkillBallGachaUIController instance.");
            }

            // Get pause ui reference
            mBattlePauseUI = uiLayer.GetComponentsInChildren(typeof(PveBattlePauseUIController), true)[0] as PveBattlePauseUIController;
            if (mBattlePauseUI == null)
            {
                Debug.LogError("Cannot find PveBattlePauseUIController instance");
            }

            // Get battle ui reference
            mBattleUICtrl = uiLayer.GetComponentsInChildren(typeof(PveBattleUIController), true)[0] as PveBattleUIController;
            if (mBattleUICtrl == null)
            {
                Debug.LogError("Cannot find PveBattleUIController instance.");
            }

            mSkillCutinAnimationCtrl = uiLayer.GetComponentsInChildren(typeof(SkillCutinAnimationController), true)[0] as SkillCutinAnimationController;
            if (mSkillCutinAnimationCtrl == null)
            {
                Debug.LogError("Cannot find SkillCutinAnimationController instance.");
            }

            // Get sceneui touch controller
            mBattleTouchCtrl = fieldLayer.GetComponentsInChildren(typeof(PveBattleTouchController), true)[0] as PveBattleTouchController;
            if (mBattleTouchCtrl == null)
            {
                Debug.LogError("Cannot find PveBattleTouchController instance.");
            }

            // Update battle ui
            mBattleUICtrl.ordinaryFont = mFonts[ClientDefine.GetFontNameWithDamageType(EDamageType.eOrdinary)];
            mBattleUICtrl.healingFont = mFonts[ClientDefine.GetFontNameWithDamageType(EDamageType.eHealing)];
            mBattleUICtrl.hurtBySkillFont = mFonts[ClientDefine.GetFontNameWithDamageType(EDamageType.eHurtByActiveSkill)];
            mBattleUICtrl.poisonFont = mFonts[ClientDefine.GetFontNameWithDamageType(EDamageType.ePoison)];
            mBattleUICtrl.dodgeFont = mFonts[ClientDefine.GetFontNameWithDamageType(EDamageType.eDodge)];

            PostOnLoadResComplete();

            PMCommonUtility.PlayBackgroundMusicWithID("PVEBattleBG");
        }

        public override void ClearPreloadResources()
        {
            // Drops the head icons in addition to the base class's preload cleanup.
            mCharHeadSprites.Clear();
            base.ClearPreloadResources();
        }

        protected override void RegisterControllerEvent()
        {
            // Register ui handlers
            base.RegisterControllerEvent();
            mGachaUICtrl.OnGachaUIShowEvent += OnGachaUIShow;
            mBattleUICtrl.EventOnCastActiveSkill += OnUIInputCastActiveSkill;
            mBattleUICtrl.EventOnSkillRangeButtonPressed += OnUIInputShowCharacterActiveSkillRange;
            mBattleUICtrl.EventOnBossSkillBallTouchEvent += OnBossSkillBallItemTouched;
            mBattleUICtrl.OnBattleUIButtonEvent += OnBattleUIButtonHandler;
            mBattleUICtrl.EventOnGachaSkillBallMoveFinished += OnGachaSkillBallMoveFinished;
            mBattleUICtrl.EventOnApplicationPause += HandleEventOnApplicationPause;
            mBattleUICtrl.EventOnDeadCharacterSkillButtonMoveDownFinished += OnDeadCharacterSkillButtonMoveDownFinished;
            mBattleSceneCtrl.OnAllCoinFlyToEndEvent += OnBattleVictoryCoinBurstFinished;

            mBattlePauseUI.OnPauseUIButtonEvent += OnPauseUIButtonHandler;

            mBattleTouchCtrl.OnTouchDownEvent += OnTouchDownHandler;
            mBattleTouchCtrl.OnTouchMoveEvent += OnTouchMoveHandler;
            mBattleTouchCtrl.OnTouchUpEvent += OnTouchUpHandler;
            mBattleTouchCtrl.OnTouchStationaryEvent += OnTouchStationaryHandler;
        }

        void HandleEventOnApplicationPause()
        {
        }

        void OnDeadCharacterSkillButtonMoveDownFinished( UInt16 _actorId )
        {
            // try to show substitution
            UInt16 substitutionId = 0;
            // When a dead character's button finishes moving down, looks up a substitute in the
            // base class's substitution map. If one exists, its head icon, profession and
            // active-skill cost fill the button; otherwise the button is hidden.
            if ( mSubstituionActorIdDic.TryGetValue( _actorId, out substitutionId ) )
            {
                var cardConfig = GetCharacterControllerWithActorId( substitutionId ).cardFightActor.CardInfo.ConfCardInfo;
                var skillConfig = LogicDataHelper.ConfigDataLoader.GetActiveSkillInfo( cardConfig.ActiveSkillId );
                mBattleUICtrl.ShowSubstitutionTweenEffect( _actorId, substitutionId, mCharHeadSprites[cardConfig.CardId], cardConfig.ProfessionType, skillConfig.Cost );
            }
            else
            {
                mBattleUICtrl.HideDeadCharacterSkillButton( _actorId );
            }
        }

        protected override void OnAppReturn()
        {
            Debug.WriteLine("BattleTask.OnAppReturn");
        }

        protected override bool StartBattle()
        {
            // Creates the PveBattle for the current mode. Every branch makes a new sim context,
            // restores the speed and auto-fight settings from PlayerPrefs, prepares the UI and
            // hides the pause menu; an exception is logged and returns false. The default branch
            // returns true without creating a battle.
            var isBattleStartOk = false;
            switch (_mode)
            {
                case PveBattleType.NormalPveBattle:
                    _currPveBattleSimCtx = new PveBattleSimCtx();
                    // The seed is Math.Abs((int)DateTime.Now.Ticks). The cast keeps the low 32
                    // bits, and Math.Abs throws OverflowException when those bits equal
                    // int.MinValue, which the catch below turns into a failed start. Passing this
                    // as the listener is what routes the IPveBattleListener callbacks above to
                    // this task.
                    try
                    {
                        // possible strategy : make an assumption that the player would not enter testbattle twice in a row
                        // so the seed should be differentiated in that case of time changing slightly
                        // in the future we may broadcast the seed from server to insure the battle repeatance
                        currBattle = new PveBattle( 1UL, ConstDefine.BattleTickFrameTime, Math.Abs( (int)DateTime.Now.Ticks ), _pveLevel, _currPveBattleSimCtx, this, 
                            _confLevel.LevelId, GameClient.instance.playerContext.GetPlayerBattleTeamInfo(), false, 0 );
                        // Turns off the base time-scale ramp, which ShowVictoryCutSceneAnimation
                        // turns on.
                        mAdjustTimeScale = false;
                        // speed setting should be stored and be recalled
                        mCurrentBattleSpeed = (BATTLE_SPEED)PlayerPrefs.GetInt( ClientDefine.GetPvEBattleSpeedPlayerPrefKey(), (int)BATTLE_SPEED.Normal );
                        // The override also shows the restored speed on the speed button.
                        UpdateBattleTimeScale();
                        mAutoFight = PlayerPrefs.GetInt( ClientDefine.GetAutoFightPlayerPrefKey(), 0 );
                        // The auto-fight command carries no on/off value, so it is sent only when
                        // the saved setting is on.
                        if(mAutoFight != 0)
                        {
                            UpdateBattleAutoFightState();
                        }
                        mBattleUICtrl.OnBattleStart();
                        mBattleUICtrl.MainCamera = mBattleSceneCtrl.MainCamera;
                        mBattlePauseUI.HidePauseUI();
                        // Only the normal mode tells the player context that an instance level
                        // started.
                        GameClient.instance.playerContext.OnPveInstanceLevelStart( _instanceInfo.InstanceId, _difficult.diffcultType, _level );
                        isBattleStartOk = true;
                    }
                    catch (System.Exception ex)
                    {
                        Debug.SystemLogException(string.Format("PveBattle() fail {0}", ex.Message), ex.StackTrace);
                        isBattleStartOk = false;
                    }
                    break;
                case PveBattleType.ChuangWangBaoZang:
                    _currPveBattleSimCtx = new PveBattleSimCtx();
                    try
                    {
                        // Same start sequence as the normal mode, without the level-start notice.
                        currBattle = new PveBattle(1UL, ConstDefine.BattleTickFrameTime, Math.Abs((int)DateTime.Now.Ticks), _pveLevel, _currPveBattleSimCtx, this,
                            _confLevel.LevelId, GameClient.instance.playerContext.GetPlayerBattleTeamInfo(), false, 0);
                        mAdjustTimeScale = false;
                        // speed setting should be stored and be recalled
                        mCurrentBattleSpeed = (BATTLE_SPEED)PlayerPrefs.GetInt(ClientDefine.GetPvEBattleSpeedPlayerPrefKey(), (int)BATTLE_SPEED.Normal);
                        UpdateBattleTimeScale();
                        mAutoFight = PlayerPrefs.GetInt(ClientDefine.GetAutoFightPlayerPrefKey(), 0);
                        if(mAutoFight != 0)
                        {
                            UpdateBattleAutoFightState();
                        }
                        mBattleUICtrl.OnBattleStart();
                        mBattleUICtrl.MainCamera = mBattleSceneCtrl.MainCamera;
                        mBattlePauseUI.HidePauseUI();
                        isBattleStartOk = true;
                    }
                    catch (System.Exception ex)
                    {
                        Debug.SystemLogException(string.Format("PveBattle() fail {0}", ex.Message), ex.StackTrace);
                        isBattleStartOk = false;
                    }
                    break;
                case PveBattleType.JuXianZhuang:
                    _currPveBattleSimCtx = new PveBattleSimCtx();
                    try
                    {
                        currBattle = new PveBattle(1UL, ConstDefine.BattleTickFrameTime, Math.Abs((int)DateTime.Now.Ticks), _pveLevel, _currPveBattleSimCtx, this, 
                            _confLevel.LevelId, GameClient.instance.playerContext.GetPlayerBattleTeamInfo(), false, 0);
                        mAdjustTimeScale = false;
                        // speed setting should be stored and be recalled
                        mCurrentBattleSpeed = (BATTLE_SPEED)PlayerPrefs.GetInt(ClientDefine.GetPvEBattleSpeedPlayerPrefKey(), (int)BATTLE_SPEED.Normal);
                        UpdateBattleTimeScale();
                        mAutoFight = PlayerPrefs.GetInt(ClientDefine.GetAutoFightPlayerPrefKey(), 0);
                        if(mAutoFight != 0)
                        {
                            UpdateBattleAutoFightState();
                        }
                        mBattleUICtrl.OnBattleStart();
                        mBattleUICtrl.MainCamera = mBattleSceneCtrl.MainCamera;
                        mBattlePauseUI.HidePauseUI();
                        // Clears any JuXianZhuang result kept from before this battle.
                        mJuXianZhuangFightResult = null;
                        isBattleStartOk = true;
                    }
                    catch (System.Exception ex)
                    {
                        Debug.SystemLogException(string.Format("PveBattle() fail {0}", ex.Message), ex.StackTrace);
                        isBattleStartOk = false;
                    }
                    break;
                case PveBattleType.Adventure:
                    _currPveBattleSimCtx = new PveBattleSimCtx();
                    try
                    {
                        // Adventure adds extra bufs before building the battle: the PveExtraBuf
                        // ids directly and, for each honour entry, the BufId from its honour
                        // config. The team info with the combined list goes to the PveBattle
                        // constructor.
                        var battleTeamInfo = GameClient.instance.playerContext.GetPlayerBattleTeamInfo();
                        // extra
                        battleTeamInfo.ExtraBufList.AddRange(GameClient.instance.playerContext.clientAdventrueInfo.PveExtraBuf);
                        // honor
                        var honourBufList = new List<int>();
                        GameClient.instance.playerContext.clientAdventrueInfo.HonourBufList.ForEach(elem =>
                            {
                                var honorBufInfo = LogicDataHelper.ConfigDataLoader.GetAdventrueHonourBufInfo(elem);
                                honourBufList.Add(honorBufInfo.BufId);
                            });
                        
                        battleTeamInfo.ExtraBufList.AddRange(honourBufList);
                        currBattle = new PveBattle(1UL, ConstDefine.BattleTickFrameTime, Math.Abs((int)DateTime.Now.Ticks), _pveLevel, _currPveBattleSimCtx, this, 
                            _confLevel.LevelId, battleTeamInfo, false, 0);
                        mAdjustTimeScale = false;
                        // speed setting should be stored and be recalled
                        mCurrentBattleSpeed = (BATTLE_SPEED)PlayerPrefs.GetInt(ClientDefine.GetPvEBattleSpeedPlayerPrefKey(), (int)BATTLE_SPEED.Normal);
                        UpdateBattleTimeScale();
                        mAutoFight = PlayerPrefs.GetInt(ClientDefine.GetAutoFightPlayerPrefKey(), 0);
                        if(mAutoFight != 0)
                        {
                            UpdateBattleAutoFightState();
                        }
                        mBattleUICtrl.OnBattleStart();
                        mBattleUICtrl.MainCamera = mBattleSceneCtrl.MainCamera;
                        mBattlePauseUI.HidePauseUI();
                        mJuXianZhuangFightResult = null;
                        isBattleStartOk = true;
                    }
                    catch (System.Exception ex)
                    {
                        Debug.SystemLogException(string.Format("PveBattle() fail {0}", ex.Message), ex.StackTrace);
                        isBattleStartOk = false;
                    }
                    break;
                default:
                    isBattleStartOk = true;
                    break;
            }

            if (isBattleStartOk)
            {
                return true;
            }
            return false;
        }

        void ClearBattleSimContext()
        {
            // Resets the battle id, context, battle, active instance id and level config; OnStop
            // calls it after reporting the outcome.
            _currPveBattleId = 0;
            _currPveBattleSimCtx = null;
            currBattle = null;
            _activeInstanceId = 0;
            _confLevel = null;
        }

        protected override void OnPostTick()
        {
            // Touch-move events stop while the finger rests, so each tick repeats the hover and
            // drag-line update with the stored touchSimPosition. The selected character is tested
            // through Unity's object-to-bool conversion, which is false for null or destroyed
            // objects.
            if (mPlayerTouchStationary && mSelectedArmyCharacter)
            {
                // Only negative simulator X is handled. When GetNearestActorByCentralPoint (search
                // argument 3000) finds an actor, that actor is hovered and the line ends at the
                // cross point toward the destination enemy; otherwise hover ends and the line
                // follows the touch.
                if (touchSimPosition.X < 0)
                {
                    var nearestActor = currBattle.GetNearestActorByCentralPoint(mSelectedArmyCharacter.fightActor, touchSimPosition, 3000);
                    // touch point match the bounds of some actor in battle simulator
                    // trigger a line cross event
                    if (nearestActor != null)
                    {
                        var actorGameObj = GetCharacterControllerWithActorId(nearestActor.ActorId).gameObject;
                        OnCharacterHover(actorGameObj);
                        if (mSelectedDestEnemyCharacter != null)
                        {
                            var crossPoint = currBattle.GetVertocalCrossPoint(mSelectedArmyCharacter.fightActor, mSelectedDestEnemyCharacter.fightActor, touchSimPosition);
                            var crossPointPosition = PMCommonUtility.TransferSimulatorPointToScene(crossPoint);
                            mBattleSceneCtrl.UpdateDraggingLineEndPoint(crossPointPosition);
                        }
                    }
                    else
                    {
                        OnCharacterHoverEnd(true);

                        var position = PMCommonUtility.TransferSimulatorPointToScene(touchSimPosition);
                        mBattleSceneCtrl.UpdateDraggingLineEndPoint(position);
                    }
                }
            }
        }

        protected override void OnPostBattleEnd()
        {
            // Hides the drag line, the skill ranges and the grid highlight before either end
            // sequence.
            mBattleSceneCtrl.ShowDraggingLine(false, mSelectedArmyCharacter);
            mBattleSceneCtrl.HideSkillRangeObjects();
            mBattleSceneCtrl.ClearHighlightGrid(new Vector2D(-1, -1));

            // On a win, time slows to PauseTimeScale and UI touches are blocked for the victory
            // sequence; on a loss, time returns to 1.0 and the failure UI waits 3.5 seconds.
            if (currBattle.SimCtx.WinTeam == 0)
            {
                Time.timeScale = PauseTimeScale;
                mBattleUICtrl.TouchBlock = true;
                this.coroutineManager.StartCoroutine(ShowVictoryCutSceneAnimation());
            }
            else
            {
                Time.timeScale = 1.0f;
                this.coroutineManager.StartCoroutine(ShowFailResultUI(3.5f));
            }
        }

        IEnumerator ShowVictoryCutSceneAnimation()
        {
            // With time scale at 0.01, a wait of 1.5 * 0.01 = 0.015 scaled seconds lasts 1.5 real
            // seconds, which matches the flash and camera shake.
            float screenFlashDuration = 1.5f;
            mBattleUICtrl.ShowFlashMask(screenFlashDuration);
            Camera.main.GetComponent<BJCameraShake>().StartShake(screenFlashDuration);
            PMCommonUtility.PlaySoundWithID("Winning");
            yield return new WaitForSeconds(screenFlashDuration * PauseTimeScale);

            // Flags every character as battle-ended and sends it to idle, so no combat animation
            // continues into the slowed sequence.
            foreach (var pair in mActorIdToCharCtrlMap)
            {
                pair.Value.IsBattleEnded = true;
                pair.Value.OnStateEnter(PMCharacterController.ECharacterStateType.eIdle);
            }
            // Drops to 0.3 and hands the base class a 1.0-second ramp from 0.3. The wait below is
            // 1.0 * 1.3 / 2 = 0.65 scaled seconds, after which time goes back to 1.0.
            Time.timeScale = VictoryTimeScale;
            mAdjustTimeScale = true;
            mTimeScaleStart = VictoryTimeScale;
            mAdjustTimeScaleDuration = 1.0f;
            yield return new WaitForSeconds(mAdjustTimeScaleDuration * 1.3f / 2.0f);
            Time.timeScale = 1.0f;            
            mSceneObjectToFlyObjectMap.Clear();
            mBattleSceneCtrl.ClearFlyObjects();
            mBattleUICtrl.ClearAllStateBars();
            // Burst coins end the sequence: when all coins have flown, OnAllCoinFlyToEndEvent
            // calls OnBattleVictoryCoinBurstFinished, which commits the result.
            mBattleSceneCtrl.BurstGoldCoins(2);

            foreach (var pair in mActorIdToCharCtrlMap)
            {
                pair.Value.IsBattleEnded = true;
                pair.Value.Celebrate();
            }
            PMCommonUtility.PlaySoundWithID("Cheer");
        }

        public void OnBattleVictoryCoinBurstFinished()
        {
            // Runs once the victory coins finish, and commits the result in the same way as the
            // failure path.
            OnBattleEndCutSceneOver();
        }

        IEnumerator ShowFailResultUI(float _pauseDuration)
        {
            // Clears the bars and shows the failure UI. Player characters go to weak idle and
            // enemies to plain idle; after _pauseDuration scaled seconds, 3.5 real seconds at the
            // 1.0 scale set by OnPostBattleEnd, the result is committed.
            mBattleUICtrl.ClearAllStateBars();
            mBattleUICtrl.ShowFailureUI();
            foreach (var pair in mActorIdToCharCtrlMap)
            {
                pair.Value.IsBattleEnded = true;
                pair.Value.OnStateEnter(pair.Value.IsArmy() ? PMCharacterController.ECharacterStateType.eWeakIdle : PMCharacterController.ECharacterStateType.eIdle );
            }

            yield return new WaitForSeconds(_pauseDuration);
            Time.timeScale = 1.0f;            
            OnBattleEndCutSceneOver();
        }

        void OnBattleEndCutSceneOver()
        {
            // Restores normal time and sends the simulation context to the server with the net
            // task for this mode. On success the normal mode goes through
            // StartNormalPveBattleResultTask and the others stop and open the result screen; on
            // failure a tips window offers only a confirm, which stops the task and returns to
            // login.
            Time.timeScale = 1.0f;
            switch (_mode)
            {
                case PveBattleType.NormalPveBattle:
                    var netTask = new PveInstanceBattleCommitNetTask(_instanceInfo.InstanceId, _difficult.diffcultType, _level, _currPveBattleSimCtx);
                    netTask.onStop += task =>
                    {
                        var returnTask = task as PveInstanceBattleCommitNetTask;
                        if (returnTask.isSuccess)
                        {
                            // story end battle
                            if (currBattle.SimCtx.WinTeam == 0)
                            {
                                // On a win, when this level has an end-battle story whose
                                // PlayerPrefs key is still 0, the story plays first; its end sets
                                // the key to 1 and opens the result, so each story shows once per
                                // key. currBattle is still valid here, because Stop has not run
                                // yet.
                                var battleStory = (LogicDataHelper.ConfigDataLoader as Quaterex.ProjectM.ConfigDataLoader.ClientConfigDataLoader).GetBattleStoryWithLevelIdAndStoryType(_confLevel.LevelId, StoryTriggerType.StoryTriggerType_EndBattle);

                                string battleStoryPref = ClientDefine.GetStoryBoardPlayerPrefKey(_confLevel.LevelId,
                                        StoryTriggerType.StoryTriggerType_EndBattle.ToString());
                                if ( battleStory != null && 0 == PlayerPrefs.GetInt( battleStoryPref, 0 ) )
                                {
                                    mIsInStoryBoardState = true;
                                    StoryBoardTask storyBoardTask = UITaskManager.Instance.StartUITask<StoryBoardTask>(typeof(StoryBoardTask).Name, (newTask) =>
                                    {
                                        newTask.SetupForStart( battleStory.StoryBoardId );
                                    });
                                    storyBoardTask.OnStoryEndEvent += () =>
                                    {
                                        PlayerPrefs.SetInt( battleStoryPref, 1 );
                                        StartNormalPveBattleResultTask( returnTask.Ack );
                                    };
                                }
                                else
                                {
                                    StartNormalPveBattleResultTask(returnTask.Ack);
                                }
                            }
                            else
                            {
                                StartNormalPveBattleResultTask(returnTask.Ack);
                            }
                        }
                        else
                        {
                            UITaskManager.Instance.StartUITask<TipsWindowUITask>(typeof(TipsWindowUITask).Name, (tipsTask) =>
                            {
                                tipsTask.SetupForBattleResultCommitFailed();
                                tipsTask.SetEventOnConfirm(() =>
                                {
                                    Stop();
                                    LoginTask.ReturnToLogin();
                                });
                            });
                        }
                    };
                    netTask.Start();
                    break;
                case PveBattleType.ChuangWangBaoZang:
                    // The active-instance verify sends the instance id, the level id and the
                    // simulation context.
                    var netTask2 = new PveActiveFightResultVerifyNetTask(_activeInstanceId, _confLevel.LevelId, _currPveBattleSimCtx);
                    netTask2.onStop += task =>
                    {
                        var returnTask = task as PveActiveFightResultVerifyNetTask;
                        if (returnTask.isSuccess)
                        {
                            Stop();

                            var ack = returnTask.Ack;

                            UITaskManager.Instance.StartUITask<PveBattleResultTask>(typeof(PveBattleResultTask).Name, (rstTask) =>
                            {
                                rstTask.SetupForStart(ack);
                            });
                        }
                        else
                        {
                            UITaskManager.Instance.StartUITask<TipsWindowUITask>(typeof(TipsWindowUITask).Name, (tipsTask) =>
                            {
                                tipsTask.SetupForBattleResultCommitFailed();
                                tipsTask.SetEventOnConfirm(() =>
                                {
                                    Stop();
                                    LoginTask.ReturnToLogin();
                                });
                            });
                        }
                    };
                    netTask2.Start();
                    break;
                case PveBattleType.JuXianZhuang:
                    // The JuXianZhuang verify also sends the default flag chosen at setup.
                    var netTask3 = new JuxianzhuangFightResultVerifyReqNetTask(_juXianZhuangInstanceId, _confLevel.LevelId, _currPveBattleSimCtx, _isDefaultJuXianZhuangActive);
                    netTask3.onStop += task =>
                    {
                        var returnTask = task as JuxianzhuangFightResultVerifyReqNetTask;
                        if (returnTask.isSuccess)
                        {
                            Stop();

                            var ack = returnTask.Ack;

                            UITaskManager.Instance.StartUITask<PveBattleResultTask>(typeof(PveBattleResultTask).Name, (rstTask) =>
                            {
                                rstTask.SetupForStart(ack);
                            });
                        }
                        else
                        {
                            UITaskManager.Instance.StartUITask<TipsWindowUITask>(typeof(TipsWindowUITask).Name, (tipsTask) =>
                            {
                                tipsTask.SetupForBattleResultCommitFailed();
                                tipsTask.SetEventOnConfirm(() =>
                                {
                                    Stop();
                                    LoginTask.ReturnToLogin();
                                });
                            });
                        }
                    };
                    netTask3.Start();
                    break;
                case PveBattleType.Adventure:
                    var netTask4 = new AdventurePVEFightResultVerifyReqNetTask(_confLevel.LevelId, _currPveBattleSimCtx);
                    netTask4.onStop += (task) =>
                        {
                            var returnTask = task as AdventurePVEFightResultVerifyReqNetTask;
                            if (returnTask.isSuccess)
                            {
                                Stop();

                                // The Adventure net task exposes its reply as Msg rather than Ack.
                                var ack = returnTask.Msg;

                                UITaskManager.Instance.StartUITask<PveBattleResultTask>(typeof(PveBattleResultTask).Name, (rstTask) =>
                                {
                                    rstTask.SetupForStart( ack );
                                } );
                            }
                            else
                            {
                                UITaskManager.Instance.StartUITask<TipsWindowUITask>( typeof( TipsWindowUITask ).Name, ( tipsTask ) =>
                                {
                                    tipsTask.SetupForBattleResultCommitFailed();
                                    tipsTask.SetEventOnConfirm( () =>
                                    {
                                        Stop();
                                        LoginTask.ReturnToLogin();
                                    } );
                                } );
                            }
                        };
                    netTask4.Start();
                    break;
                default:
                    break;
            }
        }
        #region Ui event hanlder
        // ==================================== ui logic ===========================
        void StartNormalPveBattleResultTask(PVECommonFightResultVerifyAck ack)
        {
            // Copies the level id and difficulty before Stop, because Stop leads through OnStop to
            // ClearBattleSimContext, which sets _confLevel to null; the lambda then uses the
            // copies.
            var levelId = _confLevel.LevelId;
            var difficulty = _difficult.diffcultType.ToString();
            Stop();
            UITaskManager.Instance.StartUITask<PveBattleResultTask>(typeof(PveBattleResultTask).Name, (rstTask) =>
            {
                rstTask.SetupForStart(ack, levelId, difficulty);
            });
        }

        public void OnGachaUIShow(bool _show)
        {
            // When the gacha hides, the drawn balls move into the battle UI, the UI and field
            // touches blocked by ShowGachaUI are released, and both masks are hidden. Showing the
            // gacha only blocks UI touches.
            if (!_show)
            {
                mBattleUICtrl.AddSkillBallsFromGacha(_gachaSkillBalls);
                mBattleUICtrl.TouchBlock = false;

                mBattleSceneCtrl.ShowSkillRangeMaskPlane( false );
                mBattleTouchCtrl.TouchBlocked = false;
                mBattleSceneCtrl.ShowSceneMaskPlane( false );
            }
            else
            {
                  mBattleUICtrl.TouchBlock = true;
            }
        }

        public void OnUiInputGachaUIStop()
        {
            // Pushes WaveStartDelayStop so the simulator ends the wave-start delay.
            PlayerInputCmd cmd = new PlayerInputCmd();
            cmd.CmdType = PlayerInputCmdType.WaveStartDelayStop;
            currBattle.PushPlayerInputCmd(cmd);
        }

        protected virtual void OnUIInputCastActiveSkill(UInt16 _selActorId)
        {
            // The actor must exist and pass IsActiveSkillAvailable(false) before ActorCastSkill is
            // pushed; a cast that fails either check is dropped without feedback.
            var sourceActor = currBattle.GetFightActorByActorId(_selActorId);
            if (sourceActor == null)
            {
                Debug.LogWarning("OnCastActiveSkill skill actor not exist");
                return;
            }

            if (!sourceActor.IsActiveSkillAvailable(false))
            {
                return;
            }

            PlayerInputCmd cmd = new PlayerInputCmd();
            cmd.SrcActor = sourceActor.ActorId;
            cmd.CmdType = PlayerInputCmdType.ActorCastSkill;
            currBattle.PushPlayerInputCmd(cmd);
        }

        // play skill effect (frame) 
        protected override void PlayActiveSkillCutSceneAnimation(FightActor _actor)
        {
            // Enemy skills (TeamId 1) only get an effect on the caster and finish at once through
            // the base method, which leaves the UI and touch state unchanged. Player skills hide
            // the UI, block touch and play the cut-in; the override of OnCutSceneAnimationFinished
            // undoes this.
            var charObj = GetCharacterControllerWithActorId(_actor.ActorId).gameObject;
            if (_actor.TeamId == 1)
            {
                mBattleSceneCtrl.AddSkillEffectOnCharacter(charObj);
                base.OnCutSceneAnimationFinished(charObj);
                return;
            }

            mIsInSkillCutScene = true;
            mBattleUICtrl.ShowBattleUI(false);
            // At 0.1 scale, PlayUICutSceneAnimationWithDelay waits 0.2 * 0.1 = 0.02 scaled
            // seconds, which lasts 0.2 real seconds, so the UI cut-in starts after the scene
            // animation's 0.2-second lead.
            Time.timeScale = 0.1f;
            float anoTatkUpTime = 0.2f;
            mBattleSceneCtrl.PlaySkillCutSceneAnimation(charObj, anoTatkUpTime);
            mBattleTouchCtrl.TouchBlocked = true;
            this.coroutineManager.StartCoroutine( PlayUICutSceneAnimationWithDelay(_actor, anoTatkUpTime) );
        }

        private System.Collections.IEnumerator PlayUICutSceneAnimationWithDelay(FightActor _actor, float _delay)
        {
            yield return new WaitForSeconds( _delay * 0.1f );

            // The body sprite is found by CardId in mBodySprites, so only card actors whose
            // sprites were preloaded can play this cut-in.
            var cardInfo = (_actor as CardFightActor).CardInfo.ConfCardInfo;
            var picInfo = LogicDataHelper.ConfigDataLoader.GetCardPictureInfo(cardInfo.CardPictureId);
            var skillName = LogicDataHelper.ConfigDataLoader.GetActiveSkillInfo(cardInfo.ActiveSkillId).SkillName;

            mSkillCutinAnimationCtrl.GetComponent<SkillCutinAnimationController>().StartAnimation(skillName, mBodySprites[cardInfo.CardId].atlas,
                mBodySprites[cardInfo.CardId].spriteName, 0f, 1.25f, false);
        }

        protected override void OnCutSceneAnimationFinished(GameObject _selChar)
        {
            // Undoes the player cut-in setup: the UI shows again, field touch resumes and the
            // cut-scene flag clears.
            base.OnCutSceneAnimationFinished(_selChar);
            mBattleUICtrl.ShowBattleUI(true);
            mBattleTouchCtrl.TouchBlocked = false;
            mIsInSkillCutScene = false;
        }

        void OnUIInputShowCharacterActiveSkillRange(UInt16 _selActorId, bool _show = true)
        {
            // The actor lookup and its skill config are read before the hide check, so the id must
            // resolve even when hiding.
            var curCharacter = currBattle.GetFightActorByActorId(_selActorId);
            var opacity = 1.0f;
            var conf = curCharacter.ActiveSkill.ConfActiveSkillInfo;
            if ( false == _show )
            {
                mBattleSceneCtrl.HideSkillRangeObjects();
                return;
            }

            // Ranges appear over a mask plane.
            mBattleSceneCtrl.ShowSkillRangeMaskPlane( true );
            switch (conf.TargetType)
            {
                case ActiveSkillTargetType.ActiveSkillTargetType_All:
                    // An all-target skill aimed at friends draws a 1000-radius circle around each
                    // team-0 character; one aimed at enemies draws a single full-field object.
                    if (conf.Target2Friend)
                    {
                        foreach (var pair in mActorIdToCharCtrlMap)
                        {
                            if (pair.Value.fightActor.TeamId == 0)
                            {
                                var obj = mBattleSceneCtrl.AddRoundRangeObject(pair.Value, 1000, conf.Target2Friend).gameObject;
                                // FadeTo with a time of 0 sets the opacity to 1 at once.
                                iTween.FadeTo(obj, opacity, 0.0f);
                            }
                        }
                    }
                    else
                    {
                        var obj = mBattleSceneCtrl.AddFullRangeObject(conf.Target2Friend).gameObject;
                        iTween.FadeTo(obj, opacity, 0.0f);
                    }
                    break;
                case ActiveSkillTargetType.ActiveSkillTargetType_Single:
                case ActiveSkillTargetType.ActiveSkillTargetType_Roundness:
                    // Single and round skills draw a circle of radius TargetParam1 around the
                    // caster; Self draws radius 1000; the two rect types pass TargetParam1-3 and
                    // the target type to AddRecRangeObject.
                    var charCtrl = GetCharacterControllerWithActorId(_selActorId);
                    var obj0 = mBattleSceneCtrl.AddRoundRangeObject(charCtrl, conf.TargetParam1, conf.Target2Friend).gameObject;
                    iTween.FadeTo(obj0, opacity, 0.0f);
                    break;
                case ActiveSkillTargetType.ActiveSkillTargetType_Self:
                    var charCtrl2 = GetCharacterControllerWithActorId(_selActorId);
                    var obj02 = mBattleSceneCtrl.AddRoundRangeObject(charCtrl2, 1000, conf.Target2Friend).gameObject;
                    iTween.FadeTo(obj02, opacity, 0.0f);
                    break;
                case ActiveSkillTargetType.ActiveSkillTargetType_SelfOffsetRect:
                case ActiveSkillTargetType.ActiveSkillTargetType_WorldOffsetRect:
                    var charCtrl3 = GetCharacterControllerWithActorId(_selActorId);
                    var rangeObj = mBattleSceneCtrl.AddRecRangeObject(conf.TargetParam1, conf.TargetParam2, conf.TargetParam3, conf.TargetType, conf.Target2Friend, charCtrl3).gameObject;
                    iTween.FadeTo(rangeObj, opacity, 0.0f);
                    break;
            }
        }

        // ui input - show character alert range when pull a character
        void OnUIInputShowCharacterAlertRange(GameObject _charObj, bool _show)
        {
            // Destroys the previous alert range before a new one is created, or when hiding.
            if (mNormalSkillRangeObjCtrl != null)
            {
                UnityEngine.Object.Destroy(mNormalSkillRangeObjCtrl.gameObject);
                mNormalSkillRangeObjCtrl = null;
            }

            if (!_show)
            {
                return;
            }

            var fightActor = _charObj.GetComponent<PMCharacterController>().fightActor;
            SkillRangeObjectController objCtrl = null;
            var charCtrl = _charObj.GetComponent<PMCharacterController>();
            // Healers and shooters show their normal skill's range. Other professions show a guard
            // circle, which is the big radius while the actor's X is below the
            // GuardRangeChangeLineX constant and the normal radius otherwise.
            if (fightActor.ProfessionType == ProfessionType.ProfessionType_Healer || fightActor.ProfessionType == ProfessionType.ProfessionType_Shooter)
            {
                var skill = fightActor.GetNormalActiveSkill();
                switch (skill.ConfActiveSkillInfo.TargetType)
                {
                    case ActiveSkillTargetType.ActiveSkillTargetType_Single:
                    case ActiveSkillTargetType.ActiveSkillTargetType_Roundness:
                        objCtrl = mBattleSceneCtrl.AddRoundRangeObject(charCtrl, skill.TargetCtxx.GetRadius(), skill.ConfActiveSkillInfo.Target2Friend);
                        break;
                    case ActiveSkillTargetType.ActiveSkillTargetType_SelfOffsetRect:
                        objCtrl = mBattleSceneCtrl.AddRecRangeObject(skill.ConfActiveSkillInfo.TargetParam1, skill.ConfActiveSkillInfo.TargetParam2, skill.ConfActiveSkillInfo.TargetParam3,
                                skill.ConfActiveSkillInfo.TargetType, skill.ConfActiveSkillInfo.Target2Friend, charCtrl);
                        break;
                }
            }
            else
            {
                int radius = LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_GuardRangeChangeLineX).Value;
                if (fightActor.CurrLocation.X < radius)
                {
                    objCtrl = mBattleSceneCtrl.AddRoundRangeObject(charCtrl,
                        LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_MeleeCardFightActorGuardRadiusBig).Value, false);
                }
                else
                {
                    objCtrl = mBattleSceneCtrl.AddRoundRangeObject(charCtrl,
                        LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_MeleeCardFightActorGuardRadius).Value, false);
                }
            }
            // Starts the object fully transparent and fades it to alpha 0.5 over 0.5 seconds, then
            // back to 0 after a 0.5-second delay. iTween then calls DestroyRangeObject on the
            // object, whose OnDestroyRangeObjectEvent runs ClearCharacterAlertRangeObject.
            mNormalSkillRangeObjCtrl = objCtrl;
            var renderer = objCtrl.gameObject.GetComponent<MeshRenderer>();
            var originalColor = renderer.material.color;
            renderer.material.color = new Color(originalColor.r, originalColor.g, originalColor.b, 0.0f);
            iTween.FadeTo(objCtrl.gameObject, iTween.Hash("alpha", 0.5, "time", .5f));
            iTween.FadeTo(objCtrl.gameObject, iTween.Hash("alpha", 0, "time", .5f, "delay", .5f, "oncomplete", "DestroyRangeObject", "oncompletetarget", objCtrl.gameObject));
            objCtrl.OnDestroyRangeObjectEvent += ClearCharacterAlertRangeObject;
        }

        // ui input - hide character alert range when finish dragging
        void ClearCharacterAlertRangeObject()
        {
            // Unsubscribes before destroying, so the event cannot call back for an object that is
            // already gone. Does nothing when no object exists, so callers may call it
            // unconditionally.
            if (mNormalSkillRangeObjCtrl != null)
            {
                mNormalSkillRangeObjCtrl.OnDestroyRangeObjectEvent -= ClearCharacterAlertRangeObject;
                UnityEngine.Object.Destroy(mNormalSkillRangeObjCtrl.gameObject);
                mNormalSkillRangeObjCtrl = null;
            }
        }

        public void OnUIInputShowCharacterAlertAreaAndHighlightGrid(PMCharacterController _char, Vector2D _pos)
        {
            // Preview for a candidate grid _pos. The old range is always cleared; grids with
            // negative X show nothing and get no highlight.
            ClearCharacterAlertRangeObject();

            // bug fix : danger grid not recover
            if (_pos.X < 0)
            {
                return;
            }

            var fightActor = _char.fightActor;
            // Healers and shooters preview their normal skill range at the grid. Other professions
            // always use the normal guard radius here, unlike the character alert range, which can
            // use the big one.
            if (fightActor.ProfessionType == ProfessionType.ProfessionType_Healer || fightActor.ProfessionType == ProfessionType.ProfessionType_Shooter)
            {
                var skill = fightActor.GetNormalActiveSkill();
                switch (skill.ConfActiveSkillInfo.TargetType)
                {
                    case ActiveSkillTargetType.ActiveSkillTargetType_Single:
                    case ActiveSkillTargetType.ActiveSkillTargetType_Roundness:
                        mNormalSkillRangeObjCtrl = mBattleSceneCtrl.AddRoundRangeObject(_pos, skill.TargetCtxx.GetRadius(), skill.ConfActiveSkillInfo.Target2Friend);
                        break;
                    case ActiveSkillTargetType.ActiveSkillTargetType_SelfOffsetRect:
                        mNormalSkillRangeObjCtrl = mBattleSceneCtrl.AddRecRangeObject(skill.ConfActiveSkillInfo.TargetParam1, skill.ConfActiveSkillInfo.TargetParam2, skill.ConfActiveSkillInfo.TargetParam3,
                              skill.ConfActiveSkillInfo.TargetType, skill.ConfActiveSkillInfo.Target2Friend, _pos);
                        break;
                }
            }
            else
            {
                mNormalSkillRangeObjCtrl = mBattleSceneCtrl.AddRoundRangeObject( _pos,
                    LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_MeleeCardFightActorGuardRadius).Value,
                    false);
            }

            mBattleSceneCtrl.ShowHighlightGrid(_pos);
        }

        public void ClearCharacterAlertAreaAndHighlightGrid(Vector2D _pos)
        {
            // Removes the alert range and the highlight of grid _pos.
            ClearCharacterAlertRangeObject();
            mBattleSceneCtrl.ClearHighlightGrid(_pos);
        }

        // ui input handler - screen touch
        // --------------------------------------------------------------------------
        void OnTouchDownHandler(GameObject _obj)
        {
            // Touch-down only forwards to selection, unless scene touch is blocked.
            if (mIsSceneTouchBlocked)
                return;
            OnGameObjectSelected(_obj);
        }

        void OnTouchMoveHandler(PveBattleTouchController.TouchMotionType _type, GameObject _obj, Vector3 _touchPt)
        {
            // Started records where the drag began and starts the drag line. Updated handles
            // hover, the line end and the grid preview. Ended does nothing, because touch-up
            // carries out the command.
            if (mIsSceneTouchBlocked)
                return;
            mBattleSceneCtrl.OnSceneTouchMove(_touchPt);
            if (_obj == null) // exception: when drag is out of screen,it almost (?) lose selection (?) 
            {
                return;
            }
            if (currBattle.IsBattleEnd)
            {
                return;
            }
            if (mSelectedArmyCharacter == null) // in case selected object lose selection (?) 
            {
                return;
            }
            // transform to battlefield space
            var relativeTouchPoint = mBattleSceneCtrl.transform.InverseTransformPoint(_touchPt);  // touch on
            FightActor selectedArmyActor;
            switch (_type)
            {
                case PveBattleTouchController.TouchMotionType.Started:
                    mSelectedDestEnemyCharacter = null;
                    selectedArmyActor = mSelectedArmyCharacter.fightActor;
                    // Only a character on a base grid starts a drag line. When the first move is
                    // already on a different grid than the character's, the old preview is cleared
                    // and tracking restarts from the character's grid.
                    if (selectedArmyActor.BaseGridIndex != null)
                    {
                        mSelCharOriPosition = PMCommonUtility.CheckTouchNearestGrid(mSelectedArmyCharacter.transform.localPosition);
                        Vector2D currentPosition = PMCommonUtility.CheckTouchNearestGrid(relativeTouchPoint);
                        // when "down" and "move" has the different location
                        if (currentPosition != mSelCharOriPosition)
                        {
                            ClearCharacterAlertAreaAndHighlightGrid(mLastTouchPosition);
                            mLastTouchPosition = mSelCharOriPosition;
                        }

                        // draw line from character to pull point
                        mBattleSceneCtrl.ShowDraggingLine(true, mSelectedArmyCharacter);

                        // The line starts and ends at the character, so it has zero length until
                        // the next update moves its end.
                        var worldPosition = mSelectedArmyCharacter.transform.position;
                        // start point
                        mBattleSceneCtrl.UpdateDraggingLineStartPoint(worldPosition);
                        // end point
                        mBattleSceneCtrl.UpdateDraggingLineEndPoint(worldPosition);
                    }
                    break;
                case PveBattleTouchController.TouchMotionType.Updated:

                    //draw rangeObjectCircle
                    var overArmyCharacter = false;
                    // Classifies what is under the finger: an army character is hovered and drops
                    // the enemy target; an enemy is hovered with the touch point stored. Empty
                    // ground stores the point and, for negative X, hovers the nearest actor found,
                    // as OnPostTick does.
                    var overEnemyCharacter = false;
                    if (PMCommonUtility.OnCheckArmy(_obj))
                    {
                        OnCharacterHover(_obj);
                        overArmyCharacter = true;
                        mSelectedDestEnemyCharacter = null;
                    }
                    else if (PMCommonUtility.OnCheckEnemy(_obj))
                    {
                        touchSimPosition = PMCommonUtility.GetSimulatorPositionWithScenePosition(relativeTouchPoint);                        
                        OnCharacterHover(_obj);
                        overEnemyCharacter = true;
                    }
                    else
                    {
                        touchSimPosition = PMCommonUtility.GetSimulatorPositionWithScenePosition(relativeTouchPoint);
                        // trigger a line cross event
                        if (touchSimPosition.X < 0)
                        {
                            var nearestActor = currBattle.GetNearestActorByCentralPoint(mSelectedArmyCharacter.fightActor, touchSimPosition, 3000);
                            if (nearestActor != null)
                            {
                                var actorGameObj = GetCharacterControllerWithActorId(nearestActor.ActorId).gameObject;
                                OnCharacterHover(actorGameObj);
                                overEnemyCharacter = true;
                            }
                        }
                    }

                    if (mBattleSceneCtrl.draggingLine.Visible)
                    {
                        // visual effect overhaul - draw vertical line instead of common dragging line
                        if (overEnemyCharacter && mSelectedDestEnemyCharacter != null)
                        {
                            // Over an enemy with a target, the line ends at the cross point toward
                            // that target. When the finger is not over an army character, the line
                            // follows the finger; over one, the line is left unchanged.
                            var crossPoint = currBattle.GetVertocalCrossPoint(mSelectedArmyCharacter.fightActor, mSelectedDestEnemyCharacter.fightActor, touchSimPosition);
                            var crossPointPosition = PMCommonUtility.TransferSimulatorPointToScene(crossPoint);
                            mBattleSceneCtrl.UpdateDraggingLineEndPoint(crossPointPosition);
                        }
                        else if (!overArmyCharacter)
                        {
                            mBattleSceneCtrl.UpdateDraggingLineEndPoint(_touchPt);
                        }
                    }

                    // cell highlight
                    Vector2D currPosition = new Vector2D();
                    // -2 means "over a character, no grid preview". Only empty ground asks for the
                    // nearest grid, and a -2 result clears the preview and resets tracking to the
                    // start grid.
                    currPosition.X = -2;
                    currPosition.Y = -2;
                    if (!overArmyCharacter && !overEnemyCharacter)
                    {
                        OnCharacterHoverEnd(true);
                        currPosition = PMCommonUtility.CheckTouchNearestGrid(relativeTouchPoint);
                    }

                    if (currPosition.X == -2)
                    {
                        ClearCharacterAlertAreaAndHighlightGrid(mLastTouchPosition);
                        mLastTouchPosition = mSelCharOriPosition;
                    }
                    else if (currPosition != mLastTouchPosition)
                    {
                        // A new grid clears the old preview and shows the new one with a step
                        // sound. Only X >= 0 results become mLastTouchPosition, so an off-grid
                        // result is compared against the last real grid.
                        ClearCharacterAlertAreaAndHighlightGrid(mLastTouchPosition);
                        if (!overArmyCharacter)
                        {
                            OnUIInputShowCharacterAlertAreaAndHighlightGrid(mSelectedArmyCharacter, currPosition);
                            PMCommonUtility.PlaySoundWithID("TakeStep");
                        }
                        if (currPosition.X >= 0)
                        {
                            mLastTouchPosition = currPosition;
                        }
                    }
                    break;
                case PveBattleTouchController.TouchMotionType.Ended:
                    break;
            }
        }

        void OnTouchStationaryHandler(PveBattleTouchController.TouchMotionType _type, Vector3 _touchPt)
        {
            // Outside a battle, or with nothing selected, any stationary touch is treated as
            // ended.
            if (currBattle.IsBattleEnd || mSelectedArmyCharacter == null)
            {
                mPlayerTouchStationary = false;
                return;
            }

            switch (_type)
            {
                case PveBattleTouchController.TouchMotionType.Started:
                case PveBattleTouchController.TouchMotionType.Updated:
                    // Start and update both store the simulator-space touch point and mark the
                    // finger as resting, which OnPostTick then follows each tick.
                    var relativeTouchPoint = mBattleSceneCtrl.transform.InverseTransformPoint(_touchPt);  // touch on
                    var sceneCoordinatedTouchPoint = PMCommonUtility.GetSimulatorPositionWithScenePosition(relativeTouchPoint);
                    touchSimPosition = sceneCoordinatedTouchPoint;
                    mPlayerTouchStationary = true;
                    break;
                case PveBattleTouchController.TouchMotionType.Ended:
                    mPlayerTouchStationary = false;
                    break;
            }
        }

        void OnTouchUpHandler(GameObject _obj, Vector3 _touchPt)
        {
            if (mIsSceneTouchBlocked)
                return;

            // Release always stops stationary tracking, hides the line and ends hover; a release
            // on nothing, on a coin or after the battle ends issues no command.
            mPlayerTouchStationary = false;

            if (mSelectedArmyCharacter != null)
            {
                mBattleSceneCtrl.ShowDraggingLine(false, mSelectedArmyCharacter);
            }
            OnCharacterHoverEnd(false);

            if (_obj == null)
            {
                return;
            }

            var coinController = _obj.GetComponent<GoldCoinController>();
            if (coinController != null)
            {
                return;
            }

            if (currBattle.IsBattleEnd)
            {
                return;
            }

            // Issues the move, swap or attack command, then clears the grid preview and drops the
            // enemy target, so the next drag starts without one.
            OnCharacterStartMove(_touchPt, _obj);
            ClearCharacterAlertAreaAndHighlightGrid(mLastTouchPosition);
            // clear target to avoid convert target
            mSelectedDestEnemyCharacter = null;
        }

        protected void OnGameObjectSelected(GameObject _selObj)
        {
            // A coin tap only stops its bounce. After the battle ends, touches do nothing else.
            if (_selObj == null)
            {
                return;
            }

            var coinController = _selObj.GetComponent<GoldCoinController>();
            if (coinController != null)
            {
                coinController.BounceEnd = true;
                return;
            }

            if (currBattle.IsBattleEnd)
            {
                return;
            }

            // Touching the selected character again hides its alert range and arms the
            // deselect-on-release.
            if (mSelectedArmyCharacter != null && _selObj == mSelectedArmyCharacter.gameObject)
            {
                mSameCharacterTouched = true;
                OnUIInputShowCharacterAlertRange(_selObj, false);
            }

            // A different army character that is alive replaces the selection: the old one is
            // unhighlighted, and the new one shows its alert range and becomes the UI's selected
            // actor. An enemy touched while something is selected is hovered unless it is dead.
            if (mSelectedArmyCharacter == null || _selObj != mSelectedArmyCharacter.gameObject)
            {
                mSameCharacterTouched = false;
                if (PMCommonUtility.OnCheckArmy(_selObj))
                {
                    var charController = _selObj.GetComponent<PMCharacterController>();
                    if (charController.CharacterState == PMCharacterController.ECharacterStateType.eDead)
                        return;    // no operation for dead character
                    if (mSelectedArmyCharacter != null)
                    {
                        mSelectedArmyCharacter.OnCharacterSelected(false);
                    }
                    OnUIInputShowCharacterAlertRange(_selObj, true);
                    mSelectedArmyCharacter = charController;
                    mBattleUICtrl.SelectedFightActorId = mSelectedArmyCharacter.cardFightActor.ActorId;
                    mSelectedArmyCharacter.OnCharacterSelected(true);
                    PMCommonUtility.PlaySoundWithID("SelectCharacters");
                }
                // hover a target
                if ( mSelectedArmyCharacter != null && PMCommonUtility.OnCheckEnemy(_selObj ) )
                {
                    if ( _selObj.GetComponent<PMCharacterController>().CharacterState == PMCharacterController.ECharacterStateType.eDead )
                        return;
                    OnCharacterHover( _selObj );
                }
            }
        }

        protected void DeselectPreviousCharacter()
        {
            // Unhighlights and forgets the selection; it does nothing when nothing is selected.
            if (mSelectedArmyCharacter == null)
            {
                return;
            }
            mSelectedArmyCharacter.OnCharacterSelected(false);
            mSelectedArmyCharacter = null;
        }

        // ui input - hover on a enemy character
        void OnCharacterHover(GameObject _hoveringObj)
        {
            // A dead character is forced out of hover. The selected or already hovered character
            // is ignored. Otherwise the new one is hovered and the previous one unhovered
            // immediately; only a non-army character becomes the attack target.
            var character = _hoveringObj.GetComponent<PMCharacterController>();
            if ( character != null && character.CharacterState == PMCharacterController.ECharacterStateType.eDead )
            {
                character.OnCharacterHover( false, false );
                return;
            }

            if (character == mSelectedArmyCharacter || character == mHoveringCharacter)
                return;

            character.OnCharacterHover(true, false);

            if (mHoveringCharacter != null)
            {
                mHoveringCharacter.OnCharacterHover(false, true);
            }

            mHoveringCharacter = character;
            // only hover on enemies
            if ( ! mHoveringCharacter.IsArmy() )
            {
                mSelectedDestEnemyCharacter = mHoveringCharacter;
            }
            PMCommonUtility.PlaySoundWithID("TakeStep");
        }

        void OnCharacterHoverEnd(bool _immediately = false)
        {
            // Clears hover; _immediately is passed through to the character's hover animation.
            if (mHoveringCharacter != null)
            {
                mHoveringCharacter.OnCharacterHover(false, _immediately);
                mHoveringCharacter = null;
            }
        }

        void OnCharacterStartMove(Vector3 _fingerPosition, GameObject _selObj)
        {
            // The command depends on what the finger was released over. Army area moves the
            // character; the same character deselects; another army character swaps places; an
            // enemy is attacked. Anything else attacks the remembered hover target, if any.
            if (mSelectedArmyCharacter != null)
            {
                if (PMCommonUtility.OnCheckArmyArea(_selObj))
                {
                    ArmyCharacterMoveToPosition(_fingerPosition);
                }
                else if (PMCommonUtility.OnCheckArmy(_selObj))
                {
                    if (mSameCharacterTouched)
                    {                       
                        DeselectPreviousCharacter();
                        mSameCharacterTouched = false;
                    }
                    else if (_selObj != mSelectedArmyCharacter.gameObject)
                    {
                        OnArmyCharactersPositionExchange(_fingerPosition, _selObj);
                        DeselectPreviousCharacter();
                    }
                }
                // attack
                else if (PMCommonUtility.OnCheckEnemy(_selObj))
                {
                    OnAttackEnemyCharacterFightMove2Start(_fingerPosition, _selObj.GetComponent<PMCharacterController>());
                    DeselectPreviousCharacter();
                }
                // convert attack
                else if (mSelectedDestEnemyCharacter != null)
                {
                    OnAttackEnemyCharacterFightMove2Start(_fingerPosition, mSelectedDestEnemyCharacter);
                    DeselectPreviousCharacter();
                }
            }
        }

        protected virtual void ArmyCharacterMoveToPosition(Vector3 _fingerPos)
        {
            // Moves the selected character to the grid nearest the release point, converted to
            // battlefield space first, then deselects.
            var relativeTouchPoint = mBattleSceneCtrl.transform.InverseTransformPoint(_fingerPos);
            PlayerInputCmd cmd = new PlayerInputCmd();
            cmd.SrcActor = mSelectedArmyCharacter.fightActor.ActorId;
            cmd.CmdType = PlayerInputCmdType.ActorMove2Grid;
            cmd.DestGridIndex = PMCommonUtility.CheckTouchNearestGrid(relativeTouchPoint);
            currBattle.PushPlayerInputCmd(cmd);
            DeselectPreviousCharacter();
        }

        protected virtual void OnArmyCharactersPositionExchange(Vector3 _fingerPosition, GameObject _selObj)
        {
            // Sends two commands so each actor takes the other's place: to the other's base grid
            // when it stands on one, otherwise to its current location. Both destinations are read
            // from the actors as they are now.
            var charCtrl1 = mSelectedArmyCharacter;
            var charCtrl2 = _selObj.GetComponent<PMCharacterController>();
            var actor1 = charCtrl1.fightActor;
            var actor2 = charCtrl2.fightActor;

            PlayerInputCmd cmd1 = new PlayerInputCmd();
            cmd1.SrcActor = actor1.ActorId;
            if (actor2.IsOnBaseGrid())
            {
                cmd1.CmdType = PlayerInputCmdType.ActorMove2Grid;
                cmd1.DestGridIndex = actor2.BaseGridIndex.Value;
            }
            else
            {
                cmd1.CmdType = PlayerInputCmdType.ActorMove2Location;
                cmd1.DestLocation = actor2.CurrLocation;
            }
            currBattle.PushPlayerInputCmd(cmd1);

            PlayerInputCmd cmd2 = new PlayerInputCmd();
            cmd2.SrcActor = actor2.ActorId;
            if (actor1.IsOnBaseGrid())
            {
                cmd2.CmdType = PlayerInputCmdType.ActorMove2Grid;
                cmd2.DestGridIndex = actor1.BaseGridIndex.Value;
            }
            else
            {
                cmd2.CmdType = PlayerInputCmdType.ActorMove2Location;
                cmd2.DestLocation = actor1.CurrLocation;
            }
            currBattle.PushPlayerInputCmd(cmd2);

            Debug.Log("Change position with " + _selObj.name);
        }

        protected virtual void OnAttackEnemyCharacterFightMove2Start(Vector3 _fingerPosition, PMCharacterController _selChar)
        {
            // Param carries the target's actor id for the attack.
            PlayerInputCmd cmd = new PlayerInputCmd();
            cmd.CmdType = PlayerInputCmdType.ActorAttack;
            cmd.SrcActor = mSelectedArmyCharacter.fightActor.ActorId;
            cmd.Param = _selChar.fightActor.ActorId;
            currBattle.PushPlayerInputCmd(cmd);
        }

        protected int GetPossibleSkillBallTypeBitSet()
        {
            // ORs together the skill ball type of every card actor on the field; several cards of
            // one profession add the same value only once.
            int set = 0;
            foreach (var pair in mActorIdToCharCtrlMap)
            {
                var cardFightActor = currBattle.GetFightActorByActorId(pair.Key) as CardFightActor;
                if (cardFightActor != null)
                {
                    int skillBallType = ClientDefine.GetSkillBallTypeWithProfessionType(cardFightActor.ProfessionType);
                    set |= skillBallType;
                }
            }
            return set;
        }

        void ShowGachaUI(int _currWaveIdx, int _waveCount, bool _isBossWave)
        {
            // Opens the gacha and blocks field touch. Clears the grid preview, the drag line,
            // stationary tracking, the enemy target and hover, so no drag state carries across the
            // wave start.
            mBattleSceneCtrl.ShowSceneMaskPlane(true);
            mGachaUICtrl.Init(_currWaveIdx, _waveCount, _isBossWave, GetPossibleSkillBallTypeBitSet());
            mBattleTouchCtrl.TouchBlocked = true;
            ClearCharacterAlertAreaAndHighlightGrid(mLastTouchPosition);

            if (mSelectedArmyCharacter != null)
            {
                mBattleSceneCtrl.ShowDraggingLine(false, mSelectedArmyCharacter);
            }

            mPlayerTouchStationary = false;
            mSelectedDestEnemyCharacter = null;
            OnCharacterHoverEnd(true);

            PMCommonUtility.PlaySoundWithID("SkillBallGeting");
        }

        void OnEnemyOnBoard(PMCharacterController _charCtrl)
        {
            // Integer division gives a 1-based line index: any Y from 0 to GridSize - 1 gives 1,
            // and Y = GridSize gives 2. The indicator for that line is hidden.
            int index = (_charCtrl.SimPosition.Y + BattleFieldDefine.GridSize) / BattleFieldDefine.GridSize;
            mBattleSceneCtrl.ShowEnemyIndicator(index, false);
        }

        protected override GameObject OnCreateCharacterObject(FightActor actor)
        {
            // The NPC prefab is looked up by the actor's avatar path, which must be among the NPC
            // paths preloaded from BattleResouceFilter.
            string path = GetFighterAvatorInfo(actor);

            GameObject npcRes = mDynamicRes[path];
            GameObject newCharObj = CreateCharacter(npcRes, actor.ProfessionType, actor.TeamId != 0, true);
            return newCharObj;
        }

        protected override void OnPostFightActorEnter(FightActor actor, PMCharacterController charCtrl)
        {
            // Only enemies (no cardFightActor) report boarding, which hides their line indicator.
            // Substitute actors enter already walking.
            if (charCtrl.cardFightActor == null)
            {
                charCtrl.OnEnemyOnBoardEvent += OnEnemyOnBoard;
            }
            mBattleUICtrl.OnCharacterBorn(charCtrl);

            if (mSubstituionActorIdDic != null && mSubstituionActorIdDic.ContainsValue(actor.ActorId))
            {
                charCtrl.OnStateEnter(PMCharacterController.ECharacterStateType.eWalk);
            }
        }

        protected override void OnPostFightActorDead(FightActor fightActor)
        {
            // A dead card actor updates its skill button; a dead enemy that never boarded hides
            // the indicator for its line, using the same index formula as OnEnemyOnBoard.
            var cardFightActor = fightActor as CardFightActor;
            if (cardFightActor != null)
            {
                mBattleUICtrl.OnCharacterDead(fightActor.ActorId);
            }
            else
            {
                // hide dead enemy
                var charCtrl = GetCharacterControllerWithActorId(fightActor.ActorId);
                if (charCtrl != null && !charCtrl.IsArmy() && !charCtrl.OnBoard)
                {
                    int index = (fightActor.CurrLocation.Y + BattleFieldDefine.GridSize) / BattleFieldDefine.GridSize;
                    mBattleSceneCtrl.ShowEnemyIndicator(index, false);
                }
            }
        }

        protected override void OnPostFightActorOnDodge(FightActor dstActor, ProcessSource source)
        {
            // Dodge may occur in two situation (except missing skill)
            // 1. Skill is counteracted
            // 2. Attack operation get dodge
            var dstObj = GetCharacterControllerWithActorId(dstActor.ActorId);
            // A dodge shows the dodge font with zero damage.
            mBattleUICtrl.ShowDamage(dstObj, EDamageType.eDodge, 0);
        }

        protected override void OnPostFightActorOnHit(FightActor srcActor, FightActor destActor, ActiveSkill skill, int damage, bool isCritical)
        {
            var dstObj = GetCharacterControllerWithActorId(destActor.ActorId);
            // Active-skill hits use the skill font; other hits use the critical or the ordinary
            // font.
            if (skill.IsActiveSkill())
            {
                mBattleUICtrl.ShowDamage(dstObj, EDamageType.eHurtByActiveSkill, damage);
            }
            else
            {
                mBattleUICtrl.ShowDamage(dstObj, (isCritical ? EDamageType.eCriticalStrike : EDamageType.eOrdinary), damage);
            }
        }

        protected override void OnPostFightActorOnHitByBuf(FightBuf buf, int damage)
        {
            // Damage over time from a buf is shown with the poison font on the buf's owner.
            var charCtrl = GetCharacterControllerWithActorId(buf.OwnerActor.ActorId);
            mBattleUICtrl.ShowDamage(charCtrl, EDamageType.ePoison, damage);
        }

        protected override void OnPostFightActorOnHeal(FightActor srcActor, FightActor destActor, ActiveSkill skill, int heal)
        {
            var dstObj = GetCharacterControllerWithActorId(destActor.ActorId);
            // Both heal paths show the healing font on the target.
            mBattleUICtrl.ShowDamage(dstObj, EDamageType.eHealing, heal);
        }

        protected override void OnPostFightActorOnHealByBuf(FightActor destActor, FightBuf buf, int heal)
        {
            var dstObj = GetCharacterControllerWithActorId(destActor.ActorId);
            mBattleUICtrl.ShowDamage(dstObj, EDamageType.eHealing, heal);
        }

        protected override void OnPostBufAddSkillBallOnKill(ProfessionType collor, bool isTake, FightActor fightActor)
        {
            // The kill position shows where the ball flies from in the UI.
            var actorCtrl = GetCharacterControllerWithActorId(fightActor.ActorId);
            int skillBallType = ClientDefine.GetSkillBallTypeWithProfessionType(collor);
            mBattleUICtrl.AddSkillBallOnKill(skillBallType, actorCtrl.gameObject);
        }

        protected override void OnPostFightActorAttachBuf(FightActor fightActor, ActiveSkill skill, FightBuf buf)
        {
            // Both attach paths show the buf on its owner, whatever the source.
            var charCtrl = GetCharacterControllerWithActorId(buf.OwnerActor.ActorId);
            mBattleUICtrl.ShowBuffEffect(charCtrl, buf.BufInfo);
        }

        protected override void OnPostFightActorAttachBufByBuf(FightActor fightActor, FightBuf buf)
        {
            var charCtrl = GetCharacterControllerWithActorId(buf.OwnerActor.ActorId);
            mBattleUICtrl.ShowBuffEffect(charCtrl, buf.BufInfo);
        }

        void OnBossSkillBallItemTouched()
        {
            // Tapping the boss ball sends a pickup command with no actor; the simulator decides
            // the outcome.
            PlayerInputCmd cmd = new PlayerInputCmd();
            cmd.CmdType = PlayerInputCmdType.PickUpFlySkillBall;
            currBattle.PushPlayerInputCmd(cmd);
        }

        void OnGachaSkillBallMoveFinished()
        {
            // Only the normal mode plays a before-wave story. It plays when the story's WaveId
            // matches the current wave and this level-and-wave PlayerPrefs key is still 0; the
            // game pauses without the menu, and the story's end sets the key to 1 and resumes.
            if (_mode == PveBattleType.NormalPveBattle)
            {
                var battleStory = ((LogicDataHelper.ConfigDataLoader as Quaterex.ProjectM.ConfigDataLoader.ClientConfigDataLoader).GetBattleStoryWithLevelIdAndStoryType(_confLevel.LevelId,
                                      StoryTriggerType.StoryTriggerType_BeforeWave));
                var curBattleWaveId = currBattle.ConfWaveList[currBattle.CurrWaveIndex].BattleWaveId;
                string battleStoryPref = ClientDefine.GetStoryBoardPlayerPrefKey(_confLevel.LevelId,
                                        StoryTriggerType.StoryTriggerType_BeforeWave.ToString(),
                                        curBattleWaveId);

                if (battleStory != null && battleStory.WaveId == curBattleWaveId && 0 == PlayerPrefs.GetInt( battleStoryPref, 0 ))
                {
                    PauseGame( false );
                    mIsInStoryBoardState = true;
                    StoryBoardTask storyBoardTask = UITaskManager.Instance.StartUITask<StoryBoardTask>(typeof(StoryBoardTask).Name, (newTask) =>
                    {
                        newTask.SetupForStart( battleStory.StoryBoardId );
                    });
                    storyBoardTask.OnStoryEndEvent += () =>
                    {
                        PlayerPrefs.SetInt( battleStoryPref, 1 );
                        ResumeGame();
                    };
                }
            }
        }

        public void OnBattleUIButtonHandler(PveBattleUIController.EButtonType _type)
        {
            // Speed cycles Normal, SpeedTwo, SpeedThree, back to Normal, and is saved. Auto is
            // refused below the required player level, else it toggles and saves. Pause opens the
            // menu.
            PMCommonUtility.PlaySoundWithID("CommonButton");
            switch (_type)
            {
                case PveBattleUIController.EButtonType.Speed:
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
                    PlayerPrefs.SetInt( ClientDefine.GetPvEBattleSpeedPlayerPrefKey(), (int)mCurrentBattleSpeed );
                    UpdateBattleTimeScale();
                    break;
                case PveBattleUIController.EButtonType.Auto:
                    var confInfo = LogicDataHelper.ConfigDataLoader.GetMainSceneUIFunctionLevelRequirement(UIFunctionType.UIFunctionType_AutoFight);
                    if (GameClient.instance.playerContext.bjLevel < confInfo.NeedLevel)
                    {
                        TipsBoxTask.Show( confInfo.LowerLevelInfo, TipsBoxTask.TipsBoxType.RichText );
                        return;
                    }
                    mAutoFight = 1 - mAutoFight;
                    PlayerPrefs.SetInt( ClientDefine.GetAutoFightPlayerPrefKey(), mAutoFight );
                    UpdateBattleAutoFightState();
                    break;
                case PveBattleUIController.EButtonType.Pause:
                    PauseGame(true);
                    break;
            }
        }

        protected void PauseGame( bool _showPauseMenu )
        {
            // Stops time and blocks both the UI and the field touches; the menu is optional, so
            // stories can pause without it.
            Time.timeScale = 0;
            mBattleUICtrl.TouchBlock = true;
            mBattleTouchCtrl.TouchBlocked = true;
            if (_showPauseMenu)
            {
                mPauseMenuShowState = true;
                mBattlePauseUI.ShowPauseUI(currBattle.CurrWaveIndex, currBattle.WaveCount);
            }
        }

        protected override void PauseGame()
        {
            Debug.WriteLine("PveBattleTask.PauseGame");
            // The base pause request pauses without the menu.
            PauseGame(false);
        }

        protected override void ResumeGame()
        {
            Debug.WriteLine("PveBattleTask.ResumeGame");
            // Unblocks input, hides the menu and clears the pause and story flags;
            // UpdateBattleTimeScale then restores the chosen battle speed rather than 1.0.
            mBattleUICtrl.ResetPauseButton();
            mBattleUICtrl.TouchBlock = false;
            mBattleTouchCtrl.TouchBlocked = false;
            mBattlePauseUI.HidePauseUI();
            mPauseMenuShowState = false;
            mIsInStoryBoardState = false;
            UpdateBattleTimeScale();
        }

        public void OnPauseUIButtonHandler(PveBattlePauseUIController.EButtonType _type)
        {
            if (mIsPauseUIButtonClicked)
            {
                // exception :when user clicked OK too quickly,this might happen which will cause anomaly
                // or this click from virtual key or lockScreen waiting for this issue fix
                return;
            }
            switch (_type)
            {
                case PveBattlePauseUIController.EButtonType.GameMusic:
                    // Music and sound are stored as 1 or 0, with 1 as the default, and each press
                    // flips the value; music is stopped or restarted to match.
                    int musicPref = PlayerPrefs.GetInt("GameMusic", 1);
                    musicPref = (musicPref == 1) ? 0 : 1;
                    PlayerPrefs.SetInt("GameMusic", musicPref);
                    if (musicPref == 0)
                    {
                        AudioManager.Instance.StopBackGroundMusic();
                    }
                    else
                    {
                        PMCommonUtility.PlaySoundWithID("CommonButton");
                        PMCommonUtility.PlayBackgroundMusicWithID("PVEBattleBG");
                    }
                    mBattlePauseUI.UpdateMusicButtonState();
                    break;
                case PveBattlePauseUIController.EButtonType.GameSound:
                    int soundPref = PlayerPrefs.GetInt("GameSound", 1);
                    soundPref = (soundPref == 1) ? 0 : 1;
                    PlayerPrefs.SetInt("GameSound", soundPref);
                    if (soundPref == 1)
                        PMCommonUtility.PlaySoundWithID("CommonButton");
                    mBattlePauseUI.UpdateSoundButtonState();
                    break;
                case PveBattlePauseUIController.EButtonType.QuitGame:
                    // Quit restores normal time and hides the menu. The normal mode copies the
                    // level and difficulty before Stop and returns to the level list; the other
                    // modes first fetch data through a net task guarded by
                    // mIsPauseUIButtonClicked.
                    Time.timeScale = 1.0f;
                    mBattlePauseUI.HidePauseUI();
                    PMCommonUtility.PlaySoundWithID("CommonButton");
                    switch (_mode)
                    {
                        case PveBattleType.NormalPveBattle:
                            var levelId = _confLevel.LevelId;
                            var difficulty = _difficult.diffcultType.ToString();
                            Stop();
                            UITaskManager.Instance.StartUITask<PveInstanceLevelsTask>(typeof(PveInstanceLevelsTask).Name, (uiTask) =>
                            {
                                uiTask.SetupForStart(GameClient.instance.playerContext.currInstanceId, levelId, difficulty);
                            });
                            break;
                        case PveBattleType.ChuangWangBaoZang:
                            mIsPauseUIButtonClicked = true;
                            var netTask0 = new ActiveInstanceReqNetTask();
                            netTask0.onStop += task =>
                            {
                                var returnTask = task as ActiveInstanceReqNetTask;
                                mIsPauseUIButtonClicked = false;
                                if (returnTask.isSuccess)
                                {
                                    Stop();

                                    UITaskManager.Instance.StartUITask<ChuangWangBaoZangUITask>(typeof(ChuangWangBaoZangUITask).Name, (uiTask) =>
                                    {
                                        // After the instance screen opens, its callback blocks its
                                        // input while JuxianzhuangActiveInfoReqNetTask runs. On
                                        // success the screen pauses and the event screen opens; on
                                        // failure a tips window leads back to login.
                                        uiTask.SetupForStart(returnTask.Msg, () =>
                                        {
                                            uiTask.BlockUIInput();

                                            var netTaskInSub = new JuxianzhuangActiveInfoReqNetTask();
                                            netTaskInSub.onStop += returnNetTaskStop =>
                                            {
                                                var subActualTask = returnNetTaskStop as JuxianzhuangActiveInfoReqNetTask;
                                                uiTask.UnblockUIInput();
                                                if (subActualTask.isSuccess)
                                                {
                                                    uiTask.Pause();

                                                    UITaskManager.Instance.StartUITask<PVEEventUITask>(typeof(PVEEventUITask).Name, (returnUIStartTask) =>
                                                    {
                                                        returnUIStartTask.SetupForStart(subActualTask.Msg);
                                                    });
                                                }
                                                else
                                                {
                                                    UITaskManager.Instance.StartUITask<TipsWindowUITask>(typeof(TipsWindowUITask).Name, (errorTask) =>
                                                    {
                                                        errorTask.SetupForBattleResultCommitFailed();
                                                        errorTask.SetEventOnConfirm(() =>
                                                        {
                                                            Stop();
                                                            LoginTask.ReturnToLogin();
                                                        });
                                                    });
                                                }
                                            };
                                            netTaskInSub.Start();
                                        });
                                    });
                                }
                                else if (returnTask.isRelogin)
                                {
                                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", string.Empty).Value, TipsBoxTask.TipsBoxType.RichText);
                                }
                                else
                                {
                                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", string.Empty).Value, TipsBoxTask.TipsBoxType.RichText);
                                }
                            };
                            netTask0.Start();
                            break;
                        case PveBattleType.JuXianZhuang:
                            mIsPauseUIButtonClicked = true;
                            var netTask1 = new JuxianzhuangActiveInfoReqNetTask();
                            netTask1.onStop += task =>
                            {
                                var returnTask = task as JuxianzhuangActiveInfoReqNetTask;
                                mIsPauseUIButtonClicked = false;
                                if (returnTask.isSuccess)
                                {
                                    Stop();

                                    // DefaultActive is used when present, else DynamicActive;
                                    // isDefaultInstance is true only in the first case.
                                    var instanceInfo = returnTask.Msg.DefaultActive == null ? returnTask.Msg.DynamicActive : returnTask.Msg.DefaultActive;
                                    var isDefaultInstance = returnTask.Msg.DefaultActive == null ? false : true;
                                    UITaskManager.Instance.StartUITask<JuXianZhuangWeiRenUITask>(typeof(JuXianZhuangWeiRenUITask).Name, (uiTask) =>
                                    {
                                        uiTask.SetupForStart(instanceInfo, isDefaultInstance);
                                    });
                                }
                                else if (returnTask.isRelogin)
                                {
                                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", string.Empty).Value, TipsBoxTask.TipsBoxType.RichText);
                                }
                                else
                                {
                                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", string.Empty).Value, TipsBoxTask.TipsBoxType.RichText);
                                }
                            };
                            netTask1.Start();
                            break;
                        case PveBattleType.Adventure:
                            mIsPauseUIButtonClicked = true;
                            var netTask2 = new AdventrueInfoReqNetTask();
                            netTask2.onStop += (task) =>
                                {
                                    var returnTask = task as AdventrueInfoReqNetTask;
                                    mIsPauseUIButtonClicked = false;
                                    if (returnTask.isSuccess)
                                    {
                                        // Adventure pauses this task instead of stopping it before
                                        // opening the adventure screen.
                                        Pause();

                                        UITaskManager.Instance.StartUITask<AdventureUITask>(typeof(AdventureUITask).Name, null);
                                    }
                                    else
                                    {
                                        if (returnTask.isRelogin)
                                        {
                                            TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", string.Empty).Value, TipsBoxTask.TipsBoxType.RichText);
                                        }
                                        else
                                        {
                                            TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", string.Empty).Value, TipsBoxTask.TipsBoxType.RichText);
                                        }
                                    }
                                };
                            netTask2.Start();
                            break;
                    }
                    break;
                case PveBattlePauseUIController.EButtonType.ResumeGame:
                    PMCommonUtility.PlaySoundWithID("CommonButton");
                    ResumeGame();
                    break;
            }
        }

        protected override void UpdateBattleTimeScale()
        {
            // Also shows the current speed on the speed button.
            base.UpdateBattleTimeScale();
            mBattleUICtrl.UpdateBattleSpeed(mCurrentBattleSpeed);
        }

        protected virtual void UpdateBattleAutoFightState()
        {
            // Pushes a toggle command and then sets the button from mAutoFight, so the two stay in
            // step only when each change of mAutoFight is followed by one call here.
            PlayerInputCmd cmd = new PlayerInputCmd();
            cmd.CmdType = PlayerInputCmdType.ChangeAutoFightState;
            currBattle.PushPlayerInputCmd(cmd);
            mBattleUICtrl.UpdateAutoFightButtonState(mAutoFight != 0);
        }
        #endregion
    }
}
