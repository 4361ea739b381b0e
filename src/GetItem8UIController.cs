using UnityEngine;
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;

/// <summary>
/// Fills a fixed layout of eight item slots from a drop list. Entries go into the slots in order
/// and unused slots are hidden. The slot list is built the first time it is read, from the eight
/// bound fields, and every InitWithList call first clears and hides all eight slots.
/// </summary>
public class GetItem8UIController : UIControllerBase {

    [AutoBind]
    public UIButton ConfirmButton;

    [AutoBind]
    public GetItemUIItemController Item1;

    [AutoBind]
    public GetItemUIItemController Item2;

    [AutoBind]
    public GetItemUIItemController Item3;

    [AutoBind]
    public GetItemUIItemController Item4;

    [AutoBind]
    public GetItemUIItemController Item5;

    [AutoBind]
    public GetItemUIItemController Item6;

    [AutoBind]
    public GetItemUIItemController Item7;

    [AutoBind]
    public GetItemUIItemController Item8;

    [HideInInspector]
    public List<GetItemUIItemController> ItemCtrlList
    {
        get
        {
            // Built only while the list is empty, so it is filled once. The order Item1 to Item8
            // sets the display order.
            if(_itemCtrlList.Count == 0)
            {
                _itemCtrlList.Add(Item1);
                _itemCtrlList.Add(Item2);
                _itemCtrlList.Add(Item3);
                _itemCtrlList.Add(Item4);
                _itemCtrlList.Add(Item5);
                _itemCtrlList.Add(Item6);
                _itemCtrlList.Add(Item7);
                _itemCtrlList.Add(Item8);
            }
            return _itemCtrlList;
        }
    }

    private List<GetItemUIItemController> _itemCtrlList = new List<GetItemUIItemController>();

    private void Awake()
    {
    }

    public void InitWithList(List<ProDropItemInfo> itemList, Dictionary<string, SpriteInfo> spriteDict)
    {
        // Resets all eight slots first, so slots filled by a longer earlier list do not remain
        // visible.
        ClearContext();

        for(int i=0; i<ItemCtrlList.Count; i++)
        {
            GetItemUIItemController go = ItemCtrlList[i];
            // With 6 items, slots 1 to 6 are filled and slots 7 and 8 stay hidden. Entries past
            // the eighth are ignored.
            if (i < itemList.Count)
            {
                ProDropItemInfo item = itemList[i];
                go.gameObject.SetActive(true);
                go.SetDropItem(item, spriteDict, true);
            }
            else
            {
                go.gameObject.SetActive(false);
            }
        }
    }

    public override void ClearContext()
    {
        // Each slot is cleared and then hidden.
        foreach(GetItemUIItemController itemCtrl in ItemCtrlList)
        {
            itemCtrl.ClearContext();
            itemCtrl.gameObject.SetActive(false);
        }
    }

}
