/*
 * Renders a guild's event log as localized text lines in the UITextList that is the parent of the
 * log item prefab. For each event it builds a timestamp and picks a string table key from the
 * event type. Some event types add a suffix to the key depending on the operator's title. It looks
 * up the template with an English fallback and formats names or the guild level into it. The close
 * button is relayed as an event without an argument.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.LogicData;

public class GuildLogUIController : UIControllerBase {

	[HideInInspector]
	public event Action EventOnCloseButtonClick;

	[AutoBind]
	public UIButton CloseButton;

	[AutoBind]
	public GuildLogItemUIController LogItemUIPrefab;

	List<UIControllerBase> ItemFreeList = new List<UIControllerBase>();
	List<UIControllerBase> ItemUsedList = new List<UIControllerBase>();

	public void Awake()
	{
		UIEventListener.Get(CloseButton.gameObject).onClick += OnCloseButtonClick;

	}

	/// <summary>
	/// The list must be non-null, because it is enumerated without a check.
	/// </summary>
	internal void UpdateGuilLog(List<ProGuildEventInfo> proGuildEventInfoList)
	{
		// The text list is found through the prefab's parent, so the prefab must sit under a
		// UITextList; Clear makes each call replace the old log, not add to it.
		UITextList logUIParent = LogItemUIPrefab.transform.parent.GetComponent<UITextList>();
		logUIParent.Clear();

		// These are declared outside the loop, so their values carry over from one event to the
		// next.
		string	localizationString	= string.Empty;
		string  log			=	string.Empty;
		string SIKey = string.Empty;
		string Group = "GuildLog";

		foreach(var item in proGuildEventInfoList)
		{
			// Ticks are formatted as year/month/day with a 24-hour clock; the two added spaces
			// separate the time from the rest of the line.
			string timeString = new DateTime(item.Time).ToString("yyyy/MM/dd HH:mm");
			timeString += "  ";

			Quaterex.ProjectM.Config.GuildEvent guildEvent = (Quaterex.ProjectM.Config.GuildEvent)item.EventType;
			switch (guildEvent)
			{
				case Quaterex.ProjectM.Config.GuildEvent.GuildEvent_AddMember:	// member	join	to	guild.	
					// The key is the group name plus the event name, for example "GuildLog" +
					// "AddMember" gives "GuildLogAddMember".
					SIKey = Group + "AddMember";
					// The second argument is the fallback template: {0} takes the time and {1} the
					// member's name.
					localizationString = LogicDataHelper.ConfigDataLoader.GetStringTableInfo(SIKey, "{0}  {1}  join to Guild").Value;
					log = string.Format(localizationString, timeString, item.OperatorName);
					break;
				case Quaterex.ProjectM.Config.GuildEvent.GuildEvent_KickMember:	//	ceo	or	vp	kick	staff.	
					SIKey = Group + "KickMember";
					// A VP operator uses the key "GuildLogKickMemberForVP", and any other title
					// uses "GuildLogKickMember".
					if(item.OperatorTitle==(int)Quaterex.ProjectM.Config.GuildTitle.GuildTitle_VP)
					{
						SIKey += "ForVP";
					}
					localizationString = LogicDataHelper.ConfigDataLoader.GetStringTableInfo(SIKey, "{0} CEOorVP {1} Set {2} to Dismiss").Value;
						log = string.Format(localizationString, timeString, item.OperatorName, item.DestName);
					break;
				case Quaterex.ProjectM.Config.GuildEvent.GuildEvent_LevelUp:	//	guild	lv	up.	
					SIKey = Group + "LevelUp";
					localizationString = LogicDataHelper.ConfigDataLoader.GetStringTableInfo(SIKey, "{0}  Level UP to {1}").Value;
					// Here {1} is the guild's new level, not a name.
					log = string.Format(localizationString, timeString, item.GuildLevel);
					break;
				case Quaterex.ProjectM.Config.GuildEvent.GuildEvent_RemoveMember:	//	remove	member	from	guild.	
					SIKey = Group + "RemoveMember";
					localizationString = LogicDataHelper.ConfigDataLoader.GetStringTableInfo(SIKey, "{0} {1}  is out").Value;
					log = string.Format(localizationString, timeString, item.OperatorName);
					break;
				case Quaterex.ProjectM.Config.GuildEvent.GuildEvent_SetToCEO:	//	set	staff	to	ceo.	
					SIKey = Group + "SetToCEO";
					localizationString = LogicDataHelper.ConfigDataLoader.GetStringTableInfo(SIKey, "{0} CEO {1} Set {2} to CEO").Value;
					log = string.Format(localizationString, timeString, item.OperatorName, item.DestName);
					break;
				case Quaterex.ProjectM.Config.GuildEvent.GuildEvent_SetToStaff:	//	ceo or vp	set	staff.	
					SIKey = Group + "SetToStaff";
					// A CEO operator uses "GuildLogSetToStaff_CEO", and any other title uses
					// "GuildLogSetToStaff".
					if (item.OperatorTitle == (int)Quaterex.ProjectM.Config.GuildTitle.GuildTitle_CEO)
					{
						SIKey += "_CEO";
					}
					localizationString = LogicDataHelper.ConfigDataLoader.GetStringTableInfo(SIKey, "{0} CEOorVP {1} Set {2} to Staff").Value;
                    log = string.Format(localizationString, timeString, item.OperatorName, item.DestName);
					break;
				case Quaterex.ProjectM.Config.GuildEvent.GuildEvent_SetToVP:	//	set	staff	to	vp.	
					SIKey = Group + "SetToVP";
					localizationString = LogicDataHelper.ConfigDataLoader.GetStringTableInfo(SIKey, "{0} CEO {1} Set {2} to VP").Value;
					log = string.Format(localizationString, timeString, item.OperatorName, item.DestName);
					break;
				// An unmatched event type leaves log as it was, so the line from the previous
				// event is added again, or an empty string for the first event.
				default:
					break;
			}

			// Exactly one line is added per event, in the order of the list.
			logUIParent.Add(log);
		}
	}

	private void OnCloseButtonClick(GameObject go)
	{
		if(EventOnCloseButtonClick != null)
		{
			EventOnCloseButtonClick();
		}
	}

	/// <summary>
	/// The row pool works the same way as in GuildInfoUIController: it reuses the first free row or
	/// creates a prefab child under parent.
	/// </summary>
	public T_UICtrl AllocateListItem<T_UICtrl>(GameObject prefab, GameObject parent)
			where T_UICtrl : UIControllerBase
	{
		T_UICtrl uiCtrl;
		if (ItemFreeList.Count > 0)
		{
			uiCtrl = ItemFreeList[0] as T_UICtrl;
			ItemUsedList.Add(ItemFreeList[0]);
			ItemFreeList.RemoveAt(0);
		}
		else
		{
			GameObject goNew = NGUITools.AddChild(parent, prefab);
			uiCtrl = goNew.GetComponent<T_UICtrl>();
			ItemUsedList.Add(uiCtrl as UIControllerBase);
		}
		uiCtrl.gameObject.SetActive(true);
		return uiCtrl as T_UICtrl;
	}

	/// <summary>
	/// Moves one row to the free list and hides it without clearing its event handlers.
	/// </summary>
	public void FreeListItem<T_UICtrl>(T_UICtrl uiCtrl)
		where T_UICtrl : UIControllerBase
	{
		ItemUsedList.Remove(uiCtrl as UIControllerBase);
		ItemFreeList.Add(uiCtrl as UIControllerBase);
		uiCtrl.gameObject.SetActive(false);
	}

	/// <summary>
	/// Clears every used row's context, hides it and pools it, then empties the used list after the
	/// loop.
	/// </summary>
	public void FreeAllItem<T_UICtrl>()
		where T_UICtrl : UIControllerBase
	{
		foreach (var item in ItemUsedList)
		{
			item.ClearContext();
			ItemFreeList.Add(item as UIControllerBase);
			item.gameObject.SetActive(false);
		}
		ItemUsedList.Clear();
	}
}
