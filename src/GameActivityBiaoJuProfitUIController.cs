/*
 * Lays out a horizontal strip of profit cards from the player context's profit list, skipping
 * entries already claimed and stopping after maxCount cards. Each update destroys the previous
 * cards, clones one of two templates per entry and places it by a running count. The card is
 * filled from the entry's configuration and state. Get-button clicks go to whatever
 * EventOnBiaoJuProfitGetItemAction holds at that moment, and ClearContext destroys the cards and
 * drops that subscriber.
 */
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using UnityEngine;

public class GameActivityBiaoJuProfitUIController : UIControllerBase
{
    [AutoBind]
    public GameObject BiaoJuProfitRoot;
    [AutoBind]
    public UIScrollView BiaoJuProfitScrollView;
    [AutoBind]
    public GameActivityBiaoJuProfitItemController BiaoJuProfitItem;
    [AutoBind]
    public GameActivityBiaoJuProfitItemController BiaoJuProfitSpecialItem;//特殊的标局收益表格(10,20...)
    /// <summary>
    /// Gap added after each card's width when placing the next one.
    /// </summary>
    public int DistanceBetweenBiaoJuProfitItem;

    [HideInInspector]
    public event Action<GameActivityBiaoJuProfitItemController> EventOnBiaoJuProfitGetItemAction;

    private List<GameActivityBiaoJuProfitItemController> BiaoJuProfitItemList = new List<GameActivityBiaoJuProfitItemController>();

    public void UpdateBiaoJuProfitInfo(int maxCount)
    {
        // Previous cards are destroyed before building, so each call replaces the strip instead of
        // adding to it.
        foreach (var item in BiaoJuProfitItemList)
        {
            GameObject.Destroy(item.gameObject);
        }
        BiaoJuProfitItemList.Clear();
        // Templates are switched on so clones start active, then switched off again at the end so
        // only clones show.
        BiaoJuProfitItem.gameObject.SetActive(true);
        BiaoJuProfitSpecialItem.gameObject.SetActive(true);
        // k walks the whole profit list while count tracks only the cards shown, so skipped
        // entries leave no gap. maxCount 0 shows nothing.
        for (int count = 0, k = 0; k < GameClient.instance.playerContext.BiaoJuProfitInfoList.Count && count < maxCount; k++)
        {
            var info = GameClient.instance.playerContext.BiaoJuProfitInfoList[k];
            if (info.State == 1)//领取过的不进行显示
            {
                continue;
            }
            // Levels divisible by 10, such as 10 or 20, use the special template; others use the
            // plain one.
            var item = info.ProfitConfig.NeedLevel % 10 == 0 ? (GameObject.Instantiate(BiaoJuProfitSpecialItem.gameObject) as GameObject) : (GameObject.Instantiate(BiaoJuProfitItem.gameObject) as GameObject);
            item.transform.parent = BiaoJuProfitItem.transform.parent;
            item.transform.localScale = BiaoJuProfitItem.transform.localScale;
            item.transform.localRotation = BiaoJuProfitItem.transform.localRotation;
            // Offset grows by template width plus gap per shown card: width 200 and gap 20 put the
            // third card 440 units right of the template. The plain template's width is used for
            // both kinds.
            item.transform.localPosition = BiaoJuProfitItem.transform.localPosition + new Vector3((BiaoJuProfitItem.GetItemWidth() + DistanceBetweenBiaoJuProfitItem) * count, 0f, 0f);
            GameActivityBiaoJuProfitItemController it = item.GetComponent<GameActivityBiaoJuProfitItemController>();
            BiaoJuProfitItemList.Add(it);

            it.SetProfitConfigInfo(info.ProfitConfig);
            it.SetTitleInfo(string.Format(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("BiaoJuProfitLevelLimit1", string.Empty).Value, info.ProfitConfig.NeedLevel.ToString()));
            it.SetDetailInfo(string.Format(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("BiaoJuProfitLevelLimit2", string.Empty).Value, info.ProfitConfig.NeedLevel.ToString()));
            it.SetGoldMoneyNum(info.ProfitConfig.GoldMoneyNum);
            it.SetRewardGetState(info.State);
            // Passes the event's current invocation list, so handlers subscribed after this call
            // do not reach cards already built.
            it.SetGetItemButtonClickAction(this.EventOnBiaoJuProfitGetItemAction);
            count++;
        }
        // Scrolls the strip back to its start after rebuilding.
        BiaoJuProfitScrollView.SetDragAmount(0, 0, false);
        BiaoJuProfitItem.gameObject.SetActive(false);
        BiaoJuProfitSpecialItem.gameObject.SetActive(false);
    }

    public override void ClearContext()
    {
        BiaoJuProfitItem.ClearContext();
        foreach (var item in BiaoJuProfitItemList)
        {
            GameObject.Destroy(item.gameObject);
        }
        BiaoJuProfitItemList.Clear();
        EventOnBiaoJuProfitGetItemAction = null;
    }


}
