/*
 * Fills one row of the mail list from the player's cached brief info for a mail instance id. Read
 * and unread mails use separate background and label groups, so InitMailListItem switches one set
 * on and writes text into only that set. A click on the row passes the row itself to
 * EventOnMailListItemClick, and the owner reads MailInstanceId from it.
 */
using System;
using UnityEngine;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.Config;

/// <summary>
/// 邮件列表的单项。
/// </summary>
public class MailListItemController : UIControllerBase
{
    // Properties.
    public UInt64 MailInstanceId { get; set; }

    // Read icon.
    [AutoBind("IconGroup/IconMailRead")]
    public UISprite iconMailRead;

    // Unread icon.
    [AutoBind("IconGroup/IconMailUnread")]
    public UISprite iconMailUnread;

    // Read background group(回读目录).
    [AutoBind("ItemFrame/ReadBGGroup")]
    public GameObject readBGGroup;

    // Unread background group(未读目录).
    [AutoBind("ItemFrame/UnreadBGGroup")]
    public GameObject unreadBGGroup;

    // Unread labels group(未读目录).
    [AutoBind("Labels/UnreadGroup")]
    public GameObject unreadLabelsGroup;

    // Mail title.
    [AutoBind("Labels/UnreadGroup/LabelMailTitle")]
    public UILabel labelUnreadMailTitle;

    // Sender title.
    [AutoBind("Labels/UnreadGroup/LabelSenderTitle")]
    public UILabel labelUnreadSenderTitle;

    // Sender.
    [AutoBind("Labels/UnreadGroup/LabelSender")]
    public UILabel labelUnreadSender;

    // Send time.
    [AutoBind("Labels/UnreadGroup/LabelSendTime")]
    public UILabel labelUnreadSendTime;

    // Read labels group(回读目录).
    [AutoBind("Labels/ReadGroup")]
    public GameObject readLabelsGroup;

    // Mail title.
    [AutoBind("Labels/ReadGroup/LabelMailTitle")]
    public UILabel labelReadMailTitle;

    // Sender title.
    [AutoBind("Labels/ReadGroup/LabelSenderTitle")]
    public UILabel labelReadSenderTitle;

    // Sender.
    [AutoBind("Labels/ReadGroup/LabelSender")]
    public UILabel labelReadSender;

    // Send time.
    [AutoBind("Labels/ReadGroup/LabelSendTime")]
    public UILabel labelReadSendTime;

    // Has attachment.
    [AutoBind("IconGroup/IconAttachment")]
    public UISprite iconAttachment;

    // MailListItemUIController.
    public Action<MailListItemController> EventOnMailListItemClick;

    /// <summary>
    /// Removes only the click subscriber. Labels and MailInstanceId keep their values.
    /// </summary>
    public override void ClearContext()
    {
        EventOnMailListItemClick = null;
    }

    /// <summary>
    /// The id must be a key in MailBriefInfoDic; the dictionary indexer throws KeyNotFoundException
    /// otherwise. Only the labels in the visible group are written, and the hidden group keeps the
    /// text it held before.
    /// </summary>
    public void InitMailListItem(UInt64 _mailInstanceId)
    {
        MailInstanceId = _mailInstanceId;
        ProMailBriefInfo MailBriefInfo = GameClient.instance.playerContext.MailBriefInfoDic[_mailInstanceId];
        NGUITools.SetActive(iconMailRead.gameObject, MailBriefInfo.IsRead);
        NGUITools.SetActive(iconMailUnread.gameObject, !MailBriefInfo.IsRead);
        // The config entry decides the title source and supplies the sender name, which is never
        // taken from the brief info.
        ConfMailInfo MailInfo = LogicDataHelper.ConfigDataLoader.GetMailInfo(MailBriefInfo.ConfigId);
        NGUITools.SetActive(unreadBGGroup, !MailBriefInfo.IsRead);
        NGUITools.SetActive(readBGGroup, MailBriefInfo.IsRead);
        NGUITools.SetActive(unreadLabelsGroup, !MailBriefInfo.IsRead);
        NGUITools.SetActive(readLabelsGroup, MailBriefInfo.IsRead);
        // Operating mails use the server-supplied title, matching the detail view. Every other
        // type shows the config title.
        if (MailInfo.Type == MailType.MailType_Operating)
        {
            if (MailBriefInfo.IsRead)
            {
                labelReadMailTitle.text = MailBriefInfo.Title;
            }
            else
            {
                labelUnreadMailTitle.text = MailBriefInfo.Title;
            }
        }
        else
        {
            if (MailBriefInfo.IsRead)
            {
                labelReadMailTitle.text = MailInfo.Title;
            }
            else
            {
                labelUnreadMailTitle.text = MailInfo.Title;
            }
        }
        NGUITools.SetActive(labelReadSenderTitle.gameObject, MailBriefInfo.IsRead);
        NGUITools.SetActive(labelUnreadSenderTitle.gameObject, !MailBriefInfo.IsRead);
        if (MailBriefInfo.IsRead)
        {
            labelReadSender.text = MailInfo.SenderName;
        }
        else
        {
            labelUnreadSender.text = MailInfo.SenderName;
        }
        // SendTime is treated as ticks, that is 100-nanosecond steps since 0001-01-01, by the
        // DateTime(long) constructor.
        DateTime sendTime = new DateTime(MailBriefInfo.SendTime);
        if (MailBriefInfo.IsRead)
        {
            // In a .NET custom format, "/" is replaced by the current culture's date separator, so
            // the output can differ from slashes.
            labelReadSendTime.text = sendTime.ToString("yyyy/MM/dd");
        }
        else
        {
            labelUnreadSendTime.text = sendTime.ToString("yyyy/MM/dd");
        }
        NGUITools.SetActive(iconAttachment.gameObject, MailBriefInfo.IsAttach);
    }

    /// <summary>
    /// Ignored when nothing is subscribed. The row passes itself so the handler can read
    /// MailInstanceId.
    /// </summary>
    private void OnMailItemClick(GameObject _obj)
    {
        if (EventOnMailListItemClick != null)
        {
            EventOnMailListItemClick(this);
        }
    }

    /// <summary>
    /// Both sender captions get the same localized text, and a click anywhere on the row's own
    /// object triggers OnMailItemClick.
    /// </summary>
    private void Awake()
    {
        labelReadSenderTitle.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("MailListItem_Sender", string.Empty).Value;
        labelUnreadSenderTitle.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("MailListItem_Sender", string.Empty).Value;
        UIEventListener.Get(gameObject).onClick += OnMailItemClick;
    }

    private void Start()
    {

    }
}
