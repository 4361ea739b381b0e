/*
 * Runs the collection-book screen. It loads the BookUIPrefab layer and gathers icon sprites for
 * every card, kongfu and equip in the player context. It then hands the controller one combined
 * item list, where each item is locked unless its id is in the owned-id lists given to
 * SetupForStartForOldUIState. That setup call must come before the view refresh, because
 * GetBookItemList and GetCurrHaveCountByType read those lists without null checks. After loading,
 * tab and sub-filter clicks only change the controller's mode and the owned/total counter, and
 * item clicks open detail tasks. A user-guide hook is queued in eventOnUserGuideEnd, fired and
 * cleared on the next accepted click, and dropped on pause or stop.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.LogicData;

namespace Quaterex.ProjectM.Tasks {
    /// <summary>
    /// Passes the class name to the base, the same string StartUITask uses when the card detail
    /// screen relaunches this task.
    /// </summary>
    public class BookUITask : UITaskBaseWithLoading {
        /// <summary>
        /// Every click handler checks this after the running-state check and ignores the click
        /// while it is true.
        /// </summary>
        bool isBlockInput { get { return boc; } }
        private const int _bookItemCountPerPage = 18;
        private int? _currKongfuPageIndex;
        private int? _currEquipPageIndex;

        private ItemType _bookItemType;

        /// <summary>
        /// Typed view of _uiCtrl; the getter uses "as", so it yields null when _uiCtrl is unset or
        /// is another controller type, which is how OnLoadResComplete tells a first load from a
        /// repeat.
        /// </summary>
        protected BookUIController _baseController
        {
            get { return _uiCtrl as BookUIController; }
            set { _uiCtrl = value; }
        }

        /// <summary>
        /// Owned item ids per category. GetBookItemList tests membership by a linear Exists scan,
        /// so duplicates don't change lock state, but GetCurrHaveCountByType counts raw entries, so
        /// a duplicated id raises the owned count.
        /// </summary>
        private List<int> _bookCardItemList;
        private List<int> _bookKongfuItemList;
        private List<int> _bookEquipItemList;

        public BookUITask()
            : base(typeof(BookUITask).Name) {
        }

        /// <summary>
        /// Callbacks queued when a guide step launches; OnUserGuideEnd invokes and then clears
        /// them, while OnStop and OnPause clear them without invoking.
        /// </summary>
        private event Action eventOnUserGuideEnd;

        /// <summary>
        /// Keeps the caller's list references rather than copies, so later edits by the caller
        /// appear on the next refresh; the card-detail return path passes this instance's own lists
        /// to the new instance.
        /// </summary>
        public void SetupForStartForOldUIState(List<int> bookCardItemList, List<int> bookKongfuItemList, List<int> bookEquipItemList) {
            _bookCardItemList = bookCardItemList;
            _bookEquipItemList = bookEquipItemList;
            _bookKongfuItemList = bookKongfuItemList;
        }

        /// <summary>
        /// Dropping the queued callbacks here means a stopped task never triggers the guide-task
        /// pause on a later call.
        /// </summary>
        protected override void OnStop() {
            eventOnUserGuideEnd = null;
            base.OnStop();
        }

        /// <summary>
        /// Same clearing as OnStop, since a paused task may be resumed or replaced before any click
        /// reaches OnUserGuideEnd.
        /// </summary>
        protected override void OnPause() {
            eventOnUserGuideEnd = null;
            base.OnPause();
        }

        /// <summary>
        /// Only asks for the layer and subscribes the callback; the same BookUIPrefab name serves
        /// as the layer name and, through ResourcePathHelper, as the resource path.
        /// </summary>
        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished) {
            SceneManager screenManager = SceneManager.instance;
            _uiLayer = screenManager.FindOrCreateLayer("BookUIPrefab", ScreenLayerType.UI, new string[] { ResourcePathHelper.GetResPath("BookUIPrefab") });
            _uiLayer.events += OnLayerLoadFinished;
        }

        /// <summary>
        /// Left empty; item data is read straight from the player context on each refresh.
        /// </summary>
        protected override void UpdateDynamicDataCacheImpl() {
        }

        /// <summary>
        /// Adds one SpriteInfo per distinct icon path across the three categories. Cards use the
        /// BookIconRes of their picture config, while kongfu and equips use their own IconRes.
        /// Missing picture configs and empty paths are skipped. The ContainsKey check keeps
        /// Dictionary.Add from throwing on shared icons, so two cards with the same picture give a
        /// single entry.
        /// </summary>
        protected override void CollectAllSpriteForLoadDynamicRes(Dictionary<string, SpriteInfo> spriteDict) {
            PlayerContext playerContext = GameClient.instance.playerContext;

            foreach (var item in playerContext.AllCardInfoList) {
                var bookCardInfo = LogicDataHelper.ConfigDataLoader.GetCardPictureInfo(item.CardPictureId);
                if (bookCardInfo == null || string.IsNullOrEmpty(bookCardInfo.BookIconRes)) {
                    continue;
                }
                if (!spriteDict.ContainsKey(bookCardInfo.BookIconRes)) {
                    spriteDict.Add(bookCardInfo.BookIconRes, new SpriteInfo(bookCardInfo.BookIconRes));
                }
            }

            foreach (var item in playerContext.AllKongfuInfoList) {
                if (string.IsNullOrEmpty(item.IconRes)) {
                    continue;
                }
                if (!spriteDict.ContainsKey(item.IconRes)) {
                    spriteDict.Add(item.IconRes, new SpriteInfo(item.IconRes));
                }
            }

            foreach (var item in playerContext.AllEquipInfoList) {
                if (string.IsNullOrEmpty(item.IconRes)) {
                    continue;
                }
                if (!spriteDict.ContainsKey(item.IconRes)) {
                    spriteDict.Add(item.IconRes, new SpriteInfo(item.IconRes));
                }
            }
        }

        /// <summary>
        /// The layer is pushed on every completion, but handlers are bound only while no controller
        /// is cached, so a repeat load does not subscribe them twice and make each click fire
        /// twice.
        /// </summary>
        protected override void OnLoadResComplete() {
            Debug.Log("BookUITask::OnLoadResComplete");
            SceneManager screenManager = SceneManager.instance;
            screenManager.PushStack(_uiLayer);
            if (_baseController == null) {
                // With includeInactive true, the controller is found even on a disabled child
                // object; the first match is used, and finding none throws and aborts the load.
                BookUIController[] bookUIControllerList = _uiLayer.GetComponentsInChildren<BookUIController>(true);
                if (bookUIControllerList.Length == 0) {
                    throw new Exception("BookUIController can not find");
                }
                _baseController = bookUIControllerList[0];
                _baseController.EventOnMainUIButtonClick += OnUIMainUIButtonClick;
                _baseController.EventOnReturnButtonClick += OnReturnButtonClick;
                _baseController.EventOnTabCardUnselectedClick += OnCardTabClick;
                _baseController.EventOnTabKongfuUnselectedClick += OnKongfuTabClick;
                _baseController.EventOnTabEquipUnselectedClick += OnEquipTabClick;
                _baseController.EventOnButtonSelectCard1Click += OnButtonSelectCard1Click;
                _baseController.EventOnButtonSelectCard2Click += OnButtonSelectCard2Click;
                _baseController.EventOnButtonSelectCard3Click += OnButtonSelectCard3Click;
                _baseController.EventOnButtonSelectCard4Click += OnButtonSelectCard4Click;
                _baseController.EventOnButtonSelectEquip1Click += OnButtonSelectEquip1Click;
                _baseController.EventOnButtonSelectEquip2Click += OnButtonSelectEquip2Click;
                _baseController.EventOnButtonSelectEquip3Click += OnButtonSelectEquip3Click;
                _baseController.EventOnButtonSelectKongfu1Click += OnButtonSelectKongfu1Click;
                _baseController.EventOnButtonSelectKongfu2Click += OnButtonSelectKongfu2Click;
                _baseController.EventOnButtonSelectKongfu3Click += OnButtonSelectKongfu3Click;
            }

            UpdateDynamicDataToView();
            UnblockUIInput();
        }

        /// <summary>
        /// Shows owned count against the total configured for the category, for example 5 of 40
        /// when _bookCardItemList holds 5 ids and the context lists 40 cards; the kongfu and equip
        /// versions below follow the same pattern.
        /// </summary>
        private void UpdateCardDataToView() {
            _baseController.SetItemNumInfo(GetCurrHaveCountByType(ItemType.ItemType_Card), GameClient.instance.playerContext.AllCardInfoList.Count);
        }

        private void UpdateKongfuDataToView() {
            _baseController.SetItemNumInfo(GetCurrHaveCountByType(ItemType.ItemType_Kongfu), GameClient.instance.playerContext.AllKongfuInfoList.Count);
        }

        private void UpdateEquipDataToView() {
            _baseController.SetItemNumInfo(GetCurrHaveCountByType(ItemType.ItemType_Equip), GameClient.instance.playerContext.AllEquipInfoList.Count);
        }

        /// <summary>
        /// Sends the full list for all three categories once; the tab handlers later change only
        /// the controller's mode and counter and never rebuild it. The screen always opens on the
        /// card tab with the card counter.
        /// </summary>
        protected override void UpdateDynamicDataToViewImpl(string param = "") {
            _baseController.UpdateBookCardItems(GetBookItemList(), _spriteDict, OnBookItemClick);
            //引导
            var cardInfo = UserGuideUITask.QueryUserGuide(UserGuideUITask.GetLocationByUITaskName(typeof(BookUITask).Name));
            if (cardInfo != null && cardInfo.IsActivateByUILoading) {
                UserGuideUITask.LaunchUserGuide(cardInfo, null, () => {
                    BlockUIInput();
                }, () => {
                    UnblockUIInput();
                });

                // Queued so that the next accepted click, through OnUserGuideEnd, pauses the
                // UserGuideUITask.
                eventOnUserGuideEnd += () => {
                    UITaskManager.Instance.PauseUITask("UserGuideUITask");
                };
            }


            _baseController.SetTabSelectedMode(ItemType.ItemType_Card);
            UpdateCardDataToView();
        }

        /// <summary>
        /// Builds cards first, then kongfu, then equips, each in player-context order; 3 cards, 2
        /// kongfu and 1 equip give 6 entries with the equip at index 5. An item is locked when its
        /// id is absent from the matching owned list.
        /// </summary>
        private List<BookUIController.BookItemInfo> GetBookItemList() {
            List<BookUIController.BookItemInfo> bookItemList = new List<BookUIController.BookItemInfo>();

            int itemTotalCount = 0;

            itemTotalCount = GameClient.instance.playerContext.AllCardInfoList.Count;
            for (int i = 0; i < itemTotalCount; i++) {
                ConfCardInfo card = GameClient.instance.playerContext.AllCardInfoList[i];

                BookUIController.BookItemInfo bookItemInfo = new BookUIController.BookItemInfo();
                bookItemInfo.ItemId = card.CardId;
                bookItemInfo.ItemName = card.CharacterName;
                bookItemInfo.ItemType = ItemType.ItemType_Card;
                // The card icon comes from the picture config, not the card itself, matching the
                // key CollectAllSpriteForLoadDynamicRes loaded into _spriteDict.
                bookItemInfo.BookIconPath = LogicDataHelper.ConfigDataLoader.GetCardPictureInfo(card.CardPictureId).BookIconRes;
                // Exists compares ids one by one; an empty owned list leaves every card locked.
                bookItemInfo.IsLocked = !_bookCardItemList.Exists(elem => {
                    return elem == card.CardId;
                });
                bookItemList.Add(bookItemInfo);
            }

            itemTotalCount = GameClient.instance.playerContext.AllKongfuInfoList.Count;
            for (int i = 0; i < itemTotalCount; i++) {
                ConfKongfu kongfu = GameClient.instance.playerContext.AllKongfuInfoList[i];

                BookUIController.BookItemInfo bookItemInfo = new BookUIController.BookItemInfo();
                bookItemInfo.ItemId = kongfu.ID;
                bookItemInfo.ItemName = kongfu.Name;
                bookItemInfo.ItemType = ItemType.ItemType_Kongfu;
                bookItemInfo.BookIconPath = kongfu.IconRes;
                bookItemInfo.IsLocked = !_bookKongfuItemList.Exists(elem => {
                    return elem == kongfu.ID;
                });
                bookItemList.Add(bookItemInfo);
            }

            itemTotalCount = GameClient.instance.playerContext.AllEquipInfoList.Count;
            for (int i = 0; i < itemTotalCount; i++) {
                ConfEquip equip = GameClient.instance.playerContext.AllEquipInfoList[i];

                BookUIController.BookItemInfo bookItemInfo = new BookUIController.BookItemInfo();
                bookItemInfo.ItemId = equip.ID;
                bookItemInfo.ItemName = equip.Name;

                bookItemInfo.ItemType = ItemType.ItemType_Equip;
                bookItemInfo.BookIconPath = equip.IconRes;
                bookItemInfo.IsLocked = !_bookEquipItemList.Exists(elem => {
                    return elem == equip.ID;
                });
                bookItemList.Add(bookItemInfo);
            }

            return bookItemList;
        }

        /// <summary>
        /// Returns the owned-list size for the category; any other ItemType falls to the default
        /// case and yields 0.
        /// </summary>
        private int GetCurrHaveCountByType(ItemType itemType) {
            int currCount = 0;
            switch (itemType) {
                case ItemType.ItemType_Card:
                    currCount = _bookCardItemList.Count;
                    break;
                case ItemType.ItemType_Kongfu:
                    currCount = _bookKongfuItemList.Count;
                    break;
                case ItemType.ItemType_Equip:
                    currCount = _bookEquipItemList.Count;
                    break;
                default:
                    break;
            }

            return currCount;
        }

        protected override bool IsNeedReloadDynamicRes() {
            return false;
        }

        protected override bool IsNeedUpdateDynamicDataCache() {
            return false;
        }

        #region button click event

        /// <summary>
        /// Each handler drops the click unless the task is Running and input is not blocked. It
        /// then plays a sound and calls OnUserGuideEnd before acting, so any queued guide callback
        /// fires on the first accepted click.
        /// </summary>
        private void OnCardTabClick() {
            if (state != TaskState.Running) {
                return;
            }

            if (isBlockInput) {
                return;
            }


            PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();
            _bookItemType = ItemType.ItemType_Card;
            _baseController.SetTabSelectedMode(ItemType.ItemType_Card);
            UpdateCardDataToView();
        }

        private void OnKongfuTabClick() {
            if (state != TaskState.Running) {
                return;
            }

            if (isBlockInput) {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();
            _bookItemType = ItemType.ItemType_Kongfu;
            _baseController.SetTabSelectedMode(ItemType.ItemType_Kongfu);
            UpdateKongfuDataToView();
        }

        private void OnEquipTabClick() {
            if (state != TaskState.Running) {
                return;
            }

            if (isBlockInput) {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();
            _bookItemType = ItemType.ItemType_Equip;
            _baseController.SetTabSelectedMode(ItemType.ItemType_Equip);
            UpdateEquipDataToView();
        }


        /// <summary>
        /// Card sub-filter buttons 1 to 4 map to Attacker, Shooter, Defender and Healer.
        /// </summary>
        private void OnButtonSelectCard1Click() {
            if (state != TaskState.Running) {
                return;
            }

            if (isBlockInput) {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();
            _bookItemType = ItemType.ItemType_Equip;
            _baseController.SetSubModeCard(ProfessionType.ProfessionType_Attacker);

        }

        private void OnButtonSelectCard2Click() {
            if (state != TaskState.Running) {
                return;
            }

            if (isBlockInput) {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();
            _bookItemType = ItemType.ItemType_Equip;
            _baseController.SetSubModeCard(ProfessionType.ProfessionType_Shooter);
        }

        private void OnButtonSelectCard3Click() {
            if (state != TaskState.Running) {
                return;
            }

            if (isBlockInput) {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();
            _bookItemType = ItemType.ItemType_Equip;
            _baseController.SetSubModeCard(ProfessionType.ProfessionType_Defender);

        }

        private void OnButtonSelectCard4Click() {
            if (state != TaskState.Running) {
                return;
            }

            if (isBlockInput) {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();
            _bookItemType = ItemType.ItemType_Equip;
            _baseController.SetSubModeCard(ProfessionType.ProfessionType_Healer);
        }

        /// <summary>
        /// Equip sub-filter buttons 1 to 3 map to Armor, Weapon and Jewelry.
        /// </summary>
        private void OnButtonSelectEquip1Click() {
            if (state != TaskState.Running) {
                return;
            }

            if (isBlockInput) {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();
            _bookItemType = ItemType.ItemType_Equip;
            _baseController.SetSubModeEquip(EquipSubType.EquipSubType_Armor);
        }

        private void OnButtonSelectEquip2Click() {
            if (state != TaskState.Running) {
                return;
            }

            if (isBlockInput) {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();
            _bookItemType = ItemType.ItemType_Equip;
            _baseController.SetSubModeEquip(EquipSubType.EquipSubType_Weapon);
        }

        private void OnButtonSelectEquip3Click() {
            if (state != TaskState.Running) {
                return;
            }

            if (isBlockInput) {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();
            _bookItemType = ItemType.ItemType_Equip;
            _baseController.SetSubModeEquip(EquipSubType.EquipSubType_Jewelry);
        }

        /// <summary>
        /// Kongfu sub-filter buttons 1 to 3 map to WaiGong, NeiGong and QingGong.
        /// </summary>
        private void OnButtonSelectKongfu1Click() {
            if (state != TaskState.Running) {
                return;
            }

            if (isBlockInput) {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();
            _bookItemType = ItemType.ItemType_Equip;
            _baseController.SetSubModeKongfu(KongfuSubType.KongfuSubType_WaiGong);
        }

        private void OnButtonSelectKongfu2Click() {
            if (state != TaskState.Running) {
                return;
            }

            if (isBlockInput) {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();
            _bookItemType = ItemType.ItemType_Equip;
            _baseController.SetSubModeKongfu(KongfuSubType.KongfuSubType_NeiGong);
        }

        private void OnButtonSelectKongfu3Click() {
            if (state != TaskState.Running) {
                return;
            }

            if (isBlockInput) {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();
            _bookItemType = ItemType.ItemType_Equip;
            _baseController.SetSubModeKongfu(KongfuSubType.KongfuSubType_QingGong);
        }

        /// <summary>
        /// Item clicks use the PageButton sound and branch on category. Only cards pause this task
        /// and open CardInfoUITask; that task is given a callback that starts BookUITask again and
        /// seeds the new instance with this instance's owned lists, so lock state carries over.
        /// Kongfu and equip details receive this task itself, and the book is not paused in those
        /// branches.
        /// </summary>
        private void OnBookItemClick(ItemType itemType, int itemId, bool isLocked) {
            if (state != TaskState.Running) {
                return;
            }

            if (isBlockInput) {
                return;
            }

            PMCommonUtility.PlaySoundWithID("PageButton");
            OnUserGuideEnd();

            switch (itemType) {
                case ItemType.ItemType_Card:
                    Pause();
                    // Looked up before the task starts, so the setup lambda captures the resolved
                    // config rather than the id.
                    var cardInfo = LogicDataHelper.ConfigDataLoader.GetCardInfo(itemId);
                    UITaskManager.Instance.StartUITask<CardInfoUITask>(typeof(CardInfoUITask).Name, (task) => {
                        task.SetupOnStart(cardInfo, "FindButton", () => {
                            UITaskManager.Instance.StartUITask<BookUITask>(typeof(BookUITask).Name, returnTask => {
                                returnTask.SetupForStartForOldUIState(_bookCardItemList, _bookKongfuItemList, _bookEquipItemList);
                            });
                        });
                    });
                    break;
                case ItemType.ItemType_Kongfu:
                    // Kongfu and equip both open EquipKongfuDetailUITask, told apart by the config
                    // object passed to SetupForStart.
                    var kongfuInfo = LogicDataHelper.ConfigDataLoader.GetKongfuInfo(itemId);
                    UITaskManager.Instance.StartUITask<EquipKongfuDetailUITask>(typeof(EquipKongfuDetailUITask).Name, (task) => {
                        task.SetupForStart(kongfuInfo, "FindButton", this);
                    });
                    break;
                case ItemType.ItemType_Equip:
                    var equipInfo = LogicDataHelper.ConfigDataLoader.GetEquipInfo(itemId);
                    UITaskManager.Instance.StartUITask<EquipKongfuDetailUITask>(typeof(EquipKongfuDetailUITask).Name, (task) => {
                        task.SetupForStart(equipInfo, "FindButton", this);
                    });
                    break;
                default:
                    break;
            }
        }


        #endregion

        /// <summary>
        /// Pauses this task before starting MainSceneUITask with SetupForStart(true), using the
        /// CancelButton sound instead of the common one.
        /// </summary>
        private void OnReturnButtonClick() {
            if (state != TaskState.Running) {
                return;
            }

            if (isBlockInput) {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CancelButton");
            OnUserGuideEnd();
            Pause();

            UITaskManager.Instance.StartUITask<MainSceneUITask>(typeof(MainSceneUITask).Name, (task) => {
                task.SetupForStart(true);
            });            
        }

        /// <summary>
        /// Runs the queued callbacks once and clears them, so a second call finds nothing queued.
        /// It then queries the guide for this screen again and, if the next step triggers on a UI
        /// click, launches it and queues another pause. Every accepted click calls this, so guide
        /// steps advance one per click.
        /// </summary>
        protected override void OnUserGuideEnd() {
            if (eventOnUserGuideEnd != null) {
                eventOnUserGuideEnd();
                eventOnUserGuideEnd = null;
            }

            //如果需要下一步引导，启动引导
            var cardInfo = UserGuideUITask.QueryUserGuide(UserGuideUITask.GetLocationByUITaskName(typeof(BookUITask).Name));
            if (cardInfo != null && cardInfo.IsActivateByUIClicked) {
                UserGuideUITask.LaunchUserGuide(cardInfo, null, () => {
                    BlockUIInput();
                }, () => {
                    UnblockUIInput();
                });

                eventOnUserGuideEnd += () => {
                    UITaskManager.Instance.PauseUITask("UserGuideUITask");
                };
            }
        }
    }

}
