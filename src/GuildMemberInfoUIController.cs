/*
 * One row of a guild member list. It fills a portrait, name, level, total contributed exp, a
 * relative last-online time and a title badge from a member record. A click on its detail button
 * raises EventOnDetailInfoButtonClick with the row itself. The last-online time appears as one
 * number plus one of three unit markers (day, hour, minute), chosen from the gap to the current
 * server time. The title badge shows the CEO, VP or staff background.
 */
using UnityEngine;
using Quaterex.ProjectM.Core;
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.Protocol;


public class GuildMemberInfoUIController : UIControllerBase {

    [HideInInspector]
    public event Action<GuildMemberInfoUIController> EventOnDetailInfoButtonClick;

    /// <summary>
    /// Kept so detail-click subscribers can read the record from the row passed to them; it is null
    /// before SetGuildMemberInfo.
    /// </summary>
    public ProGuildMemberInfo proGuildMemberInfo;
    [AutoBind]
    public UIButton DetailInfoButton;

    [AutoBind]
    public UISprite MemberSprite;

    [AutoBind]
    public UILabel MemberNameLabel;

    [AutoBind]
    public UILabel MemberLevelLabel;

    [AutoBind]
    public UILabel MemberTotalProvideExpLabel;

    [AutoBind]
    public UILabel LastOnLineTimeLabel;

    [AutoBind]
    public GameObject TitleBG_CEO;

    [AutoBind]
    public GameObject TitleBG_VP;

    [AutoBind]
    public GameObject TitleBG_Staff;

    [AutoBind]
    public GameObject LastOnLineTime_Day;
    
    [AutoBind]
    public GameObject LastOnLineTime_Hour;

    [AutoBind]
    public GameObject LastOnLineTime_Minute;

    public void Awake()
    {
        UIEventListener.Get(DetailInfoButton.gameObject).onClick += OnDetailInfoButtonClick;
    }

    public void SetGuildMemberInfo(ProGuildMemberInfo _proGuildMemberInfo, Dictionary<string, SpriteInfo> spriteDict)
    {
        proGuildMemberInfo = _proGuildMemberInfo;

        string detailIconPic = null;
        string atlas = null;
        PlayerContext.GetDetailIconPicFromCardID(_proGuildMemberInfo.BattleTeamCardId, out detailIconPic, out atlas);

        if (detailIconPic != null)
        {
            // spriteDict must contain the icon name, or the indexer throws before the labels are
            // set.
            MemberSprite.atlas = spriteDict[detailIconPic].atlas;
            MemberSprite.spriteName = spriteDict[detailIconPic].spriteName;
        }
        else
        {
            // The sprite keeps its previous image, and the remaining fields are still filled.
            Debug.LogError("GuildMemberInfoUIController::SetGuildMemberInfo SetGuildMemberInfo fail BattleTeamCardId = " + _proGuildMemberInfo.BattleTeamCardId);
        }

        MemberNameLabel.text = _proGuildMemberInfo.Name;

        MemberLevelLabel.text = _proGuildMemberInfo.Level.ToString();

        MemberTotalProvideExpLabel.text = _proGuildMemberInfo.TotalProvideExp.ToString();

        SetLastOnLineTime(_proGuildMemberInfo.LastOnlineTime);

        SetTitleInfo(_proGuildMemberInfo.TitleId);
    }

    void SetLastOnLineTime(long lastOnlineTime)
    {
        // All markers are hidden first, so afterwards exactly one is visible, or none when the
        // time lies in the future.
        LastOnLineTime_Day.SetActive(false);
        LastOnLineTime_Hour.SetActive(false);
        LastOnLineTime_Minute.SetActive(false);

        // The value is read as DateTime ticks, the same unit as the server time it is compared
        // with.
        DateTime	lastOnLine = new DateTime(lastOnlineTime);
        if (lastOnLine > GameClient.instance.playerContext.CurrentServerTime)
        {
            // A timestamp later than server time shows no unit marker and leaves the label's
            // previous text.
            return;
        }

        TimeSpan timeSpan = GameClient.instance.playerContext.CurrentServerTime - lastOnLine;
        // Only the largest whole unit is shown: 2 days 5 hours gives "2" with the day marker, and
        // 3 hours 40 minutes gives "3" with the hour marker.
        if (timeSpan.Days >= 1)
        {
            LastOnLineTimeLabel.text = timeSpan.Days.ToString();
            LastOnLineTime_Day.SetActive(true);
        }
        else if (timeSpan.Hours >= 1)
        {
            LastOnLineTimeLabel.text = timeSpan.Hours.ToString();
            LastOnLineTime_Hour.SetActive(true);
        }
        else
        {
            string time = string.Empty;
            // Under one minute shows "1", so the label never reads zero; 25 minutes shows "25".
            if (timeSpan.Minutes <= 0)
            {
                time = "1";
            }
            else
            {
                time = timeSpan.Minutes.ToString();
            }

            LastOnLineTimeLabel.text = time;
            LastOnLineTime_Minute.SetActive(true);
        }
    }

    /// <summary>
    /// Only one badge stays visible, and any title other than CEO or VP, including an unknown id,
    /// shows staff.
    /// </summary>
    void SetTitleInfo(int titleId)
    {
        TitleBG_CEO.SetActive(false);
        TitleBG_VP.SetActive(false);
        TitleBG_Staff.SetActive(false);

        switch ((Quaterex.ProjectM.Config.GuildTitle)titleId)
        {
            case Quaterex.ProjectM.Config.GuildTitle.GuildTitle_CEO:
                TitleBG_CEO.SetActive(true);
                break;
            case Quaterex.ProjectM.Config.GuildTitle.GuildTitle_VP:
                TitleBG_VP.SetActive(true);
                break;
            default:
                TitleBG_Staff.SetActive(true);
                break;
        }
    }

    private void OnDetailInfoButtonClick(GameObject go)
    {
        if (EventOnDetailInfoButtonClick != null)
        {
            EventOnDetailInfoButtonClick(this);
        }
    }
}
