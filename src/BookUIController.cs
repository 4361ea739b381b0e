/*
 * Drives a collection book screen with three tabs (card, kongfu, equip), each split into
 * sub-pages, and lays out the matching entries in a scrolling list grouped by star rank. The
 * caller first supplies the entries, the preloaded sprite table and a click callback through
 * UpdateBookCardItems, then picks a tab with SetTabSelectedMode or a sub-page with a SetSubMode*
 * method. Each sub-page call resets a shared pool of BookItemUIController instances and activates
 * one container widget. SetSubModeScroll then filters entries per star through config lookups,
 * places headers and entries in that container, and sizes the container and its collider. Clicks
 * play tween animations and raise the public events, and ClearContext destroys the pool and drops
 * every subscriber.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM;
using Quaterex.ProjectM.LogicData;
using UnityEngine;

/// <summary>
///     书的新版界面
/// </summary>
public class BookUIController : UIControllerBase
{
    /// <summary>
    /// Only MainUIButton, ReturnButton, the three *Unselected tabs and the ten numbered sub-buttons
    /// get click handlers in Awake. The *Selected tabs and the three ButtonSelect* group objects
    /// are only shown or hidden by SetTabSelectedMode.
    /// </summary>
    [AutoBind] public UIButton MainUIButton;
    [AutoBind] public UIButton ReturnButton;
    [AutoBind] public GameObject ButtonSelectCard;
    [AutoBind] public GameObject ButtonSelectEquip;
    [AutoBind] public GameObject ButtonSelectKongfu;
    [AutoBind] public UIButton TabCardUnselected;
    [AutoBind] public UIButton TabCardSelected;
    [AutoBind] public UIButton TabEquipUnselected;
    [AutoBind] public UIButton TabEquipSelected;
    [AutoBind] public UIButton TabKongfuUnselected;
    [AutoBind] public UIButton TabKongfuSelected;
    [AutoBind] public UIButton ButtonSelectCard1;
    [AutoBind] public UIButton ButtonSelectCard2;
    [AutoBind] public UIButton ButtonSelectCard3;
    [AutoBind] public UIButton ButtonSelectCard4;
    [AutoBind] public UIButton ButtonSelectEquip1;
    [AutoBind] public UIButton ButtonSelectEquip2;
    [AutoBind] public UIButton ButtonSelectEquip3;
    [AutoBind] public UIButton ButtonSelectKongfu1;
    [AutoBind] public UIButton ButtonSelectKongfu2;
    [AutoBind] public UIButton ButtonSelectKongfu3;

    /// <summary>
    /// Star section headers: StarList orders them StarOne to StarFour, so index star-1 belongs to
    /// rank star, and SetSubModeScroll reparents each shown header into the active container.
    /// BookItem is the template that GetBookList clones for every pool entry.
    /// </summary>
    [AutoBind] public GameObject StarFour;
    [AutoBind] public GameObject StarThree;
    [AutoBind] public GameObject StarTwo;
    [AutoBind] public GameObject StarOne;
    [AutoBind] public BookItemUIController BookItem;

    /// <summary>
    /// One container per sub-page. At most one is active after a SetSubMode* call, and that one
    /// becomes _parentOfScrollItem, the parent of the laid-out headers and entries. Each container
    /// must carry a BoxCollider, which SetSubModeScroll fetches and resizes.
    /// </summary>
    [AutoBind] public UIWidget ContainerCardAttacker;
    [AutoBind] public UIWidget ContainerCardDefender;
    [AutoBind] public UIWidget ContainerCardShooter;
    [AutoBind] public UIWidget ContainerCardHealer;

    [AutoBind] public UIWidget ContainerKongfuWaiGong;
    [AutoBind] public UIWidget ContainerKongfuNeiGong;
    [AutoBind] public UIWidget ContainerKongfuQingGong;

    [AutoBind] public UIWidget ContainerEquipWeapon;
    [AutoBind] public UIWidget ContainerEquipArmor;
    [AutoBind] public UIWidget ContainerEquipJewelry;
    /// <summary>
    /// NumLabel shows the owned/max text from SetItemNumInfo, and DisplayScrollView is reset by
    /// renewScrollView after each layout.
    /// </summary>
    [AutoBind] public UILabel NumLabel;
    [AutoBind] public UIScrollView DisplayScrollView;

    /// <summary>
    /// Layout values used by SetSubModeScroll: each star header takes Starheight of vertical space,
    /// and headers are centred at ScrollWidth / 2. Entries sit on a grid of countOfLine columns
    /// with ItemWidth by ItemHeight cells, shifted right by offsetOfScroll. With the defaults a
    /// full row of six spans 20 to 620 horizontally, and header centres sit at x = 394.
    /// </summary>
    public int Starheight = 40;
    public int ScrollWidth = 788;
    public int ItemWidth = 100;
    public int ItemHeight = 140;
    public int countOfLine = 6;
    public int offsetOfScroll = 20;

    /// <summary>
    /// Pool of entry controllers reused across sub-pages. It only grows, in GetBookList, and is
    /// emptied only by ClearContext.
    /// </summary>
    List<BookItemUIController> BookItemControllerList = new List<BookItemUIController>();

    #region private

    private List<GameObject> _starList;

    /// <summary>
    /// Number of pool entries, counted from index 0, handed out since the last ResetBookList;
    /// GetBookList takes its next slice from this index.
    /// </summary>
    private int CountOfUsed = 0;

    #endregion

    #region public

    /// <summary>
    /// One entry to show. ItemType and ItemId select the config record that the sub-page filters
    /// read, and ItemName goes to SetIconName. BookIconPath is the key into the sprite table, where
    /// empty means no sprite, and IsLocked goes to SetLock.
    /// </summary>
    public class BookItemInfo
    {
        public ItemType ItemType { get; set; }
        public int ItemId { get; set; }
        public string ItemName { get; set; }
        public string BookIconPath { get; set; }

        public bool IsLocked { get; set; }
    }

    #endregion

    #region 系统函数

    /// <summary>
    /// Subscribes the click handlers once. UIEventListener.Get returns the listener on each
    /// button's object, adding it if needed, and each handler forwards to one of the public events
    /// declared further down.
    /// </summary>
    private void Awake()
    {
        UIEventListener.Get(MainUIButton.gameObject).onClick += OnMainUIButtonClick;
        UIEventListener.Get(ReturnButton.gameObject).onClick += OnReturnButtonClick;

        UIEventListener.Get(TabCardUnselected.gameObject).onClick += OnTabCardUnselectedClick;
        UIEventListener.Get(TabEquipUnselected.gameObject).onClick += OnTabEquipUnselectedClick;
        UIEventListener.Get(TabKongfuUnselected.gameObject).onClick += OnTabKongfuUnselectedClick;

        UIEventListener.Get(ButtonSelectCard1.gameObject).onClick += OnButtonSelectCard1Click;
        UIEventListener.Get(ButtonSelectCard2.gameObject).onClick += OnButtonSelectCard2Click;
        UIEventListener.Get(ButtonSelectCard3.gameObject).onClick += OnButtonSelectCard3Click;
        UIEventListener.Get(ButtonSelectCard4.gameObject).onClick += OnButtonSelectCard4Click;

        UIEventListener.Get(ButtonSelectEquip1.gameObject).onClick += OnButtonSelectEquip1Click;
        UIEventListener.Get(ButtonSelectEquip2.gameObject).onClick += OnButtonSelectEquip2Click;
        UIEventListener.Get(ButtonSelectEquip3.gameObject).onClick += OnButtonSelectEquip3Click;

        UIEventListener.Get(ButtonSelectKongfu1.gameObject).onClick += OnButtonSelectKongfu1Click;
        UIEventListener.Get(ButtonSelectKongfu2.gameObject).onClick += OnButtonSelectKongfu2Click;
        UIEventListener.Get(ButtonSelectKongfu3.gameObject).onClick += OnButtonSelectKongfu3Click;
    }

    #endregion

    #region 外部调用

    /// <summary>
    ///  更新东西
    /// </summary>
    /// <param name="bookItemList"> 显示项表</param>
    /// <param name="spriteDic"> 事先加载好的图集表 </param>
    public void UpdateBookCardItems(List<BookItemInfo> bookItemList, Dictionary<string, SpriteInfo> spriteDic, Action<ItemType, int, bool> onBookItemClick)
    {
        // Only stores the data, and nothing is laid out here. SetTabSelectedMode and the
        // SetSubMode* methods read _bookItemList without a null check, so this must be called
        // before them. The callback is later registered on every entry that gets laid out.
        _bookItemList = bookItemList;
        _spriteDic = spriteDic;
        _onBookItemClick = onBookItemClick;
    }

    /// <summary>
    /// 设置书里条目的数量统计
    /// </summary>
    /// <param name="curr"> 拥有数量 </param>
    /// <param name="max"> 理论最大数量 </param>
    public void SetItemNumInfo(int curr, int max)
    {
        // Caps the owned count at max, so 12 and 10 show "10/10"; negative values are left as they
        // are.
        if(curr > max) {
            curr = max;
        }
        NumLabel.text = string.Format("{0}/{1}", curr.ToString(), max.ToString());
    }

    public void SetTabSelectedMode(ItemType mode)
    {
        // Clears every container and star header first. The sub-page call at the end of each case
        // hides them again and then shows only its own container.
        HideAllScrollContainer();
        // Each case shows its own selected tab and the other two unselected tabs, then shows that
        // tab's sub-button group and marks its first sub-button as current with the animation. It
        // then lays out a default sub-page: card uses Attacker, kongfu uses WaiGong, equip uses
        // Armor. Any other value leaves the tabs as they were, with all containers hidden.
        switch(mode) {

            case ItemType.ItemType_Card:
                TabCardSelected    .gameObject.SetActive(true);
                TabKongfuSelected  .gameObject.SetActive(false);
                TabEquipSelected   .gameObject.SetActive(false);
                TabCardUnselected  .gameObject.SetActive(false);
                TabKongfuUnselected.gameObject.SetActive(true);
                TabEquipUnselected .gameObject.SetActive(true);

                ButtonSelectCard.gameObject.SetActive(true);
                ButtonSelectEquip.gameObject.SetActive(false);
                ButtonSelectKongfu.gameObject.SetActive(false);
                // Going through ShownButtonAni also records this button as SelectButton, so a
                // later click on the same button is ignored by its handler.
                ShownButtonAni(ButtonSelectCard1.gameObject);
                SetSubModeCard(ProfessionType.ProfessionType_Attacker);
                break;

            case ItemType.ItemType_Kongfu:
                TabCardSelected    .gameObject.SetActive(false);
                TabKongfuSelected  .gameObject.SetActive(true);
                TabEquipSelected   .gameObject.SetActive(false);
                TabCardUnselected  .gameObject.SetActive(true);
                TabKongfuUnselected.gameObject.SetActive(false);
                TabEquipUnselected .gameObject.SetActive(true);

                ButtonSelectCard.gameObject.SetActive(false);
                ButtonSelectEquip.gameObject.SetActive(false);
                ButtonSelectKongfu.gameObject.SetActive(true);
                ShownButtonAni(ButtonSelectKongfu1.gameObject);
                SetSubModeKongfu(KongfuSubType.KongfuSubType_WaiGong);
                break;

            case ItemType.ItemType_Equip:
                TabCardSelected    .gameObject.SetActive(false);
                TabKongfuSelected  .gameObject.SetActive(false);
                TabEquipSelected   .gameObject.SetActive(true);
                TabCardUnselected  .gameObject.SetActive(true);
                TabKongfuUnselected.gameObject.SetActive(true);
                TabEquipUnselected .gameObject.SetActive(false);

                ButtonSelectCard.gameObject.SetActive(false);
                ButtonSelectEquip.gameObject.SetActive(true);
                ButtonSelectKongfu.gameObject.SetActive(false);
                ShownButtonAni(ButtonSelectEquip1.gameObject);
                SetSubModeEquip(EquipSubType.EquipSubType_Armor);
                break;

            default:
                break;
        }
    }
        
    /// <summary>
    /// Deactivates all ten containers and all four star headers; pooled entries are hidden
    /// separately by ResetBookList.
    /// </summary>
    private void HideAllScrollContainer()
    {
            ContainerCardAttacker.gameObject.SetActive(false);
            ContainerCardDefender.gameObject.SetActive(false);
            ContainerCardShooter.gameObject.SetActive(false);
            ContainerCardHealer.gameObject.SetActive(false);

            ContainerKongfuWaiGong.gameObject.SetActive(false);
            ContainerKongfuNeiGong.gameObject.SetActive(false);
            ContainerKongfuQingGong.gameObject.SetActive(false);

            ContainerEquipWeapon.gameObject.SetActive(false);
            ContainerEquipArmor.gameObject.SetActive(false);
            ContainerEquipJewelry.gameObject.SetActive(false);

            foreach(GameObject go in StarList) {
                go.SetActive(false);
            }
    }

    /// <summary>
    /// The reset must come before SetSubModeScroll, because GetBookList hands out entries from
    /// CountOfUsed onward. Without the reset, each switch would take entries past the ones already
    /// used and grow the pool. For a profession outside the four cases, _parentOfScrollItem keeps
    /// its previous container, which HideAllScrollContainer has just hidden.
    /// </summary>
    public void SetSubModeCard(ProfessionType mode)
    {
        ResetBookList();
        HideAllScrollContainer();
        switch(mode) {

            case ProfessionType.ProfessionType_Attacker:
                ContainerCardAttacker.gameObject.SetActive(true);
                _parentOfScrollItem = ContainerCardAttacker;
                break;

            case ProfessionType.ProfessionType_Defender:
                ContainerCardDefender.gameObject.SetActive(true);
                _parentOfScrollItem = ContainerCardDefender;
                break;

            case ProfessionType.ProfessionType_Shooter:
                ContainerCardShooter.gameObject.SetActive(true);
                _parentOfScrollItem = ContainerCardShooter;
                break;

            case ProfessionType.ProfessionType_Healer:
                ContainerCardHealer.gameObject.SetActive(true);
                _parentOfScrollItem = ContainerCardHealer;
                break;

            default:
                break;
        }
        // Keeps card entries whose config profession equals mode and whose Star equals the star
        // being laid out. The type check comes first, so GetCardInfo is only queried with card
        // ids.
        SetSubModeScroll((item, star) => {
            if(item.ItemType == ItemType.ItemType_Card) {
                ConfCardInfo cardInfo = LogicDataHelper.ConfigDataLoader.GetCardInfo(item.ItemId);
                if(cardInfo.ProfessionType == mode && cardInfo.Star == star) {
                    return true;
                }
                return false;
            }
            return false;
        }
        );
    }

    /// <summary>
    /// Same flow as SetSubModeCard for equipment, filtering on the config SubType and Star. An
    /// unlisted mode again leaves the previous, now hidden, container as the parent.
    /// </summary>
    public void SetSubModeEquip(EquipSubType mode)
    {
        ResetBookList();
        HideAllScrollContainer();
        switch(mode) {

            case EquipSubType.EquipSubType_Armor:
                ContainerEquipArmor.gameObject.SetActive(true);
                _parentOfScrollItem = ContainerEquipArmor;
                break;

            case EquipSubType.EquipSubType_Jewelry:
                ContainerEquipJewelry.gameObject.SetActive(true);
                _parentOfScrollItem = ContainerEquipJewelry;
                break;

            case EquipSubType.EquipSubType_Weapon:
                ContainerEquipWeapon.gameObject.SetActive(true);
                _parentOfScrollItem = ContainerEquipWeapon;
                break;

            default:
                break;
        }
        SetSubModeScroll((item, star) => {
            if(item.ItemType == ItemType.ItemType_Equip) {
                ConfEquip equip = LogicDataHelper.ConfigDataLoader.GetEquipInfo(item.ItemId);
                if(equip.SubType == mode && equip.Star == star) {
                    return true;
                }
                return false;
            }
            return false;
        }
        );
    }

    /// <summary>
    /// Same flow for kongfu sub-types, filtering on the config SubType and Star, with only kongfu
    /// ids passed to GetKongfuInfo.
    /// </summary>
    public void SetSubModeKongfu(KongfuSubType mode)
    {
        ResetBookList();
        HideAllScrollContainer();
        switch(mode) {

            case KongfuSubType.KongfuSubType_NeiGong:
                ContainerKongfuNeiGong.gameObject.SetActive(true);
                _parentOfScrollItem = ContainerKongfuNeiGong;
                break;
                
            case KongfuSubType.KongfuSubType_QingGong:
                ContainerKongfuQingGong.gameObject.SetActive(true);
                _parentOfScrollItem = ContainerKongfuQingGong;
                break;
                
            case KongfuSubType.KongfuSubType_WaiGong:
                ContainerKongfuWaiGong.gameObject.SetActive(true);
                _parentOfScrollItem = ContainerKongfuWaiGong;
                break;

            default:
                break;
        }
        SetSubModeScroll((item, star) => {
            if(item.ItemType == ItemType.ItemType_Kongfu) {
                ConfKongfu kongfu = LogicDataHelper.ConfigDataLoader.GetKongfuInfo(item.ItemId);
                if(kongfu.SubType == mode && kongfu.Star == star) {
                    return true;
                }
                return false;
            }
            return false;
        }
        );
    }

    //设置每个子界面的滚动条的处理，子页面切换时调用
    private void SetSubModeScroll(Func<BookItemInfo, int, bool> filterFunc)
    {
        // Builds the page inside _parentOfScrollItem, running from star 4 down to star 1 while
        // heightOfScrollWidget tracks the used height. With the defaults, 7 four-star entries and
        // 3 one-star entries take 40 + 280 and then 40 + 140, so the total is 500. A SetSubMode*
        // call must have set _parentOfScrollItem first.
        int heightOfScrollWidget = 0;
        // The collider belongs to whichever container the caller just selected, and it is resized
        // at the end to fit the content.
        ContainerBoxCollider = _parentOfScrollItem.GetComponent<BoxCollider>();
        // The loop index 3..0 is both the StarList index and the rank minus one, so four-star
        // entries come first, at the top.
        for(int star = 3;star >= 0;star--) {
            //使用lambda过滤器找到对应的项目 ( 当然这里也可以重写IComparer接口 )
            List<BookItemInfo> itemList = new List<BookItemInfo>();
            // Within a section, entries keep their order from _bookItemList; the whole list is
            // scanned once per star.
            _bookItemList.ForEach(elem => {
                if(filterFunc.Invoke(elem, star+1)) {
                    itemList.Add(elem);
                }
            });

            // 如果无对应项，隐藏星级页面并跳过剩余流程
            if(itemList.Count == 0) {
                StarList[star].gameObject.SetActive(false);
                continue;
            }

            StarList[star].gameObject.SetActive(true);
            // Setting transform.parent keeps the world position, so the local position is
            // overwritten right after. The y value puts the header's middle Starheight/2 below the
            // current bottom: -20 for the first header, or -340 for a second header after 40 +
            // 280.
            StarList[star].transform.parent = _parentOfScrollItem.transform;
            Vector3 templocalV3 = StarList[star].transform.localPosition;
            templocalV3.x = ScrollWidth / 2;
            templocalV3.y = -(heightOfScrollWidget + Starheight / 2); 
            templocalV3.z = 1;
            StarList[star].transform.localPosition = templocalV3;

            heightOfScrollWidget += Starheight;

            //从之前没有用过的BookItemController列表里面重用一批条目
            List<BookItemUIController> bookItemControllerList = GetBookList(itemList.Count);
            // GetBookList returned exactly itemList.Count entries, so both lists are walked with
            // the same index.
            for(int itemCount = 0;itemCount < bookItemControllerList.Count;itemCount++) {
                BookItemUIController bookItemController = bookItemControllerList[itemCount];
                // ResetBookList deactivated every pool entry, so each reused entry must be
                // switched back on.
                bookItemController.gameObject.SetActive(true);
                BookItemInfo bookItemInfo = itemList[itemCount];

                bookItemController.SetIconName(bookItemInfo.ItemName);
                bookItemController.SetItemInfo(bookItemInfo.ItemType, bookItemInfo.ItemId);
                bookItemController.SetLock(bookItemInfo.IsLocked);

                // spriteInfo stays null when the entry has no icon path or the path is missing
                // from the table, and SetIconSprite receives that null.
                SpriteInfo spriteInfo = null;
                if(!string.IsNullOrEmpty(bookItemInfo.BookIconPath)) {
                    _spriteDic.TryGetValue(bookItemInfo.BookIconPath, out spriteInfo);
                }
                bookItemController.SetIconSprite(spriteInfo);
                bookItemController.RegSpriteClickEvent(this._onBookItemClick);

                // Parented again on every layout, because a reused entry may still sit under
                // another sub-page's container.
                bookItemController.transform.parent = _parentOfScrollItem.transform;
                Vector3 localV3 = bookItemController.transform.localPosition;
                // The grid cell comes from the index within this star section: column i %
                // countOfLine and row i / countOfLine, below the header just added. With the
                // defaults, index 7 in a section starting at height 40 is column 1, row 1, giving
                // x = 100 + 20 + 50 = 170 and y = -(140 + 40 + 70) = -250.
                localV3.x = (itemCount % countOfLine) * ItemWidth + offsetOfScroll + ItemWidth / 2;
                localV3.y = -((itemCount / countOfLine) * ItemHeight + heightOfScrollWidget + ItemHeight / 2);
                localV3.z = 1;
                bookItemController.transform.localPosition = localV3;

                // Reparenting keeps the world scale, so the local scale is forced back to 1
                // relative to the container.
                Vector3 localScaleV3 = bookItemController.transform.localScale;
                localScaleV3.x = 1;
                localScaleV3.y = 1;
                localScaleV3.z = 1;
                bookItemController.transform.localScale = localScaleV3;
            }
            // Counts whole rows only: 7 entries at 6 per line take 2 rows, which is 280 with the
            // default ItemHeight.
            heightOfScrollWidget += Mathf.CeilToInt((float)bookItemControllerList.Count / countOfLine) * ItemHeight;
        }

        // The container height and the collider now span exactly the laid-out content, with the
        // collider centred half that height below the top edge.
        _parentOfScrollItem.height = heightOfScrollWidget;

        Vector3 ColliderCenter = ContainerBoxCollider.center;
        ColliderCenter.y = -(heightOfScrollWidget / 2);
        ContainerBoxCollider.center = ColliderCenter;
        Vector3 ColliderSize = ContainerBoxCollider.size;
        ColliderSize.y = heightOfScrollWidget;
        ContainerBoxCollider.size = ColliderSize;

        ExcuteNextUpdate(renewScrollView, 1);
    }

    /// <summary>
    /// Hands out count consecutive pool entries starting at CountOfUsed, cloning BookItem only for
    /// the shortfall. For example, a pool of 10 with 4 used and count 8 leaves 6 free, so 2 clones
    /// are added, indices 4 to 11 are returned and CountOfUsed becomes 12. A count of zero or less
    /// returns null, but SetSubModeScroll skips empty sections and never asks for zero.
    /// </summary>
    private List<BookItemUIController> GetBookList(int count)
    {
        if(count <= 0) {
            return null;
        }
        // This is negative or zero when enough free entries exist, and then the loop adds nothing.
        int instantiateCount = count - (BookItemControllerList.Count - CountOfUsed);
        for(int i = 0;i < instantiateCount;i++) {
            // New clones are neither parented nor explicitly activated here; SetSubModeScroll does
            // both.
            BookItemUIController newController = Instantiate(BookItem) as BookItemUIController;
            Vector3 localScale = newController.gameObject.transform.localScale;
            localScale.x = 1;
            localScale.y = 1;
            localScale.z = 1;
            newController.gameObject.transform.localScale = localScale;
            BookItemControllerList.Add(newController);
        }
        List<BookItemUIController> resultList = new List<BookItemUIController>();
        for(int i = CountOfUsed;i < CountOfUsed+count;i ++) {
            resultList.Add(BookItemControllerList[i]);
        }
        CountOfUsed += count;
        return resultList;
    }

    /// <summary>
    /// Makes the whole pool available again from index 0 and hides every entry, so entries that the
    /// next layout does not reuse stay hidden.
    /// </summary>
    private void ResetBookList()
    {
        CountOfUsed = 0;
        foreach(BookItemUIController controller in BookItemControllerList) {
            controller.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Runs after a layout: it calls UpdatePosition on the scroll view, then sets the vertical
    /// scroll bar value to 0 and applies it at once with ForceUpdate.
    /// </summary>
    public void renewScrollView()
    {
        DisplayScrollView.UpdatePosition();
        DisplayScrollView.verticalScrollBar.value = 0;
        DisplayScrollView.verticalScrollBar.ForceUpdate();
    }

    /// <summary>
    /// Makes gameObject the current sub-button. The previous button's tweens are played in reverse,
    /// then every UITweener under the new one, inactive children included, is played forward. On
    /// the first call SelectButton is null, which HideButtonAni ignores.
    /// </summary>
    public void ShownButtonAni(GameObject gameObject)
    {
        HideButtonAni(SelectButton);
        SelectButton = gameObject;
        UITweener[] uitweener = gameObject.GetComponentsInChildren<UITweener>(true);
        for(int i = 0;i < uitweener.Length;i++) {
            uitweener[i].PlayForward();
        }
    }

    public void HideButtonAni(GameObject gameObject)
    {
        if(gameObject != null) {
            UITweener[] uitweener = gameObject.GetComponentsInChildren<UITweener>(true);
            for(int i = 0;i < uitweener.Length;i++) {
                uitweener[i].PlayReverse();
            }
        }
    }
    
    #endregion

    #region 回调监听事件

    /// 创建的每张卡牌的容器 ( 大侠 剑仆 刺客 或 丫鬟 )
    private UIWidget   _parentOfScrollItem;

    /// 书中每张有显示的数据单元列表
    private List<BookItemInfo> _bookItemList;
    /// 图集表 ( 预先载入 )
    private Dictionary<string, SpriteInfo> _spriteDic;
    /// 响应每张卡牌事件的传出函数指针
    public Action<ItemType, int, bool> _onBookItemClick;

    /// 滚动中的碰撞器
    private BoxCollider ContainerBoxCollider;

    /// <summary>
    /// The sub-button whose tweens were last played forward; the sub-button handlers compare
    /// against it to drop repeat clicks.
    /// </summary>
    private GameObject SelectButton;

    /// <summary>
    /// The navigation and tab handlers only raise their events. They do not switch tabs themselves,
    /// so the panel changes only when SetTabSelectedMode or a SetSubMode* method is called.
    /// </summary>
    void OnMainUIButtonClick(GameObject go)
    {
        if(EventOnMainUIButtonClick != null) {
            EventOnMainUIButtonClick();
        }
    }

    void OnReturnButtonClick(GameObject go)
    {
        if(EventOnReturnButtonClick != null) {
            EventOnReturnButtonClick();
        }
    }

    void OnTabCardUnselectedClick(GameObject go)
    {
        if(EventOnTabCardUnselectedClick != null) {
            EventOnTabCardUnselectedClick();
        }
    }

    void OnTabEquipUnselectedClick(GameObject go)
    {
        if(EventOnTabEquipUnselectedClick != null) {
            EventOnTabEquipUnselectedClick();
        }
    }

    void OnTabKongfuUnselectedClick(GameObject go)
    {
        if(EventOnTabKongfuUnselectedClick != null) {
            EventOnTabKongfuUnselectedClick();
        }
    }

    /// <summary>
    /// A click on the already current button returns before animating or raising the event. The
    /// other nine sub-button handlers below follow the same pattern, and none of them lays out a
    /// sub-page itself.
    /// </summary>
    void OnButtonSelectCard1Click(GameObject go)
    {
        if(go == SelectButton) {
            return;
        }
        ShownButtonAni(go);
        if(EventOnButtonSelectCard1Click!= null) {
            EventOnButtonSelectCard1Click();
        }
    }

    void OnButtonSelectCard2Click(GameObject go)
    {
        if(go == SelectButton) {
            return;
        }
        ShownButtonAni(go);
        if(EventOnButtonSelectCard2Click!= null) {
            EventOnButtonSelectCard2Click();
        }
    }

    void OnButtonSelectCard3Click(GameObject go)
    {
        if(go == SelectButton) {
            return;
        }
        ShownButtonAni(go);
        if(EventOnButtonSelectCard3Click != null) {
            EventOnButtonSelectCard3Click();
        }
    }

    void OnButtonSelectCard4Click(GameObject go)
    {
        if(go == SelectButton) {
            return;
        }
        ShownButtonAni(go);
        if(EventOnButtonSelectCard4Click != null) {
            EventOnButtonSelectCard4Click();
        }
    }

    void OnButtonSelectEquip1Click(GameObject go)
    {
        if(go == SelectButton) {
            return;
        }
        ShownButtonAni(go);
        if(EventOnButtonSelectEquip1Click != null) {
            EventOnButtonSelectEquip1Click();
        }
    }

    void OnButtonSelectEquip2Click(GameObject go)
    {
        if(go == SelectButton) {
            return;
        }
        ShownButtonAni(go);
        if(EventOnButtonSelectEquip2Click != null) {
            EventOnButtonSelectEquip2Click();
        }
    }

    void OnButtonSelectEquip3Click(GameObject go)
    {
        if(go == SelectButton) {
            return;
        }
        ShownButtonAni(go);
        if(EventOnButtonSelectEquip3Click != null) {
            EventOnButtonSelectEquip3Click();
        }
    }

    void OnButtonSelectKongfu1Click(GameObject go)
    {
        if(go == SelectButton) {
            return;
        }
        ShownButtonAni(go);
        if(EventOnButtonSelectKongfu1Click != null) {
            EventOnButtonSelectKongfu1Click();
        }
    }

    void OnButtonSelectKongfu2Click(GameObject go)
    {
        if(go == SelectButton) {
            return;
        }
        ShownButtonAni(go);
        if(EventOnButtonSelectKongfu2Click != null) {
            EventOnButtonSelectKongfu2Click();
        }
    }

    void OnButtonSelectKongfu3Click(GameObject go)
    {
        if(go == SelectButton) {
            return;
        }
        ShownButtonAni(go);
        if(EventOnButtonSelectKongfu3Click != null) {
            EventOnButtonSelectKongfu3Click();
        }
    }

    /// <summary>
    /// One event per clickable button, each raised by its matching handler above. HideInInspector
    /// keeps them out of the Unity inspector, and ClearContext removes all subscribers.
    /// </summary>
    [HideInInspector]
    public event Action 
        EventOnMainUIButtonClick,
        EventOnReturnButtonClick,
        EventOnTabCardUnselectedClick,
        EventOnTabEquipUnselectedClick,
        EventOnTabKongfuUnselectedClick,
        EventOnButtonSelectCard1Click,
        EventOnButtonSelectCard2Click,
        EventOnButtonSelectCard3Click,
        EventOnButtonSelectCard4Click,
        EventOnButtonSelectEquip1Click,
        EventOnButtonSelectEquip2Click,
        EventOnButtonSelectEquip3Click,
        EventOnButtonSelectKongfu1Click,
        EventOnButtonSelectKongfu2Click,
        EventOnButtonSelectKongfu3Click;

    #endregion

    #region 属性

    // UI元素
    private List<GameObject> StarList
    {
        // Built on first use from the four bound headers in rank order, so index 0 is StarOne;
        // after that the cached list is reused.
        get { return _starList ?? (_starList = new List<GameObject> { StarOne, StarTwo, StarThree, StarFour }); }
    }
    #endregion

    /// <summary>
    /// Tears down the pool: each entry runs its own ClearContext before its object is destroyed.
    /// The list is then emptied and all fifteen events are set to null.
    /// </summary>
    public override void ClearContext()
    {
        foreach(var item in BookItemControllerList){
            item.ClearContext();
            Destroy(item.gameObject);
        }

        BookItemControllerList.RemoveRange(0, BookItemControllerList.Count);

        EventOnMainUIButtonClick = null;
        EventOnReturnButtonClick = null;
        EventOnTabCardUnselectedClick = null;
        EventOnTabEquipUnselectedClick = null;
        EventOnTabKongfuUnselectedClick = null;
        EventOnButtonSelectCard1Click = null;
        EventOnButtonSelectCard2Click = null;
        EventOnButtonSelectCard3Click = null;
        EventOnButtonSelectCard4Click = null;
        EventOnButtonSelectEquip1Click = null;
        EventOnButtonSelectEquip2Click = null;
        EventOnButtonSelectEquip3Click = null;
        EventOnButtonSelectKongfu1Click = null;
        EventOnButtonSelectKongfu2Click = null;
        EventOnButtonSelectKongfu3Click = null;
    }
}
