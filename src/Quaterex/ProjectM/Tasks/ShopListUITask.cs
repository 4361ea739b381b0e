/*
 * Drives a shop screen that shows one of four item lists at a time, chosen by the _mode string:
 * the arena credit, card soul, guild and mystery merchant shops. The task loads two layers, the
 * shop list and a quantity picker. It then fills a per-shop cache from
 * GameClient.instance.playerContext, collects the icons those items need, and keeps one sprite
 * dictionary per shop so a later SetupForStart can restore loaded icons into the shared
 * _spriteDict. Row clicks lead either to detail screens or to an exchange request. For the arena
 * credit shop that request goes through the quantity picker; the other shops send it straight to
 * the server. Refresh buttons send refresh requests or open confirmation windows, and each request
 * sent here is preceded by BlockUIInput and released in its onStop callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;




namespace Quaterex.ProjectM.Tasks
{
    //商店UITask
    internal class ShopListUITask : UITaskBaseWithLoading
    {
        /// <summary>
        /// Reads boc as it stands. The click handlers wired to the shop and picker controllers
        /// return early when this is true or the task is not Running. This is how BlockUIInput
        /// around a request keeps a second click from sending a duplicate while the first is still
        /// out.
        /// </summary>
        bool isUIInputBlocked { get { return boc; } }
        /// <summary>
        /// Current shop, one of "PvpCreditShop", "CardSoulShop", "GuildShop" or
        /// "MysteryBussinessman". Every switch in the class keys on these exact strings, so any
        /// other value matches no case.
        /// </summary>
        public string _mode;
        /// <summary>
        /// Quantity picker layer, loaded beside the shop layer in StartLoadLayerRes. It is pushed
        /// on the scene stack only for arena credit purchases and destroyed in OnStop.
        /// </summary>
        QuaterexScreenLayer _selectUseItemUILayer;
        /// <summary>
        /// Looked up once in the picker layer during OnLoadResComplete. It hands out the picker
        /// controller for an operation type, and its CurrType decides which price and which player
        /// balance the picker uses.
        /// </summary>
        SelectMultiItemFactoryController _selectUIFactoryCtrl;
        /// <summary>
        /// Picker controller chosen by ResetSelectItemUIInfo for the current purchase. Its cancel,
        /// confirm and quantity buttons route back to this task.
        /// </summary>
        SelectMultiItemUIController _selectUseItemUICtrl;
        /// <summary>
        /// Row that started the last exchange. OnExchangeButtonClick sets one of these two fields
        /// and nulls the other, so DoShopItemExchangeNetTask refreshes a single row on success.
        /// </summary>
        CardExchangeListItemUIController _cardExchangeCtrl;
        EquipKongfuItemExchangeListItemUIController _itemExchangeCtrl;
        /// <summary>
        /// Item shown in the quantity picker. It is set when an arena credit purchase opens the
        /// picker and set to null on cancel.
        /// </summary>
        ClientShopItemInfo _selectUseItem;
        /// <summary>
        /// Quantity shown in the picker. It starts at 1 when the picker opens, is clamped by
        /// OnSelectItemUpdateBuyNumButtonClick and is reset to 0 on cancel.
        /// </summary>
        int _currSelectedItemUseNum;

        //数据cache
        DateTime _nextUpdateTimeRelatedDataToViewTime = DateTime.MinValue;
        /// <summary>
        /// Each shop keeps three parts: the playerContext update stamp its cached list was built
        /// from, the filtered list itself and the icons loaded for it. MinValue marks a cache as
        /// stale, because IsNeedUpdateDynamicDataCache asks for a rebuild whenever this stamp is
        /// older than the context's.
        /// </summary>
        DateTime _lastPvpCreditShopListUpdateTime = DateTime.MinValue;
        List<ClientShopItemInfo> _cachedPvpCreditShopList = new List<ClientShopItemInfo>();
        /// <summary>
        /// Kept per shop so icons survive a switch to another shop. OnDynamicResLoadFinished copies
        /// _spriteDict in here, and SetupForStart copies it back.
        /// </summary>
        Dictionary<string, SpriteInfo> _pvpCreditShopSpriteDict = new Dictionary<string, SpriteInfo>();
        DateTime _lastCardSoulShopListUpdateTime = DateTime.MinValue;
        List<ClientShopItemInfo> _cachedCardSoulShopList = new List<ClientShopItemInfo>();
        Dictionary<string, SpriteInfo> _cardSoulShopSpriteDict = new Dictionary<string, SpriteInfo>();
        /// <summary>
        /// Guild shop counterpart of the arena credit triple above, compared against
        /// LastGuildShopListUpdateTime.
        /// </summary>
        DateTime _lastGuildShopListUpdateTime = DateTime.MinValue;
        List<ClientShopItemInfo> _cachedGuildShopList = new List<ClientShopItemInfo>();
        Dictionary<string, SpriteInfo> _guildShopSpriteDict = new Dictionary<string, SpriteInfo>();
        /// <summary>
        /// Mystery merchant counterpart, compared against LastMysteryBussinessmanShopListUpdateTime
        /// in playerContext.
        /// </summary>
        DateTime _lastMysteryBussinessShopListUpdateTime = DateTime.MinValue;
        List<ClientShopItemInfo> _cachedMysteryBussinessShopList = new List<ClientShopItemInfo>();
        Dictionary<string, SpriteInfo> _mysteryBussinessShopSpriteDict = new Dictionary<string, SpriteInfo>();

        /// <summary>
        /// Pending handler that pauses UserGuideUITask. It is added whenever a guide is launched
        /// from this screen, invoked and cleared by OnUserGuideEnd, and dropped without running on
        /// pause or stop.
        /// </summary>
        event Action eventOnUserGuideEnd;

        #region UIVariableParam_定义
	/// <summary>
	/// These bracketed tokens are tested with string.Contains, so several can be joined into one
	/// param string. ReinitBySetup forces a full list rebuild in UpdateDynamicDataToViewImpl even
	/// when NoInitList is also present.
	/// </summary>
	protected static string UVParam_ReinitBySetup  = "[ReinitBySetup]" ;
	/// <summary>
	/// Asks UpdateDynamicDataToViewImpl to update existing rows in place instead of rebuilding the
	/// list. DoShopItemExchangeNetTask stores it after a successful purchase.
	/// </summary>
	protected static string UVParam_NoInitList  = "[NoInitList]" ;
	/// <summary>
	/// Skips the list update in UpdateDynamicDataToViewImpl. In the guild and mystery shops it also
	/// skips their balance labels and timers, because those are set inside the same check.
	/// </summary>
	protected static string UVParam_NoUpdateList  = "[NoUpdateList]" ;

        #endregion //UIVariableParam

        //构造函数
        public ShopListUITask() : base(typeof(ShopListUITask).Name)
        {
        }

        //外部函数_设置并开启
        public void SetupForStart(string mode)
        {
            // Callers in this file pass the mode through the StartUITask setup delegate, including
            // the delegates that reopen this screen from detail and lack-money windows.
            _mode = mode;

            // _spriteDict is cleared first so the Add calls cannot hit a duplicate key. It is then
            // refilled with the icons this shop saved after its last sprite load, so the list can
            // draw them without waiting for a reload. An unknown mode leaves _spriteDict as it
            // was.
            switch (_mode)
            {
                case "PvpCreditShop":
                    _spriteDict.Clear();
                    foreach (var p in _pvpCreditShopSpriteDict)
                    {
                        _spriteDict.Add(p.Key, p.Value);
                    }
                    break;
                case "CardSoulShop":
                    _spriteDict.Clear();
                    foreach (var p in _cardSoulShopSpriteDict)
                    {
                        _spriteDict.Add(p.Key, p.Value);
                    }
                    break;
                case "GuildShop":
                    _spriteDict.Clear();
                    foreach (var p in _guildShopSpriteDict)
                    {
                        _spriteDict.Add(p.Key, p.Value);
                    }
                    break;
                case "MysteryBussinessman":
                    _spriteDict.Clear();
                    foreach (var p in _mysteryBussinessShopSpriteDict)
                    {
                        _spriteDict.Add(p.Key, p.Value);
                    }
                    break;
                default:
                    break;
            }
        }

        //状态变换函数
        protected override bool OnStart()
        {
            Debug.Log("ShopListUITask::OnStart");
            return base.OnStart();
        }

        protected override void OnStop()
        {
            Debug.Log("ShopListUITask::OnStop");
            // The picker layer belongs to this task alone, so it is destroyed here. Pending guide
            // handlers are dropped without running.
            SceneManager.instance.DestroyLayer(_selectUseItemUILayer);
            eventOnUserGuideEnd = null;
            base.OnStop();
        }

        protected override bool OnResume()
        {
            Debug.Log("ShopListUITask::OnResume");
            return base.OnResume();
        }

        protected override void OnPause()
        {
            Debug.Log("ShopListUITask::OnPause");
            // Dropped without running, so a later OnUserGuideEnd after resuming does not pause a
            // guide queued before the pause.
            eventOnUserGuideEnd = null;
            base.OnPause();
        }

        //Task的Tick函数
        protected override bool OnTick()
        {
            // Only the three shops with refresh timers are ticked; the arena credit shop has none.
            // The next-update stamp throttles UpdateTimeRelatedDataToView to about once per second
            // of local clock time. Its MinValue start makes the first tick update at once.
            if (_mode == "CardSoulShop")
            {
                if (_nextUpdateTimeRelatedDataToViewTime < DateTime.Now)
                {
                    _nextUpdateTimeRelatedDataToViewTime = DateTime.Now.AddSeconds(1.0f);
                    UpdateTimeRelatedDataToView();
                }
            }
            else if (_mode == "GuildShop" ||_mode == "MysteryBussinessman")
            {
                if (_nextUpdateTimeRelatedDataToViewTime < DateTime.Now)
                {
                    _nextUpdateTimeRelatedDataToViewTime = DateTime.Now.AddSeconds(1.0f);
                    UpdateTimeRelatedDataToView();
                }
            }
            // Returns true in every mode, whether or not a timer was updated this tick.
            return true;
        }

        //响应UIScene的Loaded消息
        protected override void OnLoadResComplete()
        {
            Debug.Log("ShopListUITask::OnLoadResComplete");
            // The shop layer is pushed on every load completion, whether this is the first load or
            // a later reload.
            SceneManager.instance.PushStack(_uiLayer);

            // 如果是第一次加载
            if (_shopListUICtrl == null)
            {
            	ShopListUIController[] objs = _uiLayer.GetComponentsInChildren<ShopListUIController>(true);
                // Without the controller no handler can be wired, so loading stops with an
                // exception instead of continuing with a null controller.
                if (objs.Length == 0)
                {
                    throw new Exception("ShopListUIController can not find");
            	}
                _shopListUICtrl = objs[0];
                _shopListUICtrl.EventOnMainUIButtonClick += OnUIMainUIButtonClick;
                _shopListUICtrl.EventOnPvpArenaButtonClick += OnUIPvpArenaButtonClick;
                _shopListUICtrl.EventOnPvpRankButtonClick += OnUIPvpRankButtonClick;
                _shopListUICtrl.EventOnCardDecomposeButtonClick += OnUICardDecomposeButtonClick;
                _shopListUICtrl.EventOnCardRebirthButtonClick += OnUICardRebirthButtonClick;
                _shopListUICtrl.EventOnCardSoulShopRefreshButtonClick += OnUICardSoulShopRefreshButtonClick;
                // Guild and mystery shops each have a refresh button and a return button that
                // leads back to the screen the shop belongs to.
                _shopListUICtrl.EventOnGuildShopListRefreshButtonClick += OnGuildShopListRefreshButtonClick;
                _shopListUICtrl.EventOnGuildShopReturnButtonClick += OnGuildShopReturnButtonClick;
                _shopListUICtrl.EventOnMysteryBussinessmanRefreshButtonClick += OnMysteryBussinessmanShopListRefreshButtonClick;
                _shopListUICtrl.EventOnMysteryBussinessmanShopReturnButtonClick += OnMysteryBussinessmanShopReturnButtonClick;

                // Row clicks arrive through the shared list controller. One pair of events serves
                // card rows, and the other serves equipment, kongfu and item rows.
                _shopListUICtrl.anyItemListPrefabUIController.EventOnCardExchangePictureSpriteClick += OnCardPictureSpriteClick;
                _shopListUICtrl.anyItemListPrefabUIController.EventOnCardExchangeButtonClick += OnCardExchangeButtonClick;
                _shopListUICtrl.anyItemListPrefabUIController.EventOnEquipKongfuItemExchangeIconSpriteClick += OnEquipKongfuItemExchangeIconSpriteClick;
                _shopListUICtrl.anyItemListPrefabUIController.EventOnEquipKongfuItemExchangeButtonClick += OnEquipKongfuItemExchangeButtonClick;
            }

            // The factory is looked up while no picker controller has been chosen yet.
            // ResetSelectItemUIInfo later takes the actual controller from this factory.
            if (_selectUseItemUICtrl == null)
            {
            	SelectMultiItemFactoryController[] objs = _selectUseItemUILayer.GetComponentsInChildren<SelectMultiItemFactoryController>(true);
                if (objs.Length == 0)
                {
                    throw new Exception("SelectMultiItemFactoryController can not find");
            	}
                _selectUIFactoryCtrl = objs[0];
            }

            // Draws the view with an empty param, so bInitList stays true and the list is built
            // from scratch. Input is released afterwards.
            UpdateDynamicDataToView(string.Empty);
            UnblockUIInput();
        }

        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            SceneManager sceneManager = SceneManager.instance;
            // Both layers are created or reused by name and report to the same callback.
            // CheckLoadResComplete waits for both of them plus the dynamic sprites.
            _uiLayer = sceneManager.FindOrCreateLayer("ShopListUI", ScreenLayerType.UI, ResourcePathHelper.GetResPath("ShopListUI"));
            _uiLayer.events += OnLayerLoadFinished;
        	_selectUseItemUILayer = sceneManager.FindOrCreateLayer("SelectItemNumPrefab", ScreenLayerType.UI, ResourcePathHelper.GetResPath("SelectItemNumPrefab"));
            _selectUseItemUILayer.events += OnLayerLoadFinished;
        }

        protected override void OnLayerLoadFinished(string layerName, string eventName, string param)
        {
            // Once the picker layer reports LoadOk, its subscription is removed unless the task
            // has already stopped. Later events from that layer then no longer reach this task.
            if (layerName == _selectUseItemUILayer.name
                && eventName == ScreenLayerEvent.LoadOk
                && state != TaskState.Stopped)
            {
            	_selectUseItemUILayer.events -= OnLayerLoadFinished;
            }
            base.OnLayerLoadFinished(layerName, eventName, param);
        }

	protected override bool CheckLoadResComplete()
	{
		// Loading counts as complete only when both layers and the dynamic sprites are all ready;
		// any one missing keeps it pending.
		return _uiLayer.isLoaded && _selectUseItemUILayer.isLoaded && _isDynamicResLoaded;
	}

	//外部函数_UI动态资源载入需求检查
	protected override bool IsNeedReloadDynamicRes()
	{
	// Asks for a sprite load when any cached item's IconRes is missing from this shop's saved
	// dictionary. Example: cached icons {a, b} against saved {a} returns true on reaching b. An
	// empty cached list returns false, and a mode outside the four returns true.
	switch(_mode)
	{
	case "PvpCreditShop":
		{
			foreach (ClientShopItemInfo elem in _cachedPvpCreditShopList)
	        {
	            if (!_pvpCreditShopSpriteDict.ContainsKey(elem.IconRes))
	            {
	            	return true;
	            }
	        }
		}
	return false;
	case "CardSoulShop":
		{
	        foreach (ClientShopItemInfo elem in _cachedCardSoulShopList)
	        {
	            if (!_cardSoulShopSpriteDict.ContainsKey(elem.IconRes))
	            {
	                return true;
	            }
	        }
		}
	return false;
	case "GuildShop":
		{
	        foreach (ClientShopItemInfo elem in _cachedGuildShopList)
	        {
	            if (!_guildShopSpriteDict.ContainsKey(elem.IconRes))
	            {
	                return true;
	            }
	        }
		}
	return false;
	case "MysteryBussinessman":
		{
	        foreach (ClientShopItemInfo elem in _cachedMysteryBussinessShopList)
	        {
	            if (!_mysteryBussinessShopSpriteDict.ContainsKey(elem.IconRes))
	            {
	                return true;
	            }
	        }
		}
	return false;
	}
	return true;
	}

	//是否需要更新数据cache
	protected override bool IsNeedUpdateDynamicDataCache()
	{
	// A cached list is stale when the playerContext stamp for that shop is newer than the one
	// saved at the last rebuild. An unknown mode always counts as stale.
	switch(_mode)
            {
        case "PvpCreditShop":
                return _lastPvpCreditShopListUpdateTime < GameClient.instance.playerContext.LastPvpCreditShopListUpdateTime;
		case "CardSoulShop":
                return _lastCardSoulShopListUpdateTime < GameClient.instance.playerContext.LastCardSoulShopListUpdateTime;
        case "GuildShop":
                return _lastGuildShopListUpdateTime < GameClient.instance.playerContext.LastGuildShopListUpdateTime;
        case "MysteryBussinessman":
                return _lastMysteryBussinessShopListUpdateTime < GameClient.instance.playerContext.LastMysteryBussinessmanShopListUpdateTime;
        }
        return true;
	}

	//更新数据cache
	protected override void UpdateDynamicDataCacheImpl()
	{
        // All four stamps and lists are reset before the current shop is refilled, so only one
        // shop's cache is valid at a time. Coming back to another shop later forces a rebuild
        // whenever its context stamp is later than MinValue.
        _lastPvpCreditShopListUpdateTime = DateTime.MinValue;
        _lastCardSoulShopListUpdateTime = DateTime.MinValue;
        _lastGuildShopListUpdateTime = DateTime.MinValue;
        _lastMysteryBussinessShopListUpdateTime = DateTime.MinValue;

        _cachedPvpCreditShopList.Clear();
        _cachedCardSoulShopList.Clear();
        _cachedGuildShopList.Clear();
        _cachedMysteryBussinessShopList.Clear();

        // An unknown mode still gets the resets above, leaving every cache empty and stale.
        switch (_mode)
        {
            case "PvpCreditShop":
                // The stamp is copied together with the list, so the next
                // IsNeedUpdateDynamicDataCache compares against exactly this snapshot.
                _lastPvpCreditShopListUpdateTime = GameClient.instance.playerContext.LastPvpCreditShopListUpdateTime;
                _cachedPvpCreditShopList.AddRange(
                    GameClient.instance.playerContext.PvpCreditShopItemList.FindAll(
                        delegate(ClientShopItemInfo elem)
                        {
                            // Arena credit items are kept when their lifetime cap is 0, which this
                            // filter treats as no cap, or when fewer than the cap have been
                            // exchanged. Example: cap 3 with 3 exchanged is dropped, cap 3 with 2
                            // is kept, and cap 0 with 5 is kept. The other shops copy their lists
                            // unfiltered.
                            return elem.TotalExchangeMax == 0 || elem.TotalExchangeCount < elem.TotalExchangeMax;
                        }));
                break;
            case "CardSoulShop":
                _lastCardSoulShopListUpdateTime = GameClient.instance.playerContext.LastCardSoulShopListUpdateTime;
                _cachedCardSoulShopList.AddRange(
                    GameClient.instance.playerContext.CardSoulShopItemList);
                break;
            case "GuildShop":
                _lastGuildShopListUpdateTime = GameClient.instance.playerContext.LastGuildShopListUpdateTime;
                _cachedGuildShopList.AddRange(
                    GameClient.instance.playerContext.GuildShopItemList);
                break;
            case "MysteryBussinessman":
                _lastMysteryBussinessShopListUpdateTime = GameClient.instance.playerContext.LastMysteryBussinessmanShopListUpdateTime;
                _cachedMysteryBussinessShopList.AddRange(
                    GameClient.instance.playerContext.MysteryBussinessmanShopItemList);
                break;

            default:
                break;
        }
    }

	//收集所有动态资源
	protected override void CollectAllSpriteForLoadDynamicRes(Dictionary<string, SpriteInfo> spriteDict)
	{
        // Adds one SpriteInfo per distinct IconRes. The ContainsKey checks are needed because
        // Dictionary.Add throws on a duplicate key, and several items can share an icon or the
        // passed dictionary may already hold entries.
        switch (_mode)
        {
            case "PvpCreditShop":
                foreach (ClientShopItemInfo elem in _cachedPvpCreditShopList)
                {
                    if (!spriteDict.ContainsKey(elem.IconRes))
                    {
                        SpriteInfo spriteInfo = new SpriteInfo(elem.IconRes);
                        spriteDict.Add(elem.IconRes, spriteInfo);
                    }
                }
                break;
            case "CardSoulShop":
                foreach (ClientShopItemInfo elem in _cachedCardSoulShopList)
                {
                    if (!spriteDict.ContainsKey(elem.IconRes))
                    {
                        SpriteInfo spriteInfo = new SpriteInfo(elem.IconRes);
                        spriteDict.Add(elem.IconRes, spriteInfo);
                    }
                }
                break;
            case "GuildShop":
                foreach (ClientShopItemInfo elem in _cachedGuildShopList)
                {
                    if (!spriteDict.ContainsKey(elem.IconRes))
                    {
                        SpriteInfo spriteInfo = new SpriteInfo(elem.IconRes);
                        spriteDict.Add(elem.IconRes, spriteInfo);
                    }
                }
                break;
            case "MysteryBussinessman":
                foreach (ClientShopItemInfo elem in _cachedMysteryBussinessShopList)
                {
                    if (!spriteDict.ContainsKey(elem.IconRes))
                    {
                        SpriteInfo spriteInfo = new SpriteInfo(elem.IconRes);
                        spriteDict.Add(elem.IconRes, spriteInfo);
                    }
                }
                break;
            default:
                break;
        }
    }

	//动态资源载入结束的回调函数
	protected override void OnDynamicResLoadFinished(Task task)
	{
	// After the base handler, the contents of _spriteDict replace the current shop's saved
	// dictionary, so SetupForStart can restore them the next time this shop opens. An unknown mode
	// saves nothing.
	base.OnDynamicResLoadFinished(task);
	switch(_mode)
	{
	case "PvpCreditShop":
		_pvpCreditShopSpriteDict.Clear();
		foreach (var item in _spriteDict)
		{
			_pvpCreditShopSpriteDict.Add(item.Key, item.Value);
		}
	break;
	case "CardSoulShop":
		_cardSoulShopSpriteDict.Clear();
		foreach (var item in _spriteDict)
		{
			_cardSoulShopSpriteDict.Add(item.Key, item.Value);
		}
	break;
	case "GuildShop":
		_guildShopSpriteDict.Clear();
		foreach (var item in _spriteDict)
		{
			_guildShopSpriteDict.Add(item.Key, item.Value);
		}
	break;
	case "MysteryBussinessman":
		_mysteryBussinessShopSpriteDict.Clear();
		foreach (var item in _spriteDict)
		{
			_mysteryBussinessShopSpriteDict.Add(item.Key, item.Value);
		}
	break;
	default:
	return;
	}
	}
	
	//UIController动态数据更新函数
	protected override void UpdateDynamicDataToViewImpl(string param = "")
	{
        Debug.Log("ShopListUITask::UpdateDynamicDataToView");
        // Scroll views are enabled on every refresh. The user guide launched below may disable
        // them again through its first delegate.
        _shopListUICtrl.EnableAllScrollView();

	// bInitList chooses between a full rebuild through InitWithList and an in-place update of row
	// data through UpdateListItemData. NoInitList turns it off, but a cache update, a sprite load,
	// ReinitBySetup or a mode switch turns it back on. Example: "[NoInitList]" alone updates rows
	// in place, while the same token joined with the base's data-cache-updated token rebuilds.
	bool bInitList = true;
	if (param.Contains(UVParam_NoInitList))
	{
		bInitList = false;
	}
	if (param.Contains(UVParam_DataCacheUpdated) || param.Contains(UVParam_DyResLoaded) || param.Contains(UVParam_ReinitBySetup))
	{
		bInitList = true;
	}

        // A controller still showing another shop is switched first, and the list is rebuilt
        // because the rows on screen belong to the other shop.
        if (_shopListUICtrl.Mode != _mode)
        {
            _shopListUICtrl.SwitchMode(_mode);
		bInitList = true;
	}

        PlayerContext playerContext = GameClient.instance.playerContext;

	switch(_mode)
	{
	case "PvpCreditShop":
	{
		if (!param.Contains(UVParam_NoUpdateList))
		{
                    if (bInitList)
                    {
                        // Rows draw their icons from _spriteDict, which SetupForStart or the last
                        // sprite load filled for this shop.
                        _shopListUICtrl.anyItemListPrefabUIController.InitWithList<ClientShopItemInfo>(_cachedPvpCreditShopList, _spriteDict, string.Empty, false, null, null);
                    }
                    else
                    {
                        _shopListUICtrl.anyItemListPrefabUIController.UpdateListItemData<ClientShopItemInfo>(_cachedPvpCreditShopList);
                }
		}
            // The arena credit balance is refreshed even when NoUpdateList skips the list.
            _shopListUICtrl.SetPvpCredit(GameClient.instance.playerContext.pvpCredit);
            break;
	}

	case "CardSoulShop":
	{
		if (!param.Contains(UVParam_NoUpdateList))
		{
                    if (bInitList)
                    {
                        _shopListUICtrl.anyItemListPrefabUIController.InitWithList<ClientShopItemInfo>(_cachedCardSoulShopList, _spriteDict, string.Empty, false, null, null);
                    }
                    else
                    {
                        _shopListUICtrl.anyItemListPrefabUIController.UpdateListItemData<ClientShopItemInfo>(_cachedCardSoulShopList);
                }
		}
            // The card soul balance and the refresh timer and count labels are set outside the
            // NoUpdateList check, so they refresh on every call.
            _shopListUICtrl.SetCardSoul(GameClient.instance.playerContext.CardSoul);
		UpdateTimeRelatedDataToView();
            break;
        }

	case "GuildShop":
	{
		if (!param.Contains(UVParam_NoUpdateList))
		{
                    if (bInitList)
                    {
                        _shopListUICtrl.anyItemListPrefabUIController.InitWithList<ClientShopItemInfo>(_cachedGuildShopList, _spriteDict, string.Empty, false, null, null);
                    }
                    else
                    {
                        _shopListUICtrl.anyItemListPrefabUIController.UpdateListItemData<ClientShopItemInfo>(_cachedGuildShopList);
                    }
                    // In the guild shop the contribution, the level from
                    // GuildCtx.proGuildDetailInfo and the timer are set only when the list is
                    // updated too.
                    _shopListUICtrl.SetTotalGuildContribution(GameClient.instance.playerContext.guildContribute);
                    _shopListUICtrl.SetRoomLevelNumber(GameClient.instance.playerContext.GuildCtx.proGuildDetailInfo.Level);
                    UpdateTimeRelatedDataToView();
		}
            break;

        }
        case "MysteryBussinessman":
	{
		if (!param.Contains(UVParam_NoUpdateList))
		{
                    if (bInitList)
                    {
                        _shopListUICtrl.anyItemListPrefabUIController.InitWithList<ClientShopItemInfo>(_cachedMysteryBussinessShopList, _spriteDict, string.Empty, false, null, null);
                    }
                    else
                    {
                        _shopListUICtrl.anyItemListPrefabUIController.UpdateListItemData<ClientShopItemInfo>(_cachedMysteryBussinessShopList);
                    }
                    // The mystery shop shows the card soul balance and its free refresh count,
                    // again only together with a list update.
                    _shopListUICtrl.SetMysteryBussinessmanSoul(GameClient.instance.playerContext.CardSoul);
                    _shopListUICtrl.SetMysteryBussinessmanRefreshCount(GameClient.instance.playerContext.MysteryBussinessmanFreeRefreshCount, 1);
                    UpdateTimeRelatedDataToView();
		}
            break;

		}
	}
        // A user guide tied to this task's location starts here when its config activates on UI
        // loading. Three delegates go to LaunchUserGuide: one disables the scroll views, and the
        // other two block and unblock input. The handler added below pauses the guide task at the
        // next OnUserGuideEnd. Because it is added with +=, each refresh that launches the guide
        // adds another copy.
        ConfUserGuideData userGuideConf = UserGuideUITask.QueryUserGuide(UserGuideUITask.GetLocationByUITaskName(typeof(ShopListUITask).Name));
        if (userGuideConf != null && userGuideConf.IsActivateByUILoading)
        {
            UserGuideUITask.LaunchUserGuide(userGuideConf,
                delegate()
                {
                    _shopListUICtrl.DisableAllScrollView();
                },
                delegate()
                {
                    BlockUIInput();
                },
                delegate()
            {
                    UnblockUIInput();
                }
            );
            eventOnUserGuideEnd += delegate()
                {
                    UITaskManager.Instance.PauseUITask(typeof(UserGuideUITask).Name);
                };
        }
    }

        //UIController动态数据更新函数
        protected void UpdateTimeRelatedDataToView()
        {
            // Runs from OnTick and from view updates, so it has to tolerate a controller that is
            // not bound yet. Each timer label is given the shop's next free refresh time together
            // with the current server time.
            if (_mode == "CardSoulShop")
            {
                if (_shopListUICtrl != null)
                    {
                    _shopListUICtrl.SetCardSoulShopFreeRefreshTime(
                            GameClient.instance.playerContext.CardSoulShopNextFreeRefreshTime, GameClient.instance.playerContext.CurrentServerTime);
                    // The second number is how many of the refresh item the player holds. The item
                    // id is read from the configurable constant MysteryShopRefreshItemId.
                    _shopListUICtrl.SetCardSoulShopRefreshCount(
                            GameClient.instance.playerContext.CardSoulShopFreeRefreshCount,
                            (int)GameClient.instance.playerContext.GetItemCountById(LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_MysteryShopRefreshItemId).Value));
                }
            }
            else if (_mode == "GuildShop")
            {
                if (_shopListUICtrl != null)
                {
                    _shopListUICtrl.SetGuildShopRefreshTime(
                        GameClient.instance.playerContext.GuildShopNextFreeRefreshTime, GameClient.instance.playerContext.CurrentServerTime);
                }
            }
            else if (_mode == "MysteryBussinessman")
            {
                if (_shopListUICtrl != null)
                    {
                    _shopListUICtrl.SetMysteryBussinessman(GameClient.instance.playerContext.MysteryBussinessmanShopNextFreeRefreshTime, GameClient.instance.playerContext.CurrentServerTime);
                }
            }
        }

        void UpdateSelectItemUIInfo()
        {
            // The total is the unit cost times the quantity, with the unit cost picked by the
            // picker's operation type. Example: unit cost 20 and quantity 3 show 60.
            _selectUseItemUICtrl.SetTotalCostGoldValueLabel(GetShopItemCostByControllerType() * _currSelectedItemUseNum);
            _selectUseItemUICtrl.SetNumberValueLabel(_currSelectedItemUseNum);
            int curreTimes, totalTimes;
            // Today's exchanges and today's cap, as the item reports them, are shown as the
            // release counter.
            _selectUseItem.GetTodayReleaseExchangeCount(out curreTimes, out totalTimes);
            _selectUseItemUICtrl.SetReleaseTimesValueLabel(curreTimes, totalTimes);
        }

        void ResetSelectItemUIInfo(SelectMultiItemFactoryController.OperationType type)
        {
            // Takes the picker variant for the given operation type from the factory and
            // subscribes this task's three handlers to it. Each call adds another subscription to
            // whichever controller comes back. The price and balance helpers read the factory's
            // CurrType rather than this controller.
            _selectUseItemUICtrl = _selectUIFactoryCtrl.GetSelectUIControllerByType(type);
            _selectUseItemUICtrl.EventOnCancelButtonClick += OnSelectItemUICancelButtonClick;
            _selectUseItemUICtrl.EventOnConfirmButtonClick += OnSelectItemUIConfirmButtonClick;
            _selectUseItemUICtrl.EventOnUpdateBuyNumButtonClick += OnSelectItemUpdateBuyNumButtonClick;
        }

        //UIController事件响应
        //突破
        void OnUIPvpArenaButtonClick()
        {
            Debug.Log("ShopListUITask::OnUIPvpArenaButtonClick");
             // Handlers wired to the shop controller share this guard. Most then play the click
             // sound and end any running guide before acting.
             if (isUIInputBlocked || state != TaskState.Running)
            {
              return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();
            // This task pauses before the arena screen is started.
            Pause();
            UITaskManager.Instance.StartUITask<PvpArenaUITask>(typeof(PvpArenaUITask).Name, null);
        }

        //排名
        void OnUIPvpRankButtonClick()
        {
            Debug.Log("ShopListUITask::OnUIPvpRankButtonClick");
            if (isUIInputBlocked || state != TaskState.Running)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();

            // Input stays blocked while the top-rank request is out, and the onStop callback
            // unblocks it first. On success the task pauses and passes the player's current arena
            // rank and the returned top players to PvpRankUITask. On failure a relogin tip or a
            // generic network tip is shown and the screen stays as it was.
            BlockUIInput();
            ArenaTopRankReqNetTask reqTask = new ArenaTopRankReqNetTask();
		reqTask.onStop += delegate(Task task)
		{
            UnblockUIInput();
			ArenaTopRankReqNetTask returnTask = task as ArenaTopRankReqNetTask;
			if (returnTask.isSuccess)
			{
                    Pause();
				UITaskManager.Instance.StartUITask<PvpRankUITask>(typeof(PvpRankUITask).Name,
					delegate(PvpRankUITask newTask)
					{
                            newTask.SetupForStart(GameClient.instance.playerContext.currentArenaRank,
							returnTask.Msg.TopPlayers);
					});
			}
                else if (returnTask.isRelogin)
			{
				TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value);
			}
			else
			{
				TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value);
			}
		};
		reqTask.Start();
	}

        void OnUICardDecomposeButtonClick()
        {
            Debug.Log("ShopListUITask::OnUICardDecomposeButtonClick");
             if (isUIInputBlocked || state != TaskState.Running)
            {
              return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();
            Pause();
            // Decompose and rebirth open the same DecomposeUITask and differ only in the mode
            // string passed to it.
            UITaskManager.Instance.StartUITask<DecomposeUITask>(typeof(DecomposeUITask).Name,
                delegate(DecomposeUITask decomposeTask)
                {
                    decomposeTask.SetupForStart(false, "Decompose");
                });
        }


        void OnUICardRebirthButtonClick()
        {
            Debug.Log("ShopListUITask::OnUICardRebirthButtonClick");
             if (isUIInputBlocked || state != TaskState.Running)
            {
              return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();
            Pause();
            UITaskManager.Instance.StartUITask<DecomposeUITask>(typeof(DecomposeUITask).Name,
                delegate(DecomposeUITask decomposeTask)
                {
                    decomposeTask.SetupForStart(false, "Reborn");
                });
        }

        void OnUICardSoulShopRefreshButtonClick()
        {
            Debug.Log("ShopListUITask::OnUICardSoulShopRefreshButtonClick");
             if (isUIInputBlocked || state != TaskState.Running)
            {
              return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();
            // There are three outcomes. When a refresh now needs gold and
            // CheckCardSoulShopGoldRefresh fails, a tip is shown. When it needs gold and that
            // check passes, a confirmation window shows the used and maximum gold refresh counts
            // and forwards Confirm to OnCardSoulGoldRefreshConfirm. Otherwise the request is sent
            // at once.
            if (GameClient.instance.playerContext.CheckCardSoulShopRefreshNeedGold())
            {
                if (!GameClient.instance.playerContext.CheckCardSoulShopGoldRefresh())
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("CardSoulShopGoldRefreshNoMore", "CardSoulShopGoldRefreshNoMore").Value);
                }
                else
                {
                    UITaskManager.Instance.StartUITask<TipsWindowUITask>(typeof(TipsWindowUITask).Name,
                        delegate(TipsWindowUITask task)
                        {
                            task.SetupForStartByCardSoulGoldRefresh(
                                GameClient.instance.playerContext.CardSoulShopGoldRefreshCount,
                                GameClient.instance.playerContext.CardSoulShopGoldRefreshCountMax);
                            task.SetEventOnConfirm(OnCardSoulGoldRefreshConfirm);
                        });
                }
            }
            else
            {
                BlockUIInput();
                // The first constructor flag is true when the free refresh count is 0 or less. The
                // gold path in OnCardSoulGoldRefreshConfirm passes false and true instead.
                CardSoulShopRefreshNetTask refreshTask = new CardSoulShopRefreshNetTask(GameClient.instance.playerContext.CardSoulShopFreeRefreshCount <= 0, false);
                refreshTask.onStop += delegate(Task task)
            {
                UnblockUIInput();
                    CardSoulShopRefreshNetTask returnTask = task as CardSoulShopRefreshNetTask;
                if (returnTask.isSuccess)
                {
                    // On success the new-event tag stays visible only while free refreshes remain.
                    // Data and view are resynced on failure too, so the screen shows whatever
                    // state playerContext now holds.
                    _shopListUICtrl.ShowRefreshNewEventTag(GameClient.instance.playerContext.CardSoulShopFreeRefreshCount > 0);
                    UpdateDynamicDataAndView();
                }
                else
                {
                    UpdateDynamicDataAndView();
                    if (returnTask.isRelogin)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value);
                    }
                    else
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value);
                    }
                }
            };
            refreshTask.Start();
	}
        }

        void OnGuildShopListRefreshButtonClick()
        {
            Debug.Log("ShopListUITask::OnGuildShopListRefreshButtonClick");
            if (isUIInputBlocked || state != TaskState.Running)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();
            // The refresh cap is checked before the confirmation window opens.
            // OnGuildShopRefreshConfirm checks the count again together with the contribution
            // cost.
            if (GameClient.instance.playerContext.GuildShopRefreshCount >= GameClient.instance.playerContext.GuildShopRefreshCountMax)
            {
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GuildPrayFailBuyCount", "GuildPrayFailBuyCount").Value);
                return;
            }
            // The confirmation window forwards its Confirm button to OnGuildShopRefreshConfirm,
            // which sends the actual request.
            UITaskManager.Instance.StartUITask<TipsWindowUITask>(typeof(TipsWindowUITask).Name, 
                delegate(TipsWindowUITask task)
                {
                    task.SetupForGuildShopRefresh();
                    task.SetEventOnConfirm(OnGuildShopRefreshConfirm);
                });
	}

        //返回公会界面
        void OnGuildShopReturnButtonClick()
        {
            Debug.Log("ShopListUITask::OnGuildShopReturnButtonClick");
            if (isUIInputBlocked || state != TaskState.Running)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");

            BlockUIInput();
            // The guild screen opens only after its info request succeeds, and this task pauses
            // only in that case. On failure the shop stays in front with a tip.
            OnGuildInfoReqNetTask reqTask = new OnGuildInfoReqNetTask();
            reqTask.onStop += delegate(Task task)
            {
                UnblockUIInput();
                OnGuildInfoReqNetTask returnTask = task as OnGuildInfoReqNetTask;
                if (returnTask.isSuccess)
                {
                    Pause();
                    UITaskManager.Instance.StartUITask<GuildDetailInfoUITak>(typeof(GuildDetailInfoUITak).Name,
                        delegate(GuildDetailInfoUITak guildTask)
                        {
                            guildTask.SetupForStart("DetailInfo");
                        });
                }
                else if (returnTask.isRelogin)
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", "NetTaskFailRelogin").Value);
                }
                else
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", "NetTaskFail").Value);
                }
            };
            reqTask.Start();
        }

        //神秘商人刷新
        void OnMysteryBussinessmanShopListRefreshButtonClick()
        {
            Debug.Log("ShopListUITask::OnMysteryBussinessmanShopListRefreshButtonClick");
             if (isUIInputBlocked || state != TaskState.Running)
            {
              return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");
            // When the merchant's LeaveTime is already before the server time, a tip is shown, and
            // the task pauses and opens the activity screen on the merchant tab instead of
            // refreshing.
            if (GameClient.instance.playerContext.MysteryBussinessmanCtx.LeaveTime < GameClient.instance.playerContext.CurrentServerTime) 
            {
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("MysteryBussinessmanLeave", "MysteryBussinessmanLeave").Value);
                Pause();
	            UITaskManager.Instance.StartUITask<GameActivityUITask>(typeof(GameActivityUITask).Name,
		            delegate(GameActivityUITask returnTask)
		            {
			            returnTask.SetupForStartByCustomTabType(GameActivityUIController.ActivityType.MysteryBussinessman);
		            });
            }
            else if(GameClient.instance.playerContext.MysteryBussinessmanFreeRefreshCount > 0)
            {
                // Free refreshes skip the confirmation window. OnMysteryBussinessmanRefreshConfirm
                // still compares gold with the refresh cost before sending, on this path as well.
                OnMysteryBussinessmanRefreshConfirm();
            }
            else
            {
                // Without free refreshes, the gold refresh count is checked against its cap before
                // the confirmation window opens.
                if (GameClient.instance.playerContext.MysteryBussinessmanShopGoldRefreshCount >= GameClient.instance.playerContext.MysteryBussinessmanShopRefreshCountMax)
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GuildPrayFailBuyCount", "GuildPrayFailBuyCount").Value);
                    return;
                }
                UITaskManager.Instance.StartUITask<TipsWindowUITask>(typeof(TipsWindowUITask).Name,
                delegate(TipsWindowUITask task)
                {
                    task.SetupForMysteryBussinessmanRefresh();
                    task.SetEventOnConfirm(OnMysteryBussinessmanRefreshConfirm);
                });
            }
            

        }

        //返回神秘商人界面
        void OnMysteryBussinessmanShopReturnButtonClick()
        {
            Debug.Log("ShopListUITask::OnMysteryBussinessmanShopReturnButtonClick");
             if (isUIInputBlocked || state != TaskState.Running)
            {
              return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");
            Pause();
            UITaskManager.Instance.StartUITask<GameActivityUITask>(typeof(GameActivityUITask).Name,
	            delegate(GameActivityUITask returnTask)
	            {
		            returnTask.SetupForStartByCustomTabType(GameActivityUIController.ActivityType.MysteryBussinessman);
	            });
        }

        void OnCardSoulGoldRefreshConfirm()
        {
            PMCommonUtility.PlaySoundWithID("CommonButton");
            // Too little gold opens the lack-money box with two delegates: one starts a
            // ShopListUITask in the card soul shop, and the other pauses this task.
            // LackMoneyMsgBoxUITask decides which one runs and when.
            if (GameClient.instance.playerContext.goldMoney < GameClient.instance.playerContext.CardSoulShopGoldRefreshCost)
            {
                UITaskManager.Instance.StartUITask<LackMoneyMsgBoxUITask>(typeof(LackMoneyMsgBoxUITask).Name, 
                delegate (LackMoneyMsgBoxUITask task)
                {
                    task.SetupForStart(delegate
                    {
                        UITaskManager.Instance.StartUITask<ShopListUITask>(typeof(ShopListUITask).Name,
                            delegate(ShopListUITask shopListTask)
                            {
                                shopListTask.SetupForStart("CardSoulShop");
                            });
                    }, 
                    delegate
                    {
                        Pause();
                    });
                }
                );
            }
            else
            {
                BlockUIInput();
                // This is the gold refresh request. Success and failure resync the view just as on
                // the free path.
                CardSoulShopRefreshNetTask refreshTask = new CardSoulShopRefreshNetTask(false, true);
                refreshTask.onStop += delegate(Task task)
                {
                    UnblockUIInput();
                    CardSoulShopRefreshNetTask returnTask = task as CardSoulShopRefreshNetTask;
                    if (returnTask.isSuccess)
                    {
                        _shopListUICtrl.ShowRefreshNewEventTag(GameClient.instance.playerContext.CardSoulShopFreeRefreshCount > 0);
                        UpdateDynamicDataAndView();
                    }
                    else
                    {
                        UpdateDynamicDataAndView();
                        if (returnTask.isRelogin)
                        {
                            TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value);
                        }
                        else
                        {
                            TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value);
                        }
                    }
                };
                refreshTask.Start();
            }
        }

        void OnGuildShopRefreshConfirm()
        {
            PMCommonUtility.PlaySoundWithID("CommonButton");
            // Contribution is checked before the count cap. Only with enough contribution and
            // refreshes left does the request go out with input blocked.
            if (GameClient.instance.playerContext.guildContribute < GameClient.instance.playerContext.GuildShopRefreshCost)
            {
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GuildContributionNotEnough", "GuildContributionNotEnough").Value);
            }
            else if (GameClient.instance.playerContext.GuildShopRefreshCount == GameClient.instance.playerContext.GuildShopRefreshCountMax)
            {
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GuildShopRefreshCountOver", "GuildShopRefreshCountOver").Value);
            }
            else
            {
                BlockUIInput();
                GuildShopRefreshNetTask refreshTask = new GuildShopRefreshNetTask();
                refreshTask.onStop += delegate(Task task)
                {
                    UnblockUIInput();
                    GuildShopRefreshNetTask returnTask = task as GuildShopRefreshNetTask;
                    if (returnTask.isSuccess)
            {
                        UpdateDynamicDataAndView();
                    }
                    else
                    {
                        // The view is resynced before the failure tip, so counts and the list
                        // match playerContext even after a failed refresh.
                        UpdateDynamicDataAndView();
                        if (returnTask.isRelogin)
                        {
                            TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value);
                        }
                        else
                        {
                            TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value);
                        }
                    }
                };
                refreshTask.Start();
            }
        }

        void OnMysteryBussinessmanRefreshConfirm()
        {
            PMCommonUtility.PlaySoundWithID("CommonButton");
            // Same gold check and lack-money flow as the card soul gold refresh, except the
            // reopened screen is the mystery shop.
            if (GameClient.instance.playerContext.goldMoney < GameClient.instance.playerContext.MysteryBussinessmanShopRefreshCost)
            {
                UITaskManager.Instance.StartUITask<LackMoneyMsgBoxUITask>(typeof(LackMoneyMsgBoxUITask).Name,
                delegate (LackMoneyMsgBoxUITask task)
                {
                            task.SetupForStart(delegate
                        {
                                UITaskManager.Instance.StartUITask<ShopListUITask>(typeof(ShopListUITask).Name,
                                delegate(ShopListUITask shopListTask)
                            {
                                    shopListTask.SetupForStart("MysteryBussinessman");
                            });
                        },
                            delegate
                        {
                                Pause();
                        });
                    }
                );
            }
            else
            {

                BlockUIInput();
                MysteryBussinessmanRefreshReqNetTask refreshTask = new MysteryBussinessmanRefreshReqNetTask();
                refreshTask.onStop += delegate(Task task)
                {
                    UnblockUIInput();
                    MysteryBussinessmanRefreshReqNetTask returnTask = task as MysteryBussinessmanRefreshReqNetTask;
                    if (returnTask.isSuccess)
                    {
                        UpdateDynamicDataAndView();
                    }
                    else 
                    {
                        // As in the other refresh callbacks, the view is resynced on failure
                        // before the tip is shown.
                        UpdateDynamicDataAndView();
                        if (returnTask.isRelogin)
                    {
                            TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value);
                        }
                        else
                        {
                            TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value);
                        }

                    }
                };
                refreshTask.Start();
                    }
                    }
    

        void OnCardPictureSpriteClick(CardExchangeListItemUIController ctrl)
        {
            Debug.Log("ShopListUITask::OnUICardPictureSpriteClick");
             if (isUIInputBlocked || state != TaskState.Running)
            {
              return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();
            // In every shop only card and card fragment rows open a detail screen; other item
            // types ignore the picture click. The task pauses, looks up the card config by ItemId
            // and gives CardInfoUITask a delegate that starts ShopListUITask again with _mode.
            // That field is read when the delegate runs, not at click time.
            switch (_mode)
            {
                case "CardSoulShop":
                    {
                        switch(ctrl.ShopItemInfo.ItemType)
                        {
                            case ItemType.ItemType_Card:
                            case ItemType.ItemType_CardFragment:
                                Pause();
                                ConfCardInfo cardInfo = LogicDataHelper.ConfigDataLoader.GetCardInfo(ctrl.ShopItemInfo.ItemId);
                                UITaskManager.Instance.StartUITask<CardInfoUITask>(typeof(CardInfoUITask).Name,
                                    delegate(CardInfoUITask task)
                                    {
                                        task.SetupOnStart(cardInfo, string.Empty,
                                            delegate
                                            {
                                                UITaskManager.Instance.StartUITask<ShopListUITask>(typeof(ShopListUITask).Name,
                                                delegate(ShopListUITask returnTask)
                                                {
                                                    returnTask.SetupForStart(_mode);
                                                });
                                            });
                                    });
                                break;
                            default:
                                break;
                        }
                    }
                    break;

                case "PvpCreditShop":
                    {
                        switch(ctrl.ShopItemInfo.ItemType)
                        {
                            case ItemType.ItemType_Card:
                            case ItemType.ItemType_CardFragment:
                                Pause();
                                ConfCardInfo cardInfo = LogicDataHelper.ConfigDataLoader.GetCardInfo(ctrl.ShopItemInfo.ItemId);
                                UITaskManager.Instance.StartUITask<CardInfoUITask>(typeof(CardInfoUITask).Name,
                                    delegate(CardInfoUITask task)
                                    {
                                        task.SetupOnStart(cardInfo, string.Empty,
                                            delegate
                                            {
                                                UITaskManager.Instance.StartUITask<ShopListUITask>(typeof(ShopListUITask).Name,
                                                delegate(ShopListUITask returnTask)
                                                {
                                                    returnTask.SetupForStart(_mode);
                                                });
                                            });
                                    });
                                break;
                            default:
                                break;
                        }
                    }
                    break;

                case "GuildShop":
                    {
                        switch(ctrl.ShopItemInfo.ItemType)
                        {
                            case ItemType.ItemType_Card:
                            case ItemType.ItemType_CardFragment:
                                Pause();
                                ConfCardInfo cardInfo = LogicDataHelper.ConfigDataLoader.GetCardInfo(ctrl.ShopItemInfo.ItemId);
                                UITaskManager.Instance.StartUITask<CardInfoUITask>(typeof(CardInfoUITask).Name,
                                    delegate(CardInfoUITask task)
                                    {
                                        task.SetupOnStart(cardInfo, string.Empty,
                                            delegate
                                            {
                                                UITaskManager.Instance.StartUITask<ShopListUITask>(typeof(ShopListUITask).Name,
                                                delegate(ShopListUITask returnTask)
                                                {
                                                    returnTask.SetupForStart(_mode);
                                                });
                                            });
                                    });
                                break;
                            default:
                                break;
                        }
                }
                    break;

                case "MysteryBussinessman":
                {
                        switch(ctrl.ShopItemInfo.ItemType)
                        {
                            case ItemType.ItemType_Card:
                            case ItemType.ItemType_CardFragment:
                                Pause();
                                ConfCardInfo cardInfo = LogicDataHelper.ConfigDataLoader.GetCardInfo(ctrl.ShopItemInfo.ItemId);
                                UITaskManager.Instance.StartUITask<CardInfoUITask>(typeof(CardInfoUITask).Name,
                                    delegate(CardInfoUITask task)
                                    {
                                        task.SetupOnStart(cardInfo, string.Empty,
                                            delegate
                                            {
                                                UITaskManager.Instance.StartUITask<ShopListUITask>(typeof(ShopListUITask).Name,
                                                delegate(ShopListUITask returnTask)
                                                {
                                                    returnTask.SetupForStart(_mode);
                                                });
                                            });
                                    });
                                break;
                            default:
                                break;
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        void OnCardExchangeButtonClick(CardExchangeListItemUIController ctrl)
        {
            Debug.Log("ShopListUITask::OnUICardExchangeButtonClick");
            if (isUIInputBlocked || state != TaskState.Running)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();
            // Card rows pass themselves as the card controller and null as the item controller,
            // which tells DoShopItemExchangeNetTask which row to refresh.
            OnExchangeButtonClick(ctrl.ShopItemInfo, ctrl, null);
        }

        void OnExchangeButtonClick(ClientShopItemInfo shopItemInfo, CardExchangeListItemUIController cardCtrl, EquipKongfuItemExchangeListItemUIController itemCtrl)
        {
            // Input is blocked first. The refusal and picker branches unblock it here, and the
            // direct-exchange branches unblock it in the request's onStop.
            BlockUIInput();
            // The row controllers are kept so the purchase callback can refresh exactly the
            // row that was bought, in every shop.
            _cardExchangeCtrl = cardCtrl;
            _itemExchangeCtrl = itemCtrl;
            // IsExchangeable is checked before any request is built; when it refuses, a tip is
            // shown for the matching reason. Most reasons show a tip only for arena credit items,
            // while a lack of currency also covers guild contribution. Other currencies get no
            // tip, and the click simply ends.
            ClientShopItemInfo.ExchangeableCondType condType = shopItemInfo.IsExchangeable();
            if (condType != ClientShopItemInfo.ExchangeableCondType.ExchangeEnabled)
        {
                switch (condType)
                {
                    case ClientShopItemInfo.ExchangeableCondType.ExchangeCurrencyNotEnough://货币不够
    	{
                        if (shopItemInfo.CurrencyType == CurrencyType.CurrencyType_ArenaCredit)
    	{
                            TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("ExchangeCurrencyNotEnough", "ExchangeCurrencyNotEnough").Value);
                        }
                        else if (shopItemInfo.CurrencyType == CurrencyType.CurrencyType_GuildContribute)
                        {
                            TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GuildContributionNotEnough", "GuildContributionNotEnough").Value);
                        }
                    }
                        break;
                    case ClientShopItemInfo.ExchangeableCondType.ExchangeGoldMoneyNotEnough://金币不够
                    {
                        if (shopItemInfo.CurrencyType == CurrencyType.CurrencyType_ArenaCredit)
                    {
                            TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("ExchangeGoldMoneyNotEnough", "ExchangeGoldMoneyNotEnough").Value);
                        }
                    }
                        break;
                    case ClientShopItemInfo.ExchangeableCondType.ExchangeLevelNotEnough:
                    {
                        if (shopItemInfo.CurrencyType == CurrencyType.CurrencyType_ArenaCredit)
                    {
                            TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("ExchangeLevelNotEnough", "ExchangeLevelNotEnough").Value);
                        }
                    }
                        break;
                    case ClientShopItemInfo.ExchangeableCondType.ExchangeTodayCountNotEnough:
                    {
                        if (shopItemInfo.CurrencyType == CurrencyType.CurrencyType_ArenaCredit)
                    {
                            TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("ExchangeTodayCountNotEnough", "ExchangeTodayCountNotEnough").Value);
                        }
                    }
                        break;
                    case ClientShopItemInfo.ExchangeableCondType.ExchangeTotalCountNotEnough:
                    {
                        if (shopItemInfo.CurrencyType == CurrencyType.CurrencyType_ArenaCredit)
                    {
                            TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("ExchangeTotalCountNotEnough", "ExchangeTotalCountNotEnough").Value);
                        }
                    }
                        break;
                }
                UnblockUIInput();
            }
            else if (_mode == "PvpCreditShop")
            {
                // Arena credit purchases go through the quantity picker, starting at 1, with input
                // released so its buttons respond. A CurrencyPrice of 0 selects the gold BuyItem
                // picker, and an arena credit price selects the credit picker. Only these two
                // cases choose a controller here.
                UnblockUIInput();
                _selectUseItem = shopItemInfo;
                _currSelectedItemUseNum = 1;
                if (shopItemInfo.CurrencyPrice == 0)
                {
                    ResetSelectItemUIInfo(SelectMultiItemFactoryController.OperationType.BuyItem);
                }
                else
            {
                    switch (shopItemInfo.CurrencyType)
                    {
                        case CurrencyType.CurrencyType_ArenaCredit:
    	{
                            ResetSelectItemUIInfo(SelectMultiItemFactoryController.OperationType.PvpCreditExchangeItem);
                        }
                            break;
                    }
                }
                UpdateSelectItemUIInfo();

                // Pushing the picker layer shows it over the list; cancel and confirm remove it
                // again.
                SceneManager.instance.PushStack(_selectUseItemUILayer);
            }
            else if (_mode == "CardSoulShop")
            {
                // The other shops exchange one item directly. The first argument is the shop
                // number this file uses: 1 arena credit, 2 card soul, 3 guild, 4 mystery merchant.
                // The same number selects the entry that GetShopItemById reads back after success.
                DoShopItemExchangeNetTask(2, shopItemInfo, 1);
            }
            else if (_mode == "GuildShop")
            {
                DoShopItemExchangeNetTask(3, shopItemInfo, 1);
            }
            else if (_mode == "MysteryBussinessman")
            {
                // The merchant's departure is checked again at purchase time, with the same tip
                // and redirect as the refresh button.
                if (GameClient.instance.playerContext.MysteryBussinessmanCtx.LeaveTime < GameClient.instance.playerContext.CurrentServerTime)
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("MysteryBussinessmanLeave", "MysteryBussinessmanLeave").Value);
                    Pause();
                    UITaskManager.Instance.StartUITask<GameActivityUITask>(typeof(GameActivityUITask).Name,
                        delegate(GameActivityUITask returnTask)
                        {
                            returnTask.SetupForStartByCustomTabType(GameActivityUIController.ActivityType.MysteryBussinessman);
                        });
                }
                else
                {
                DoShopItemExchangeNetTask(4, shopItemInfo, 1);
            }
	}
        }

        void OnEquipKongfuItemExchangeIconSpriteClick(EquipKongfuItemExchangeListItemUIController ctrl)
        {
            Debug.Log("ShopListUITask::OnEquipKongfuItemExchangeIconSpriteClick");
             if (isUIInputBlocked || state != TaskState.Running)
            {
              return;
            }
            OnUserGuideEnd();
            // All four shops treat icon clicks the same way, without pausing this task or playing
            // a sound. Equipment opens its detail screen, and kongfu and kongfu fragments open the
            // same screen with the kongfu config. Plain items show a config popup with the row's
            // ItemCount cast to int.
            switch (_mode)
            {
                case "CardSoulShop":
                case "PvpCreditShop":
                case "MysteryBussinessman":
                case "GuildShop":
                    switch (ctrl.ShopItemInfo.ItemType)
                    {
                        case ItemType.ItemType_Equip:
                            ConfEquip equipInfo = LogicDataHelper.ConfigDataLoader.GetEquipInfo(ctrl.ShopItemInfo.ItemId);
                            UITaskManager.Instance.StartUITask<EquipKongfuDetailUITask>(typeof(EquipKongfuDetailUITask).Name,
                                delegate(EquipKongfuDetailUITask task)
                                {
                                    task.SetupForStart(equipInfo, string.Empty, null);
                                });
                            break;
                        case ItemType.ItemType_Kongfu:
                        case ItemType.ItemType_KongfuFragment:
                            ConfKongfu kongfuInfo = LogicDataHelper.ConfigDataLoader.GetKongfuInfo(ctrl.ShopItemInfo.ItemId);
                            UITaskManager.Instance.StartUITask<EquipKongfuDetailUITask>(typeof(EquipKongfuDetailUITask).Name,
                                delegate(EquipKongfuDetailUITask task)
                                {
                                    task.SetupForStart(kongfuInfo, string.Empty, null);
                                });
                            break;
                            case ItemType.ItemType_Item:
                                ConfItem itemInfo = LogicDataHelper.ConfigDataLoader.GetItemInfo(ctrl.ShopItemInfo.ItemId);
                                UITaskManager.ShowConfItem(itemInfo, (int)ctrl.ShopItemInfo.ItemCount, null, null, null);
                            break;
                        default:
                            break;
            }
                    break;
                    default:
                    break;
	}
        }

        void OnEquipKongfuItemExchangeButtonClick(EquipKongfuItemExchangeListItemUIController ctrl)
        {
            Debug.Log("ShopListUITask::OnEquipKongfuItemExchangeButtonClick");
            if (isUIInputBlocked || state != TaskState.Running)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();
            // Equipment, kongfu and item rows pass themselves as the item controller and null for
            // the card controller.
            OnExchangeButtonClick(ctrl.ShopItemInfo, null, ctrl);
        }

        void OnSelectItemUICancelButtonClick()
        {
            if (isUIInputBlocked || state != TaskState.Running)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CancelButton");
            OnUserGuideEnd();
            // Cancel clears the picker state and removes its layer from the stack without sending
            // any request.
            _currSelectedItemUseNum = 0;
            _selectUseItem = null;
            SceneManager.instance.RemoveFromStack(_selectUseItemUILayer);
        }

        void OnSelectItemUpdateBuyNumButtonClick(int num)
        {
            if (isUIInputBlocked || state != TaskState.Running)
            {
                return;
            }

		PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();
            int curreTimes, totalTimes;
            _selectUseItem.GetTodayReleaseExchangeCount(out curreTimes, out totalTimes);
		// The upper bound is the smaller of what is left today and what the balance covers. A cap
		// of 0 counts as unlimited through int.MaxValue, and the balance limit uses integer
		// division. Example: cap 5 with 2 used leaves 3, balance 250 at cost 60 covers 4, so the
		// maximum is 3.
		int totalTimesTmp = totalTimes == 0 ? int.MaxValue : totalTimes - curreTimes;
            int itemMaxCanBuy = GetPlayerCurrencyNumByControllerType() / GetShopItemCostByControllerType();
		int minTimes = 1;
            int maxTimes = Math.Min(totalTimesTmp, itemMaxCanBuy);
            // Steps below 1 clamp to 1. Steps past the maximum clamp to it, and a tip explains why
            // only when the count was already at the maximum: the today-count tip when the daily
            // limit binds, otherwise the currency tip. Example with maximum 3: at 3, pressing +1
            // shows the today tip and stays at 3; at 2, pressing +5 jumps to 3 without a tip.
            if (_currSelectedItemUseNum + num < minTimes)
		{
                _currSelectedItemUseNum = minTimes;
                UpdateSelectItemUIInfo();
		}
            else if (_currSelectedItemUseNum + num > maxTimes)
		{
                if (_currSelectedItemUseNum == maxTimes)
			{
                    if (maxTimes == totalTimesTmp)
				{
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("ExchangeItem_TodayReleaseCountNotEnough", "ExchangeItem_TodayReleaseCountNotEnough").Value);
                    }
                    else if (maxTimes == itemMaxCanBuy)
				{
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("ExchangeItem_CurrencyNotEnough", "ExchangeItem_CurrencyNotEnough").Value);
				}
				}
                _currSelectedItemUseNum = maxTimes;
                UpdateSelectItemUIInfo();
			}
            else
			{
                _currSelectedItemUseNum += num;
                UpdateSelectItemUIInfo();
			}
		}

        void OnSelectItemUIConfirmButtonClick()
        {
            if (isUIInputBlocked || state != TaskState.Running)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();
            // The picker is closed before the request is sent. The chosen quantity goes out under
            // shop number 1.
            SceneManager.instance.RemoveFromStack(_selectUseItemUILayer);

            BlockUIInput();
            DoShopItemExchangeNetTask(1, _selectUseItem, _currSelectedItemUseNum);
        }

        void DoShopItemExchangeNetTask(int shopType, ClientShopItemInfo shopItem, int shopItemNum)
        {
            // Callers block input before calling this. The onStop callback unblocks it whatever
            // the outcome.
            ShopItemExchangeNetTask netTask = new ShopItemExchangeNetTask(shopType, shopItem, shopItemNum);
            netTask.onStop += delegate(Task task)
            {
                ShopItemExchangeNetTask returnTask = task as ShopItemExchangeNetTask;
                UnblockUIInput();
                if (returnTask.isSuccess)
                {
				// The bought row is refreshed from playerContext's current entry for this shop
				// number and item id, and the card row wins when both controllers are set.
				// NoInitList is stored so the following refresh updates rows in place, unless a
				// cache or sprite change forces a rebuild.
				if (_cardExchangeCtrl != null)
				{
						_cardExchangeCtrl.UpdateWithShopItem(GameClient.instance.playerContext.GetShopItemById(shopType, shopItem.ShopItemId));
				}
				else if(_itemExchangeCtrl != null)
				{
						_itemExchangeCtrl.UpdateWithShopItem(GameClient.instance.playerContext.GetShopItemById(shopType, shopItem.ShopItemId));
				}
				AddStoredUpdateViewParam(UVParam_NoInitList);
                UpdateDynamicDataAndView();

                    // The reward popup shows a single drop entry built from the item's id and type
                    // and the count the server's ack reports, which can differ from the requested
                    // quantity.
                    List<ProDropItemInfo> dropItemInfoList = new List<ProDropItemInfo>();
                    ProDropItemInfo dropItemInfo = new ProDropItemInfo();
                    dropItemInfo.Id = shopItem.ItemId;
                    dropItemInfo.Type = (int)shopItem.ItemType;
                    dropItemInfo.Num = (uint)returnTask.AckMsg.GetItemNum;
                    dropItemInfoList.Add(dropItemInfo);
				UITaskManager.Instance.StartUITask<GetItemUITask>(typeof(GetItemUITask).Name,
					delegate(GetItemUITask getItemTask)
                    {
							getItemTask.SetupForStart(dropItemInfoList,null);
						});

			}
                else if (returnTask.isRelogin)
			{
					TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value);
			}
			else
			{
                    // Server result codes -1, -2 and -3 map to the currency, count and level tips.
                    // Any other code gets the generic exchange failure text.
                    switch (netTask.AckMsg.Result)
			{
                        case -1:
                            TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("ShopItemExchangeNetTaskFailNoEnoughCurrency", "ShopItemExchangeNetTaskFailNoEnoughCurrency").Value);
                            break;
                        case -2:
                            TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("ShopItemExchangeNetTaskFailNoMoreCount", "ShopItemExchangeNetTaskFailNoMoreCount").Value);
                            break;
                        case -3:
                            TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("ShopItemExchangeNetTaskFailLevelLow", "ShopItemExchangeNetTaskFailLevelLow").Value);
                            break;
				default:
                            TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("ShopItemExchangeNetTaskFail", "ShopItemExchangeNetTaskFail").Value);
					break;
			}
				}
			};
            netTask.Start();
        }

        int GetShopItemCostByControllerType()
        {
            // BuyItem is priced in gold; every other picker type uses CurrencyPrice.
            return (_selectUIFactoryCtrl.CurrType == SelectMultiItemFactoryController.OperationType.BuyItem) ? _selectUseItem.GoldMoneyPrice : _selectUseItem.CurrencyPrice;
        }

        int GetPlayerCurrencyNumByControllerType()
        {
            // Returns the balance matching the picker type: gold, card soul or arena credit. Any
            // other type gives 0, which makes itemMaxCanBuy 0 for a nonzero cost.
            int result = 0;
            switch (_selectUIFactoryCtrl.CurrType)
            {
                case SelectMultiItemFactoryController.OperationType.BuyItem:
                    result = GameClient.instance.playerContext.goldMoney;
                    break;
                case SelectMultiItemFactoryController.OperationType.CardSoulExchangeItem:
                    result = GameClient.instance.playerContext.CardSoul;
                    break;
                case SelectMultiItemFactoryController.OperationType.PvpCreditExchangeItem:
                    result = GameClient.instance.playerContext.pvpCredit;
                    break;
            }
            return result;
        }

        //外部事件处理
        protected override void OnUserGuideEnd()
        {
            // Runs the pending guide handler and clears it so it cannot run a second time. Then,
            // if the guide at this location activates on clicks, a new guide is launched and a
            // fresh pause handler queued. Unlike the launch on loading, no scroll-view delegate is
            // passed here.
            if (eventOnUserGuideEnd != null)
            {
                eventOnUserGuideEnd();
                eventOnUserGuideEnd = null;
            }
            ConfUserGuideData userGuideConf = UserGuideUITask.QueryUserGuide(UserGuideUITask.GetLocationByUITaskName(typeof(ShopListUITask).Name));
            if (userGuideConf != null && userGuideConf.IsActivateByUIClicked)
            {
                UserGuideUITask.LaunchUserGuide(userGuideConf, null,
                    delegate()
                    {
                        BlockUIInput();
                    },
                    delegate()
                {
                        UnblockUIInput();
                });
                eventOnUserGuideEnd += delegate()
            {
                    UITaskManager.Instance.PauseUITask(typeof(UserGuideUITask).Name);
                };
	}
        }

        //UIController的保护属性
        protected ShopListUIController _shopListUICtrl
        {
            // Typed view of the base _uiCtrl. The as cast yields null while _uiCtrl holds no
            // ShopListUIController, which OnLoadResComplete uses to detect the first load.
            get { return _uiCtrl as ShopListUIController; }
            set { _uiCtrl = value; }
        }
    }
}
