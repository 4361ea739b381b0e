/*
 * Sweep result box: SetSweepLevelName fills the title, SetDropItemInfo shows one of two item roots
 * depending on whether any item dropped and fills its rewards, and the confirm button raises
 * eventOnConfirmButtonClick, whose subscribers ClearContext drops.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.BattleSimulater;
using Quaterex.ProjectM.Protocol;

public class SweepMsg1TimeBoxUIController : UIControllerBase
{
    [HideInInspector]
    public event System.Action eventOnConfirmButtonClick;

    [AutoBind]
    public UIButton ConfirmButton;
    [AutoBind]
    public UILabel LevelNameLabel;
    [AutoBind]
    public SweepMsgBoxItemController ItemRootForExistDropItem;
    [AutoBind]
    public SweepMsgBoxItemController ItemRootForNoDropItem;

    void Awake()
    {
        // Confirm clicks route to OnConfirmButtonClick, which raises the event only when it has
        // subscribers.
        UIEventListener.Get(this.ConfirmButton.gameObject).onClick += this.OnConfirmButtonClick;
    }

    public override void ClearContext()
    {
        eventOnConfirmButtonClick = null;
    }
	
	public void SetSweepLevelName(string name)
    {
        LevelNameLabel.text = name;
    }

    public void SetDropItemInfo(ProFightDropInfo fightInfo, Dictionary<string, SpriteInfo> spriteDic)
    {
        SweepMsgBoxItemController displayItemRoot = null;
        // With no dropped items the no-drop root is shown; only the other root receives the item
        // list, but whichever root is shown always gets the experience, money and legacy values
        // below.
        if (fightInfo.ItemDrop.Count == 0)
        {
            ItemRootForExistDropItem.gameObject.SetActive(false);
            ItemRootForNoDropItem.gameObject.SetActive(true);
            displayItemRoot = ItemRootForNoDropItem;
        }
        else
        {
            ItemRootForExistDropItem.gameObject.SetActive(true);
            ItemRootForNoDropItem.gameObject.SetActive(false);
            displayItemRoot = ItemRootForExistDropItem;
            ItemRootForExistDropItem.SetDropItemInfo(fightInfo.ItemDrop, spriteDic, false);
        }
        displayItemRoot.SetSweepRewardExp(fightInfo.PlayerExp);
        displayItemRoot.SetSweepRewardGameMoney(fightInfo.GameMoney);
        displayItemRoot.SetSweepRewardLegacy(fightInfo.LegacyPoint);
    }

    private void OnConfirmButtonClick(GameObject go)
    {
        if(eventOnConfirmButtonClick != null)
        {
            eventOnConfirmButtonClick();
        }
    }
}
