/*
 * Shows one card in a multi-tab screen: base stats, details, links, passive skills, enhance,
 * evolution and overfly, with a rotatable character model. A caller first passes the card through
 * SetupOnStart, and optionally through SetupJoinBattleInfo. UpdateDynamicDataCacheImpl then turns
 * the card into sprite paths and icon maps, and CollectAllSpriteForLoadDynamicRes hands those
 * paths to the loader. Five screen layers load through StartLoadLayerRes, and the model loads as a
 * dynamic asset. Once CheckLoadResComplete passes, OnLoadResComplete binds the sub-controllers,
 * wires their events and fills every view from the cached paths. Button handlers check local
 * rules, send network requests and refresh all views, or hand control to other UI tasks.
 */
using System.Collections.Generic;
using UnityEngine;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.ClientLogicData;
using ProtoBuf;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.CommonUtility;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// Derives from UITaskBaseWithLoading. The base fields _uiLayer and _uiCtrl are exposed below
    /// as _cardInfoUILayer and _baseController, so the base class and this class share the same
    /// main layer and main controller.
    /// </summary>
    public class CardInfoUITask : UITaskBaseWithLoading
    {
        /// <summary>
        /// Flipped on every OnCardBGButtonClick. When it is true, the character model has been
        /// hidden while the card art is shown.
        /// </summary>
        private bool isShowCardSprit = false;
        /// <summary>
        /// Holds the model's active state taken just before OnCardBGButtonClick hides it, so the
        /// next click can restore exactly that state instead of forcing the model on.
        /// </summary>
        private bool characterActiveCache;
        /// <summary>
        /// Passes the type name as the task name. The same string is used when other tasks start
        /// this one through UITaskManager, and when the user-guide location is looked up.
        /// </summary>
        public CardInfoUITask()
            : base(typeof(CardInfoUITask).Name)
        { }

        #region fields
        /// <summary>
        /// 卡牌Instance ID
        /// </summary>
        ulong _cardInstanceId;

        /// <summary>
        /// 卡牌信息
        /// </summary>
        ClientCardInfo _cardInfo;

        /// <summary>
        /// 卡牌被动技能列表
        /// </summary>
        List<CardPassiveSkillDataEntry> _cardPassiveSkillInfoList = new List<CardPassiveSkillDataEntry>();

        /// <summary>
        /// 被动技能信息
        /// </summary>
        CardPassiveSkillDataEntry _nextUnlockPassiveSkill;

        /// <summary>
        /// 进化制卡材料
        /// </summary>
        Dictionary<int, string> _evolutionNeedItemsPath = new Dictionary<int, string>();

        /// <summary>
        /// 进化制卡碎片
        /// </summary>
        Dictionary<int, string> _evolutionNeedCardsPath = new Dictionary<int, string>();

        /// <summary>
        /// 超飞制卡材料
        /// </summary>
        Dictionary<int, string> _overflyNeedItemsPath = new Dictionary<int, string>();

        /// <summary>
        /// 超飞制卡碎片
        /// </summary>
        Dictionary<int, string> _overflyNeedCardsPath = new Dictionary<int, string>();

        /// <summary>
        /// 是否有足够的进化材料用于进化
        /// </summary>
        bool _hasEnoughItemForEvolution;

        /// <summary>
        /// 是否有足够的碎片用于进化
        /// </summary>
        bool _hasEnoughCardForEvolution;

        /// <summary>
        /// 是否有足够的材料用于超飞
        /// </summary>
        bool _hasEnoughItemForOverfly;

        /// <summary>
        /// 是否有足够的碎片用于超飞
        /// </summary>
        bool _hasEnoughCardForOverfly;

        #region resources
        /// <summary>
        /// 卡牌图片路径
        /// </summary>
        private string _cardPicPath;

        /// <summary>
        /// 卡牌长图路径
        /// </summary>
        private string _cardLongPicPath;

        /// <summary>
        /// 卡牌技能球图片
        /// </summary>
        private string _activeSkillIconPath;

        /// <summary>
        /// 过场动画ICON路径
        /// </summary>
        private string _cutScenePath;

        /// <summary>
        /// 角色模型路径
        /// </summary>
        private string _characterModelResPath;

        /// <summary>
        /// 伴随技能路径
        /// </summary>
        private string _accompanySkillResPath;

        /// <summary>
        /// 强化特效Layer
        /// </summary>
        private QuaterexScreenLayer _enhanceEffectLayer;

        /// <summary>
        /// 角色显示层
        /// </summary>
        private QuaterexScreenLayer _characterShowLayer;

        /// <summary>
        /// 超飞特效层
        /// </summary>
        private QuaterexScreenLayer _overflyEffectLayer;

        /// <summary>
        /// 进化特效层
        /// </summary>
        private QuaterexScreenLayer _evolutionEffectLayer;

        /// <summary>
        /// 角色模型
        /// </summary>
        private GameObject _characterModel;
        #endregion

        #region from BattleTeamUITask
        /// <summary>
        /// 是否为上阵更换卡牌
        /// </summary>
        private string _changeMode;

        /// <summary>
        /// 被替换的卡牌位置
        /// </summary>
        private int _srcCardIndex;

        /// <summary>
        /// 被替换的原卡牌InstanceId
        /// </summary>
        private ulong _srcCardInstanceId;
        #endregion

        /// <summary>
        /// Called once by OnBackButtonClick and then cleared. While it is null, the back button
        /// opens CardListUITask in "CardList" mode instead.
        /// </summary>
        private System.Action _returnAction;
        /// <summary>
        /// Called once by OnMainSceneButtonClick just before MainSceneUITask starts, then cleared
        /// so it cannot run twice.
        /// </summary>
        private System.Action _beforeReturnMainUIAction;
        /// <summary>
        /// Handed to SetVisibleButtons on every base refresh. It decides which action buttons the
        /// base controller shows.
        /// </summary>
        private string _loadButtons;
        /// <summary>
        /// Picks the starting tab in UpdateDynamicDataToViewImpl. Only "DetailInfo", "LinkInfo",
        /// "Enhance", "Evolution" and "Overfly" are matched; any other string leaves the tab and
        /// the model's visibility as they were.
        /// </summary>
        private string _mode;
        /// <summary>
        /// A non-null value makes return paths open BattleTeamUITask through
        /// SetupForStartByDaoChangChangeTeamSelfTeam, and null makes them use
        /// SetupForStartByNormalSelfTeam. It is also passed on to CardListUITask.
        /// </summary>
        private string _specialSrcTaskName;
        /// <summary>
        /// Read by OnChangeCardButtonClick. "ChangeBattleTeamCard" and "ChangeAccompany" each open
        /// CardListUITask in the matching mode; any other value still pauses this task but starts
        /// no other.
        /// </summary>
        private string _changeCardButtonActionType;

        #region SubControllers
        /// <summary>
        /// 卡牌基本信息界面
        /// </summary>
        CardInfoUIDetailSubController _detailController;

        /// <summary>
        /// 卡牌被动技能界面
        /// </summary>
        CardInfoUIPassiveSkillSubController _passiveSkillController;

        /// <summary>
        /// 卡牌强化界面
        /// </summary>
        CardInfoUIEnhanceSubController _enhanceController;

        /// <summary>
        /// 卡牌进化界面
        /// </summary>
        CardInfoUIEvolutionSubController _evolutionController;

        /// <summary>
        /// 卡牌连携控制器
        /// </summary>
        CardInfoUILinkInfoSubController _linkInfoController;

        /// <summary>
        /// 卡牌超飞控制器
        /// </summary>
        CardInfoOverflyUIController _overflyController;

        /// <summary>
        /// 角色显示控制器
        /// </summary>
        CharacterShowController _charShowController;

        /// <summary>
        /// 强化特效控制器
        /// </summary>
        PlayTweenEffect _enhanceEffectController;

        /// <summary>
        /// 超飞特效控制器
        /// </summary>
        CardOverflySuccessUIController _overflyEffectController;

        /// <summary>
        /// 进化特效控制器
        /// </summary>
        CardEvolutionSuccessUIController _evolutionEffectController;

        #endregion
        #endregion

        #region public methods

        #region start
        /// <summary>
        /// Entry point for a card the player owns. It only stores its arguments. It must run before
        /// loading starts, because UpdateDynamicDataCacheImpl reads _cardInfo straight away. It
        /// leaves _changeMode and the source slot fields alone; those come from
        /// SetupJoinBattleInfo.
        /// </summary>
        public void SetupOnStart(ClientCardInfo cardInfo
            , string loadButtons = null
            , System.Action returnAction = null
            , string mode = "DetailInfo"
            , System.Action beforeReturnMainUIAction = null
            , string specialSrcTaskName = null
            , string changeCardButtonActionType = "ChangeBattleTeamCard"
            )
        {
            // cardInfo must not be null, because its CardInstanceId is read on the next line.
            this._cardInfo = cardInfo;
            this._cardInstanceId = cardInfo.CardInstanceId;
            this._returnAction = returnAction;
            this._beforeReturnMainUIAction = beforeReturnMainUIAction;
            this._loadButtons = loadButtons;
            this._mode = mode;
            this._specialSrcTaskName = specialSrcTaskName;
            this._changeCardButtonActionType = changeCardButtonActionType;
        }

        /// <summary>
        /// Entry point for a card known only from config. It builds a level-1 card with no exp and
        /// no evolution, instance id 0 and unlocked, so the same views can show it. The mode is
        /// forced to "DetailInfo". _changeCardButtonActionType is not set here and keeps its
        /// current value.
        /// </summary>
        public void SetupOnStart(ConfCardInfo cardInfo
            , string loadButtons = null
            , System.Action returnAction = null
            , System.Action beforeReturnMainUIAction = null
            , string specialSrcTaskName = null
            )
        {
            // ProCardInfo is the protobuf message ClientCardInfo is built from. These fields give
            // it the starting values of a fresh card.
            ProCardInfo proCardInfo = new ProCardInfo();
            proCardInfo.CardId = cardInfo.CardId;
            proCardInfo.EvolutionLevel = 0;
            proCardInfo.Exp = 0;
            proCardInfo.InstanceId = 0;
            proCardInfo.IsLock = false;
            proCardInfo.Level = 1;
            this._cardInfo = new ClientCardInfo(proCardInfo);
            // The id is read back from the wrapper, not set directly, so it matches whatever
            // ClientCardInfo reports for an InstanceId of 0.
            this._cardInstanceId = this._cardInfo.CardInstanceId;
            this._returnAction = returnAction;
            this._beforeReturnMainUIAction = beforeReturnMainUIAction;
            this._loadButtons = loadButtons;
            this._mode = "DetailInfo";
            this._specialSrcTaskName = specialSrcTaskName;
        }

        /// <summary>
        /// 从编队系统跳转过来额外的参数
        /// </summary>
        /// <param name="srcCardIndex"></param>
        /// <param name="srcCardInstanceId"></param>
        /// <param name="changeMode"></param>
        public void SetupJoinBattleInfo(int srcCardIndex, ulong srcCardInstanceId, string changeMode)
        {
            // These three values matter only to OnJoinBattleTeamButtonClick and the change
            // processes it calls. changeMode must be "ChangeCard" or "ChangeAccompany" for the
            // join button to do anything.
            this._srcCardIndex = srcCardIndex;
            this._srcCardInstanceId = srcCardInstanceId;
            this._changeMode = changeMode;
        }
        #endregion
        #endregion



        #region working methods

        #region task lifecycle
        /// <summary>
        /// Calls ClearContext on each bound sub-controller and nulls it, so the next
        /// OnLoadResComplete searches the layers again. It then destroys all five layers. The
        /// enhance effect controller is not in this list and keeps its reference.
        /// </summary>
        protected override void OnStop()
        {
            // Assigning null here goes through the property setter, which writes null into the
            // base _uiCtrl.
            if (this._baseController != null)
            {
                this._baseController.ClearContext();
                this._baseController = null;
            }
            if (this._detailController != null)
            {
                this._detailController.ClearContext();
                this._detailController = null;
            }
            if (this._linkInfoController != null)
            {
                this._linkInfoController.ClearContext();
                this._linkInfoController = null;
            }
            if (this._passiveSkillController != null)
            {
                this._passiveSkillController.ClearContext();
                this._passiveSkillController = null;
            }
            if (this._enhanceController != null)
            {
                this._enhanceController.ClearContext();
                this._enhanceController = null;
            }
            if (this._evolutionController != null)
            {
                this._evolutionController.ClearContext();
                this._evolutionController = null;
            }
            if (this._charShowController != null)
            {
                this._charShowController.ClearContext();
                this._charShowController = null;
            }
            if (this._overflyController != null)
            {
                this._overflyController.ClearContext();
                this._overflyController = null;
            }
            if (_overflyEffectController != null)
            {
                this._overflyEffectController.ClearContext();
                this._overflyEffectController = null;
            }
            if (_evolutionEffectController != null)
            {
                this._evolutionEffectController.ClearContext();
                this._evolutionEffectController = null;
            }

            // The layers are destroyed after the controllers are cleared, because the controllers
            // were found as components under these layers.
            SceneManager sceneMgr = SceneManager.instance;

            sceneMgr.DestroyLayer(this._characterShowLayer);
            sceneMgr.DestroyLayer(this._enhanceEffectLayer);
            sceneMgr.DestroyLayer(this._cardInfoUILayer);
            sceneMgr.DestroyLayer(this._overflyEffectLayer);
            sceneMgr.DestroyLayer(this._evolutionEffectLayer);

            // Drops any queued guide-end handler, so a stopped task cannot later pause
            // UserGuideUITask.
            this.eventOnUserGuideEnd = null;
        }
        #endregion

        #endregion

        #region layer
        /// <summary>
        /// Takes the character and three effect layers off the scene stack before the base pause
        /// runs. _cardInfoUILayer is not removed in this method.
        /// </summary>
        protected override void OnPause()
        {
            SceneManager sceneMgr = SceneManager.instance;

            sceneMgr.RemoveFromStack(this._characterShowLayer);
            sceneMgr.RemoveFromStack(this._enhanceEffectLayer);
            sceneMgr.RemoveFromStack(this._overflyEffectLayer);
            sceneMgr.RemoveFromStack(this._evolutionEffectLayer);

            // A pending guide-end pause is discarded on pause, the same as on stop.
            this.eventOnUserGuideEnd = null;

            base.OnPause();
        }

        /// <summary>
        /// Finds or creates each of the five layers, using the layer name as its single resource
        /// key. All five share the OnLayerLoadFinished handler, which unsubscribes each layer once
        /// it reports LoadOk. The main UI layer is stored through _cardInfoUILayer, which also sets
        /// the base _uiLayer.
        /// </summary>
        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            SceneManager sceneMgr = SceneManager.instance;
            this._cardInfoUILayer = sceneMgr.FindOrCreateLayer("CardInfoDetailPrefab", ScreenLayerType.UI
                , new string[] { ResourcePathHelper.GetResPath("CardInfoDetailPrefab") });
            this._cardInfoUILayer.events += OnLayerLoadFinished;

            this._characterShowLayer = sceneMgr.FindOrCreateLayer("CardInfoCharacterShow", ScreenLayerType.Scene
                , new string[] { ResourcePathHelper.GetResPath("CardInfoCharacterShow") });
            this._characterShowLayer.events += OnLayerLoadFinished;

            this._enhanceEffectLayer = sceneMgr.FindOrCreateLayer("CardInfoEnhanceEffecPrefab", ScreenLayerType.UI
                , new string[] { ResourcePathHelper.GetResPath("CardInfoEnhanceEffecPrefab") });
            this._enhanceEffectLayer.events += OnLayerLoadFinished;

            this._overflyEffectLayer = sceneMgr.FindOrCreateLayer("OverflySuccessUIPrefab", ScreenLayerType.UI
                , new string[] { ResourcePathHelper.GetResPath("OverflySuccessUIPrefab") });
            this._overflyEffectLayer.events += OnLayerLoadFinished;

            this._evolutionEffectLayer = sceneMgr.FindOrCreateLayer("EvolutionSuccessUIPrefab", ScreenLayerType.UI
                , new string[] { ResourcePathHelper.GetResPath("EvolutionSuccessUIPrefab") });
            this._evolutionEffectLayer.events += OnLayerLoadFinished;
        }

        /// <summary>
        /// Turns _cardInfo into cached resource paths, and fills four maps from item or card id to
        /// icon path for evolution and overfly needs. Only levels at or above the card's current
        /// level are used: with EvolutionLevel 2 and needs for levels 1, 2 and 3, level 1 is
        /// skipped and the ids of levels 2 and 3 are merged. The maps are not cleared here, so ids
        /// found in earlier runs stay in them.
        /// </summary>
        protected override void UpdateDynamicDataCacheImpl()
        {
            this._cardPicPath = this._cardInfo.GetCardNormalPicPath();
            this._cardLongPicPath = this._cardInfo.GetCardLongPicPath();
            this._activeSkillIconPath = this._cardInfo.GetSkillBallPicPath();
            this._cutScenePath = this._cardInfo.GetCardCutScenePath();
            this._characterModelResPath = this._cardInfo.ConfAvatarInfo.BodyModelRes;
            // Replaces the passive skill list each time. CollectAllSpriteForLoadDynamicRes and the
            // passive and evolution views all read this list.
            this._cardPassiveSkillInfoList = this._cardInfo.GetPassiveSkillList();

            ConfPassiveSkillInfo accompanySkill = this._cardInfo.GetAccompanySkillInfo();
            // A card without an accompany skill leaves the path null. The sprite collector then
            // skips it, and the detail view clears the accompany fields.
            this._accompanySkillResPath = (accompanySkill == null) ? null : accompanySkill.SkillUnlockIcon;

            // evolutionNeedItems maps an evolution level to a map of item id to required count.
            foreach (KeyValuePair<int, Dictionary<int, uint>> dataPair in this._cardInfo.evolutionNeedItems)
            {
                if (dataPair.Key < this._cardInfo.EvolutionLevel)
                    continue;
                foreach (KeyValuePair<int, uint> item in dataPair.Value)
                {
                    // An id needed at several levels is looked up once, and the first icon found
                    // is kept.
                    if (!this._evolutionNeedItemsPath.ContainsKey(item.Key))
                    {
                        ConfItem item1 = LogicDataHelper.ConfigDataLoader.GetItemInfo(item.Key);
                        // Items missing from config get no entry. UpdateCardEvolutionDataToView
                        // then skips them, so they neither show nor affect the enough-items flag.
                        if (item1 != null)
                            this._evolutionNeedItemsPath[item.Key] = item1.Icon;
                    }
                }
            }

            // Required cards get their icon in two steps: card config, then its picture config
            // through CardPictureId.
            foreach (KeyValuePair<int, Dictionary<int, uint>> dataPair in this._cardInfo.evolutionNeedCards)
            {
                if (dataPair.Key < this._cardInfo.EvolutionLevel)
                    continue;
                foreach (KeyValuePair<int, uint> card in dataPair.Value)
                {
                    if (!this._evolutionNeedCardsPath.ContainsKey(card.Key))
                    {
                        ConfCardInfo confCard = LogicDataHelper.ConfigDataLoader.GetCardInfo(card.Key);
                        // A card id missing from config gets no entry and is later left out of the
                        // evolution requirement list.
                        if (confCard != null)
                        {
                            ConfCardPictureInfo picInfo = LogicDataHelper.ConfigDataLoader.GetCardPictureInfo(confCard.CardPictureId);
                            if (picInfo != null)
                            {
                                this._evolutionNeedCardsPath[card.Key] = picInfo.IconRes;
                            }
                            else
                            {
                                // A null path is still stored when the picture config is missing.
                                // The card then stays in the requirement list with no icon and
                                // still counts toward the enough-cards flag.
                                this._evolutionNeedCardsPath[card.Key] = null;
                            }
                        }
                    }
                }
            }

            // Same scheme as evolution items, but measured against OverFlyLevel. With OverFlyLevel
            // 1, the needs for levels 1 and up are merged.
            foreach (KeyValuePair<int, Dictionary<int, uint>> dataPair in this._cardInfo.overflyNeedItems)
            {
                if (dataPair.Key < this._cardInfo.OverFlyLevel)
                    continue;
                foreach (KeyValuePair<int, uint> item in dataPair.Value)
                {
                    if (!this._overflyNeedItemsPath.ContainsKey(item.Key))
                    {
                        ConfItem item1 = LogicDataHelper.ConfigDataLoader.GetItemInfo(item.Key);
                        if (item1 != null)
                            this._overflyNeedItemsPath[item.Key] = item1.Icon;
                    }
                }
            }

            // Same two-step icon lookup as the evolution cards, filtered by OverFlyLevel.
            foreach (KeyValuePair<int, Dictionary<int, uint>> dataPair in this._cardInfo.overflyNeedCards)
            {
                if (dataPair.Key < this._cardInfo.OverFlyLevel)
                    continue;
                foreach (KeyValuePair<int, uint> card in dataPair.Value)
                {
                    if (!this._overflyNeedCardsPath.ContainsKey(card.Key))
                    {
                        ConfCardInfo confCard = LogicDataHelper.ConfigDataLoader.GetCardInfo(card.Key);
                        if (confCard != null)
                        {
                            ConfCardPictureInfo picInfo = LogicDataHelper.ConfigDataLoader.GetCardPictureInfo(confCard.CardPictureId);
                            if (picInfo != null)
                            {
                                this._overflyNeedCardsPath[card.Key] = picInfo.IconRes;
                            }
                            else
                            {
                                this._overflyNeedCardsPath[card.Key] = null;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds every non-empty path cached above to spriteDict, keyed by the path itself. The
        /// ContainsKey guard matters because Dictionary.Add throws on a duplicate key, and paths
        /// can repeat: for example, two materials that share one icon, or a skill's locked and
        /// unlocked icons being the same file.
        /// </summary>
        protected override void CollectAllSpriteForLoadDynamicRes(Dictionary<string, SpriteInfo> spriteDict)
        {
            if (!string.IsNullOrEmpty(_cardPicPath) && !spriteDict.ContainsKey(_cardPicPath))
            {
                spriteDict.Add(_cardPicPath, new SpriteInfo(_cardPicPath));
            }
            if (!string.IsNullOrEmpty(_cardLongPicPath) && !spriteDict.ContainsKey(_cardLongPicPath))
            {
                spriteDict.Add(_cardLongPicPath, new SpriteInfo(_cardLongPicPath));
            }
            if (!string.IsNullOrEmpty(_activeSkillIconPath) && !spriteDict.ContainsKey(_activeSkillIconPath))
            {
                spriteDict.Add(_activeSkillIconPath, new SpriteInfo(_activeSkillIconPath));
            }
            if (!string.IsNullOrEmpty(_cutScenePath) && !spriteDict.ContainsKey(_cutScenePath))
            {
                spriteDict.Add(_cutScenePath, new SpriteInfo(_cutScenePath));
            }
            if (!string.IsNullOrEmpty(_accompanySkillResPath) && !spriteDict.ContainsKey(_accompanySkillResPath))
            {
                spriteDict.Add(_accompanySkillResPath, new SpriteInfo(_accompanySkillResPath));
            }
            // Both the normal and the unlocked icon of each passive skill are loaded. The passive
            // view uses skillIconPath, and the evolution views and effect use skillIconPathUnLock.
            foreach (CardPassiveSkillDataEntry item in this._cardPassiveSkillInfoList)
            {
                if (!string.IsNullOrEmpty(item.skillIconPath) && !spriteDict.ContainsKey(item.skillIconPath))
                {
                    spriteDict.Add(item.skillIconPath, new SpriteInfo(item.skillIconPath));
                }
                if (!string.IsNullOrEmpty(item.skillIconPathUnLock) && !spriteDict.ContainsKey(item.skillIconPathUnLock))
                {
                    spriteDict.Add(item.skillIconPathUnLock, new SpriteInfo(item.skillIconPathUnLock));
                }
            }

            // Null values stored for cards without a picture config are skipped here by the
            // IsNullOrEmpty test.
            foreach (KeyValuePair<int, string> item in this._evolutionNeedCardsPath)
            {
                if (!string.IsNullOrEmpty(item.Value) && !spriteDict.ContainsKey(item.Value))
                {
                    spriteDict.Add(item.Value, new SpriteInfo(item.Value));
                }
            }
            foreach (KeyValuePair<int, string> item in this._evolutionNeedItemsPath)
            {
                if (!string.IsNullOrEmpty(item.Value) && !spriteDict.ContainsKey(item.Value))
                {
                    spriteDict.Add(item.Value, new SpriteInfo(item.Value));
                }
            }

            foreach (KeyValuePair<int, string> item in this._overflyNeedCardsPath)
            {
                if (!string.IsNullOrEmpty(item.Value) && !spriteDict.ContainsKey(item.Value))
                {
                    spriteDict.Add(item.Value, new SpriteInfo(item.Value));
                }
            }
            foreach (KeyValuePair<int, string> item in this._overflyNeedItemsPath)
            {
                if (!string.IsNullOrEmpty(item.Value) && !spriteDict.ContainsKey(item.Value))
                {
                    spriteDict.Add(item.Value, new SpriteInfo(item.Value));
                }
            }
        }

        /// <summary>
        /// The character model path goes into the atlas set, so it loads with the sprites.
        /// OnDynamicResLoadFinished later fetches it from loadedAssets under this same path.
        /// </summary>
        protected override void CollectAllSpriteResPathForLoadDynamicRes(HashSet<string> atlasPaths, Dictionary<string, SpriteInfo> newDict, Dictionary<string, SpriteInfo> oldDict)
        {
            atlasPaths.Add(this._characterModelResPath);
            base.CollectAllSpriteResPathForLoadDynamicRes(atlasPaths, newDict, oldDict);
        }

        /// <summary>
        /// Runs when every layer and the dynamic resources are loaded. It pushes the main,
        /// character and enhance-effect layers; the overfly and evolution effect layers are pushed
        /// only when their effect plays. It then binds any missing controller from the layers
        /// (throwing if one is absent), fills all views, and unblocks input.
        /// </summary>
        protected override void OnLoadResComplete()
        {
            UnityEngine.Debug.Log("CardInfoUITask::OnLoadResComplete");

            SceneManager sceneMgr = SceneManager.instance;

            sceneMgr.PushStack(this._cardInfoUILayer);
            sceneMgr.PushStack(this._characterShowLayer);
            sceneMgr.PushStack(this._enhanceEffectLayer);

            if (this._charShowController == null)
            {
                // includeInactive is true, so controllers on disabled objects are found too. Only
                // the first match is used.
                var controllers = this._characterShowLayer.GetComponentsInChildren<CharacterShowController>(true);
                if (controllers.Length == 0)
                {
                    throw new System.Exception("CharacterShowController can not find");
                }
                // The character controller is bound before the base controller, because the base
                // controller's drag and press events are wired straight to its methods below.
                this._charShowController = controllers[0];
            }

            // main
            if (_baseController == null)
            {
                var controllers = _cardInfoUILayer.GetComponentsInChildren<CardInfoUIBaseSubController>(true);
                if (controllers.Length == 0)
                {
                    throw new System.Exception("CardInfoUIBaseSubController can not find");
                }
                this._baseController = controllers[0];
                this._baseController.eventOnBackButtonClick += OnBackButtonClick;
                this._baseController.eventOnCardInfoTabButtonClick += OnCardInfoTabButtonClick;
                this._baseController.eventOnCultivationButtonClick += OnCultivationButtonClick;
                this._baseController.eventOnLockButtonClick += OnLockButtonClick;
                this._baseController.eventOnUnlockButtonClick += OnUnlockButtonClick;
                // Drag and press go directly to the character controller. A click goes through
                // OnCharacterShowClick, so it gets the running-state check and the sound handling.
                this._baseController.EventOnCharacterShowDrag += this._charShowController.OnCharacterDrag;
                this._baseController.EventOnCharacterShowPress += this._charShowController.OnCharacterShowPress;
                this._baseController.EventOnCharacterShowClick += OnCharacterShowClick;
                this._baseController.eventOnMainSceneButtonClick += OnMainSceneButtonClick;
                this._baseController.eventOnCardBGButtonClick += OnCardBGButtonClick;
                this._baseController.eventOnLinkInfoTabButtonClick += OnLinkInfoTabButtonClick;
                this._baseController.eventOnPassiveSkillTabButtonClick += OnPassiveSkillTabButtonClick;
                this._baseController.eventOnStartEvolutionButtonClick += OnStartEvolutionButtonClick;
                this._baseController.eventOnStartEnhanceButtonClick += OnStartEnhanceButtonClick;
                this._baseController.eventOnStartAutoEnhanceButtonClick += OnStartAutoEnhanceButtonClick;
                this._baseController.eventOnStartOverflyButtonClick += OnStartOverflyButtonClick;
                this._baseController.eventOnEnhanceTabButtonClick += OnEnhanceTabButtonClick;
                this._baseController.eventOnEvolutionTabButtonClick += OnEvolutionTabButtonClick;
                this._baseController.eventOnOverflyTabButtonClick += OnOverflyTabButtonClick;
                this._baseController.eventOnChangeCardButtonClick += OnChangeCardButtonClick;
                // The "into battle" button is handled by OnJoinBattleTeamButtonClick, which acts
                // only when SetupJoinBattleInfo supplied a change mode.
                this._baseController.eventOnIntoBattleButtonClick += OnJoinBattleTeamButtonClick;
                this._baseController.eventOnFindButtonClick += OnFindButtonClick;
            }

            // detail
            if (this._detailController == null)
            {
                var controllers = this._cardInfoUILayer.GetComponentsInChildren<CardInfoUIDetailSubController>(true);
                if (controllers.Length == 0)
                {
                    throw new System.Exception("CardInfoUIDetailSubController can not find");
                }
                this._detailController = controllers[0];
            }
            // linkinfo
            if (this._linkInfoController == null)
            {
                var controllers = this._cardInfoUILayer.GetComponentsInChildren<CardInfoUILinkInfoSubController>(true);
                if (controllers.Length == 0)
                {
                    throw new System.Exception("CardInfoUILinkInfoSubController can not find");
                }
                this._linkInfoController = controllers[0];

            }
            //passive skill 
            if (this._passiveSkillController == null)
            {
                var controllers = this._cardInfoUILayer.GetComponentsInChildren<CardInfoUIPassiveSkillSubController>(true);
                if (controllers.Length == 0)
                {
                    throw new System.Exception("CardInfoUIPassiveSkillSubController can not find");
                }
                this._passiveSkillController = controllers[0];
            }
            // enhance
            if (this._enhanceController == null)
            {
                var controllers = this._cardInfoUILayer.GetComponentsInChildren<CardInfoUIEnhanceSubController>(true);
                if (controllers.Length == 0)
                {
                    throw new System.Exception("CardInfoUIEnhanceSubController can not find");
                }
                this._enhanceController = controllers[0];

            }
            // evolution
            if (this._evolutionController == null)
            {
                var controllers = this._cardInfoUILayer.GetComponentsInChildren<CardInfoUIEvolutionSubController>(true);
                if (controllers.Length == 0)
                {
                    throw new System.Exception("CardInfoUIEvolutionSubController can not find");
                }
                this._evolutionController = controllers[0];

            }
            // enhanceeffect
            if (this._enhanceEffectController == null)
            {
                var controllers = this._enhanceEffectLayer.GetComponentsInChildren<PlayTweenEffect>(true);
                if (controllers.Length == 0)
                {
                    throw new System.Exception("CardInfoUIEvolutionSubController can not find");
                }
                this._enhanceEffectController = controllers[0];
            }
            // overfly
            if (this._overflyController == null)
            {
                var controllers = this._cardInfoUILayer.GetComponentsInChildren<CardInfoOverflyUIController>(true);
                if (controllers.Length == 0)
                {
                    throw new System.Exception("CardInfoOverflyUIController can not find");
                }
                this._overflyController = controllers[0];
            }
            // overfly effect
            if (_overflyEffectController == null)
            {
                var controllers = this._overflyEffectLayer.GetComponentsInChildren<CardOverflySuccessUIController>(true);
                if (controllers.Length == 0)
                {
                    throw new System.Exception("CardOverflySuccessUIController can not find");
                }
                this._overflyEffectController = controllers[0];
                // Tapping the overfly success effect calls OnOverflyEffectTouchAreaClick, which
                // takes the overfly layer off the stack.
                this._overflyEffectController.eventOnTouchAreaClick += OnOverflyEffectTouchAreaClick;
            }
            // evolution effect
            if (this._evolutionEffectController == null)
            {
                var controllers = this._evolutionEffectLayer.GetComponentsInChildren<CardEvolutionSuccessUIController>(true);
                if (controllers.Length == 0)
                {
                    throw new System.Exception("CardEvolutionSuccessUIController can not find");
                }
                this._evolutionEffectController = controllers[0];
                // Tapping the evolution success effect likewise removes the evolution effect
                // layer.
                this._evolutionEffectController.eventOnTouchAreaClick += OnEvolutionEffectTouchAreaClick;
            }
            // Fills the views only after every controller is bound, because each Update* method
            // calls into those controllers.
            this.UpdateDynamicDataToView(string.Empty);

            // Input stays blocked until the views hold real data, so no click handler runs against
            // half-filled views.
            this.UnblockUIInput();
        }

        /// <summary>
        /// Expects a LoadAssetsTask and fetches the model asset from it by _characterModelResPath.
        /// It clones the asset and keeps the clone in _characterModel for
        /// UpdateDynamicDataToViewImpl to hand to the character controller. Lookup and type
        /// problems are only logged.
        /// </summary>
        protected override void OnDynamicResLoadFinished(Task task)
        {
            var otask = task as LoadAssetsTask;
            if (otask == null)
            {
                UnityEngine.Debug.LogError("Unexpected task.");
                return;
            }

            UnityEngine.Object res = null;
            if (!otask.loadedAssets.TryGetValue(this._characterModelResPath, out res))
            {
                UnityEngine.Debug.LogError(new object[] { "loadedAssets.TryGetValue fail", this._cardInfo.ConfAvatarInfo.BodyModelRes });
            }
            GameObject gameObject = res as GameObject;
            if (gameObject == null)
            {
                UnityEngine.Debug.LogError(new object[] { "Can't get gameobject from asset ", this._characterModelResPath });
            }
            // Object.Instantiate makes a scene copy, so the loaded asset stays untouched and only
            // the copy is shown and animated.
            gameObject = Object.Instantiate(gameObject) as GameObject;

            // The clone is expected to carry a PMCharacterController. If it does not, an error is
            // logged and the clone is still used.
            if (gameObject.GetComponent<PMCharacterController>() == null)
            {
                UnityEngine.Debug.LogError(new object[] { "Can't get Model from gameobject ", this._characterModelResPath });
            }
            this._characterModel = gameObject;

            base.OnDynamicResLoadFinished(task);
        }

        /// <summary>
        /// One handler serves all five layers. Each layer is unsubscribed on its own LoadOk, as
        /// long as the task has not been stopped, so later events from that layer are ignored.
        /// After every event the full readiness check runs, so whichever layer finishes last
        /// triggers OnLoadResComplete.
        /// </summary>
        protected override void OnLayerLoadFinished(string layerName, string eventName, string param)
        {
            if (layerName == this._cardInfoUILayer.name && eventName == ScreenLayerEvent.LoadOk
                && this.state != TaskState.Stopped)
            {
                this._cardInfoUILayer.events -= OnLayerLoadFinished;
            }
            if (layerName == this._characterShowLayer.name && eventName == ScreenLayerEvent.LoadOk
                && this.state != TaskState.Stopped)
            {
                this._characterShowLayer.events -= OnLayerLoadFinished;
            }
            if (layerName == this._enhanceEffectLayer.name && eventName == ScreenLayerEvent.LoadOk
                && this.state != TaskState.Stopped)
            {
                this._enhanceEffectLayer.events -= OnLayerLoadFinished;
            }
            if (layerName == this._overflyEffectLayer.name && eventName == ScreenLayerEvent.LoadOk
                && this.state != TaskState.Stopped)
            {
                this._overflyEffectLayer.events -= OnLayerLoadFinished;
            }
            if (layerName == this._evolutionEffectLayer.name && eventName == ScreenLayerEvent.LoadOk
                && this.state != TaskState.Stopped)
            {
                this._evolutionEffectLayer.events -= OnLayerLoadFinished;
            }
            if (this.CheckLoadResComplete())
            {
                this.OnLoadResComplete();
            }
        }

        /// <summary>
        /// Ready only when all five layers report isLoaded and the dynamic resources (sprites and
        /// model) are loaded too.
        /// </summary>
        protected override bool CheckLoadResComplete()
        {
            return this._cardInfoUILayer.isLoaded && this._characterShowLayer.isLoaded
                && this._isDynamicResLoaded
                && this._overflyEffectLayer.isLoaded && this._enhanceEffectLayer.isLoaded
                && this._evolutionEffectLayer.isLoaded;
        }
        #endregion

        #region start
        /// <summary>
        /// Alias for the base _uiLayer, so base code and this class address the same main UI layer.
        /// </summary>
        private QuaterexScreenLayer _cardInfoUILayer
        {
            get { return this._uiLayer; }
            set { this._uiLayer = value; }
        }

        /// <summary>
        /// Uses an as-cast, so if the base _uiCtrl holds some other type, this reads null.
        /// </summary>
        private CardInfoUIBaseSubController _baseController
        {
            get { return this._uiCtrl as CardInfoUIBaseSubController; }
            set { this._uiCtrl = value; }
        }

        /// <summary>
        /// 更新基础属性界面
        /// </summary>
        void UpdateCardBaseDataToView()
        {
            // Fills the header that stays visible on every tab: attack, background, evolution, HP,
            // level, name and overfly level.
            this._baseController.SetAttackValue(this._cardInfo.Attack);
            // The background is null when the card has no picture path. Otherwise the Dictionary
            // indexer needs the path to be in _spriteDict, which CollectAllSpriteForLoadDynamicRes
            // ensured under the same non-empty test.
            this._baseController.SetCardBackground(string.IsNullOrEmpty(this._cardPicPath) ? null : this._spriteDict[this._cardPicPath]);
            this._baseController.SetCardEvolutionInfo(this._cardInfo.EvolutionLevel);
            this._baseController.SetCardHPValue(this._cardInfo.HPMax);
            this._baseController.SetCardLVValue(this._cardInfo.Level);
            this._baseController.SetCardName(this._cardInfo.CardName);
            this._baseController.SetOverflyLevel(this._cardInfo.OverFlyLevel);
            // Button visibility is applied again on every refresh, from the string given to
            // SetupOnStart.
            this._baseController.SetVisibleButtons(this._loadButtons);
        }
        /// <summary>
        /// 更新卡牌详细信息界面
        /// </summary>
        void UpdateCardDetailDataToView()
        {
            //卡牌基本信息
            this._detailController.SetCardName(this._cardInfo.CardName);
            // Active skill name, description, profession, painter and the other text come straight
            // from the card's getters.
            this._detailController.SetCardActiveSkillName(this._cardInfo.GetActiveSkillName());
            this._detailController.SetCharDesc(this._cardInfo.GetCardDescription());
            this._detailController.SetCardLevel(this._cardInfo.Level);
            // Exp is shown against the maximum of the current level, so the bar restarts at each
            // level.
            this._detailController.SetCardCurrentExp(this._cardInfo.Exp, this._cardInfo.GetCurrentLevelMaxExp());
            this._detailController.SetCardProfession(this._cardInfo.GetCardProfessionName());
            this._detailController.SetSubStar(this._cardInfo.SubStar);
            this._detailController.SetOverflyLevel(this._cardInfo.OverFlyLevel);
            this._detailController.SetEvolutionLevel(this._cardInfo.EvolutionLevel);
            // The skill ball icon follows the same null-or-indexer rule as the card background.
            this._detailController.SetCardSkillBallInfo(string.IsNullOrEmpty(this._activeSkillIconPath) ? null : this._spriteDict[this._activeSkillIconPath]);
            this._detailController.SetCardSkillCostInfo(this._cardInfo.GetSkillBallCostCount());
            this._detailController.SetCardSkillDescriptionInfo(this._cardInfo.GetActiveSkillDesc());
            this._detailController.SetIllustrationNameLabel(this._cardInfo.ConfCardInfo.PainterName);

            //卡牌伴随技能
            ConfPassiveSkillInfo accompanySkill = this._cardInfo.GetAccompanySkillInfo();
            // With no accompany skill, all three accompany fields are set to null, so a value from
            // an earlier refresh does not stay on screen.
            if (accompanySkill == null)
            {
                this._detailController.SetAccompanySkillFunction(null);
                this._detailController.SetAccompanySkillName(null);
                this._detailController.SetAccompanySkillIcon(null);
            }
            else
            {
                this._detailController.SetAccompanySkillFunction(accompanySkill.SkillDesc);
                this._detailController.SetAccompanySkillName(accompanySkill.SkillName);
                SpriteInfo accompanySK = null;
                // TryGetValue is used here, so a sprite that was not loaded shows no icon instead
                // of throwing.
                if (this._spriteDict.TryGetValue(this._accompanySkillResPath, out accompanySK))
                {
                    this._detailController.SetAccompanySkillIcon(accompanySK);
                }
                else
                {
                    this._detailController.SetAccompanySkillIcon(null);
                }
            }
        }

        /// <summary>
        /// 更新连携信息界面
        /// </summary>
        void UpdateCardLinkDataToView()
        {
            /// 装备连携
            List<KeyValuePair<CardInfoEquipLink, bool>> cardInfoEquipLinkInfo = new List<KeyValuePair<CardInfoEquipLink, bool>>();
            /// 奇术连携
            List<KeyValuePair<CardInfoKongfuLink, bool>> cardInfoKongfuLinkInfo = new List<KeyValuePair<CardInfoKongfuLink, bool>>();
            /// 组合助战
            List<KeyValuePair<ConfCardLinkInfo, bool>> cardLinkInfo = new List<KeyValuePair<ConfCardLinkInfo, bool>>();
            // Builds (link, flag) pairs in config order. Entry i of m_EquiplinkList is paired with
            // config entry i; a null entry gives true and any object gives false. For example,
            // three config links and a list of [null, x, null] give true, false, true. The list
            // must have at least as many entries as the config.
            for (int i = 0; i < _cardInfo.ConfCardInfo.EquipLink.Count; i++)
            {
                CardInfoEquipLink link = _cardInfo.ConfCardInfo.EquipLink[i];
                bool isUnLock = _cardInfo.m_EquiplinkList[i] != null ? false : true;
                cardInfoEquipLinkInfo.Add(new KeyValuePair<CardInfoEquipLink, bool>(link, isUnLock));
            }

            // Same pairing and null-means-true rule for the kongfu links, through
            // m_KongfulinkList.
            for (int i = 0; i < _cardInfo.ConfCardInfo.KongfuLink.Count; i++)
            {
                CardInfoKongfuLink link = _cardInfo.ConfCardInfo.KongfuLink[i];
                bool isUnLock = _cardInfo.m_KongfulinkList[i] != null ? false : true;
                cardInfoKongfuLinkInfo.Add(new KeyValuePair<CardInfoKongfuLink, bool>(link, isUnLock));
            }

            // Card links are stored as ids, so each one is resolved to its config. Its flag is
            // false only if that config object appears in m_CardCardlinkList, compared with ==;
            // otherwise it stays true.
            for (int i = 0; i < this._cardInfo.ConfCardInfo.CardLink.Count; i++)
            {
                ConfCardLinkInfo linkData = LogicDataHelper.ConfigDataLoader.GetCardLinkInfo(this._cardInfo.ConfCardInfo.CardLink[i]);
                bool isUnLock = true;
                foreach (ConfCardLinkInfo tempCustemData in _cardInfo.m_CardCardlinkList)
                {
                    if (tempCustemData == linkData)
                    {
                        isUnLock = false;
                        break;
                    }
                }
                cardLinkInfo.Add(new KeyValuePair<ConfCardLinkInfo, bool>(linkData, isUnLock));
            }

            // The three lists are handed over together, with each bool beside its own link entry.
            this._linkInfoController.SetCardLinkInfo(cardInfoEquipLinkInfo, cardInfoKongfuLinkInfo, cardLinkInfo);
            this._linkInfoController.SetCardName(this._cardInfo.CardName);
        }

        void UpdateCardPassiveSkillDataToView()
        {
            // Icons are keyed by skillId. Dictionary.Add would throw if two entries in the list
            // shared a skillId. A skill with no icon path maps to null.
            Dictionary<int, SpriteInfo> skillIconDic = new Dictionary<int, SpriteInfo>();
            foreach (CardPassiveSkillDataEntry item in this._cardPassiveSkillInfoList)
            {
                skillIconDic.Add(item.skillId, string.IsNullOrEmpty(item.skillIconPath) ? null : this._spriteDict[item.skillIconPath]);
            }
            // The current evolution level goes with the list and icon map, so the controller can
            // place each skill against it.
            this._passiveSkillController.UpdatePassiveSkills(this._cardPassiveSkillInfoList, skillIconDic, this._cardInfo.EvolutionLevel);
        }

        /// <summary>
        /// GetNextLevelProperties fills the next level's HP and attack. When it returns true, only
        /// the current values are shown. When it returns false, current and next are shown side by
        /// side: at level 10, the level reads 10 → 11.
        /// </summary>
        void UpdateCardEnhanceDataToView()
        {
            int hp = 0, attack = 0;
            bool isTopLevel = this._cardInfo.GetNextLevelProperties(out hp, out attack);
            if (isTopLevel)
            {
                this._enhanceController.SetATKValue(this._cardInfo.Attack);
                this._enhanceController.SetHpValue(this._cardInfo.HPMax);
                this._enhanceController.SetEnhanceValue(this._cardInfo.Level);
            }
            else
            {
                this._enhanceController.SetATKValue(this._cardInfo.Attack, attack);
                this._enhanceController.SetHpValue(this._cardInfo.HPMax, hp);
                this._enhanceController.SetEnhanceValue(this._cardInfo.Level, this._cardInfo.Level + 1);
            }

            //强化等级上限。UI上写没有强化限制，同进化一样实际上是有限制的
            this._enhanceController.SetCardName(this._cardInfo.CardName);
            // Shows the player's legacy points against the cost of the next level.
            // OnStartEnhanceButtonClick compares the same two values.
            this._enhanceController.SetLiLianValue(GameClient.instance.playerContext.legacyPoint, this._cardInfo.GetCurrentLevelUpNeedLegacy());
            // The level is shown against GetCurrentMaxLevel. The enhance buttons themselves check
            // bjLevel, not this cap.
            this._enhanceController.SetLevelInfo(this._cardInfo.Level, this._cardInfo.GetCurrentMaxLevel());
            this._enhanceController.SetCurrentProgress(this._cardInfo.Exp, this._cardInfo.GetCurrentLevelMaxExp());
        }

        /// <summary>
        /// Fills the evolution tab with the cost, the level and overfly requirements, the material
        /// list for the current evolution level and the next passive skill to unlock. It also
        /// records _hasEnoughItemForEvolution and _hasEnoughCardForEvolution, which
        /// OnStartEvolutionButtonClick later checks.
        /// </summary>
        void UpdateCardEvolutionDataToView()
        {
            int hp = 0, attack = 0;
            bool isTopEvolutionLevel = this._cardInfo.GetNextEvolutionLevelProperties(out hp, out attack);

            this._evolutionController.SetCardName(this._cardInfo.CardName);
            ConfCardEvolutionCost cost = this._cardInfo.GetEvolutionCostInfo();
            // With no cost config, the cost is passed as null and the controller gets no required
            // amount.
            this._evolutionController.SetCostMoney(GameClient.instance.playerContext.gameMoney, cost == null ? (int?)null : cost.GameMoney);

            this._evolutionController.SetEvolutionNeedLevel(this._cardInfo.Level, this._cardInfo.GetEvolutionNeedLevel());
            this._evolutionController.SetRequireFlyLevel(this._cardInfo.OverFlyLevel, this._cardInfo.GetEvolutionNeedOverFlyLevel());

            // Three parallel lists, one index per requirement: icon, (owned, needed) and (type,
            // id). Items come first, then cards, so index 0 is the first listed item, if there is
            // one.
            List<SpriteInfo> icons = new List<SpriteInfo>();
            List<KeyValuePair<uint, uint>> counts = new List<KeyValuePair<uint, uint>>();
            List<KeyValuePair<ItemType, int>> titleData = new List<KeyValuePair<ItemType, int>>();

            // Only the needs of exactly the current evolution level are shown. If that level has
            // no entry, the flag keeps its previous value, which is false on a new task.
            if (this._cardInfo.evolutionNeedItems.ContainsKey((int)this._cardInfo.EvolutionLevel))
            {
                bool tempHasEnoughItem = true;
                foreach (KeyValuePair<int, uint> item in this._cardInfo.evolutionNeedItems[(int)this._cardInfo.EvolutionLevel])
                {
                    if (this._evolutionNeedItemsPath.ContainsKey(item.Key))
                    {
                        icons.Add(string.IsNullOrEmpty(this._evolutionNeedItemsPath[item.Key]) ? null : this._spriteDict[this._evolutionNeedItemsPath[item.Key]]);
                        // The key is the owned count and the value is the required count. Owning 3
                        // of a needed 5 marks the flag false; owning 5 of 5 keeps it true.
                        KeyValuePair<uint, uint> kv = new KeyValuePair<uint, uint>(GameClient.instance.playerContext.GetItemCountById(item.Key), item.Value);
                        counts.Add(kv);
                        KeyValuePair<ItemType, int> titleKv = new KeyValuePair<ItemType, int>(ItemType.ItemType_Item, item.Key);
                        titleData.Add(titleKv);
                        if (kv.Key < kv.Value)
                            tempHasEnoughItem = false;
                    }
                }
                this._hasEnoughItemForEvolution = tempHasEnoughItem;
            }

            if (this._cardInfo.evolutionNeedCards.ContainsKey((int)this._cardInfo.EvolutionLevel))
            {
                bool tempHasEnoughCard = true;
                foreach (KeyValuePair<int, uint> item in this._cardInfo.evolutionNeedCards[(int)this._cardInfo.EvolutionLevel])
                {
                    if (this._evolutionNeedCardsPath.ContainsKey(item.Key))
                    {
                        icons.Add(string.IsNullOrEmpty(this._evolutionNeedCardsPath[item.Key]) ? null : this._spriteDict[this._evolutionNeedCardsPath[item.Key]]);
                        // Cards are counted with GetUnEquipedAndUnlockCardCountById, passing this
                        // card so the count is taken with it in view.
                        KeyValuePair<uint, uint> kv = new KeyValuePair<uint, uint>(GameClient.instance.playerContext.GetUnEquipedAndUnlockCardCountById(item.Key, this._cardInfo), item.Value);
                        counts.Add(kv);
                        KeyValuePair<ItemType, int> titleKv = new KeyValuePair<ItemType, int>(ItemType.ItemType_Card, item.Key);
                        titleData.Add(titleKv);
                        if (kv.Key < kv.Value)
                            tempHasEnoughCard = false;
                    }
                }
                this._hasEnoughCardForEvolution = tempHasEnoughCard;
            }

            // Picks the first passive skill in list order whose unlockEvolution is above the
            // current level. At level 1, with unlock levels [1, 2, 4], it picks the skill at 2. If
            // none is above, the evolution tab shows the top-level state.
            _nextUnlockPassiveSkill = null;
            bool isFind = false;
            foreach (CardPassiveSkillDataEntry item in _cardPassiveSkillInfoList)
            {
                if (item.unlockEvolution > _cardInfo.EvolutionLevel)
                {
                    _nextUnlockPassiveSkill = item;
                    isFind = true;
                    break;
                }
            }
            if (!isFind)
            {
                _nextUnlockPassiveSkill = null;
            }

            this._evolutionController.SetNeedItemsAndCards(icons, counts, titleData);
            // Both the item and the card buttons in the requirement list route to
            // OnEvolutionNeedItemButtonClick.
            _evolutionController.RegNeedItemButtonEvent(OnEvolutionNeedItemButtonClick);
            if (this._nextUnlockPassiveSkill != null)
            {
                // If the picked skill unlocks at exactly the next level (level 1 → 2), it is shown
                // as the next unlock. A later one (level 1 → 4) goes to
                // SetMoreEvolutionsUnlockSkill together with its required level.
                if (this._nextUnlockPassiveSkill.unlockEvolution == this._cardInfo.EvolutionLevel + 1)
                    this._evolutionController.SetNextEvolutionUnlockSkill(string.IsNullOrEmpty(this._nextUnlockPassiveSkill.skillIconPathUnLock) ? null : this._spriteDict[this._nextUnlockPassiveSkill.skillIconPathUnLock], this._nextUnlockPassiveSkill.skillName, this._nextUnlockPassiveSkill.skilldescription);
                else
                    this._evolutionController.SetMoreEvolutionsUnlockSkill(string.IsNullOrEmpty(this._nextUnlockPassiveSkill.skillIconPathUnLock) ? null : this._spriteDict[this._nextUnlockPassiveSkill.skillIconPathUnLock], this._nextUnlockPassiveSkill.skillName, this._nextUnlockPassiveSkill.unlockEvolution, this._nextUnlockPassiveSkill.skilldescription);
            }
            else
            {
                this._evolutionController.SetTopEvolutionUnlockSkill();
            }
        }

        /// <summary>
        /// Mirrors the evolution view for overfly. It shows stats, level, cost and the materials
        /// for the current OverFlyLevel, and records _hasEnoughItemForOverfly and
        /// _hasEnoughCardForOverfly for OnStartOverflyButtonClick.
        /// </summary>
        void UpdateOverflyDataToView()
        {
            this._overflyController.SetCardName(this._cardInfo.CardName);

            int hp = 0, attack = 0;
            // Same convention as the enhance tab: true shows only current attack and HP, false
            // also shows the next overfly level's values.
            bool isTopOverflyLevel = this._cardInfo.GetNextOverFlyLevelProperties(out hp, out attack);

            if (isTopOverflyLevel)
            {
                this._overflyController.SetAttackValue(this._cardInfo.Attack);
                this._overflyController.SetHpValue(this._cardInfo.HPMax);
            }
            else
            {
                this._overflyController.SetAttackValue(this._cardInfo.Attack, attack);
                this._overflyController.SetHpValue(this._cardInfo.HPMax, hp);
            }
            // The maximum overfly level shown is the number of entries in the overfly template's
            // EvolutionCostIdList; OnStartOverflyButtonClick checks its own cap through
            // GetCurrentMaxOverFlyLevel.
            this._overflyController.SetOverflyLevel(this._cardInfo.OverFlyLevel, this._cardInfo.confCardOverFlyTemplate.EvolutionCostIdList.Count);
            ConfCardEvolutionCost cost = this._cardInfo.GetOverflyCostInfo();
            this._overflyController.SetCostMoney(GameClient.instance.playerContext.gameMoney, cost == null ? (int?)null : cost.GameMoney);

            List<SpriteInfo> icons = new List<SpriteInfo>();
            List<KeyValuePair<uint, uint>> counts = new List<KeyValuePair<uint, uint>>();
            List<KeyValuePair<ItemType, int>> titleData = new List<KeyValuePair<ItemType, int>>();
            // Only the needs of exactly the current overfly level are listed. If that level has no
            // entry, both overfly flags keep their previous values.
            if (this._cardInfo.overflyNeedItems.ContainsKey((int)this._cardInfo.OverFlyLevel))
            {
                bool tempHasEnoughItem = true;
                foreach (KeyValuePair<int, uint> item in this._cardInfo.overflyNeedItems[(int)this._cardInfo.OverFlyLevel])
                {
                    if (this._overflyNeedItemsPath.ContainsKey(item.Key))
                    {
                        icons.Add(string.IsNullOrEmpty(this._overflyNeedItemsPath[item.Key]) ? null : this._spriteDict[this._overflyNeedItemsPath[item.Key]]);
                        KeyValuePair<uint, uint> kv = new KeyValuePair<uint, uint>(GameClient.instance.playerContext.GetItemCountById(item.Key), item.Value);
                        counts.Add(kv);
                        KeyValuePair<ItemType, int> titleKv = new KeyValuePair<ItemType, int>(ItemType.ItemType_Item, item.Key);
                        titleData.Add(titleKv);
                        if (kv.Key < kv.Value)
                            tempHasEnoughItem = false;
                    }
                }

                this._hasEnoughItemForOverfly = tempHasEnoughItem;
            }

            if (this._cardInfo.overflyNeedCards.ContainsKey((int)this._cardInfo.OverFlyLevel))
            {
                bool tempHasEnoughCard = true;
                foreach (KeyValuePair<int, uint> item in this._cardInfo.overflyNeedCards[(int)this._cardInfo.OverFlyLevel])
                {
                    if (this._overflyNeedCardsPath.ContainsKey(item.Key))
                    {
                        icons.Add(string.IsNullOrEmpty(this._overflyNeedCardsPath[item.Key]) ? null : this._spriteDict[this._overflyNeedCardsPath[item.Key]]);
                        KeyValuePair<uint, uint> kv = new KeyValuePair<uint, uint>(GameClient.instance.playerContext.GetUnEquipedAndUnlockCardCountById(item.Key, this._cardInfo), item.Value);
                        counts.Add(kv);
                        KeyValuePair<ItemType, int> titleKv = new KeyValuePair<ItemType, int>(ItemType.ItemType_Card, item.Key);
                        titleData.Add(titleKv);
                        if (kv.Key < kv.Value)
                            tempHasEnoughCard = false;
                    }
                }

                this._hasEnoughCardForOverfly = tempHasEnoughCard;
            }

            // SetNeedItems takes (titles, counts, icons), a different order from the evolution
            // controller's (icons, counts, titles). The lists are parallel either way.
            this._overflyController.SetNeedItems(titleData, counts, icons);
            // Overfly material buttons use the evolution handler too, so items open ItemInfoUITask
            // the same way.
            this._overflyController.RegNeedItemButtonEvent(OnEvolutionNeedItemButtonClick);
        }

        /// <summary>
        /// 更新UI
        /// </summary>
        /// <param name="param"></param>
        protected override void UpdateDynamicDataToViewImpl(string param = "")
        {
            // All seven views are refreshed whatever the mode, so a later tab switch only changes
            // which frame group is visible.
            UpdateCardBaseDataToView();
            UpdateCardDetailDataToView();
            UpdateCardLinkDataToView();
            UpdateCardPassiveSkillDataToView();
            UpdateCardEnhanceDataToView();
            UpdateCardEvolutionDataToView();
            UpdateOverflyDataToView();

            // Applies the starting tab. Detail, enhance and evolution show the model; link info
            // and overfly hide it. No mode string opens the passive skill tab, which is reached
            // only by its button.
            if (this._mode == "DetailInfo")
            {
                this._baseController.SetFrameGroupForDetail();
                this._baseController.SetCardInfoTabSelected();
                this._charShowController.gameObject.SetActive(true);
            }
            else if (this._mode == "LinkInfo")
            {
                this._baseController.SetFrameGroupForLinkInfo();
                this._baseController.SetLinkInfoTabSelected();
                this._charShowController.gameObject.SetActive(false);
            }
            else if (this._mode == "Enhance")
            {
                this._baseController.SetFrameGroupForEnhance();
                this._baseController.SetEnhanceTabSelected();
                this._charShowController.gameObject.SetActive(true);
            }
            else if (this._mode == "Evolution")
            {
                this._baseController.SetFrameGroupForEvolution();
                this._baseController.SetEvolutionTabSelected();
                this._charShowController.gameObject.SetActive(true);
            }
            else if (this._mode == "Overfly")
            {
                this._baseController.SetFrameGroupForOverfly();
                this._baseController.SetOverflyTabSelected();
                this._charShowController.gameObject.SetActive(false);
            }
            // The show controller gets a map from the body model path to the instantiated model,
            // then is told to show that same key.
            Dictionary<string, GameObject> resource = new Dictionary<string, GameObject>();
            resource.Add(this._cardInfo.ConfAvatarInfo.BodyModelRes, this._characterModel);
            this._charShowController.Init(resource);
            this._charShowController.ShowCharacter(this._cardInfo.ConfAvatarInfo.BodyModelRes);
            // If a guide for this screen is set to start when the UI loads, it is launched with
            // callbacks that block and unblock this task's input. A one-time handler is queued to
            // pause the guide task on the next OnUserGuideEnd.
            ConfUserGuideData data = UserGuideUITask.QueryUserGuide(UserGuideUITask.GetLocationByUITaskName(typeof(CardInfoUITask).Name));
            if (data != null && data.IsActivateByUILoading)
            {
                UserGuideUITask.LaunchUserGuide(data, null, () => { this.BlockUIInput(); }, () => { this.UnblockUIInput(); });

                eventOnUserGuideEnd += () => { UITaskManager.Instance.PauseUITask(typeof(UserGuideUITask).Name); };
            }
        }

        /// <summary>
        /// Always true, so dynamic resources are marked for reload every time the base class asks.
        /// </summary>
        protected override bool IsNeedReloadDynamicRes()
        {
            return true;
        }

        /// <summary>
        /// Always true, so UpdateDynamicDataCacheImpl rebuilds the paths on every check, even for
        /// the same card.
        /// </summary>
        protected override bool IsNeedUpdateDynamicDataCache()
        {
            return true;
        }

        #endregion

        #region response onclick
        /// <summary>
        /// 点击后退按钮
        /// </summary>
        public void OnBackButtonClick()
        {
            UnityEngine.Debug.Log("CardInfoUITask::OnBackButtonClick");
            // Every handler opens with this check: it does nothing unless the task is Running and
            // boc is false. This keeps clicks from acting while loading, while paused or while
            // input is blocked.
            if (this.state != TaskState.Running || this.boc)
                return;

            CommonUtility.PMCommonUtility.PlaySoundWithID("CommonButton");
            // Ends any guide step queued for a click. A click-activated guide may start right
            // after.
            OnUserGuideEnd();

            // The task pauses and the enhance effect is reset and hidden before leaving, so a
            // running effect does not show on return.
            this.Pause();
            this._enhanceEffectController.Reset();
            this._baseController.HideEnhanceEffect();
            if (this._returnAction != null)
            {
                // The return action runs at most once; clearing it makes a second back press fall
                // through to the card list.
                this._returnAction();
                this._returnAction = null;
            }
            else
            {
                UITaskManager.Instance.StartUITask<CardListUITask>(typeof(CardListUITask).Name,
                    delegate (CardListUITask task)
                    {
                        // The fallback opens the card list in "CardList" mode with zero ids and no
                        // callbacks.
                        task.SetupForStart("CardList", 0, 0, false, null, null);
                    });
            }
        }
        /// <summary>
        /// 点击卡牌信息链接
        /// </summary>
        public void OnCardInfoTabButtonClick()
        {
            UnityEngine.Debug.Log("CardInfoUITask::OnCardInfoTabButtonClick");
            if (this.state != TaskState.Running || this.boc)
                return;
            CommonUtility.PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();
            // The detail tab shows the model again in case an earlier tab hid it.
            this._baseController.SetFrameGroupForDetail();
            this._baseController.SetCardInfoTabSelected();
            this._charShowController.gameObject.SetActive(true);
        }

        /// <summary>
        /// 点击连携信息链接
        /// </summary>
        public void OnLinkInfoTabButtonClick()
        {
            UnityEngine.Debug.Log("CardInfoUITask::OnLinkInfoTabButtonClick");
            if (this.state != TaskState.Running || this.boc)
                return;
            CommonUtility.PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();
            // The link info tab hides the model, matching the "LinkInfo" start mode.
            this._baseController.SetFrameGroupForLinkInfo();
            this._baseController.SetLinkInfoTabSelected();
            this._charShowController.gameObject.SetActive(false);
        }
        public void OnPassiveSkillTabButtonClick()
        {
            UnityEngine.Debug.Log("CardInfoUITask::OnPassiveSkillTabButtonClick");
            if (this.state != TaskState.Running || this.boc)
                return;
            CommonUtility.PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();
            // The passive skill tab hides the model too.
            this._baseController.SetFrameGroupForPassiveSkill();
            this._baseController.SetPassiveSkillTabSelected();
            this._charShowController.gameObject.SetActive(false);
        }
        /// <summary>
        /// 点击卡牌强化链接
        /// </summary>
        public void OnEnhanceTabButtonClick()
        {
            UnityEngine.Debug.Log("CardInfoUITask::OnEnhanceTabButtonClick");
            if (this.state != TaskState.Running || this.boc)
                return;
            CommonUtility.PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();
            // Enhance keeps the model visible, because a successful enhance plays LevelUpEffect on
            // it.
            this._baseController.SetFrameGroupForEnhance();
            this._baseController.SetEnhanceTabSelected();
            this._charShowController.gameObject.SetActive(true);
        }
        /// <summary>
        /// 点击卡牌进化链接
        /// </summary>
        public void OnEvolutionTabButtonClick()
        {
            UnityEngine.Debug.Log("CardInfoUITask::OnEvolutionTabButtonClick");
            if (this.state != TaskState.Running || this.boc)
                return;
            CommonUtility.PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();
            // The evolution tab also keeps the model visible.
            this._baseController.SetFrameGroupForEvolution();
            this._baseController.SetEvolutionTabSelected();
            this._charShowController.gameObject.SetActive(true);
        }

        public void OnOverflyTabButtonClick()
        {
            UnityEngine.Debug.Log("CardInfoUITask::OnOverflyTabButtonClick");
            if (this.state != TaskState.Running || this.boc)
                return;
            CommonUtility.PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();

            // Overfly opens only when the player's bjLevel reaches the configured level for the
            // overfly function. Otherwise the configured hint is shown and the tab stays as it is.
            ConfMainSceneUIFunctionLevelRequirement reqData = LogicDataHelper.ConfigDataLoader.GetMainSceneUIFunctionLevelRequirement(UIFunctionType.UIFunctionType_CardOverFly);
            if (GameClient.instance.playerContext.bjLevel < reqData.NeedLevel)
            {
                TipsBoxTask.Show(reqData.LowerLevelInfo, TipsBoxTask.TipType.ShowUntilFingerDown);
                return;
            }

            this._baseController.SetFrameGroupForOverfly();
            this._baseController.SetOverflyTabSelected();
            this._charShowController.gameObject.SetActive(false);
        }

        /// <summary>
        /// 点击修行按钮
        /// </summary>
        public void OnCultivationButtonClick()
        {
            UnityEngine.Debug.Log("CardInfoUITask::OnCultivationButtonClick");
            if (this.state != TaskState.Running || this.boc)
                return;
            CommonUtility.PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();

            // Cultivation checks its own function level, then opens the enhance tab.
            ConfMainSceneUIFunctionLevelRequirement reqData = LogicDataHelper.ConfigDataLoader.GetMainSceneUIFunctionLevelRequirement(UIFunctionType.UIFunctionType_Cultivation);
            if (GameClient.instance.playerContext.bjLevel < reqData.NeedLevel)
            {
                TipsBoxTask.Show(reqData.LowerLevelInfo, TipsBoxTask.TipType.ShowUntilFingerDown);
                return;
            }

            this._baseController.SetFrameGroupForEnhance();
            this._baseController.SetEnhanceTabSelected();
            this._charShowController.gameObject.SetActive(true);
        }
        /// <summary>
        /// 卡牌替换
        /// </summary>
        public void OnChangeCardButtonClick()
        {
            UnityEngine.Debug.Log("CardInfoUITask::OnChangeCardButtonClick");
            if (this.state != TaskState.Running || this.boc)
                return;
            CommonUtility.PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();

            // Changing a card is gated by its own function level. When the level is too low, the
            // task neither pauses nor leaves.
            ConfMainSceneUIFunctionLevelRequirement reqData = LogicDataHelper.ConfigDataLoader.GetMainSceneUIFunctionLevelRequirement(UIFunctionType.UIFunctionType_ChangeCard);
            if (GameClient.instance.playerContext.bjLevel < reqData.NeedLevel)
            {
                TipsBoxTask.Show(reqData.LowerLevelInfo, TipsBoxTask.TipType.ShowUntilFingerDown);
                return;
            }

            // The pause happens before the switch, so this task is paused whatever the action
            // type.
            this.Pause();
            switch (this._changeCardButtonActionType)
            {
                case "ChangeBattleTeamCard":
                    UITaskManager.Instance.StartUITask<CardListUITask>(
                    typeof(CardListUITask).Name,
                    delegate (CardListUITask task)
                    {
                        // Opens the card list in "ChangeCard" mode for this card and its battle
                        // team slot, looked up fresh in the player context. Its return callback
                        // opens BattleTeamUITask focused on this card, through the route chosen by
                        // _specialSrcTaskName.
                        task.SetupForStart("ChangeCard", this._cardInstanceId
                            , GameClient.instance.playerContext.GetClientCardInfoById(this._cardInstanceId).BattleTeamSlotIndex, true
                            , () =>
                            {
                                if (this._specialSrcTaskName != null)
                                {
                                    UITaskManager.Instance.StartUITask<BattleTeamUITask>(
                                        typeof(BattleTeamUITask).Name,
                                        delegate (BattleTeamUITask returnTask)
                                        {
                                            returnTask.SetupForStartByDaoChangChangeTeamSelfTeam(this._cardInstanceId, null, false, null, false, false, false);
                                        });
                                }
                                else
                                {
                                    UITaskManager.Instance.StartUITask<BattleTeamUITask>(
                                        typeof(BattleTeamUITask).Name,
                                        delegate (BattleTeamUITask returnTask)
                                        {
                                            returnTask.SetupForStartByNormalSelfTeam(this._cardInstanceId, null, false, null, false, false, false);
                                        });
                                }
                            }
                             , this._specialSrcTaskName);
                    });
                    break;
                case "ChangeAccompany":
                    UITaskManager.Instance.StartUITask<CardListUITask>(
                    typeof(CardListUITask).Name,
                    delegate (CardListUITask task)
                    {
                        // For "ChangeAccompany", both the slot index and the return focus come
                        // from the master card, not from this card.
                        task.SetupForStart("ChangeAccompany", this._cardInstanceId
                            , GameClient.instance.playerContext.GetClientCardInfoById(this._cardInfo.MasterCard.CardInstanceId).BattleTeamSlotIndex, true
                            , () =>
                            {
                                if (this._specialSrcTaskName != null)
                                {
                                    UITaskManager.Instance.StartUITask<BattleTeamUITask>(
                                        typeof(BattleTeamUITask).Name,
                                        delegate (BattleTeamUITask returnTask)
                                        {
                                            returnTask.SetupForStartByDaoChangChangeTeamSelfTeam(this._cardInfo.MasterCard.CardInstanceId, null, false, null, false, false, false);
                                        });
                                }
                                else
                                {
                                    UITaskManager.Instance.StartUITask<BattleTeamUITask>(
                                        typeof(BattleTeamUITask).Name,
                                        delegate (BattleTeamUITask returnTask)
                                        {
                                            returnTask.SetupForStartByNormalSelfTeam(this._cardInfo.MasterCard.CardInstanceId, null, false, null, false, false, false);
                                        });
                                }
                            }
                             , this._specialSrcTaskName);
                    });
                    break;
                default: break;
            }
        }

        /// <summary>
        /// 卡牌上阵处理函数（回调）
        /// </summary>
        public void OnJoinBattleTeamButtonClick()
        {
            UnityEngine.Debug.Log("CardInfoUITask::OnJoinBattleTeamButtonClick");
            if (this.state != TaskState.Running || this.boc)
                return;
            CommonUtility.PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();

            // The card must be found in the player context. A card missing from it stops the
            // handler after an error log.
            ClientCardInfo cardInfo = GameClient.instance.playerContext.GetClientCardInfoById(this._cardInstanceId);
            if (cardInfo == null)
            {
                UnityEngine.Debug.LogError("GetClientCardInfoById null"); return;
            }

            // _changeMode comes from SetupJoinBattleInfo. Any value other than the two matched
            // ones does nothing.
            if (this._changeMode == "ChangeCard")
            {
                this.DoChangeCardProcess();
            }
            else if (this._changeMode == "ChangeAccompany")
            {
                this.DoChangAccompanyProcess();
            }
        }

        /// <summary>
        /// Runs the player context's local check first; a nonzero reason code is turned into a tip
        /// and nothing is sent. At 0, input is blocked and the change request goes out. Its onStop
        /// unblocks input before branching, so both success and failure leave the screen usable.
        /// </summary>
        private void DoChangeCardProcess()
        {
            int reason = GameClient.instance.playerContext.CheckBattleTeamCardChange(this._srcCardIndex, this._srcCardInstanceId, this._cardInstanceId);
            if (reason != 0)
            {
                TipsBoxTask.Show(GameClient.instance.playerContext.GetReasonForCheckBattleTeamCardChange(reason), TipsBoxTask.TipType.ShowUntilFingerDown);
            }
            else
            {
                this.BlockUIInput();
                // The request carries the slot index, the instance id of the card being replaced
                // and this card's instance id.
                BattleTeamCardChangeNetTask cardChangeReq = new BattleTeamCardChangeNetTask(this._srcCardIndex, this._srcCardInstanceId, this._cardInstanceId);
                cardChangeReq.onStop += delegate (Task task)
                {
                    BattleTeamCardChangeNetTask cardChangeReqTask = task as BattleTeamCardChangeNetTask;
                    this.UnblockUIInput();
                    // On success this task pauses and BattleTeamUITask opens focused on the newly
                    // placed card. On failure a relogin or a generic network tip is shown.
                    if (cardChangeReqTask.isSuccess)
                    {
                        this.Pause();
                        if (this._specialSrcTaskName != null)
                        {
                            UITaskManager.Instance.StartUITask<BattleTeamUITask>(
                                                        typeof(BattleTeamUITask).Name,
                                                        delegate (BattleTeamUITask btTask)
                                                        {
                                                            btTask.SetupForStartByDaoChangChangeTeamSelfTeam(this._cardInstanceId, null, false, null, false, false, false);
                                                        });
                        }
                        else
                        {
                            UITaskManager.Instance.StartUITask<BattleTeamUITask>(
                                typeof(BattleTeamUITask).Name,
                                delegate (BattleTeamUITask btTask)
                                {
                                    btTask.SetupForStartByNormalSelfTeam(this._cardInstanceId, null, false, null, false, false, false);
                                });
                        }
                    }
                    else
                    {
                        if (cardChangeReqTask.isRelogin)
                        {
                            TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, TipsBoxTask.TipType.ShowUntilFingerDown);
                        }
                        else
                        {
                            TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, TipsBoxTask.TipType.ShowUntilFingerDown);
                        }
                    }
                };

                cardChangeReq.Start();
            }
        }

        /// <summary>
        /// Same flow for the accompany slot: check, block input, send, unblock, then branch. The
        /// reason text comes from GetReasonForCheckBattleTeamCardChange here as well.
        /// </summary>
        private void DoChangAccompanyProcess()
        {
            int reason = GameClient.instance.playerContext.CheckAccompanyCardChange(this._srcCardInstanceId, this._cardInstanceId);
            if (reason != 0)
            {
                TipsBoxTask.Show(GameClient.instance.playerContext.GetReasonForCheckBattleTeamCardChange(reason), TipsBoxTask.TipType.ShowUntilFingerDown);
            }
            else
            {
                this.BlockUIInput();
                BattleTeamChangeAccompanyCardNetTask cardChangeReq = new BattleTeamChangeAccompanyCardNetTask(this._srcCardIndex, this._srcCardInstanceId, this._cardInstanceId);
                cardChangeReq.onStop += delegate (Task task)
                {
                    BattleTeamChangeAccompanyCardNetTask cardChangeReqTask = task as BattleTeamChangeAccompanyCardNetTask;
                    this.UnblockUIInput();
                    if (cardChangeReqTask.isSuccess)
                    {
                        // The master card's id is read from battleTeamCardList after the request
                        // succeeds, so _srcCardIndex must be a valid index into that list.
                        ulong masterCardInsId = GameClient.instance.playerContext.battleTeamCardList[this._srcCardIndex].CardInstanceId;
                        this.Pause();
                        if (this._specialSrcTaskName != null)
                        {
                            UITaskManager.Instance.StartUITask<BattleTeamUITask>(
                                                        typeof(BattleTeamUITask).Name,
                                                        delegate (BattleTeamUITask btTask)
                                                        {
                                                            btTask.SetupForStartByDaoChangChangeTeamSelfTeam(masterCardInsId, null, false, null, false, false, false);
                                                        });
                        }
                        else
                        {
                            UITaskManager.Instance.StartUITask<BattleTeamUITask>(
                                typeof(BattleTeamUITask).Name,
                                delegate (BattleTeamUITask btTask)
                                {
                                    btTask.SetupForStartByNormalSelfTeam(masterCardInsId, null, false, null, false, false, false);
                                });
                        }
                    }
                    else
                    {
                        if (cardChangeReqTask.isRelogin)
                        {
                            TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, TipsBoxTask.TipType.ShowUntilFingerDown);
                        }
                        else
                        {
                            TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, TipsBoxTask.TipType.ShowUntilFingerDown);
                        }
                    }
                };

                cardChangeReq.Start();
            }
        }

        /// <summary>
        /// Opens the drop-source screen for this card's fragments. It uses the player's fragment
        /// info, or builds one from config when the player has none. The return callback starts a
        /// fresh CardInfoUITask for the same card.
        /// </summary>
        public void OnFindButtonClick()
        {
            UnityEngine.Debug.Log("CardInfoUITask::OnLockButtonClick");
            if (this.state != TaskState.Running || this.boc)
                return;
            CommonUtility.PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();

            ClientCardFragmentInfo fragmentInfo = GameClient.instance.playerContext.GetClientCardFragmentInfoById(this._cardInfo.CardId);
            if (fragmentInfo == null)
                fragmentInfo = new ClientCardFragmentInfo(this._cardInfo.ConfCardInfo);

            UITaskManager.Instance.StartUITask<LookForDropUITask>(
                           typeof(LookForDropUITask).Name, (task) =>
                           {
                               // The last argument is true only for cards above 2 stars: a 3-star
                               // card passes true, a 2-star card false.
                               task.SetupForStart(fragmentInfo, this, () =>
                               {
                                   UITaskManager.Instance.StartUITask<CardInfoUITask>(typeof(CardInfoUITask).Name, tempTask =>
                                   {
                                       // The restarted task keeps the buttons, return action, mode
                                       // and main-scene action, but is given a null special source
                                       // and the "ChangeBattleTeamCard" action type.
                                       tempTask.SetupOnStart(this._cardInfo, this._loadButtons, this._returnAction, this._mode, this._beforeReturnMainUIAction, null, "ChangeBattleTeamCard");
                                   });
                               }, null, (_cardInfo.Star > 2));
                           });
        }
        /// <summary>
        /// 卡牌上锁按钮处理函数（回调）
        /// </summary>
        public void OnLockButtonClick()
        {
            UnityEngine.Debug.Log("CardInfoUITask::OnLockButtonClick");
            if (this.state != TaskState.Running || this.boc)
                return;
            CommonUtility.PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();

            // Lock and unlock share SetCardLockState, which only differs in the requested flag.
            this.SetCardLockState(true);
        }
        /// <summary>
        /// 卡牌解锁按钮处理函数（回调）
        /// </summary>
        public void OnUnlockButtonClick()
        {
            UnityEngine.Debug.Log("CardInfoUITask::OnUnlockButtonClick");
            if (this.state != TaskState.Running || this.boc)
                return;
            CommonUtility.PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();

            this.SetCardLockState(false);
        }
        /// <summary>
        /// 角色显示区域点击响应函数
        /// </summary>
        public void OnCharacterShowClick(bool b)
        {
            UnityEngine.Debug.Log("CardInfoUITask::OnCharacterShowClick");
            if (this.state != TaskState.Running || this.boc)
                return;
            // The card is handed to the show controller before the animation starts. The sound is
            // stopped before the talk line plays, so lines from repeated clicks do not overlap.
            this._charShowController.CurrentClientCardInfo = this._cardInfo;
            this._charShowController.CharacterShowAnimation(PlayerContext.GetCardFightProcessType(this._cardInfo, -1));
            AudioManager.Instance.StopSound();
            AudioManager.Instance.PlaySound(PlayerContext.GetCardTalkSound(this._cardInfo));
        }
        /// <summary>
        /// Shared by the evolution and overfly material lists. Card entries do nothing; item
        /// entries open ItemInfoUITask with the item's config and this task's name.
        /// </summary>
        public void OnEvolutionNeedItemButtonClick(CardInfoUINeedItemSubController sender)
        {
            UnityEngine.Debug.Log("CardInfoUITask::OnEvolutionNeedItemButtonClick");
            if (this.state != TaskState.Running || this.boc)
                return;
            CommonUtility.PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();
            if (sender.ItemType == ItemType.ItemType_Card)
            {
            }
            else if (sender.ItemType == ItemType.ItemType_Item)
            {
                UITaskManager.Instance.StartUITask<ItemInfoUITask>(typeof(ItemInfoUITask).Name, task =>
                {
                    task.SetupForStart(LogicDataHelper.ConfigDataLoader.GetItemInfo(sender.ItemId), this.name);
                });
            }
        }
        /// <summary>
        /// Repeats the running and boc check, because it can be reached from both lock buttons.
        /// Input is blocked until the lock request ends.
        /// </summary>
        protected void SetCardLockState(bool isLock)
        {
            UnityEngine.Debug.Log("CardInfoUITask::SetCardLockState");
            if (this.state != TaskState.Running || this.boc)
                return;

            this.BlockUIInput();
            CardSetLockReqTask cardSetLockRequestTask = new CardSetLockReqTask(this._cardInstanceId, isLock);
            cardSetLockRequestTask.onStop += delegate (Task task)
            {
                this.UnblockUIInput();
                CardSetLockReqTask otask = task as CardSetLockReqTask;
                if (otask.isSuccess)
                {
                    // The lock icon and tip follow IsLock from the server reply, not the requested
                    // value.
                    _baseController.SetCardLock(otask.Msg.IsLock);
                    if (otask.Msg.IsLock)
                        TipsBoxTask.Show(
                            LogicDataHelper.ConfigDataLoader.GetStringTableInfo("CardInfoUI_LockCard").Value
                            , TipsBoxTask.TipType.ShowUntilFingerDown);
                    else
                        TipsBoxTask.Show(
                            LogicDataHelper.ConfigDataLoader.GetStringTableInfo("CardInfoUI_UnlockCard").Value
                            , TipsBoxTask.TipType.ShowUntilFingerDown);
                }
                else
                {
                    if (otask.isRelogin)
                    {
                        TipsBoxTask.Show(
                            LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value
                            , TipsBoxTask.TipType.ShowUntilFingerDown);
                    }
                    else
                    {
                        TipsBoxTask.Show(
                            LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value
                            , TipsBoxTask.TipType.ShowUntilFingerDown);
                    }
                }
            };

            cardSetLockRequestTask.Start();
        }

        /// <summary>
        /// Each click calls ShowCardSprit and flips isShowCardSprit. On the showing click, the
        /// model's active state is saved and the model hidden. On the next click that saved state
        /// is restored: if the model was visible it comes back, and if it was hidden (as on the
        /// link tab) it stays hidden.
        /// </summary>
        public void OnCardBGButtonClick()
        {
            UnityEngine.Debug.Log("CardInfoUITask :: OnCardBGSpriteClick");
            if (this.state != TaskState.Running || this.boc)
                return;

            CommonUtility.PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();
            this._baseController.ShowCardSprit();
            this.isShowCardSprit = !this.isShowCardSprit;
            if (this.isShowCardSprit)
            {
                characterActiveCache = this._charShowController.GetCharacterModeActive();
                this._charShowController.ShowAndHide(false);
            }
            else
            {
                this._charShowController.ShowAndHide(characterActiveCache);
            }

        }

        /// <summary>
        /// 返回主界面按钮处理函数（回调）
        /// </summary>
        public void OnMainSceneButtonClick()
        {
            UnityEngine.Debug.Log("CardInfoUITask::OnMainSceneButtonClick");
            if (this.state != TaskState.Running || this.boc)
                return;
            CommonUtility.PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();

            // Pauses first, then runs the one-time main-scene action, then starts MainSceneUITask
            // with no setup callback.
            this.Pause();
            if (this._beforeReturnMainUIAction != null)
            {
                this._beforeReturnMainUIAction();
                this._beforeReturnMainUIAction = null;
            }
            UITaskManager.Instance.StartUITask<MainSceneUITask>(typeof(MainSceneUITask).Name, null);
        }

        /// <summary>
        /// 开始卡牌进化处理函数（回调）
        /// </summary>
        public void OnStartEvolutionButtonClick()
        {
            // Blocks input, then checks in order: required level, required overfly level, max
            // evolution, game money, items and cards. Each failing check unblocks input and shows
            // its tip. A required level without a value skips its check; with a required level of
            // 30, a level-25 card is refused.
            UnityEngine.Debug.Log("CardInfoUITask::OnStartEvolutionButtonClick");
            if (this.state != TaskState.Running || this.boc)
                return;
            CommonUtility.PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();

            this.BlockUIInput();
            int? requireLevel = this._cardInfo.GetEvolutionNeedLevel();
            if (requireLevel.HasValue && this._cardInfo.Level < requireLevel.Value)
            {
                this.UnblockUIInput();
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("CardInfoUI_NeedHigherEnhanceLevel", string.Empty).Value, TipsBoxTask.TipType.ShowUntilFingerDown);
                return;
            }
            int? requireFlyLevel = this._cardInfo.GetEvolutionNeedOverFlyLevel();
            if (requireFlyLevel.HasValue && this._cardInfo.OverFlyLevel < requireFlyLevel.Value)
            {
                this.UnblockUIInput();
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("CardInfoUI_NeedHigherOverFlyLevel", string.Empty).Value, TipsBoxTask.TipType.ShowUntilFingerDown);
                return;
            }
            // Equality with GetCurrentMaxEvolutionLevel is what counts as fully evolved.
            if (this._cardInfo.EvolutionLevel == this._cardInfo.GetCurrentMaxEvolutionLevel())
            {
                this.UnblockUIInput();
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("CardInfoUI_ReachTopEvolution", string.Empty).Value, TipsBoxTask.TipType.ShowUntilFingerDown);
                return;
            }
            if (GameClient.instance.playerContext.gameMoney < this._cardInfo.GetEvolutionCostInfo().GameMoney)
            {
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("CardInfoUI_NeedMoreGameMoney", string.Empty).Value, TipsBoxTask.TipType.ShowUntilFingerDown);
                this.UnblockUIInput();
                return;
            }
            // The enough flags come from the last UpdateCardEvolutionDataToView, so they reflect
            // counts as of the last refresh.
            if (!this._hasEnoughItemForEvolution)
            {
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("CardInfoUI_NeedMoreItems", string.Empty).Value, TipsBoxTask.TipType.ShowUntilFingerDown);
                this.UnblockUIInput();
                return;
            }
            if (!this._hasEnoughCardForEvolution)
            {
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("CardInfoUI_NeedMoreCards", string.Empty).Value, TipsBoxTask.TipType.ShowUntilFingerDown);
                this.UnblockUIInput();
                return;
            }

            CardEvolutionReqTask cardAction = new CardEvolutionReqTask(this._cardInfo.CardInstanceId);
            cardAction.onStop += delegate (Task task)
            {
                this.UnblockUIInput();
                CardEvolutionReqTask cardActionTask = task as CardEvolutionReqTask;
                if (cardActionTask.isSuccess)
                {
                    //播放进化成功特效
                    CommonUtility.PMCommonUtility.PlaySoundWithID("CardEvolution");
                    // All views are read again from _cardInfo before the effect starts.
                    UpdateCardBaseDataToView();
                    UpdateCardDetailDataToView();
                    UpdateCardLinkDataToView();
                    UpdateCardPassiveSkillDataToView();
                    UpdateCardEnhanceDataToView();
                    UpdateCardEvolutionDataToView();
                    UpdateOverflyDataToView();

                    CardPassiveSkillDataEntry skillInfo = null;
                    // Looks for the skill whose unlockEvolution equals the new evolution level,
                    // meaning the one this step unlocked. The search uses a fresh
                    // GetPassiveSkillList, not the cached list. skillInfo stays null if no skill
                    // unlocks at this level.
                    foreach (CardPassiveSkillDataEntry item in this._cardInfo.GetPassiveSkillList())
                    {
                        if (item.unlockEvolution == this._cardInfo.EvolutionLevel)
                        {
                            skillInfo = item;
                            break;
                        }
                    }

                    SpriteInfo skillIcon = null;
                    if (skillInfo != null && !string.IsNullOrEmpty(skillInfo.skillIconPathUnLock))
                    {
                        // TryGetValue leaves the icon null if that sprite was not loaded.
                        this._spriteDict.TryGetValue(skillInfo.skillIconPathUnLock, out skillIcon);
                    }

                    SpriteInfo cardCutScene = null;
                    if (!string.IsNullOrEmpty(this._cutScenePath))
                    {
                        this._spriteDict.TryGetValue(this._cutScenePath, out cardCutScene);
                    }

                    // The evolution effect layer is pushed only now, and
                    // OnEvolutionEffectTouchAreaClick takes it off again.
                    SceneManager.instance.PushStack(this._evolutionEffectLayer);

                    this._evolutionEffectController.StartUIEffect(skillInfo, skillIcon, cardCutScene);
                }
                else
                {
                    Debug.LogError("card evolution action failed!");
                    if (cardActionTask.isRelogin)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, TipsBoxTask.TipType.ShowUntilFingerDown);
                    }
                    else
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, TipsBoxTask.TipType.ShowUntilFingerDown);
                    }
                }
            };

            cardAction.Start();
        }

        /// <summary>
        /// 开始卡牌强化处理函数（回调）
        /// </summary>
        public void OnStartEnhanceButtonClick()
        {
            // Enhance needs enough legacy points, and a bjLevel strictly above the card's level.
            // With bjLevel 20, a level-20 card is refused and a level-19 card passes. Every
            // refusal unblocks input before returning.
            UnityEngine.Debug.Log("CardInfoUITask::OnStartEnhanceButtonClick");
            if (this.state != TaskState.Running || this.boc)
                return;
            CommonUtility.PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();

            this.BlockUIInput();
            if (GameClient.instance.playerContext.legacyPoint < this._cardInfo.GetCurrentLevelUpNeedLegacy())
            {
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("CardInfoUI_NeedMoreLegacy", string.Empty).Value, TipsBoxTask.TipType.ShowUntilFingerDown);
                this.UnblockUIInput();
                return;
            }
            if (GameClient.instance.playerContext.bjLevel <= this._cardInfo.Level)
            {
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("CardInfoUI_NeedHigherBjLevel", string.Empty).Value, TipsBoxTask.TipType.ShowUntilFingerDown);
                this.UnblockUIInput();
                return;
            }
            
            // HP and attack are saved before the request, so the effect can show the gain once it
            // succeeds. A single enhance passes a level gain of 1.
            int lastHPMax = _cardInfo.HPMax;
            int lastAttact = _cardInfo.Attack;
            CardEnhanceReqTask cardAction = new CardEnhanceReqTask(this._cardInfo.CardInstanceId, false);
            cardAction.onStop += delegate (Task task)
            {
                this.UnblockUIInput();
                CardEnhanceReqTask cardActionTask = task as CardEnhanceReqTask;
                if (cardActionTask.isSuccess)
                {
                    //播放强化成功特效
                    CommonUtility.PMCommonUtility.PlaySoundWithID("CardEnhance");
                    this._baseController.SetEnhanceEffect(_cardInfo.Attack - lastAttact, _cardInfo.HPMax - lastHPMax, 1);
                    _charShowController.LevelUpEffect();
                    // Resumes the enhance effect, which OnBackButtonClick resets.
                    this._enhanceEffectController.Resume();

                    UpdateCardBaseDataToView();
                    UpdateCardDetailDataToView();
                    UpdateCardLinkDataToView();
                    UpdateCardPassiveSkillDataToView();
                    UpdateCardEnhanceDataToView();
                    UpdateCardEvolutionDataToView();
                    UpdateOverflyDataToView();
                }
                else
                {
                    Debug.LogError("card enhance action failed! ");
                    if (cardActionTask.isRelogin)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, TipsBoxTask.TipType.ShowUntilFingerDown);
                    }
                    else
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, TipsBoxTask.TipType.ShowUntilFingerDown);
                    }
                }
            };

            cardAction.Start();
        }

        /// <summary>
        /// 开始卡牌自动强化处理函数（回调）
        /// </summary>
        public void OnStartAutoEnhanceButtonClick()
        {
            // Same checks as a single enhance, but the request is sent with the auto flag set to
            // true.
            UnityEngine.Debug.Log("CardInfoUITask::OnStartAutoEnhanceButtonClick");
            if (this.state != TaskState.Running || this.boc)
                return;
            CommonUtility.PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();

            this.BlockUIInput();

            if (GameClient.instance.playerContext.legacyPoint < this._cardInfo.GetCurrentLevelUpNeedLegacy())
            {
                TipsBoxTask.Show(
                    LogicDataHelper.ConfigDataLoader.GetStringTableInfo("CardInfoUI_NeedMoreLegacy", string.Empty).Value
                    , TipsBoxTask.TipType.ShowUntilFingerDown);
                this.UnblockUIInput();
                return;
            }
            if (GameClient.instance.playerContext.bjLevel <= this._cardInfo.Level)
            {
                TipsBoxTask.Show(
                    LogicDataHelper.ConfigDataLoader.GetStringTableInfo("CardInfoUI_NeedHigherBjLevel", string.Empty).Value
                    , TipsBoxTask.TipType.ShowUntilFingerDown);
                this.UnblockUIInput();
                return;
            }

            int lastHPMax = _cardInfo.HPMax;
            int lastAttact = _cardInfo.Attack;
            // The level is saved too, because auto enhance can raise several levels: going from 10
            // to 14 passes a level gain of 4.
            int lastLevel = _cardInfo.Level;
            CardEnhanceReqTask cardAction = new CardEnhanceReqTask(this._cardInfo.CardInstanceId, true);
            cardAction.onStop += delegate (Task task)
            {
                this.UnblockUIInput();
                CardEnhanceReqTask cardActionTask = task as CardEnhanceReqTask;
                if (cardActionTask.isSuccess)
                {
                    //播放强化成功特效
                    CommonUtility.PMCommonUtility.PlaySoundWithID("CardEnhance");
                    _baseController.SetEnhanceEffect(_cardInfo.Attack - lastAttact, _cardInfo.HPMax - lastHPMax, _cardInfo.Level - lastLevel);
                    this._charShowController.LevelUpEffect();
                    UpdateCardBaseDataToView();
                    UpdateCardDetailDataToView();
                    UpdateCardLinkDataToView();
                    UpdateCardPassiveSkillDataToView();
                    UpdateCardEnhanceDataToView();
                    UpdateCardEvolutionDataToView();
                    UpdateOverflyDataToView();
                }
                else
                {
                    Debug.LogError("card auto enhance action failed! ");
                    if (cardActionTask.isRelogin)
                    {
                        TipsBoxTask.Show(
                            LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value
                            , TipsBoxTask.TipType.ShowUntilFingerDown);
                    }
                    else
                    {
                        TipsBoxTask.Show(
                            LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value
                            , TipsBoxTask.TipType.ShowUntilFingerDown);
                    }
                }
            };

            cardAction.Start();
        }

        /// <summary>
        /// The function-level check runs before input is blocked, so that early return needs no
        /// unblock. The later checks (max level, money, items, cards) each unblock before
        /// returning.
        /// </summary>
        public void OnStartOverflyButtonClick()
        {
            UnityEngine.Debug.Log("CardInfoUITask::OnStartOverflyButtonClick");
            if (this.state != TaskState.Running || this.boc)
                return;
            CommonUtility.PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();

            ConfMainSceneUIFunctionLevelRequirement reqData = LogicDataHelper.ConfigDataLoader.GetMainSceneUIFunctionLevelRequirement(UIFunctionType.UIFunctionType_CardOverFly);
            if (GameClient.instance.playerContext.bjLevel < reqData.NeedLevel)
            {
                TipsBoxTask.Show(reqData.LowerLevelInfo, TipsBoxTask.TipType.ShowUntilFingerDown);
                return;
            }

            this.BlockUIInput();
            if (this._cardInfo.OverFlyLevel == this._cardInfo.GetCurrentMaxOverFlyLevel())
            {
                this.UnblockUIInput();
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("CardInfoUI_ReachTopOverfly", string.Empty).Value, TipsBoxTask.TipType.ShowUntilFingerDown);
                return;
            }
            if (GameClient.instance.playerContext.gameMoney < this._cardInfo.GetOverflyCostInfo().GameMoney)
            {
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("CardInfoUI_NeedMoreGameMoney", string.Empty).Value, TipsBoxTask.TipType.ShowUntilFingerDown);
                this.UnblockUIInput();
                return;
            }
            if (!this._hasEnoughItemForOverfly)
            {
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("CardInfoUI_NeedMoreItems", string.Empty).Value, TipsBoxTask.TipType.ShowUntilFingerDown);
                this.UnblockUIInput();
                return;
            }
            if (!this._hasEnoughCardForOverfly)
            {
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("CardInfoUI_NeedMoreCards", string.Empty).Value, TipsBoxTask.TipType.ShowUntilFingerDown);
                this.UnblockUIInput();
                return;
            }

            int oldHp = _cardInfo.HPMax;
            int oldAttack = _cardInfo.Attack;
            int newHp;
            int newAttack;
            // The next level's HP and attack are read before the request, because the effect shows
            // gains from these values. With oldHp 1000 and newHp 1200, the effect receives +200.
            _cardInfo.GetNextOverFlyLevelProperties(out newHp, out newAttack);
            CardOverflyReqTask cardAction = new CardOverflyReqTask(this._cardInfo.CardInstanceId);
            cardAction.onStop += delegate (Task task)
            {
                this.UnblockUIInput();
                CardOverflyReqTask cardActionTask = task as CardOverflyReqTask;
                if (cardActionTask.isSuccess)
                {
                    //播放超飞成功特效
                    CommonUtility.PMCommonUtility.PlaySoundWithID("OverFly");
                    UpdateCardBaseDataToView();
                    UpdateCardDetailDataToView();
                    UpdateCardLinkDataToView();
                    UpdateCardPassiveSkillDataToView();
                    UpdateCardEnhanceDataToView();
                    UpdateCardEvolutionDataToView();
                    UpdateOverflyDataToView();

                    SpriteInfo cardCutScene = null;
                    if (!string.IsNullOrEmpty(this._cutScenePath))
                    {
                        this._spriteDict.TryGetValue(this._cutScenePath, out cardCutScene);
                    }
                    _overflyEffectController.SetPropertiesInfo(oldHp, newHp - oldHp, oldAttack, newAttack - oldAttack);
                    SceneManager.instance.PushStack(this._overflyEffectLayer);
                    // The effect gets the new overfly level and the template's cost-list count as
                    // the maximum, the same pair the overfly tab shows.
                    _overflyEffectController.StartUIEffect(this._cardInfo.OverFlyLevel, _cardInfo.confCardOverFlyTemplate.EvolutionCostIdList.Count, cardCutScene);
                }
                else
                {
                    Debug.LogError("card overfly action failed! ");
                    if (cardActionTask.isRelogin)
                    {
                        TipsBoxTask.Show(
                            LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value
                            , TipsBoxTask.TipType.ShowUntilFingerDown);
                    }
                    else
                    {
                        TipsBoxTask.Show(
                            LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value
                            , TipsBoxTask.TipType.ShowUntilFingerDown);
                    }
                }
            };

            cardAction.Start();
        }
        /// <summary>
        /// A tap on the overfly effect only takes its layer off the stack; the effect controller
        /// itself is left as is.
        /// </summary>
        private void OnOverflyEffectTouchAreaClick()
        {
            UnityEngine.Debug.Log("CardInfoUITask::OnOverflyEffectTouchAreaClick");
            if (this.state != TaskState.Running || this.boc)
                return;
            OnUserGuideEnd();

            SceneManager.instance.RemoveFromStack(this._overflyEffectLayer);

        }
        /// <summary>
        /// A tap on the evolution effect likewise only takes its layer off the stack.
        /// </summary>
        private void OnEvolutionEffectTouchAreaClick()
        {
            UnityEngine.Debug.Log("CardInfoUITask::OnEvolutionEffectTouchAreaClick");
            if (this.state != TaskState.Running || this.boc)
                return;
            OnUserGuideEnd();

            SceneManager.instance.RemoveFromStack(this._evolutionEffectLayer);
        }

        /// <summary>
        /// Holds handlers to run the next time a guide step ends. It is cleared after firing, and
        /// also on stop and pause.
        /// </summary>
        private event System.Action eventOnUserGuideEnd;
        /// <summary>
        /// Called at the start of almost every click handler. It first fires and clears queued
        /// handlers, which pause UserGuideUITask. Then, if this screen's guide starts on a click,
        /// it launches the guide and queues the next pause, so each click both ends one guide step
        /// and may begin the next.
        /// </summary>
        protected override void OnUserGuideEnd()
        {
            if (eventOnUserGuideEnd != null)
            {
                eventOnUserGuideEnd();
                eventOnUserGuideEnd = null;
            }

            ConfUserGuideData data = UserGuideUITask.QueryUserGuide(UserGuideUITask.GetLocationByUITaskName(typeof(CardInfoUITask).Name));
            if (data != null && data.IsActivateByUIClicked)
            {
                UserGuideUITask.LaunchUserGuide(data, null, () => { this.BlockUIInput(); }, () => { this.UnblockUIInput(); });
                eventOnUserGuideEnd += () => { UITaskManager.Instance.PauseUITask(typeof(UserGuideUITask).Name); };
            }
        }
        #endregion
    }
}
