/*
 * Shows a single dropped item in the one-slot layout. Only the first list entry is used, so the
 * list must contain at least one item.
 */
using UnityEngine;
using System.Collections.Generic;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;

public class GetItem1UIController : UIControllerBase {

    [AutoBind]
    public UIButton ConfirmButton;

    [AutoBind]
    public GetItemUIItemController Item1;

    public override void ClearContext()
    {
        Item1.ClearContext();
    }

    public void InitWithItem(List<ProDropItemInfo> itemList, Dictionary<string, SpriteInfo> spriteDict)
    {
        Item1.SetDropItem(itemList[0], spriteDict, true);
    }

}
