/*
 * Builds the mail list from the player's cached brief infos. UpdateMailListUI destroys the old
 * rows and sorts all mails newest first. It then adds unread rows before read rows and skips any
 * config type the detail view does not handle. Each row is cloned from mailListItemSource under
 * the grid and filled by MailListItemController.InitMailListItem. The close button is reported
 * only through EventOnButtonCloseClick, which ClearContext resets along with the rows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;

/// <summary>
/// 邮件主界面。
/// </summary>
public class MailListUIController : UIControllerBase
{
    // Close button.
    [AutoBind("ButtonClose")]
    public UIButton buttonClose;

    // Dialog title.
    [AutoBind("Root/Title/Label")]
    public UILabel labelDlgTitle;

    // Mail list grid.
    [AutoBind()]
    public UIGrid mailListScrollGrid;

    // MailListItem source.
    [AutoBind()]
    public GameObject mailListItemSource;

    public int distanceBetweenItems;// 邮件列表项的间距。
    public int minItemCount;// 不至于剩余太小的邮件项。

    // Channel item list.
    [UnityEngine.HideInInspector]
    public List<MailListItemController> itemList = new List<MailListItemController>();

    [UnityEngine.HideInInspector]
    public event Action EventOnButtonCloseClick;

    /// <summary>
    /// ShowMailListUI.
    /// </summary>
    public void ShowMailListUI(bool _show)
    {
        NGUITools.SetActive(gameObject, _show);
    }

    /// <summary>
    /// Safe to call repeatedly; each call rebuilds the list from the current contents of
    /// MailBriefInfoDic.
    /// </summary>
    public void UpdateMailListUI()
    {
        foreach (MailListItemController channelItem in itemList)
        {
            channelItem.ClearContext();
            // Destroy takes effect only at the end of the frame. Detaching first keeps the dying
            // rows out of the grid's Reposition at the end of this method.
            channelItem.gameObject.transform.parent = null;
            Destroy(channelItem.gameObject);
        }
        itemList.Clear();

        // The template must be active while it is cloned so the new rows start active; it is
        // hidden again once all rows are built.
        mailListItemSource.SetActive(true);
        // Sort.(按到达时间倒序，先未读后已读).
        PlayerContext mPlayerCtx = GameClient.instance.playerContext;
        List<ProMailBriefInfo> MailBriefList = new List<ProMailBriefInfo>();
        foreach (KeyValuePair<UInt64, ProMailBriefInfo> kvp in mPlayerCtx.MailBriefInfoDic)
        {
            MailBriefList.Add(kvp.Value);
        }
        // Compares the second item against the first, giving a descending order: send times 100
        // and 200 put 200 first. List.Sort is not stable, so mails with equal send times may come
        // out in any order.
        MailBriefList.Sort(delegate(ProMailBriefInfo item1, ProMailBriefInfo item2) 
        { 
            DateTime time1 = new DateTime(item1.SendTime);
            DateTime time2 = new DateTime(item2.SendTime);
            return time2.CompareTo(time1);
        });
        List<ProMailBriefInfo> ReadMailBriefList = new List<ProMailBriefInfo>();
        List<ProMailBriefInfo> UnreadMailBriefList = new List<ProMailBriefInfo>();
        // Splitting after the sort keeps the newest-first order inside each group, and the unread
        // group is emitted first.
        for (int i = 0; i < MailBriefList.Count; i++)
        {
            ProMailBriefInfo tmpInfo = MailBriefList[i];
            if (tmpInfo.IsRead)
            {
                ReadMailBriefList.Add(tmpInfo);
            }
            else
            {
                UnreadMailBriefList.Add(tmpInfo);
            }
        }
        // Unread list.
        for (int i = 0; i < UnreadMailBriefList.Count; i++)
        {
            ProMailBriefInfo tmpInfo = UnreadMailBriefList[i];
            ConfMailInfo MailInfo = LogicDataHelper.ConfigDataLoader.GetMailInfo(tmpInfo.ConfigId);
            // A type outside the four the detail view handles never gets a row. The same filter is applied to read mails below.
            if (MailInfo.Type != MailType.MailType_Operating &&
                MailInfo.Type != MailType.MailType_Reward &&
                MailInfo.Type != MailType.MailType_SystemNotice &&
                MailInfo.Type != MailType.MailType_ActiveTips)
            {
                continue;
            }
            // AddChild places the clone under the grid, and Reposition below arranges it.
            GameObject tmpObj = NGUITools.AddChild(mailListScrollGrid.gameObject, mailListItemSource);
            MailListItemController tmpUIController = tmpObj.GetComponent<MailListItemController>();
            tmpUIController.InitMailListItem(tmpInfo.InstanceId);
            itemList.Add(tmpUIController);
        }
        // Read list.
        for (int i = 0; i < ReadMailBriefList.Count; i++)
        {
            ProMailBriefInfo tmpInfo = ReadMailBriefList[i];
            ConfMailInfo MailInfo = LogicDataHelper.ConfigDataLoader.GetMailInfo(tmpInfo.ConfigId);
            if (MailInfo.Type != MailType.MailType_Operating &&
                MailInfo.Type != MailType.MailType_Reward &&
                MailInfo.Type != MailType.MailType_SystemNotice &&
                MailInfo.Type != MailType.MailType_ActiveTips)
            {
                continue;
            }
            GameObject tmpObj = NGUITools.AddChild(mailListScrollGrid.gameObject, mailListItemSource);
            MailListItemController tmpUIController = tmpObj.GetComponent<MailListItemController>();
            tmpUIController.InitMailListItem(tmpInfo.InstanceId);
            itemList.Add(tmpUIController);
        }
        mailListItemSource.SetActive(false);
        mailListScrollGrid.Reposition();
    }

    /// <summary>
    /// Unlike UpdateMailListUI, rows are destroyed without being detached, since no reposition
    /// follows.
    /// </summary>
    public override void ClearContext()
    {
        foreach (MailListItemController channelItem in itemList)
        {
            channelItem.ClearContext();
            Destroy(channelItem.gameObject);
        }
        itemList.Clear();

        EventOnButtonCloseClick = null;
    }

    private void OnButtonCloseClick(GameObject _obj)
    {
        if (EventOnButtonCloseClick != null)
        {
            EventOnButtonCloseClick();
        }
    }

    /// <summary>
    /// Runs once per instance to hook the close button and set the localized title.
    /// </summary>
    private void Awake()
    {
        UIEventListener.Get(buttonClose.gameObject).onClick += OnButtonCloseClick;
        labelDlgTitle.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("MailListUI_Mail", string.Empty).Value;
    }

    private void Start()
    {

    }

    private void Update()
    {

    }
}
