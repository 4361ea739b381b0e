/*
 * Formats one guild event into a single line of text on a UILabel on its own GameObject; TimeLabel
 * and MessageLabel are not written. The event switch leaves the text the same for every event
 * type.
 */
using UnityEngine;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;
using System;

public class GuildLogItemUIController : UIControllerBase {

    [AutoBind]
    public UILabel TimeLabel;

    [AutoBind]
    public UILabel MessageLabel;

    string _mode = string.Empty;

    public void Awake()
    {

    }

    internal void UpdateLog(ProGuildEventInfo item)
    {
        // The GameObject must carry a UILabel, because the result is written to it without a null
        // check.
        UILabel _Label = transform.GetComponent<UILabel>();

        GuildEvent guildEvent = (GuildEvent)item.EventType;
        switch (guildEvent)
        {
            case GuildEvent.GuildEvent_AddMember:
                break;
            default:
                break;
        }
        
        // item.Time is read as DateTime ticks; the pattern puts the day before the month and uses
        // a 12-hour clock with no AM/PM marker.
        string timeString = new DateTime(item.Time).ToString("yyyy/dd/MM/hh:mm");

        // The event is printed by its enum name and the operator title as its raw number.
        _Label.text = string.Format("{0}   {1}   {2}  {3}", timeString, guildEvent, item.OperatorTitle, item.OperatorName);
    }

    public void SwitchMode(string mode)
    {
        
    }
}
