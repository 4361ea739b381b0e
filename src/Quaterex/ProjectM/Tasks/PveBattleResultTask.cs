/*
 * Shows the end-of-battle result screens for four kinds of PvE fight, then hands control to
 * whichever screen the player picks next. A caller uses one SetupForStart overload to store the
 * server's verify acknowledgement and a mode string. The _battleResult and _dropInfo properties
 * then read the result and drops from the ack that matches that mode. Starting the task creates
 * the screen layers and, after a win, gathers atlas and character model assets; layer-load events
 * and the asset task's stop both feed CheckLoadResComplete, and whichever arrives last triggers
 * OnLoadResComplete to bind controllers and show the UI. Controller events then drive the win
 * animation, the level-up and feature-unlock popups, and the buttons that stop this task and start
 * the next one.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.Config;
using UnityEngine;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// A Task that lives from the start of loading the result screens until the player presses an
    /// exit button; OnStop tears down the layers and controllers it created.
    /// </summary>
    public class PveBattleResultTask : Task
    {
        /// <summary>
        /// Screen layers created in StartLoadRes. Only the main result UI layer exists for every
        /// result; the other three exist only after a win, and the level-up layer only when the
        /// player also levelled up.
        /// </summary>
        private QuaterexScreenLayer _fightersModelLayer;
        private QuaterexScreenLayer _mainBattleResultUILayer;
        private QuaterexScreenLayer _battleResultExpPBLayer;
        private QuaterexScreenLayer _expressLevelUpLayer;

        /// <summary>
        /// Controllers found inside the loaded layers; each stays null until OnLoadResComplete
        /// looks it up.
        /// </summary>
        private PveBattleResultSceneController _battleResultFightersSceneCtrl;
        private PveBattleResultUIController _mainBattleResultUICtrl;
        private PveBattleResultExpUIController _battleResultExpPBUICtrl;
        private ExpressLevelUpUIController _expressLevelUpUICtrl;
        /// <summary>
        /// Each SetupForStart overload fills one of these four acks and sets _mode to match, so
        /// _battleResult and _dropInfo know which one to read.
        /// </summary>
        private PVECommonFightResultVerifyAck _battleRst;
        private PVEActiveFightResultVerifyAck _activeInstanceBattleRst;
        private JuxianzhuangFightResultVerifyAck _juXianZhuangBattleRst;
        private AdventurePVEFightResultVerifyAck _adventureBattleRst;
        /// <summary>
        /// _pveLevel and _battleDifficultType come only from the normal-battle overload and are
        /// used only when the confirm button returns to level selection.
        /// </summary>
        private int _pveLevel;
        private string _battleDifficultType;
        /// <summary>
        /// Star rating set by the normal and adventure overloads only, and passed to
        /// InitBattleResultUI only in those two modes.
        /// </summary>
        private uint _starNum;
        /// <summary>
        /// Selects the ack read by _battleResult and _dropInfo, the InitBattleResultUI overload,
        /// and where the confirm button leads.
        /// </summary>
        private string _mode;

        public PveBattleResultTask()
            : base(typeof(PveBattleResultTask).Name, 2)
        {
        }
        
        /// <summary>
        /// One SetupForStart overload must run before Start, since StartLoadRes and every later
        /// step read the result and drops through _mode.
        /// </summary>
        public void SetupForStart(PVECommonFightResultVerifyAck _msg, int _level, string _difficult)
        {
            _battleRst = _msg;
            _pveLevel = _level;
            _battleDifficultType = _difficult;
            _mode = "NormalPveBattle";
            _starNum = _msg.StarNum;
        }

        /// <summary>
        /// No star count or level id is stored for ChuangWangBaoZang, and the result UI is
        /// initialised without stars in this mode.
        /// </summary>
        public void SetupForStart(PVEActiveFightResultVerifyAck _msg)
        {
            _activeInstanceBattleRst = _msg;
            _mode = "ChuangWangBaoZang";
        }

        public void SetupForStart(JuxianzhuangFightResultVerifyAck _msg)
        {
            _juXianZhuangBattleRst = _msg;
            _mode = "JuXianZhuang";
        }
        /// <summary>
        /// Adventure keeps the star count but no level id, since its confirm button only reopens
        /// AdventureUITask.
        /// </summary>
        public void SetupForStart(AdventurePVEFightResultVerifyAck _msg)
        {
            _adventureBattleRst = _msg;
            _mode = "Adventure";
            _starNum = _msg.StarNum;
        }

        /// <summary>
        /// Loading finishes through layer events and the asset task's stop callback; returning true
        /// lets the task run meanwhile, and the UI appears later from OnLoadResComplete.
        /// </summary>
        protected override bool OnStart()
        {
            StartLoadRes();
            return true;
        }

        /// <summary>
        /// The exp, scene and level-up controllers exist only after a won battle (level-up only
        /// with a player level-up), hence their null checks; the main controller and main layer are
        /// cleared without one. Instantiated fighter models are not destroyed here; StartLoadRes
        /// destroys any leftovers at the next start.
        /// </summary>
        protected override void OnStop()
        {
            // Clearing also empties what the main UI controller sees, because it was handed this
            // same dictionary instance.
            _dropItemIconDic.Clear();
            if (_battleResultExpPBUICtrl != null)
            {
                _battleResultExpPBUICtrl.ClearContext();
                _battleResultExpPBUICtrl = null;
            }

            if (_battleResultFightersSceneCtrl != null)
            {
                _battleResultFightersSceneCtrl.ClearContext();
                _battleResultFightersSceneCtrl = null;
            }

            if (_expressLevelUpUICtrl != null)
            {
                _expressLevelUpUICtrl.ClearContext();
                _expressLevelUpUICtrl = null;
            }
            _mainBattleResultUICtrl.ClearContext();
            _mainBattleResultUICtrl = null;

            if (_fightersModelLayer != null)
                SceneManager.instance.DestroyLayer(_fightersModelLayer);
            if (_battleResultExpPBLayer != null)
                SceneManager.instance.DestroyLayer(_battleResultExpPBLayer);
            if (_expressLevelUpLayer != null)
                SceneManager.instance.DestroyLayer(_expressLevelUpLayer);
            SceneManager.instance.DestroyLayer(_mainBattleResultUILayer);
        }

        protected override bool OnResume()
        {
            return true;
        }

        protected override void OnPause()
        {

        }

        #region LOAD_RELATED
        /// <summary>
        /// Creates the layers this result needs and, after a win, collects every asset path the
        /// result screens use. Each layer reports its loading to OnLayerLoadFinished.
        /// </summary>
        private void StartLoadRes()
        {
            SceneManager sm = SceneManager.instance;
            // Reset so that layers not needed for this result, such as the model scene after a
            // loss, are null, which OnLayerLoadFinished, CheckLoadResComplete and OnStop rely on.
            _fightersModelLayer = null;
            _battleResultExpPBLayer = null;
            _mainBattleResultUILayer = null;
            _expressLevelUpLayer = null;

            // A _battleResult of 0 counts as a win throughout this task, matching the victory
            // sound in OnLoadResComplete.
            if (_battleResult == 0)
            {
                _fightersModelLayer = sm.FindOrCreateLayer("PveBattleResultModelScenne", ScreenLayerType.Scene, new string[] { ResourcePathHelper.GetResPath("PveBattleResultModelScenne") });
                _fightersModelLayer.events += OnLayerLoadFinished;
                _battleResultExpPBLayer = sm.FindOrCreateLayer("PveBattleResultExpPBUI", ScreenLayerType.UI, new string[] { ResourcePathHelper.GetResPath("PveBattleResultExpPBUI") });
                _battleResultExpPBLayer.events += OnLayerLoadFinished;

                if (_dropInfo.IsPlayerLevelUp)
                {
                    _expressLevelUpLayer = sm.FindOrCreateLayer("ExpressLevelUpUI", ScreenLayerType.UI, new string[] { ResourcePathHelper.GetResPath("ExpressLevelUpUI") });
                    _expressLevelUpLayer.events += OnLayerLoadFinished;
                }
            }

            // Created on every path, win or loss, which is why OnLayerLoadFinished compares
            // against it first without a null check.
            _mainBattleResultUILayer = sm.FindOrCreateLayer("PveBattleResultUI", ScreenLayerType.UI, new string[] { ResourcePathHelper.GetResPath("PveBattleResultUI") });
            _mainBattleResultUILayer.events += OnLayerLoadFinished;

            // Drops icons and model instances from any previous run so both dictionaries describe
            // only this result.
            _dropItemIconDic.Clear();
            foreach (KeyValuePair<ulong, GameObject> kv in _fighterModels)
            {
                UnityEngine.Object.Destroy(kv.Value);
            }
            _fighterModels.Clear();

            // step1, 读取战斗结果界面需要展示的图标资源.
            if (_battleResult == 0) {
                // A set of asset paths, so an atlas or body model shared by several drops or cards
                // is requested once.
                HashSet<string> setSprites = new HashSet<string>();
                foreach (var dropInfo in _dropInfo.ItemDrop)
                {
                    string atlasPath = null;
                    string spriteName = null;
                    var isFind = false;
                    // Only drops that resolve to an atlas path get an icon entry; spriteName is
                    // not kept, only the atlas path.
                    if (PlayerContext.GetDetailFromDropItemInfo(dropInfo, out atlasPath, out spriteName, ref isFind) && null != atlasPath) {
                    var spInfo = new SpriteInfo(atlasPath);
                    // One SpriteInfo per atlas: for example, three drops from the same atlas add
                    // one dictionary entry and one path to load.
                    if (!_dropItemIconDic.ContainsKey(atlasPath))
                    {
                        _dropItemIconDic.Add(atlasPath, spInfo);
                        setSprites.Add(spInfo.atlasPath);
                    }
                }
            }

            // Each fighter that gained experience needs its body model; two cards sharing a body
            // model add its path once.
            foreach (ProFightCardExp e in _dropInfo.CardExp)
            {
                ulong instanceID = e.CardInstanceId;
                ClientCardInfo card = GameClient.instance.playerContext.GetClientCardInfoById(instanceID);
                if (!setSprites.Contains(card.ConfAvatarInfo.BodyModelRes))
                    setSprites.Add(card.ConfAvatarInfo.BodyModelRes);
            }

                // Cleared before the asset task is created so CheckLoadResComplete cannot report
                // completion on the layers alone; on a loss no assets are gathered and the flag is
                // left as it was.
                _isDynamicResLoaded = false;
                Dictionary<string, UnityEngine.Object> loadedAssets = new Dictionary<string, UnityEngine.Object>();
                LoadAssetsTask loadAssetsTask = new LoadAssetsTask("loadBattleResultUITask", setSprites, loadedAssets);
                // When the asset task stops, its loadedAssets map, keyed by asset path, is
                // consumed by OnDropItemResLoadFinisehd.
                loadAssetsTask.onStop += OnDropItemResLoadFinisehd;
            }
        }

        /// <summary>
        /// Attaches each drop's UIAtlas to its SpriteInfo and instantiates one model per fighter
        /// card, keyed by card instance id. A model that is not a GameObject in the loaded assets
        /// is logged and skipped, so that fighter gets no entry. It then marks dynamic resources
        /// done and, if the layers are also ready, shows the result.
        /// </summary>
        void OnDropItemResLoadFinisehd(Task task)
        {
            // Any other task type is rejected without changing state, so _isDynamicResLoaded stays
            // false and completion never fires from here.
            LoadAssetsTask loadAssetsTask = task as LoadAssetsTask;
            if (loadAssetsTask == null)
            {
                Debug.LogError("Unexpected task");
                return;
            }

            // step2, 读取掉落物品的texture.
            foreach (KeyValuePair<string, SpriteInfo> kv in _dropItemIconDic)
            {
                // Failures are only logged; an atlas that fails to resolve leaves its SpriteInfo
                // without an atlas.
                FillUIAtlasFromSpriteInfo(loadAssetsTask, kv.Value);
            }

            // step3, 读取卡牌
            foreach (ProFightCardExp e in _dropInfo.CardExp)
            {
                UInt64 instanceID = e.CardInstanceId;
                ClientCardInfo card = GameClient.instance.playerContext.GetClientCardInfoById(instanceID);
                string bodyModel = card.ConfAvatarInfo.BodyModelRes;
                GameObject go = loadAssetsTask.loadedAssets[bodyModel] as GameObject;
                if (go == null)
                {
                    Debug.LogError("Can't get gameobject from asset" + bodyModel);
                    continue;
                }

                // A copy is instantiated so the loaded prefab asset itself is left as loaded; the
                // copy is what goes to the scene controller.
                go = UnityEngine.Object.Instantiate(go) as GameObject;
                // A missing PMCharacterController is only logged; the instance is still stored.
                if (go.GetComponent<PMCharacterController>() == null)
                {
                    Debug.LogError("Can't get character controller from game object " + go.name);
                }
                // Indexer assignment means a repeated card instance id replaces the earlier entry
                // instead of throwing.
                _fighterModels[instanceID] = go;
            }

            _isDynamicResLoaded = true;
            if (CheckLoadResComplete()){
                OnLoadResComplete();
            }
        }

        /// <summary>
        /// Handles load events from every layer this task created. Any event other than LoadOk
        /// aborts with an exception, and a layer that loaded unsubscribes, so later events from it
        /// are ignored. The null checks matter because layers not created for this result are null.
        /// The completion check runs after each event, so whichever load finishes last shows the
        /// screens.
        /// </summary>
        void OnLayerLoadFinished(string layerName, string eventName, string param)
        {
            if (layerName == _mainBattleResultUILayer.name)
            {
                if (eventName != ScreenLayerEvent.LoadOk) {
                    throw new Exception("pve _mainBattleResultUILayer load failed");
                }
                _mainBattleResultUILayer.events -= OnLayerLoadFinished;
            }
            else if (_fightersModelLayer != null && layerName == _fightersModelLayer.name) {
                if (eventName != ScreenLayerEvent.LoadOk) {
                    throw new Exception("pve _fightersModelLayer load failed");
                }
                _fightersModelLayer.events -= OnLayerLoadFinished;
            }
            else if (_battleResultExpPBLayer != null && layerName == _battleResultExpPBLayer.name)
            {
                if (eventName != ScreenLayerEvent.LoadOk) {
                    throw new Exception("pve _battleResultExpPBLayer load failed");
                }
                _battleResultExpPBLayer.events -= OnLayerLoadFinished;
            }
            else if (_expressLevelUpLayer != null && layerName == _expressLevelUpLayer.name)
            {
                if(eventName != ScreenLayerEvent.LoadOk)
                {
                    throw new Exception("_expressLevelUpLayer load failed");
                }

                _expressLevelUpLayer.events -= OnLayerLoadFinished;
            }

            if (CheckLoadResComplete())
            {
                OnLoadResComplete();
            }
        }

        /// <summary>
        /// Looks up the atlas prefab by its path and stores its UIAtlas component on the
        /// SpriteInfo. It logs and returns false when the path was not loaded or the object has no
        /// UIAtlas.
        /// </summary>
        bool FillUIAtlasFromSpriteInfo(LoadAssetsTask task, SpriteInfo spInfo)
        {
            UnityEngine.Object obj = null;
            if (!task.loadedAssets.TryGetValue(spInfo.atlasPath, out obj))
            {
                Debug.LogError("Can't get gameobject from asset" + spInfo.atlasPath);
                return false;
            }
            var atlas = (obj as GameObject).GetComponent<UIAtlas>();
            if (atlas == null)
            {
                Debug.LogError("Can't get UIAtlas from gameobject" + spInfo.atlasPath);
                return false;
            }
            spInfo.atlas = atlas;
            return true;
        }

        /// <summary>
        /// Completion needs the dynamic-asset flag plus every layer created for this result. A win
        /// without a level-up waits on four conditions, a win with a level-up on five, and a loss
        /// on two (the flag and the main UI layer).
        /// </summary>
        bool CheckLoadResComplete()
        {
            if (_battleResult == 0)
            {
                if (!_dropInfo.IsPlayerLevelUp)
                {
                    return _isDynamicResLoaded &&
                           _mainBattleResultUILayer.isLoaded &&
                           _battleResultExpPBLayer.isLoaded &&
                           _fightersModelLayer.isLoaded;
                }
                else
                {
                    return _isDynamicResLoaded &&
                           _mainBattleResultUILayer.isLoaded &&
                           _battleResultExpPBLayer.isLoaded &&
                           _fightersModelLayer.isLoaded &&
                           _expressLevelUpLayer.isLoaded;
                }
            }
            else
            {
                return _isDynamicResLoaded && _mainBattleResultUILayer.isLoaded;
            }

        }

        /// <summary>
        /// Binds controllers and shows the screens once everything is loaded. Controllers are
        /// looked up only while still null, so a repeated call reuses them instead of subscribing
        /// their events again. The main UI layer is pushed first; on a win the model scene and exp
        /// layers follow, then the level-up layer when needed.
        /// </summary>
        void OnLoadResComplete()
        {
            if (_mainBattleResultUICtrl == null)
            {
                // The true argument includes inactive children, so a controller on a hidden object
                // is still found; the first match is used.
                var controllerArray = _mainBattleResultUILayer.GetComponentsInChildren<PveBattleResultUIController>(true);
                if (controllerArray.Length == 0)
                {
                    throw new System.Exception("PveBattleResultUIController can not find");
                }
                _mainBattleResultUICtrl = controllerArray[0];
                // The SpriteInfo entries already carry their atlases here, because on a win this
                // method only runs after OnDropItemResLoadFinisehd set the dynamic flag.
                _mainBattleResultUICtrl.dropItemsSpriteInfo = _dropItemIconDic;
                _mainBattleResultUICtrl.CloseResultUIEvent += OnBattleResultUIClose;
                _mainBattleResultUICtrl.OnLabelShiftingFinishedEvent += OnUILabelShiftingFinished;
            }
            SceneManager.instance.PushStack(_mainBattleResultUILayer);
            // Only normal and adventure modes have a star count, so only they use the overload
            // that shows stars.
            if (_mode == "NormalPveBattle" || _mode == "Adventure")
            {
                _mainBattleResultUICtrl.InitBattleResultUI(_battleResult == 0, _dropInfo, _starNum);
            }
            else
            {
                _mainBattleResultUICtrl.InitBattleResultUI(_battleResult == 0, _dropInfo);
            }

            if (_battleResult == 0)
            {
                // Subscribed only on a win; the handler unsubscribes itself, so the follow-up
                // popups run once.
                _mainBattleResultUICtrl.OnWinPatternTweenFinishedEvent += OnUIWinPatternTweenFinished;
                #region BATTLE_RESULT_3DSCENE
                if (_battleResultFightersSceneCtrl == null)
                {
                    var controllerArray = _fightersModelLayer.GetComponentsInChildren<PveBattleResultSceneController>(true);
                    if (controllerArray.Length == 0)
                    {
                        throw new System.Exception("PveBattleResultSceneController can not find ");
                    }
                    _battleResultFightersSceneCtrl = controllerArray[0];
                }

                if (_battleResultExpPBUICtrl == null)
                {
                    var controllerArray = _battleResultExpPBLayer.GetComponentsInChildren<PveBattleResultExpUIController>(true);
                    if (controllerArray.Length == 0)
                    {
                        throw new System.Exception("PveBattleResultExpUIController can not find");
                    }
                    _battleResultExpPBUICtrl = controllerArray[0];
                    // Upgrade moments reported by the exp bar UI are forwarded by fighter index to
                    // the 3D scene for its effect.
                    _battleResultExpPBUICtrl.OnFighterUpgradeEvent += OnFighterUpgraded;
                }
                SceneManager.instance.PushStack(_fightersModelLayer);
                SceneManager.instance.PushStack(_battleResultExpPBLayer);
                #endregion

                // Looked up only when the player levelled up, matching the layer created in
                // StartLoadRes.
                if (_dropInfo.IsPlayerLevelUp && _expressLevelUpUICtrl == null)
                {
                    var controllerArray = _expressLevelUpLayer.GetComponentsInChildren<ExpressLevelUpUIController>(true);
                    if(controllerArray.Length == 0)
                    {
                        throw new Exception("ExpressLevelUpUIController can not find");
                    }

                    _expressLevelUpUICtrl = controllerArray[0];
                    // The level-up popup's main-scene button ends this task through
                    // OnMainSceneButtonClick.
                    _expressLevelUpUICtrl.EventOnMainSceneButtonClick += OnMainSceneButtonClick;

                    SceneManager.instance.PushStack(_expressLevelUpLayer);
                }

                // The scene controller gets the card experience list and the instantiated models
                // keyed by card instance id.
                _battleResultFightersSceneCtrl.InitBattleResultScene(_dropInfo.CardExp, _fighterModels);
                _battleResultExpPBUICtrl.InitBattleResultExpUI(_dropInfo.CardExp);
                PMCommonUtility.PlaySoundWithID("BattleVictory");
            }
            else
            {
                PMCommonUtility.PlaySoundWithID("BattleDefeat");
            }
        }
        /// <summary>
        /// Runs once after the win animation. It starts the exp particles, then shows the player
        /// level-up popup together with any feature unlocked at the current level. Without a
        /// level-up, a normal battle whose mystery merchant is still present opens the merchant
        /// notice instead.
        /// </summary>
        private void OnUIWinPatternTweenFinished()
        {
            _mainBattleResultUICtrl.OnWinPatternTweenFinishedEvent -= OnUIWinPatternTweenFinished;
            _battleResultExpPBUICtrl.PlayParticleSystems();

            if (_dropInfo.IsPlayerLevelUp)
            {
                // Map of main-scene functions to the player level that unlocks each one.
                var mainCityFunctionLvReqMap = LogicDataHelper.ConfigDataLoader.GetMainSceneUIFunctionLevelRequirementMap();

                _expressLevelUpUICtrl.ShowExpressLevelUpUI(_dropInfo.OrgPlayerLevel, _dropInfo.NewPlayerLevel);

                //函数内部只处理了“当前等级解锁了功能开启，其他情况时函数传入功能名称为空”的情况——暂时先这样做，方便快速展示功能开启界面
                //并未处理“升级为当前等级 + n，其间解锁了n个功能开启”的情况 —— 完善该情况仅需修改前两行代码，且此情况确定产品无需求，暂不做处理
                foreach (var p in mainCityFunctionLvReqMap)
                {
                        // The first named function whose required level equals the current level
                        // is shown as newly opened and the method returns; dictionary enumeration
                        // order decides which one wins if several share that level.
                        if(GameClient.instance.playerContext.bjLevel == p.Value.NeedLevel &&
                            !string.IsNullOrEmpty(p.Value.FunctionName))
                        {
                            _expressLevelUpUICtrl.ShowNewSystemOpenUI(GameClient.instance.playerContext.bjLevel, p.Value.FunctionName, true);
                            return;
                        }
                }
                // No named function unlocks at this level, so the popup is still asked to show,
                // with an empty name and false.
                _expressLevelUpUICtrl.ShowNewSystemOpenUI(GameClient.instance.playerContext.bjLevel, string.Empty, false);
            }
            else if (_battleRst != null && new DateTime(_battleRst.MysteryBussinessmanLeaveTime) > GameClient.instance.playerContext.CurrentServerTime) {
                UITaskManager.Instance.StartUITask<MysteryBussinessmanNotifyUITask>(typeof(MysteryBussinessmanNotifyUITask).Name,
                      (returnUITask) => {
                          // The notice task receives this task's name.
                          returnUITask.SetupForStart(this.name);
                      });
            }
        }
        /// <summary>
        /// Chains the main UI's label animation into the exp bar display; the exp controller is set
        /// only on a win.
        /// </summary>
        private void OnUILabelShiftingFinished()
        {
            _battleResultExpPBUICtrl.ShowTheExpUI();
        }
        private void OnFighterUpgraded(int _fighterIdx)
        {
            _battleResultFightersSceneCtrl.PlayFighterUpgradeEffect(_fighterIdx);
        }

        /// <summary>
        /// The Running check ignores clicks arriving after the task has already stopped, so the
        /// main scene is not started twice.
        /// </summary>
        void OnMainSceneButtonClick()
        {
            Debug.Log("PveBattleResultTask :: OnMainSceneButtonClick");

            if (state != TaskState.Running)
                return;
            Stop();
            UITaskManager.Instance.StartUITask<MainSceneUITask>(typeof(MainSceneUITask).Name);
        }

        /// <summary>
        /// Stops this task first, which tears down all result layers in OnStop, then starts the
        /// screen chosen by the button. Confirm returns to where the fight came from, depending on
        /// _mode; the other buttons open the same screens in every mode.
        /// </summary>
        private void OnBattleResultUIClose(PveBattleResultUIController.EButtonType _btnType)
        {
            PMCommonUtility.PlaySoundWithID("CommonButton");
            Stop();
            switch (_btnType)
            {
                case PveBattleResultUIController.EButtonType.eConfirm:
                    if (_mode == "NormalPveBattle")
                    {
                        // This callback reads _pveLevel and the stored ack after Stop; OnStop does
                        // not clear those fields.
                        UITaskManager.Instance.StartUITask<PveInstanceLevelsTask>(typeof(PveInstanceLevelsTask).Name,
                  (uiTask) =>
                  {                      
                      // A loss reopens the same level. A win opens the next level of the current
                      // instance and difficulty, or the same level when there is none: winning
                      // level 5 whose next is 6 opens 6, while winning the last level reopens it.
                      int nextLevelId = _pveLevel;
                      if (_battleResult == 0)
                      {
                          ClientPveInstanceInfo instanceInfo = GameClient.instance.playerContext.GetInstanceInfoById(GameClient.instance.playerContext.currInstanceId);
                          ClientPveInstanceDifficultInfo future = instanceInfo.GetDifficultInfo(GameClient.instance.playerContext.currInstanceDifficulty.ToString());
                          ClientPveLevelInfo nextLevel = future.GetNextLevelById(_pveLevel);
                          nextLevelId = nextLevel == null ? _pveLevel : nextLevel.LevelId;
                      }                     
                      uiTask.SetupForStart(GameClient.instance.playerContext.currInstanceId, nextLevelId, _battleDifficultType);
                  });
                    }
                    else if (_mode == "ChuangWangBaoZang")
                    {
                        // The ChuangWangBaoZang screen opens only after this request succeeds. A
                        // failure shows a tip, with a separate message when the task reports a
                        // relogin.
                        ActiveInstanceReqNetTask task = new ActiveInstanceReqNetTask();
                        task.onStop += (task_) =>
                        {
                            ActiveInstanceReqNetTask actualTask = task_ as ActiveInstanceReqNetTask;
                            if (actualTask.isSuccess)
                            {
                                UITaskManager.Instance.StartUITask<ChuangWangBaoZangUITask>(typeof(ChuangWangBaoZangUITask).Name,
                              (uiTask) =>
                              {
                                  // The callback handed to the screen blocks its input while a
                                  // JuxianzhuangActiveInfo request runs and unblocks it on either
                                  // outcome. On success it pauses that screen and opens
                                  // PVEEventUITask with the reply; otherwise it shows a failure
                                  // tip.
                                  uiTask.SetupForStart(actualTask.Msg,
                                  () =>
                                  {
                                      uiTask.BlockUIInput();
                                      var subTask = new JuxianzhuangActiveInfoReqNetTask();
                                      subTask.onStop += (returnNetTaskStop)=>
                                          {
                                              JuxianzhuangActiveInfoReqNetTask subActualTask = returnNetTaskStop as JuxianzhuangActiveInfoReqNetTask;
                                              uiTask.UnblockUIInput();
                                              if (subActualTask.isSuccess)
                                              {
                                                  uiTask.Pause();
                                                  UITaskManager.Instance.StartUITask<PVEEventUITask>(typeof(PVEEventUITask).Name,
                                                      (returnUIStartTask)=>{
                                                          returnUIStartTask.SetupForStart(subActualTask.Msg);
                                                  });
                                              }
                                              else
                                              {
                                                  TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", "NetTaskFail").Value, 2);
                                              }
                                          };
                                      subTask.Start();
                                  });
                              });
                            }
                            else
                            {
                                if (actualTask.isRelogin) {
                                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", string.Empty).Value, 2);
                                }
                                else {
                                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", string.Empty).Value, 2);
                                }
                            }
                        };
                        task.Start();
                    }
                    else if (_mode == "JuXianZhuang")
                    {
                        // JuXianZhuang likewise requests activity info before opening its screen,
                        // with the same failure tips.
                        JuxianzhuangActiveInfoReqNetTask task = new JuxianzhuangActiveInfoReqNetTask();
                        task.onStop += (returnNetTaskStop) =>
                            {
                                JuxianzhuangActiveInfoReqNetTask actualTask = returnNetTaskStop as JuxianzhuangActiveInfoReqNetTask;
                                if (actualTask.isSuccess)
                                {
                                    // DefaultActive is used when present, otherwise DynamicActive,
                                    // and isDefaultInstance records which one was chosen.
                                    ProJuxianzhuangActiveInfo instanceInfo = actualTask.Msg.DefaultActive == null ? actualTask.Msg.DynamicActive : actualTask.Msg.DefaultActive;
                                    bool isDefaultInstance = actualTask.Msg.DefaultActive == null ? false : true;
                                    UITaskManager.Instance.StartUITask<JuXianZhuangWeiRenUITask>(typeof(JuXianZhuangWeiRenUITask).Name,
                                        (uiTask) =>
                                        {
                                            uiTask.SetupForStart(instanceInfo, isDefaultInstance);
                                        });
                                }
                                else
                                {
                                    if (actualTask.isRelogin) {
                                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", string.Empty).Value, 2);
                                    }
                                    else {
                                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", string.Empty).Value, 2);
                                    }

                                }
                            };
                        task.Start();
                    }
                    else if (_mode == "Adventure")
                    {
                        UITaskManager.Instance.StartUITask<AdventureUITask>(typeof(AdventureUITask).Name);
                    }
                    break;
                // The equip, recruit, army and skill buttons ignore _mode and open their screen
                // with a fixed string argument.
                case PveBattleResultUIController.EButtonType.eEnhanceEquip:
                    UITaskManager.Instance.StartUITask<EquipListUITask>(typeof(EquipListUITask).Name,
                          (task) =>
                          {
                              task.SetupForStart("EquipList");
                          });

                    break;
                case PveBattleResultUIController.EButtonType.eRecruit:
                    UITaskManager.Instance.StartUITask<MallUITask>(typeof(MallUITask).Name,
                    (uiTask) =>
                    {
                        uiTask.SetupForStart("GambleCharacter");
                    }
                );
                    break;
                case PveBattleResultUIController.EButtonType.eUpgradeArmy:
                    UITaskManager.Instance.StartUITask<CardListUITask>(typeof(CardListUITask).Name,
                  (task) =>
                  {
                      task.SetupForStart("CardList");
                  });
                    break;
                case PveBattleResultUIController.EButtonType.eUpgradeSkill:
                    UITaskManager.Instance.StartUITask<KongfuListUITask>(typeof(KongfuListUITask).Name,
                  (task) =>
                  {
                      task.SetupForStart("KongfuList");
                  });
                    break;
            }
        }
        #endregion

        #region DATA
        /// <summary>
        /// Starts true so a loss, which gathers no dynamic assets, is not held back by it;
        /// StartLoadRes clears it only on a win.
        /// </summary>
        private bool _isDynamicResLoaded = true;

        /// <summary>
        /// Result code from the ack chosen by _mode; 0 counts as a win everywhere in this task. An
        /// unknown or unset mode also yields 0.
        /// </summary>
        private int _battleResult { 
            get
            { 
                switch (_mode) {
                    case "NormalPveBattle":
                        return _battleRst.Result;
                    case "ChuangWangBaoZang":
                        return _activeInstanceBattleRst.Result;
                    case "JuXianZhuang":
                        return _juXianZhuangBattleRst.Result;
                    case "Adventure":
                        return _adventureBattleRst.Result;
                }
                return 0;
            }
        }
        /// <summary>
        /// Drop and experience info from the same ack as _battleResult; null when _mode matches
        /// none of the four modes.
        /// </summary>
        public ProFightDropInfo _dropInfo
        {
            get
            {
                switch (_mode)
                {
                    case "NormalPveBattle":
                        return _battleRst.DropInfo;
                    case "ChuangWangBaoZang":
                        return _activeInstanceBattleRst.DropInfo;
                    case "JuXianZhuang":
                            return _juXianZhuangBattleRst.DropInfo;
                    case "Adventure":
                        return _adventureBattleRst.DropInfo;
                }
                return null;
            }
        }
        #endregion


        #region 掉落物品图片
        /// <summary>
        /// Drop icons keyed by atlas path, handed to the main UI controller as the same instance.
        /// </summary>
        Dictionary<string, SpriteInfo> _dropItemIconDic = new Dictionary<string, SpriteInfo>();
        #endregion

        #region 我方战斗模型
        /// <summary>
        /// Instantiated fighter models keyed by card instance id; StartLoadRes destroys and clears
        /// them before each load.
        /// </summary>
        Dictionary<UInt64, GameObject> _fighterModels = new Dictionary<ulong, GameObject>();
        #endregion
    }
}
