/*
 * Runs the main hub screen. It creates six screen layers and loads the battle team's character
 * models plus a shadow prefab as dynamic resources. Once every layer and the dynamic resources
 * report loaded, it finds the controllers, wires their events and the player-context events, and
 * fills the view. Pausing takes the layers off the scene stack; resuming pushes the four base
 * layers back, and rebuilds the models only when the battle team changed after they were
 * collected. Each tick refreshes stamina timers, random character talk and a rotating banner. Most
 * button handlers share one guard, close any pending user guide, then either pause this task to
 * open another UI task or send a request whose onStop callback releases the input block and shows
 * a tip box on failure.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.Contracts;
using System.Linq;
using UnityEngine;

using Quaterex.ProjectM;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.CommonUtility;

namespace Quaterex.ProjectM.Tasks
{
  /// <summary>
  /// Relies on inherited members it never declares: state, _uiLayer, _uiCtrl, _spriteDict,
  /// _isDynamicResLoaded, _storedUpdateViewParam, ExecAfterTicks, BlockUIInput and UnblockUIInput.
  /// The _mainSceneUILayer and _mainSceneUICtrl properties near the end are only aliases for
  /// _uiLayer and _uiCtrl.
  /// </summary>
  public class MainSceneUITask : UITaskBaseWithLoading
  {
    /// <summary>
    /// Story board ids passed to StoryBoardTask.SetupForStart. 301 plays on first entry before card
    /// selection. 401 plays on first entry when a card was already chosen, before the guided
    /// rename. 501 plays after the guided rename request succeeds.
    /// </summary>
    private const int _storyBoardIdBeforeCardSelect = 301;
    private const int _storyBoardIdBeforeCreateName = 401;
    private const int _storyBoardIdAfterCreateName = 501;

    // Inside Quaterex.ProjectM a bare ConfigDataLoader names the namespace; this names the loader.
    private static Quaterex.ProjectM.ConfigDataLoader.IConfigDataLoader ConfigDataLoader { get { return LogicDataHelper.ConfigDataLoader; } }

    /// <summary>
    /// Static, so any code can ask the next start to abort. OnStart clears the flag and calls
    /// LoginTask.ReturnToLogin instead of starting. Both first-entry story-end callbacks also check
    /// the flag, so they open neither card selection nor the rename overlay once a return to login
    /// is pending.
    /// </summary>
    public static bool ReturnToLoginNow {get; set;}

    //User Guide task begin
    private event Action eventOnUserGuideEnd;
    //User Guide task end

    private float lastTimeInfoUpdateTime = 0;
    /// <summary>
    /// Seconds accumulated since the last talk roll; OnTick rolls once this exceeds
    /// characterTalkPeriod + characterTalkDurationTime. ResetTalkRangTimeToDelayTime starts it at
    /// the duration instead of zero, so the next roll comes after only the period. With a period of
    /// 8 and a duration of 3, a roll that plays a talk sets the value to 0 and the next roll waits
    /// 11 seconds. A reset sets it to 3, so the next roll waits 8 seconds.
    /// </summary>
    private float lastCharacterChangeAnimationUpdateTime = 0;
    /// <summary>
    /// Fixed part of the banner interval, read from a configurable constant in OnStart. Unlike the
    /// two talk timings, it is not divided by 1000.
    /// </summary>
    private float nextBroadcastDelayUpdateTime = 0;
    /// <summary>
    /// Seconds accumulated since the banner text was last set. OnTick compares it against the sum
    /// of both banner delay fields.
    /// </summary>
    private float broadcastUpdateDateTime = 0;
    /// <summary>
    /// Threshold against UnityEngine.Random.Range(0, 10000), which yields 0 to 9999. A talk plays
    /// only when the roll is strictly above this. A value of 3000 lets rolls 3001 to 9999 through,
    /// which is 6999 of 10000, or 69.99%.
    /// </summary>
    private int characterTalkProbability;
    /// <summary>
    /// Gap in seconds between talk rolls, converted from the configured milliseconds by /1000f, so
    /// 5000 becomes 5.0.
    /// </summary>
    private float characterTalkPeriod;
    private float characterTalkDurationTime;
    /// <summary>
    /// Variable part of the banner interval: whatever SetTitleAdvertiseText returned for the last
    /// text shown. OnResume sets it to 0, so after a pause the banner comes back after only the
    /// fixed delay. It differs from nextBroadcastDelayUpdateTime only in the case of its first
    /// letter.
    /// </summary>
    private float NextBroadcastDelayUpdateTime = 0;
    /// <summary>
    /// The team timestamp captured when model paths are collected for loading. Starting at
    /// DateTime.MinValue means any real team timestamp compares as newer until the first
    /// collection.
    /// </summary>
    private DateTime _lastBattleTeamInfoUpdateTime = DateTime.MinValue;
    /// <summary>
    /// Battle team indexes that currently show a time reward. GetRewardList fills it only while it
    /// is empty, so the chosen characters stay the same across refreshes. A successful claim
    /// removes its index. While the list is non-empty, OnTick plays no random talk.
    /// </summary>
    private List<int> RewardIndexListCache             = new List<int>();
    /// <summary>
    /// Owns the instantiated character models, at most five, one per team slot that loaded. Every
    /// dynamic load destroys and rebuilds the whole list.
    /// </summary>
    private List<GameObject> _cardModelList            = new List<GameObject>();
    /// <summary>
    /// Bonus box rewards keyed 0, 1 and 2. They are converted from config once, on the first daily
    /// task info ack, while the dictionary is still empty.
    /// </summary>
    private Dictionary<int, List<ProDropItemInfo>> _dailyTaskBonusBoxItems = new Dictionary<int, List<ProDropItemInfo>>();
    /// <summary>
    /// Per-task rewards keyed by (int)DailyTaskType, built once from the task list present at the
    /// first daily task info ack.
    /// </summary>
    private Dictionary<int, List<ProDropItemInfo>> _dailyTaskSingleTaskItems = new Dictionary<int, List<ProDropItemInfo>>();

    /// <summary>
    /// The task name is the class name; StartUITask&lt;MainSceneUITask&gt; calls elsewhere in the
    /// class pass the same name to return here.
    /// </summary>
    public MainSceneUITask() : base(typeof(MainSceneUITask).Name)
    {
    }

    /// <summary>
    /// isFromLogin&Login use only! If true done some thing that someone who login by press logout button don't need to do.
    /// </summary>
    /// <param name="isFromLogin"></param>
    public void SetupForStart(bool isFromLogin = false)
    {
        // Clearing the recharge flag stops a plain start from opening the mail list because of an
        // earlier SetupForStartFromGettingFirstRechargeMail call.
        _isFromLogIn                = isFromLogin;
        _isForGettingFirstRechargeGift  = false;
    }

    public void SetupForStartFromGettingFirstRechargeMail()
    {
        // PostUpdateDynamicDataToView reads this flag once: it requests mail briefs, opens
        // MailListUITask on success, and clears the flag before sending.
        _isFromLogIn                = false;
        _isForGettingFirstRechargeGift  = true;
    }

    protected override bool OnStart()
    {
        Debug.Log("MainSceneUITask::OnStart");

        // Checked before any config is read or the SDK toolbar is shown, so an aborted start
        // touches none of that state.
        if (MainSceneUITask.ReturnToLoginNow)
        {
            Debug.Log("MainSceneUITask::OnStart    ReturnToLoginNow");
            MainSceneUITask.ReturnToLoginNow = false;

            LoginTask.ReturnToLogin();

            // Returns false without calling base.OnStart, so none of the base start logic runs for
            // this attempt.
            return false;
        }

        // The talk timings arrive in milliseconds and are scaled to seconds below. This banner
        // delay is used unscaled.
        nextBroadcastDelayUpdateTime = ProjectM.LogicData.LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_TitleAdvertiseTextDelayTime).Value;
        characterTalkProbability = ProjectM.LogicData.LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_CharacterTalkProbability).Value;
        characterTalkPeriod = ProjectM.LogicData.LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_CharacterTalkDelayTime).Value/1000f;
        characterTalkDurationTime = ProjectM.LogicData.LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_CharacterTalkDurationTime).Value/1000f;

        // Primes the talk timer so the first roll waits only characterTalkPeriod after start.
        ResetTalkRangTimeToDelayTime();

        SDK.SDKManager.instance.ShowSDKToolbar(true);

        return base.OnStart();
    }

    /// <summary>
    /// Tear-down runs in this order: event unsubscription, controller release, layer destruction,
    /// then base.OnStop.
    /// </summary>
    protected override void OnStop()
    {   
      Debug.Log("MainSceneUITask::OnStop");

      AudioManager.Instance.StopBackGroundMusic();

      // These unsubscriptions mirror the subscriptions in OnLoadResComplete. Without them the
      // player context would keep invoking handlers that use controllers nulled just below;
      // OnPlayerContextDailyTaskInfoAck, for example, iterates _dailyTaskUICtrl.itemList.
      if (GameClient.instance.playerContext != null)
      {
        GameClient.instance.playerContext.EventOnDailyTaskInfoAck -= OnPlayerContextDailyTaskInfoAck;
        GameClient.instance.playerContext.EventOnDailyTaskBonusBoxAck -= OnDailyTaskBonusBoxAck;
        GameClient.instance.playerContext.EventOnTimeRewardNumberNtf -= OnTimeRewardNumberNtf;
        GameClient.instance.playerContext.EventOnPlayerInfoUpdate -= UpdatePlayerInfo;
        GameClient.instance.playerContext.EventOnNewMailReceiveNtf -= UpdateNewEventTagForMail;
        GameClient.instance.playerContext.EventOnMailStateUpdate -= UpdateNewEventTagForMail;
        GameClient.instance.playerContext.EventOnChatStateUpdate -= UpdateNewEventTagForChatLog;
      }

      // Nulling _charShowCtrl makes the guard in OnLoadResComplete true on the next load, so
      // controllers are looked up and every event is subscribed again after a restart.
      if (_charShowCtrl != null)
      {
        _charShowCtrl.ClearContext();
        _charShowCtrl = null;
      }

      if (_playerInfoUICtrl != null)
      {
        _playerInfoUICtrl.ClearContext();
        _playerInfoUICtrl = null;
      }

      if (_dailyTaskUICtrl != null)
      {
        _dailyTaskUICtrl.ClearContext();
        _dailyTaskUICtrl = null;
      }

      if (_reNameTaskUICtrl != null)
      {
        _reNameTaskUICtrl.ClearContext();
        _reNameTaskUICtrl = null;
      }

      var sceneMgr = SceneManager.instance;
      // _bgLayer is set only once StartLoadLayerRes has run, so a stop before layer creation skips
      // the destroy calls.
      if(_bgLayer != null)
      {
        sceneMgr.DestroyLayer(_bgLayer);
        sceneMgr.DestroyLayer(_characterShowLayer);
        sceneMgr.DestroyLayer(_playerInfoUILayer);
        sceneMgr.DestroyLayer(_dailyTaskUILayer);
        sceneMgr.DestroyLayer(_renameUILayer);
      }

      mCharacterShadowPrefab = null;

      // Drops guide-end callbacks queued in this session, so a later OnUserGuideEnd cannot pause a
      // guide from a previous run.
      eventOnUserGuideEnd = null;


      base.OnStop();
    }


    /// <summary>
    /// OnPause cleared the banner and removed the layers. Resume restores them, either directly or
    /// through a full model reload when the battle team changed.
    /// </summary>
    protected override bool OnResume()
    { 
      Debug.Log("MainSceneUITask::OnResume");

      // A zero variable banner delay plus a fresh broadcast timer would show text after the fixed
      // delay; here only the variable part is zeroed and broadcastUpdateDateTime keeps its value.
      ResetTalkRangTimeToDelayTime();
      NextBroadcastDelayUpdateTime = 0;

      PMCommonUtility.PlayBackgroundMusicWithID("MainBG");

      // With the IsNeedUpdateDynamicDataCache override returning false, this branch never runs for
      // this class.
      if (IsNeedUpdateDynamicDataCache())
      {
          UpdateDynamicDataCache();
      }

      // The reload path defers work by three ticks under the loading screen, blocks input, and
      // then goes through StartLoadDynamicRes. That load ends in OnDynamicResLoadFinished, which
      // rebuilds the team models.
      if (IsNeedReloadDynamicRes())
      {
        UITaskManager.Instance.ShowLoading(true);

        //Delay at least 3 tick to make sure we have already pop ui of stack.
        ExecAfterTicks(()=>{
          BlockUIInput();
          StartLoadDynamicRes(OnDynamicResLoadFinished);
        }, 3);
      }
      else
      {
        // Only the four base layers return to the stack. The player info and rename overlays are
        // pushed again only by their buttons or the first-entry rename step.
        SceneManager.instance.PushStack(_bgLayer);
        SceneManager.instance.PushStack(_characterShowLayer);
        SceneManager.instance.PushStack(_mainSceneUILayer);
        SceneManager.instance.PushStack(_dailyTaskUILayer);

        // Redraws with the parameter stored by the base class, because nothing was reloaded and
        // the controllers are still valid.
        UpdateDynamicDataToView(_storedUpdateViewParam);
      }

      return true; //Must return true by Task.cs rules.
    }

    /// <summary>
    /// A reload is needed when the battle team changed after the recorded time, which is taken
    /// when the team's models are collected for loading.
    /// </summary>
    protected override bool IsNeedReloadDynamicRes()
    {
      // Strictly greater than: an equal timestamp means the loaded models still match the team, so
      // no reload happens.
      return GameClient.instance.playerContext.LastBattleTeamInfoUpdateTime > _lastBattleTeamInfoUpdateTime;
    }

    /// <summary>
    /// Always false here, so OnResume never calls UpdateDynamicDataCache for this task.
    /// </summary>
    protected override bool IsNeedUpdateDynamicDataCache()
    {
      return false;
    }
    
    /// <summary>
    /// Pausing hides transient text and removes all six layers, the overlays included, so whatever
    /// task starts next sees none of them.
    /// </summary>
    protected override void OnPause()
    {
      Debug.Log("MainSceneUITask::OnPause");

      // The value SetTitleAdvertiseText returns is ignored here. Setting empty text just clears
      // the banner until OnResume restarts its timers.
      _mainSceneUICtrl.SetTitleAdvertiseText(String.Empty); 
      _mainSceneUICtrl.HideCharacterTalkText();

      SceneManager.instance.RemoveFromStack(_bgLayer);
      SceneManager.instance.RemoveFromStack(_characterShowLayer);
      SceneManager.instance.RemoveFromStack(_mainSceneUILayer);
      SceneManager.instance.RemoveFromStack(_playerInfoUILayer);
      SceneManager.instance.RemoveFromStack(_dailyTaskUILayer);
      SceneManager.instance.RemoveFromStack(_renameUILayer);

      // Pending guide-end callbacks are discarded on pause, as in OnStop. A guide that was waiting
      // to be paused is left to the next task.
      eventOnUserGuideEnd = null;

      base.OnPause();
    }

    /// <summary>
    /// Finds or creates six layers, each from a single resource path, and subscribes
    /// OnLayerLoadFinished to each. CheckLoadResComplete later requires every one of them to be
    /// loaded.
    /// </summary>
    protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
    {
      SceneManager sceneMgr = SceneManager.instance;

      // The first argument is the layer name that OnLayerLoadFinished compares against layerName
      // to tell the layers apart.
      _bgLayer = sceneMgr.FindOrCreateLayer("MainSceneUIBG", ScreenLayerType.UI, new string[] { ResourcePathHelper.GetResPath("MainSceneUIBG") });
      _bgLayer.events+=OnLayerLoadFinished;

      _mainSceneUILayer = sceneMgr.FindOrCreateLayer("MainSceneUI", ScreenLayerType.UI, new string[] { ResourcePathHelper.GetResPath("MainSceneUI") });
      _mainSceneUILayer.events+=OnLayerLoadFinished;
      
      _characterShowLayer = sceneMgr.FindOrCreateLayer("MainSceneCharacterShow", ScreenLayerType.Scene, new string[] { ResourcePathHelper.GetResPath("MainSceneCharacterShow") });
      _characterShowLayer.events+=OnLayerLoadFinished;
  
      _playerInfoUILayer = sceneMgr.FindOrCreateLayer("PlayerInfoUI", ScreenLayerType.UI, new string[] { ResourcePathHelper.GetResPath("PlayerInfoUI") });
      _playerInfoUILayer.events+=OnLayerLoadFinished;

      _renameUILayer = sceneMgr.FindOrCreateLayer("PlayerNameChange", ScreenLayerType.UI, new string[] { ResourcePathHelper.GetResPath("PlayerNameChange") });
      _renameUILayer.events+=OnLayerLoadFinished;

      _dailyTaskUILayer = sceneMgr.FindOrCreateLayer("DailyTaskUI", ScreenLayerType.UI, new string[]{ResourcePathHelper.GetResPath("DailyTaskUI")});
      _dailyTaskUILayer.events+=OnLayerLoadFinished;
    }

    /// <summary>
    /// Each branch removes the handler from the layer that reported. Every event, matched or not,
    /// ends in the completion check.
    /// </summary>
    protected override void OnLayerLoadFinished(string layerName, string eventName, string param)
    {
      // Events that arrive after the task left the Running state are ignored, so a stopped or
      // paused task does not finish loading.
      if(state != TaskState.Running)
        return;

      var sceneMgr = SceneManager.instance;
      // For _bgLayer any event other than LoadOk throws. The other layers are matched only
      // together with LoadOk, so a different event from them skips every branch and goes straight
      // to the completion check.
      if (layerName == _bgLayer.name)
      {
          if (eventName != ScreenLayerEvent.LoadOk)
          {
            throw new System.Exception("_bgLayer load fail");
          }
          _bgLayer.events-=OnLayerLoadFinished;
      }
      else if (layerName == _mainSceneUILayer.name && eventName == ScreenLayerEvent.LoadOk)
      {
          if (eventName != ScreenLayerEvent.LoadOk)
          {
            throw new System.Exception("_mainSceneUILayer load fail");
          }
          _mainSceneUILayer.events-=OnLayerLoadFinished;
      }
      else if (layerName == _characterShowLayer.name && eventName == ScreenLayerEvent.LoadOk)
      {         
          if (eventName != ScreenLayerEvent.LoadOk)
          {
            throw new System.Exception("_characterShowLayer load fail");
          }
          _characterShowLayer.events-=OnLayerLoadFinished;
      }
      else if (layerName == _playerInfoUILayer.name && eventName == ScreenLayerEvent.LoadOk)
      {
          if (eventName != ScreenLayerEvent.LoadOk)
          {
            throw new System.Exception("_characterShowLayer load fail");
          }
          _playerInfoUILayer.events-=OnLayerLoadFinished;
      }
      else if (layerName == _dailyTaskUILayer.name && eventName == ScreenLayerEvent.LoadOk)
      {
        if (eventName != ScreenLayerEvent.LoadOk)
        {
          throw new System.Exception("_dailyTaskUIlayer load fail");
        }
        _dailyTaskUILayer.events-=OnLayerLoadFinished;
      }
      else if (layerName == _renameUILayer.name && eventName == ScreenLayerEvent.LoadOk)
      {
          if (eventName != ScreenLayerEvent.LoadOk)
          {
            throw new System.Exception("_reNameTaskUILayer load fail");
          }
          _renameUILayer.events-=OnLayerLoadFinished;
      }

      // OnLoadResComplete runs from whichever layer event finds all layers loaded and
      // _isDynamicResLoaded set.
      if (CheckLoadResComplete())
      {
        OnLoadResComplete();
      }
}

    /// <summary>
    /// Registers the sprites the view needs: one icon per daily task, then the detail icon of the
    /// card in battle team slot 0.
    /// </summary>
    protected override void CollectAllSpriteForLoadDynamicRes(Dictionary<string, SpriteInfo> spriteDict)
    {
      PlayerContext playerCtx =  GameClient.instance.playerContext;

      // Uses Add with no ContainsKey check, so each daily task icon path is expected to be a new
      // key in spriteDict.
      for(int i = 0; i < playerCtx.DailyTaskInfoList.Count; i++)
      {
        DailyTaskType taskType = (DailyTaskType)GameClient.instance.playerContext.DailyTaskInfoList[i].Type;
        ConfDailyTaskInfo taskInfo = ProjectM.LogicData.LogicDataHelper.ConfigDataLoader.GetDailyTaskInfo(taskType);
        SpriteInfo spriteInfo = new SpriteInfo(taskInfo.SpriteIcon);
        spriteDict.Add(taskInfo.SpriteIcon, spriteInfo);
      }

      String cardIconPath = null;
      String cardNoBgIconPath = null;
      // Both paths are out parameters. A null cardIconPath means the card id had no icon; it is
      // logged, and no head sprite is registered.
      PlayerContext.GetDetailIconPicFromCardID(GameClient.instance.playerContext.GetCardInfoByBattleTeamIndex(0).CardId, out cardIconPath, out cardNoBgIconPath);
      if (cardIconPath != null)
      {
        if (!spriteDict.ContainsKey(cardIconPath))
          spriteDict.Add(cardIconPath, new SpriteInfo(cardIconPath));
      }
      else
      {
        Debug.LogError("MainSceneUITask::CollectAllSpriteForLoadDynamicRes GetDetailNormalPicFromCardID fail BattleTeamCardId = " + GameClient.instance.playerContext.GetCardInfoByBattleTeamIndex(0).CardId);
      }

    }

    /// <summary>
    /// Declares the assets to load: the body model of each of the first five battle team cards,
    /// plus the shadow prefab. The atlasPaths set is a HashSet, so two cards that share a body
    /// model add one path.
    /// </summary>
    protected override void CollectAllSpriteResPathForLoadDynamicRes(HashSet<string> atlasPaths, Dictionary<string, SpriteInfo> newDict, Dictionary<string, SpriteInfo> oldDict)
    {
      // Captured at collection time, so IsNeedReloadDynamicRes measures team changes against the
      // team these models were collected from.
      _lastBattleTeamInfoUpdateTime = GameClient.instance.playerContext.LastBattleTeamInfoUpdateTime;
      // The limit of five matches the instantiation loop and the characterCount caps used for
      // positions and talk.
      for (int i = 0; i < GameClient.instance.playerContext.battleTeamCardList.Count && i < 5; i++)
      {
        ClientCardInfo onCarrayCardInfo = GameClient.instance.playerContext.battleTeamCardList[i];
        atlasPaths.Add(onCarrayCardInfo.ConfAvatarInfo.BodyModelRes);
      }

      // The shadow prefab path is built the same way in OnDynamicResLoadFinished, where it is read
      // back from loadedAssets.
      atlasPaths.Add(ClientDefine.CHARACTER_ATTACHMENT_PREFAB_PATH + ClientDefine.CHARACTER_SHADOW_PREFAB_NAME);

      base.CollectAllSpriteResPathForLoadDynamicRes(atlasPaths, newDict, oldDict);
    }

    /// <summary>
    /// Runs once the dynamic load task stops. It keeps the shadow prefab, replaces the previous
    /// models with fresh instances for up to five team cards, and only then hands off to the base
    /// class.
    /// </summary>
    protected override void OnDynamicResLoadFinished(ProjectM.Core.Task task)
    {
        LoadAssetsTask loadTask = task as LoadAssetsTask;
        if (loadTask == null)
        {
            Debug.LogError("Unexpected task.");
            return;
        }

        #region mCharacterShadowPrefab
        String shadowPrefabResPath = ClientDefine.CHARACTER_ATTACHMENT_PREFAB_PATH + ClientDefine.CHARACTER_SHADOW_PREFAB_NAME;
        UnityEngine.Object shadowPrefabResObj = null;
        // On a miss TryGetValue leaves shadowPrefabResObj null and an error is logged. The as cast
        // below also yields null for an asset that is not a GameObject.
        bool getSuccess = loadTask.loadedAssets.TryGetValue(shadowPrefabResPath, out shadowPrefabResObj);
        if (!getSuccess)
            Debug.LogError("loadedAssets.TryGetValue fail", shadowPrefabResPath);

        mCharacterShadowPrefab = shadowPrefabResObj as GameObject;
        #endregion

        // Old models are destroyed before rebuilding, so a team change leaves no stale characters
        // in the scene.
        foreach(GameObject cardModel in _cardModelList)
        {
          GameObject.Destroy(cardModel);
        }
        _cardModelList.Clear();

        // A card whose asset is missing, or is not a GameObject, is logged and skipped. The list
        // then holds fewer models than there are team slots.
        for (int i = 0; i < GameClient.instance.playerContext.battleTeamCardList.Count && i<5; i++)
        {
          ClientCardInfo onCarrayCardInfo = GameClient.instance.playerContext.battleTeamCardList[i];

          if (!loadTask.loadedAssets.ContainsKey(onCarrayCardInfo.ConfAvatarInfo.BodyModelRes))
          {
            Debug.LogError("Can't get asset from loadtask" + onCarrayCardInfo.ConfAvatarInfo.BodyModelRes);
            continue;
          }
          GameObject instanceGO = loadTask.loadedAssets[onCarrayCardInfo.ConfAvatarInfo.BodyModelRes] as GameObject;

          if(instanceGO == null)
          {
            Debug.LogError("Can't get gameobject from asset" + onCarrayCardInfo.ConfAvatarInfo.BodyModelRes);
            continue;
          }

          // Works on a clone, so the loaded asset itself is never placed in the scene or modified.
          instanceGO = GameObject.Instantiate(instanceGO)as GameObject;

          #region Add Shadow
          // The shadow is parented to the model and given fixed local rotation, position and
          // scale, so it moves and scales with its character.
          GameObject tempCharModelShadow = (GameObject.Instantiate(mCharacterShadowPrefab)as GameObject);

          tempCharModelShadow.transform.parent = instanceGO.transform;
          tempCharModelShadow.transform.localRotation = Quaternion.Euler(new UnityEngine.Vector3(27.7f, 0f, 9.5f));
          tempCharModelShadow.transform.localPosition = new UnityEngine.Vector3(0.3f, 0f, -0.61f);
          tempCharModelShadow.transform.localScale = new UnityEngine.Vector3(0.06f, 1f, 0.06f);
          #endregion

          _cardModelList.Add(instanceGO);
        }

        Debug.Log("Load character model finished.");
       
        // Called last, so whatever the base does on completion runs with _cardModelList already
        // rebuilt.
        base.OnDynamicResLoadFinished(task);
    }

    /// <summary>
    /// Shows the screen once every resource is ready. It hides the loading overlay and pushes the
    /// four base layers. On the first load only, it finds the controllers and subscribes events. It
    /// then fills the view, starts the music and plays a welcome voice after login.
    /// </summary>
    protected override void OnLoadResComplete()
    {
      Debug.Log("MainSceneUITask::OnLoadResComplete");

      UITaskManager.Instance.ShowLoading(false);

      var sceneMgr = SceneManager.instance;

      sceneMgr.PushStack(_bgLayer);
      sceneMgr.PushStack(_characterShowLayer);
      sceneMgr.PushStack(_mainSceneUILayer);
      sceneMgr.PushStack(_dailyTaskUILayer);


      // Create and initialize CharacterShowController, MainSceneUIController
      if (_charShowCtrl == null || _mainSceneUICtrl == null)
      {
        #region MainSceneCharacterShowController
        // Create CharacterShowController
        var charShowCtrls = _characterShowLayer.GetComponentsInChildren<MainSceneCharacterShowController>(true);
        // GetComponentsInChildren(true) also finds controllers on inactive objects. A missing
        // controller throws, which aborts the rest of this setup. The guard above tests only the
        // character show and main UI controllers; OnStop nulls the character show controller, so a
        // restarted task repeats every lookup.
        if (charShowCtrls.Length == 0)
        {
          throw new Exception("CharacterShowController can not find");
        }

        _charShowCtrl = charShowCtrls[0];
        #endregion

        #region MainSceneUIController
        // Create MainSceneUI
        var mainSceneUICtrls = _mainSceneUILayer.GetComponentsInChildren<MainSceneUIController>(true);
        if (mainSceneUICtrls.Length == 0)
        {
          throw new Exception("MainSceneUIController can not find");
        }
        _mainSceneUICtrl = mainSceneUICtrls[0];
        #endregion

        #region PlayerInfoUIController
        // Create PlayerInfoUIController
        PlayerInfoUIController[] playerInfoUIControllers = _playerInfoUILayer.GetComponentsInChildren<PlayerInfoUIController>(true);
        if (playerInfoUIControllers.Length == 0)
        {
          Debug.LogError("PlayerInfoUIController can not find");
          throw new Exception("PlayerInfoUIController can not find");
        }

        _playerInfoUICtrl = (PlayerInfoUIController)playerInfoUIControllers[0];
        #endregion

        #region DailyTaskListUIController
        // Create DailyTaskListUIController
        DailyTaskListUIController[] dailyTaskListUIControllers = _dailyTaskUILayer.GetComponentsInChildren<DailyTaskListUIController>(true);
        if(dailyTaskListUIControllers.Length == 0)
        {
          Debug.LogError("DailyTaskListUIController can not find");
          throw new Exception("DailyTaskListUIController can not find");
        }

        _dailyTaskUICtrl = (DailyTaskListUIController)dailyTaskListUIControllers[0];
        // The daily task panel starts hidden; OnDailyButtonClick shows it and its close button
        // hides it again.
        _dailyTaskUICtrl.ShowDailyTaskListUI(false);

        RenameUIController[] renameUIControllers = _renameUILayer.GetComponentsInChildren<RenameUIController>(true);
        if(renameUIControllers.Length == 0)
        {
          Debug.LogError("DailyTaskListUIController can not find");
          throw new Exception("DailyTaskListUIController can not find");
        }

        _reNameTaskUICtrl = (RenameUIController)renameUIControllers[0];

        // These subscriptions sit inside the first-load block, so a later reload that finds the
        // controllers already set does not add the handlers a second time.
        _mainSceneUICtrl.EventOnPVEButtonClick               += OnPVEButtonClick;
        _mainSceneUICtrl.EventOnSettingsButtonClick          += OnSettingsButtonClick;
        _mainSceneUICtrl.EventOnPlayerInfoButtonClick        += OnPlayerInfoButtonClick;
        _mainSceneUICtrl.EventOnGoldMoneyButtonClick         += OnGoldMoneyButtonClick;
        _mainSceneUICtrl.EventOnGameMoneyButtonClick         += OnGameMoneyButtonClick;
        _mainSceneUICtrl.EventOnPVPButtonClick               += OnPVPButtonClick;
        _mainSceneUICtrl.EventOnPVEExButtonClick             += OnPVEExButtonClick;
        _mainSceneUICtrl.EventOnPackageButtonClick           += OnPackageButtonClick;
        _mainSceneUICtrl.EventOnMallButtonClick              += OnMallButtonClick;
        _mainSceneUICtrl.EventOnMailButtonClick              += OnMailButtonClick;
        _mainSceneUICtrl.EventOnKongfuButtonClick            += OnKongfuButtonClick;
        _mainSceneUICtrl.EventOnExplodeButtonClick           += OnDecomposeButtonClick;
        _mainSceneUICtrl.EventOnEquipmentButtonClick         += OnEquipmentButtonClick;
        _mainSceneUICtrl.EventOnDailyButtonClick             += OnDailyButtonClick;
        _mainSceneUICtrl.EventOnCharacterButtonClick         += OnCardListButtonClick;
        _mainSceneUICtrl.EventOnHandBookButtonClick          += OnGalleryButtonClick;
        _mainSceneUICtrl.EventOnChatButtonClick              += OnChatButtonClick;
        _mainSceneUICtrl.EventOnGuildButtonClick             += OnGuildButtonClick;
        _mainSceneUICtrl.EventOnOtherButtonClick             += OnOtherButtonClick;
        _mainSceneUICtrl.EventOnCharacterClick               += OnCharacterShowClick;
        _mainSceneUICtrl.EventOnCharacterRewardButtonClick   += OnCharacterRewardButtonClick;
        _mainSceneUICtrl.EventOnActivityButtonClick          += OnActivityButtonClick;
        _mainSceneUICtrl.EventOnFormationButtonClick          += OnFormationButtonClick;
        _mainSceneUICtrl.EventOnSignInyButtonClick    += OnSignInButtonClick;
        _mainSceneUICtrl.EventOnFirstRechargeButtonClick += OnFirstRechargeButtonClick;
        _mainSceneUICtrl.EventOnButtonAddEnergy += ShowWindowForStrengthRefresh;
        _mainSceneUICtrl.EventOnButtonAddStrength += ShowWindowForEnergyRefresh;
        _mainSceneUICtrl.EventOnDaoChangButtonClick += OnDaoChangButtonClick;

        // Daily task list events feed the same handlers as the per-item events that
        // OnPlayerContextDailyTaskInfoAck adds.
        _dailyTaskUICtrl.EventOnButtonCloseClick            += OnDailyTaskUICloseButtonClick;
        _dailyTaskUICtrl.EventOnBonusBoxClick               += OnDailyTaskUIBonusBoxButtonClick;
        _dailyTaskUICtrl.EventOnTaskItemGetAwardButtonClick += OnDailyTaskListItemGetAwardButtonClick;
        _dailyTaskUICtrl.EventOnTaskItemGoToButtonClick     += OnDailyTaskListItemGoToButtonClick;


        // The confirm button of the in-place currency supplement panel, which
        // OnGameMoneyButtonClick opens.
        _mainSceneUICtrl.GameMoneySupplement.EventOnButtonZhaoCaiJinBaoConfirmClick += OnGameMoneyButtonConfirm;

        // Player-context subscriptions that OnStop removes. UpdateNewEventTagForMail serves both
        // the new-mail and the mail-state events.
        GameClient.instance.playerContext.EventOnDailyTaskInfoAck      += OnPlayerContextDailyTaskInfoAck;
        GameClient.instance.playerContext.EventOnDailyTaskBonusBoxAck  += OnDailyTaskBonusBoxAck;
        GameClient.instance.playerContext.EventOnTimeRewardNumberNtf   += OnTimeRewardNumberNtf;
        GameClient.instance.playerContext.EventOnPlayerInfoUpdate      += UpdatePlayerInfo;
        GameClient.instance.playerContext.EventOnNewMailReceiveNtf     += UpdateNewEventTagForMail;
        GameClient.instance.playerContext.EventOnMailStateUpdate       += UpdateNewEventTagForMail;
        GameClient.instance.playerContext.EventOnChatStateUpdate       += UpdateNewEventTagForChatLog;

        #endregion
      }

      //Update UI with dynamic data here.
      UpdateDynamicDataToView();

      PMCommonUtility.PlayBackgroundMusicWithID("MainBG");

      // _isFromLogIn is cleared after use, so a later reload, such as one after a team change,
      // does not replay the welcome voice.
      if(_isFromLogIn)
      {
        List<string> soundFilePaths = new List<string>{"WelcomeVoice1", "WelcomeVoice2", "WelcomeVoice3","WelcomeVoice4"};
        // Next(4) returns 0 to 3, so each of the four sound ids is equally likely.
        string soundPath = soundFilePaths[ThreadSafeRandom.ThisThreadsRandom.Next(soundFilePaths.Count)];
        PMCommonUtility.PlaySoundWithID(soundPath);
        _isFromLogIn = false;
      }
    }

    /// <summary>
    /// Layer loading and dynamic resource loading finish independently. This stays false until both
    /// have finished, whichever finishes last.
    /// </summary>
    protected override bool CheckLoadResComplete()
    {
      bool resCompleted = _bgLayer.isLoaded
                      && _mainSceneUILayer.isLoaded
                      && _characterShowLayer.isLoaded
                      && _isDynamicResLoaded
                      && _playerInfoUILayer.isLoaded
                      && _dailyTaskUILayer.isLoaded
                      && _renameUILayer.isLoaded;//Might need check more, but now it is enough.

      return resCompleted;
    }

    /// <summary>
    /// Also called directly after supplement and item requests succeed, to redraw money, counts and
    /// rewards from the player context.
    /// </summary>
    protected override void UpdateDynamicDataToViewImpl(String param = "")
    {
      var playerCtx = GameClient.instance.playerContext;

      _mainSceneUICtrl.HideRewardButtons(-1);
      if (RewardIndexListCache.Count <= 0)
      {
        // Refilled only when empty. Take a TimeRewardCount of 2 with 4 fighters: GetRewardList
        // might pick [3, 0]. Claiming 3 leaves [0]. Claiming 0 empties the list, and the next
        // refresh draws again with a TimeRewardCount of 0, which gives an empty list.
        RewardIndexListCache = this.GetRewardList(); 
      }
      List<int> rewardList = RewardIndexListCache;
      // Shared through the player context and handed to the character show controller, so other
      // code sees the same reward characters.
      GameClient.instance.playerContext.TimeRewardIndexList = rewardList;
      _charShowCtrl.Init(_cardModelList, rewardList);

      _mainSceneUICtrl.SetLevel(playerCtx.bjLevel);
      _mainSceneUICtrl.SetBJName(playerCtx.bjName);
      _mainSceneUICtrl.SetEnergy(playerCtx.energy, playerCtx.energyMax);
      _mainSceneUICtrl.SetStrangth(playerCtx.strength, playerCtx.strengthMax);
      _mainSceneUICtrl.SetExp(playerCtx.bjExp, playerCtx.bjLevelUpExp);
      _mainSceneUICtrl.SetFightPower(playerCtx.fightPower);
      _mainSceneUICtrl.SetVIPLevel(GameClient.instance.playerContext.VIPLevel);
      _mainSceneUICtrl.SetMoney(GameClient.instance.playerContext.gameMoney, GameClient.instance.playerContext.goldMoney);
      _mainSceneUICtrl.UpdateCharacterRewardItemStates(rewardList);

      // The array is sized to the models that actually exist, capped at five.
      // GetCharacterScreenPositions fills it by ref, and the main UI places colliders and reward
      // positions from it.
      int characterCount = _cardModelList.Count >= 5 ? 5 : _cardModelList.Count;
      Vector3[] characterPositions = new Vector3[characterCount]; 
      _charShowCtrl.GetCharacterScreenPositions(ref characterPositions);
      _mainSceneUICtrl.UpdateCharacterColliderAndRewardPositions(characterPositions);

      // The icons that CollectAllSpriteForLoadDynamicRes registered are looked up in _spriteDict
      // here.
      _dailyTaskUICtrl.UpdateDailyTaskListUI(_spriteDict);

      UpdateNewEventTag();

      _mainSceneUICtrl.SetFirstRechargeButtonValid(GameClient.instance.playerContext.IsNextRechargeFirstRecharge);

      //Active Or Inactive dao chang button
      {
        var state = GameClient.instance.playerContext.clientDaoChangInfo;
        bool valid = false;
        bool highlight = false;
        // If the application is finished and the activity is in its fight state, the button is
        // shown but not highlighted. If the application is not finished and the activity is in its
        // application state, it is shown and highlighted. Every other combination leaves both
        // flags false.
        if (state.ApplicationFinished)
        {
          if (state.State == DaoChangActivityState.DaoChangActivityState_Fight)
          {
            valid = true;
            highlight = false;
          }
        }
        else
        {
          if (state.State == DaoChangActivityState.DaoChangActivityState_Application)
          {
            valid = true;
            highlight = true;
          }
        }

        _mainSceneUICtrl.SetDaoChangButtonValid(valid);
        _mainSceneUICtrl.SetDaoChangButtonState(highlight, GameClient.instance.playerContext.HasNewTag_MainSceneDaoChangButton());
      }

      // Works out which supplement tier the next use costs, and how many uses remain, for the
      // supplement panel.
      ConfVIPPrivilege tempVIPPrivilegeConf = ProjectM.Core.GameClient.instance.configLoader.GetVIPPrivilege(ProjectM.Core.GameClient.instance.playerContext.VIPLevel);

      int tempUseGameMoneySupplementCount =ProjectM.Core.GameClient.instance.playerContext.GameMoneySupplementCount + 1;

      // The next use is the used count plus one, capped at the VIP maximum. With a maximum of 5
      // and 2 used, tier 3 is looked up and 3 remain. With 5 used, 6 is capped to 5 and 0 remain.
      if (tempUseGameMoneySupplementCount > tempVIPPrivilegeConf.GameMoneySupplementCount)
      { 
          tempUseGameMoneySupplementCount = tempVIPPrivilegeConf.GameMoneySupplementCount;
      }

      // A VIP level with no supplements still looks up tier 1, so GetGameMoneySupplement gets a
      // tier number of at least 1.
      if (tempVIPPrivilegeConf.GameMoneySupplementCount==0)
      {
         tempUseGameMoneySupplementCount = 1; 
      }

      int needGoldMoney = ProjectM.LogicData.LogicDataHelper.ConfigDataLoader.GetGameMoneySupplement(tempUseGameMoneySupplementCount).SupplementCost;
      int gameMoneyGet = ProjectM.LogicData.LogicDataHelper.ConfigDataLoader.GetGameMoneySupplement(tempUseGameMoneySupplementCount).GameMoneyGet;
      int maxUseGameMoneySupplementCount = tempVIPPrivilegeConf.GameMoneySupplementCount;
      _mainSceneUICtrl.GameMoneySupplement.UpdateForStartInfo(maxUseGameMoneySupplementCount -  ProjectM.Core.GameClient.instance.playerContext.GameMoneySupplementCount, needGoldMoney, gameMoneyGet);
    }

    /// <summary>
    /// Decides what pops up over a freshly shown main screen: the first-entry stories and the
    /// rename step, a loading-activated guide or the login announcement, and the first-recharge
    /// mail list.
    /// </summary>
    protected override void PostUpdateDynamicDataToView()
    {
        // First entry means guide step 0, level 1 and zero experience, so a player who gains any
        // experience no longer counts.
        bool isFirstEntryMainUI = GameClient.instance.playerContext.UserGuideCurrStep == 0 && 
                                  GameClient.instance.playerContext.bjLevel == 1 && 
                                  GameClient.instance.playerContext.bjExp == 0;
        if (isFirstEntryMainUI)
        {
            //play story board first
            if (!GameClient.instance.playerContext.CardSelectOneInThreeFlag)
            {
                //CardSelect first
                _blockUIInput = true;
                // Card selection has not happened yet. Story 301 plays, then this task pauses for
                // CardSelectUITask, whose completion callback resumes it.
                var storyTask = UITaskManager.Instance.StartUITask<StoryBoardTask>(typeof(StoryBoardTask).Name, (newTask) =>
                {
                    newTask.SetupForStart(_storyBoardIdBeforeCardSelect);
                });

                // A pending return to login wins over card selection; this task then stays as it
                // is.
                storyTask.OnStoryEndEvent += () =>
                    {
					    if (!ReturnToLoginNow) 
						{
		                    Pause();
		                    UITaskManager.Instance.StartUITask<CardSelectUITask>(typeof(CardSelectUITask).Name, (newTask) =>{
		                        newTask.SetupForStart(() =>{
		                            Resume();
		                        });
		                    });
						}
                    };

            }
            else
            {
                // Card already chosen: story 401 plays, then the player info and rename overlays
                // open in the guided mode. Input stays blocked until the story ends.
                _blockUIInput = true;
                var storyTask = UITaskManager.Instance.StartUITask<StoryBoardTask>(typeof(StoryBoardTask).Name, (newTask) =>
                {
                    newTask.SetupForStart(_storyBoardIdBeforeCreateName);
                });
                storyTask.OnStoryEndEvent += () =>
                    {
					   	if (!ReturnToLoginNow ) 
						{
	                        SceneManager.instance.PushStack(_playerInfoUILayer);
	                        SceneManager.instance.PushStack(_renameUILayer);
	                        // "UserGuide" mode lets OnRenameUIConfirmButtonClick skip the rename
	                        // item check and passes false as the request's second argument.
	                        _reNameTaskUICtrl.SetMode("UserGuide");
							
	                        _reNameTaskUICtrl.EventOnConfirmButtonClick += OnRenameUIConfirmButtonClick;
	                        _reNameTaskUICtrl.EventOnRandomReNameButtonClick += OnRandomReNameButtonClick;

	                        // Input is released only here, after the rename overlay is ready; the
	                        // ReturnToLoginNow case leaves it blocked.
	                        _blockUIInput = false;
						}
                    };
            }
        }

        // Guides activated by UI loading launch here. Input is blocked while the guide shows, and
        // a pause callback is queued for the next OnUserGuideEnd call.
        string location = UserGuideUITask.GetLocationByUITaskName(typeof(MainSceneUITask).Name);
        var userGuide = UserGuideUITask.QueryUserGuide(location);
        if (userGuide != null && userGuide.IsActivateByUILoading)
        {
            UserGuideUITask.LaunchUserGuide(userGuide, null,
                                            () => _blockUIInput = true,
                                            () => _blockUIInput = false);
            //如果还没有显示的时候就点击了关闭，这时无法处理，只能当指引显示之后再处理关闭的情况
            eventOnUserGuideEnd += () =>
            {
                UITaskManager.Instance.PauseUITask(typeof(UserGuideUITask).Name);
            };
        }
        else if (!isFirstEntryMainUI && GameClient.instance.playerContext.canShowAnnouncement &&
                 GameClient.instance.playerContext.proLoginAnnouncementInfo.Count > 0)
        {
            this._blockUIInput = true;
            UITaskManager.Instance.StartUITask<AnnouncementUITask>(typeof(AnnouncementUITask).Name, 
            (task) =>{
                task.SetupForStart(()=>{
                    GameClient.instance.playerContext.canShowAnnouncement = false;
                    this._blockUIInput = false;
                });
            });
        }

        // The flag is cleared before the request goes out, so a later redraw cannot send it twice.
        // The reply releases the input block.
        if (this._isForGettingFirstRechargeGift)
        {
            this._isForGettingFirstRechargeGift  = false;

            var netTask = new MailBriefInfoListReqNetTask();
            netTask.onStop += (task)=>{
                this._blockUIInput = false;
                MailBriefInfoListReqNetTask returnTask = task as MailBriefInfoListReqNetTask;
                if(returnTask.isSuccess)
                {
                    UITaskManager.Instance.StartUITask<MailListUITask>(typeof(MailListUITask).Name, null);
                }
                else
                {
                    if (returnTask.isRelogin)
                    {
                        TipsBoxTask.Show(ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, 2);
                    }
                    else
                    {
                        TipsBoxTask.Show(ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, 2);
                    }
                }
            };
            netTask.Start();
        }
        else if (!isFirstEntryMainUI && !GameClient.instance.playerContext.canShowAnnouncement)
        {
            this._blockUIInput = false;
        }

      base.PostUpdateDynamicDataToView();
    }

    /// <summary>
    /// Handler for EventOnPlayerInfoUpdate. It rewrites only the header values and leaves rewards,
    /// daily tasks and tags alone.
    /// </summary>
    void UpdatePlayerInfo()
    {
        var playerCtx = GameClient.instance.playerContext;

        _mainSceneUICtrl.SetVIPLevel(playerCtx.VIPLevel);
        _mainSceneUICtrl.SetMoney(playerCtx.gameMoney, playerCtx.goldMoney);
        _mainSceneUICtrl.SetLevel(playerCtx.bjLevel);
        _mainSceneUICtrl.SetBJName(playerCtx.bjName);
        _mainSceneUICtrl.SetEnergy(playerCtx.energy, playerCtx.energyMax);
        _mainSceneUICtrl.SetStrangth(playerCtx.strength, playerCtx.strengthMax);
        _mainSceneUICtrl.SetExp(playerCtx.bjExp, playerCtx.bjLevelUpExp);
        _mainSceneUICtrl.SetFightPower(playerCtx.fightPower);
    }

    /// <summary>
    /// Recomputes every new-content marker from the player context, mail and chat included. Also
    /// hooked to SignInUITask.EventOnSignInStateUpdate.
    /// </summary>
    void UpdateNewEventTag()
    {
        ActiveNewEventTag(_mainSceneUICtrl.SignInyButton.transform, GameClient.instance.playerContext.HasNewTag_Sigin());
        ActiveNewEventTag(_mainSceneUICtrl.DailyButton.transform, GameClient.instance.playerContext.HasNewTag_dailyTask());
        ActiveNewEventTag(_mainSceneUICtrl.MallButton.transform, GameClient.instance.playerContext.HasNewTag_Mall());
        ActiveNewEventTag(_mainSceneUICtrl.ActivityButton.transform, GameClient.instance.playerContext.HasNewTag_GameActivity());
        ActiveNewEventTag(_mainSceneUICtrl.ExplodeButton.transform, GameClient.instance.playerContext.HasNewTag_Decompose());
        ActiveNewEventTag(_mainSceneUICtrl.PVPButton.transform, GameClient.instance.playerContext.HasNewTag_PVP());
        ActiveNewEventTag(_mainSceneUICtrl.PVEExButton.transform, GameClient.instance.playerContext.HasNewTag_PVEEvent());
        ActiveNewEventTag(_mainSceneUICtrl.FormationButton.transform, GameClient.instance.playerContext.HasNewTag_MainSceneFormationButton());
        ActiveNewEventTag(_mainSceneUICtrl.GuildButton.transform, GameClient.instance.playerContext.HasNewTag_GuildPrayCount());

        UpdateNewEventTagForMail();
        UpdateNewEventTagForChatLog();
    }

    void UpdateNewEventTagForMail()
    {
        ActiveNewEventTag(_mainSceneUICtrl.MailButton.transform, GameClient.instance.playerContext.HasNewTag_Mail());
    }

    void UpdateNewEventTagForChatLog()
    {
        // The chat button shows a bubble instead of a NewEventTag child: Resume shows it when new
        // chat exists, Reset clears it otherwise.
        bool hasNew = GameClient.instance.playerContext.HasNewTag_ChatLog();
        if (hasNew)
        {
            _mainSceneUICtrl.ChatButtonOpenBubble.Resume();
        }
        else
        {
            _mainSceneUICtrl.ChatButtonOpenBubble.Reset();
        }
    }

    /// <summary>
    /// Transform.Find with a plain name searches only direct children, so each button needs a child
    /// named "NewEventTag". A button without one is skipped silently.
    /// </summary>
    void ActiveNewEventTag(Transform transform, bool hasNew)
    {
        var tag = transform.Find("NewEventTag");
        if (tag != null)
            tag.gameObject.SetActive(hasNew);
    }

    /// <summary>
    /// Returns distinct random indexes in [0, fighting count), as many as the smaller of
    /// TimeRewardCount and the fighting count.
    /// </summary>
    List<int> GetRewardList()
    {
      List<int> listRandom = new List<int>();
      // Rejection sampling: a repeated index is drawn again. With TimeRewardCount 3 and 2
      // fighters, the loop stops once both 0 and 1 are present. With either count at 0 it returns
      // an empty list.
      while (listRandom.Count < GameClient.instance.playerContext.TimeRewardCount && listRandom.Count < GameClient.instance.playerContext.GetBattleTeamFightingCurrCount())
      {
        int rd = UnityEngine.Random.Range(0, GameClient.instance.playerContext.GetBattleTeamFightingCurrCount());
        if (!listRandom.Contains(rd))
        {
          listRandom.Add(rd);
        }
      }
      return listRandom;
    }

    /// <summary>
    /// Fills the player info overlay: timers first, then the head icon of the card in team slot 0,
    /// then the labels.
    /// </summary>
    protected void UpdatePlayerInfoUIDynamicDataToView(String param = "")
    {
      var playerCtx = GameClient.instance.playerContext;
      UpdatePlayerInfoUIStrengthEnergy(playerCtx);

      int iBattleCharacterId = GameClient.instance.playerContext.GetCardInfoByBattleTeamIndex(0).CardId;
      string iconPath = null;
      string iconNoBgPath = null;
      PlayerContext.GetDetailIconPicFromCardID(iBattleCharacterId, out iconPath, out iconNoBgPath);

      if (iconPath != null)
      {
        // The key must be the icon path CollectAllSpriteForLoadDynamicRes registered for slot 0. A
        // Dictionary indexer throws KeyNotFoundException for a missing key.
        _playerInfoUICtrl.SetCharacterHead(_spriteDict[iconPath]);
      }
      else
      {
        Debug.LogError("MainSceneUITask::SetGuildMemberDetailInfo SetGuildMemberDetailInfo fail BattleTeamCardId = " + iBattleCharacterId);
      }


      _playerInfoUICtrl.SetEXPValueLabel(GameClient.instance.playerContext.bjExp, GameClient.instance.playerContext.bjLevelUpExp);
      _playerInfoUICtrl.SetGoldValueLabel(GameClient.instance.playerContext.goldMoney);
      _playerInfoUICtrl.SetLevelValueLabel(GameClient.instance.playerContext.bjLevel);
      _playerInfoUICtrl.SetMoneyValueLabel(GameClient.instance.playerContext.gameMoney);
      _playerInfoUICtrl.SetNameValueLabel(GameClient.instance.playerContext.bjName);
      _playerInfoUICtrl.SetVipValueLabel(GameClient.instance.playerContext.VIPLevel);
    }

    /// <summary>
    /// Called every second from OnTick as well as when the overlay opens. It also keeps the main
    /// header's energy and strength in step with regeneration.
    /// </summary>
    private void UpdatePlayerInfoUIStrengthEnergy(PlayerContext playerCtx)
    {
      // The player info controller is null before the first load and after OnStop, so the tick
      // skips the update then.
      if(_playerInfoUICtrl == null)
            return;

        _playerInfoUICtrl.SetEnergyNextIncTime(playerCtx.GetEnergyIncTimeDateTime());
        _playerInfoUICtrl.SetEnergyFullTimeLabel(playerCtx.GetEnergyFullTime());
        _playerInfoUICtrl.SetEnergyValueLabel(playerCtx.energy, playerCtx.energyMax);

        _playerInfoUICtrl.SetStrengthNextIncTimeLabel(playerCtx.GetStrengthIncTimeDateTime());
        _playerInfoUICtrl.SetStrengthFullTimeLabel(playerCtx.GetStrengthFullTime());
        _playerInfoUICtrl.SetStrengthValueLabel(playerCtx.strength, playerCtx.strengthMax);

        _mainSceneUICtrl.SetEnergy(playerCtx.energy, playerCtx.energyMax);
        _mainSceneUICtrl.SetStrangth(playerCtx.strength, playerCtx.strengthMax);
    }

    protected override bool OnTick()
    {
        // Time.time is scaled game time, so this runs about once a second. Because
        // lastTimeInfoUpdateTime starts at 0, the first run comes on the first tick after
        // Time.time passes 1.
        if ((Time.time - lastTimeInfoUpdateTime) > 1)
        {
            lastTimeInfoUpdateTime = Time.time;
            UpdatePlayerInfoUIStrengthEnergy(GameClient.instance.playerContext);
        }

        // No random talk while any time reward is pending or before the character show controller
        // exists; the timer keeps accumulating in the meantime.
        lastCharacterChangeAnimationUpdateTime += Time.deltaTime;
        if (lastCharacterChangeAnimationUpdateTime > (characterTalkPeriod+characterTalkDurationTime)
        && _charShowCtrl != null 
        && RewardIndexListCache.Count == 0)
        {
            lastCharacterChangeAnimationUpdateTime = 0;

            // A successful roll zeroes the timer, so the next roll waits the talk duration plus
            // the period. A failed roll resets it to the duration, so the next roll waits only the
            // period.
            int rand = UnityEngine.Random.Range(0,10000);

            //通过概率扔个色子来决定当前不播放说话动作
            if(rand > characterTalkProbability)
            {
                // The character is chosen among the models shown, capped at five. With no models,
                // Random.Next(0) returns 0, so slot 0 is asked for its talk text.
                int characterCount = _cardModelList.Count >= 5 ? 5 : _cardModelList.Count;
                int characterIdx = ThreadSafeRandom.ThisThreadsRandom.Next(characterCount);

                ClientCardInfo battleTeamCardInfo = GameClient.instance.playerContext.GetCardInfoByBattleTeamIndex(characterIdx);
                string talkText = PlayerContext.GetCardTalkText(battleTeamCardInfo);
                if(!string.IsNullOrEmpty(talkText) && _mainSceneUICtrl != null)
                    _mainSceneUICtrl.SetCharacterTalk(characterIdx, talkText, characterTalkDurationTime);
            }
            else
            {
                ResetTalkRangTimeToDelayTime();
            }
        }

        // Banner interval is the fixed delay plus the last returned delay. With 10 fixed and a
        // return of 6, the next text appears about 16 seconds later.
        broadcastUpdateDateTime += Time.deltaTime;
        if (broadcastUpdateDateTime>(NextBroadcastDelayUpdateTime+nextBroadcastDelayUpdateTime))
        {
          broadcastUpdateDateTime = 0;

          if (_mainSceneUICtrl != null)
          {
            // Whatever SetTitleAdvertiseText returns becomes the variable part of the next
            // interval.
            NextBroadcastDelayUpdateTime = _mainSceneUICtrl.SetTitleAdvertiseText(GameClient.instance.playerContext.GetPlayerAnnouncement());   
          }
        }
        return true;
    }

    private void ResetTalkRangTimeToDelayTime()
    {
        lastCharacterChangeAnimationUpdateTime = characterTalkDurationTime;
    }

    //匕首图标按钮
    public void OnPVEButtonClick()
    {
      Debug.Log("MainSceneUITask::OnPVEButtonClick");
      // Shared guard: clicks are ignored while input is blocked for a request, story or guide, and
      // while the task is not Running, for example when paused under another task. Every handler
      // then calls OnUserGuideEnd to close the guide the click answered.
      if (_blockUIInput)
        return;
      if (state != TaskState.Running)
        return;

      PMCommonUtility.PlaySoundWithID("FunctionButton");

      //User Guide task begin
      OnUserGuideEnd();
      //User Guide task end

      EnterPveIntanceUI();
    }

    /// <summary>
    /// Also reached from the daily task PVE route. The level gate shows the configured
    /// LowerLevelInfo text and returns; otherwise this task pauses before PveInstanceTask starts.
    /// </summary>
    private void EnterPveIntanceUI()
    {
      ConfMainSceneUIFunctionLevelRequirement pveInstanceLevelReq = ConfigDataLoader.GetMainSceneUIFunctionLevelRequirement(UIFunctionType.UIFunctionType_PveInstance);
      if (GameClient.instance.playerContext.bjLevel < pveInstanceLevelReq.NeedLevel)
      {
        TipsBoxTask.Show(pveInstanceLevelReq.LowerLevelInfo, 2);
        return;
      }

      Pause();
      PveInstanceTask taskPveInstance = UITaskManager.Instance.StartUITask<PveInstanceTask>(typeof(PveInstanceTask).Name);
    }

    // 玩家信息图标按钮
    private void OnPlayerInfoButtonClick()
    {
      Debug.Log("MainSceneUITask::OnPlayerInfoButtonClick");
      if (_blockUIInput)
        return;
      if(state != TaskState.Running)
        return;

      PMCommonUtility.PlaySoundWithID("CommonButton");

      //User Guide task begin
      OnUserGuideEnd();
      //User Guide task end

      var sceneMgr = SceneManager.instance;
      // The overlay is pushed over the running main scene rather than pausing it.
      // OnPlayerInfoUICloseButtonClick removes it again.
      sceneMgr.PushStack(_playerInfoUILayer);


      // The context is cleared before the labels are refilled and the four handlers subscribed.
      _playerInfoUICtrl.ClearContext();
      UpdatePlayerInfoUIDynamicDataToView();

      _playerInfoUICtrl.EventOnCloseButtonClick       += OnPlayerInfoUICloseButtonClick;
      _playerInfoUICtrl.EventOnGalleryButtonClick     += OnGalleryButtonClick;
      _playerInfoUICtrl.EventOnNameChangeButtonClick  += OnNameChangeButtonClick;
      _playerInfoUICtrl.EventOnPrivilegeButtonClick   += OnPrivilegeButtonClick;
    }

    //金元补充按钮
    private void OnGoldMoneyButtonClick()
    {
      Debug.Log("MainSceneUITask::OnGoldMoneyButtonClick");
      if (_blockUIInput)
        return;
      if(state != TaskState.Running)
        return;

      // The gold button is gated by the mall function's level requirement, not by a requirement of
      // its own.
      ConfMainSceneUIFunctionLevelRequirement goldMoneyLevelReq = ConfigDataLoader.GetMainSceneUIFunctionLevelRequirement(UIFunctionType.UIFunctionType_MallItem);
      if (GameClient.instance.playerContext.bjLevel < goldMoneyLevelReq.NeedLevel)
      {
        TipsBoxTask.Show(goldMoneyLevelReq.LowerLevelInfo, 2);
        return;
      }

      Pause();

      // Opens RechargeUITask on its "Recharge" tab; OnPrivilegeButtonClick opens the same task on
      // "VIPPrivilege".
      UITaskManager.Instance.StartUITask<RechargeUITask>(typeof(RechargeUITask).Name,
                                                          (uiTask) =>
                                                          {
                                                             RechargeUITask task = uiTask as RechargeUITask;
                                                             task.SetupForStart("Recharge");
                                                          });
    }

    //游戏补充按钮
    private void OnGameMoneyButtonClick()
    {
        Debug.Log("MainSceneUITask::OnGameMoneyButtonClick");
        if (_blockUIInput)
            return;
        if (state != TaskState.Running)
            return;

        // Opens the supplement panel in place, with no pause or request; its confirm button leads
        // to OnGameMoneyButtonConfirm.
        _mainSceneUICtrl.GameMoneySupplement.SetActiveShowAni();
    }

    //游戏币补充确定按钮 （alert in chinses ：招财金宝）
    private void OnGameMoneyButtonConfirm()
    {
        Debug.Log("MainSceneUITask::OnGameMoneyButtonConfirm");
        if (_blockUIInput)
            return;
        if (state != TaskState.Running)
            return;

        // Same tier calculation as UpdateDynamicDataToViewImpl, so the cost checked here matches
        // the cost the panel shows.
        ConfVIPPrivilege tempVIPPrivilegeConf = ProjectM.Core.GameClient.instance.configLoader.GetVIPPrivilege(ProjectM.Core.GameClient.instance.playerContext.VIPLevel);

        int tempUseGameMoneySupplementCount =ProjectM.Core.GameClient.instance.playerContext.GameMoneySupplementCount + 1;

        if (tempUseGameMoneySupplementCount > tempVIPPrivilegeConf.GameMoneySupplementCount)
        {
            tempUseGameMoneySupplementCount = tempVIPPrivilegeConf.GameMoneySupplementCount;
        }

        if (tempVIPPrivilegeConf.GameMoneySupplementCount==0)
        {
            tempUseGameMoneySupplementCount = 1;
        }

        int needGoldMoney = ProjectM.LogicData.LogicDataHelper.ConfigDataLoader.GetGameMoneySupplement(tempUseGameMoneySupplementCount).SupplementCost;
        int gameMoneyGet = ProjectM.LogicData.LogicDataHelper.ConfigDataLoader.GetGameMoneySupplement(tempUseGameMoneySupplementCount).GameMoneyGet;

        int maxUseGameMoneySupplementCount = tempVIPPrivilegeConf.GameMoneySupplementCount;
        int restGameMoneySupplementCount = tempUseGameMoneySupplementCount;

        // Equality with the VIP maximum means no supplements remain, so a tip is shown and nothing
        // is sent.
        if (GameClient.instance.playerContext.GameMoneySupplementCount == maxUseGameMoneySupplementCount)
        {
            TipsBoxTask.Show(ConfigDataLoader.GetStringTableInfo("GameMoneySupplementCountMax", "GameMoneySupplementCountMax").Value, 2);
            return;
        }

        if (GameClient.instance.playerContext.goldMoney < needGoldMoney)
        {
            // The lack-of-money box receives two callbacks: one starts MainSceneUITask again, the
            // other pauses this task.
            var dialogTask = UITaskManager.Instance.StartUITask<LackMoneyMsgBoxUITask>(typeof(LackMoneyMsgBoxUITask).Name, 
            (task)=>{
                task.SetupForStart(()=>{
                    UITaskManager.Instance.StartUITask<MainSceneUITask>(typeof(MainSceneUITask).Name);
                }, ()=>{
                    this.Pause();
                });
            });

            return;
        }
            
        //Request Gold Money supplement
        BlockUIInput();
        // Input is blocked before sending and unblocked first thing in onStop, whatever the
        // outcome.
        GameMoneySupplementReqNetTask task1 = new GameMoneySupplementReqNetTask();
        task1.onStop += (task) =>
        {
            UnblockUIInput();
            GameMoneySupplementReqNetTask returnTask = task as GameMoneySupplementReqNetTask;
            // A network success can still carry a rejection in Msg.Result. Only 0 plays the reward
            // effect.
            if(returnTask.isSuccess )
            {


              if(returnTask.Msg.Result == 0)//result 0 success
              {
                 OnGameMoneySuccess(returnTask.Msg); 
              }
              else if(returnTask.Msg.Result == -1)//result -1 不可能发生的情况：已达VIP等级上限
              {
                TipsBoxTask.Show(ConfigDataLoader.GetStringTableInfo("GameMoneySupplementCountMax", "GameMoneySupplementCountMax").Value, 2);
              }
              else if(returnTask.Msg.Result == -2)//result -2 不可能发生的情况：金币余额不足
              {
                 TipsBoxTask.Show(ConfigDataLoader.GetStringTableInfo("EquipInfoUI_NeedMoreGoldMoney", String.Empty).Value, 2);
              }
              else if(returnTask.Msg.Result == -3)//result -3 不可能发生的情况：游戏币补充次数已达上限
              {
                 Debug.Log("MainSceneUITask::OnGameMoneyButtonConfirm returnTask.Msg.Result == -3 "); 
              }

              // Redraws for every Result once the network call succeeded, so money and counts are
              // refreshed even after a rejection.
              UpdateDynamicDataToViewImpl();

            }
            else 
            {
              if (returnTask.isRelogin)
              {
                  TipsBoxTask.Show(ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, 2);
              }
              else
              {
                  TipsBoxTask.Show(ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, 2);
              }

            }
        };
        task1.Start();
    }

    /// <summary>
    /// Plays the reward sound, then picks the effect from the server's multiplier; the guard skips
    /// both when input is blocked or the task is not running.
    /// </summary>
    private void OnGameMoneySuccess (GameMoneySupplementAck msg)
    {
        Debug.Log("MainSceneUITask::OnGameMoneyButtonClick");
        if (_blockUIInput)
            return;
        if (state != TaskState.Running)
            return;


        PMCommonUtility.PlaySoundWithID("GetItems");


        // A multiplier of 1 or less gets the normal effect. Anything higher, such as 3, gets the
        // super effect along with that multiplier.
        if(msg.CriticalTimes <= 1)
        {
            //1倍暴击

            //Normal Effect
            _mainSceneUICtrl.GameMoneySupplement.ShowEffectNormal(msg.GameMoneyGet);
        }
        else
        {
            //暴击
            //Super Effect
            _mainSceneUICtrl.GameMoneySupplement.ShowEffectSuper(msg.CriticalTimes, msg.GameMoneyGet);

        }
    }

    //萌娘补充按钮
    private void ShowWindowForStrengthRefresh()
    {
      // A held supply item takes priority: with at least one, the window offers the item; with
      // none, it offers the gold refresh and its limits.
      uint strengthSupplementItemNum = GameClient.instance.playerContext.GetItemCountById(ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_StrengthSupplyItemId).Value);
      if(strengthSupplementItemNum > 0)
      {
        UITaskManager.Instance.StartUITask<TipsWindowUITask>(typeof(TipsWindowUITask).Name, 
                                                            (task) =>
                                                            {
                                                              // The uint count is cast to int for the window.
                                                              task.SetupForStartByStrengthSupplyByItem((int)strengthSupplementItemNum);
                                                              task.SetEventOnConfirm(OnStrengthRefreshByItemConfirm);
                                                            });
      }
      else
      {
        UITaskManager.Instance.StartUITask<TipsWindowUITask>(typeof(TipsWindowUITask).Name, 
                                                            (task) =>
                                                            {
                                                              task.SetupForStartByStrengthRefresh(ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_StrengthSupplementNum).Value,
                                                                                                  GameClient.instance.playerContext.GetReleaseStrengthSupplementCount(),
                                                                                                  GameClient.instance.playerContext.GetStrengthSupplementCost());
                                                              task.SetEventOnConfirm(OnStrengthRefreshByGoldConfirm);
                                                            });
      }
    }

    /// <summary>
    /// Sends a use request for the configured strength supply item and redraws the view on success.
    /// </summary>
    private void OnStrengthRefreshByItemConfirm()
    {
      ClientItemInfo itemInfo = GameClient.instance.playerContext.GetItemInfoById(ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_StrengthSupplyItemId).Value);

      BlockUIInput();
      ItemUseNetTask task = new ItemUseNetTask(itemInfo, 1, 0);
      
      task.onStop += (task1) =>
      {
        UnblockUIInput();
        ItemUseNetTask returnTask = task1 as ItemUseNetTask;
        if(returnTask.isSuccess )
        {
          UpdateDynamicDataToViewImpl();
        }
        else 
        {
          if (returnTask.isRelogin)
          {
            TipsBoxTask.Show(ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, 2);
          }
          else
          {
            TipsBoxTask.Show(ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, 2);
          }
        }
      };
      task.Start();
    }

    /// <summary>
    /// Checks the remaining refresh count, then gold, before sending the request. Either failure
    /// shows UI without sending anything.
    /// </summary>
    private void OnStrengthRefreshByGoldConfirm()
    {
      int releaseStrengthSupplementCount = GameClient.instance.playerContext.GetReleaseStrengthSupplementCount();
      if(releaseStrengthSupplementCount == 0)
      {
        TipsBoxTask.Show(ConfigDataLoader.GetStringTableInfo("StrengthRefreshCountMax", "StrengthRefreshCountMax").Value, 2);
        return;
      }

      int neededGoldMoney = GameClient.instance.playerContext.GetStrengthSupplementCost();
      if(GameClient.instance.playerContext.goldMoney < GameClient.instance.playerContext.GetStrengthSupplementCost())
      {
        // When gold is short, one of the two callbacks opens PveInstanceLevelsTask and calls
        // OnUIMainUIButtonClick from its setup; the other pauses this task.
        var dialogTask = UITaskManager.Instance.StartUITask<LackMoneyMsgBoxUITask>(typeof(LackMoneyMsgBoxUITask).Name, 
        (msgBoxTask)=>{
          msgBoxTask.SetupForStart(()=>{
            UITaskManager.Instance.StartUITask<PveInstanceLevelsTask>(typeof(PveInstanceLevelsTask).Name, 
            (pveInstanceLevelsTask)=>{
              OnUIMainUIButtonClick();
            });
          }, ()=>{
            Pause();
          });
        });
        return;
      }

      BlockUIInput();
      // The two constructor flags select the resource: the first is true here, and the second is
      // true in the energy handler.
      StrengthEnergySupplementReqNetTask task = new StrengthEnergySupplementReqNetTask(true, false);
      
      task.onStop += (task1) =>
      {
        UnblockUIInput();
        StrengthEnergySupplementReqNetTask returnTask = task1 as StrengthEnergySupplementReqNetTask;
        if(returnTask.isSuccess)
        {
          UpdateDynamicDataToViewImpl();
        }
        else 
        {
          if (returnTask.isRelogin)
          {
            TipsBoxTask.Show(ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, 2);
          }
          else
          {
            TipsBoxTask.Show(ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, 2);
          }
        }
      };
      task.Start();
    }

    //能量补充按钮
    private void ShowWindowForEnergyRefresh()
    {
      // Same item-first choice as the strength window, driven by the energy supply item and the
      // energy limits.
      uint energySupplementItemNum = GameClient.instance.playerContext.GetItemCountById(ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_EnergySupplyItemId).Value);
      if(energySupplementItemNum > 0)
      {
        UITaskManager.Instance.StartUITask<TipsWindowUITask>(typeof(TipsWindowUITask).Name, 
                                                            (task) =>
                                                            {
                                                              task.SetupForStartByEnergySupplyByItem((int)energySupplementItemNum);
                                                              task.SetEventOnConfirm(OnEnergyRefreshByItemConfirm);
                                                            });
      }
      else
      {
        UITaskManager.Instance.StartUITask<TipsWindowUITask>(typeof(TipsWindowUITask).Name, 
                                                            (task) =>
                                                            {
                                                              task.SetupForStartByEnergyRefresh(ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_EnergySupplementNum).Value,
                                                                                                GameClient.instance.playerContext.GetReleaseEnergySupplementCount(),
                                                                                                GameClient.instance.playerContext.GetEnergySupplementCost());
                                                              task.SetEventOnConfirm(OnEnergyRefreshByGoldConfirm);
                                                            });
      }
    }

    /// <summary>
    /// Energy counterpart of the strength item confirm: one item-use request, then a redraw on
    /// success.
    /// </summary>
    private void OnEnergyRefreshByItemConfirm()
    {
      ClientItemInfo itemInfo = GameClient.instance.playerContext.GetItemInfoById(ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_EnergySupplyItemId).Value);
    
      BlockUIInput();
      ItemUseNetTask task = new ItemUseNetTask(itemInfo, 1, 0);
      
      task.onStop += (task1) =>
      {
        UnblockUIInput();
        ItemUseNetTask returnTask = task1 as ItemUseNetTask;
        if(returnTask.isSuccess)
        {
          UpdateDynamicDataToViewImpl();
         }
         else 
         {
            if (returnTask.isRelogin)
            {
                TipsBoxTask.Show(ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, 2);
            }
            else
            {
                TipsBoxTask.Show(ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, 2);
            }

         }
      };
      task.Start();
    }

    /// <summary>
    /// Energy counterpart of the gold strength refresh, with the same remaining-count and gold
    /// checks before sending.
    /// </summary>
    private void OnEnergyRefreshByGoldConfirm()
    {
      int releaseEnergySupplementCount = GameClient.instance.playerContext.GetReleaseEnergySupplementCount();
      if(releaseEnergySupplementCount == 0)
      {
          
          TipsBoxTask.Show(ConfigDataLoader.GetStringTableInfo("EnergyRefreshCountMax", "EnergyRefreshCountMax").Value, 2);
          UnblockUIInput();
        return;
      }

        int neededGoldMoney = GameClient.instance.playerContext.GetEnergySupplementCost();
      // Short gold opens the lack-of-money box, whose callbacks restart MainSceneUITask or pause
      // this task.
      if(GameClient.instance.playerContext.goldMoney < GameClient.instance.playerContext.GetEnergySupplementCost())
      {
            var dialogTask = UITaskManager.Instance.StartUITask<LackMoneyMsgBoxUITask>(typeof(LackMoneyMsgBoxUITask).Name, (msgBoxTask)=>{
              msgBoxTask.SetupForStart(()=>{
                 UITaskManager.Instance.StartUITask<MainSceneUITask>(typeof(MainSceneUITask).Name);
              }, ()=>{
                Pause();
              });
            });
            return;
      }

      BlockUIInput();
      // Second flag true requests an energy supplement.
      StrengthEnergySupplementReqNetTask task = new StrengthEnergySupplementReqNetTask(false, true);
      
      task.onStop += (task1) =>
      {
         UnblockUIInput();
         StrengthEnergySupplementReqNetTask returnTask = task1 as StrengthEnergySupplementReqNetTask;
         if(returnTask.isSuccess)
         {
              UpdateDynamicDataToViewImpl();
         }
         else 
         {
            if (returnTask.isRelogin)
            {
                TipsBoxTask.Show(ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, 2);
            }
            else
            {
                TipsBoxTask.Show(ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, 2);
            }

         }
      };
      task.Start();
    }

    private void OnNameChangeButtonClick()
    {
      Debug.Log("MainSceneUITask::OnNameChangeButtonClick");
      if (_blockUIInput)
      {
        return;
      }

      if(state != TaskState.Running)
      {
        return;
      }

      var sceneMgr = SceneManager.instance;
      // The rename overlay opens over the player info overlay, which stays on the stack.
      sceneMgr.PushStack(_renameUILayer);

      // "Normal" mode makes the confirm handler require a rename item and pass true as the
      // request's second argument.
      _reNameTaskUICtrl.SetMode("Normal");

      PMCommonUtility.PlaySoundWithID("CommonButton");

      //User Guide task begin
      OnUserGuideEnd();
      //User Guide task end

      _reNameTaskUICtrl.EventOnCloseButtonClick += OnReNameClose;
      _reNameTaskUICtrl.EventOnConfirmButtonClick += OnRenameUIConfirmButtonClick;
      _reNameTaskUICtrl.EventOnRandomReNameButtonClick += OnRandomReNameButtonClick;
    }

    private void OnFormationButtonClick()
    {
      Debug.Log("MainSceneUITask::OnFormationButtonClick");
      if(_blockUIInput)
        return;

      if(state != TaskState.Running)
        return;

      PMCommonUtility.PlaySoundWithID("CommonButton");

      //User Guide task begin
      OnUserGuideEnd();
      //User Guide task end


      Pause();
      UITaskManager.Instance.StartUITask<BattleTeamUITask>(typeof(BattleTeamUITask).Name, 
                                                         (Task) =>{
                                                            // Starts the team screen on the card instance in
                                                            // battle team slot 0, so the battle team list must
                                                            // be non-empty.
                                                            ulong instanceID = GameClient.instance.playerContext.battleTeamCardList[0].CardInstanceId;
                                                            Task.SetupForStartByNormalSelfTeam(instanceID, null, false, null, false, false, true);
                                                         });
    }

    private void OnSignInButtonClick()
    {
      Debug.Log("MainSceneUITask::OnSignInyButtonClick");
      if (_blockUIInput)
        return;
      if(state != TaskState.Running)
        return;

      PMCommonUtility.PlaySoundWithID("CommonButton");

      //User Guide task begin
      OnUserGuideEnd();
      //User Guide task end

      ConfMainSceneUIFunctionLevelRequirement SignInLevelReq = ConfigDataLoader.GetMainSceneUIFunctionLevelRequirement(UIFunctionType.UIFunctionType_SignIn);
      if (GameClient.instance.playerContext.bjLevel < SignInLevelReq.NeedLevel)
      {
        TipsBoxTask.Show(SignInLevelReq.LowerLevelInfo, 2);
        return;
      }

      _blockUIInput = true;
      // Sign-in data is fetched before the sign-in screen opens; a failed fetch leaves the main
      // scene as it is.
      PlayerSignInfoReqNetTask task = new PlayerSignInfoReqNetTask();
      task.onStop += (task1) =>
      {
        _blockUIInput = false;
        PlayerSignInfoReqNetTask returnTask = task1 as PlayerSignInfoReqNetTask;
        if(returnTask.isSuccess )
        {
            UITaskManager.Instance.StartUITask<SignInUITask>(typeof(SignInUITask).Name, 
            (signInUITask)=>{
                // Removing before adding keeps exactly one UpdateNewEventTag subscription on the
                // sign-in task, even if this callback runs again for the same task.
                signInUITask.EventOnSignInStateUpdate -= UpdateNewEventTag;
                signInUITask.EventOnSignInStateUpdate += UpdateNewEventTag;
            });
        }
        else 
        {
          if (returnTask.isRelogin)
          {
            TipsBoxTask.Show(ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, 2);
          }
          else
          {
            TipsBoxTask.Show(ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, 2);
          }
        }
      };
      task.Start();
    }

    private void OnCharacterShowClick(int idx)
    {
      Debug.Log("MainSceneUiTask::OnCharacterShowClick");
      if (_blockUIInput)
        return;
      if(state != TaskState.Running)
        return;

      // Restarts the talk timer, so a random talk does not follow right after a tap.
      ResetTalkRangTimeToDelayTime();

      ClientCardInfo battleTeamCard = GameClient.instance.playerContext.GetCardInfoByBattleTeamIndex(idx);

      // A character with a pending time reward celebrates; any other plays the animation for its
      // card's fight process type.
      if (GameClient.instance.playerContext.CheckTimeReward(idx))
      {
        _charShowCtrl.ShowCelebrateAnimation(idx);
      }
      else
      {
        _charShowCtrl.CharacterShowAnimation(idx, PlayerContext.GetCardFightProcessType(battleTeamCard));
      }

      // The current sound stops first, so rapid taps never overlap two voices.
      AudioManager.Instance.StopSound();
      AudioManager.Instance.PlaySound(PlayerContext.GetCardTalkSound(battleTeamCard));
}

    private void OnCharacterRewardButtonClick(int idx)
    {
      Debug.Log("MainSceneUiTask::OnCharacterRewardButtonClick");
      if (_blockUIInput)
      {
        return;
      }

      if(state != TaskState.Running)
      {
        return;
      }

      //User Guide task begin
      OnUserGuideEnd();
      //User Guide task end


      _blockUIInput = true;
      // Claims a time reward; idx is a battle team index, the same value GetRewardList stores.
      TimeRewardReqNetTask task = new TimeRewardReqNetTask();
      task.onStop += (task1) =>
      {
        _blockUIInput = false;
        TimeRewardReqNetTask returnTask = task1 as TimeRewardReqNetTask;
        if(returnTask.isSuccess)
        {
          UITaskManager.Instance.StartUITask<GetItemUITask>(typeof(GetItemUITask).Name, (getitemTask)=>{
            getitemTask.SetupForStart(returnTask.ItemList, null);
          });
          // The local count drops with each claim, so GetRewardList picks fewer characters once
          // the cache empties.
          GameClient.instance.playerContext.TimeRewardCount--;
          // List<int>.Remove removes the first element equal to idx, the team index, not the
          // element at position idx.
          if(RewardIndexListCache.Contains(idx))
          {
            RewardIndexListCache.Remove(idx);
          }

          // The full redraw shows the claimed reward gone. It draws new reward characters only
          // once the cache is empty.
          UpdateDynamicDataToView();
        }
        else 
        {
          if (returnTask.isRelogin)
          {
            TipsBoxTask.Show(ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, 2);
          }
          else
          {
            TipsBoxTask.Show(ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, 2);
          }
        }
      };
      task.Start();
    }

    private void OnActivityButtonClick()
    {
      Debug.Log("MainSceneUiTask::OnActivityButtonClick");
      if (_blockUIInput)
      {
        return;
      }

      if(state != TaskState.Running)
      {
        return;
      }

      PMCommonUtility.PlaySoundWithID("CommonButton");

      //User Guide task begin
      OnUserGuideEnd();
      //User Guide task end

      _blockUIInput = true;
      GameActivityInfoReqNetTask task = new GameActivityInfoReqNetTask();
      task.onStop += (task_) =>
      {
        _blockUIInput = false;
        GameActivityInfoReqNetTask returnTask = task_ as GameActivityInfoReqNetTask;
        // On failure the tip is shown and the main scene stays unpaused; it pauses only once the
        // activity data has arrived.
        if(!returnTask.isSuccess)
        {
          if (returnTask.isRelogin)
          {
            TipsBoxTask.Show(ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, 2);
          }
          else
          {
            TipsBoxTask.Show(ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, 2);
          }
          return;
        }

        Pause();
        UITaskManager.Instance.StartUITask<GameActivityUITask>(typeof(GameActivityUITask).Name, 
        (returnUITask)=>{
          returnUITask.SetupForStartUpdateTabItem();
        });
      };
      task.Start();
    }

    private void OnCardListButtonClick()
    {
      Debug.Log("MainSceneUiTask::OnCardListButtonClick");
      if (_blockUIInput)
        return;
      if(state != TaskState.Running)
        return;

      PMCommonUtility.PlaySoundWithID("CommonButton");

      //User Guide task begin
      OnUserGuideEnd();
      //User Guide task end

      Pause();
      UITaskManager.Instance.StartUITask<CardListUITask>(typeof(CardListUITask).Name, 
                                                          (ret) =>
                                                          {
                                                            CardListUITask task = ret as CardListUITask;
                                                            task.SetupForStart("CardList", 0, 0, true);
                                                          });
    }

    private void OnDailyTaskUICloseButtonClick()
    {
      Debug.Log("MainSceneUiTask::OnDailyTaskUICloseButtonClick");
      if (_blockUIInput)
        return;
      if(state != TaskState.Running)
        return;

      PMCommonUtility.PlaySoundWithID("CancelButton");

      //User Guide task begin
      OnUserGuideEnd();
      //User Guide task end

      _dailyTaskUICtrl.ShowDailyTaskListUI(false);
      // Only the daily marker is recomputed on close, since claims made in the panel can change
      // it.
      ActiveNewEventTag(_mainSceneUICtrl.DailyButton.transform, GameClient.instance.playerContext.HasNewTag_dailyTask());
    }

    private void OnDailyTaskUIBonusBoxButtonClick(int _idx)
    {
      Debug.Log("MainSceneUiTask::OnDailyTaskUIBonusBoxButtonClick");
      if (_blockUIInput)
        return;
      if(state != TaskState.Running)
        return;

      //User Guide task begin
      OnUserGuideEnd();
      //User Guide task end


      UITaskManager.Instance.StartUITask<DailyTaskBonusBoxRewardUITask>(typeof(DailyTaskBonusBoxRewardUITask).Name, 
                                                                        (task) =>{
                                                                          // _idx indexes BonusBoxCtrls directly, and the box
                                                                          // state is passed on cast to a byte.
                                                                          task.SetupForStart(_idx, (byte)(_dailyTaskUICtrl.BonusBoxCtrls[_idx].BoxState));
                                                                        });
    }

    private void OnDailyTaskListItemGetAwardButtonClick(DailyTaskListItemController ctrl)
    {
      Debug.Log("MainSceneUiTask::OnDailyTaskListItemGetAwardButtonClick");

      if (_blockUIInput)
        return;
      if(state != TaskState.Running)
        return;

      PMCommonUtility.PlaySoundWithID("CommonButton");

      //User Guide task begin
      OnUserGuideEnd();
      //User Guide task end


      _blockUIInput = true;
      // The reward is requested by the item's task type; the returned drop list feeds
      // GetItemUITask.
      DailyTaskSingleRewardReqNetTask task = new DailyTaskSingleRewardReqNetTask(ctrl.TaskType);
      task.onStop += (task1) =>
      {
        _blockUIInput = false;
        DailyTaskSingleRewardReqNetTask returnTask = task1 as DailyTaskSingleRewardReqNetTask;
        if(returnTask.isSuccess)
        {
          UITaskManager.Instance.StartUITask<GetItemUITask>(typeof(GetItemUITask).Name, 
                                                            (getitemTask) =>
                                                            {
                                                              getitemTask.SetupForStart(returnTask.Msg.DropItem, null);
                                                            });
        }
        else 
        {
          if (returnTask.isRelogin)
          {
            TipsBoxTask.Show(ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, 2);
          }
          else
          {
            TipsBoxTask.Show(ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, 2);
          }
        }
      };
      task.Start();
    }

    private void OnDailyTaskListItemGoToButtonClick(DailyTaskListItemController ctrl)
    {
      Debug.Log("MainSceneUiTask::OnDailyTaskListItemGoToButtonClick");

      if (_blockUIInput)
        return;
      if(state != TaskState.Running)
        return;

      PMCommonUtility.PlaySoundWithID("CommonButton");

      //User Guide task begin
      OnUserGuideEnd();
      //User Guide task end

      switch (ctrl.TaskType)
      {
        // Each route calls the same handler or helper as the matching main button. Those run their
        // own guard, sound and OnUserGuideEnd call a second time.
        case DailyTaskType.DailyTaskType_PVEInstance:
        {
          OnPVEButtonClick();
        }
          break;
        case DailyTaskType.DailyTaskType_KongfuRob:
        {
         
          // This task pauses, then the kongfu task is paused inside its own setup callback. Its
          // return action starts MainSceneUITask again.
          Pause();
          UITaskManager.Instance.StartUITask<KongfuRobUITask>(typeof(KongfuRobUITask).Name, 
            (newTask)=>{
              newTask.Pause();
              newTask.SetupForStartWithNewReturnAction(GameClient.instance.playerContext.clientKongfuFragmentList, GameClient.instance.playerContext.avoidBattleEndTime,
                ()=>{
                  UITaskManager.Instance.StartUITask<MainSceneUITask>(typeof(MainSceneUITask).Name);
                });
            });
        }
          break;
        case DailyTaskType.DailyTaskType_ArenaFight:
        {
          EnterArenaUI();
        }
          break;
        case DailyTaskType.DailyTaskType_EquipReform:
        {
          Pause();
          UITaskManager.Instance.StartUITask<EquipListUITask>(typeof(EquipListUITask).Name, 
          (task)=>{
            task.SetupForStart("EquipList", null, EquipSubType.EquipSubType_Invalid, null, false, true);
          });
        }
          break;
        case DailyTaskType.DailyTaskType_CompleteOtherDailyTask:
        {
          Debug.LogError("task not implemented, type: " + ctrl.TaskType);
        }
          break;
        case DailyTaskType.DailyTaskType_ActiveInstance:
        {
          // Fetches active instance data first. The screen's close callback pauses that screen and
          // resumes this task.
          _blockUIInput = true;
          ActiveInstanceReqNetTask task = new ActiveInstanceReqNetTask();
          task.onStop += (task1) =>
          {
            _blockUIInput = false;
            ActiveInstanceReqNetTask returnTask = task1 as ActiveInstanceReqNetTask;
            if(returnTask.isSuccess)
            {
              Pause();
              UITaskManager.Instance.StartUITask<ChuangWangBaoZangUITask>(typeof(ChuangWangBaoZangUITask).Name, 
                  (uiTask)=>{
                    uiTask.SetupForStart(returnTask.Msg, () =>{
                      uiTask.Pause();
                      this.Resume();
                    });
                  });
            }
            else 
            {
              if (returnTask.isRelogin)
              {
                TipsBoxTask.Show(ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, 2);
              }
              else
              {
                TipsBoxTask.Show(ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, 2);
              }
            }
          };
          task.Start();
        }
          break;
        case DailyTaskType.DailyTaskType_Gacha:
        {
          OnMallButtonClick();
        }
          break;
        case DailyTaskType.DailyTaskType_JuxianzhuangTask:
        {
          _blockUIInput = true;
          JuxianzhuangActiveInfoReqNetTask task1 = new JuxianzhuangActiveInfoReqNetTask();
          task1.onStop += (task) =>
            {
              JuxianzhuangActiveInfoReqNetTask returnTask = task as JuxianzhuangActiveInfoReqNetTask;
              _blockUIInput = false;
              if (returnTask.isSuccess)
              {
                Pause();
                UITaskManager.Instance.StartUITask<JuXianZhuangWeiRenUITask>(typeof(JuXianZhuangWeiRenUITask).Name, (JuXianZhuangtask) =>
                                                                                                                    {
                                                                                                                      // Prefers DefaultActive and falls back to
                                                                                                                      // DynamicActive; isDefaultActive records which one
                                                                                                                      // was passed.
                                                                                                                      ProJuxianzhuangActiveInfo info = returnTask.Msg.DefaultActive == null ? returnTask.Msg.DynamicActive : returnTask.Msg.DefaultActive;
                                                                                                                      bool isDefaultActive = !(returnTask.Msg.DefaultActive == null);
                                                                                                                      JuXianZhuangtask.SetupForStart(info, isDefaultActive, () =>
                                                                                                                                                                            {
                                                                                                                                                                              Resume();
                                                                                                                                                                            });
                                                                                                                    });
              }
              else 
              {
                if (returnTask.isRelogin)
                {
                  TipsBoxTask.Show(ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, 2);
                }
                else
                {
                  TipsBoxTask.Show(ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, 2);
                }
              }
            };
          task1.Start();
        }
          break;

        case DailyTaskType.DailyTaskType_MessHall:
        {
          OnActivityButtonClick();
        }
          break;

        case DailyTaskType.DailyTaskType_MoJiaoRuQinTask:
        {
          Debug.LogError("task not implemented, type: " + ctrl.TaskType);
        }
          break;
        
        case DailyTaskType.DailyTaskType_Adventure:
        {
          // Same pattern as the other data-first routes: block input, fetch, then pause and open
          // AdventureUITask, whose callback resumes this task.
          _blockUIInput = true;
          AdventrueInfoReqNetTask task = new AdventrueInfoReqNetTask();
          task.onStop += (task1) =>
          {
            AdventrueInfoReqNetTask returnTask = task1 as AdventrueInfoReqNetTask;
            _blockUIInput = false;
            if(returnTask.isSuccess)
            {
              Pause();
              UITaskManager.Instance.StartUITask<AdventureUITask>(typeof(AdventureUITask).Name, 
              (returnUIStartTask)=>{
                returnUIStartTask.SetupForStart(()=>{
                  Resume();
                });
              });

            }
            else 
            {
                if (returnTask.isRelogin)
                {
                  TipsBoxTask.Show(ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, 2);
                }
                else
                {
                  TipsBoxTask.Show(ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, 2);
                }

            }
          };
          task.Start();
        }
        break;

        case DailyTaskType.DailyTaskType_SFExpress:
        {
          // Fetches express data, then opens SFExpressageUITask on its "ExpressageStart" page. Its
          // callback pauses that task and resumes this one.
          _blockUIInput = true;
          SFExpressInfoNetTask task = new SFExpressInfoNetTask();
          task.onStop += (task1) =>
          {
            SFExpressInfoNetTask returnTask = task1 as SFExpressInfoNetTask;
            _blockUIInput = false;
            if(returnTask.isSuccess)
            {
              Pause();
              UITaskManager.Instance.StartUITask<SFExpressageUITask>(typeof(SFExpressageUITask).Name, 
              (returnUIStartTask)=>{
                returnUIStartTask.SetupForStart("ExpressageStart", ()=>{
                  returnUIStartTask.Pause();
                  this.Resume();
                });
              });
            }
            else 
            {
                if (returnTask.isRelogin)
                {
                  TipsBoxTask.Show(ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, 2);
                }
                else
                {
                  TipsBoxTask.Show(ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, 2);
                }

            }
          };
          task.Start();
        }
        break;

        // Closes the daily panel first, so the supplement panel does not open underneath it.
        case DailyTaskType.DailyTaskType_GameMoneySupplement:
        {
            OnDailyTaskUICloseButtonClick();
            OnGameMoneyButtonClick();
        }
        break;

        case DailyTaskType.DailyTaskType_Invalid:
        {
          Debug.LogError("invalid task type");
        }
          break;
      }
    }

    /// <summary>
    /// Refreshes the daily task list when the server sends task info, then builds the reward
    /// dictionaries on the first ack.
    /// </summary>
    private void OnPlayerContextDailyTaskInfoAck()
    {   
        //User Guide task begin
        OnUserGuideEnd();
        //User Guide task end

        if(_dailyTaskUICtrl != null && _spriteDict != null)
        {
          _dailyTaskUICtrl.UpdateDailyTaskListUI(_spriteDict);
        }

      // Handlers are added to every item in itemList on each ack.
      foreach (var item in _dailyTaskUICtrl.itemList)
      {
        item.EventOnTaskItemGetAwardButtonClick += OnDailyTaskListItemGetAwardButtonClick;
        item.EventOnTaskItemGoToButtonClick += OnDailyTaskListItemGoToButtonClick;
      }

      //update bonus box items / daily task items
      if (_dailyTaskBonusBoxItems.Count == 0)
      {
        ConfDailyTaskBonusBox bonusBox = ConfigDataLoader.GetDailyTaskBonusBox(0);
        List<ProDropItemInfo> boxRewards = this.GetDropItemsFromRewardList(bonusBox.Reward);
        _dailyTaskBonusBoxItems[0] = boxRewards;

        bonusBox = ConfigDataLoader.GetDailyTaskBonusBox(1);
        boxRewards = this.GetDropItemsFromRewardList(bonusBox.Reward);
        _dailyTaskBonusBoxItems[1] = boxRewards;

        bonusBox = ConfigDataLoader.GetDailyTaskBonusBox(2);
        boxRewards = this.GetDropItemsFromRewardList(bonusBox.Reward);
        _dailyTaskBonusBoxItems[2] = boxRewards;
      }

      // Built once, from the task list present at the first ack. A task whose config is missing is
      // skipped, and a repeated type overwrites the earlier entry.
      if (_dailyTaskSingleTaskItems.Count == 0)
      {
        var playerCtx = GameClient.instance.playerContext;
        for (int j = 0; j < playerCtx.DailyTaskInfoList.Count; j++)
        {
            DailyTaskType taskType = (DailyTaskType)GameClient.instance.playerContext.DailyTaskInfoList[j].Type;
            ConfDailyTaskInfo taskInfo = ConfigDataLoader.GetDailyTaskInfo(taskType);
            if (taskInfo == null)
                continue;
            List<ProDropItemInfo> taskRewards = this.GetDropItemsFromRewardList(taskInfo.Reward);
            _dailyTaskSingleTaskItems[(int)taskType] = taskRewards;
          }
        }
    }

    private void OnDailyTaskBonusBoxAck(DailyTaskBonusBoxAck msg)
    {
      // Any non-zero Result leaves the box states unchanged, without a tip.
      if(msg.Result == 0)//result 0:success
      {
        _dailyTaskUICtrl.UpdateBonusBoxState();
      }
    }

    private void OnTimeRewardNumberNtf(int timeRewardNumber)
    {
      Debug.Log("MainSceneUITask::OnTimeRewardNumberNtf");
      if(state != TaskState.Running)
        return;

      // Ignored while paused; OnResume's redraw shows the new reward state instead.
      UpdateDynamicDataToView();
    }

    /// <summary>
    /// Copies Id, Type (as int) and Num into new ProDropItemInfo objects; an empty list yields an
    /// empty result.
    /// </summary>
    private List<ProDropItemInfo> GetDropItemsFromRewardList(List<DailyTaskBonusBoxReward> _bonusRewards)
    {
      List<ProDropItemInfo> items = new List<ProDropItemInfo>();
      foreach(var item in _bonusRewards)
      {
        ProDropItemInfo proItem = new ProDropItemInfo();
        proItem.Id = item.Id;
        proItem.Type = (int)item.Type;
        proItem.Num = item.Num;
        items.Add(proItem);
      }
      return items;
    }

    /// <summary>
    /// Same conversion for per-task rewards, which use a different config element type.
    /// </summary>
    private List<ProDropItemInfo> GetDropItemsFromRewardList(List<DailyTaskInfoReward> _taskRewards)
    {
      List<ProDropItemInfo> items = new List<ProDropItemInfo>();
      foreach (var item in _taskRewards)
      {
        ProDropItemInfo proItem = new ProDropItemInfo();
        proItem.Id = item.Id;
        proItem.Type = (int)item.Type;
        proItem.Num = item.Num;
        items.Add(proItem);
      }
      return items;
    }

    /// <summary>
    /// Shows the dropped items for a zero Result and logs an error otherwise.
    /// </summary>
    private void OnPlayerContextDailyTaskSingleRewardAck(DailyTaskSingleRewardAck _msg)
    {
      if (_msg.Result == 0)
      {
        UITaskManager.Instance.StartUITask<GetItemUITask>(typeof(GetItemUITask).Name, 
                                                          (getitemTask) =>
                                                          {
                                                            getitemTask.SetupForStart(_msg.DropItem, null);
                                                          });
      }
      else
      {
        Debug.LogError("DailyTaskSingleRewardAck result error");
      }
    }

    private void OnDailyButtonClick()
    {
      Debug.Log("MainSceneUITask::OnDailyButtonClick");

      if (_blockUIInput)
        return;

      if (state != TaskState.Running)
        return;

      PMCommonUtility.PlaySoundWithID("CommonButton");

      //User Guide task begin
      OnUserGuideEnd();
      //User Guide task end

      ConfMainSceneUIFunctionLevelRequirement dailyTaskLevelReq = ConfigDataLoader.GetMainSceneUIFunctionLevelRequirement(UIFunctionType.UIFunctionType_DailyTask);
      if (GameClient.instance.playerContext.bjLevel < dailyTaskLevelReq.NeedLevel)
      {
        TipsBoxTask.Show(dailyTaskLevelReq.LowerLevelInfo, 2);
        return;
      }

      // The panel is shown even while its data is being refreshed by
      // OnPlayerContextDailyTaskInfoAck.
      _dailyTaskUICtrl.ShowDailyTaskListUI(true);

      // Looks up guides by the "DailyTaskUI" location, not by this task's name.
      string location = UserGuideUITask.GetLocationByUITaskName("DailyTaskUI");
      var userGuide = UserGuideUITask.QueryUserGuide(location);
      if (userGuide != null && userGuide.IsActivateByUILoading)
      {
        UserGuideUITask.LaunchUserGuide(userGuide, null,
                                        () => _blockUIInput = true,
                                        () => _blockUIInput = false);
        //如果还没有显示的时候就点击了关闭，这时无法处理，只能当指引显示之后再处理关闭的情况
        eventOnUserGuideEnd += () =>
        {
          UITaskManager.Instance.PauseUITask(typeof(UserGuideUITask).Name);
        };
      }
    }

    private void OnEquipmentButtonClick()
    {
      Debug.Log("MainSceneUITask::OnEquipmentButtonClick");
      if (_blockUIInput)
        return;
      if(state != TaskState.Running)
        return;

      PMCommonUtility.PlaySoundWithID("CommonButton");

      //User Guide task begin
      OnUserGuideEnd();
      //User Guide task end

      Pause();
      UITaskManager.Instance.StartUITask<EquipListUITask>(typeof(EquipListUITask).Name, 
                                                          (task) =>
                                                          {
                                                            EquipListUITask equipListUITask = task as EquipListUITask;
                                                            equipListUITask.SetupForStart("EquipList", null, EquipSubType.EquipSubType_Invalid, null, false, true);
                                                          });
      
    }

    private void OnDecomposeButtonClick()
    {
      Debug.Log("MainSceneUITask::OnDecomposeButtonClick");
      if (_blockUIInput)
        return;
      if(state != TaskState.Running)
        return;

      PMCommonUtility.PlaySoundWithID("CommonButton");

      //User Guide task begin
      OnUserGuideEnd();
      //User Guide task end

      ConfMainSceneUIFunctionLevelRequirement decomposeAndStrengthLevelReq = ConfigDataLoader.GetMainSceneUIFunctionLevelRequirement(UIFunctionType.UIFunctionType_Decompose);
      // Decompose has its own level requirement, checked before this task pauses.
      if (GameClient.instance.playerContext.bjLevel < decomposeAndStrengthLevelReq.NeedLevel)
      {
        TipsBoxTask.Show(decomposeAndStrengthLevelReq.LowerLevelInfo, 2);
        return;
      }

      Pause();
      UITaskManager.Instance.StartUITask<DecomposeUITask>(typeof(DecomposeUITask).Name, 
                                                          (task) =>
                                                          {
                                                            task.SetupForStart(true, "Decompose");
                                                          });
    }

    private void OnPlayerInfoUICloseButtonClick()
    {
        Debug.Log("MainSceneUITask::OnPlayerInfoUICloseButtonClick");
        if (_blockUIInput)
        return;
      if(state != TaskState.Running)
        return;

      PMCommonUtility.PlaySoundWithID("CancelButton");

      //User Guide task begin
      OnUserGuideEnd();
      //User Guide task end

      _playerInfoUICtrl.ClearContext();
      // Clears the overlay's context and removes only this overlay; the base layers stay.
      SceneManager.instance.RemoveFromStack(_playerInfoUILayer);
    }

    private void OnReNameClose()
    {
      Debug.Log("MainSceneUITask::OnReNameClose");
      if (_blockUIInput)
        return;
      if(state != TaskState.Running)
        return;

      // Removes only the rename overlay, so the player info overlay below it stays visible.
      PMCommonUtility.PlaySoundWithID("CancelButton");

      //User Guide task begin
      OnUserGuideEnd();
      //User Guide task end

      SceneManager.instance.RemoveFromStack(_renameUILayer);
    }

    private void OnRenameUIConfirmButtonClick(String newName)
    {
      Debug.Log("MainSceneUITask::OnRenameUIConfirmButtonClick");
      if (_blockUIInput)
        return;
      if(state != TaskState.Running)
        return;

      PMCommonUtility.PlaySoundWithID("CommonButton");

      //User Guide task begin
      OnUserGuideEnd();
      //User Guide task end

      int nameChangeItemInfoId = ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_NameChangeItemId).Value;
      uint nameChangeItemNum = GameClient.instance.playerContext.GetItemCountById(nameChangeItemInfoId);
      // An empty name returns silently, after the sound and the OnUserGuideEnd call.
      if (string.IsNullOrEmpty(newName))
      {
        return;
      }
      // The guided first-name step needs no rename item; any other mode requires at least one.
      if (nameChangeItemNum <= 0 && _reNameTaskUICtrl.GetMode() != "UserGuide")
      {
        TipsBoxTask.Show(ConfigDataLoader.GetStringTableInfo("NeedReNameItem", "NeedReNameItem").Value, 2);
        return;
      }

      // The local name check runs before any request; the server can still reject with its own
      // codes.
      if (!ProjectM.LogicData.LogicDataHelper.ConfigDataLoader.NameCharacterValidCheck(newName))
      {
        TipsBoxTask.Show(ConfigDataLoader.GetStringTableInfo("IllegalName", "IllegalName").Value, 2);
        return ;
      }

      _blockUIInput = true;
      // The second argument is true outside guide mode and false in it.
      PlayerNameChangeReqNetTask task = new PlayerNameChangeReqNetTask(newName, _reNameTaskUICtrl.GetMode() != "UserGuide");
      task.onStop += (task1) =>
      {
        _blockUIInput = false;
        PlayerNameChangeReqNetTask returnTask = task1 as PlayerNameChangeReqNetTask;
        if(returnTask.isSuccess)
        {
          if (_reNameTaskUICtrl.GetMode() != "UserGuide")
          {
            TipsBoxTask.Show(ConfigDataLoader.GetStringTableInfo("ReNameSucceed", "ReNameSucceed").Value, 2);
          }

          // The rename overlay closes in both modes. Guide mode also closes the player info
          // overlay and starts the guide-end request.
          SceneManager.instance.RemoveFromStack(_renameUILayer);
          if(_reNameTaskUICtrl.GetMode() == "UserGuide")
          {
            SceneManager.instance.RemoveFromStack(_playerInfoUILayer);
            OnUserGuideChangeNameEnd();
            _reNameTaskUICtrl.EventOnRandomReNameButtonClick -= OnRandomReNameButtonClick;
          }

          // Removing these handlers means the next Normal open adds each of them exactly once.
          _reNameTaskUICtrl.EventOnCloseButtonClick -= OnReNameClose;
          _reNameTaskUICtrl.EventOnConfirmButtonClick -= OnRenameUIConfirmButtonClick;

          // The new name is written locally from the reply before every name label is redrawn.
          GameClient.instance.playerContext.SetBjName(returnTask.NewName);
          _mainSceneUICtrl.SetBJName(returnTask.NewName);
          UpdatePlayerInfoUIDynamicDataToView();
        }
        else 
        {
          if (returnTask.isRelogin)
          {
            TipsBoxTask.Show(ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, 2);
          }
          else
          {
            // -1 to -4 each map to a specific tip; any other result shows the generic failure
            // text.
            switch (returnTask.result)
            {
              case -1:
                TipsBoxTask.Show(ConfigDataLoader.GetStringTableInfo("IllegalName", "IllegalName").Value, 2);
                break;
              case -2:
                TipsBoxTask.Show(ConfigDataLoader.GetStringTableInfo("Repetitive", "Repetitive").Value, 2);
                break;
              case -3:
                TipsBoxTask.Show(ConfigDataLoader.GetStringTableInfo("NeedReNameItem", "NeedReNameItem").Value, 2);
                break;
              //玩家昵称长度超过最大限制
              case -4:
                TipsBoxTask.Show(ConfigDataLoader.GetStringTableInfo("TooLong", "TooLong").Value, 2);
                break;
              default:
                TipsBoxTask.Show(ConfigDataLoader.GetStringTableInfo("NetTaskFail", String.Empty).Value, 2);
                break;
            }
          }
        }
      };
      task.Start();
    }

    private void OnUserGuideChangeNameEnd()
    {
      Debug.Log("MainSceneUITask::OnUserGuideChangeNameEnd");
      if (_blockUIInput)
        return;
      if(state != TaskState.Running)
        return;


      // Reports guide progress to the server. On success it fires an analytics event, plays story
      // 501, and after the story triggers the change-name guide condition and any
      // loading-activated main scene guide.
      UserGuideReqNetTask task = new UserGuideReqNetTask(1);
      task.onStop += (task1) =>
      {
        UserGuideReqNetTask returnTask = task1 as UserGuideReqNetTask;
        if(returnTask.isSuccess)
        {
          //数据眼事件
          //备注：此处需求为引导结束时触发
          DataEyeManger.instance.OnEvent("UserGuide","CreatePlayerName");

          var storyTask = UITaskManager.Instance.StartUITask<StoryBoardTask>(typeof(StoryBoardTask).Name, (newTask) =>
          {
              newTask.SetupForStart(_storyBoardIdAfterCreateName);
          });

          //在UI引导页面结束之前，不能触发引导，不然遮盖层会同时覆盖引导和UI页面
          storyTask.OnStoryEndEvent += () =>
          {
            UserGuideUITask.TriggerUserGuide(UserGuideUITask.CreateTriggerCondByChangeNameFinished());
            string location = UserGuideUITask.GetLocationByUITaskName(typeof(MainSceneUITask).Name);
              var userGuide = UserGuideUITask.QueryUserGuide(location);
              if (userGuide != null && userGuide.IsActivateByUILoading)
              {
                  //StoryBoard结束之后，显示主界面对应的引导
                  UserGuideUITask.LaunchUserGuide(userGuide, null,
                                                  () => _blockUIInput = true,
                                                  () => _blockUIInput = false);
                  eventOnUserGuideEnd += () =>
                  {
                      UITaskManager.Instance.PauseUITask(typeof(UserGuideUITask).Name);
                  };
              }
          // Input is released only after the closing story has ended.
          _blockUIInput = false;

          };
        }
        else 
        {
          if (returnTask.isRelogin)
          {
            TipsBoxTask.Show(ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, 2);
          }
          else
          {
            TipsBoxTask.Show(ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, 2);
          }
        }
      };
      task.Start();
    }

    private void OnRandomReNameButtonClick()
    {
      Debug.Log("MainSceneUITask::OnRandomReNameButtonClick");
      if (_blockUIInput)
        return;
      if(state != TaskState.Running)
        return;

      String newName = String.Empty;
      // Only fills the name field from config; nothing is sent until confirm.
      newName = ProjectM.LogicData.LogicDataHelper.ConfigDataLoader.GetRandomName();

      _reNameTaskUICtrl.SetRandomName(newName);
    }

    private void OnGalleryButtonClick()
    {
      Debug.Log("MainSceneUITask::OnGalleryButtonClick");
      if (_blockUIInput)
        return;
      if(state != TaskState.Running)
        return;

      PMCommonUtility.PlaySoundWithID("CommonButton");

      //User Guide task begin
      OnUserGuideEnd();
      //User Guide task end

      ConfMainSceneUIFunctionLevelRequirement galleryLevelReq = ConfigDataLoader.GetMainSceneUIFunctionLevelRequirement(UIFunctionType.UIFunctionType_Gallery);
      if (GameClient.instance.playerContext.bjLevel < galleryLevelReq.NeedLevel)
      {
        TipsBoxTask.Show(galleryLevelReq.LowerLevelInfo, 2);
        return;
      }

      _blockUIInput = true;
      // Gallery data is fetched first, and its Cards, Kongfu and Equips go straight into
      // BookUITask.
      GalleryInfoReqNetTask task = new GalleryInfoReqNetTask();
      task.onStop += (task_) =>
      {
        _blockUIInput = false;
        GalleryInfoReqNetTask returnTask = task_ as GalleryInfoReqNetTask;
        if(returnTask.isSuccess)
        {
          Pause();
          UITaskManager.Instance.StartUITask<BookUITask>(typeof(BookUITask).Name, 
                                                         (bookUITask) =>
                                                         {
                                                            BookUITask uiTask = bookUITask as BookUITask;
                                                            uiTask.SetupForStartForOldUIState(returnTask.Msg.Cards, returnTask.Msg.Kongfu, returnTask.Msg.Equips);
                                                         });
        }
        else
        {
          if (returnTask.isRelogin)
          {
            TipsBoxTask.Show(ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, 2);
          }
          else
          {
            TipsBoxTask.Show(ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, 2);
          }
        }
      };
      task.Start();
    }

    private void OnChatButtonClick()
    {
      Debug.Log("MainSceneUITask::OnGalleryButtonClick");
      if (_blockUIInput)
        return;
      if(state != TaskState.Running)
        return;

      PMCommonUtility.PlaySoundWithID("CommonButton");

      // Chat opens without pausing, so the main scene stays active underneath.
      UITaskManager.Instance.StartUITask<ChatLogUITask>(typeof(ChatLogUITask).Name, 
                                                        (chatLogUITask) =>
                                                        {
                                                          ChatLogUITask uiTask = chatLogUITask as ChatLogUITask;
                                                          uiTask.SetupForStart(String.Empty);
                                                        });
    }

    private void OnPrivilegeButtonClick()
    {
      Debug.Log("MainSceneUITask::OnPrivilegeButtonClick");
      if (_blockUIInput)
        return;
      if(state != TaskState.Running)
        return;

      PMCommonUtility.PlaySoundWithID("CommonButton");

      //User Guide task begin
      OnUserGuideEnd();
      //User Guide task end

            Pause();
            UITaskManager.Instance.StartUITask<RechargeUITask>(typeof(RechargeUITask).Name, 
                                                               (task) =>
                                                               {
                                                                  RechargeUITask uiTask = task as RechargeUITask;
                                                                  uiTask.SetupForStart("VIPPrivilege");
                                                               });
    }

    /// <summary>
    /// Public SDK pass-throughs with no guard or input block.
    /// </summary>
    public void OnAntiAddictionButtonClick()
    {
        SDK.SDKManager.instance.AntiAddictionQuery();
    }

    public void OnRealNameRegisterButtonClick()
    {
        SDK.SDKManager.instance.RealNameRegister();
    }

    private void OnKongfuButtonClick()
    {
      Debug.Log("MainSceneUITask::OnKongfuButtonClick");
      if (_blockUIInput)
        return;
      if(state != TaskState.Running)
        return;

      PMCommonUtility.PlaySoundWithID("CommonButton");

      //User Guide task begin
      OnUserGuideEnd();
      //User Guide task end

      Pause();
      UITaskManager.Instance.StartUITask<KongfuListUITask>(typeof(KongfuListUITask).Name, 
                                                           (task) =>
                                                           {
                                                             KongfuListUITask uiTask = task as KongfuListUITask;
                                                             uiTask.SetupForStart("KongfuList", null, KongfuSubType.KongfuSubType_Invalid, null, false, true);
                                                           });
    }

    private void OnFirstRechargeButtonClick()
    {
      Debug.Log("MainSceneUITask::OnFirstRechargeButtonClick");
      if (_blockUIInput)
        return;
      if(state != TaskState.Running)
        return;


      PMCommonUtility.PlaySoundWithID("CommonButton");

      //User Guide task begin
      OnUserGuideEnd();
      //User Guide task end

      GameActivityInfoReqNetTask infoTask = new GameActivityInfoReqNetTask();
      // Unlike the other requests here, input is not blocked and a failed reply returns without a
      // tip box.
      infoTask.onStop += (task_) =>
      {
        if (!(task_ as GameActivityInfoReqNetTask).isSuccess)
          return;
        Pause();
        UITaskManager.Instance.StartUITask<GameActivityUITask>(typeof(GameActivityUITask).Name, (task)=>{
          task.SetupForStartByCustomTabType(GameActivityUIController.ActivityType.FirstRecharge);
        });
      };
      infoTask.Start();
    }

    private void OnDaoChangButtonClick()
    {
      Debug.Log("MainSceneUITask::OnDaoChangButtonClick");
      if (_blockUIInput)
        return;
      if(state != TaskState.Running)
        return;

      PMCommonUtility.PlaySoundWithID("CommonButton");

      // The level gate comes before OnUserGuideEnd here, so a refused click leaves pending guide
      // callbacks queued.
      ConfMainSceneUIFunctionLevelRequirement daoChangLevelReq = ConfigDataLoader.GetMainSceneUIFunctionLevelRequirement(UIFunctionType.UIFunctionType_DaoChang);
      if (GameClient.instance.playerContext.bjLevel < daoChangLevelReq.NeedLevel)
      {
        TipsBoxTask.Show(daoChangLevelReq.LowerLevelInfo, 2);
        return;
      }

      //User Guide task begin
      OnUserGuideEnd();
      //User Guide task end


      _blockUIInput = true;
      DaoChangInfoReqNetTask task = new DaoChangInfoReqNetTask();
      task.onStop += (task1) =>
      {
        _blockUIInput = false;
        DaoChangInfoReqNetTask returnTask = task1 as DaoChangInfoReqNetTask;
        if(returnTask.isSuccess)
        {
          Pause();
          UITaskManager.Instance.StartUITask<DaoChangUITask>(typeof(DaoChangUITask).Name, 
                                                             (uiTask) =>{
                                                                // The screen gets the current activity state and a
                                                                // callback that starts MainSceneUITask again.
                                                                uiTask.SetupForStart(GameClient.instance.playerContext.clientDaoChangInfo.State, () =>{
                                                                    UITaskManager.Instance.StartUITask<MainSceneUITask>(typeof(MainSceneUITask).Name);
                                                                });
                                                             });
        }
        else 
        {
          if (returnTask.isRelogin)
          {
            TipsBoxTask.Show(ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, 2);
          }
          else
          {
            TipsBoxTask.Show(ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, 2);
          }
        }
      };
      task.Start();
    }

    private void OnMailButtonClick()
    {
      Debug.Log("MainSceneUITask::OnMailButtonClick");
      if (_blockUIInput)
        return;
      if(state != TaskState.Running)
        return;

      PMCommonUtility.PlaySoundWithID("CommonButton");

      //User Guide task begin
      OnUserGuideEnd();
      //User Guide task end

      _blockUIInput = true;

      // The mail list opens without pausing this task, after mail briefs arrive.
      MailBriefInfoListReqNetTask task = new MailBriefInfoListReqNetTask();
      task.onStop += (task1) =>
      {
        _blockUIInput = false;
        MailBriefInfoListReqNetTask returnTask = task1 as MailBriefInfoListReqNetTask;
        if(returnTask.isSuccess)
        {
           UITaskManager.Instance.StartUITask<MailListUITask>(typeof(MailListUITask).Name);
        }
        else 
        {
          if (returnTask.isRelogin)
          {
            TipsBoxTask.Show(ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, 2);
          }
          else
          {
            TipsBoxTask.Show(ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, 2);
          }
        }
      };
      task.Start();
    }

    private void OnMallButtonClick()
    {
      Debug.Log("MainSceneUITask::OnMallButtonClick");
      if (_blockUIInput)
        return;
      if(state != TaskState.Running)
        return;

      PMCommonUtility.PlaySoundWithID("CommonButton");

      //User Guide task begin
      OnUserGuideEnd();
      //User Guide task end

      ConfMainSceneUIFunctionLevelRequirement mallLevelReq = ConfigDataLoader.GetMainSceneUIFunctionLevelRequirement(UIFunctionType.UIFunctionType_MallItem);
      if (GameClient.instance.playerContext.bjLevel < mallLevelReq.NeedLevel)
      {
        TipsBoxTask.Show(mallLevelReq.LowerLevelInfo, 2);
        return;
      }

      // Mall data is fetched only when the player context has none; both paths open the
      // "GambleCharacter" tab.
      if (GameClient.instance.playerContext.MallInfo == null)
      {
        _blockUIInput = true;
        MallInfoReqNetTask task = new MallInfoReqNetTask();
        task.onStop += (task_) =>
        {
          _blockUIInput = false;
          MallInfoReqNetTask returnTask = task_ as MallInfoReqNetTask;
          if(returnTask.isSuccess)
          {
            Pause();
            UITaskManager.Instance.StartUITask<MallUITask>(typeof(MallUITask).Name, 
                                                           (uiTask) =>
                                                           {
                                                              MallUITask task1 = uiTask as MallUITask;
                                                              task1.SetupForStart("GambleCharacter");
                                                           });
          }
          else
          {
            if (returnTask.isRelogin)
            {
              TipsBoxTask.Show(ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, 2);
            }
            else
            {
              TipsBoxTask.Show(ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, 2);
            }
          }
        };
        task.Start();
      }
      else
      {
        Pause();
        UITaskManager.Instance.StartUITask<MallUITask>(typeof(MallUITask).Name, 
                                                           (uiTask) =>
                                                           {
                                                              MallUITask task1 = uiTask as MallUITask;
                                                              task1.SetupForStart("GambleCharacter");
                                                           });
      }
    }

    private void OnPackageButtonClick()
    {
      Debug.Log("MainSceneUITask::OnPackageButtonClick");
      if (_blockUIInput)
        return;
      if(state != TaskState.Running)
        return;

      PMCommonUtility.PlaySoundWithID("CommonButton");

      //User Guide task begin
      OnUserGuideEnd();
      //User Guide task end

      Pause();
      UITaskManager.Instance.StartUITask<ItemListUITask>(typeof(ItemListUITask).Name, (task) =>
      {
        ItemListUITask uiTask = task as ItemListUITask;
        uiTask.SetupForStart(true);
      });
    }

    private void OnPVEExButtonClick()
    {
      Debug.Log("MainSceneUITask::OnPVEExButtonClick");
      if (_blockUIInput)
        return;
      if(state != TaskState.Running)
        return;

      PMCommonUtility.PlaySoundWithID("FunctionButton");

      //User Guide task begin
      OnUserGuideEnd();
      //User Guide task end

      ConfMainSceneUIFunctionLevelRequirement pveLevelReq = ConfigDataLoader.GetMainSceneUIFunctionLevelRequirement(UIFunctionType.UIFunctionType_GameEvent);
      if (GameClient.instance.playerContext.bjLevel < pveLevelReq.NeedLevel)
      {
        TipsBoxTask.Show(pveLevelReq.LowerLevelInfo, 2);
        return;
      }

      
      _blockUIInput = true;
      // Sends the same request as the daily task route but opens PVEEventUITask with the whole
      // reply message.
      JuxianzhuangActiveInfoReqNetTask task = new JuxianzhuangActiveInfoReqNetTask();
      task.onStop += (task1) =>
      {
        JuxianzhuangActiveInfoReqNetTask returnTask = task1 as JuxianzhuangActiveInfoReqNetTask;
        _blockUIInput = false;
        if (returnTask.isSuccess)
        {
          Pause();
          UITaskManager.Instance.StartUITask<PVEEventUITask>(typeof(PVEEventUITask).Name, 
                                                             (startTask) =>
                                                             {
                                                                  PVEEventUITask task2 = startTask as PVEEventUITask;
                                                                  task2.SetupForStart(returnTask.Msg);
                                                             });
        }
        else 
        {
          if (returnTask.isRelogin)
          {
            TipsBoxTask.Show(ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, 2);
          }
          else
          {
            TipsBoxTask.Show(ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, 2);
          }

        }
      };
      task.Start();
    }

    private void OnPVPButtonClick()
    {
      Debug.Log("MainSceneUITask::OnPVPButtonClick");
      if (_blockUIInput)
        return;
      if(state != TaskState.Running)
        return;

      PMCommonUtility.PlaySoundWithID("FunctionButton");

      //User Guide task begin
      OnUserGuideEnd();
      //User Guide task end

      EnterArenaUI();
    }

    private void EnterArenaUI()
    {
      Debug.Log("MainSceneUITask::EnterArenaUI");
      // Own guard because the daily task route calls this directly, not only OnPVPButtonClick.
      if (_blockUIInput)
        return;
      if(state != TaskState.Running)
        return;

      ConfMainSceneUIFunctionLevelRequirement arenaLevelReq = ConfigDataLoader.GetMainSceneUIFunctionLevelRequirement(UIFunctionType.UIFunctionType_Arena);
      if (GameClient.instance.playerContext.bjLevel < arenaLevelReq.NeedLevel)
      {
        TipsBoxTask.Show(arenaLevelReq.LowerLevelInfo, 2);
        return;
      }

      _blockUIInput = true;
      // Arena data is fetched first and handed to PvpArenaUITask. On failure this task stays
      // unpaused.
      PVPArenaInfoReqNetTask task = new PVPArenaInfoReqNetTask();
      task.onStop += (task1) =>
      {
        _blockUIInput = false;
        PVPArenaInfoReqNetTask returnTask = task1 as PVPArenaInfoReqNetTask;
        if(returnTask.isSuccess)
        {
          Pause();
          UITaskManager.Instance.StartUITask<PvpArenaUITask>(typeof(PvpArenaUITask).Name, 
                                                             (uiTask) =>
                                                             {
                                                                PvpArenaUITask taskPvpArenaUI = uiTask as PvpArenaUITask;
                                                                taskPvpArenaUI.SetupForStart(returnTask.Msg);
                                                             });
        }
        else 
        {
          if (returnTask.isRelogin)
          {
            TipsBoxTask.Show(ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, 2);
          }
          else
          {
            TipsBoxTask.Show(ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, 2);
          }
        }
      };
      task.Start();
    }

    private void OnSettingsButtonClick()
    {
      Debug.Log("MainSceneUITask::OnSetupButtonClick");
      if (_blockUIInput)
        return;
      if(state != TaskState.Running)
        return;

      PMCommonUtility.PlaySoundWithID("CommonButton");

      //User Guide task begin
      OnUserGuideEnd();
      //User Guide task end


      UITaskManager.Instance.StartUITask<SettingsUITask>(typeof(SettingsUITask).Name);
    }

    protected void OnGuildButtonClick()
    {
      Debug.Log("MainSceneUITask::OnGuildButtonClick");
      if (_blockUIInput)
        return;
      if(state != TaskState.Running)
        return;

      PMCommonUtility.PlaySoundWithID("CommonButton");

      //User Guide task begin
      OnUserGuideEnd();
      //User Guide task end

      Debug.Log("MainSceneUITask::Guild");
      // The guard is repeated after OnUserGuideEnd, which may have launched a guide.
      if (_blockUIInput)
        return;
      if(state != TaskState.Running)
        return;

      ConfMainSceneUIFunctionLevelRequirement guildLevelReq = ConfigDataLoader.GetMainSceneUIFunctionLevelRequirement(UIFunctionType.UIFunctionType_Guild);
      if (GameClient.instance.playerContext.bjLevel < guildLevelReq.NeedLevel)
      {
        TipsBoxTask.Show(guildLevelReq.LowerLevelInfo, 2);
        return;
      }

      _blockUIInput = true;
      OnGuildInfoReqNetTask task = new OnGuildInfoReqNetTask();
      task.onStop += (task1) =>
      {
        _blockUIInput = false;
        OnGuildInfoReqNetTask returnTask = task1 as OnGuildInfoReqNetTask;
        if(returnTask.isSuccess)
        {
          Pause();
          // A guild id that is empty or "0" counts as no guild and opens the list/create screen;
          // any other id opens the detail screen.
          if(!String.IsNullOrEmpty(GameClient.instance.playerContext.GuildCtx.guildId) && GameClient.instance.playerContext.GuildCtx.guildId != "0")
          {
            UITaskManager.Instance.StartUITask<GuildDetailInfoUITak>(typeof(GuildDetailInfoUITak).Name, (guildTask) =>
                       {
                         guildTask.SetupForStart("DetailInfo");
                       });
          }
          else
          {
            UITaskManager.Instance.StartUITask<GuildListAndCreateUITak>(typeof(GuildListAndCreateUITak).Name);
          }
        }
        else
        {
          if (returnTask.isRelogin)
          {
            TipsBoxTask.Show(ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", "NetTaskFailRelogin").Value, 2);
          }
          else
          {
            TipsBoxTask.Show(ConfigDataLoader.GetStringTableInfo("NetTaskFail", "NetTaskFail").Value, 2);
          }
        }
      };
      task.Start();
    }

    /// <summary>
    /// Plays a sound and closes any pending guide, nothing more.
    /// </summary>
    protected void OnOtherButtonClick()
    {
      Debug.Log("MainSceneUITask::OnOtherButtonClick");
      if (_blockUIInput)
        return;
      if(state != TaskState.Running)
        return;

      PMCommonUtility.PlaySoundWithID("CommonButton");

      //User Guide task begin
      OnUserGuideEnd();
      //User Guide task end
    }

    protected override void OnUserGuideEnd()
    {
        // Pending callbacks are fired and cleared before any new guide is looked up, so the
        // callback queued below survives until the next call.
        if (eventOnUserGuideEnd != null)
        {
            eventOnUserGuideEnd();
            eventOnUserGuideEnd = null;
        }

      // Guides activated by a click launch here; guides activated by loading are handled in
      // PostUpdateDynamicDataToView and OnUserGuideChangeNameEnd.
      string location = UserGuideUITask.GetLocationByUITaskName(typeof(MainSceneUITask).Name);
      var userGuide = UserGuideUITask.QueryUserGuide(location);
      if (userGuide != null && userGuide.IsActivateByUIClicked)
      {
        UserGuideUITask.LaunchUserGuide(userGuide, null,
                                        () => _blockUIInput = true,
                                        () => _blockUIInput = false);
        eventOnUserGuideEnd += () =>
        {
          UITaskManager.Instance.PauseUITask(typeof(UserGuideUITask).Name);
        };
      }
    }

    /// <summary>
    /// These five layers are created in StartLoadLayerRes and destroyed in OnStop; the main UI
    /// layer is the inherited _uiLayer.
    /// </summary>
    private QuaterexScreenLayer _bgLayer;
    private QuaterexScreenLayer _characterShowLayer;
    private QuaterexScreenLayer _playerInfoUILayer;
    private QuaterexScreenLayer _dailyTaskUILayer;
    private QuaterexScreenLayer _renameUILayer;

    private MainSceneCharacterShowController _charShowCtrl;
    private PlayerInfoUIController _playerInfoUICtrl;
    /// <summary>
    /// Alias for the inherited _uiLayer, so base-class code and this class share one layer
    /// reference.
    /// </summary>
    private QuaterexScreenLayer _mainSceneUILayer { get { return _uiLayer; } set { _uiLayer = value; } }
    /// <summary>
    /// Alias for the inherited _uiCtrl; the as cast makes it null if _uiCtrl holds another
    /// controller type.
    /// </summary>
    private MainSceneUIController _mainSceneUICtrl { get { return _uiCtrl as MainSceneUIController; } set { _uiCtrl = value; } }
    private DailyTaskListUIController _dailyTaskUICtrl;
    private RenameUIController _reNameTaskUICtrl;

    /// <summary>
    /// Set after each dynamic load and cloned once per character model.
    /// </summary>
    protected GameObject mCharacterShadowPrefab;

    /// <summary>
    /// Set by SetupForStart(true) and read once in OnLoadResComplete to play the welcome voice.
    /// </summary>
    private bool _isFromLogIn;
    private bool _isForGettingFirstRechargeGift;
    /// <summary>
    /// Raised around requests, stories and guides, and checked by every guarded handler.
    /// </summary>
    private bool _blockUIInput;

    }
}
