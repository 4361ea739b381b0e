/*
 * Fills a fixed layout of four item slots from a drop list. Entries go into the slots in order and
 * unused slots are hidden. The slot list is built the first time it is read, from the four bound
 * fields, and InitWithList clears every slot first.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;

public class GetItem4UIController : UIControllerBase {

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

    [HideInInspector]
    public List<GetItemUIItemController> ItemCtrlList
    {
        get
        {
            // Built only while the list is empty, so it is filled once. The order Item1 to Item4
            // sets the display order.
            if (_itemCtrlList.Count == 0)
            {
                _itemCtrlList.Add(Item1);
                _itemCtrlList.Add(Item2);
                _itemCtrlList.Add(Item3);
                _itemCtrlList.Add(Item4);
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
        // Clears and hides all four slots before refilling, so nothing from an earlier call
        // remains.
        ClearContext();

        for (int i = 0; i < ItemCtrlList.Count; i++)
        {
            GetItemUIItemController go = ItemCtrlList[i];
            // Entries past the fourth are ignored. For example, 6 items shows the first 4. An
            // empty list leaves every slot hidden.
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
