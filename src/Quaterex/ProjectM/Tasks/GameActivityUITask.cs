/*
 * Runs the game activity screen as a UI task. It loads one sub-panel prefab for each activity that
 * is open now, attaches each panel to the main GameActivityUIController, and sends every button on
 * those panels to a handler here. The Collect methods choose the sprites and prefab paths to
 * fetch, OnDynamicResLoadFinished caches the loaded prefabs, and OnLoadResComplete uses those
 * prefabs to attach panels and draw the view. _mode holds the selected tab, which
 * UpdateDynamicDataToViewImpl corrects and refreshes, and OnTick redraws countdowns once a second.
 * Most handlers block input, start a net task and refresh the view in its onStop callback.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;


/// <summary>
/// GameActivityUITask
/// </summary>
namespace Quaterex.ProjectM.Tasks
{
    public class GameActivityUITask : UITaskBaseWithLoading
    {
        /// <summary>
        /// Every click handler returns early while this flag is true. It reads and writes the base
        /// field boc. OnActivityTabItemClick sets it during the cumulative-consume info request,
        /// and that request's onStop clears it. The forever-summon request's onStop also clears it.
        /// So while a request is pending, all guarded buttons ignore clicks.
        /// </summary>
        bool _toplayerBlock { get { return boc; } set { boc = value; } }
        #region beg UI icon path
        /// <summary>
        /// Asset paths of the sub-activity panel prefabs. CollectAllOthersResPathForLoadDynamicRes
        /// queues a path only when its activity is open and the matching prefab field below is
        /// still null. OnDynamicResLoadFinished uses the same string as its key into the
        /// loaded-asset table. Each path must therefore stay paired with its field and its open
        /// check in all three methods.
        /// </summary>
        private string _accumulatedRechargeUIPrefabPath = "Assets/ArtistAssets/Prefabs/UI/GameActivity/GameActivityAccumulatedRechargeUIPrefab.prefab";
        private string _firstRechargeUIPrefabPath = "Assets/ArtistAssets/Prefabs/UI/GameActivity/GameActivityFirstRechargeUIPrefab.prefab";
        private string _timeLimitedRechargeUIPrefabPath = "Assets/ArtistAssets/Prefabs/UI/GameActivity/GameActivityTimeLimitedGachaUIPrefab.prefab";
        private string _monthVIPUIPrefabPath = "Assets/ArtistAssets/Prefabs/UI/GameActivity/GameActivityMonthVIPUIPrefab.prefab";
        private string _biaojuProfitUIPrefabPath = "Assets/ArtistAssets/Prefabs/UI/GameActivity/GameActivityBiaojuProfitUIPrefab.prefab";
        private string _treasureHuntUIPrefabPath = "Assets/ArtistAssets/Prefabs/UI/GameActivity/GameActivityTreasureHuntUIPrefab.prefab";
        private string _fightPowerGiftUIPrefabPath = "Assets/ArtistAssets/Prefabs/UI/GameActivity/GameActivityFightPowerGiftUIPrefab.prefab";
        private string _dailyRechargeUIPrefabPath = "Assets/ArtistAssets/Prefabs/UI/GameActivity/GameActivityDailyRechargeUIPrefab.prefab";
        private string _cumulativeConsumeUIPrefabPath = "Assets/ArtistAssets/Prefabs/UI/GameActivity/GameActivityCumulativeConsumeUIPrefab.prefab";
        private string _remindActivityUIPrefabPath = "Assets/ArtistAssets/Prefabs/UI/GameActivity/GameActivityActivityRemindUIPrefab.prefab";
        private string _mysteryBussinessmanUIPrefabPath = "Assets/ArtistAssets/Prefabs/UI/GameActivity/GameActivityMysteryBussinessmanUIPrefab.prefab";
        private string _vipProfitUIPrefabPath = "Assets/ArtistAssets/Prefabs/UI/GameActivity/GameActivityVIPProfitUIPrefab.prefab";
        private string _shortTermRechargeUIPrefabPath = "Assets/ArtistAssets/Prefabs/UI/GameActivity/GameActivityShortTermRechargeActiveUIPrefab.prefab";

        #endregion end UI icon path
        #region beg UI widget member
        /// <summary>
        /// Cached panel prefabs, null until OnDynamicResLoadFinished finds them in a load result.
        /// Once one is set it is kept for the task's lifetime, so later collections skip its path.
        /// OnLoadResComplete passes it to AttachSubActivityUI.
        /// </summary>
        private GameObject _accumulatedRechargeUIPrefab = null;

        private GameObject _firstRechargeUIPrefab = null;

        private GameObject _timeLimitedRechargeUIPrefab = null;

        private GameObject _monthVIPUIPrefab = null;

        private GameObject _biaojuProfitUIPrefab = null;

        private GameObject _treasureHuntUIPrefab = null;

        private GameObject _fightPowerGiftUIPrefab = null;

        private GameObject _dailyRechargeUIPrefab = null;

        private GameObject _cumulativeConsumeUIPrefab = null;

        private GameObject _remindActivityUIPrefab = null;

        private GameObject _mysteryBussinessmanUIPrefab = null;

        private GameObject _vipProfitUIPrefab = null;
        private GameObject _shortTermRechargeUIPrefab = null;

        /// <summary>
        /// State for a single gacha draw. OnGachaClick fills these fields from the drawn card
        /// before it requests the atlases. OnGetOneFinished reads them back, sets each SpriteInfo's
        /// atlas and shows the card. They are shared fields, so they carry the card from the net
        /// callback to the load callback.
        /// </summary>
        private SpriteInfo getOneNormalSpriteInfo = null;
        private SpriteInfo getOneCutInSpriteInfo = null;
        private ClientCardInfo getOneCardInfo = null;
        /// <summary>
        /// Set by the draw-again button. It is cleared by OnGetOneFinished after one use, and also
        /// by OnResume. When true, the single-draw result uses the quick display instead of the
        /// full one.
        /// </summary>
        private bool isAgain = false;
        /// <summary>
        /// Results of a ten-card draw: the cards in the order the server listed them, and a map
        /// from atlas path to SpriteInfo. OnGachaClick clears and refills both, and
        /// OnGetTenFinished uses them once the atlases are loaded.
        /// </summary>
        private List<ClientCardInfo> tenGetCardInfoList = new List<ClientCardInfo>();
        private Dictionary<string, SpriteInfo> _TLGCardListSpriteInfoDict = new Dictionary<string, SpriteInfo>();

        #endregion end UI widget member
        #region beg member
        /// <summary>
        /// The tab to show. Callers set it with SetupForStartByCustomTabType before the task
        /// starts, and tab clicks change it. UpdateActivityModeAndButtons puts it back to Messhall
        /// whenever the chosen activity is closed.
        /// </summary>
        private GameActivityUIController.ActivityType _mode = GameActivityUIController.ActivityType.Messhall;
        /// <summary>
        /// One-shot request to lay out the tab grid again. SetupForStartUpdateTabItem sets it, and
        /// UpdateActivityModeAndButtons clears it right after passing it to the controller.
        /// </summary>
        private bool _isNeedUpdateRepositionTabItems = false;
        /// <summary>
        /// True from OnStart until the first view update. That update uses it once to decide
        /// whether to play the meal sound, then clears it.
        /// </summary>
        private bool _updateViewForStart = false;
        /// <summary>
        /// Time.time of the last countdown refresh. OnTick compares against it so refreshes happen
        /// at most once per second.
        /// </summary>
        private float _lastTickTime = 0;
        #endregion end member
        /// <summary>
        /// The task registers under its own type name. Every StartUITask&lt;GameActivityUITask&gt;
        /// call in this file looks it up by that same name.
        /// </summary>
        public GameActivityUITask()
            : base(typeof(GameActivityUITask).Name)
        {

        }
        #region beg event
        /// <summary>
        /// Holds the cleanup to run when the current user-guide step ends, which is pausing
        /// UserGuideUITask. OnUserGuideEnd runs it and then clears it. OnStop and OnPause discard
        /// it without running it.
        /// </summary>
        private event Action eventOnUserGuideEnd;
        #endregion end event

        /// <summary>
        /// Called on the task before it starts, as the item-detail, gold-check and summon callbacks
        /// below do, so it opens on a chosen tab. The first view update still checks the value
        /// against the open activities and may replace it with Messhall.
        /// </summary>
        public void SetupForStartByCustomTabType(GameActivityUIController.ActivityType mode)
        {
            _mode = mode;
        }
        /// <summary>
        /// Asks the next UpdateActivityModeAndButtons call to lay out the tab grid once.
        /// </summary>
        public void SetupForStartUpdateTabItem()
        {
            _isNeedUpdateRepositionTabItems = true;
        }

        protected override bool OnStart()
        {
            Debug.Log("GameActivityUITask::OnStart");

            // Marks the next view update as the first one since start, so that update can play the
            // meal sound.
            _updateViewForStart = true;

            bool bReturn = base.OnStart();

            return bReturn;
        }
        protected override void OnStop()
        {
            Debug.Log("GameActivityUITask::OnStop");

            // Drops any pending guide cleanup, so a stopped task does not pause the guide later.
            eventOnUserGuideEnd = null;
            base.OnStop();
        }
        protected override bool OnResume()
        {
            Debug.Log("GameActivityUITask::OnResume");
            // Clears the draw-again flag, so after a resume the next single draw starts with the
            // full display.
            isAgain = false;

            bool bReturn = base.OnResume();

            return bReturn;
        }
        protected override void OnPause()
        {
            Debug.Log("GameActivityUITask::OnPause");
            // As in OnStop, a paused task discards its pending guide cleanup without running it.
            eventOnUserGuideEnd = null;
            base.OnPause();
        }

        protected override void OnLoadResComplete()
        {
            Debug.Log("GameActivityUITask::OnLoadResComplete");

            // The controller is looked up and its own events are wired only once. Later reloads
            // reuse the cached _gameActivityUiCtrl, so these handlers are never subscribed twice.
            if (_gameActivityUiCtrl == null)
            {
                // The true argument makes the search include inactive children, so a hidden
                // controller is still found. If no controller exists at all, the method throws,
                // because nothing after this point can work without one.
                GameActivityUIController[] controllerArray = _uiLayer.GetComponentsInChildren<GameActivityUIController>(true);

                if (0 == controllerArray.Length)
                {
                    throw new Exception("GameActivityUIController can not find");
                }

                _gameActivityUiCtrl = controllerArray[0];

                _gameActivityUiCtrl.EventOnButtonMainSceneClick += new System.Action(OnUIMainUIButtonClick);
                _gameActivityUiCtrl.EventOnActivityTabItemClick += new Action<GameActivityUIController.ActivityType>(OnActivityTabItemClick);
                _gameActivityUiCtrl.MesshallUICtrl.EventOnButtonHaveLunchClick += new Action(OnHaveLunchButtonClick);
                _gameActivityUiCtrl.MesshallUICtrl.EventOnButtonHaveSupperClick += new Action(OnHaveSupperButtonClick);
            }

            // Each block below attaches a sub-panel only when its activity is open and its
            // controller does not exist yet, then wires that panel's events. The null check means
            // a repeated load adds no panel twice. The open check mirrors the one in
            // CollectAllOthersResPathForLoadDynamicRes. If the two disagree, the prefab field used
            // here would not have been loaded.
            PlayerContext playerCtx = GameClient.instance.playerContext;

            if (0 != playerCtx.RechargeActivityCtx.CurrentActivityId
                && _gameActivityUiCtrl.AccumulatedRechargeUICtrl == null)
            {
                _gameActivityUiCtrl.AttachSubActivityUI(_accumulatedRechargeUIPrefab, "GameActivityAccumulatedRechargeUIController");

                _gameActivityUiCtrl.AccumulatedRechargeUICtrl.EventOnButtonGoToRechargeClick += new Action(OnGoToRechargeButtonClick);
                _gameActivityUiCtrl.AccumulatedRechargeUICtrl.EventOnAccumulatedRechargeRewardItemClick += new Action<CommonDropItemUIController>(OnAccumulatedRechargeItemSpriteClick);
                _gameActivityUiCtrl.AccumulatedRechargeUICtrl.EventOnButtonGetRewardClick += new System.Action<int>(OnAccumulatedRechargeRewardButtonClick);

            }

            // The first-recharge panel is attached only while the recharge context's total is
            // zero. Once the player has recharged, it is no longer added on later loads.
            if (playerCtx.RechargeActivityCtx.TotalRechargeNum == 0
                && _gameActivityUiCtrl.FirstRechargeUICtrl == null)
            {
                _gameActivityUiCtrl.AttachSubActivityUI(_firstRechargeUIPrefab, "GameActivityFirstRechargeUIController");

                _gameActivityUiCtrl.FirstRechargeUICtrl.EventOnButtonGoToRechargeClick += new Action(OnGoToRechargeButtonClick);
                _gameActivityUiCtrl.FirstRechargeUICtrl.EventOnFirstRechargeBonusItemClick += new Action<int>(OnFirstRechargeBonusItemClick);
            }

            if (playerCtx.IsTimeLimitedGachaOpen
                && _gameActivityUiCtrl.TimeLimitedGachaUICtrl == null)
            {
                _gameActivityUiCtrl.AttachSubActivityUI(_timeLimitedRechargeUIPrefab, "GameActivityTimeLimitedGachaUIController");
                _gameActivityUiCtrl.TimeLimitedGachaUICtrl.EventOnSuperRareGachaOneGetButtonClick += new System.Action(OnSuperRareGachaOneGetButtonClick);
                _gameActivityUiCtrl.TimeLimitedGachaUICtrl.EventOnSuperRareGachaTenGetButtonClick += new System.Action(OnSuperRareGachaTenGetButtonClick);
                _gameActivityUiCtrl.TimeLimitedGachaUICtrl.EventOnOneGetAgainButtonClick += new Action(OnSuperRareGachaGetAgainButtonClick);
                _gameActivityUiCtrl.TimeLimitedGachaUICtrl.EventOnGachaGetConfirmClick += new Action(OnTimeLimitedGachaGetConfirmButtonClick);
                _gameActivityUiCtrl.TimeLimitedGachaUICtrl.EventOnSuperCardSpriteClick += new Action<ConfCardInfo>(OnSuperCardSpriteClick);
                _gameActivityUiCtrl.TimeLimitedGachaUICtrl.EventOnTLGRefreshButtonClick += new Action(OnTLGRefreshButtonClick);
                _gameActivityUiCtrl.TimeLimitedGachaUICtrl.RegScoreBonusBoxItemClickEvent(new Action<PveInstanceLevelsBoxItemController>(OnTLGScoreRewardBoxItemClick));
            }

            // The month VIP and Biaoju profit panels have no open check. They are attached on
            // every load where they are missing, matching their unconditional paths in the
            // collection step.
            if (_gameActivityUiCtrl.MonthVIPUICtrl == null)
            {
                _gameActivityUiCtrl.AttachSubActivityUI(_monthVIPUIPrefab, "GameActivityMonthVIPUIController");

                _gameActivityUiCtrl.MonthVIPUICtrl.EventOnMonthVIPGetBonus += new Action(OnMonthVIPGetBonus);
                _gameActivityUiCtrl.MonthVIPUICtrl.EventOnButtonGoToRechargeClick += new Action(OnGoToRechargeButtonClick);
            }

            if (_gameActivityUiCtrl.BiaojuProfitUICtrl == null)
            {
                _gameActivityUiCtrl.AttachSubActivityUI(_biaojuProfitUIPrefab, "GameActivityBiaoJuProfitUIController");

                _gameActivityUiCtrl.BiaojuProfitUICtrl.EventOnBiaoJuProfitGetItemAction += new Action<GameActivityBiaoJuProfitItemController>(OnProfitGetItemButtonClick);
            }

            if (playerCtx.IsTreasureHuntActive() && _gameActivityUiCtrl.TreasureHuntUICtrl == null)
            {
                _gameActivityUiCtrl.AttachSubActivityUI(_treasureHuntUIPrefab, "GameActivityTreasureHuntUIController");
                _gameActivityUiCtrl.TreasureHuntUICtrl.eventOnBeginButtonClick += new System.Action(OnBeginTreasureHuntButtonClick);
                _gameActivityUiCtrl.TreasureHuntUICtrl.eventOnRewardItemClick += new System.Action<ItemType, int>(OnTreasureHuntRewardItemClick);
            }

            if (playerCtx.IsOpenFightPowerGift && _gameActivityUiCtrl.FightPowerGiftUICtrl == null)
            {
                _gameActivityUiCtrl.AttachSubActivityUI(_fightPowerGiftUIPrefab, "GameActivityFightPowerGiftUIController");
                _gameActivityUiCtrl.FightPowerGiftUICtrl.EventOnFightPowerGiftButtonClick += new Action<int>(OnFightPowerGiftButtonClick);
                _gameActivityUiCtrl.FightPowerGiftUICtrl.EventOnFightPowerGiftItemSpriteClick += new Action<CommonDropItemUIController>(OnFightPowerGiftItemSpriteClick);
            }

            if (playerCtx.IsOpenDailyRechargeReward() && _gameActivityUiCtrl.DailyRechargeUICtrl == null)
            {
                _gameActivityUiCtrl.AttachSubActivityUI(_dailyRechargeUIPrefab, "GameActivityDailyRechargeUIController");
                _gameActivityUiCtrl.DailyRechargeUICtrl.EventOnDailyRechargeRewardButtonClick += new Action<int>(OnDailyRechargeRewardButtonClick);
                _gameActivityUiCtrl.DailyRechargeUICtrl.EventOnDailyRechargeRewardItemSpriteClick += new Action<CommonDropItemUIController>(OnDailyRechargeItemSpriteClick);
                _gameActivityUiCtrl.DailyRechargeUICtrl.EventOnGoToRechargeButtonClick += new Action(OnGoToRechargeButtonClick);
            }

            if (playerCtx.IsConsumeActivityOpen() && _gameActivityUiCtrl.CumulativeConsumeUICtrl == null)
            {
                _gameActivityUiCtrl.AttachSubActivityUI(_cumulativeConsumeUIPrefab, "GameActivityCumulativeConsumeUIController");
                _gameActivityUiCtrl.CumulativeConsumeUICtrl.EventOnButtonGetRewardClick += new Action<int>(OnCumulativeConsumeRewardButtonClick);
                _gameActivityUiCtrl.CumulativeConsumeUICtrl.EventOnCumulativeConsumeRewardItemClick += new Action<CommonDropItemUIController>(OnCumulativeConsumeItemSpriteClick);
                _gameActivityUiCtrl.CumulativeConsumeUICtrl.EventOnButtonGoToRechargeClick += new Action(OnGoToRechargeButtonClick);
            }

            if (playerCtx.IsRemindActivityOpen() && _gameActivityUiCtrl.RemindActivityUICtrl == null)
            {
                _gameActivityUiCtrl.AttachSubActivityUI(_remindActivityUIPrefab, "GameActivityActivityRemindUIController");
                _gameActivityUiCtrl.RemindActivityUICtrl.EventOnGoButtonClick += new Action<int>(OnRemindActivityButtonClick);
            }

            if (playerCtx.isOpenMysteryBussiness() && _gameActivityUiCtrl.MysteryBussinessmanUICtrl == null)
            {
                _gameActivityUiCtrl.AttachSubActivityUI(_mysteryBussinessmanUIPrefab, "GameActivityMysteryBussinessmanUIController");
                _gameActivityUiCtrl.MysteryBussinessmanUICtrl.EventOnEnterButtonClick += new Action(MysteryBussinessmanUICtrl_EventOnEnterButtonClick);
                _gameActivityUiCtrl.MysteryBussinessmanUICtrl.EventOnForeverButtonClick += new Action(MysteryBussinessmanUICtrl_EventOnForeverButtonClick);
            }

            if (playerCtx.IsOpenVIPProfit() && _gameActivityUiCtrl.VIPProfitUICtrl == null)
            {
                _gameActivityUiCtrl.AttachSubActivityUI(_vipProfitUIPrefab, "GameActivityVIPProfitGiftUIController");
                _gameActivityUiCtrl.VIPProfitUICtrl.eventOnVIPProfitFunctionBuyButtonClick += new Action(OnVIPProfitFunctionBuyButtonClick);
                _gameActivityUiCtrl.VIPProfitUICtrl.eventOnGItemMsgConfirmButtonClick += new Action(OnGItemMsgConfirmButtonClick);
                _gameActivityUiCtrl.VIPProfitUICtrl.eventOnRechargeButtonClick += new Action(OnGoToRechargeButtonClick);
            }
            if (playerCtx.ShortTermRechargeActivityCtx.CurrentActivityId != 0
                && _gameActivityUiCtrl.ShortTermRechargeUICtrl == null)
            {
                _gameActivityUiCtrl.AttachSubActivityUI(_shortTermRechargeUIPrefab, "GameActivityShortTermRechargeUIController");

                _gameActivityUiCtrl.ShortTermRechargeUICtrl.EventOnButtonGoToRechargeClick += new Action(OnGoToRechargeButtonClick);
                _gameActivityUiCtrl.ShortTermRechargeUICtrl.EventOnShortTermRechargeRewardItemClick += new Action<CommonDropItemUIController>(OnShortTermRechargeItemSpriteClick);
                _gameActivityUiCtrl.ShortTermRechargeUICtrl.EventOnButtonGetRewardClick += new System.Action<int>(OnShortTermRechargeRewardButtonClick);

            }
            // GetDepthInStack returns -1 when the layer is not on the scene stack. Pushing only in
            // that case keeps a reloaded layer from being pushed a second time.
            if (SceneManager.instance.GetDepthInStack(_uiLayer) == -1)
            {
                SceneManager.instance.PushStack(_uiLayer);
            }

            // The view is drawn only after every panel is attached, because the view update
            // reaches into the sub-panel controllers.
            UpdateDynamicDataToView();

            // Input is released only once the view shows current data.
            UnblockUIInput();
        }

        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            SceneManager sceneManager = SceneManager.instance;
            // Finds the GameActivityUI layer, or creates it from its resource path. The layer is
            // stored in _uiLayer, which OnLoadResComplete later searches for the controller.
            QuaterexScreenLayer layer = _uiLayer = sceneManager.FindOrCreateLayer("GameActivityUI", ScreenLayerType.UI, new string[] { ResourcePathHelper.GetResPath("GameActivityUI") });

            // The callback from the base is hooked to the layer's events. OnLayerLoadFinished
            // below only logs and forwards to the base.
            layer.events += OnLayerLoadFinished;
        }
        protected override void OnLayerLoadFinished(string layerName, string eventName, string param)
        {
            Debug.Log("GameActivityUITask::OnLayerLoadFinished");
            base.OnLayerLoadFinished(layerName, eventName, param);
        }
        protected override bool IsNeedReloadDynamicRes()
        {
            // Always answers yes to the base's reload query. The set of open activities can change
            // between visits, and the Collect methods below rebuild their lists from current
            // PlayerContext state each time they run.
            return true;
        }
        protected override bool IsNeedUpdateDynamicDataCache()
        {
            // No separate data cache is kept, so the cache update below is empty. The view reads
            // PlayerContext directly.
            return false;
        }
        protected override void UpdateDynamicDataCacheImpl()
        {

        }
        // 收集所有活动icon贴图资源到字典里
        protected override void CollectAllSpriteForLoadDynamicRes(Dictionary<string, SpriteInfo> spriteDict)
        {
            // Every block reads PlayerContext and follows the same pattern: it turns each reward
            // entry into a sprite path and adds that path once. The ContainsKey check is needed
            // because Dictionary.Add throws on a duplicate key, and different activities can
            // reward the same item. An empty path from a lookup is skipped.
            PlayerContext playerCtx = GameClient.instance.playerContext;

            //beg 首冲图片
            if (playerCtx.RechargeActivityCtx.TotalRechargeNum == 0)
            {
                // First-recharge rewards come from static config, not server data. The detail
                // lookup gives the icon path; the description and count flag it also returns are
                // not used here.
                var map = LogicDataHelper.ConfigDataLoader.GetFirstRechargeGfitBoxMap();
                foreach (var iter in map)
                {
                    string spritePath;
                    string description;
                    bool isShowCountTag = false;

                    ConfFirstRechargeGiftBox bonusBox = iter.Value;
                    PlayerContext.GetDetailFromItemIdAndType(bonusBox.ItemType, bonusBox.ItemId, out spritePath, out description, ref isShowCountTag);

                    if (!string.IsNullOrEmpty(spritePath) && !spriteDict.ContainsKey(spritePath))
                    {
                        spriteDict.Add(spritePath, new SpriteInfo(spritePath));
                    }
                }
            }
            //end 首冲图片

            //beg 累充
            if (playerCtx.RechargeActivityCtx.CurrentActivityId != 0)
            {
                // Each accumulated-recharge gift box sent by the server lists its contents, and
                // every entry adds its icon.
                foreach (RechargeActiveInfoAck.GiftBoxInfo activeItem in playerCtx.RechargeActivityCtx.ActiveGiftBoxInfoList)
                {
                    for (int i = 0; i < activeItem.BoxContent.Count; i++)
                    {
                        ProDropItemInfo itemInfo = activeItem.BoxContent[i];

                        string spritePath;
                        string countTag;
                        bool isShowCountTag = false;

                        PlayerContext.GetDetailFromDropItemInfo(itemInfo, out spritePath, out countTag, ref isShowCountTag);

                        if (!string.IsNullOrEmpty(spritePath) && !spriteDict.ContainsKey(spritePath))
                        {
                            spriteDict.Add(spritePath, new SpriteInfo(spritePath));
                        }
                    }
                }
            }
            //end 累充

            //beg 限时招募
            if (playerCtx.IsTimeLimitedGachaOpen)
            {
                // Card art for each card in the time-limited gacha pool. The card's picture config
                // supplies the normal picture path, which is used as the key.
                List<int> timeLimitedGachaCardList = playerCtx.TimeLimitedGachaCardList;
                foreach (int cardIdInt in timeLimitedGachaCardList)
                {
                    ConfCardInfo cardInfo = LogicDataHelper.ConfigDataLoader.GetCardInfo(cardIdInt);
                    ConfCardPictureInfo cardPictureInfo = LogicDataHelper.ConfigDataLoader.GetCardPictureInfo(cardInfo.CardPictureId);
                    SpriteInfo normalSpriteInfo = new SpriteInfo(cardPictureInfo.NormalPicRes);

                    if (!spriteDict.ContainsKey(cardPictureInfo.NormalPicRes))
                    {
                        spriteDict.Add(cardPictureInfo.NormalPicRes, normalSpriteInfo);
                    }
                }
            }

            //beg 月度vip
            List<ProDropItemInfo> bonusList = playerCtx.MonthVIPDailyBonus;
            // The month VIP bonus list is collected with no open check, matching the month VIP
            // panel, which is always attached.
            foreach (ProDropItemInfo itemInfo in bonusList)
            {
                string spritePath;
                string countTag;
                bool isShowCountTag = false;

                PlayerContext.GetDetailFromDropItemInfo(itemInfo, out spritePath, out countTag, ref isShowCountTag);

                if (!string.IsNullOrEmpty(spritePath) && !spriteDict.ContainsKey(spritePath))
                {
                    spriteDict.Add(spritePath, new SpriteInfo(spritePath));
                }
            }
            //end 月度vip

            //beg 藏宝
            if (!String.IsNullOrEmpty(playerCtx.treasureHuntContext.RewardItemIconPath) && !spriteDict.ContainsKey(playerCtx.treasureHuntContext.RewardItemIconPath))
            {
                // The treasure-hunt reward has a single icon path stored in its context. It is
                // added only when it is non-empty and not yet present.
                spriteDict.Add(playerCtx.treasureHuntContext.RewardItemIconPath, new SpriteInfo(playerCtx.treasureHuntContext.RewardItemIconPath));
            }

            //end 藏宝
            //beg 战力上升礼包
            if (playerCtx.IsOpenFightPowerGift)
            {
                // Fight power gifts list their static box contents by item type and id, so they
                // use the id-and-type lookup instead of the drop-item lookup.
                foreach (PlayerContext.FightPowerGiftInfo giftInfo in playerCtx.FightPowerGiftInfoList)
                {
                    foreach (StaticBoxContent content in giftInfo.ConfStaticBox.Content)
                    {
                        string spritePath;
                        string description;
                        bool isShowCount = false;
                        PlayerContext.GetDetailFromItemIdAndType(content.Type, content.Id, out spritePath, out description, ref isShowCount);
                        if (!string.IsNullOrEmpty(spritePath) && !spriteDict.ContainsKey(spritePath))
                        {
                            spriteDict.Add(spritePath, new SpriteInfo(spritePath));
                        }
                    }
                }
            }
            //end 战力上升礼包
            //beg 每日充值
            if (playerCtx.IsOpenDailyRechargeReward())
            {
                // Daily recharge gift contents, one icon per item in each reward box.
                foreach (var info in playerCtx.DailyRechargeActivityCtx.ActivityRewardBoxInfoList)
                {
                    for (int i = 0; i < info.GiftContent.Count; i++)
                    {
                        ProDropItemInfo itemInfo = info.GiftContent[i];

                        string spritePath;
                        string countTag;
                        bool isShowCountTag = false;

                        PlayerContext.GetDetailFromDropItemInfo(itemInfo, out spritePath, out countTag, ref isShowCountTag);

                        if (!string.IsNullOrEmpty(spritePath) && !spriteDict.ContainsKey(spritePath))
                        {
                            spriteDict.Add(spritePath, new SpriteInfo(spritePath));
                        }
                    }
                }
            }
            //end 每日充值
            //beg 累消
            if (playerCtx.IsConsumeActivityOpen())
            {
                // Cumulative consume gift contents, handled the same way as daily recharge.
                foreach (var item in playerCtx.ConsumeActivityCtx.ActivityGiftBoxInfoList)
                {
                    for (int i = 0; i < item.GiftContent.Count; i++)
                    {
                        ProDropItemInfo itemInfo = item.GiftContent[i];

                        string spritePath;
                        string countTag;
                        bool isShowCountTag = false;

                        PlayerContext.GetDetailFromDropItemInfo(itemInfo, out spritePath, out countTag, ref isShowCountTag);

                        if (!string.IsNullOrEmpty(spritePath) && !spriteDict.ContainsKey(spritePath))
                        {
                            spriteDict.Add(spritePath, new SpriteInfo(spritePath));
                        }
                    }
                }
            }
            //end 累消
            if (playerCtx.isOpenMysteryBussiness())
            {
                // Items on show at the mystery businessman, one icon per item.
                List<ProDropItemInfo> showList = GameClient.instance.playerContext.MysteryBussinessmanCtx.ShowItemList;
                foreach (var item in showList)
                {
                    string spritePath;
                    string countTag;
                    bool isShowCountTag = false;

                    PlayerContext.GetDetailFromDropItemInfo(item, out spritePath, out countTag, ref isShowCountTag);

                    if (!string.IsNullOrEmpty(spritePath) && !spriteDict.ContainsKey(spritePath))
                    {
                        spriteDict.Add(spritePath, new SpriteInfo(spritePath));
                    }
                }
            }
            if (playerCtx.IsOpenVIPProfit())//特权横幅界面
            {
                // Each VIP profit gift carries a single drop item. The gifts are first flattened
                // into a list of items, and then the usual lookup runs on each.
                List<ProDropItemInfo> giftItemList = new List<ProDropItemInfo>();
                foreach (var iter in GameClient.instance.playerContext.VIPProfitGiftList)
                {
                    giftItemList.Add(iter.GiftContent);
                }
                foreach (var itemInfo in giftItemList)
                {
                    string spritePath;
                    string countTag;
                    bool isShowCountTag = false;

                    PlayerContext.GetDetailFromDropItemInfo(itemInfo, out spritePath, out countTag, ref isShowCountTag);

                    if (!string.IsNullOrEmpty(spritePath) && !spriteDict.ContainsKey(spritePath))
                    {
                        spriteDict.Add(spritePath, new SpriteInfo(spritePath));
                    }
                }
            }


            //beg 短期累充
            if (playerCtx.ShortTermRechargeActivityCtx.CurrentActivityId != 0)
            {
                // Short-term recharge has its own context and gift box type. It uses the same
                // per-item lookup as accumulated recharge.
                foreach (ShortTermRechargeActiveInfoAck.GiftBoxInfo activeItem in playerCtx.ShortTermRechargeActivityCtx.ActiveGiftBoxInfoList)
                {
                    for (int i = 0; i < activeItem.BoxContent.Count; i++)
                    {
                        ProDropItemInfo itemInfo = activeItem.BoxContent[i];

                        string spritePath;
                        string countTag;
                        bool isShowCountTag = false;

                        PlayerContext.GetDetailFromDropItemInfo(itemInfo, out spritePath, out countTag, ref isShowCountTag);

                        if (!string.IsNullOrEmpty(spritePath) && !spriteDict.ContainsKey(spritePath))
                        {
                            spriteDict.Add(spritePath, new SpriteInfo(spritePath));
                        }
                    }
                }
            }
            //end 短期累充
        }

        // 收集活动UI预制件路径
        protected override void CollectAllOthersResPathForLoadDynamicRes(HashSet<string> resPaths)
        {
            // A path is queued only when its activity is open and its prefab is not cached yet, so
            // later visits do not load what is already held. Month VIP and Biaoju profit are
            // queued whenever they are missing. Example: on a first visit where only daily
            // recharge is open and the total recharge is not zero, the set gets the month VIP,
            // Biaoju profit and daily recharge paths.
            PlayerContext playerCtx = GameClient.instance.playerContext;
            if (0 != playerCtx.RechargeActivityCtx.CurrentActivityId
                && _accumulatedRechargeUIPrefab == null
                && !resPaths.Contains(_accumulatedRechargeUIPrefabPath))
            {
                resPaths.Add(_accumulatedRechargeUIPrefabPath);
            }

            if (playerCtx.RechargeActivityCtx.TotalRechargeNum == 0
                && _firstRechargeUIPrefab == null
                && !resPaths.Contains(_firstRechargeUIPrefabPath))
            {
                resPaths.Add(_firstRechargeUIPrefabPath);
            }

            if (playerCtx.IsTimeLimitedGachaOpen
                && _timeLimitedRechargeUIPrefab == null
                && !resPaths.Contains(_timeLimitedRechargeUIPrefabPath))
            {
                resPaths.Add(_timeLimitedRechargeUIPrefabPath);
            }

            if (_monthVIPUIPrefab == null
                && !resPaths.Contains(_monthVIPUIPrefabPath))
            {
                resPaths.Add(_monthVIPUIPrefabPath);
            }

            if (_biaojuProfitUIPrefab == null
                && !resPaths.Contains(_biaojuProfitUIPrefabPath))
            {
                resPaths.Add(_biaojuProfitUIPrefabPath);
            }

            if (playerCtx.IsTreasureHuntActive()
                && _treasureHuntUIPrefab == null
                && !resPaths.Contains(_treasureHuntUIPrefabPath))
            {
                resPaths.Add(_treasureHuntUIPrefabPath);
            }

            if (playerCtx.IsOpenFightPowerGift
                && _fightPowerGiftUIPrefab == null
                && !resPaths.Contains(_fightPowerGiftUIPrefabPath))
            {
                resPaths.Add(_fightPowerGiftUIPrefabPath);
            }

            if (playerCtx.IsOpenDailyRechargeReward()
                && _dailyRechargeUIPrefab == null
                && !resPaths.Contains(_dailyRechargeUIPrefabPath))
            {
                resPaths.Add(_dailyRechargeUIPrefabPath);
            }

            if (playerCtx.IsConsumeActivityOpen()
                && _cumulativeConsumeUIPrefab == null
                && !resPaths.Contains(_cumulativeConsumeUIPrefabPath))
            {
                resPaths.Add(_cumulativeConsumeUIPrefabPath);
            }

            if (playerCtx.IsRemindActivityOpen()
                && _remindActivityUIPrefab == null
                && !resPaths.Contains(_remindActivityUIPrefabPath))
            {
                resPaths.Add(_remindActivityUIPrefabPath);
            }

            if (playerCtx.isOpenMysteryBussiness()
                && _mysteryBussinessmanUIPrefab == null
                && !resPaths.Contains(_mysteryBussinessmanUIPrefabPath))
            {
                resPaths.Add(_mysteryBussinessmanUIPrefabPath);
            }

            if (playerCtx.IsOpenVIPProfit()
                && _vipProfitUIPrefab == null
                && !resPaths.Contains(_vipProfitUIPrefabPath))
            {
                resPaths.Add(_vipProfitUIPrefabPath);
            }

            if (playerCtx.ShortTermRechargeActivityCtx.CurrentActivityId != 0
                && _shortTermRechargeUIPrefab == null
                && !resPaths.Contains(_shortTermRechargeUIPrefabPath))
            {
                resPaths.Add(_shortTermRechargeUIPrefabPath);
            }
        }
        // 响应加载活动prefab资源完毕事件
        protected override void OnDynamicResLoadFinished(Task task)
        {
            // The loaded assets are on the LoadAssetsTask. For any other task type the method
            // logs, leaves every prefab unset and returns without calling the base.
            LoadAssetsTask loadTask = task as LoadAssetsTask;
            if (loadTask == null)
            {
                Debug.LogError("Unexpected task.");
                return;
            }

            // Each block mirrors one condition in CollectAllOthersResPathForLoadDynamicRes and
            // copies the loaded asset into its field. If a lookup fails, asset stays null, the
            // field stays null, and the next collection asks for that path again.
            PlayerContext playerCtx = GameClient.instance.playerContext;
            if (0 != playerCtx.RechargeActivityCtx.CurrentActivityId
                && _accumulatedRechargeUIPrefab == null)
            {
                UnityEngine.Object asset = null;
                if (!loadTask.loadedAssets.TryGetValue(_accumulatedRechargeUIPrefabPath, out asset))
                {
                    Debug.LogError("can not load res " + _accumulatedRechargeUIPrefabPath);
                }
                // This assigns even after a failed lookup. asset is null in that case, so the
                // field remains null, the same result as the blocks that use else.
                _accumulatedRechargeUIPrefab = asset as GameObject;
            }

            //beg 短期冲值
            if (playerCtx.ShortTermRechargeActivityCtx.CurrentActivityId != 0
                && _shortTermRechargeUIPrefab == null)
            {
                UnityEngine.Object asset = null;
                if (!loadTask.loadedAssets.TryGetValue(_shortTermRechargeUIPrefabPath, out asset))
                {
                    Debug.LogError("can not load res " + _shortTermRechargeUIPrefabPath);
                }
                _shortTermRechargeUIPrefab = asset as GameObject;
            }
            //end 短期冲值

            if (playerCtx.RechargeActivityCtx.TotalRechargeNum == 0
                && _firstRechargeUIPrefab == null)
            {
                UnityEngine.Object asset = null;
                if (!loadTask.loadedAssets.TryGetValue(_firstRechargeUIPrefabPath, out asset))
                {
                    Debug.LogError("can not load res " + _firstRechargeUIPrefabPath);
                }
                else
                {
                    _firstRechargeUIPrefab = asset as GameObject;
                }
            }

            if (playerCtx.IsTimeLimitedGachaOpen
                && _timeLimitedRechargeUIPrefab == null)
            {
                UnityEngine.Object asset = null;
                if (!loadTask.loadedAssets.TryGetValue(_timeLimitedRechargeUIPrefabPath, out asset))
                {
                    Debug.LogError("can not load res " + _timeLimitedRechargeUIPrefabPath);
                }
                else
                {
                    _timeLimitedRechargeUIPrefab = asset as GameObject;
                }
            }

            if (_monthVIPUIPrefab == null)
            {
                UnityEngine.Object asset = null;
                if (!loadTask.loadedAssets.TryGetValue(_monthVIPUIPrefabPath, out asset))
                {
                    Debug.LogError("can not load res " + _monthVIPUIPrefabPath);
                }
                else
                {
                    _monthVIPUIPrefab = asset as GameObject;
                }
            }

            if (_biaojuProfitUIPrefab == null)
            {
                UnityEngine.Object asset = null;
                if (!loadTask.loadedAssets.TryGetValue(_biaojuProfitUIPrefabPath, out asset))
                {
                    Debug.LogError("can not load res " + _biaojuProfitUIPrefabPath);
                }
                else
                {
                    _biaojuProfitUIPrefab = asset as GameObject;
                }
            }

            if (playerCtx.IsTreasureHuntActive() && _treasureHuntUIPrefab == null)
            {
                UnityEngine.Object asset = null;
                if (!loadTask.loadedAssets.TryGetValue(_treasureHuntUIPrefabPath, out asset))
                {
                    Debug.LogError("can not load res " + _treasureHuntUIPrefabPath);
                }
                else
                {
                    _treasureHuntUIPrefab = asset as GameObject;
                }
            }

            if (playerCtx.IsOpenFightPowerGift
                && _fightPowerGiftUIPrefab == null)
            {
                UnityEngine.Object asset = null;
                if (!loadTask.loadedAssets.TryGetValue(_fightPowerGiftUIPrefabPath, out asset))
                {
                    Debug.LogError("can not load res " + _fightPowerGiftUIPrefabPath);
                }
                else
                {
                    _fightPowerGiftUIPrefab = asset as GameObject;
                }
            }

            if (playerCtx.IsOpenDailyRechargeReward() && _dailyRechargeUIPrefab == null)
            {
                UnityEngine.Object asset = null;
                if (!loadTask.loadedAssets.TryGetValue(_dailyRechargeUIPrefabPath, out asset))
                {
                    Debug.LogError("can not load res " + _dailyRechargeUIPrefabPath);
                }
                else
                {
                    _dailyRechargeUIPrefab = asset as GameObject;
                }
            }

            if (playerCtx.IsConsumeActivityOpen() && _cumulativeConsumeUIPrefab == null)
            {
                UnityEngine.Object asset = null;
                if (!loadTask.loadedAssets.TryGetValue(_cumulativeConsumeUIPrefabPath, out asset))
                {
                    Debug.LogError("can not load res " + _cumulativeConsumeUIPrefabPath);
                }
                else
                {
                    _cumulativeConsumeUIPrefab = asset as GameObject;
                }
            }
            if (playerCtx.IsRemindActivityOpen() && _remindActivityUIPrefab == null)
            {
                UnityEngine.Object asset = null;
                if (!loadTask.loadedAssets.TryGetValue(_remindActivityUIPrefabPath, out asset))
                {
                    Debug.LogError("can not load res " + _remindActivityUIPrefabPath);
                }
                else
                {
                    _remindActivityUIPrefab = asset as GameObject;
                }
            }

            if (playerCtx.isOpenMysteryBussiness() && _mysteryBussinessmanUIPrefab == null)
            {
                UnityEngine.Object asset = null;
                if (!loadTask.loadedAssets.TryGetValue(_mysteryBussinessmanUIPrefabPath, out asset))
                {
                    Debug.LogError("can not load res " + _mysteryBussinessmanUIPrefabPath);
                }
                else
                {
                    _mysteryBussinessmanUIPrefab = asset as GameObject;
                }
            }

            if (playerCtx.IsOpenVIPProfit() && _vipProfitUIPrefab == null)
            {
                UnityEngine.Object asset = null;
                if (!loadTask.loadedAssets.TryGetValue(_vipProfitUIPrefabPath, out asset))
                {
                    Debug.LogError("can not load res " + _vipProfitUIPrefabPath);
                }
                else
                {
                    _vipProfitUIPrefab = asset as GameObject;
                }
            }

            // The base is called last, once every prefab field has been filled from this load.
            base.OnDynamicResLoadFinished(task);
        }

        protected override void UpdateDynamicDataToViewImpl(string param = "")
        {
            // Runs first so that _mode already names an open activity before the mode switch and
            // the per-tab refresh below.
            UpdateActivityModeAndButtons();
            if (_gameActivityUiCtrl.CurrMode != _mode)
            {
                // Panels are switched only when the mode actually changed.
                _gameActivityUiCtrl.SwitchMode(_mode);
            }
            PlayerContext playerCtx = GameClient.instance.playerContext;
            // Only the selected tab's panel is refreshed; the others update when they are chosen.
            // Most cases also set that tab's new-event tag from PlayerContext. Most also pass the
            // shared sprite dictionary built by CollectAllSpriteForLoadDynamicRes, whose atlases
            // the panels draw from.
            switch (_mode)
            {
                case GameActivityUIController.ActivityType.Messhall:
                    _gameActivityUiCtrl.MesshallTabItem.ShowNewEventTag(playerCtx.HasNewTag_Messhall());

                    _gameActivityUiCtrl.MesshallUICtrl.UpdateMesshallInfo();
                    break;

                case GameActivityUIController.ActivityType.AccumulatedRecharge:
                    _gameActivityUiCtrl.AccumulatedRechargeTabItem.ShowNewEventTag(playerCtx.HasNewTag_TotalRecharge());

                    _gameActivityUiCtrl.AccumulatedRechargeUICtrl.UpdateRechargeInfo(_spriteDict);
                    break;

                //beg 短期累充
                case GameActivityUIController.ActivityType.ShortTermRecharge:
                    _gameActivityUiCtrl.ShortTermRechargeTabItem.ShowNewEventTag(playerCtx.HasNewTag_ShortTermRecharge());
                    _gameActivityUiCtrl.ShortTermRechargeUICtrl.UpdateShortTermRechargeInfo(_spriteDict);
                    break;
                //end 短期累充

                case GameActivityUIController.ActivityType.FirstRecharge:
                    _gameActivityUiCtrl.FirstRechargeUICtrl.UpdateFirstRechargeInfo(_spriteDict);
                    break;

                case GameActivityUIController.ActivityType.TimeLimitedGacha:
                    // The gacha tab shows its tag while free draws remain. For example, a count of
                    // 1 shows it and a count of 0 hides it.
                    _gameActivityUiCtrl.TimeLimitedGachaTabItem.ShowNewEventTag(playerCtx.TimeLimitedGachaCountLeft > 0);
                    _gameActivityUiCtrl.TimeLimitedGachaUICtrl.UpdateTimeLimitedGachaState(_spriteDict);
                    break;

                case GameActivityUIController.ActivityType.MonthVIP:
                    _gameActivityUiCtrl.MonthVIPTabItem.ShowNewEventTag(playerCtx.HasNewTag_MonthVIP());

                    _gameActivityUiCtrl.MonthVIPUICtrl.UpdateMonthVIPInfo(_spriteDict);
                    break;

                case GameActivityUIController.ActivityType.BiaoJuProfit:
                    _gameActivityUiCtrl.BiaojuProfitUICtrl.UpdateBiaoJuProfitInfo(10);
                    break;

                case GameActivityUIController.ActivityType.TreasureHunt:
                    _gameActivityUiCtrl.TreasureHuntUICtrl.UpdateTreasureHuntInfo(_spriteDict);
                    break;

                case GameActivityUIController.ActivityType.FightPowerGift:
                    // Gift states are brought in line with current fight power before the panel
                    // redraws from them.
                    UpdateFightPoweGiftInfoState();
                    _gameActivityUiCtrl.FightPowerGiftTabItem.gameObject.SetActive(true);
                    _gameActivityUiCtrl.FightPowerGiftUICtrl.UpdateFightPowerGiftInfo(_spriteDict);
                    break;

                case GameActivityUIController.ActivityType.DailyRecharge:
                    _gameActivityUiCtrl.DailyRechargeTabItem.gameObject.SetActive(true);
                    _gameActivityUiCtrl.DailyRechargeUICtrl.UpdateDailyRechargeInfo(_spriteDict);
                    break;

                case GameActivityUIController.ActivityType.CumulativeConsume:
                    _gameActivityUiCtrl.CumulativeConsumeTabItem.gameObject.SetActive(true);
                    _gameActivityUiCtrl.CumulativeConsumeUICtrl.UpdateConsumeInfo(_spriteDict);
                    break;

                case GameActivityUIController.ActivityType.RemindActivity:
                    _gameActivityUiCtrl.RemindActivityTabItem.gameObject.SetActive(true);
                    _gameActivityUiCtrl.RemindActivityUICtrl.UpdateRemindActivityInfo(playerCtx.RemindActivityCtx.RemindActivityInfoList);
                    break;

                case GameActivityUIController.ActivityType.MysteryBussinessman:
                    _gameActivityUiCtrl.MysteryBussinessmanTabItem.ShowNewEventTag(false);
                    _gameActivityUiCtrl.MysteryBussinessmanUICtrl.gameObject.SetActive(true);
                    _gameActivityUiCtrl.MysteryBussinessmanUICtrl.UpdateGetItemAndInfo(_spriteDict);
                    break;
                case GameActivityUIController.ActivityType.VIPProfit:
                    _gameActivityUiCtrl.VIPProfitUICtrl.gameObject.SetActive(true);
                    // The VIP profit panel always shows current gold and a default title first.
                    // The branches below then choose the price, the level text and the button
                    // state according to the stage the player can buy.
                    _gameActivityUiCtrl.VIPProfitUICtrl.SetCurrMoney(GameClient.instance.playerContext.goldMoney);
                    _gameActivityUiCtrl.VIPProfitUICtrl.SetTitleExplainInfo(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_VIPProfitTitleTipsInfo").Value);
                    // First branch: the player can buy the first stage. It shows the first-stage
                    // gold cost and VIP level, with the level put into the localized format
                    // string.
                    if (GameClient.instance.playerContext.IsEnoughToBuyFirstStageGift())
                    {
                        int needGoldMony = LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_VIPProfitFirstStageQualificateCost).Value;
                        int needVIPlevel = LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_VIPProfitFirstStageVIPNeed).Value;
                        _gameActivityUiCtrl.VIPProfitUICtrl.SetNeedVIPLevelLabelValid(true);
                        _gameActivityUiCtrl.VIPProfitUICtrl.SetBuyButtonValid(true);
                        _gameActivityUiCtrl.VIPProfitUICtrl.SetBuyPriceNumber(needGoldMony);
                        _gameActivityUiCtrl.VIPProfitUICtrl.SetTitleExplainInfo(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_VIPProfitBuyFirstStageInfo").Value);
                        _gameActivityUiCtrl.VIPProfitUICtrl.SetNeedVIPLevelInfo(string.Format(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_VIPProfitNeedVIPLevelInfo").Value, needVIPlevel.ToString()));

                    }
                    else if (GameClient.instance.playerContext.IsEnoughToBuySecondStageGift())
                    {
                        // Second branch: the player can buy the second stage. The layout is the
                        // same, using the second-stage cost and VIP level constants.
                        int needGoldMony = LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_VIPProfitSecondStageQualificateCost).Value;
                        int needVIPlevel = LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_VIPProfitSecondStageVIPNeed).Value;
                        _gameActivityUiCtrl.VIPProfitUICtrl.SetNeedVIPLevelLabelValid(true);
                        _gameActivityUiCtrl.VIPProfitUICtrl.SetBuyButtonValid(true);
                        _gameActivityUiCtrl.VIPProfitUICtrl.SetBuyPriceNumber(needGoldMony);
                        _gameActivityUiCtrl.VIPProfitUICtrl.SetTitleExplainInfo(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_VIPProfitBuyFirstStageInfo").Value);
                        _gameActivityUiCtrl.VIPProfitUICtrl.SetNeedVIPLevelInfo(string.Format(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_VIPProfitNeedVIPLevelInfo").Value, needVIPlevel.ToString()));
                    }
                    else if (GameClient.instance.playerContext.SecondStageVIP)
                    {
                        // The player already holds the second stage, so the level label and buy
                        // button are turned off.
                        _gameActivityUiCtrl.VIPProfitUICtrl.SetNeedVIPLevelLabelValid(false);
                        _gameActivityUiCtrl.VIPProfitUICtrl.SetBuyButtonValid(false);
                        _gameActivityUiCtrl.VIPProfitUICtrl.SetTitleExplainInfo(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_VIPProfitBuySecondStageInfo").Value);
                    }
                    else
                    {
                        // Neither stage can be bought right now, so the buy controls are turned
                        // off.
                        _gameActivityUiCtrl.VIPProfitUICtrl.SetNeedVIPLevelLabelValid(false);
                        _gameActivityUiCtrl.VIPProfitUICtrl.SetBuyButtonValid(false);
                        _gameActivityUiCtrl.VIPProfitUICtrl.SetTitleExplainInfo(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_VIPProfitBuyFirstStageInfo").Value);
                    }
                    // The list shows only the gifts still left to claim. Each item's button is
                    // wired to OnVIPProfitItemGetButtonClick.
                    _gameActivityUiCtrl.VIPProfitUICtrl.UpdateProfitItemList(GameClient.instance.playerContext.GetResidualVIPProfitGiftList(), _spriteDict, OnVIPProfitItemGetButtonClick);
                    break;
                default:
                    break;
            }

            // After the tab-specific work, the controller recomputes the new-event tags across all
            // tabs.
            _gameActivityUiCtrl.UpdateNewEventTag();

            // On the first view update after start only, the meal sound plays if the messhall tab
            // opens while it has a new tag.
            if (_updateViewForStart)
            {
                _updateViewForStart = false;

                if (_mode == GameActivityUIController.ActivityType.Messhall
                    && GameClient.instance.playerContext.HasNewTag_Messhall())
                {
                    PMCommonUtility.PlaySoundWithID("TakeFood");
                }
            }
            // A user guide registered for this task's location starts here if its data says it
            // starts when the UI loads. Its two callbacks block and unblock input. Pausing
            // UserGuideUITask is queued in eventOnUserGuideEnd for the next OnUserGuideEnd.
            ConfUserGuideData userGuideData =UserGuideUITask.QueryUserGuide(UserGuideUITask.GetLocationByUITaskName(typeof(GameActivityUITask).Name));
            if (userGuideData != null && userGuideData.IsActivateByUILoading)
            {
                UserGuideUITask.LaunchUserGuide(userGuideData, null, delegate
                {
                    BlockUIInput();
                }, delegate
                {
                    UnblockUIInput();
                });

                eventOnUserGuideEnd += delegate
                {
                    UITaskManager.Instance.PauseUITask("UserGuideUITask");
                };
            }
        }

        private void UpdateFightPoweGiftInfoState()
        {
            // Syncs gift states with fight power. A state of 0 becomes 2 once fight power reaches
            // the gift's threshold, and a state of 2 goes back to 0 when fight power drops below
            // it. Any other state is left as it is. Example: with a threshold of 4000, fight power
            // 5000 turns 0 into 2, and fight power 3000 turns 2 back into 0.
            int fightPower = GameClient.instance.playerContext.fightPower;
            foreach (PlayerContext.FightPowerGiftInfo info in GameClient.instance.playerContext.FightPowerGiftInfoList)
            {
                if (fightPower >= info.ConfPlayerFightPowerGift.FightPower)
                {
                    if (info.State == 0)
                    {
                        info.State = 2;
                    }
                }
                else if(info.State == 2)
                {
                    info.State = 0;
                }
            }
        }

        private void UpdateActivityModeAndButtons()
        {
            PlayerContext playerCtx = GameClient.instance.playerContext;

            // Each tab is enabled according to its activity's open check. When _mode names a
            // closed activity, it falls back to Messhall. Messhall, month VIP and Biaoju profit
            // are always enabled, so Messhall is always a valid fallback.
            _gameActivityUiCtrl.EnableTabButton(GameActivityUIController.ActivityType.Messhall, true);

            // First recharge stays available only while MallRechargeNumTotal is zero. Once that
            // total is non-zero, a selected first-recharge tab is replaced by Messhall.
            _gameActivityUiCtrl.EnableTabButton(GameActivityUIController.ActivityType.FirstRecharge, playerCtx.MallRechargeNumTotal == 0);
            if (0 != playerCtx.MallRechargeNumTotal
                && _mode == GameActivityUIController.ActivityType.FirstRecharge)
            {
                _mode = GameActivityUIController.ActivityType.Messhall;
            }

            _gameActivityUiCtrl.EnableTabButton(GameActivityUIController.ActivityType.AccumulatedRecharge, 0 != playerCtx.RechargeActivityCtx.CurrentActivityId);
            if (0 == playerCtx.RechargeActivityCtx.CurrentActivityId
                && _mode == GameActivityUIController.ActivityType.AccumulatedRecharge)
            {
                _mode = GameActivityUIController.ActivityType.Messhall;
            }

            _gameActivityUiCtrl.EnableTabButton(GameActivityUIController.ActivityType.TimeLimitedGacha, playerCtx.IsTimeLimitedGachaOpen);
            if (!playerCtx.IsTimeLimitedGachaOpen
                && _mode == GameActivityUIController.ActivityType.TimeLimitedGacha)
            {
                _mode = GameActivityUIController.ActivityType.Messhall;
            }

            _gameActivityUiCtrl.EnableTabButton(GameActivityUIController.ActivityType.MonthVIP, true);
            _gameActivityUiCtrl.EnableTabButton(GameActivityUIController.ActivityType.BiaoJuProfit, true);

            _gameActivityUiCtrl.EnableTabButton(GameActivityUIController.ActivityType.TreasureHunt, playerCtx.IsTreasureHuntActive());
            if (!playerCtx.IsTreasureHuntActive()
                && _mode == GameActivityUIController.ActivityType.TreasureHunt)
            {
                _mode = GameActivityUIController.ActivityType.Messhall;
            }

            _gameActivityUiCtrl.EnableTabButton(GameActivityUIController.ActivityType.FightPowerGift, playerCtx.IsOpenFightPowerGift);
            if (!playerCtx.IsOpenFightPowerGift
                && _mode == GameActivityUIController.ActivityType.FightPowerGift)
            {
                _mode = GameActivityUIController.ActivityType.Messhall;
            }

            _gameActivityUiCtrl.EnableTabButton(GameActivityUIController.ActivityType.DailyRecharge, playerCtx.IsOpenDailyRechargeReward());
            if (!playerCtx.IsOpenDailyRechargeReward()
                && _mode == GameActivityUIController.ActivityType.DailyRecharge)
            {
                _mode = GameActivityUIController.ActivityType.Messhall;
            }

            _gameActivityUiCtrl.EnableTabButton(GameActivityUIController.ActivityType.CumulativeConsume, playerCtx.IsConsumeActivityOpen());
            if (!playerCtx.IsConsumeActivityOpen()
                && _mode == GameActivityUIController.ActivityType.CumulativeConsume)
            {
                _mode = GameActivityUIController.ActivityType.Messhall;
            }
            _gameActivityUiCtrl.EnableTabButton(GameActivityUIController.ActivityType.RemindActivity, playerCtx.IsRemindActivityOpen());
            if (!playerCtx.IsRemindActivityOpen()
                && _mode == GameActivityUIController.ActivityType.RemindActivity)
            {
                _mode = GameActivityUIController.ActivityType.Messhall;
            }

            _gameActivityUiCtrl.EnableTabButton(GameActivityUIController.ActivityType.MysteryBussinessman, playerCtx.isOpenMysteryBussiness());
            if (!playerCtx.isOpenMysteryBussiness()
                && _mode == GameActivityUIController.ActivityType.MysteryBussinessman)
            {
                _mode = GameActivityUIController.ActivityType.Messhall;
            }
			
            // For VIP profit only the tab is toggled; _mode is not changed here.
            _gameActivityUiCtrl.EnableTabButton(GameActivityUIController.ActivityType.VIPProfit, playerCtx.IsOpenVIPProfit());

            //beg 短期冲值
            _gameActivityUiCtrl.EnableTabButton(GameActivityUIController.ActivityType.ShortTermRecharge, 0 != playerCtx.ShortTermRechargeActivityCtx.CurrentActivityId);
            if (0 == playerCtx.ShortTermRechargeActivityCtx.CurrentActivityId
                && _mode == GameActivityUIController.ActivityType.ShortTermRecharge)
            {
                _mode = GameActivityUIController.ActivityType.Messhall;
            }
            //end 短期冲值

            _gameActivityUiCtrl.RepositionTabItemsGrid(_isNeedUpdateRepositionTabItems);
            // Cleared after use, so each request lays out the grid only once.
            _isNeedUpdateRepositionTabItems = false;
        }

        protected override bool OnTick()
        {
            // Time.time counts seconds since startup, and a refresh runs once a full second has
            // passed. Example: with the last refresh at 10.0, a tick at 10.6 does nothing and a
            // tick at 11.0 refreshes.
            float curTime = Time.time;
            if (curTime - _lastTickTime >= 1.0f)
            {
                // While the controller is missing, _lastTickTime does not advance, so the first
                // tick after the controller appears refreshes at once.
                if (_gameActivityUiCtrl != null)
                {
                    switch (_mode)
                    {
                        case GameActivityUIController.ActivityType.DailyRecharge:
                            // On the activity's last day, the countdown runs to the actual end
                            // time. On any earlier day it runs to the next midnight by server
                            // time. Example: at 14:00 on a day before the end day, the timer
                            // targets 00:00 of the following day.
                            DateTime ctime = GameClient.instance.playerContext.CurrentServerTime;
                            DateTime today = ctime.Date;
                            if (today.CompareTo(GameClient.instance.playerContext.DailyRechargeActivityCtx.ActivityEndTime.Date) == 0)
                            {
                                _gameActivityUiCtrl.DailyRechargeUICtrl.SetCountDownTimer(GameClient.instance.playerContext.GetCountDownTimeString(GameClient.instance.playerContext.DailyRechargeActivityCtx.ActivityEndTime));//当天最后一天
                            }
                            else
                            {
                                _gameActivityUiCtrl.DailyRechargeUICtrl.SetCountDownTimer(GameClient.instance.playerContext.GetCountDownTimeString(GameClient.instance.playerContext.CurrentServerTime.Date.AddDays(1)));
                            }
                            break;

                        //beg 累充
                        case GameActivityUIController.ActivityType.AccumulatedRecharge:
                            {
                                _gameActivityUiCtrl.AccumulatedRechargeUICtrl.SetRechargeCountDownTime(GameClient.instance.playerContext.GetCountDownTimeString(GameClient.instance.playerContext.RechargeActivityCtx.ActivityEndTime));
                            }
                            break;
                        //end 累充

                        case GameActivityUIController.ActivityType.CumulativeConsume:
                            _gameActivityUiCtrl.CumulativeConsumeUICtrl.SetConsumeCountDownTime(GameClient.instance.playerContext.GetCountDownTimeString(GameClient.instance.playerContext.ConsumeActivityCtx.ActivityEndTime));
                            break;

                        case GameActivityUIController.ActivityType.MysteryBussinessman:
                            _gameActivityUiCtrl.MysteryBussinessmanUICtrl.SetTimeOutLabel();
                            break;

                        //beg 短期冲值
                        case GameActivityUIController.ActivityType.ShortTermRecharge:
                            {
                                _gameActivityUiCtrl.ShortTermRechargeUICtrl.SetRechargeCountDownTime(GameClient.instance.playerContext.GetCountDownTimeString(GameClient.instance.playerContext.ShortTermRechargeActivityCtx.ActivityEndTime));
                            }
                            break;
                        //end 短期冲值
                        default:
                            break;
                    }

                    _lastTickTime = curTime;
                }
            }

            return true;
        }

        // 响应返回按钮的点击
        protected override void OnUIMainUIButtonClick()
        {
            // The same guard as in every handler: clicks are ignored while the top-layer flag is
            // set or the task is not running.
            if (_toplayerBlock || state != TaskState.Running)
                return;

            PMCommonUtility.PlaySoundWithID("CommonButton");

            // Ends any pending guide step before leaving. The task is then paused rather than
            // stopped, so it can be resumed.
            OnUserGuideEnd();
            Pause();
            UITaskManager.Instance.StartUITask<MainSceneUITask>(typeof(MainSceneUITask).Name);
        }
        // 响应tab item点击事件
        private void OnActivityTabItemClick(GameActivityUIController.ActivityType type)
        {
            if (_toplayerBlock || state != TaskState.Running)
                return;

            PMCommonUtility.PlaySoundWithID("CommonButton");

            OnUserGuideEnd();

            // The treasure hunt and fight power gift tabs also require the player's bjLevel to
            // reach the configured level. If it does not, the configured low-level text is shown
            // and the tab stays as it was.
            switch (type)
            {
                case GameActivityUIController.ActivityType.TreasureHunt:
                    {
                        ConfMainSceneUIFunctionLevelRequirement requireInfo = LogicDataHelper.ConfigDataLoader.GetMainSceneUIFunctionLevelRequirement(UIFunctionType.UIFunctionType_Treasure);
                        if (GameClient.instance.playerContext.bjLevel < requireInfo.NeedLevel)
                        {
                            TipsBoxTask.Show(requireInfo.LowerLevelInfo, TipsBoxTask.TipsType.OnlyYes);
                            return;
                        }
                        break;
                    }
                case GameActivityUIController.ActivityType.FightPowerGift:
                    {
                        ConfMainSceneUIFunctionLevelRequirement requireInfo = LogicDataHelper.ConfigDataLoader.GetMainSceneUIFunctionLevelRequirement(UIFunctionType.UIFunctionType_FightPowerGift);
                        if (GameClient.instance.playerContext.bjLevel < requireInfo.NeedLevel)
                        {
                            TipsBoxTask.Show(requireInfo.LowerLevelInfo, TipsBoxTask.TipsType.OnlyYes);
                            return;
                        }
                        break;
                    }
            }

            // Clicking the tab that is already selected does nothing more.
            if (_mode == type)
            {
                return;
            }
            _mode = type;
            // The cumulative-consume tab fetches fresh data first. _toplayerBlock stays true until
            // the reply arrives, so other clicks are ignored meanwhile. On failure, a relogin or a
            // generic tip is shown and the view is not refreshed.
            if (type == GameActivityUIController.ActivityType.CumulativeConsume)
            {
                _toplayerBlock = true;
                CumulativeConsumeInfoReqNetTask netTask = new CumulativeConsumeInfoReqNetTask();
                netTask.onStop += delegate(Task task)
                {
                    _toplayerBlock = false;
                    CumulativeConsumeInfoReqNetTask onStopNetTask = task as CumulativeConsumeInfoReqNetTask;
                    if (!onStopNetTask.isSuccess)
                    {
                        if (onStopNetTask.isRelogin)
                        {
                            TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, TipsBoxTask.TipsType.OnlyYes);
                        }
                        else
                        {
                            TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, TipsBoxTask.TipsType.OnlyYes);
                        }
                        return;
                    }
                    UpdateDynamicDataAndView();
                };
                netTask.Start();
            }
            else
            {
                // Other tabs refresh from the data already held.
                UpdateDynamicDataAndView();
            }
        }

        protected override void OnUserGuideEnd()
        {
            // The queued cleanup runs first and is then cleared, so the previous guide step's
            // pause happens exactly once.
            if (eventOnUserGuideEnd != null)
            {
                eventOnUserGuideEnd();
                eventOnUserGuideEnd = null;
            }

            // After that, a guide step that starts on a UI click may launch. It queues its own
            // cleanup in the same way as the one started on loading.
            ConfUserGuideData userGuideData = UserGuideUITask.QueryUserGuide(UserGuideUITask.GetLocationByUITaskName(typeof(GameActivityUITask).Name));
            if (userGuideData != null && userGuideData.IsActivateByUIClicked)
            {
                UserGuideUITask.LaunchUserGuide(userGuideData, null, delegate
                {
                    BlockUIInput();
                }, delegate
                {
                    UnblockUIInput();
                });

                eventOnUserGuideEnd += delegate
                {
                    UITaskManager.Instance.PauseUITask("UserGuideUITask");
                };
            }
        }

        protected GameActivityUIController _gameActivityUiCtrl
        {
            // The controller is stored in the base's _uiCtrl. The getter casts it with as, so it
            // gives null when nothing is stored or the stored object is of another type.
            get { return _uiCtrl as GameActivityUIController; }
            set { _uiCtrl = value; }
        }
        /// <summary>
        /// Claims one Biaoju profit entry. The sender item carries the entry's data and shows its
        /// own claimed state.
        /// </summary>
        protected void OnProfitGetItemButtonClick(GameActivityBiaoJuProfitItemController sender)
        {
            if (_toplayerBlock || state != TaskState.Running)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();
            // The level and already-claimed checks run locally first. The server checks again, and
            // its result codes lead to the same two tips.
            if (sender.ProfitData.NeedLevel > GameClient.instance.playerContext.bjLevel)
            {
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("BiaoJuProfitGetLevelNotEnough").Value, TipsBoxTask.TipsType.OnlyYes);
                return;
            }
            if (sender.isGotReward)
            {
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("BiaoJuProfitGetFinished").Value, TipsBoxTask.TipsType.OnlyYes);
                return;
            }
            BlockUIInput();
            PlayerLevelProfitGetReqNetTask netTask = new PlayerLevelProfitGetReqNetTask(sender.ProfitData.Index);
            netTask.onStop += delegate(Task task)
            {
                UnblockUIInput();
                PlayerLevelProfitGetReqNetTask onStopNetTask = task as PlayerLevelProfitGetReqNetTask;
                if (onStopNetTask.isSuccess)
                {
                    // On success, the item is marked claimed and the tab tag is recomputed. A gold
                    // reward item with the entry's gold amount is built for the reward screen.
                    sender.SetRewardGetState(1);
                    _gameActivityUiCtrl.BiaoJuProfitTabItem.ShowNewEventTag(GameClient.instance.playerContext.HasNewTag_BiaoJuProfit());
                    ProDropItemInfo itemInfo = new ProDropItemInfo();
                    itemInfo.Type = (int)Quaterex.ProjectM.Config.ItemType.ItemType_GoldMoney;
                    itemInfo.Num = sender.ProfitData.GoldMoneyNum;
                    UITaskManager.Instance.StartUITask<GetItemUITask>(typeof(GetItemUITask).Name, delegate(GetItemUITask getItemTask)
                    {
                        GetItemUITask actualTask = getItemTask;
                        List<ProDropItemInfo> itemGetList = new List<ProDropItemInfo>();
                        itemGetList.Add(itemInfo);
                        actualTask.SetupForStart(itemGetList);
                    });
                }
                else
                {
                    if (onStopNetTask.isRelogin)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, TipsBoxTask.TipsType.OnlyYes);
                        return;
                    }
                    // With no reply message, only the generic failure tip can be shown. Otherwise
                    // the Result code picks the tip: -1 shows the already-claimed text and -2 the
                    // level-too-low text.
                    if (null == onStopNetTask.Msg)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, TipsBoxTask.TipsType.OnlyYes);
                        return;
                    }
                    if (onStopNetTask.Msg.Result == -1)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("BiaoJuProfitGetFinished").Value, TipsBoxTask.TipsType.OnlyYes);
                    }
                    else if (onStopNetTask.Msg.Result == -2)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("BiaoJuProfitGetLevelNotEnough").Value, TipsBoxTask.TipsType.OnlyYes);
                    }
                    else
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, TipsBoxTask.TipsType.OnlyYes);
                    }
                }
            };

            netTask.Start();
        }
        /// <summary>
        /// Claims a cumulative-consume reward. achieveNum is passed through from the panel to the
        /// request.
        /// </summary>
        private void OnCumulativeConsumeRewardButtonClick(int achieveNum)
        {
            Debug.Log("GameActivityUITask::OnCumulativeConsumeRewardButtonClick");
            if (_toplayerBlock || state != TaskState.Running)
                return;
            // Input stays blocked until the request stops; onStop re-enables it as its first step.
            BlockUIInput();
            OnUserGuideEnd();

            CumulativeConsumeRewardReqNetTask netTask = new CumulativeConsumeRewardReqNetTask(achieveNum);
            netTask.onStop += delegate(Task task)
            {
                UnblockUIInput();

                CumulativeConsumeRewardReqNetTask onStopNetTask = task as CumulativeConsumeRewardReqNetTask;
                // On success, the returned content is shown on the reward screen and the data and
                // view are refreshed. On failure, Result -1 shows the already-claimed tip, -2 the
                // not-enough-consumption tip, and anything else a retry tip.
                if (onStopNetTask.isSuccess)
                {
                    UITaskManager.Instance.StartUITask<GetItemUITask>(typeof(GetItemUITask).Name, delegate(GetItemUITask getItemTask)
                    {
                        getItemTask.SetupForStart(onStopNetTask.Msg.Content);
                    });
                    UpdateDynamicDataAndView();
                }
                else
                {
                    if (onStopNetTask.Msg.Result == -1)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_AlreadyGotBonus", "GameActivityUI_AlreadyGotBonus").Value, TipsBoxTask.TipsType.OnlyYes);
                    }
                    else if (onStopNetTask.Msg.Result == -2)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_NotEnoughConsume", "GameActivityUI_NotEnoughConsume").Value, TipsBoxTask.TipsType.OnlyYes);
                    }
                    else
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRetry", "NetTaskFailRetry").Value, TipsBoxTask.TipsType.OnlyYes);
                    }
                }

            };
            netTask.Start();
        }
        private void OnCumulativeConsumeItemSpriteClick(CommonDropItemUIController ctr)
        {
            Debug.Log("GameActivityUITask::OnCumulativeConsumeItemSpriteClick");
            if (_toplayerBlock || state != TaskState.Running)
                return;
            PMCommonUtility.PlaySoundWithID("CommonButton");
            // The callback passed with the item detail restarts this task with the
            // cumulative-consume tab preset.
            UITaskManager.ShowProDropItem(ctr.DropItemInfo, delegate
            {
                UITaskManager.Instance.StartUITask<GameActivityUITask>(typeof(GameActivityUITask).Name,
                    delegate(GameActivityUITask returnTask)
                    {
                        returnTask.SetupForStartByCustomTabType(GameActivityUIController.ActivityType.CumulativeConsume);
                    }
                );
            });
        }

        /// <summary>
        /// Claims a daily recharge reward. The flow and codes match the consume reward, except that
        /// -2 shows the not-enough-recharge tip.
        /// </summary>
        private void OnDailyRechargeRewardButtonClick(int achieveNum)
        {
            Debug.Log("GameActivityUITask::OnDailyRechargeRewardButtonClick");
            if (_toplayerBlock || state != TaskState.Running)
                return;
            BlockUIInput();
            OnUserGuideEnd();

            DailyRechargeRewardReqNetTask netTask = new DailyRechargeRewardReqNetTask(achieveNum);
            netTask.onStop += delegate(Task task)
            {
                UnblockUIInput();

                DailyRechargeRewardReqNetTask onStopNetTask = task as DailyRechargeRewardReqNetTask;
                if (onStopNetTask.isSuccess)
                {
                    UITaskManager.Instance.StartUITask<GetItemUITask>(typeof(GetItemUITask).Name, delegate(GetItemUITask getItemTask)
                    {
                        getItemTask.SetupForStart(onStopNetTask.Msg.GiftContent);
                    });
                    UpdateDynamicDataAndView();
                }
                else
                {
                    if (onStopNetTask.Msg.Result == -1)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_AlreadyGotBonus", "GameActivityUI_AlreadyGotBonus").Value, TipsBoxTask.TipsType.OnlyYes);
                    }
                    else if (onStopNetTask.Msg.Result == -2)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_NotEnoughRecharge", "GameActivityUI_NotEnoughRecharge").Value, TipsBoxTask.TipsType.OnlyYes);
                    }
                    else
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRetry", "NetTaskFailRetry").Value, TipsBoxTask.TipsType.OnlyYes);
                    }
                }

            };
            netTask.Start();
        }
        private void OnDailyRechargeItemSpriteClick(CommonDropItemUIController ctr)
        {
            Debug.Log("GameActivityUITask::OnFightPowerGiftItemSpriteClick");
            if (_toplayerBlock || state != TaskState.Running)
                return;
            PMCommonUtility.PlaySoundWithID("CommonButton");
            // The callback restarts this task on the daily recharge tab.
            UITaskManager.ShowProDropItem(ctr.DropItemInfo, delegate
            {
                UITaskManager.Instance.StartUITask<GameActivityUITask>(typeof(GameActivityUITask).Name,
                    delegate(GameActivityUITask returnTask)
                    {
                        returnTask.SetupForStartByCustomTabType(GameActivityUIController.ActivityType.DailyRecharge);
                    }
                );
            });
        }
        private void OnFightPowerGiftButtonClick(int index)
        {
            Debug.Log("GameActivityUITask::OnFightPowerGiftButtonClick");
            if (_toplayerBlock || state != TaskState.Running)
                return;
            BlockUIInput();
            OnUserGuideEnd();

            // The gift index comes from the panel. On failure, -1 shows the already-taken tip and
            // -2 the fight-power-too-low tip.
            FighPowerGiftReqNetTask netTask = new FighPowerGiftReqNetTask(index);
            netTask.onStop += delegate(Task task)
            {
                UnblockUIInput();

                FighPowerGiftReqNetTask onStopNetTask = task as FighPowerGiftReqNetTask;
                if (onStopNetTask.isSuccess)
                {
                    UITaskManager.Instance.StartUITask<GetItemUITask>(typeof(GetItemUITask).Name, delegate(GetItemUITask getItemTask)
                    {
                        getItemTask.SetupForStart(onStopNetTask.Msg.ItemGet);
                    });
                    UpdateDynamicDataAndView();
                }
                else
                {
                    if (onStopNetTask.Msg.Result == -1)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("FightPowerGiftIsGeted", "FightPowerGiftIsGeted").Value, TipsBoxTask.TipsType.OnlyYes);
                    }
                    else if (onStopNetTask.Msg.Result == -2)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("FightPowerGiftPowerIsLack", "FightPowerGiftPowerIsLack").Value, TipsBoxTask.TipsType.OnlyYes);
                    }
                    else
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRetry", "NetTaskFailRetry").Value, TipsBoxTask.TipsType.OnlyYes);
                    }
                }

            };
            netTask.Start();
        }

        private void OnFightPowerGiftItemSpriteClick(CommonDropItemUIController ctr)
        {
            Debug.Log("GameActivityUITask::OnFightPowerGiftItemSpriteClick");
            if (_toplayerBlock || state != TaskState.Running)
                return;
            PMCommonUtility.PlaySoundWithID("CommonButton");
            // The callback restarts this task on the fight power gift tab.
            UITaskManager.ShowProDropItem(ctr.DropItemInfo, delegate
            {
                UITaskManager.Instance.StartUITask<GameActivityUITask>(typeof(GameActivityUITask).Name,
                    delegate(GameActivityUITask returnTask)
                    {
                        returnTask.SetupForStartByCustomTabType(GameActivityUIController.ActivityType.FightPowerGift);
                    }
                );
            });
        }

        protected void OnGoToRechargeButtonClick()
        {
            if (_toplayerBlock || state != TaskState.Running)
                return;
            PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();
            // Several panels share this handler. It stops this task rather than pausing it, then
            // opens the recharge screen and passes "Recharge" to its setup.
            Stop();
            UITaskManager.Instance.StartUITask<RechargeUITask>(typeof(RechargeUITask).Name, delegate(RechargeUITask uiTask)
            {
                RechargeUITask actualTask = uiTask;
                actualTask.SetupForStart("Recharge");
            });
        }
        protected void OnFirstRechargeBonusItemClick(int _idx)
        {
            if (_toplayerBlock || state != TaskState.Running)
                return;
            PMCommonUtility.PlaySoundWithID("CommonButton");
            var map = LogicDataHelper.ConfigDataLoader.GetFirstRechargeGfitBoxMap();

            // The config map offers no index access, so the loop walks it in enumeration order and
            // keeps the _idx-th box. Example: _idx 2 selects the third entry enumerated.
            int i = 0;
            ConfFirstRechargeGiftBox bonusBox = null;
            foreach (var iter in map)
            {
                if (i == _idx)
                {
                    bonusBox = iter.Value;
                    break;
                }

                ++i;
            }
            // Equipment and kongfu items, and their fragments, open the detail screen. Plain items
            // open the item info screen. Other types open nothing.
            switch (bonusBox.ItemType)
            {
                case ItemType.ItemType_Equip:
                case ItemType.ItemType_EquipFragment:
                    UITaskManager.Instance.StartUITask<EquipKongfuDetailUITask>(typeof(EquipKongfuDetailUITask).Name, delegate(EquipKongfuDetailUITask task)
                    {
                        task.SetupForStart(LogicDataHelper.ConfigDataLoader.GetEquipInfo(bonusBox.ItemId), null);
                    });
                    break;

                case ItemType.ItemType_Kongfu:
                case ItemType.ItemType_KongfuFragment:
                    UITaskManager.Instance.StartUITask<EquipKongfuDetailUITask>(typeof(EquipKongfuDetailUITask).Name, delegate(EquipKongfuDetailUITask task)
                    {
                        task.SetupForStart(LogicDataHelper.ConfigDataLoader.GetKongfuInfo(bonusBox.ItemId), null);
                    });
                    break;

                case ItemType.ItemType_Item:
                    ConfItem itemInfo = LogicDataHelper.ConfigDataLoader.GetItemInfo(bonusBox.ItemId);
                    UITaskManager.Instance.StartUITask<ItemInfoUITask>(typeof(ItemInfoUITask).Name, delegate(ItemInfoUITask task)
                    {
                        task.SetupForStart(itemInfo);
                    });
                    break;
            }
        }

        protected void OnHaveLunchButtonClick()
        {
            if (_toplayerBlock || state != TaskState.Running)
                return;
            PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();
            // Arrive and Packed both allow the meal request; NonArrival and Eated only show a tip.
            // Lunch and supper use the same request type, told apart by IsLunch.
            switch (_gameActivityUiCtrl.MesshallUICtrl.LunchState)
            {
                case GameActivityMesshallUIController.MealState.Arrive:
                case GameActivityMesshallUIController.MealState.Packed:
                    {
                        BlockUIInput();
                        MesshallMealReqNetTask netTask = new MesshallMealReqNetTask();
                        netTask.onStop += delegate(Task task)
                        {
                            UnblockUIInput();
                            MesshallMealReqNetTask returnTask = task as MesshallMealReqNetTask;
                            if (netTask.isSuccess)
                            {
                                _gameActivityUiCtrl.MesshallTabItem.ShowNewEventTag(GameClient.instance.playerContext.HasNewTag_Messhall());
                                _gameActivityUiCtrl.MesshallUICtrl.UpdateLunchState();
                                // The reply's IsPacked decides which strength-added tip is shown.
                                if (returnTask.Msg.IsPacked)
                                {
                                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_PackedStrengthAdd").Value, TipsBoxTask.TipsType.OnlyYes);
                                }
                                else
                                {
                                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_NormalStrengthAdd").Value, TipsBoxTask.TipsType.OnlyYes);
                                }
                            }
                            else
                            {
                                if (returnTask.isRelogin)
                                {
                                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, TipsBoxTask.TipsType.OnlyYes);
                                    return;
                                }
                                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, TipsBoxTask.TipsType.OnlyYes);
                                return;
                            }
                        };
                        netTask.IsLunch = true;
                        netTask.Start();
                    }
                    break;

                case GameActivityMesshallUIController.MealState.NonArrival:
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_NonArrival").Value, TipsBoxTask.TipsType.OnlyYes);
                    break;

                case GameActivityMesshallUIController.MealState.Eated:
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_Eated").Value, TipsBoxTask.TipsType.OnlyYes);
                    break;
            }
        }

        protected void OnHaveSupperButtonClick()
        {
            if (_toplayerBlock || state != TaskState.Running)
                return;
            PMCommonUtility.PlaySoundWithID("CommonButton");
            // Same flow as lunch, except that it reads SupperState, updates the supper state and
            // sends IsLunch false.
            switch (_gameActivityUiCtrl.MesshallUICtrl.SupperState)
            {
                case GameActivityMesshallUIController.MealState.Arrive:
                case GameActivityMesshallUIController.MealState.Packed:
                    {
                        BlockUIInput();
                        MesshallMealReqNetTask netTask = new MesshallMealReqNetTask();
                        netTask.onStop += delegate(Task task)
                        {
                            UnblockUIInput();
                            MesshallMealReqNetTask returnTask = task as MesshallMealReqNetTask;
                            if (returnTask.isSuccess)
                            {
                                _gameActivityUiCtrl.MesshallTabItem.ShowNewEventTag(GameClient.instance.playerContext.HasNewTag_Messhall());
                                _gameActivityUiCtrl.MesshallUICtrl.UpdateSupperState();
                                if (returnTask.Msg.IsPacked)
                                {
                                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_PackedStrengthAdd").Value, TipsBoxTask.TipsType.OnlyYes);
                                }
                                else
                                {
                                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_NormalStrengthAdd").Value, TipsBoxTask.TipsType.OnlyYes);
                                }
                            }
                            else
                            {
                                if (returnTask.isRelogin)
                                {
                                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, TipsBoxTask.TipsType.OnlyYes);
                                    return;
                                }
                                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, TipsBoxTask.TipsType.OnlyYes);
                                return;
                            }
                        };
                        netTask.IsLunch = false;
                        netTask.Start();
                    }
                    break;

                case GameActivityMesshallUIController.MealState.NonArrival:
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_NonArrival").Value, TipsBoxTask.TipsType.OnlyYes);
                    break;

                case GameActivityMesshallUIController.MealState.Eated:
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_Eated").Value, TipsBoxTask.TipsType.OnlyYes);
                    break;
            }
        }

        //beg 月度vip
        public void OnMonthVIPGetBonus()
        {
            if (state != TaskState.Running || _toplayerBlock)
                return;
            PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();

            PlayerContext playerCtx = GameClient.instance.playerContext;
            // Local checks come first: zero remaining month VIP days means the card has to be
            // bought, and today's bonus can be taken only once.
            if (0 == playerCtx.MonthVIPExpireDayNum)
            {
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_PurchaseMonthCard").Value, TipsBoxTask.TipsType.OnlyYes);
                return;
            }

            if (playerCtx.IsTodayMonthVIPBonusTaken)
            {
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_AlreadyGotToday").Value, TipsBoxTask.TipsType.OnlyYes);
                return;
            }

            BlockUIInput();
            MonthVIPDailyBonusReqNetTask netTask = new MonthVIPDailyBonusReqNetTask();
            netTask.onStop += delegate(Task bonusTask)
            {
                UnblockUIInput();

                MonthVIPDailyBonusReqNetTask returnTask = bonusTask as MonthVIPDailyBonusReqNetTask;

                if (returnTask.isSuccess)
                {
                    UITaskManager.Instance.StartUITask<GetItemUITask>(typeof(GetItemUITask).Name, delegate(GetItemUITask getitemTask)
                    {
                        getitemTask.SetupForStart(returnTask.Msg.Bonus);
                    });

                    // Only the view update is called here, while the other reward handlers call
                    // UpdateDynamicDataAndView.
                    UpdateDynamicDataToView();
                }
                else
                {
                    if (returnTask.isRelogin)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, TipsBoxTask.TipsType.OnlyYes);
                        return;
                    }
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, TipsBoxTask.TipsType.OnlyYes);
                    return;
                }
            };
            netTask.Start();
        }

        #region 神秘商人

        private void MysteryBussinessmanUICtrl_EventOnEnterButtonClick()
        {
            Debug.Log("GameActivityUITask::MysteryBussinessmanUICtrl_EventOnEnterButtonClick");
            if (_toplayerBlock || state != TaskState.Running)
                return;
            PMCommonUtility.PlaySoundWithID("CommonButton");
            // The shop list is requested only when PlayerContext says it needs refreshing. In both
            // paths, the leave time is compared with server time before the shop opens.
            if (GameClient.instance.playerContext.NeedSendMysteryBussinessmanShopListReq())
            {
                BlockUIInput();
                MysteryBussinessShopListReqTask netTask = new MysteryBussinessShopListReqTask();
                netTask.onStop += delegate(Task task)
                {
                    UnblockUIInput();

                    MysteryBussinessShopListReqTask onStopNetTask = task as MysteryBussinessShopListReqTask;
                    if (onStopNetTask.isSuccess)
                    {
                        // A leave time earlier than the current server time means the businessman
                        // has gone. Otherwise this task pauses and the shop opens with the
                        // "MysteryBussinessman" list.
                        if (onStopNetTask.MysteryBussinessmanLevaeTime < GameClient.instance.playerContext.CurrentServerTime)
                        {
                            TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("MysteryBussinessmanLeave", "MysteryBussinessmanLeave").Value, TipsBoxTask.TipsType.OnlyYes);
                        }
                        else
                        {
                            Pause();
                            UITaskManager.Instance.StartUITask<ShopListUITask>(typeof(ShopListUITask).Name, delegate(ShopListUITask shopTask)
                            {
                                shopTask.SetupForStart("MysteryBussinessman");
                            });
                        }
                    }
                    else
                    {
                        if (onStopNetTask.isRelogin)
                        {
                            TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, TipsBoxTask.TipsType.OnlyYes);
                            return;
                        }
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, TipsBoxTask.TipsType.OnlyYes);
                        return;
                    }
                };
                netTask.Start();
            }
            else
            {
                if (GameClient.instance.playerContext.MysteryBussinessmanCtx.LeaveTime < GameClient.instance.playerContext.CurrentServerTime)
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("MysteryBussinessmanLeave", "MysteryBussinessmanLeave").Value, TipsBoxTask.TipsType.OnlyYes);
                }
                else
                {
                    Pause();
                    UITaskManager.Instance.StartUITask<ShopListUITask>(typeof(ShopListUITask).Name, delegate(ShopListUITask shopTask)
                    {
                        shopTask.SetupForStart("MysteryBussinessman");
                    });
                }
            }
        }

        private void MysteryBussinessmanUICtrl_EventOnForeverButtonClick()
        {
            Debug.Log("GameActivityUITask::MysteryBussinessmanUICtrl_EventOnEnterButtonClick");
            if (_toplayerBlock || state != TaskState.Running)
                return;
            PMCommonUtility.PlaySoundWithID("CommonButton");

            // Confirmation happens in a tips window. Only its confirm button runs
            // MysteryBussinessmanForeverBuyImp.
            UITaskManager.Instance.StartUITask<TipsWindowUITask>(typeof(TipsWindowUITask).Name, delegate(TipsWindowUITask task)
            {
                task.SetupForMysteryBussinessmanForeverBuy();
                task.SetEventOnConfirm(MysteryBussinessmanForeverBuyImp);
            });
        }

        private void MysteryBussinessmanForeverBuyImp()
        {
            // The VIP level required for the forever purchase is checked first. The tip puts that
            // required level into the localized format string.
            if (GameClient.instance.playerContext.MysteryBussinessmanCtx.ForeverBuyVIPLevel > GameClient.instance.playerContext.VIPLevel)
            {
                string key = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("MysteryBussinessmanVIPLevelLimit", "MysteryBussinessmanVIPLevelLimit{0}").Value;
                TipsBoxTask.Show(string.Format(key, GameClient.instance.playerContext.MysteryBussinessmanCtx.ForeverBuyVIPLevel.ToString()), 
                    TipsBoxTask.TipsType.OnlyYes);
            }
            else
            {
                // CheckGold decides whether the price can be paid. The callback given to it pauses
                // this task and restarts it on the mystery businessman tab. The summon request is
                // sent only when CheckGold returns true.
                if (UITaskManager.CheckGold(GameClient.instance.playerContext.MysteryBussinessmanCtx.ForeverBuyPrice, this, delegate {
                    Pause();
                    UITaskManager.Instance.StartUITask<GameActivityUITask>(typeof(GameActivityUITask).Name,
                        delegate(GameActivityUITask returnTask)
                        {
                            returnTask.SetupForStartByCustomTabType(GameActivityUIController.ActivityType.MysteryBussinessman);
                        }
                    );
                }))
                {
                    MysteryBussinessmanForeverSummonReqNetTask netTask = new MysteryBussinessmanForeverSummonReqNetTask();
                    netTask.onStop += delegate(Task task)
                    {
                        _toplayerBlock = false;
                        MysteryBussinessmanForeverSummonReqNetTask onStopNetTask = task as MysteryBussinessmanForeverSummonReqNetTask;
                        // On success, data and view are refreshed. Result codes -1 to -3 are only
                        // logged, and any other failure shows the generic tip.
                        if (onStopNetTask.isSuccess)
                        {
                            UpdateDynamicDataAndView();
                        }
                        else if (onStopNetTask.isRelogin)
                        {
                            TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", "NetTaskFailRelogin").Value, TipsBoxTask.TipsType.OnlyYes);
                        }
                        else if (onStopNetTask.Result == -1)
                        {
                            Debug.LogError("GameActivityMysteryBussiness::MysteryBussinessmanUICtrl_EventOnForeverButtonClick   Need Gold");
                        }
                        else if (onStopNetTask.Result == -2)
                        {
                            Debug.LogError("GameActivityMysteryBussiness::MysteryBussinessmanUICtrl_EventOnForeverButtonClick   Need VIPLevel");
                        }
                        else if (onStopNetTask.Result == -3)
                        {
                            Debug.LogError("GameActivityMysteryBussiness::MysteryBussinessmanUICtrl_EventOnForeverButtonClick   Is Have");
                        }
                        else
                        {
                            TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", "NetTaskFail").Value, TipsBoxTask.TipsType.OnlyYes);
                        }
                    };
                    netTask.Start();
                }
            }
        }
        #endregion

        #region 累充
        private void OnAccumulatedRechargeRewardButtonClick(int achieveNum)
        {
            Debug.Log("GameActivityUITask::OnAccumulatedRechargeRewardButtonClick");
            if (_toplayerBlock || state != TaskState.Running)
            {
                return;
            }
            BlockUIInput();
            OnUserGuideEnd();

            // AchieveNum is set on the request before Start. The reply is handled with the same
            // codes as the other reward handlers.
            RechargeBonusOpenReqNetTask netTask = new RechargeBonusOpenReqNetTask();
            netTask.AchieveNum = achieveNum;
            netTask.onStop += delegate(Task task)
            {
                UnblockUIInput();

                RechargeBonusOpenReqNetTask onStopNetTask = task as RechargeBonusOpenReqNetTask;
                if (onStopNetTask.isSuccess)
                {
                    UITaskManager.Instance.StartUITask<GetItemUITask>(typeof(GetItemUITask).Name, delegate(GetItemUITask getItemTask)
                    {
                        getItemTask.SetupForStart(onStopNetTask.Msg.BoxContent);
                    });
                    UpdateDynamicDataAndView();
                }
                else
                {
                    if (onStopNetTask.Msg.Result == -1)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_AlreadyGotBonus", "GameActivityUI_AlreadyGotBonus").Value, TipsBoxTask.TipsType.OnlyYes);
                    }
                    else if (onStopNetTask.Msg.Result == -2)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_NotEnoughRecharge", "GameActivityUI_NotEnoughRecharge").Value, TipsBoxTask.TipsType.OnlyYes);
                    }
                    else
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRetry", "NetTaskFailRetry").Value, TipsBoxTask.TipsType.OnlyYes);
                    }
                }

            };
            netTask.Start();
        }

        private void OnAccumulatedRechargeItemSpriteClick(CommonDropItemUIController ctr)
        {
            Debug.Log("GameActivityUITask::OnAccumulatedRechargeItemSpriteClick");
            if (_toplayerBlock || state != TaskState.Running)
                return;
            PMCommonUtility.PlaySoundWithID("CommonButton");
            // The callback restarts this task on the accumulated recharge tab.
            UITaskManager.ShowProDropItem(ctr.DropItemInfo, delegate
            {
                UITaskManager.Instance.StartUITask<GameActivityUITask>(typeof(GameActivityUITask).Name,
                    delegate(GameActivityUITask returnTask)
                    {
                        returnTask.SetupForStartByCustomTabType(GameActivityUIController.ActivityType.AccumulatedRecharge);
                    }
                );
            });
        }
        #endregion

        #region 活动提一下
        /// <summary>
        /// Serves as the return callback from the ChuangWangBaoZang screen. It acts on srcTask, not
        /// on this task: it blocks srcTask's input and fetches Juxianzhuang active info. On success
        /// it pauses srcTask and opens the PVE event screen with the reply.
        /// </summary>
        private void ReturnBack(UITaskBase srcTask)
        {
            srcTask.BlockUIInput();
            JuxianzhuangActiveInfoReqNetTask returnNetTask = new JuxianzhuangActiveInfoReqNetTask();
            returnNetTask.onStop += delegate(Task returnNetTaskStop)
            {
                JuxianzhuangActiveInfoReqNetTask subActualTask = returnNetTaskStop as JuxianzhuangActiveInfoReqNetTask;
                srcTask.UnblockUIInput();
                if (subActualTask.isSuccess)
                {
                    srcTask.Pause();
                    UITaskManager.Instance.StartUITask<PVEEventUITask>(typeof(PVEEventUITask).Name,
                        delegate(PVEEventUITask returnUIStartTask)
                        {
                            returnUIStartTask.SetupForStart(subActualTask.Msg);
                        }
                    );
                }
                else
                {
                    if (returnNetTask.isRelogin)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, TipsBoxTask.TipsType.OnlyYes);
                    }
                    else
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, TipsBoxTask.TipsType.OnlyYes);
                    }
                }

            };
            returnNetTask.Start();
        }

        private void OnRemindActivityButtonClick(int index)
        {
            Debug.Log("OnRemindActivityButtonClick index is" + index.ToString());
            PlayerContext playerCtx = GameClient.instance.playerContext;
            // The index from the panel selects the remind entry, and its FunctionType decides
            // where to go. Only the active instance and Juxianzhuang task types are handled;
            // others do nothing.
            ActivityRemindInfoAck.RemindItem info = playerCtx.RemindActivityCtx.RemindActivityInfoList[index];
            switch ((UIFunctionType)info.FunctionType)
            {
                case UIFunctionType.UIFunctionType_ActiveInstance:

                    // After a level check against config, the active instance data is fetched.
                    // Then this task pauses and the ChuangWangBaoZang screen opens with ReturnBack
                    // as its return callback.
                    ConfMainSceneUIFunctionLevelRequirement requireInfo = LogicDataHelper.ConfigDataLoader.GetMainSceneUIFunctionLevelRequirement(UIFunctionType.UIFunctionType_ActiveInstance);
                    if (GameClient.instance.playerContext.bjLevel < requireInfo.NeedLevel)
                    {
                        TipsBoxTask.Show(requireInfo.LowerLevelInfo, TipsBoxTask.TipsType.OnlyYes);
                        return;
                    }

                    BlockUIInput();
                    ActiveInstanceReqNetTask netTask = new ActiveInstanceReqNetTask();
                    netTask.onStop += delegate(Task task)
                    {
                        UnblockUIInput();
                        ActiveInstanceReqNetTask returnTask = task as ActiveInstanceReqNetTask;
                        if (returnTask.isSuccess)
                        {
                            Pause();
                            UITaskManager.Instance.StartUITask<ChuangWangBaoZangUITask>(typeof(ChuangWangBaoZangUITask).Name,
                                delegate(ChuangWangBaoZangUITask uiTask)
                                {
                                    uiTask.SetupForStart(returnTask.Msg, delegate
                                        {
                                            ReturnBack(uiTask);
                                        }
                                    );
                                }
                              );
                        }
                        else
                        {
                            if (returnTask.isRelogin)
                            {
                                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, TipsBoxTask.TipsType.OnlyYes);
                            }
                            else
                            {
                                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, TipsBoxTask.TipsType.OnlyYes);
                            }
                        }

                    };
                    netTask.Start();
                    break;
                case UIFunctionType.UIFunctionType_JuxianzhuangTask:
                    // The same level check, this time against the Juxianzhuang task requirement.
                    ConfMainSceneUIFunctionLevelRequirement requireInfo1 = LogicDataHelper.ConfigDataLoader.GetMainSceneUIFunctionLevelRequirement(UIFunctionType.UIFunctionType_JuxianzhuangTask);
                    if (GameClient.instance.playerContext.bjLevel < requireInfo1.NeedLevel)
                    {
                        TipsBoxTask.Show(requireInfo1.LowerLevelInfo, TipsBoxTask.TipsType.OnlyYes);
                        return;
                    }
                    BlockUIInput();
                    JuxianzhuangActiveInfoReqNetTask juxianzhuangActiveInfoReqNetTask = new JuxianzhuangActiveInfoReqNetTask();
                    juxianzhuangActiveInfoReqNetTask.onStop += delegate(Task task)
                    {
                        JuxianzhuangActiveInfoReqNetTask returnTask = task as JuxianzhuangActiveInfoReqNetTask;
                        UnblockUIInput();
                        if (returnTask.isSuccess)
                        {
                            Pause();
                            UITaskManager.Instance.StartUITask<JuXianZhuangWeiRenUITask>(typeof(JuXianZhuangWeiRenUITask).Name,
                                delegate(JuXianZhuangWeiRenUITask newTask)
                                {
                                    // The reply holds a default active or a dynamic one. The
                                    // default is preferred, and isStandard records that the
                                    // default was used.
                                    ProJuxianzhuangActiveInfo activeInfo = returnTask.Msg.DefaultActive == null ? returnTask.Msg.DynamicActive : returnTask.Msg.DefaultActive;
                                    bool isStandard = returnTask.Msg.DefaultActive != null;
                                    newTask.SetupForStart(activeInfo, isStandard);
                                }
                           );
                        }
                        else
                        {
                            if (returnTask.isRelogin)
                            {
                                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, TipsBoxTask.TipsType.OnlyYes);
                            }
                            else
                            {
                                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, TipsBoxTask.TipsType.OnlyYes);
                            }
                        }

                    };
                    juxianzhuangActiveInfoReqNetTask.Start();
                    break;
                default:
                    break;
            }
        }

        #endregion activity remind

        #region beg 短期累充
        private void OnShortTermRechargeRewardButtonClick(int achieveNum)
        {
            Debug.Log("GameActivityUITask::OnShortTermRechargeRewardButtonClick");
            if (_toplayerBlock || state != TaskState.Running)
            {
                return;
            }
            BlockUIInput();
            OnUserGuideEnd();

            // Short-term recharge reward request. AchieveNum is set before Start, and the reply
            // codes match accumulated recharge.
            ShortTermRechargeBonusOpenReqNetTask netTask = new ShortTermRechargeBonusOpenReqNetTask();
            netTask.AchieveNum = achieveNum;
            netTask.onStop += delegate(Task task)
            {
                UnblockUIInput();

                ShortTermRechargeBonusOpenReqNetTask onStopNetTask = task as ShortTermRechargeBonusOpenReqNetTask;
                if (onStopNetTask.isSuccess)
                {
                    UITaskManager.Instance.StartUITask<GetItemUITask>(typeof(GetItemUITask).Name, delegate(GetItemUITask getItemTask)
                    {
                        getItemTask.SetupForStart(onStopNetTask.Msg.BoxContent);
                    });
                    UpdateDynamicDataAndView();
                }
                else
                {
                    if (onStopNetTask.Msg.Result == -1)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_AlreadyGotBonus", "GameActivityUI_AlreadyGotBonus").Value, TipsBoxTask.TipsType.OnlyYes);
                    }
                    else if (onStopNetTask.Msg.Result == -2)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_NotEnoughRecharge", "GameActivityUI_NotEnoughRecharge").Value, TipsBoxTask.TipsType.OnlyYes);
                    }
                    else
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRetry", "NetTaskFailRetry").Value, TipsBoxTask.TipsType.OnlyYes);
                    }
                }

            };
            netTask.Start();
        }

        private void OnShortTermRechargeItemSpriteClick(CommonDropItemUIController ctr)
        {
            Debug.Log("GameActivityUITask::OnShortTermRechargeItemSpriteClick");
            if (_toplayerBlock || state != TaskState.Running)
                return;
            PMCommonUtility.PlaySoundWithID("CommonButton");
            // The callback restarts this task on the short-term recharge tab.
            UITaskManager.ShowProDropItem(ctr.DropItemInfo, delegate
            {
                UITaskManager.Instance.StartUITask<GameActivityUITask>(typeof(GameActivityUITask).Name,
                    delegate(GameActivityUITask returnTask)
                    {
                        returnTask.SetupForStartByCustomTabType(GameActivityUIController.ActivityType.ShortTermRecharge);
                    }
                );
            });
        }
        #endregion

        #region beg 限时招募
        /// <summary>
        /// 显示超稀有卡
        /// </summary>
        /// <param name="cardInfo"></param>
        protected void OnSuperCardSpriteClick(ConfCardInfo cardInfo)
        {
            if (_toplayerBlock || state != TaskState.Running)
                return;
            PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();
            // Opens the card info screen. Its first callback restarts this task, and its second
            // pauses the task named by name, which here is this task's own name.
            UITaskManager.Instance.StartUITask<CardInfoUITask>(typeof(CardInfoUITask).Name,
                delegate(CardInfoUITask task)
                {
                    task.SetupOnStart(cardInfo, string.Empty,
                    delegate
                    {
                        UITaskManager.Instance.StartUITask<GameActivityUITask>(typeof(GameActivityUITask).Name);
                    },
                    delegate
                    {
                        UITaskManager.Instance.PauseUITask(name);
                    });
                }
           );
        }

        /// <summary>
        /// 刷新积分排行榜
        /// </summary>
        private void OnTLGRefreshButtonClick()
        {
            // The rank list is redrawn from PlayerContext when the request stops, whether or not
            // it succeeded.
            BlockUIInput();
            TimeLimitedSRGachaRankInfoReqNetTask netTask = new TimeLimitedSRGachaRankInfoReqNetTask();
            netTask.onStop += delegate(Task task) {
                UnblockUIInput();
                _gameActivityUiCtrl.TimeLimitedGachaUICtrl.RefreshRankList(GameClient.instance.playerContext.TimeLimitedGachaRankList);
            };
            netTask.Start();
        }

        private void OnSuperRareGachaOneGetButtonClick()
        {
            OnGachaClick(false);
        }

        private void OnSuperRareGachaTenGetButtonClick()
        {
            OnGachaClick(true);
        }
        private void OnSuperRareGachaGetAgainButtonClick()
        {
            // Marks the next single draw as a repeat, so OnGetOneFinished uses the quick display.
            isAgain = true;
            OnGachaClick(false);
        }

        private void OnTimeLimitedGachaGetConfirmButtonClick()
        {
            // Confirming the draw result puts the controller back from the result display onto the
            // gacha tab.
            _mode = GameActivityUIController.ActivityType.TimeLimitedGacha;
            UpdateDynamicDataAndView();
        }

        private void OnGachaClick(bool isContinuousGacha = false)
        {
            Debug.Log("GameActivity::OnGachaClick");
            if (_toplayerBlock || state != TaskState.Running)
                return;
            PMCommonUtility.PlaySoundWithID("CommonButton");
            PlayerContext ctx = GameClient.instance.playerContext;
            DateTime serverTime = ctx.CurrentServerTime;
            // TimeLimitedGachaEndTime is held as ticks and turned back into a DateTime. Once
            // server time is past it, only the activity-over tip is shown.
            DateTime endlineTime = new DateTime(ctx.TimeLimitedGachaEndTime);
            if (serverTime > endlineTime)
            {
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_AcitivityIsOver").Value, TipsBoxTask.TipsType.OnlyYes);
                return;
            }
            // The gold check may open the lack-of-money box, and the draw stops here.
            if (!CheckGachaGold(isContinuousGacha))
                return;
            // Input is blocked across two steps: the draw request, and then the atlas load set up
            // in its callback, which blocks input again at the end of the success branch.
            BlockUIInput();
            TimeLimitedSRGachaReqNetTask netTask = new TimeLimitedSRGachaReqNetTask();
            netTask.IsContinuousGacha = isContinuousGacha;
            netTask.onStop += delegate(Task task)
            {
                UnblockUIInput();
                TimeLimitedSRGachaReqNetTask onStopNetTask = task as TimeLimitedSRGachaReqNetTask;

                if (onStopNetTask.isSuccess)
                {
                    Dictionary<string, UnityEngine.Object> objs = new Dictionary<string, UnityEngine.Object>();
                    HashSet<string> newPath = new HashSet<string>();
                    _TLGCardListSpriteInfoDict.Clear();
                    tenGetCardInfoList.Clear();
                    // Ten or more card ids take the ten-draw path; fewer use only the first id.
                    // For each card, the normal and battle cut-in atlas paths are added once, with
                    // the dictionary keys removing duplicates, and only new paths go into the load
                    // set. Example: ten cards whose art lies in three normal and two cut-in
                    // atlases give five paths.
                    if (onStopNetTask.Msg.CardInsIdList.Count >= 10)
                    {
                        foreach (string cardIdString in onStopNetTask.Msg.CardInsIdList)
                        {
                            ClientCardInfo getCardInfo = ctx.GetClientCardInfoById(ulong.Parse(cardIdString));
                            tenGetCardInfoList.Add(getCardInfo);
                            SpriteInfo normalSpriteInfo = new SpriteInfo(getCardInfo.confCardPictureInfo.NormalPicRes);
                            SpriteInfo cutInSpriteInfo = new SpriteInfo(getCardInfo.confCardPictureInfo.BattleCutInRes);
                            if (!_TLGCardListSpriteInfoDict.ContainsKey(normalSpriteInfo.atlasPath))
                            {
                                _TLGCardListSpriteInfoDict.Add(normalSpriteInfo.atlasPath, normalSpriteInfo);
                                newPath.Add(normalSpriteInfo.atlasPath);
                            }
                            if (!_TLGCardListSpriteInfoDict.ContainsKey(cutInSpriteInfo.atlasPath))
                            {
                                _TLGCardListSpriteInfoDict.Add(cutInSpriteInfo.atlasPath, cutInSpriteInfo);
                                newPath.Add(cutInSpriteInfo.atlasPath);
                            }
                        }
                        // The load task reports through onStop to OnGetTenFinished, which releases
                        // the input.
                        LoadAssetsTask loadTask = new LoadAssetsTask(null, newPath, objs);
                        loadTask.onStop += OnGetTenFinished;
                    }
                    else
                    {
                        string cardIdString = onStopNetTask.Msg.CardInsIdList[0];
                        ulong cardIdUlong = ulong.Parse(cardIdString);
                        ClientCardInfo getCardInfo = ctx.GetClientCardInfoById(cardIdUlong);
                        getOneCardInfo = getCardInfo;
                        getOneNormalSpriteInfo = new SpriteInfo(getCardInfo.confCardPictureInfo.NormalPicRes);
                        newPath.Add(getOneNormalSpriteInfo.atlasPath);
                        getOneCutInSpriteInfo = new SpriteInfo(getCardInfo.confCardPictureInfo.BattleCutInRes);
                        newPath.Add(getOneCutInSpriteInfo.atlasPath);
                        LoadAssetsTask loadTask = new LoadAssetsTask(null, newPath, objs);
                        loadTask.onStop += OnGetOneFinished;
                    }
                    // This block stays in place until OnGetOneFinished or OnGetTenFinished calls
                    // UnblockUIInput.
                    BlockUIInput();
                }
                else
                {

                    if (onStopNetTask.isRelogin)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, TipsBoxTask.TipsType.OnlyYes);
                        return;
                    }
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, TipsBoxTask.TipsType.OnlyYes);
                    return;
                }
            };
            netTask.Start();
        }

        private void OnGetOneFinished(Task task)
        {
            // Input is released and the view updated before the card display begins.
            UnblockUIInput();
            UpdateDynamicDataToView("");

            LoadAssetsTask loadTask = task as LoadAssetsTask;
            if (loadTask == null)
            {
                Debug.LogError("Unexpected task.");
                return;
            }

            // Each of the two SpriteInfo atlases is taken from the loaded prefab's UIAtlas
            // component, and each failed step is logged.
            UnityEngine.Object asset = null;
            bool isSuccessful = loadTask.loadedAssets.TryGetValue(getOneNormalSpriteInfo.atlasPath, out asset);
            if (!isSuccessful)
            {
                Debug.LogError(new object[] { "loadedAssets.TryGetValue fail", getOneNormalSpriteInfo.atlasPath });
            }

            GameObject prefab = asset as GameObject;
            if (prefab == null)
            {
                Debug.LogError(new object[] { "Can't get gameobject from asset ", getOneNormalSpriteInfo.atlasPath });
            }

            UIAtlas uiAtlas = prefab.GetComponent<UIAtlas>();
            if (uiAtlas == null)
            {
                Debug.LogError(new object[] { "Can't get UIAtlas from gameobject ", getOneNormalSpriteInfo.atlasPath });
            }

            getOneNormalSpriteInfo.atlas = uiAtlas;

            isSuccessful = loadTask.loadedAssets.TryGetValue(getOneCutInSpriteInfo.atlasPath, out asset);
            if (!isSuccessful)
            {
                Debug.LogError(new object[] { "loadedAssets.TryGetValue fail", getOneCutInSpriteInfo.atlasPath });
            }

            prefab = asset as GameObject;
            if (prefab == null)
            {
                Debug.LogError(new object[] { "Can't get gameobject from asset ", getOneCutInSpriteInfo.atlasPath });
            }

            uiAtlas = prefab.GetComponent<UIAtlas>();
            if (uiAtlas == null)
            {
                Debug.LogError(new object[] { "Can't get UIAtlas from gameobject ", getOneCutInSpriteInfo.atlasPath });
            }

            getOneCutInSpriteInfo.atlas = uiAtlas;

            // isAgain chooses the quick or the full single-draw display, and it is reset so that
            // only one draw uses it.
            if (isAgain)
            {
                isAgain = false;
                _gameActivityUiCtrl.SwitchMode(GameActivityUIController.ActivityType.ShowTimeLimitedGachaGet);
                _gameActivityUiCtrl.TimeLimitedGachaUICtrl.ShowOneGetQuick(getOneCardInfo, getOneNormalSpriteInfo, getOneCutInSpriteInfo);
            }
            else
            {
                _gameActivityUiCtrl.SwitchMode(GameActivityUIController.ActivityType.ShowTimeLimitedGachaGet);
                _gameActivityUiCtrl.TimeLimitedGachaUICtrl.ShowOneGet(getOneCardInfo, getOneNormalSpriteInfo, getOneCutInSpriteInfo);
            }
            // The one-draw panel then switches to free or gold mode from CheckOneGetMode. It shows
            // the gold price from gacha config entry 3, the same entry CheckGachaGold reads.
            _gameActivityUiCtrl.TimeLimitedGachaUICtrl.CutSceneCtrl.OneGachaGetCtrl.SwitchMode(CheckOneGetMode());
            _gameActivityUiCtrl.TimeLimitedGachaUICtrl.CutSceneCtrl.OneGachaGetCtrl.SetNeedGold(GameClient.instance.configLoader.GetGachaInfo(3).NeedGold);
        }
        private void OnGetTenFinished(Task task)
        {
            UnblockUIInput();
            UpdateDynamicDataToView("");
            LoadAssetsTask loadTask = task as LoadAssetsTask;
            if (loadTask == null)
            {
                Debug.LogError("Unexpected task.");
                return;
            }
            // The same atlas resolution runs for every collected path. A failed entry is logged
            // and skipped, and its atlas stays unset.
            foreach (var item in _TLGCardListSpriteInfoDict)
            {
                UnityEngine.Object asset = null;
                bool isSuccessful = loadTask.loadedAssets.TryGetValue(item.Value.atlasPath, out asset);
                if (!isSuccessful)
                {
                    Debug.LogError(new object[] { "loadedAssets.TryGetValue fail", item.Key });
                    continue;
                }

                GameObject prefab = asset as GameObject;
                if (prefab == null)
                {
                    Debug.LogError(new object[] { "Can't get gameobject from asset ", item.Key });
                    continue;
                }

                UIAtlas uiAtlas = prefab.GetComponent<UIAtlas>();
                if (uiAtlas == null)
                {
                    Debug.LogError(new object[] { "Can't get UIAtlas from gameobject ", item.Key });
                    continue;
                }

                item.Value.atlas = uiAtlas;

            }
            _gameActivityUiCtrl.SwitchMode(GameActivityUIController.ActivityType.ShowTimeLimitedGachaGet);
            // The ten-draw display receives the card list and the atlas map keyed by path.
            _gameActivityUiCtrl.TimeLimitedGachaUICtrl.ShowTenGet(tenGetCardInfoList, _TLGCardListSpriteInfoDict);
        }

        private bool CheckGachaGold(bool isContinuousGacha)
        {
            // A ten draw always needs the configured ten-draw gold. A single draw is free while
            // free draws remain, and otherwise costs the config entry's NeedGold. Example: with 1
            // free draw left the method returns true without a gold check; with 0 left, gold is
            // checked against NeedGold.
            ConfGachaInfo gachaCfgInfo = GameClient.instance.configLoader.GetGachaInfo(3);
            int needGold = isContinuousGacha ? LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_SRGachaTenDrawGoldCost).Value : gachaCfgInfo.NeedGold;
            if (isContinuousGacha)
                return CheckGold(needGold);
            else
            {
                if (GameClient.instance.playerContext.TimeLimitedGachaCountLeft > 0)
                    return true;
                else
                    return CheckGold(needGold);
            }
        }

        private bool CheckGold(int needGold)
        {
            // Too little gold opens the lack-of-money box, whose two callbacks restart this task
            // and pause it. The method then returns false so the caller stops.
            if (GameClient.instance.playerContext.goldMoney < needGold)
            {
                UITaskManager.Instance.StartUITask<LackMoneyMsgBoxUITask>(typeof(LackMoneyMsgBoxUITask).Name, delegate(LackMoneyMsgBoxUITask task)
                {
                    task.SetupForStart(delegate
                    {
                        UITaskManager.Instance.StartUITask<GameActivityUITask>(typeof(GameActivityUITask).Name);
                    }, delegate
                    {
                        Pause();
                    });
                });
                return false;
            }
            return true;
        }

        public string CheckOneGetMode()
        {
            string mode;
            // Returns "Free" while free draws remain, otherwise "Gold". The one-draw panel
            // switches on this string.
            if (GameClient.instance.playerContext.TimeLimitedGachaCountLeft > 0)
                mode = "Free";
            else
                mode = "Gold";
            return mode;
        }

        /// <summary>
        /// 限时招募宝箱详情页面
        /// </summary>
        /// <param name="sender"></param>
        private void OnTLGScoreRewardBoxItemClick(PveInstanceLevelsBoxItemController sender)
        {
            if (state != TaskState.Running || _toplayerBlock)
                return;
            PMCommonUtility.PlaySoundWithID("CommonButton");
            UITaskManager.Instance.StartUITask<TimeLimitedGachaScoreRewardUITask>(typeof(TimeLimitedGachaScoreRewardUITask).Name,
                delegate(TimeLimitedGachaScoreRewardUITask task)
                {
                    // The box state is narrowed to a byte for the score reward screen, which also
                    // receives the box controller itself.
                    task.SetupForStart(sender.BoxIndex, (byte)sender.BoxState, sender);
                }
            );
        }
        #endregion

        #region beg 藏宝
        protected void OnBeginTreasureHuntButtonClick()
        {
            if (_toplayerBlock || state != TaskState.Running)
                return;
            PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();
            BlockUIInput();
            // Detail info is fetched first. On success this task stops. The treasure hunt screen
            // opens only if the activity is still active; otherwise the player goes to the main
            // scene with an activity-over tip.
            OnTreasureHuntDetailInfoNetTask netTask = new OnTreasureHuntDetailInfoNetTask();
            netTask.onStop += delegate(Task task)
            {
                UnblockUIInput();
                OnTreasureHuntDetailInfoNetTask onStopNetTask = task as OnTreasureHuntDetailInfoNetTask;

                if (onStopNetTask.isSuccess)
                {
                    Stop();
                    if (GameClient.instance.playerContext.IsTreasureHuntActive())
                    {
                        UITaskManager.Instance.StartUITask<TreasureHuntUITask>(typeof(TreasureHuntUITask).Name, delegate(TreasureHuntUITask treasureTask)
                        {
                            TreasureHuntUITask actualTask = treasureTask;
                            // Passes true and this task's name to the treasure hunt screen.
                            actualTask.SetupForStart(true, this.name);
                        });
                    }
                    else
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_AcitivityIsOver").Value, TipsBoxTask.TipsType.OnlyYes);
                        UITaskManager.Instance.StartUITask<MainSceneUITask>(typeof(MainSceneUITask).Name);
                    }
                }
                else
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRetry", "NetTaskFailRetry").Value, TipsBoxTask.TipsType.OnlyYes);
                }

            };
            netTask.Start();
        }

        protected void OnTreasureHuntRewardItemClick(ItemType itemType, int itemId)
        {
            if (_toplayerBlock || state != TaskState.Running)
                return;
            PMCommonUtility.PlaySoundWithID("CommonButton");

            // Shows reward details by item type. Cards and card fragments open card info with
            // callbacks that restart this task or pause it by name. Other types open nothing.
            switch (itemType)
            {
                case ItemType.ItemType_Equip:
                case ItemType.ItemType_EquipFragment:
                    {
                        ConfEquip equipInfo = LogicDataHelper.ConfigDataLoader.GetEquipInfo(itemId);
                        UITaskManager.Instance.StartUITask<EquipKongfuDetailUITask>(typeof(EquipKongfuDetailUITask).Name, delegate(EquipKongfuDetailUITask task)
                        {
                            task.SetupForStart(equipInfo, string.Empty);
                        });
                    }
                    break;

                case ItemType.ItemType_Kongfu:
                case ItemType.ItemType_KongfuFragment:
                    {
                        ConfKongfu kongfuInfo = LogicDataHelper.ConfigDataLoader.GetKongfuInfo(itemId);
                        UITaskManager.Instance.StartUITask<EquipKongfuDetailUITask>(typeof(EquipKongfuDetailUITask).Name, delegate(EquipKongfuDetailUITask task)
                        {
                            task.SetupForStart(kongfuInfo, string.Empty);
                        });
                    }
                    break;

                case ItemType.ItemType_Item:
                    {
                        ConfItem itemInfo = LogicDataHelper.ConfigDataLoader.GetItemInfo(itemId);
                        UITaskManager.ShowConfItem(itemInfo, 0);
                    }
                    break;

                case ItemType.ItemType_Card:
                case ItemType.ItemType_CardFragment:
                    {
                        ConfCardInfo itemInfo = LogicDataHelper.ConfigDataLoader.GetCardInfo(itemId);
                        UITaskManager.Instance.StartUITask<CardInfoUITask>(typeof(CardInfoUITask).Name,
                          delegate(CardInfoUITask task)
                          {
                              task.SetupOnStart(itemInfo, string.Empty,
                                  delegate
                                  {
                                      UITaskManager.Instance.StartUITask<GameActivityUITask>(typeof(GameActivityUITask).Name);
                                  },
                                  delegate
                                  {
                                      UITaskManager.Instance.PauseUITask(name);
                                  });
                          }
                     );
                    }
                    break;
            }
        }
        #endregion end 藏宝
        #region beg 特权横幅
        private void OnVIPProfitFunctionBuyButtonClick()
        {
            if (_toplayerBlock || state != TaskState.Running)
                return;
            PMCommonUtility.PlaySoundWithID("CommonButton");
            // FirstStageVIP decides which stage is being bought: without the first stage, the
            // first stage is bought; otherwise the second. The VIP level and gold checks use that
            // stage's constants.
            bool isFirstStage = GameClient.instance.playerContext.FirstStageVIP == false;
            int needVIPLevel = isFirstStage ?
                LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_VIPProfitFirstStageVIPNeed).Value :
                LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_VIPProfitSecondStageVIPNeed).Value;
            if (GameClient.instance.playerContext.VIPLevel < needVIPLevel)
            {
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NotEnoughVIPLevel").Value, TipsBoxTask.TipsType.OnlyYes);
                return;
            }
            int needGoldMony = isFirstStage ?
                LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_VIPProfitFirstStageQualificateCost).Value :
                LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_VIPProfitSecondStageQualificateCost).Value;
            if (GameClient.instance.playerContext.goldMoney < needGoldMony)
            {
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("EquipInfoUI_NeedMoreGoldMoney").Value, TipsBoxTask.TipsType.OnlyYes);
                return;
            }
            // A second stage the player already holds cannot be bought again.
            if (isFirstStage == false && GameClient.instance.playerContext.SecondStageVIP == true)
            {
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_VIPProfitSecondStageBuyTwice").Value, TipsBoxTask.TipsType.OnlyYes);
                return;
            }
            BlockUIInput();
            VIPProfitQualificateBuyReqNetTask netTask = new VIPProfitQualificateBuyReqNetTask(isFirstStage);
            netTask.onStop += delegate (Task task)
            {
                UnblockUIInput();
                VIPProfitQualificateBuyReqNetTask onStopNetTask = task as VIPProfitQualificateBuyReqNetTask;

                if (onStopNetTask.isSuccess)
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("MallItemGiftBuySucceed").Value, TipsBoxTask.TipsType.OnlyYes);
                    UpdateDynamicDataAndView();
                }
                else
                {
                    if (onStopNetTask.isRelogin)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, TipsBoxTask.TipsType.OnlyYes);
                    }
                    else if (onStopNetTask.Msg.Result == -1)
                    {
                        // Result -1 means the activity is over, so this task pauses and the main
                        // scene opens with a tip. Result -2 means that stage was already bought,
                        // and -3 means the player cannot buy the second stage, going by the tips
                        // chosen.
                        Pause();
                        UITaskManager.Instance.StartUITask<MainSceneUITask>(typeof(MainSceneUITask).Name);
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_AcitivityIsOver").Value, TipsBoxTask.TipsType.OnlyYes);
                    }
                    else if (onStopNetTask.Msg.Result == -2)
                    {
                        if (isFirstStage)
                        {
                            TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_VIPProfitFirstStageBuyTwice").Value, TipsBoxTask.TipsType.OnlyYes);
                        }
                        else
                        {
                            TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_VIPProfitSecondStageBuyTwice").Value, TipsBoxTask.TipsType.OnlyYes);
                        }
                    }
                    else if (onStopNetTask.Msg.Result == -3)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_VIPProfitNotEnoughToBuySecondStage").Value, TipsBoxTask.TipsType.OnlyYes);
                    }
                    else
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, TipsBoxTask.TipsType.OnlyYes);
                    }
                }
            };
            netTask.Start();

        }

        private void OnVIPProfitItemGetButtonClick()
        {
            if (_toplayerBlock || state != TaskState.Running)
                return;
            PMCommonUtility.PlaySoundWithID("CommonButton");

            BlockUIInput();
            VIPProfitGiftGetReqNetTask netTask = new VIPProfitGiftGetReqNetTask();
            netTask.onStop += delegate(Task task)
            {
                UnblockUIInput();

                VIPProfitGiftGetReqNetTask returnTask = task as VIPProfitGiftGetReqNetTask;

                if (returnTask.isSuccess)
                {
                    UITaskManager.Instance.StartUITask<GetItemUITask>(typeof(GetItemUITask).Name, delegate(GetItemUITask getItemTask)
                    {
                        // The callback given to the reward screen shows the second-stage message
                        // if the player can now buy it, and otherwise refreshes data and view.
                        getItemTask.SetupForStart(returnTask.Msg.ItemGet, delegate
                        {
                            if (GameClient.instance.playerContext.IsEnoughToBuySecondStageGift() == true)
                            {
                                _gameActivityUiCtrl.VIPProfitUICtrl.ShowGItemMsg();
                            }
                            else
                            {
                                UpdateDynamicDataAndView();
                            }
                        });
                    });
                }
                else
                {
                    // Result -1 is handled as activity over, as in the buy handler. Result -2
                    // means already claimed. Result -3 picks the first- or second-stage purchase
                    // tip according to FirstStageVIP.
                    if (returnTask.Msg.Result == -1)
                    {
                        Pause();
                        UITaskManager.Instance.StartUITask<MainSceneUITask>(typeof(MainSceneUITask).Name);
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_AcitivityIsOver").Value, TipsBoxTask.TipsType.OnlyYes);
                    }
                    else if (returnTask.Msg.Result == -2)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_VIPProfitGetRewardTwice").Value, TipsBoxTask.TipsType.OnlyYes);
                    }
                    else if (returnTask.Msg.Result == -3)
                    {
                        if (GameClient.instance.playerContext.FirstStageVIP == false)
                        {
                            TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_VIPProfitNeedBuyFirstStage").Value, TipsBoxTask.TipsType.OnlyYes);
                        }
                        else
                        {
                            TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_VIPProfitNeedBuySecondStage").Value, TipsBoxTask.TipsType.OnlyYes);
                        }
                    }
                    else if (returnTask.isRelogin)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, TipsBoxTask.TipsType.OnlyYes);
                    }
                    else
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, TipsBoxTask.TipsType.OnlyYes);
                    }
                }
            };
            netTask.Start();
        }

        private void OnGItemMsgConfirmButtonClick()
        {
            if (_toplayerBlock || state != TaskState.Running)
                return;
            PMCommonUtility.PlaySoundWithID("CommonButton");

            // Hiding the message closes the step the reward callback opened, and the data and view
            // are then refreshed.
            _gameActivityUiCtrl.VIPProfitUICtrl.HideGItemMsg();
            UpdateDynamicDataAndView();
        }
        #endregion end 特权横幅
    }
}
