/*
 * Shows the first recharge gift: the player's gold, four fixed gift slots filled from the first
 * recharge gift box config, and a button that leads to recharging. A click on a slot becomes that
 * slot's position, 0 to 3, and is raised through EventOnFirstRechargeBonusItemClick. The recharge
 * button's click is raised through its own event. Awake binds these clicks, and ClearContext
 * detaches only the outside subscribers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;

public class GameActivityFirstRechargeUIController : UIControllerBase
{
    [AutoBind]
    public UILabel labelGiftValue;

    /// <summary>
    /// The four slots are bound to children named Item1 to Item4, and they keep this same order in
    /// UpdateFirstRechargeInfo and in the click mapping.
    /// </summary>
    [AutoBind("Item1")]
    public GetItemUIItemController giftItemController01;

    [AutoBind("Item2")]
    public GetItemUIItemController giftItemController02;

    [AutoBind("Item3")]
    public GetItemUIItemController giftItemController03;

    [AutoBind("Item4")]
    public GetItemUIItemController giftItemController04;

    [AutoBind]
    public UILabel labelFirstRechargeCurrentGoldTitle;

    [AutoBind]
    public UILabel labelFirstRechargeCurrentGoldNum;

    [AutoBind]
    public UIButton buttonFirstRechargeGoToToRecharge;

    [AutoBind]
    public UILabel labelFirstRechargeGoToRecharge;

    public event Action EventOnButtonGoToRechargeClick;

    public event Action<int> EventOnFirstRechargeBonusItemClick;

    /// <summary>
    /// Fixed labels come from string table keys; all four slots share one click handler that tells
    /// them apart by object.
    /// </summary>
    private void Awake()
    {
        labelFirstRechargeCurrentGoldTitle.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_CurrentGoldMoney").Value;
        labelFirstRechargeGoToRecharge.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_GoToRecharge").Value;
        UIEventListener.Get(buttonFirstRechargeGoToToRecharge.gameObject).onClick += OnGoToRechargeButtonClick;
        UIEventListener.Get(giftItemController01.gameObject).onClick += OnFirstRechargeBonusItemClick;
        UIEventListener.Get(giftItemController02.gameObject).onClick += OnFirstRechargeBonusItemClick;
        UIEventListener.Get(giftItemController03.gameObject).onClick += OnFirstRechargeBonusItemClick;
        UIEventListener.Get(giftItemController04.gameObject).onClick += OnFirstRechargeBonusItemClick;
    }

    /// <summary>
    /// Slots are filled in the enumeration order of the config map, one entry per slot starting at
    /// slot 0. If the map has fewer than four entries, the later slots keep whatever they showed
    /// before. spriteDict goes to each slot unchanged.
    /// </summary>
    public void UpdateFirstRechargeInfo(Dictionary<string, Quaterex.ProjectM.Core.SpriteInfo> spriteDict)
    {
        PlayerContext playerContext = GameClient.instance.playerContext;
        labelFirstRechargeCurrentGoldNum.text = playerContext.goldMoney.ToString();

        List<GetItemUIItemController> goItemCtrlList = new List<GetItemUIItemController>()
        {
                giftItemController01,
                giftItemController02,
                giftItemController03,
                giftItemController04
        };

        // The map's keys are not used; a config entry's place in the enumeration decides which
        // slot shows it.
        IEnumerable<KeyValuePair<int, ConfFirstRechargeGiftBox>> pair = LogicDataHelper.ConfigDataLoader.GetFirstRechargeGfitBoxMap();
        int i = 0;
        foreach (KeyValuePair<int, ConfFirstRechargeGiftBox> item in pair)
        {
            goItemCtrlList[i].SetFirstRechargeGiftItem(item.Value, spriteDict);
            i++;
        }
    }

    /// <summary>
    /// The reported value is the slot position, 0 for Item1 through 3 for Item4, not a config key.
    /// A click from any other object raises nothing, and no comparison runs when there is no
    /// subscriber.
    /// </summary>
    public void OnFirstRechargeBonusItemClick(GameObject _obj)
    {
        if (EventOnFirstRechargeBonusItemClick != null)
        {
            if (_obj == giftItemController01.gameObject)
            {
                EventOnFirstRechargeBonusItemClick(0);
            }
            else if (_obj == giftItemController02.gameObject)
            {
                EventOnFirstRechargeBonusItemClick(1);
            }
            else if (_obj == giftItemController03.gameObject)
            {
                EventOnFirstRechargeBonusItemClick(2);
            }
            else if (_obj == giftItemController04.gameObject)
            {
                EventOnFirstRechargeBonusItemClick(3);
            }
        }
    }

    public void OnGoToRechargeButtonClick(GameObject _obj)
    {
        if (EventOnButtonGoToRechargeClick != null)
        {
            EventOnButtonGoToRechargeClick();
        }
    }

    public override void ClearContext()
    {
        EventOnButtonGoToRechargeClick = null;
        EventOnFirstRechargeBonusItemClick = null;
    }
}
