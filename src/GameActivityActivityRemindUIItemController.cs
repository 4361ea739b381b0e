/*
 * Shows one activity reminder as a start-to-end time range and a localized content line. It also
 * reports its list position when its go button is clicked. The owning list passes that position in
 * through UpdateRemindActivityInfo, and ClearContext removes the subscriber.
 */
using System;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;
using UnityEngine;

public class GameActivityActivityRemindUIItemController : UIControllerBase
{
    [AutoBind]
    public UIButton GoButton;
    [AutoBind]
    public UILabel TimeNumberLabel;
    [AutoBind]
    public UILabel MessageLabel;

    [HideInInspector]
    public event Action<int> EventOnGoButtonClick;

    private int _index;

    void Awake()
    {
        UIEventListener.Get(GoButton.gameObject).onClick += OnGoButtonClick;
    }

    public void UpdateRemindActivityInfo(ActivityRemindInfoAck.RemindItem info,int index)
    {
        // The string-table format receives year, month, day, hour and minute as arguments 0 to 4,
        // once for the start and once for the end.
        var ctime = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_TimeInfo", string.Empty).Value;
        // The DateTime constructor reads a long as ticks, so start and end times are taken to be
        // tick counts.
        var time = new DateTime(info.StartTime);
        string beginTimeStr =string.Format(ctime, time.Year, time.Month, time.Day, time.Hour,time.Minute);
        time = new DateTime(info.EndTime);
        string endTimeStr =string.Format(ctime, time.Year, time.Month, time.Day, time.Hour,time.Minute);
        TimeNumberLabel.text = beginTimeStr+"-"+endTimeStr;
        // If the content key is missing, the key name itself is passed as the default prefix.
        MessageLabel.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_ActivityContent","GameActivityUI_ActivityContent").Value +":"+ info.Content;
        _index = index;
    }

    public void OnGoButtonClick(GameObject _obj)
    {
        if (EventOnGoButtonClick != null)
        {
            EventOnGoButtonClick(_index);
        }
    }

    public override void ClearContext()
    {
        EventOnGoButtonClick = null;
    }
}
