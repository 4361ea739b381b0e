/*
 * Builds the horizontal row of PVE event entries from a fixed set of prebuilt groups, one per
 * event kind, each bound to a named child object. A caller first runs ReloadItems to hide every
 * group and empty subControllerList. It then calls the Add methods for the events to show, and
 * finally FinishAddAction, which lays the shown entries out left to right in the order they were
 * added and refreshes the scroll view. Selection is tracked in currentSelectedItem, and one arrow
 * effect instance is created on first selection and handed to whichever entry is selected. Button
 * clicks are only forwarded to the two public events, which ClearContext empties.
 */
using UnityEngine;
using System.Collections.Generic;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;

public class PVEEventUIController : UIControllerBase
{
    [AutoBind("EnterButton")]
    public UIButton enterButton;

    [AutoBind("MainUIButton")]
    public UIButton mainUIButton;

    [AutoBind("PVEEventDescribeLabel")]
    public UILabel describeLabel;

    /// <summary>
    /// Each group field is bound to the child object of the given name; ReloadItems and the Add
    /// methods switch these objects on and off directly rather than creating or destroying entries.
    /// </summary>
    [AutoBind("ChuangWangBaoZang_Group")]
    public PVEEventItemController chuangWangBaoZangController;
    [AutoBind("JieBiao_Group")]
    public PVEEventItemController jieBiaoController;
    [AutoBind("JuXianZhuang_Group")]
    public PVEEventJuXianZhuangItemController normalJuXianZhuangController;
    [AutoBind("JuXianZhuangSpecial1_Group")]
    public PVEEventJuXianZhuangItemController specialJuXianZhuangController;
    [AutoBind("Adventure_Group")]
    public PVEEventAdventureItemController adventureController;
    [AutoBind("MoJiaoRuQin_Group")]
    public PVEEventItemController moJiaoRuQinController;
    [AutoBind("SFExpressage_Group")]
    public PVEEventSFExpressageItemController SFExpressageController;
    [AutoBind("DaoChang_Group")]
    public PVEEventItemController daoChangController;

    [AutoBind("EventListScrollView")]
    public UIScrollView eventListScrollView;
    [AutoBind("EventListScrollBar")]
    public UIScrollBar eventListScrollBar;

    /// <summary>
    /// The entry showing the selected state, or null; SetCurrentSelectedItem sets it and
    /// ReloadItems resets it to null.
    /// </summary>
    [HideInInspector]
    public PVEEventItemController currentSelectedItem;

    /// <summary>
    /// The field attribute hides the event's backing field in the inspector; subscribers are
    /// removed by ClearContext.
    /// </summary>
    [field: HideInInspector]
    public event System.Action eventOnMainUIButtonClick;
    [field: HideInInspector]
    public event System.Action eventOnEnterButtonClick;

    [UnbindDependence]
    [AutoBind("Assets/ArtistAssets/Prefabs/UI/Effect/PropertyArrowsEffectUIPrefab.prefab", BindRange.InProject)]
    public GameObject ArrowEffectPrefab;
    /// <summary>
    /// Lazily created copy of ArrowEffectPrefab, made by the ArrowEffect property and reused for
    /// every later selection.
    /// </summary>
    private GameObject arrowEffect;

    /// <summary>
    /// Layout inputs for FinishAddAction, with entry positions treated as centres: the first entry
    /// sits at initItemPosX, every entry at initItemPosY, and distance is the gap left between
    /// neighbouring entries' edges.
    /// </summary>
    public int initItemPosX;
    public int initItemPosY;
    public int distance;


    [HideInInspector]
    public List<PVEEventItemController> subControllerList = new List<PVEEventItemController>();

    void Awake()
    {
        // Clicks go through forwarding handlers, so owners can subscribe to or clear the public
        // events at any time without touching these listeners.
        UIEventListener.Get(mainUIButton.gameObject).onClick += OnMainUIButtonClick;
        UIEventListener.Get(enterButton.gameObject).onClick += OnEnterButtonClick;
    }

    public override void ClearContext()
    {
        // Once the events are emptied, later clicks do nothing until a new owner subscribes.
        eventOnEnterButtonClick = null;
        eventOnMainUIButtonClick = null;
        chuangWangBaoZangController.ClearContext();
        jieBiaoController.ClearContext();
        normalJuXianZhuangController.ClearContext();
        specialJuXianZhuangController.ClearContext();
        moJiaoRuQinController.ClearContext();
        daoChangController.ClearContext();
    }

    private void ActiveNewEventTag(Transform transform, bool isActive)
    {
        // Transform.Find with a plain name looks only at direct children; an entry without a
        // NewEventTag child is left untouched.
        Transform newEventTag = transform.Find("NewEventTag");
        if (newEventTag != null)
        {
            newEventTag.gameObject.SetActive(isActive);
        }
    }

    // clear all pve event items
    public void ReloadItems()
    {
        // Must run before a new round of Add calls, otherwise entries from the previous build stay
        // in subControllerList, get appended again and push the layout to the right.
        subControllerList.Clear();
        if (currentSelectedItem != null)
        {
            // The highlight is cleared before the reference is dropped, so a hidden entry does not
            // keep its selected look when it is shown again.
            currentSelectedItem.SetSelectedState(false);
            currentSelectedItem = null;
        }
        SetDescribeInfo(string.Empty);

        // All eight groups are hidden here; only those an Add method turns back on will appear.
        chuangWangBaoZangController.gameObject.SetActive(false);
        jieBiaoController.gameObject.SetActive(false);
        normalJuXianZhuangController.gameObject.SetActive(false);
        specialJuXianZhuangController.gameObject.SetActive(false);
        moJiaoRuQinController.gameObject.SetActive(false);
        adventureController.gameObject.SetActive(false);
        daoChangController.gameObject.SetActive(false);
        SFExpressageController.gameObject.SetActive(false);
    }

    public void SetScrollBarPosition(float pos)
    {
        // pos is the NGUI scroll bar value, running from 0 at the start of the list to 1 at the
        // end; the write is handed to ExcuteNextUpdate with an argument of 2 instead of being
        // applied immediately.
        ExcuteNextUpdate(() => {
	        // List的大小必须有滚动条的两倍以上才不会卡住
            eventListScrollBar.value = pos;
        }, 2);
    }

    public void AddChuanWangBaoZangItem(bool isLocked)
    {
        // Every Add method follows the same steps: show the group, tag it with its UIFunctionType,
        // apply the lock state, show or hide its new-event marker from the player context, and
        // append it so FinishAddAction places it after the entries already added.
        chuangWangBaoZangController.gameObject.SetActive(true);
        chuangWangBaoZangController.PVEEventType = UIFunctionType.UIFunctionType_ActiveInstance;
        chuangWangBaoZangController.SetItemLockState(isLocked);
        ActiveNewEventTag(chuangWangBaoZangController.transform, GameClient.instance.playerContext.HasNewTag_ChuangWangBaoZang());
        subControllerList.Add(chuangWangBaoZangController);
    }

    public void AddJieBiaoItem(bool isLocked)
    {
        jieBiaoController.gameObject.SetActive(true);
        jieBiaoController.PVEEventType = UIFunctionType.UIFunctionType_KongfuRob;
        jieBiaoController.SetItemLockState(isLocked);
        ActiveNewEventTag(jieBiaoController.transform, GameClient.instance.playerContext.HasNewTag_JieBiao());
        subControllerList.Add(jieBiaoController);
    }

    /// <summary>
    /// A null remainTime leaves whatever remaining-time text the entry already shows.
    /// </summary>
    public void AddJuXianZhuangItem(bool isLocked, string remainTime = null)
    {
        normalJuXianZhuangController.gameObject.SetActive(true);
        normalJuXianZhuangController.PVEEventType = UIFunctionType.UIFunctionType_JuxianzhuangTask;
        normalJuXianZhuangController.SetItemLockState(isLocked);
		// The normal and special entries share the same function type and new-tag check, so
		// IsSpecial is what tells them apart.
		normalJuXianZhuangController.IsSpecial = false;
        if (remainTime != null)
        {
            normalJuXianZhuangController.SetRemainTime(remainTime);
        }
        ActiveNewEventTag(normalJuXianZhuangController.transform, GameClient.instance.playerContext.HasNewTag_JuXianZhuang());
        subControllerList.Add(normalJuXianZhuangController);
    }

    public void AddJuXianZhuangSpecialItem(bool isLocked, string remainTime)
    {
        specialJuXianZhuangController.gameObject.SetActive(true);
        specialJuXianZhuangController.PVEEventType = UIFunctionType.UIFunctionType_JuxianzhuangTask;
        specialJuXianZhuangController.SetItemLockState(isLocked);
		specialJuXianZhuangController.IsSpecial = true;
        if (remainTime != null)
        {
            specialJuXianZhuangController.SetRemainTime(remainTime);
        }
        ActiveNewEventTag(specialJuXianZhuangController.transform, GameClient.instance.playerContext.HasNewTag_JuXianZhuang());
        subControllerList.Add(specialJuXianZhuangController);
    }

    public void AddMoJiaoRuQinItem(bool isLocked)
    {
        moJiaoRuQinController.gameObject.SetActive(true);
        moJiaoRuQinController.PVEEventType = UIFunctionType.UIFunctionType_MoJiaoRuQinTask;
        moJiaoRuQinController.SetItemLockState(isLocked);
        ActiveNewEventTag(moJiaoRuQinController.transform, GameClient.instance.playerContext.HasNewTag_MoJiaoRuQin());
        subControllerList.Add(moJiaoRuQinController);
    }

    public void AddAdventureItem(bool isLocked)
    {
        adventureController.gameObject.SetActive(true);
        adventureController.PVEEventType = UIFunctionType.UIFunctionType_Adventure;
        adventureController.SetItemLockState(isLocked);
        ActiveNewEventTag(adventureController.transform, GameClient.instance.playerContext.HasNewTag_Adventure());
        subControllerList.Add(adventureController);
    }

    public void AddSFExpressageItem(bool isLocked)
    {
        SFExpressageController.gameObject.SetActive(true);
        SFExpressageController.PVEEventType = UIFunctionType.UIFunctionType_SFExpress;
        SFExpressageController.SetItemLockState(isLocked);
        ActiveNewEventTag(SFExpressageController.transform, GameClient.instance.playerContext.HasNewTag_SFExpressage());
        subControllerList.Add(SFExpressageController);
    }

    public void AddDaoChangItem(bool isLocked)
    {
        daoChangController.gameObject.SetActive(true);
        daoChangController.PVEEventType = UIFunctionType.UIFunctionType_DaoChang;
        daoChangController.SetItemLockState(isLocked);
        ActiveNewEventTag(daoChangController.transform, GameClient.instance.playerContext.HasNewTag_DaoChangActivity());
        subControllerList.Add(daoChangController);
    }

    public void FinishAddAction()
    {
        // pos walks along the row and, after each entry, holds that entry's right edge, so the
        // next centre is pos + distance + half its width. With initItemPosX 0, distance 10 and
        // widths 100 and 120, the first centre is 0 and pos becomes 50; the second centre is 50 +
        // 10 + 60 = 120 and pos becomes 180. Half widths use integer division, so a width of 101
        // counts as 50.
        int pos = initItemPosX;
        for (int i = 0; i < subControllerList.Count;i++)
        {        
            if (i == 0)
            {
                subControllerList[i].gameObject.transform.localPosition = new Vector3() { x = pos, y = initItemPosY };
                pos = pos + subControllerList[i].GetItemWidth() / 2;
            }
            else
            {
                pos = pos + distance + subControllerList[i].GetItemWidth() / 2;
                subControllerList[i].gameObject.transform.localPosition = new Vector3() { x = pos, y = initItemPosY };
                pos = pos + subControllerList[i].GetItemWidth() / 2;
            }

            // Scale is forced back to one for every entry, whatever it was left at.
            subControllerList[i].gameObject.transform.localScale = Vector3.one;
        }

        //根据Item数量多少进行滚动条的显示
        eventListScrollView.transform.GetComponent<UIPanel>().Refresh();
        // ResetPosition snaps the scroll view back to its start using the bounds the panel refresh
        // has just recomputed, so it has to follow Refresh.
        eventListScrollView.ResetPosition();
    }

    public void SetCurrentSelectedItem(PVEEventItemController item)
    {
        // Deselecting the previous entry first keeps at most one entry highlighted; item itself is
        // used without a null check, so it must not be null.
        if (currentSelectedItem != null)
        {
            currentSelectedItem.SetSelectedState(false);
        }
        item.SetSelectedState(true);
        currentSelectedItem = item;
        // The single shared arrow moves to the newly selected entry.
        SetArrowEffect(item);
    }

    public void SetDescribeInfo(string info)
    {
        describeLabel.text = info;
    }

    public void DoEventOnEventItemClick(PVEEventItemController item, System.Action onClick)
    {
        // The selection effect runs on the entry itself, and onClick is passed to
        // StartItemSelectEffect to invoke.
        item.StartItemSelectEffect(onClick);
    }
    /////////////////////////////  Events  /////////////////////////////////

    private void SetArrowEffect(PVEEventItemController item)
    {
        // The arrow is hidden before it is passed to the entry's SetArrowGameObject.
        ArrowEffect.SetActive(false);
        item.SetArrowGameObject(ArrowEffect);
    }

    private void OnMainUIButtonClick(GameObject go)
    {
        // The null check covers the case where nothing is subscribed, for example right after
        // ClearContext.
        if (eventOnMainUIButtonClick != null)
        {
            eventOnMainUIButtonClick();
        }
    }

    private void OnEnterButtonClick(GameObject go)
    {
        if (eventOnEnterButtonClick != null)
        {
            eventOnEnterButtonClick();
        }
    }

    private GameObject ArrowEffect{
        get{
            // The arrow is instantiated on first access only; later reads return the same
            // instance, so all selections share one arrow.
            if (arrowEffect == null){
                arrowEffect = Instantiate(ArrowEffectPrefab) as GameObject;
            }
            return arrowEffect;
        }
    }
}
