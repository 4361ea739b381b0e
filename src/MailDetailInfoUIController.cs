/*
 * Shows the detail view for one mail and picks its layout from the mail's config type. There are
 * three layouts: an award body, a navigation body with a go button, and a system notice body.
 * ShowMailDetailUI stores the server detail and sprite table, switches exactly one body group on,
 * and fills the title and content. For award bodies it then calls ShowAwardContent, which rebuilds
 * the grid of attachment icons and sets the claim button from the mail's read flag. Button clicks
 * reach subscribers only as MailDetailUIButtonType values through EventOnButtonClick, and
 * ClearContext drops that subscriber and every spawned award icon.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;

/// <summary>
/// MailDetailInfoUI。
/// </summary>
public class MailDetailInfoUIController : UIControllerBase
{
    /// <summary>
    /// NGUI reads a bracketed hex value at the start of text as the colour for what follows. It is
    /// prepended only to content taken from config; operating mail content comes from the server
    /// detail and is shown as it is.
    /// </summary>
    private const string MailContentColorPrefix = "[7D3200]"; // set color.

    // Dialog title.
    [AutoBind("Root/DlgTitle/Label")]
    public UILabel labelDlgTitle;

    // Close button.
    [AutoBind("Root/DlgTitle/ButtonClose")]
    public UIButton btnClose;
    
    // Return button.
    [AutoBind("Root/DlgTitle/ButtonReturn")]
    public UIButton btnReturn;

    // Return button label.
    [AutoBind("Root/DlgTitle/ButtonReturn/LabelReturn")]
    public UILabel labelReturn;
    
    // Mail title.
    [AutoBind("Root/MailTitle/iconTitle/Label")]
    public UILabel labelMailSubject;

    // Mail title.
    [AutoBind("Root/MailTitle/LabelTitle")]
    public UILabel labelMailTitle;

    // Award mail group.
    [AutoBind("Root/BodyAwardMail")]
    public GameObject awardMailGroup;

    // Award button.
    [AutoBind("Root/BodyAwardMail/ButtonGetAward")]
    public UIButton btnGetAward;

    // Award button label.
    [AutoBind("Root/BodyAwardMail/ButtonGetAward/LabelGetAward")]
    public UILabel labelGetAward;

    // Award button label.
    [AutoBind("Root/BodyAwardMail/ButtonGetAward/LabelGotAward")]
    public UILabel labelGotAward;

    // Content label for award mail.
    [AutoBind("Root/BodyAwardMail/ContentScrollView/LabelContent")]
    public UILabel labelAwardMailContent;

    // Content splitter.
    [AutoBind("Root/BodyAwardMail/ContentScrollView/Splitter")]
    public UISprite spriteContentSplitter;

    // Content list for award mail.
    [AutoBind("Root/BodyAwardMail/ContentScrollView/AwardItemSource")]
    public GameObject awardItemSource;

    /// <summary>
    /// Column step for award icons. Icon n sits at x = -240 + (n % ItemCountInRow) * this value.
    /// </summary>
    public float DistanceXBetweenAwardItem = 120.0f; // 图标之间的水平距离.
    /// <summary>
    /// Row step. Each new row is placed this far below the row before it.
    /// </summary>
    public float DistanceYBetweenAwardItem = 180.0f; // 图标之间的垂直距离.
    /// <summary>
    /// Must be greater than zero, because ShowAwardContent both divides by it and takes the
    /// remainder by it.
    /// </summary>
    public int ItemCountInRow = 5; // 每行5个.
    public Vector3 FirstItemPosition = new Vector3(-240.0f, -85.0f, 0.0f); // 第一个图标的位置.
    // Award item list.
    protected List<GetItemUIItemController> awardItemList = new List<GetItemUIItemController>();
    
    // Navigation mail group.
    [AutoBind("Root/BodyNavMail")]
    public GameObject navMailGroup;

    // Content label for navigation mail.
    [AutoBind("Root/BodyNavMail/Scroll View/LabelContent")]
    public UILabel labelNavMailContent;

    // GoTo button.
    [AutoBind("Root/BodyNavMail/ButtonGo")]
    public UIButton btnGo;

    // GoTo button label.
    [AutoBind("Root/BodyNavMail/ButtonGo/LabelGo")]
    public UILabel lableGo;

    // System notice mail group.
    [AutoBind("Root/BodySysNoticeMail")]
    public GameObject sysNoticeMailGroup;

    // Content label for system notice mail.
    [AutoBind("Root/BodySysNoticeMail/Scroll View/LabelContent")]
    public UILabel labelSysNoticeContent;
    
    // Sprite info list.
    private Dictionary<string, SpriteInfo> SpriteInfos;

    /// <summary>
    /// Backing field for IsRead. Use the property rather than this field so the award button and
    /// its labels stay in step.
    /// </summary>
    private bool isRead = false;
    
    /// <summary>
    /// The only values a subscriber receives. OnButtonClick maps each bound button's GameObject to
    /// one of them.
    /// </summary>
    public enum MailDetailUIButtonType : int
    {
        Close = 0,
        Return = 1,
        GetAward = 2,
        GoTo = 3
    }

    /// <summary>
    /// Raised only by OnButtonClick, and set to null by ClearContext, so listeners must subscribe
    /// again after a clear.
    /// </summary>
    public event Action<MailDetailUIButtonType> EventOnButtonClick;

    // Properties.
    public ProMailDetailInfo MailDetailInfo { get; private set; }
    /// <summary>
    /// Setting true disables the UIButton component, hides the claim label and shows the claimed
    /// label. Setting false reverses all three.
    /// </summary>
    public bool IsRead { get { return isRead; }
        set {
            isRead = value;
            btnGetAward.enabled = !value;
            NGUITools.SetActive(labelGetAward.gameObject, !value);
            NGUITools.SetActive(labelGotAward.gameObject, value);
        }
    }

    /// <summary>
    /// ShowMailDetailInfoUI.
    /// </summary>
    public void ShowMailDetailUI(ProMailDetailInfo _mailDetailInfo, Dictionary<string, SpriteInfo> _spriteInfos)
    {
        // The view is activated before the data is bound, so the same instance can be shown again
        // for another mail without hiding it first.
        NGUITools.SetActive(gameObject, true);
        // Save.
        MailDetailInfo = _mailDetailInfo;
        SpriteInfos = _spriteInfos;
        // The layout depends on the config type found through ConfigId, not on fields in the
        // server detail. A type that matches no case below only activates the view; groups and
        // labels keep whatever the previous mail left.
        ConfMailInfo MailInfo = LogicDataHelper.ConfigDataLoader.GetMailInfo(_mailDetailInfo.ConfigId);
        switch (MailInfo.Type)
        {
            // Operating.
            case MailType.MailType_Operating:
                // Operating mails take their title and content from the server detail, while every
                // other case reads them from config.
                labelMailTitle.text = _mailDetailInfo.Title;
                // Has attachment: award mail.
                if (_mailDetailInfo.Attachment != null && _mailDetailInfo.Attachment.Count > 0)
                {
                    NGUITools.SetActive(awardMailGroup, true);
                    NGUITools.SetActive(navMailGroup, false);
                    NGUITools.SetActive(sysNoticeMailGroup, false);
                    // The content has to be set before ShowAwardContent runs, because that method
                    // measures this label's height to place the splitter and the icons.
                    labelAwardMailContent.text = _mailDetailInfo.Content;
                    ShowAwardContent();
                }
                // Goto function: navigation mail.
                else if (_mailDetailInfo.GotoFunction != (int)Quaterex.ProjectM.Tasks.eMailGOTOType.NO_GOTO)
                {
                    NGUITools.SetActive(awardMailGroup, false);
                    NGUITools.SetActive(navMailGroup, true);
                    NGUITools.SetActive(sysNoticeMailGroup, false);
                    labelNavMailContent.text = _mailDetailInfo.Content;
                    // The content length changes per mail, so the scroll view is snapped back
                    // inside its bounds and does not keep an offset from an earlier mail.
                    labelNavMailContent.transform.parent.gameObject.GetComponent<UIScrollView>().RestrictWithinBounds(true);
                }
                // System notice mail.
                else
                {
                    NGUITools.SetActive(awardMailGroup, false);
                    NGUITools.SetActive(navMailGroup, false);
                    NGUITools.SetActive(sysNoticeMailGroup, true);
                    labelSysNoticeContent.text = _mailDetailInfo.Content;
                    labelSysNoticeContent.transform.parent.gameObject.GetComponent<UIScrollView>().RestrictWithinBounds(true);
                }
                break;
                // Active tips.
            case MailType.MailType_ActiveTips:
                NGUITools.SetActive(awardMailGroup, false);
                NGUITools.SetActive(navMailGroup, true);
                NGUITools.SetActive(sysNoticeMailGroup, false);
                labelMailTitle.text = MailInfo.Title;
                labelNavMailContent.text = MailContentColorPrefix + MailInfo.Content; // set color.
                labelNavMailContent.transform.parent.gameObject.GetComponent<UIScrollView>().RestrictWithinBounds(true);
                break;
            // Reward.
            case MailType.MailType_Reward:
                // ShowAwardContent iterates MailDetailInfo.Attachment, so this case relies on the
                // server sending a non-null attachment list for reward mails.
                NGUITools.SetActive(awardMailGroup, true);
                NGUITools.SetActive(navMailGroup, false);
                NGUITools.SetActive(sysNoticeMailGroup, false);
                labelMailTitle.text = MailInfo.Title;
                labelAwardMailContent.text = MailContentColorPrefix + MailInfo.Content; // set color.
                ShowAwardContent();
                break;
            // System Notice.
            case MailType.MailType_SystemNotice:
                NGUITools.SetActive(awardMailGroup, false);
                NGUITools.SetActive(navMailGroup, false);
                NGUITools.SetActive(sysNoticeMailGroup, true);
                labelMailTitle.text = MailInfo.Title;
                labelSysNoticeContent.text = MailContentColorPrefix + MailInfo.Content; // set color.
                labelSysNoticeContent.transform.parent.gameObject.GetComponent<UIScrollView>().RestrictWithinBounds(true);
                break;
        }
    }


    /// <summary>
    /// Only deactivates the view. Stored data, the subscriber and the award icons stay until
    /// ClearContext.
    /// </summary>
    public void HideMailDetailUI()
    {
        NGUITools.SetActive(gameObject, false);
    }

    /// <summary>
    /// Destroys each cloned award icon after clearing its own context, so nothing left in the
    /// scroll view refers to this mail.
    /// </summary>
    public override void ClearContext()
    {
        EventOnButtonClick = null;
        MailDetailInfo = null;
        SpriteInfos = null;
        foreach (GetItemUIItemController tmpItem in awardItemList)
        {
            tmpItem.ClearContext();
            Destroy(tmpItem.gameObject);
        }
        awardItemList.Clear();
    }

    /// <summary>
    /// Does nothing without a subscriber. An object that is none of the four bound buttons is
    /// ignored.
    /// </summary>
    public void OnButtonClick(GameObject _obj)
    {
        if (EventOnButtonClick != null)
        {
            if (_obj == btnClose.gameObject)
            {
                EventOnButtonClick(MailDetailUIButtonType.Close);
            }
            else if (_obj == btnReturn.gameObject)
            {
                EventOnButtonClick(MailDetailUIButtonType.Return);
            }
            else if (_obj == btnGetAward.gameObject)
            {
                EventOnButtonClick(MailDetailUIButtonType.GetAward);
            }
            else if (_obj == btnGo.gameObject)
            {
                EventOnButtonClick(MailDetailUIButtonType.GoTo);
            }
        }
    }

    /// <summary>
    /// Lays out the award body below the content text. For example, a content height of 60 puts the
    /// splitter at y = 95 - 60 = 35 and the first icon row at y = 15 - 60 = -45. With five per row,
    /// the seventh icon (count 6) lands in column 1, row 1, at (-240 + 120, -45 - 180) = (-120,
    /// -225).
    /// </summary>
    private void ShowAwardContent()
    {
        // Show content.
        labelAwardMailContent.transform.localPosition = new Vector3(-297, 107, 0);
        // localSize reflects the text just assigned, so a taller content block pushes the splitter
        // and the icons further down.
        Vector2 contentSize = labelAwardMailContent.localSize;
        spriteContentSplitter.transform.localPosition = new Vector3(0, 95 - contentSize.y, 0);
        // Show item list.
        foreach (GetItemUIItemController tmpOldItem in awardItemList)
        {
            tmpOldItem.ClearContext();
            Destroy(tmpOldItem.gameObject);
        }
        awardItemList.Clear();
        // The template is active only while it is cloned, so the copies start active, and it is
        // hidden again afterwards.
        NGUITools.SetActive(awardItemSource, true);
        float x_start = -240.0f;
        float y_start = 15.0f - contentSize.y;
        int count = 0;
        foreach (ProDropItemInfo tmpInfo in MailDetailInfo.Attachment)
        {
            GameObject tmpItem = Instantiate(awardItemSource) as GameObject;
            GetItemUIItemController tmpItemController = tmpItem.GetComponent<GetItemUIItemController>();
            tmpItemController.SetDropItem(tmpInfo, SpriteInfos, true);
            // The clone joins the template's parent so it lives inside the scroll view that is
            // restricted below.
            tmpItem.transform.parent = awardItemSource.transform.parent;
            tmpItem.transform.localPosition = new Vector3(x_start + (count % ItemCountInRow) * DistanceXBetweenAwardItem,
                y_start - (count / ItemCountInRow) * DistanceYBetweenAwardItem,
                0);
            // Assigning transform.parent keeps the world scale, so the local scale is reset to
            // match the template's space.
            tmpItem.transform.localScale = Vector3.one;
            awardItemList.Add(tmpItemController);
            count++;
        }
        NGUITools.SetActive(awardItemSource, false);
        // Adjust scroll view.
        awardItemSource.transform.parent.gameObject.GetComponent<UIScrollView>().RestrictWithinBounds(true);
        // Applied last so the claim button reflects this mail's read state after the icons are
        // built.
        IsRead = MailDetailInfo.IsRead;
        return;
    }

    /// <summary>
    /// Runs once per instance. It loads the localized button and subject texts and routes all four
    /// buttons through OnButtonClick.
    /// </summary>
    private void Awake()
    {
        labelGetAward.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("MailDetailUI_GetAward", string.Empty).Value;
        labelGotAward.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("MailDetailUI_GotAward", string.Empty).Value;
        labelReturn.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("Common_Return", string.Empty).Value;
        labelMailSubject.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("MailDetailUI_Subject", string.Empty).Value;
        UIEventListener.Get(btnReturn.gameObject).onClick += OnButtonClick;
        UIEventListener.Get(btnClose.gameObject).onClick += OnButtonClick;
        UIEventListener.Get(btnGetAward.gameObject).onClick += OnButtonClick;
        UIEventListener.Get(btnGo.gameObject).onClick += OnButtonClick;
    }

    private void Start()
    {

    }
}
