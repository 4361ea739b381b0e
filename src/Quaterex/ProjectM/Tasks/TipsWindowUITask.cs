/*
 * Drives a shared two-button confirmation dialog whose text depends on a mode string chosen by the
 * caller. A caller picks one Setup method, which stores the mode and the numbers that mode
 * displays, and registers a confirm callback. When the layer's resources finish loading, the task
 * pushes the layer onto the scene stack, binds the controller's buttons once and fills the view
 * through a switch on the mode. Confirm pauses the task and runs the callback once. Cancel clears
 * the callback and pauses. All per-mode values live in fields that persist across setups.
 */
using System;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.CommonUtility;
using UnityEngine;


namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// 提示窗口， 通常作为二次确认用。
    /// 带确认和取消2个按钮，还会有一个文本信息提示。
    /// 多处使用的， 执行逻辑接口用事件进行协调，通用做法
    /// </summary>
    public class TipsWindowUITask : UITaskBase
    {
        /// <summary>
        /// Cancel clicks are ignored while this returns true.
        /// </summary>
        bool IsFlushMode() { return boc; }
        /// <summary>
        /// The `as` cast yields null when the base controller field holds no
        /// TipsWindowsUIController, which makes OnLoadResComplete search the layer again. The
        /// setter writes straight into that base field.
        /// </summary>
        private TipsWindowsUIController _baseController
        {
            get { return _uiCtrl as TipsWindowsUIController; }
            set { _uiCtrl = value; }
        }
        public TipsWindowUITask() : base(typeof (TipsWindowUITask).Name)
        {
        }

        /// <summary>
        /// 确认操作
        /// </summary>
        private event Action EventOnConfirm;
        /// <summary>
        /// 设置回调
        /// </summary>
        /// <param name="action"></param>
        public void SetEventOnConfirm(Action action)
        {
            // Assigning null before adding keeps exactly one confirm callback, so a dialog reused
            // for a new purpose never also runs the previous one. Passing null leaves no callback
            // at all.
            EventOnConfirm = null;
            EventOnConfirm += action;
        }

        /// <summary>
        /// Each Setup method overwrites _mode, so only the most recent call decides what the dialog
        /// shows. Values from earlier setups stay in their fields but are read only when their own
        /// mode is current.
        /// </summary>
        public void SetupForStartByPveLevelsRefresh(int instanceId, uint difficulty, int levelId, int releaseRefreshCount, int cost)
        {
            this._mode = "PveLevelsRefresh";
            this._instanceId = instanceId;
            this._difficulty = (int) difficulty;
            this._levelId = levelId;
            this._pveLevelRefreshReleaseCount = releaseRefreshCount;
            this._pveLevelRefreshCost = cost;
        }
        /// <summary>
        /// PvP refresh hands its controller setter the cost before the remaining count, the same
        /// order the PvE case uses.
        /// </summary>
        public void SetupForStartByPvpCountRefresh(int releaseRefreshCount, int cost)
        {
            this._mode = "PvpCountRefresh";
            this._pvpRefreshReleaseCount = releaseRefreshCount;
            this._pvpRefreshCost = cost;
        }
        public void SetupForStartByStrengthRefresh(int refreshValue, int releaseRefreshCount, int cost)
        {
            this._mode = "StrengthRefresh";
            this._strengthRefreshValue = refreshValue;
            this._strengthRefreshReleaseCount = releaseRefreshCount;
            this._strengthRefreshCost = cost;
        }
        public void SetupForStartByEnergyRefresh(int refreshValue, int releaseRefreshCount, int cost)
        {
            this._mode = "EnergyRefresh";
            this._energyRefreshCost = cost;
            this._energyRefreshReleaseCount = releaseRefreshCount;
            this._energyRefreshValue = refreshValue;
        }
        public void SetupForStartByStrengthSupplyByItem(int itemNum)
        {
            this._mode = "StrengthSupplyByItem";
            this._maxStrengthSupplyItemNum = itemNum;
        }
        public void SetupForStartByEnergySupplyByItem(int itemNum)
        {
            this._mode = "EnergySupplyByItem";
            this._maxEnergySupplyItemNum = itemNum;
        }
        public void SetupForStartByCardSoulGoldRefresh(int currGoldRefreshCount, int maxGoldRefreshCount)
        {
            this._mode = "CardSoulGoldRefreshConfirm";
            this._cardSoulGoldRefreshCurrGoldRefreshCount = currGoldRefreshCount;
            this._cardSoulGoldRefreshMaxGoldRefreshCount = maxGoldRefreshCount;
        }
        /// <summary>
        /// The mode string is taken as given. DecomposeCardConfirm, DecomposeEquipConfirm and
        /// DecomposeKongfuConfirm have branches in the view switch, and a string matching no case
        /// falls to the default, so the controller receives no text for it.
        /// </summary>
        public void SetupForStartByDecomposRefresh(string mode)
        {
            this._mode = mode;
        }
        /// <summary>
        /// Shares the PvE refresh tip layout in the view switch, passing its own cost and remaining
        /// count.
        /// </summary>
        public void SetupForStartByJuXianZhuangChallengeCountRefresh(int releaseRefreshCount, int refreshCost)
        {
            this._mode = "JuXianZhuang";
            this._juXianZhuangRefreshReleaseCount = releaseRefreshCount;
            this._juXianZhuangRefreshCost = refreshCost;
        }
        public void SetupForBattleResultCommitFailed()
        {
            this._mode = "BattleresultCommitFailed";
        }
        /// <summary>
        /// The four values reach the controller in this order: cost, refresh amount, used count,
        /// maximum count.
        /// </summary>
        public void SetupForDaoChangActivityChallengeCountRefresh(int moneyCost,int refreshCount,int currUsedCount, int maxUsefulCount)
        {
            this._mode = "DaoChangActivityChallengeCountRefresh";
            this._daoChangRefreshCostMoney = moneyCost;
            this._daoChangRefreshCountOnce = refreshCount;
            this._daoChangCurrUsedRefreshCount = currUsedCount;
            this._daoChangMaxUsefulRefreshCount = maxUsefulCount;
        }
        // 翻牌购买
        public void SetupForTreasureHuntGold(int treasureHuntGoldRefreshCount, int treasureHuntGoldRefreshCountMax, int treasureHuntNeedGold)
        {
            this._mode = "TreasureHuntGoldConfirm";
            this._treasureHuntGoldRefreshCount = treasureHuntGoldRefreshCount;
            this._treasureHuntGoldRefreshCountMax = treasureHuntGoldRefreshCountMax;
            this._treasureHuntNeedGold = treasureHuntNeedGold;
        }
        // 免费翻牌
        public void SetupForTreasureHuntFree()
        {
            this._mode = "TreasureHuntFreeConfirm";
        }

        // 物流派送选卡
        public void SetupForSFExpressageSelectCard(int sFExpressageSelectCardPercent)
        {
            this._sFExpressageSelectCardPercent = sFExpressageSelectCardPercent;
            this._mode = "SFExpressageSelectCard";
        }

        // 物流派送刷新
        public void SetupForSFExpressageRefresh(int needGold, int currentRefreshCount, int refreshCountMax)
        {
            this._sFExpressageRefreshNeedGold = needGold;
            this._sFExpressageRefreshCount = currentRefreshCount;
            this._sFExpressageRefreshCountMax = refreshCountMax;
            this._mode = "SFExpressageRefresh";
        }

        /// <summary>
        /// 出售低等级武将
        /// </summary>
        public void SetupForSellLowerLevelCard()
        {
            this._mode = "SellLowerLevelCard";
        }

        /// <summary>
        /// 出售低等级装备
        /// </summary>
        public void SetupForSellLowerLevelEquip()
        {
            this._mode = "SellLowerLevelEquip";
        }

        /// <summary>
        /// 祈福消费
        /// </summary>
        /// <param name="goldCost"></param>
        /// <param name="refreshCount"></param>
        /// <param name="currUsedCount"></param>
        /// <param name="maxUsefulCount"></param>
        public void SetupForGuildPrayBuy(int goldCost, int refreshCount, int currUsedCount, int maxUsefulCount)
        {
            this._mode = "GuildPrayBuy";
            this._guildPrayGoldCost = goldCost;
            this._guildPrayRefreshCount = currUsedCount;
            this._guildPrayCurrUsedCount = currUsedCount;
            this._guildPrayMaxUsefulCount = maxUsefulCount;
        }

        /// <summary>
        /// 公会商店刷新
        /// </summary>
        public void SetupForGuildShopRefresh()
        {
            // Stores only the mode. The cost and counts are read from the player context when the
            // view is filled, so they are whatever the context holds at that moment.
            this._mode = "GuildShopRefresh";
        }


        /// <summary>
        /// 神秘商人刷新
        /// </summary>
        public void SetupForMysteryBussinessmanRefresh()
        {
            // Like the guild shop mode, the mystery merchant modes carry no numbers, and the view
            // switch reads the price and counts from the player context.
            this._mode = "MysteryBussinessmanRefresh";
        }

        public void SetupForMysteryBussinessmanForeverBuy()
        {
            this._mode = "MysterBussinessmanForeverBuy";
        }

        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            Quaterex.ProjectM.Core.SceneManager sceneMgr = Quaterex.ProjectM.Core.SceneManager.instance;
            // Asks the scene manager for the layer named TipsWindowUIPrefab, supplying the
            // prefab's resource path for loading.
            _uiLayer = sceneMgr.FindOrCreateLayer("TipsWindowUIPrefab", ScreenLayerType.UI,
                                                  new string[]
                                                  {Quaterex.ProjectM.Core.ResourcePathHelper.GetResPath("TipsWindowUIPrefab")});
            // Hands the caller's callback to the layer so it fires when the layer finishes
            // loading.
            _uiLayer.events += OnLayerLoadFinished;
        }

        protected override void OnLoadResComplete()
        {
            Debug.Log("TipsWindowUITask::OnLoadResComplete");
            Quaterex.ProjectM.Core.SceneManager sceneMgr = Quaterex.ProjectM.Core.SceneManager.instance;
            // Pushed on every load, including reloads where the controller is already bound.
            sceneMgr.PushStack(_uiLayer);

            // The controller is searched for and its buttons subscribed only when none is cached.
            // Repeated loads therefore never add a second handler, and one click never fires
            // twice.
            if(_baseController == null)
            {
                // Passing true includes inactive children, so a controller on an object hidden in
                // the prefab is still found. The first match is used.
                TipsWindowsUIController[] baseCtrls =
                    _uiLayer.GetComponentsInChildren<TipsWindowsUIController>(true);
                if (baseCtrls.Length == 0)
                {
                    // A prefab without the controller is a hard failure, since every later step
                    // uses it.
                    throw new Exception("TipsWindowUIController can not find");
                }

                _baseController = baseCtrls[0];
                _baseController.eventOnCancelButtonClick += OnCancelButtonClick;
                _baseController.eventOnConfirmButtonClick += OnConfirmButtonClick;
            }

            // View data is filled before input is unblocked, so a button press cannot reach the
            // handlers while the text still belongs to an earlier mode.
            UpdateDynamicDataToView();
            UnblockUIInput();
        }

        /// <summary>
        /// Dispatches on _mode to the controller setter for that dialog, ignoring the optional
        /// param. An empty _mode, the initial value, matches no case and leaves the controller
        /// unchanged.
        /// </summary>
        protected override void UpdateDynamicDataToViewImpl(string param = "")
        {
            switch (_mode)
            {
                    case "PveLevelsRefresh":
                    this._baseController.SetTipsInfoForPveLevelsRefresh(_pveLevelRefreshCost, _pveLevelRefreshReleaseCount);
                    break;

                    case "JuXianZhuang":
                    this._baseController.SetTipsInfoForPveLevelsRefresh(_juXianZhuangRefreshCost, _juXianZhuangRefreshReleaseCount);
                    break;

                    case "PvpCountRefresh":
                    this._baseController.SetTipsInfoForPvpCountRefresh( _pvpRefreshCost, _pvpRefreshReleaseCount);
                    break;

                    case "StrengthRefresh":
                    // Strength and energy tips take cost, amount restored, then remaining count,
                    // which differs from the order their Setup methods receive them in.
                    this._baseController.SetTipsInfoForStrenghRefresh(_strengthRefreshCost, _strengthRefreshValue, _strengthRefreshReleaseCount);
                    break;

                    case "EnergyRefresh":
                    this._baseController.SetTipsInfoForEnergyRefresh(_energyRefreshCost, _energyRefreshValue, _energyRefreshReleaseCount);
                    break;

                    case "StrengthSupplyByItem":
                    this._baseController.SetTipsInfoForStrengthSupplyByItem(this._maxStrengthSupplyItemNum);
                    break;

                    case "EnergySupplyByItem":
                    this._baseController.SetTipsInfoForEnergySupplyByItem(this._maxEnergySupplyItemNum);
                    break;

                    case "CardSoulGoldRefreshConfirm":
                    this._baseController.SetTipsInfoForCardSoulShopGoldRefreshConfirm(this._cardSoulGoldRefreshCurrGoldRefreshCount, this._cardSoulGoldRefreshMaxGoldRefreshCount);
                    break;

                    case "DecomposeCardConfirm":
                    this._baseController.SetDecomposeCardConfirm();
                    break;

                    case "DecomposeEquipConfirm":
                    this._baseController.SetDecomposeEquipConfirm();
                    break;

                    case "DecomposeKongfuConfirm":
                    this._baseController.SetDecomposeKongfuConfirm();
                    break;

                    case "BattleresultCommitFailed":
                    this._baseController.SetBattleResultCommitFailed();
                    break;

                    case "TreasureHuntGoldConfirm":
                    // Gold goes first here, though SetupForTreasureHuntGold receives it last.
                    this._baseController.SetTreasureHuntGoldConfirm(this._treasureHuntNeedGold,this._treasureHuntGoldRefreshCount,this._treasureHuntGoldRefreshCountMax);
                    break;

                    case "TreasureHuntFreeConfirm":
                    this._baseController.SetTreasureHuntFreeConfirm();
                    break;

                    case "SFExpressageSelectCard":
                    this._baseController.SetSFExpressageSelectCardPercent(this._sFExpressageSelectCardPercent);
                    break;

                    case "SFExpressageRefresh":
                    this._baseController.SetSFExpressageRefreshConfirm(this._sFExpressageRefreshNeedGold, this._sFExpressageRefreshCount, this._sFExpressageRefreshCountMax);
                    break;

                    case "SellLowerLevelCard":
                    _baseController.SetSellLowerLevelCardConfirm();
                    break;

                    case "SellLowerLevelEquip":
                    _baseController.SetSellLowerLevelEquipConfirm();
                    break;
                    
                    case "DaoChangActivityChallengeCountRefresh":
                    _baseController.SetTipsInfoForDaoChangChallengeCountRefreshConfirm(_daoChangRefreshCostMoney, _daoChangRefreshCountOnce, _daoChangCurrUsedRefreshCount, _daoChangMaxUsefulRefreshCount);
                    break;
                    
                    case "GuildPrayBuy":
                    _baseController.SetTipsBuyPrayConfirm(_guildPrayGoldCost, 1, _guildPrayCurrUsedCount,_guildPrayMaxUsefulCount);
                    break;
                    
                    case "GuildShopRefresh":
                    // These three modes read live values from the player context rather than from
                    // fields.
                    _baseController.SetGuildShopRefreshConfirm(GameClient.instance.playerContext.GuildShopRefreshCost, GameClient.instance.playerContext.GuildShopRefreshCount, GameClient.instance.playerContext.GuildShopRefreshCountMax);
                    break;

                    case "MysteryBussinessmanRefresh":
                    _baseController.SetMysteryBussinessmanRefreshConfirm(GameClient.instance.playerContext.MysteryBussinessmanShopRefreshCost,GameClient.instance.playerContext.MysteryBussinessmanShopGoldRefreshCount,
                        GameClient.instance.playerContext.MysteryBussinessmanShopRefreshCountMax);
                    break;

                    case "MysterBussinessmanForeverBuy":
                    _baseController.SetMysteryBussinessmanForeverConfirm(GameClient.instance.playerContext.MysteryBussinessmanCtx.ForeverBuyPrice);
                    break;
                // Unmatched modes are dropped silently, with no exception or log.
                default:
                    break;
            }
        }

        /// <summary>
        /// Both overrides answer true on every call, whatever the mode.
        /// </summary>
        protected override bool IsNeedReloadDynamicRes()
        {
            return true;
        }
        protected override bool IsNeedUpdateDynamicDataCache()
        {
            return true;
        }

        #region Event Handlers
        /// <summary>
        /// The task pauses before the callback runs, so the callback can start another task or
        /// reopen this window. Clearing the callback before it runs means a second click never
        /// repeats the action, while a callback it registers is kept.
        /// </summary>
        private void OnConfirmButtonClick()
        {
            // The click sound plays even when no callback is set.
            Quaterex.ProjectM.CommonUtility.PMCommonUtility.PlaySoundWithID("CommonButton");
            
            this.Pause();
            if (EventOnConfirm != null)
            {
                Action onConfirm = EventOnConfirm;
                EventOnConfirm = null;
                onConfirm();
            }
        }

        private void OnCancelButtonClick()
        {
            // Only a running task responds, so a cancel click after the task has been paused or
            // stopped neither clears the confirm callback nor plays the sound.
            if (state != TaskState.Running)
            {
                return;
            }

            // In this case the cancel button has no effect at all, and the confirm callback stays
            // set.
            if (this.IsFlushMode())
            {
                return;
            }

            // Clearing the callback means a later confirm on a reused dialog cannot run the action
            // the player just declined.
            EventOnConfirm = null;
            Quaterex.ProjectM.CommonUtility.PMCommonUtility.PlaySoundWithID("CancelButton");
            this.Pause();
        }
        #endregion

        #region private fields
        /// <summary>
        /// Starts empty, which matches no case in the view switch, so a dialog opened without a
        /// Setup call shows no mode-specific text.
        /// </summary>
        private string _mode = "";
        private int _cardSoulGoldRefreshCurrGoldRefreshCount = 0;
        private int _cardSoulGoldRefreshMaxGoldRefreshCount = 0;
        private int _instanceId;
        private int _difficulty;
        private int _levelId;
        private int _pveLevelRefreshReleaseCount = 0;
        private int _pveLevelRefreshCost = 0;
        private int _pvpRefreshReleaseCount = 0;
        private int _pvpRefreshCost = 0;
        private int _energyRefreshValue = 0;
        private int _energyRefreshReleaseCount = 0;
        private int _energyRefreshCost = 0;
        private int _strengthRefreshValue = 0;
        private int _strengthRefreshReleaseCount = 0;
        private int _strengthRefreshCost = 0;
        private int _maxStrengthSupplyItemNum = 0;
        private int _maxEnergySupplyItemNum = 0;
        private int _juXianZhuangRefreshReleaseCount = 0;
        private int _juXianZhuangRefreshCost = 0;
        private int _treasureHuntGoldRefreshCount = 0;
        private int _treasureHuntGoldRefreshCountMax = 0;
        private int _treasureHuntNeedGold = 0;
        /// <summary>
        /// These have no explicit initializer, unlike most counters here, but int fields default to
        /// 0 anyway.
        /// </summary>
        private int _sFExpressageSelectCardPercent;
        private int _sFExpressageRefreshNeedGold;
        private int _sFExpressageRefreshCount;
        private int _sFExpressageRefreshCountMax;
        private int _daoChangRefreshCostMoney = 0;
        private int _daoChangRefreshCountOnce = 0;
        private int _daoChangCurrUsedRefreshCount = 0;
        private int _daoChangMaxUsefulRefreshCount = 0;
        private int _guildPrayGoldCost = 0;
        private int _guildPrayRefreshCount = 0;
        private int _guildPrayCurrUsedCount = 0;
        private int _guildPrayMaxUsefulCount = 0;

        #endregion
    }
}
