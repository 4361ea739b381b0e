/*
 * Shows the player's cards or card fragments in one scrolling list whose behavior follows a mode
 * string: browsing, fragment browsing, swapping a battle team or accompany card, selling, or
 * picking cards to decompose, reborn or use in an SF task. A SetupFor method sets the mode, caller
 * context and return path before the task runs. Loading opens two layers, wires controller events
 * once, snapshots card or fragment data from the player context and loads card pictures.
 * UpdateDynamicDataToViewImpl then builds the list with a per-mode sort, button and predicate.
 * Click handlers pause this task and start others, often with a callback that restarts this one;
 * server requests block input until answered.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// One task type serves every mode. Most overrides switch on _mode and group all card modes
    /// together, so data, sprite and view handling split into a card branch and a FragmentList
    /// branch.
    /// </summary>
    class CardListUITask : UITaskBaseWithLoading
    {
        /// <summary>
        /// Recognized values are CardList, FragmentList, ChangeCard, ChangeAccompany, CardSell,
        /// CardDecomposeSelect, CardRebornSelect and SFCardSelect. Any other value makes
        /// IsNeedReloadDynamicRes and IsNeedUpdateDynamicDataCache return true, caches nothing and
        /// builds no list.
        /// </summary>
        private string _mode;
        /// <summary>
        /// The card being replaced in ChangeCard or ChangeAccompany mode.
        /// OnUICardJoinBattleTeamButtonClick rejects a click on this same instance id, and both
        /// change processes send it to the server as the source card.
        /// </summary>
        private ulong _changeCardSrcInstanceId;
        /// <summary>
        /// Battle team slot index used by the change checks and net tasks. After an accompany
        /// change it also indexes battleTeamCardList to find the master card to focus.
        /// </summary>
        private int _changeCardSrcBattleTeamIndx;
        /// <summary>
        /// When set, the return button calls this instead of opening BattleTeamUITask. Most restart
        /// callbacks pass it back into setup, so it survives trips to other screens.
        /// </summary>
        private Action _returnAction;
        /// <summary>
        /// Only whether this is null matters when choosing the BattleTeamUITask setup after a
        /// successful change. Card info also receives it as an extra button string in the change
        /// modes.
        /// </summary>
        private string _specialSrcTaskName;

        /// <summary>
        /// A second layer, loaded alongside the main list layer. It is pushed onto the scene stack
        /// only while the sort panel is open and is destroyed in OnStop.
        /// </summary>
        private QuaterexScreenLayer _sortUILayer;
        private CardSortUIController _sortUIController;

        /// <summary>
        /// Timestamps from the player context at the last cache fill. DateTime.MinValue means
        /// nothing is cached, so any later context timestamp makes IsNeedUpdateDynamicDataCache
        /// return true.
        /// </summary>
        private DateTime _lastBattleTeamInfoUpdateTime = DateTime.MinValue;
        private DateTime _lastCardPackageUpdateTime = DateTime.MinValue;
        private List<ClientCardInfo> _cachedCardList = new List<ClientCardInfo>();
        /// <summary>
        /// Sprites loaded for card modes, keyed by LongPicRes. The setup methods copy them into
        /// _spriteDict, so returning to a card mode reuses pictures that are already loaded instead
        /// of reloading them.
        /// </summary>
        private Dictionary<string, SpriteInfo> _cardSpriteDict = new Dictionary<string, SpriteInfo>();

        /// <summary>
        /// Used only by CardList, ChangeCard and ChangeAccompany; the other modes sort by a fixed
        /// type. ClearDynamicContext resets it to Default.
        /// </summary>
        private SortType _currCardSortType;
        /// <summary>
        /// Shared selection for sell, decompose and SF modes. Membership is tested with
        /// List.Contains on ClientCardInfo objects taken from the player context, and the list is
        /// rebuilt into list-item highlights after each reinit.
        /// </summary>
        private List<ClientCardInfo> _selectedList = new List<ClientCardInfo>();
        /// <summary>
        /// Supplied by SetupForSFCardSelect and passed unchanged to InitWithList as the SF mode
        /// predicate; _sfCardNeedCount caps how many cards can be selected.
        /// </summary>
        private Func<ClientCardInfo, bool> _sfCardListFilter;
        private int _sfCardNeedCount;
        private ConfSFExpressTaskInfo _currentSelectSFTaskInfo;

        /// <summary>
        /// Fragment-mode counterparts of the card timestamp, cache and sprite dictionary above,
        /// with the same rules.
        /// </summary>
        private DateTime _lastCardFragmentListUpdateTime = DateTime.MinValue;
        private List<ClientCardFragmentInfo> _cachedCardFragmentList = new List<ClientCardFragmentInfo>();
        private Dictionary<string, SpriteInfo> _cardFregmentSpriteDict = new Dictionary<string, SpriteInfo>();

        /// <summary>
        /// Item whose accompany skill info is shown, so that at most one item shows it at a time;
        /// null means none is shown.
        /// </summary>
        private CardListItemUIController _lastClickAccompanyButtonCardItem;

        public CardListUITask()
            : base(typeof(CardListUITask).Name)
        {
        }

        /// <summary>
        /// Tags searched for with string.Contains in the view-update param, so they can be combined
        /// in one string.
        /// </summary>
        protected static string UVParam_ReinitBySetup = ("[ReinitBySetup]");
        protected static string UVParam_NoInitList = ("[NoInitList]");

        /// <summary>
        /// Holds at most the handler that pauses a user guide task; OnUserGuideEnd invokes and
        /// clears it, and OnPause and OnStop drop it.
        /// </summary>
        private event Action eventOnUserGuideEnd;
        private event Action<List<ClientCardInfo>> EventOnSFCardSelectConfirm;

        // update view param
        public void SetupForStart(string mode, ulong changeCardSrcInstanceId = 0, int changeCardSrcBattleTeamIndx = 0, bool reinitList = true, Action returnAction = null, string specialSrcTaskName = null)
        {
            // The previous mode is kept so that re-entering CardList from CardList can skip
            // rebuilding the list.
            String oldMode = _mode;
            _mode = mode;
            _changeCardSrcInstanceId = changeCardSrcInstanceId;
            _changeCardSrcBattleTeamIndx = changeCardSrcBattleTeamIndx;
            _returnAction = returnAction;
            _specialSrcTaskName = specialSrcTaskName;


            // CardList to CardList returns early with the NoInitList tag: reinitList is ignored,
            // the sort and selection are kept and _spriteDict is not reseeded. The fields assigned
            // above are still updated.
            if (oldMode == "CardList")
            {
                if (oldMode == _mode)
                {
                    AddStoredUpdateViewParam(UVParam_NoInitList);
                    return;
                }
            }

            // The ReinitBySetup tag forces UpdateDynamicDataToViewImpl to rebuild the list, and
            // ClearDynamicContext resets the sort type and empties the selection.
            if (reinitList)
            {
                AddStoredUpdateViewParam(UVParam_ReinitBySetup);
                ClearDynamicContext();
            }

            // Seeds _spriteDict with the sprites already held for this mode's family; _spriteDict
            // is what the list controller receives in UpdateDynamicDataToViewImpl. Unknown modes
            // leave _spriteDict untouched.
            switch (_mode)
            {
                case "CardList":
                case "ChangeCard":
                case "CardSell":
                case "ChangeAccompany":
                    _spriteDict.Clear();
                    foreach (var pair in _cardSpriteDict)
                    {
                        _spriteDict.Add(pair.Key, pair.Value);
                    }
                    break;
                case "FragmentList":
                    _spriteDict.Clear();
                    foreach (var pair in _cardFregmentSpriteDict)
                    {
                        _spriteDict.Add(pair.Key, pair.Value);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Unlike SetupForStart, this never takes the early-return path, and it always seeds
        /// _spriteDict from the card sprite cache.
        /// </summary>
        public void SetupForStartForDecomposeSelect(List<ClientCardInfo> selectedList, bool reinitList = true, Action returnAction = null)
        {
            _mode = "CardDecomposeSelect";
            _changeCardSrcInstanceId = 0;
            _changeCardSrcBattleTeamIndx = 0;
            _returnAction = returnAction;
            _specialSrcTaskName = null;
            if (reinitList)
            {
                AddStoredUpdateViewParam(UVParam_ReinitBySetup);
                ClearDynamicContext();
            }
            _spriteDict.Clear();
            foreach (var pair in _cardSpriteDict)
            {
                _spriteDict.Add(pair.Key, pair.Value);
            }

            // A null list leaves the selection as it is. With reinitList false, as in the restart
            // after viewing card info, the earlier picks survive. With reinitList true,
            // ClearDynamicContext has already emptied the selection, so null means no picks.
            if (selectedList != null)
            {
                _selectedList.Clear();
                _selectedList.AddRange(selectedList);
            }
        }

        /// <summary>
        /// Same reset sequence as the decompose setup, but with no selection to restore, because
        /// reborn mode opens DecomposeUITask on the first card picked.
        /// </summary>
        public void SetupForStartForRebornSelect(bool reinitList = true, Action returnAction = null)
        {
            _mode = "CardRebornSelect";
            _changeCardSrcInstanceId = 0;
            _changeCardSrcBattleTeamIndx = 0;
            _returnAction = returnAction;
            _specialSrcTaskName = null;
            if (reinitList)
            {
                AddStoredUpdateViewParam(UVParam_ReinitBySetup);
                ClearDynamicContext();
            }
            _spriteDict.Clear();
            foreach (var pair in _cardSpriteDict)
            {
                _spriteDict.Add(pair.Key, pair.Value);
            }
        }

        /// <summary>
        /// All SF context is stored before the list is built, because UpdateDynamicDataToViewImpl
        /// reads the filter, OnUICardSelectButtonClick reads the need count, and the prediction
        /// calls read the task info.
        /// </summary>
        public void SetupForSFCardSelect(int cardNeedCount, ConfSFExpressTaskInfo currentSelectSFTaskInfo, Func<ClientCardInfo, bool> cardListFilter, bool reinitList = true, Action returnAction = null, Action<List<ClientCardInfo>> sfSelectConfirmAction = null)
        {
            _mode = "SFCardSelect";
            _changeCardSrcInstanceId = 0;
            _changeCardSrcBattleTeamIndx = 0;
            _returnAction = returnAction;
            _sfCardListFilter = cardListFilter;
            _sfCardNeedCount = cardNeedCount;
            _currentSelectSFTaskInfo = currentSelectSFTaskInfo;
            _specialSrcTaskName = null;

            // The event is reset before the new handler is added, so only the latest confirm
            // action fires. Passing null keeps whichever handler was set before.
            if (sfSelectConfirmAction != null)
            {
                EventOnSFCardSelectConfirm = null;
                EventOnSFCardSelectConfirm += sfSelectConfirmAction;
            }

            if (reinitList)
            {
                AddStoredUpdateViewParam(UVParam_ReinitBySetup);
                ClearDynamicContext();
            }
            _spriteDict.Clear();
            foreach (var pair in _cardSpriteDict)
            {
                _spriteDict.Add(pair.Key, pair.Value);
            }
        }

        protected override bool OnStart()
        {
            Debug.Log("CardListUITask::OnStart");
            return base.OnStart();
        }

        /// <summary>
        /// Stops the list controller's coroutines, then clears the sort controller before
        /// destroying the layer that holds it. It also drops any pending guide handler, so none can
        /// fire after the task stops.
        /// </summary>
        protected override void OnStop()
        {
            _cardListUICtrl.anyItemListPrefabUIController.StopAllCoroutines();
            Debug.Log("CardListUITask::OnStop");

            _sortUIController.ClearContext();
            SceneManager.instance.DestroyLayer(_sortUILayer);
            eventOnUserGuideEnd = null;
            base.OnStop();
        }

        protected override bool OnResume()
        {
            Debug.Log("CardListUITask::OnResume");

            return base.OnResume();
        }

        /// <summary>
        /// Closes an open accompany skill popup and forgets its item, so it is not left showing
        /// when the task resumes.
        /// </summary>
        protected override void OnPause()
        {
            _cardListUICtrl.anyItemListPrefabUIController.StopAllCoroutines();

            if (_lastClickAccompanyButtonCardItem != null)
            {
                _lastClickAccompanyButtonCardItem.HideAccompanySkillInfo();
                _lastClickAccompanyButtonCardItem = null;
            }

            Debug.Log("CardListUITask::OnPause");

            eventOnUserGuideEnd = null;

            base.OnPause();
        }

        // Load and show layer finished
        protected override void OnLoadResComplete()
        {
            Debug.Log("CardListUITask::OnLoadResComplete");

            // The list layer is pushed onto the scene stack on every load completion. Controller
            // lookup and event wiring below run only while _cardListUICtrl is null, which keeps
            // later loads from subscribing handlers twice.
            SceneManager.instance.PushStack(_uiLayer);
            if (_cardListUICtrl == null)
            {
                // Passing true also searches inactive children. A missing controller throws,
                // because every handler depends on both controllers.
                CardListUIController[] cardListUICtrls = _uiLayer.GetComponentsInChildren<CardListUIController>(true);
                if (cardListUICtrls.Length == 0)
                {
                    throw new Exception("CardListUIController can not find");
                }
                _cardListUICtrl = (CardListUIController)cardListUICtrls[0];

                CardSortUIController[] cardSortUICtrls = _sortUILayer.GetComponentsInChildren<CardSortUIController>(true);
                if (cardSortUICtrls.Length == 0)
                {
                    throw new Exception("CardSortUIController can not find");
                }
                _sortUIController = (CardSortUIController)cardSortUICtrls[0];

                _cardListUICtrl.EventOnMainSceneButtonClick += OnUIMainUIButtonClick;
                _cardListUICtrl.EventOnReturnButtonClick += OnUIReturnButtonClick;
                _cardListUICtrl.EventOnSortButtonClick += OnUICardSortButtonClick;
                _cardListUICtrl.EventOnAutoEnhanceButtonClick += OnUICardAutoEnhanceButtonClick;
                _cardListUICtrl.EventOnSoldButtonClick += OnUICardSellButtonClick;
                _cardListUICtrl.EventOnFragmentLabelButtonClick += OnUIOnCardFragmentLabelButtonClick;
                _cardListUICtrl.EventOnCardLabelButtonClick += OnUICardLabelButtonClick;
                _cardListUICtrl.EventOnSelectAllButtonClick += OnUICardSelectAllButtonClick;
                _cardListUICtrl.EventOnSellCommitButtonClick += OnUISellCommitButtonClick;
                _cardListUICtrl.EventOnCardDecomposeConfirmButtonClick += OnUICardDecomposeConfirmButtonClick;
                _cardListUICtrl.EventOnCardDecomposeTabClick += OnUICardDecomposeTabClick;
                _cardListUICtrl.EventOnEquipDecomposeTabClick += OnUIEquipDecomposeTabClick;
                _cardListUICtrl.EventOnKongfuDecomposeTabClick += OnUIKongfuDecomposeTabClick;
                _cardListUICtrl.EventOnSFStartButtonClick += OnUISFStartButtonClick;

                _cardListUICtrl.anyItemListPrefabUIController.EventOnCardPictureSpriteClick += OnUICardPictureSpriteClick;
                _cardListUICtrl.anyItemListPrefabUIController.EventOnCardJoinBattleTeamButtonClick += OnUICardJoinBattleTeamButtonClick;
                _cardListUICtrl.anyItemListPrefabUIController.EventOnCardSelectButtonClick += OnUICardSelectButtonClick;
                _cardListUICtrl.anyItemListPrefabUIController.EventOnCardTrainingButtonClick += OnUICardTrainingButtonClick;
                _cardListUICtrl.anyItemListPrefabUIController.EventOnCardFragmentPictureSpriteClick += OnUICardFragmentPictureSpriteClick;
                _cardListUICtrl.anyItemListPrefabUIController.EventOnCardFragmentCombineButtonClick += OnUICardFragmentCombineButtonClick;
                _cardListUICtrl.anyItemListPrefabUIController.EventOnCardFragmentLookForDropButtonClick += OnUICardFragmentLookForDropButtonClick;
                _cardListUICtrl.anyItemListPrefabUIController.EventOnCardAccompanySkillInfoButtonClick += OnCardAccompanySkillInfoButtonClick;
            }

            // An empty param leaves isReinitList true in UpdateDynamicDataToViewImpl, so the first
            // view after loading builds the full list; input is unblocked only after that.
            UpdateDynamicDataToView(string.Empty);

            UnblockUIInput();
        }

        // base virtual function
        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            SceneManager sceneMgr = SceneManager.instance;
            // FindOrCreateLayer is called for both layers with the same load callback, which then
            // tells them apart by layer name.
            _uiLayer = sceneMgr.FindOrCreateLayer("CardListUI", ScreenLayerType.UI, ResourcePathHelper.GetResPath("CardListUI"));
            _uiLayer.events += OnLayerLoadFinished;

            _sortUILayer = sceneMgr.FindOrCreateLayer("CardSortUI", ScreenLayerType.UI, ResourcePathHelper.GetResPath("CardSortUI"));
            _sortUILayer.events += OnLayerLoadFinished;
        }

        // get events of layer load
        protected override void OnLayerLoadFinished(string layerName, string eventName, string param)
        {
            Debug.Log("CardListUITask::OnLayerLoadFinished");

            // Once the sort layer reports LoadOk on a task that is not stopped, the handler
            // unsubscribes from it. The base class still receives every event.
            if (layerName == _sortUILayer.name)
            {
                if (eventName == ScreenLayerEvent.LoadOk)
                {
                    if ((this.state != TaskState.Stopped))
                    {
                        _sortUILayer.events -= OnLayerLoadFinished;
                    }
                }
            }

            base.OnLayerLoadFinished(layerName, eventName, param);
        }

        // call when need reload 
        protected override bool IsNeedReloadDynamicRes()
        {
            // statements to return based on condition  
            switch (_mode)
            {
                // In card modes, a reload is needed as soon as any cached card's picture is
                // missing from _cardSpriteDict. An empty cache needs no reload and falls through
                // to false.
                case "CardList":
                case "ChangeCard":
                case "CardSell":
                case "CardDecomposeSelect":
                case "CardRebornSelect":
                case "SFCardSelect":
                case "ChangeAccompany":
                    foreach (ClientCardInfo ci in _cachedCardList)
                    {
                        if (!_cardSpriteDict.ContainsKey(ci.confCardPictureInfo.LongPicRes))
                        {
                            return true;
                        }
                    }
                    break;
                case "FragmentList":
                    foreach (ClientCardFragmentInfo ci in _cachedCardFragmentList)
                    {
                        if (!_cardFregmentSpriteDict.ContainsKey(ci.confCardPictureInfo.LongPicRes))
                        {
                            return true;
                        }
                    }
                    break;
                default:
                    return true;
            }
            return false;
        }

        // call when need reload
        protected override bool IsNeedUpdateDynamicDataCache()
        {
            switch (_mode)
            {
                case "CardList":
                case "ChangeCard":
                case "CardSell":
                case "CardDecomposeSelect":
                case "CardRebornSelect":
                case "SFCardSelect":
                case "ChangeAccompany":
                    // The card snapshot is stale if either the card package or the battle team
                    // info changed after it was taken. Team info is included because predicates
                    // such as IsInBattleTeam depend on it.
                    return _lastCardPackageUpdateTime < GameClient.instance.playerContext.LastCardPackageUpdateTime ||
                            _lastBattleTeamInfoUpdateTime < GameClient.instance.playerContext.LastBattleTeamInfoUpdateTime ||
                            false;
                case "FragmentList":
                    return _lastCardFragmentListUpdateTime < GameClient.instance.playerContext.LastCardFragmentListUpdateTime;
                default:
                    return true;
            }
        }

        protected override bool CheckLoadResComplete()
        {
            // The task counts as loaded only when the sort layer has also finished, together with
            // whatever the base class checks.
            return _sortUILayer.isLoaded && base.CheckLoadResComplete();
        }

        protected override void UpdateDynamicDataCacheImpl()
        {
            // Both caches and all three timestamps are reset before the mode-specific fill.
            // Switching from card modes to FragmentList drops the card snapshot and sets its
            // timestamps back to MinValue, so coming back always refetches.
            _lastBattleTeamInfoUpdateTime = DateTime.MinValue;
            _lastCardPackageUpdateTime = DateTime.MinValue;
            _lastCardFragmentListUpdateTime = DateTime.MinValue;
            _cachedCardList.Clear();
            _cachedCardFragmentList.Clear();

            switch (_mode)
            {
                case "CardList":
                case "ChangeCard":
                case "CardSell":
                case "CardDecomposeSelect":
                case "CardRebornSelect":
                case "SFCardSelect":
                case "ChangeAccompany":
                    _lastCardPackageUpdateTime = GameClient.instance.playerContext.LastCardPackageUpdateTime;
                    _lastBattleTeamInfoUpdateTime = GameClient.instance.playerContext.LastBattleTeamInfoUpdateTime;
                    // Copies the list into a private cache so that sorting in
                    // UpdateDynamicDataToViewImpl reorders this copy rather than the player
                    // context's list.
                    _cachedCardList.AddRange(GameClient.instance.playerContext.clientCardInfoList);
                    break;
                case "FragmentList":
                    _lastCardFragmentListUpdateTime = GameClient.instance.playerContext.LastCardFragmentListUpdateTime;
                    _cachedCardFragmentList.AddRange(GameClient.instance.playerContext.clientCardFragmentList);
                    break;
                default:
                    break;
            }
        }

        protected override void CollectAllSpriteForLoadDynamicRes(Dictionary<string, SpriteInfo> spriteDict)
        {
            // 收集所有需要的动态图片
            switch (_mode)
            {
                case "CardList":
                case "ChangeCard":
                case "CardSell":
                case "CardDecomposeSelect":
                case "CardRebornSelect":
                case "SFCardSelect":
                case "ChangeAccompany":
                    foreach (ClientCardInfo ci in _cachedCardList)
                    {
                        // Pictures are de-duplicated by LongPicRes. For example, three cards where
                        // two share a picture add two SpriteInfo entries, and keys the dictionary
                        // already holds are left as they are.
                        if (!spriteDict.ContainsKey(ci.confCardPictureInfo.LongPicRes))
                        {
                            SpriteInfo info = new SpriteInfo(ci.confCardPictureInfo.LongPicRes);
                            spriteDict.Add(ci.confCardPictureInfo.LongPicRes, info);
                        }
                    }
                    break;
                case "FragmentList":
                    foreach (ClientCardFragmentInfo ci in _cachedCardFragmentList)
                    {
                        if (!spriteDict.ContainsKey(ci.confCardPictureInfo.LongPicRes))
                        {
                            SpriteInfo info = new SpriteInfo(ci.confCardPictureInfo.LongPicRes);
                            spriteDict.Add(ci.confCardPictureInfo.LongPicRes, info);
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        protected override void OnDynamicResLoadFinished(Task task)
        {
            // Runs after the base class so that _spriteDict holds the loaded result. Then it is
            // copied into the dictionary for the current mode's family, which later setups use to
            // seed _spriteDict.
            base.OnDynamicResLoadFinished(task);

            switch (_mode)
            {
                case "CardList":
                case "ChangeCard":
                case "CardSell":
                case "CardDecomposeSelect":
                case "CardRebornSelect":
                case "SFCardSelect":
                case "ChangeAccompany":
                    _cardSpriteDict.Clear();
                    foreach (var pair in _spriteDict)
                    {
                        _cardSpriteDict.Add(pair.Key, pair.Value);
                    }
                    break;
                case "FragmentList":
                    _cardFregmentSpriteDict.Clear();
                    foreach (var pair in _spriteDict)
                    {
                        _cardFregmentSpriteDict.Add(pair.Key, pair.Value);
                    }
                    break;
                default:
                    break;
            }
        }
        protected override void UpdateDynamicDataToViewImpl(string param = "")
        {
            Debug.Log("CardListUITask::UpdateDynamicDataToView");
            _cardListUICtrl.EnableAllScrollView();

            // The list is rebuilt unless the param carries only NoInitList. Any data-cache,
            // resource or setup tag overrides it, and a mode change always rebuilds. For example,
            // "[NoInitList]" alone only refreshes item data, while "[NoInitList][ReinitBySetup]"
            // rebuilds.
            bool isReinitList = true;
            if (param.Contains(UVParam_NoInitList))
            {
                isReinitList = false;
            }
            if (param.Contains(UITaskBase.UVParam_DataCacheUpdated) ||

                param.Contains(UITaskBase.UVParam_DyResLoaded) ||
                param.Contains(UVParam_ReinitBySetup))
            {
                isReinitList = true;
            }
            // SwitchMode runs before the list is filled, so the controller shows the layout for
            // the new mode before it gets items.
            if (_cardListUICtrl.Mode != _mode)
            {
                _cardListUICtrl.SwitchMode(_mode);
                isReinitList = true;
            }

            PlayerContext pc = GameClient.instance.playerContext;
            switch (_mode)
            {
                case "CardList":
                    if (isReinitList)
                    {
                        GameClient.instance.playerContext.SortCard(_cachedCardList, _currCardSortType);
                        // The last argument names the per-item button, here the training button;
                        // CardList passes no predicate.
                        _cardListUICtrl.anyItemListPrefabUIController.InitWithList(_cachedCardList, _spriteDict, "TrainingButton");
                    }
                    else
                    {
                        _cardListUICtrl.anyItemListPrefabUIController.UpdateListItemData(_cachedCardList);
                    }
                    break;

                case "FragmentList":
                    if (isReinitList)
                    {
                        GameClient.instance.playerContext.SortCardFragment(_cachedCardFragmentList, SortType.Default);
                        // The predicate tests CurrCount != 0, so a fragment whose count is zero
                        // fails it.
                        _cardListUICtrl.anyItemListPrefabUIController.InitWithList(_cachedCardFragmentList, _spriteDict, "CombineButton", false,
                            delegate(ClientCardFragmentInfo card)
                            {
                                return card.CurrCount != 0;
                            }, null);
                    }
                    else
                    {
                        _cardListUICtrl.anyItemListPrefabUIController.UpdateListItemData(_cachedCardFragmentList);
                    }
                    break;

                case "ChangeCard":
                    if (isReinitList)
                    {
                        GameClient.instance.playerContext.SortCard(_cachedCardList, _currCardSortType);
                        // Only cards that are not in a battle team and have no MasterCard pass the
                        // predicate. ChangeAccompany below uses the same test and adds the
                        // ShowAccompanySkillInfo option.
                        _cardListUICtrl.anyItemListPrefabUIController.InitWithList(_cachedCardList, _spriteDict, "JoinBattleTeamButton", false, delegate(ClientCardInfo card)
                        {
                            return !card.IsInBattleTeam() && card.MasterCard == null;
                        }, null);
                    }
                    else
                    {
                        _cardListUICtrl.anyItemListPrefabUIController.UpdateListItemData(_cachedCardList);
                    }
                    break;

                case "ChangeAccompany":
                    if (isReinitList)
                    {
                        GameClient.instance.playerContext.SortCard(_cachedCardList, _currCardSortType);
                        _cardListUICtrl.anyItemListPrefabUIController.InitWithList(_cachedCardList, _spriteDict, "JoinBattleTeamButton", false, delegate(ClientCardInfo card)
                        {
                            return !card.IsInBattleTeam() && card.MasterCard == null;
                        }, "ShowAccompanySkillInfo");
                    }
                    else
                    {
                        _cardListUICtrl.anyItemListPrefabUIController.UpdateListItemData(_cachedCardList);
                    }
                    break;

                case "CardSell":
                    if (isReinitList)
                    {
                        // Sell mode always sorts by Default, whatever sort the user picked. The
                        // predicate admits unlocked cards under 3 stars that are not in a team and
                        // have no MasterCard.
                        GameClient.instance.playerContext.SortCard(_cachedCardList, SortType.Default);
                        _cardListUICtrl.anyItemListPrefabUIController.InitWithList(_cachedCardList, _spriteDict, "SelectButton", false, delegate(ClientCardInfo card)
                        {
                            return card.Star < 3 && !card.IsInBattleTeam() && !card.IsLock && card.MasterCard == null;
                        }, null);
                    }
                    // Counts and money are refreshed on every call, rebuild or not, so a selection
                    // toggle sent with NoInitList still updates the totals.
                    _cardListUICtrl.SetSellSelectedCount(_selectedList.Count);
                    _cardListUICtrl.SetCurrMoney(GameClient.instance.playerContext.gameMoney);
                    _cardListUICtrl.SetTotalSellMoney(CalcTotalSellMoney());
                    break;

                case "CardDecomposeSelect":
                    if (isReinitList)
                    {
                        // Decompose mode takes the opposite star range from selling, 3 stars and
                        // up, sorted by SubStarDec. After a rebuild, every card in _selectedList
                        // is marked selected again, because InitWithList starts items unselected.
                        GameClient.instance.playerContext.SortCard(_cachedCardList, SortType.SubStarDec);

                        _cardListUICtrl.anyItemListPrefabUIController.InitWithList(_cachedCardList, _spriteDict, "SelectButton", false, delegate(ClientCardInfo card)
                        {
                            return card.Star >= 3 &&
                                !card.IsInBattleTeam() &&
                                !card.IsLock &&
                                card.MasterCard == null;
                        }, null);

                        foreach (ClientCardInfo selCard in _selectedList)
                        {
                            _cardListUICtrl.anyItemListPrefabUIController.SetSelected<ClientCardInfo>(selCard.CardInstanceId, true);
                        }
                    }
                    _cardListUICtrl.SetDecomposeSelectCount(_selectedList.Count);
                    break;

                case "CardRebornSelect":
                    // Reborn mode rebuilds on every call, ignoring isReinitList. A card passes
                    // only with 3 or more stars, at least one EvolutionLevel or OverFlyLevel, and
                    // none of the team, lock or MasterCard conditions.
                    GameClient.instance.playerContext.SortCard(_cachedCardList, SortType.Default);
                    _cardListUICtrl.anyItemListPrefabUIController.InitWithList(_cachedCardList, _spriteDict, "SelectButton", false, delegate(ClientCardInfo card)
                    {
                        return card.Star >= 3 &&
                            (card.EvolutionLevel >= 1 || card.OverFlyLevel >= 1) &&
                            !card.IsInBattleTeam() &&
                            !card.IsLock &&
                            card.MasterCard == null;
                    }, null);
                    break;

                case "SFCardSelect":
                    if (isReinitList)
                    {
                        // SF mode sorts by Star and uses the caller's predicate. The option string
                        // hides the team mark and accompany master info, and the predicted result
                        // is recomputed from the current selection each time.
                        GameClient.instance.playerContext.SortCard(_cachedCardList, SortType.Star);
                        _cardListUICtrl.anyItemListPrefabUIController.InitWithList(_cachedCardList, _spriteDict, "SelectButton", false, _sfCardListFilter, "NoInBattleTeamMark,NoAccompanyMasterInfo");
                        foreach (ClientCardInfo selCard in _selectedList)
                        {
                            _cardListUICtrl.anyItemListPrefabUIController.SetSelected<ClientCardInfo>(selCard.CardInstanceId, true);
                        }
                    }
                    _cardListUICtrl.SetSFSelectCount(_selectedList.Count);
                    _cardListUICtrl.SetSFPredictive(GameClient.instance.playerContext.SFCalcTaskPredictive(_selectedList, _currentSelectSFTaskInfo));
                    break;

                default:
                    break;
            }

            // A guide set to start on UI loading wins. It disables scrolling, and the handler
            // added here pauses the guide task the next time OnUserGuideEnd runs. Otherwise,
            // CardList mode with low-level cards offers to sell them through a tips window.
            ConfUserGuideData data = UserGuideUITask.QueryUserGuide(UserGuideUITask.GetLocationByUITaskName(typeof(CardListUITask).Name));
            if ((data != null) && data.IsActivateByUILoading)
            {
                UserGuideUITask.LaunchUserGuide(data, () => { _cardListUICtrl.DisableAllScrollView(); }, BlockUIInput, UnblockUIInput);
                eventOnUserGuideEnd += () => UITaskManager.Instance.PauseUITask(typeof(UserGuideUITask).Name);
            }
            else if (_mode == "CardList" && pc.HasMoreLowLevelCard())
            {
                UITaskManager.Instance.StartUITask<TipsWindowUITask>(typeof(TipsWindowUITask).Name, (TipsWindowUITask task) => 
                {
                    task.SetupForSellLowerLevelCard();
                    task.SetEventOnConfirm(SellLowerLevelCards);
                });
            }
        }

        /// <summary>
        /// Input stays blocked until the request finishes. On success it is released only when the
        /// GetItemUITask window calls back, so the list cannot be touched while the reward is
        /// shown.
        /// </summary>
        private void SellLowerLevelCards()
        {
            BlockUIInput();

            // The two flags are passed to SellLowStarCardOrEquipOnceReqNetTask as given.
            SellLowStarCardOrEquipOnceReqNetTask task = new SellLowStarCardOrEquipOnceReqNetTask(true, false);
            task.onStop += delegate(Task t)
            {
                SellLowStarCardOrEquipOnceReqNetTask returnTask = t as SellLowStarCardOrEquipOnceReqNetTask;
                if (returnTask.isSuccess == true)
                {
                    // Success refreshes both the cache and the view before showing the reward
                    // items from the reply.
                    UpdateDynamicDataAndView();

                    UITaskManager.Instance.StartUITask<GetItemUITask>(typeof(GetItemUITask).Name, (GetItemUITask getItemTask) =>
                    {
                        getItemTask.SetupForStart(returnTask.Msg.ItemGet, delegate()
                        {
                            UnblockUIInput();
                        });
                    });
                }
                else
                {
                    UnblockUIInput();

                    // A failed request shows the relogin message when isRelogin is set, and the
                    // generic failure message otherwise. The same pattern appears in every request
                    // handler here.
                    if (returnTask.isRelogin == true)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", string.Empty).Value, 2);
                    }
                    else
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", string.Empty).Value, 2);
                    }
                }
            };

            task.Start();
        }

        /// <summary>
        /// Sums SellMoney over the selection. For example, cards worth 100 and 250 give 350, and an
        /// empty selection gives 0.
        /// </summary>
        private int CalcTotalSellMoney()
        {
            int totalMoney = 0;
            foreach (ClientCardInfo ci in _selectedList)
            {
                totalMoney += ci.SellMoney;
            }
            return totalMoney;
        }

        /// <summary>
        /// Resets per-visit state only; the caches, timestamps and sprite dictionaries are kept.
        /// </summary>
        protected void ClearDynamicContext()
        {
            _currCardSortType = SortType.Default;
            _selectedList.Clear();
        }

        // Click button:
        private void OnUIReturnButtonClick()
        {
            Debug.Log("CardListUITask::OnUIReturnButtonClick");
            // Every handler with this guard ignores clicks while boc is set or while the task is
            // not Running.
            if (boc || (state != TaskState.Running))
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CancelButton");
            OnUserGuideEnd();

            // The task is paused before the return target starts, whether that target is the
            // caller's action or the default BattleTeamUITask.
            if (_returnAction != null)
            {
                Pause();
                _returnAction();
            }
            else
            {
                Pause();
                UITaskManager.Instance.StartUITask<BattleTeamUITask>(typeof(BattleTeamUITask).Name, null);
            }
        }

        private void OnUICardLabelButtonClick()
        {
            Debug.Log("CardListUITask::OnUICardLabelButtonClick");
            if (boc || (state != TaskState.Running))
            {
                return;
            }

            // Clicking the label for the current mode does nothing. Otherwise the task is paused
            // and CardListUITask is started with a full reinit in the other mode.
            if (_mode == "CardList")
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("PageButton");
            OnUserGuideEnd();

            Pause();
            UITaskManager.Instance.StartUITask<CardListUITask>(typeof(CardListUITask).Name, (CardListUITask task) =>
            {
                task.SetupForStart("CardList", 0, 0, true);
            });
        }

        private void OnUIOnCardFragmentLabelButtonClick()
        {
            Debug.Log("CardListUITask::OnUIOnFragmentLabelButtonClick");
            if (boc || (state != TaskState.Running))
            {
                return;
            }

            if (_mode == "FragmentList")
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();

            Pause();
            UITaskManager.Instance.StartUITask<CardListUITask>(typeof(CardListUITask).Name, (CardListUITask task) =>
            {
                task.SetupForStart("FragmentList", 0, 0, true);
            });
        }

        private void OnUICardSellButtonClick()
        {
            Debug.Log("CardListUITask::OnUISellButtonClick");
            if (boc || (state != TaskState.Running))
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();

            // The current context is copied into locals before switching to CardSell. The return
            // callback therefore restores the mode, source card, team index and return action as
            // they were at click time, not whatever the fields hold when it runs.
            String currMode = this._mode;
            ulong currChangeCardSrcInstanceId = this._changeCardSrcInstanceId;
            int currChangeCardSrcBattleTeamIndx = this._changeCardSrcBattleTeamIndx;
            Action currReturnAction = this._returnAction;
            Pause();
            UITaskManager.Instance.StartUITask<CardListUITask>(typeof(CardListUITask).Name, (CardListUITask task) =>
            {
                task.SetupForStart("CardSell", 0, 0, true, delegate()
                {
                    // add restore 
                    UITaskManager.Instance.StartUITask<CardListUITask>(typeof(CardListUITask).Name, (CardListUITask thisTask) =>
                    {
                        thisTask.SetupForStart(currMode, currChangeCardSrcInstanceId, currChangeCardSrcBattleTeamIndx, true, currReturnAction);
                    });
                });
            });
        }

        private void OnUICardAutoEnhanceButtonClick()
        {
            Debug.Log("CardListUITask::OnUIAutoEnhanceButtonClick");
            if (boc || (state != TaskState.Running))
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();

        }

        private void OnUICardSelectAllButtonClick()
        {
            Debug.Log("CardListUITask::OnUISelectAllButtonClick");
            if (boc || (state != TaskState.Running))
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();

            // Compares counts only. If the selection differs in size from the list items, every
            // unselected item is added. For example, 5 items with 2 selected adds the other 3; if
            // all 5 are selected, all are deselected and the selection is cleared.
            if (_selectedList.Count != _cardListUICtrl.anyItemListPrefabUIController.DataItemList.Count)
            {
                foreach (object listItemData in _cardListUICtrl.anyItemListPrefabUIController.DataItemList)
                {
                    ClientCardInfo card = listItemData as ClientCardInfo;
                    if (!_selectedList.Contains(card))
                    {
                        _selectedList.Add(card);
                        _cardListUICtrl.anyItemListPrefabUIController.SetSelected<ClientCardInfo>(card.CardInstanceId, true);
                    }
                }
            }
            else
            {
                foreach (object listItemData in _cardListUICtrl.anyItemListPrefabUIController.DataItemList)
                {
                    ClientCardInfo card = listItemData as ClientCardInfo;
                    _cardListUICtrl.anyItemListPrefabUIController.SetSelected<ClientCardInfo>(card.CardInstanceId, false);
                }
                _selectedList.Clear();
            }
            // NoInitList keeps the list as it is and refreshes only the counters and totals for
            // the mode.
            UpdateDynamicDataToView(UVParam_NoInitList);
        }

        private void OnUISellCommitButtonClick()
        {
            Debug.Log("CardListUITask::OnUISellCommitButtonClick");
            if (boc || (state != TaskState.Running))
            {
                return;
            }

            // An empty selection is ignored silently, before any sound or guide handling.
            if (_selectedList.Count == 0)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();

            List<ulong> cards = new List<ulong>();
            foreach (ClientCardInfo ci in _selectedList)
            {
                cards.Add(ci.CardInstanceId);
            }

            BlockUIInput();

            CardSellNetTask task = new CardSellNetTask(cards);
            task.onStop += delegate(Task t)
            {
                CardSellNetTask returnTask = t as CardSellNetTask;
                // Input is unblocked before the result is checked, so both branches release it. On
                // success the selection is cleared before the cache and view refresh, so the sold
                // cards do not stay selected.
                UnblockUIInput();
                if (returnTask.isSuccess == true)
                {
                    _selectedList.Clear();
                    UpdateDynamicDataCache();
                    UpdateDynamicDataToView(string.Empty);

                    UITaskManager.Instance.StartUITask<GetItemUITask>(typeof(GetItemUITask).Name, (GetItemUITask getItemTask) =>
                    {
                        getItemTask.SetupForStart(returnTask.Msg.ItemGet);
                    });
                }
                else
                {
                    if (returnTask.isRelogin == true)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", string.Empty).Value, 2);
                    }
                    else
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", string.Empty).Value, 2);
                    }
                }
            };

            task.Start();
        }

        private void OnUICardDecomposeConfirmButtonClick()
        {
            Debug.Log("CardListUITask::OnUICardDecomposeConfirmButtonClick");
            if (boc || (state != TaskState.Running))
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();

            // The selection is handed to DecomposeUITask in the start callback, and afterwards the
            // selection held here is emptied.
            Pause();
            UITaskManager.Instance.StartUITask<DecomposeUITask>(typeof(DecomposeUITask).Name, (DecomposeUITask task) =>
            {
                task.SetDecomposeCardList(_selectedList);
            });
            _selectedList.Clear();
        }

        private void OnUICardDecomposeTabClick()
        {
            Debug.Log("CardListUITask::OnUICardDecomposeTabClick");

            // click 'card' tab
            if (boc || (state != TaskState.Running))
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();
        }

        private void OnUIEquipDecomposeTabClick()
        {
            Debug.Log("CardListUITask::OnUIEquipDecomposeTabClick");
            if (boc || (state != TaskState.Running))
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();

            // The equip and kongfu tabs leave for their own list tasks in decompose-select mode
            // with no preset selection, passing on this task's return action.
            Pause();
            UITaskManager.Instance.StartUITask<EquipListUITask>(typeof(EquipListUITask).Name, (EquipListUITask listTask) =>
            {
                listTask.SetupForStartForDecomposeSelect(null, true, _returnAction);
            });
        }

        private void OnUIKongfuDecomposeTabClick()
        {
            Debug.Log("CardListUITask::OnUIKongfuDecomposeTabClick");
            if (boc || (state != TaskState.Running))
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();

            Pause();
            UITaskManager.Instance.StartUITask<KongfuListUITask>(typeof(KongfuListUITask).Name, (KongfuListUITask listTask) =>
            {
                listTask.SetupForStartForDecomposeSelect(null, true, _returnAction);
            });
        }

        private void OnUISFStartButtonClick()
        {
            Debug.Log("CardListUITask::OnUISFStartButtonClick");
            if (boc || (state != TaskState.Running))
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();
            // At least one card must be selected. The confirm window shows the predicted result
            // for the current selection and routes its confirm to OnSFCardSelectConfirm.
            if (_selectedList.Count < 1)
            {
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("SFExpressageNeedSelectCard", "SFExpressageNeedSelectCard").Value, 2);
            }
            else
            {
                UITaskManager.Instance.StartUITask<TipsWindowUITask>(typeof(TipsWindowUITask).Name, (TipsWindowUITask task) =>
                {
                    task.SetupForSFExpressageSelectCard(GameClient.instance.playerContext.SFCalcTaskPredictive(_selectedList, _currentSelectSFTaskInfo));
                    task.SetEventOnConfirm(OnSFCardSelectConfirm);
                });
            }
        }

        private void OnSFCardSelectConfirm()
        {
            // Each selected card must have a distinct NameId. For example, NameIds 7, 9, 7 stop at
            // the third card with a tip, and the task is neither paused nor confirmed. Otherwise
            // the task pauses and the confirm event receives _selectedList itself.
            List<int> cardNameList = new List<int>();
            foreach (ClientCardInfo ci in _selectedList)
            {
                if (!cardNameList.Contains(ci.NameId))
                {
                    cardNameList.Add(ci.NameId);
                }
                else
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("SFExpressageCardNameIdIsNotSole", "SFExpressageCardNameIdIsNotSole").Value, 2);
                    return;
                }
            }
            Pause();
            if (EventOnSFCardSelectConfirm != null)
            {
                EventOnSFCardSelectConfirm(_selectedList);
            }
        }

        private void OnUICardSortButtonClick()
        {
            Debug.Log("CardListUITask::OnUICardSortButtonClick");
            if (boc || (state != TaskState.Running))
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();

            // Opens the sort panel over the list, resets it, puts it in card mode and preselects
            // the current sort type. The close handler does the rest.
            SceneManager.instance.PushStack(_sortUILayer);
            _sortUIController.ClearContext();
            _sortUIController.SwitchMode("Card");
            _sortUIController.SetCurrentSortType(_currCardSortType);

            _sortUIController.eventOnButtonCloseClick += OnCardSortUIButtonCloseClick;

        }

        private void OnCardSortUIButtonCloseClick()
        {
            Debug.Log("CardListUITask::OnCardSortUIButtonCloseClick");

            if (boc || (state != TaskState.Running))
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CancelButton");
            OnUserGuideEnd();

            // The panel is removed from the stack even when the sort is unchanged. A changed sort
            // is stored and the view refreshed with an empty param, which rebuilds and re-sorts
            // the list.
            SceneManager.instance.RemoveFromStack(_sortUILayer);
            if (_currCardSortType == _sortUIController.currSortType)
            {
                return;
            }
            _currCardSortType = _sortUIController.currSortType;
            _sortUIController.ClearContext();
            UpdateDynamicDataToView(string.Empty);
        }

        // Click card picture
        private void OnUICardPictureSpriteClick(CardListItemUIController cardCtrl)
        {
            Debug.Log("CardListUITask::OnCardPictureSpriteClick");

            if (boc || (state != TaskState.Running))
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();

            // Every mode opens CardInfoUITask with its own button set, plus a callback that
            // restarts this task through the mode's own setup with reinitList false. For CardList,
            // a repeat CardList setup takes the NoInitList path and keeps the list.
            switch (_mode)
            {
                case "CardList":
                    {
                        Pause();
                        UITaskManager.Instance.StartUITask<CardInfoUITask>(typeof(CardInfoUITask).Name, (CardInfoUITask task) =>
                        {
                            ClientCardInfo clientCardInfo = GameClient.instance.playerContext.GetClientCardInfoById(cardCtrl.CardInstanceId);
                            // The second button depends on the card's lock state, so a locked card
                            // offers UnlockButton and an unlocked one LockButton.
                            task.SetupOnStart(clientCardInfo, "CultivationButton," + (clientCardInfo.IsLock ? "UnlockButton" : "LockButton"),
                                delegate
                                {
                                    // Save status & resume this page
                                    UITaskManager.Instance.StartUITask<CardListUITask>(typeof(CardListUITask).Name, delegate(CardListUITask returnTask)
                                    {
                                        returnTask.SetupForStart(_mode, _changeCardSrcInstanceId, _changeCardSrcBattleTeamIndx, false, _returnAction);
                                    });
                                }, "DetailInfo", null, null, "ChangeBattleTeamCard");
                        });
                        break;
                    }
                case "ChangeCard":
                case "ChangeAccompany":
                    {
                        Pause();
                        UITaskManager.Instance.StartUITask<CardInfoUITask>(typeof(CardInfoUITask).Name, (CardInfoUITask task) =>
                        {
                            string btnExtraStr = _specialSrcTaskName;

                            task.SetupOnStart(GameClient.instance.playerContext.GetClientCardInfoById(cardCtrl.CardInstanceId), "IntoBattleButton",
                                delegate
                                {
                                    // Save status & resume this page
                                    UITaskManager.Instance.StartUITask<CardListUITask>(typeof(CardListUITask).Name, delegate(CardListUITask returnTask)
                                    {
                                        returnTask.SetupForStart(_mode, _changeCardSrcInstanceId, _changeCardSrcBattleTeamIndx, false, _returnAction, _specialSrcTaskName);
                                    });
                                }, "DetailInfo", null, btnExtraStr, "ChangeBattleTeamCard");
                            // The change modes also pass the team slot, the source card and the
                            // mode, so the info screen can perform the join itself.
                            task.SetupJoinBattleInfo(_changeCardSrcBattleTeamIndx, _changeCardSrcInstanceId, _mode);
                        });
                        break;
                    }
                case "CardSell":
                    {
                        Pause();
                        UITaskManager.Instance.StartUITask<CardInfoUITask>(typeof(CardInfoUITask).Name, (CardInfoUITask task) =>
                        {
                            task.SetupOnStart(GameClient.instance.playerContext.GetClientCardInfoById(cardCtrl.CardInstanceId), string.Empty,
                                delegate
                                {
                                    // Save status & resume this page
                                    UITaskManager.Instance.StartUITask<CardListUITask>(typeof(CardListUITask).Name, delegate(CardListUITask returnTask)
                                    {
                                        returnTask.SetupForStart(_mode, _changeCardSrcInstanceId, _changeCardSrcBattleTeamIndx, false, _returnAction);
                                    });
                                }, "DetailInfo", null, null, "ChangeBattleTeamCard");
                        });
                        break;
                    }
                case "CardDecomposeSelect":
                    {
                        Pause();
                        UITaskManager.Instance.StartUITask<CardInfoUITask>(typeof(CardInfoUITask).Name, (CardInfoUITask task) =>
                        {
                            task.SetupOnStart(GameClient.instance.playerContext.GetClientCardInfoById(cardCtrl.CardInstanceId), string.Empty,
                                delegate
                                {
                                    // Save status & resume this page
                                    UITaskManager.Instance.StartUITask<CardListUITask>(typeof(CardListUITask).Name, delegate(CardListUITask returnTask)
                                    {
                                        // Passing null with reinitList false keeps the decompose
                                        // selection made before the detour.
                                        returnTask.SetupForStartForDecomposeSelect(null, false, _returnAction);
                                    });
                                }, "DetailInfo", null, null, "ChangeBattleTeamCard");
                        });
                        break;
                    }
                case "CardRebornSelect":
                    {
                        Pause();
                        UITaskManager.Instance.StartUITask<CardInfoUITask>(typeof(CardInfoUITask).Name, (CardInfoUITask task) =>
                        {
                            task.SetupOnStart(GameClient.instance.playerContext.GetClientCardInfoById(cardCtrl.CardInstanceId), string.Empty,
                                delegate
                                {
                                    // Save status & resume this page
                                    UITaskManager.Instance.StartUITask<CardListUITask>(typeof(CardListUITask).Name, delegate(CardListUITask returnTask)
                                    {
                                        returnTask.SetupForStartForRebornSelect(false, _returnAction);
                                    });
                                }, "DetailInfo", null, null, "ChangeBattleTeamCard");
                        });
                        break;
                    }
                case "SFCardSelect":
                    {
                        Pause();
                        UITaskManager.Instance.StartUITask<CardInfoUITask>(typeof(CardInfoUITask).Name, (CardInfoUITask task) =>
                        {
                            task.SetupOnStart(GameClient.instance.playerContext.GetClientCardInfoById(cardCtrl.CardInstanceId), string.Empty,
                                delegate
                                {
                                    // Save status & resume this page
                                    UITaskManager.Instance.StartUITask<CardListUITask>(typeof(CardListUITask).Name, delegate(CardListUITask returnTask)
                                    {
                                        returnTask.SetupForSFCardSelect(_sfCardNeedCount, _currentSelectSFTaskInfo, _sfCardListFilter, false, _returnAction);
                                    });
                                }, "DetailInfo", null, null, "ChangeBattleTeamCard");
                        });
                        break;
                    }
                default:
                    break;
            }

        }

        // Click card fragment picture
        private void OnUICardFragmentPictureSpriteClick(CardFragmentListItemUIController ctrl)
        {
            // Fragment clicks have no boc or state guard. The info screen is fed the configured
            // card for the fragment's CardId rather than a player-owned card.
            OnUserGuideEnd();
            PMCommonUtility.PlaySoundWithID("CommonButton");
            Pause();
            UITaskManager.Instance.StartUITask<CardInfoUITask>(typeof(CardInfoUITask).Name, (CardInfoUITask task) =>
            {
                task.SetupOnStart(LogicDataHelper.ConfigDataLoader.GetCardInfo(ctrl.CardId), string.Empty,
                    delegate
                    {
                        UITaskManager.Instance.StartUITask<CardListUITask>(typeof(CardListUITask).Name, delegate(CardListUITask returnTask)
                        {
                            returnTask.SetupForStart(_mode, _changeCardSrcInstanceId, _changeCardSrcBattleTeamIndx, false, _returnAction);
                        });
                    });
            });
        }

        private void OnUICardJoinBattleTeamButtonClick(CardListItemUIController cardCtrl)
        {
            Debug.Log("CardListUITask::OnUIJoinBattleTeamButtonClick");
            if (boc || (state != TaskState.Running))
            {
                return;
            }

            OnUserGuideEnd();
            PMCommonUtility.PlaySoundWithID("CommonButton");

            // Picking the card that is being replaced is logged as an error and ignored, as is an
            // id the player context cannot resolve.
            if (_changeCardSrcInstanceId == cardCtrl.CardInstanceId)
            {
                Debug.LogError("_srcCardInstanceId == instanceid");
                return;
            }

            ClientCardInfo newCard = GameClient.instance.playerContext.GetClientCardInfoById(cardCtrl.CardInstanceId);
            if (newCard == null)
            {
                Debug.LogError("GetClientCardInfoById null");
                return;
            }
            if (_mode == "ChangeCard")
            {
                DoChangeCardProcess(cardCtrl.CardInstanceId);
            }
            else if (_mode == "ChangeAccompany")
            {
                DoChangAccompanyProcess(cardCtrl.CardInstanceId);
            }
        }

        private void DoChangeCardProcess(ulong newCardInsId)
        {
            // A local check runs before any request. A nonzero result is turned into a reason text
            // and nothing is sent.
            int checkResult = GameClient.instance.playerContext.CheckBattleTeamCardChange(_changeCardSrcBattleTeamIndx, _changeCardSrcInstanceId, newCardInsId);
            if (checkResult != 0)
            {
                TipsBoxTask.Show(GameClient.instance.playerContext.GetReasonForCheckBattleTeamCardChange(checkResult), 2);
                return;
            }

            BlockUIInput();

            BattleTeamCardChangeNetTask task = new BattleTeamCardChangeNetTask(_changeCardSrcBattleTeamIndx, _changeCardSrcInstanceId, newCardInsId);

            task.onStop += delegate(Task t)
            {
                BattleTeamCardChangeNetTask returnTask = t as BattleTeamCardChangeNetTask;
                if (returnTask.isSuccess == true)
                {
                    UnblockUIInput();
                    Pause();

                    // After a swap, the team screen opens focused on the new card. Whether
                    // _specialSrcTaskName is set decides which BattleTeamUITask setup is used.
                    if (_specialSrcTaskName != null)
                    {
                        UITaskManager.Instance.StartUITask<BattleTeamUITask>(typeof(BattleTeamUITask).Name, delegate(BattleTeamUITask btTask)
                            {
                                btTask.SetupForStartByDaoChangChangeTeamSelfTeam(newCardInsId);
                            });
                    }
                    else
                    {
                        UITaskManager.Instance.StartUITask<BattleTeamUITask>(typeof(BattleTeamUITask).Name, delegate(BattleTeamUITask btTask)
                            {
                                btTask.SetupForStartByNormalSelfTeam(newCardInsId);
                            });
                    }
                }
                else
                {
                    UnblockUIInput();

                    if (returnTask.isRelogin == true)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", string.Empty).Value, 2);
                    }
                    else
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", string.Empty).Value, 2);
                    }
                }
            };

            task.Start();

        }

        private void DoChangAccompanyProcess(ulong newCardInsId)
        {

            // The check uses CheckAccompanyCardChange, but its nonzero code is turned into text
            // with GetReasonForCheckBattleTeamCardChange.
            int checkResult = GameClient.instance.playerContext.CheckAccompanyCardChange(_changeCardSrcInstanceId, newCardInsId);
            if (checkResult != 0)
            {
                TipsBoxTask.Show(GameClient.instance.playerContext.GetReasonForCheckBattleTeamCardChange(checkResult), 2);
                return;
            }

            BlockUIInput();

            BattleTeamChangeAccompanyCardNetTask task = new BattleTeamChangeAccompanyCardNetTask(_changeCardSrcBattleTeamIndx, _changeCardSrcInstanceId, newCardInsId);

            task.onStop += delegate(Task t)
            {
                BattleTeamChangeAccompanyCardNetTask returnTask = t as BattleTeamChangeAccompanyCardNetTask;
                if (returnTask.isSuccess == true)
                {
                    // After an accompany change, the team screen is focused on the master card in
                    // the team slot, read from battleTeamCardList, rather than on the new
                    // accompany card.
                    ulong masterCardInsId = GameClient.instance.playerContext.battleTeamCardList[_changeCardSrcBattleTeamIndx].CardInstanceId;
                    Pause();

                    UnblockUIInput();
                    if (_specialSrcTaskName != null)
                    {
                        UITaskManager.Instance.StartUITask<BattleTeamUITask>(typeof(BattleTeamUITask).Name, delegate(BattleTeamUITask btTask)
                        {
                            btTask.SetupForStartByDaoChangChangeTeamSelfTeam(masterCardInsId);
                        });
                    }
                    else
                    {
                        UITaskManager.Instance.StartUITask<BattleTeamUITask>(typeof(BattleTeamUITask).Name, delegate(BattleTeamUITask btTask)
                        {
                            btTask.SetupForStartByNormalSelfTeam(masterCardInsId);
                        });
                    }
                }
                else
                {
                    UnblockUIInput();

                    if (returnTask.isRelogin == true)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", string.Empty).Value, 2);
                    }
                    else
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", string.Empty).Value, 2);
                    }
                }
            };

            task.Start();
        }

        private void OnUICardSelectButtonClick(CardListItemUIController cardCtrl)
        {
            Debug.Log("CardListUITask::OnUICardSelectButtonClick");
            if (boc || (state != TaskState.Running))
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();

            // Reborn mode does not toggle a selection; one click opens the reborn screen for that
            // card.
            if (_mode == "CardRebornSelect")
            {
                OnUICardSelectButtonClickForRebornSelect(cardCtrl);
                return;
            }

            ClientCardInfo clientCardInfo = GameClient.instance.playerContext.GetClientCardInfoById(cardCtrl.CardInstanceId);

            // Clicking a selected card deselects it. Adding one is refused silently in decompose
            // mode at 6 cards, and with a tip in SF mode once _sfCardNeedCount is reached; for
            // example, with a need count of 3, a fourth pick shows the tip.
            if (_selectedList.Contains(clientCardInfo))
            {
                _selectedList.Remove(clientCardInfo);
                _cardListUICtrl.anyItemListPrefabUIController.SetSelected<ClientCardInfo>(clientCardInfo.CardInstanceId, false);
            }
            else
            {
                if (_mode == "CardDecomposeSelect" && _selectedList.Count >= 6)
                    return;

                if (_mode == "SFCardSelect" && _selectedList.Count >= _sfCardNeedCount)
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("SFExpressageCardCountOut", "SFExpressageCardCountOut").Value, 2);
                    return;
                }

                _selectedList.Add(clientCardInfo);
                _cardListUICtrl.anyItemListPrefabUIController.SetSelected<ClientCardInfo>(clientCardInfo.CardInstanceId, true);
            }
            UpdateDynamicDataToView(UVParam_NoInitList);
        }

        private void OnUICardSelectButtonClickForRebornSelect(CardListItemUIController cardCtrl)
        {
            Pause();
            PMCommonUtility.PlaySoundWithID("CommonButton");
            UITaskManager.Instance.StartUITask<DecomposeUITask>(typeof(DecomposeUITask).Name, (DecomposeUITask decomposeTask) =>
            {
                decomposeTask.SetupForStart(false, "Reborn");
                decomposeTask.SetRebornCard(GameClient.instance.playerContext.GetClientCardInfoById(cardCtrl.CardInstanceId));
            });
        }

        // Click training button
        private void OnUICardTrainingButtonClick(CardListItemUIController cardCtrl)
        {
            Debug.Log("CardListUITask::OnUICardTrainingButtonClick");
            if (boc || (state != TaskState.Running))
            {
                return;
            }

            OnUserGuideEnd();
            PMCommonUtility.PlaySoundWithID("CommonButton");

            // The training button is gated by the player's bjLevel against the configured level
            // for the cultivation function. Below it, LowerLevelInfo is shown and nothing opens.
            ConfMainSceneUIFunctionLevelRequirement conf = LogicDataHelper.ConfigDataLoader.GetMainSceneUIFunctionLevelRequirement(UIFunctionType.UIFunctionType_Cultivation);
            if (GameClient.instance.playerContext.bjLevel < conf.NeedLevel)
            {
                TipsBoxTask.Show(conf.LowerLevelInfo, 2);
                return;
            }

            Pause();

            UITaskManager.Instance.StartUITask<CardInfoUITask>(typeof(CardInfoUITask).Name, (CardInfoUITask task) =>
            {
                task.SetupOnStart(GameClient.instance.playerContext.GetClientCardInfoById(cardCtrl.CardInstanceId), "CultivationButton,LockButton",
                    delegate
                    {
                        // Save status & resume this page
                        UITaskManager.Instance.StartUITask<CardListUITask>(typeof(CardListUITask).Name, delegate(CardListUITask returnTask)
                        {
                            // Returning from training restarts with reinitList true, so the sort
                            // type resets to Default and the selection is cleared, unlike the
                            // picture-click return path.
                            returnTask.SetupForStart(_mode, _changeCardSrcInstanceId, _changeCardSrcBattleTeamIndx, true, _returnAction);
                        });
                    }, "Enhance", null, null, "ChangeBattleTeamCard");
            });
        }

        // Click lookfordrop
        private void OnUICardFragmentLookForDropButtonClick(CardFragmentListItemUIController cardCtrl)
        {
            Debug.Log("CardListUITask::OnUICardLookForDropButtonClick");

            if (boc || (state != TaskState.Running))
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();

            // This task is not paused here. It is handed to LookForDropUITask along with a
            // callback that restarts it with a full reinit.
            UITaskManager.Instance.StartUITask<LookForDropUITask>(typeof(LookForDropUITask).Name, (LookForDropUITask task) =>
            {
                task.SetupForStart(GameClient.instance.playerContext.GetClientCardFragmentInfoById(cardCtrl.CardId), this,
                    delegate
                    {
                        UITaskManager.Instance.StartUITask<CardListUITask>(typeof(CardListUITask).Name, delegate(CardListUITask returnTask)
                        {
                            returnTask.SetupForStart(_mode, _changeCardSrcInstanceId, _changeCardSrcBattleTeamIndx, true, _returnAction);
                        });
                    }, null, true);
            });
        }

        // CLick Combine button
        private void OnUICardFragmentCombineButtonClick(CardFragmentListItemUIController cardCtrl)
        {
            Debug.Log("CardListUITask::OnUICardCombineButtonClick");

            if (boc || (state != TaskState.Running))
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();

            BlockUIInput();

            int fragmentId = cardCtrl.CardId;

            CardFragmentCombineNetTask task = new CardFragmentCombineNetTask(fragmentId);
            task.onStop += delegate(Task t)
            {
                CardFragmentCombineNetTask returnTask = t as CardFragmentCombineNetTask;
                // Input is unblocked before the result is checked. On success the cache and view
                // refresh, then a single reward entry is built for GetItemUITask from the fragment
                // id, with Type 4 and Num 1.
                UnblockUIInput();
                if (returnTask.isSuccess == true)
                {
                    UpdateDynamicDataCache();
                    UpdateDynamicDataToView(string.Empty);

                    List<ProDropItemInfo> dropItemInfoList = new List<ProDropItemInfo>();
                    ProDropItemInfo dropInfo = new ProDropItemInfo();
                    dropInfo.Id = fragmentId;
                    dropInfo.Type = 4;
                    dropInfo.Num = 1;
                    dropItemInfoList.Add(dropInfo);

                    UITaskManager.Instance.StartUITask<GetItemUITask>(typeof(GetItemUITask).Name, (GetItemUITask getItemTask) =>
                    {
                        getItemTask.SetupForStart(dropItemInfoList);
                    });
                }
                else
                {
                    if (returnTask.isRelogin == true)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", string.Empty).Value, 2);
                    }
                    else
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", string.Empty).Value, 2);
                    }
                }
            };

            task.Start();
        }

        private void OnCardAccompanySkillInfoButtonClick(CardListItemUIController sender)
        {
            Debug.Log("CardListUITask::OnUICardCombineButtonClick");

            if (boc || (state != TaskState.Running))
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();

            // Three cases: a different item moves the popup to the clicked item; the same item
            // closes it and clears the reference; no open item opens it on the clicked one.
            if (_lastClickAccompanyButtonCardItem != null)
            {
                if (_lastClickAccompanyButtonCardItem != sender)
                {
                    _lastClickAccompanyButtonCardItem.HideAccompanySkillInfo();
                    sender.ShowCompanySkillInfo();
                    _lastClickAccompanyButtonCardItem = sender;
                }
                else
                {
                    _lastClickAccompanyButtonCardItem.HideAccompanySkillInfo();
                    _lastClickAccompanyButtonCardItem = null;
                }
            }
            else
            {
                sender.ShowCompanySkillInfo();
                _lastClickAccompanyButtonCardItem = sender;
            }
        }

        protected override void OnUserGuideEnd()
        {
            // The pending handler, usually the one that pauses a guide launched earlier, runs once
            // and is then cleared.
            if (eventOnUserGuideEnd != null)
            {
                eventOnUserGuideEnd();
                eventOnUserGuideEnd = null;
            }

            ConfUserGuideData confData = UserGuideUITask.QueryUserGuide(UserGuideUITask.GetLocationByUITaskName(typeof(CardListUITask).Name));
            // A guide set to start on UI clicks may then launch and register its own pause
            // handler. That handler runs on the next call, so every guarded click both ends the
            // previous guide and may start a new one.
            if ((confData != null) && confData.IsActivateByUIClicked)
            {
                UserGuideUITask.LaunchUserGuide(confData, null, BlockUIInput, UnblockUIInput);
                eventOnUserGuideEnd += () => UITaskManager.Instance.PauseUITask(typeof(UserGuideUITask).Name);
            }
        }

        /// <summary>
        /// A typed view of the base class's _uiCtrl. It reads null when _uiCtrl is unset or holds
        /// another type, and OnLoadResComplete relies on that null to run its first-time wiring.
        /// </summary>
        protected CardListUIController _cardListUICtrl
        {
            get
            {
                return _uiCtrl as CardListUIController;
            }
            set
            {
                _uiCtrl = value;
            }
        }
    }
}
