/*
 * Displays a list of guild summaries as pooled item rows and relays its buttons as events: main
 * and create with no argument, search with the typed text, and join with the chosen row's guild
 * id. UpdateGuildList first returns every shown row to the pool and clears the search text. It
 * then shows the empty label, or it takes one row per entry, wires the row's join event, fills it,
 * and resets the scroll position. Rows move between two lists and are never destroyed here.
 * AllocateListItem reuses a free row before it creates a new child, and FreeAllItem clears each
 * row's handlers before it puts the row back.
 */
using UnityEngine;
using System;
using Quaterex.ProjectM.Protocol;
using System.Collections.Generic;

public class GuildInfoUIController : UIControllerBase {

	[HideInInspector]
	public event Action EventOnMainUIButtonClick;
	[HideInInspector]
	public event Action EventOnCreateGuildButtonClick;
	[HideInInspector]
	public event Action<string> EventOnSearchButtonClick;
	[HideInInspector]
    public event Action<string> EventOnGuildItemJoinButtonClick;


	[AutoBind]
	public UIButton MainUIButton;

	[AutoBind]
	public UIButton CreateGuildButton;

	[AutoBind]
	public UIButton SearchButton;

	[AutoBind]
	public UIInput SearchUIInput;


	[AutoBind]
	public UIGrid GuildItemUIRoot;

    [AutoBind]
    public UIScrollView GuildItemUIRootPanel;

	[AutoBind]
	public GameObject GuildItemUIPrefab;

	[AutoBind]
	public UILabel NoneLabel;


	/// <summary>
	/// Inactive rows waiting to be reused; ItemUsedList holds the ones currently shown, and a row
	/// sits in only one of the two.
	/// </summary>
	List<UIControllerBase> ItemFreeList = new List<UIControllerBase>();
	List<UIControllerBase> ItemUsedList = new List<UIControllerBase>();

	public void Awake()
	{
		UIEventListener.Get(MainUIButton.gameObject).onClick += OnMainUIButtonClick;
		UIEventListener.Get(CreateGuildButton.gameObject).onClick += OnCreateGuildButtonClick;
		UIEventListener.Get(SearchButton.gameObject).onClick += OnSearchButtonClick;
	}

	/// <summary>
	/// Drops outside subscribers of this panel's events only; the rows keep their handlers until
	/// FreeAllItem clears them.
	/// </summary>
	public override void ClearContext ()
	{
		EventOnMainUIButtonClick = null;
		EventOnCreateGuildButtonClick = null;
		EventOnSearchButtonClick = null;
        EventOnGuildItemJoinButtonClick = null;
	}

    /// <summary>
    /// The list must be non-null, because its Count is read without a check.
    /// </summary>
    internal void UpdateGuildList(List<ProGuildBriefInfo> proGuildBriefInfo)
    {
        // Freeing first runs ClearContext on every row, so the += below never stacks a second join
        // handler on a reused row.
        FreeAllItem<GuildItemUIController>();
        SearchUIInput.value = string.Empty;
        if (proGuildBriefInfo.Count <= 0)
        {
            // Show NoneLabel
            NoneLabel.gameObject.SetActive(true);
            return;
        }
        else
        {
            NoneLabel.gameObject.SetActive(false);
        }
        // Example: 3 entries with 5 rows in the pool reuse the first 3 free rows and leave 2 free;
        // with 1 row in the pool, 2 new children are created.
        for (int i = 0; i < proGuildBriefInfo.Count; i++)
        {
            GuildItemUIController guildItemUIController = AllocateListItem<GuildItemUIController>(GuildItemUIPrefab.gameObject, GuildItemUIRoot.gameObject);
            guildItemUIController.EventOnJoinButtonClick += guildItemUIController_EventOnJoinButtonClick;
            guildItemUIController.SetGuildItemInfo(proGuildBriefInfo[i]);
        }

        // Asks the grid to lay out its children again, because reused and new rows were just
        // activated in place.
        GuildItemUIRoot.repositionNow = true;
        
        // The scroll reset is deferred through ExcuteNextUpdate, so it runs after the grid has had
        // a chance to reposition the rows.
        ExcuteNextUpdate(delegate()
        {
            GuildItemUIRootPanel.verticalScrollBar.value = 0;
            GuildItemUIRootPanel.Scroll(1);
            GuildItemUIRootPanel.UpdateScrollbars();
        }, 1);
    }

    /// <summary>
    /// Forwards the guild id from whichever row was clicked; every row shares this one handler.
    /// </summary>
    void guildItemUIController_EventOnJoinButtonClick(string guildID)
    {
        if (EventOnGuildItemJoinButtonClick != null)
        {
            EventOnGuildItemJoinButtonClick(guildID);
        }
    }

    /// <summary>
    /// Rows go back to the pool before the panel is deactivated, so the next UpdateGuildList starts
    /// with an empty used list.
    /// </summary>
    internal void HideAndClean()
    {
        FreeAllItem<GuildItemUIController>();

        gameObject.SetActive(false);
    }

    public string GetSearchUIInputValue()
    {
        return SearchUIInput.value;
    }

    public T_UICtrl AllocateListItem<T_UICtrl>(GameObject prefab, GameObject parent)
            where T_UICtrl : UIControllerBase
    {
        T_UICtrl uiCtrl;
        // Takes the first free row; the as-cast gives null if that row is not a T_UICtrl, so the
        // pool must hold only one row type.
        if (ItemFreeList.Count > 0)
        {
            uiCtrl = ItemFreeList[0] as T_UICtrl;
            ItemUsedList.Add(ItemFreeList[0]);
            ItemFreeList.RemoveAt(0);
        }
        else
        {
            // Instantiates the prefab under parent; the prefab must carry a T_UICtrl component, or
            // GetComponent returns null.
            GameObject goNew = NGUITools.AddChild(parent, prefab);
            uiCtrl = goNew.GetComponent<T_UICtrl>();
            ItemUsedList.Add(uiCtrl as UIControllerBase);
        }
        uiCtrl.gameObject.SetActive(true);
        return uiCtrl as T_UICtrl;
    }

    /// <summary>
    /// Unlike FreeAllItem, this does not call ClearContext, so the row keeps its event handlers
    /// while it is pooled.
    /// </summary>
    public void FreeListItem<T_UICtrl>(T_UICtrl uiCtrl)
        where T_UICtrl : UIControllerBase
    {
        ItemUsedList.Remove(uiCtrl as UIControllerBase);
        ItemFreeList.Add(uiCtrl as UIControllerBase);
        uiCtrl.gameObject.SetActive(false);
    }

    public void FreeAllItem<T_UICtrl>()
        where T_UICtrl : UIControllerBase
    {
        // Every used row loses its subscribers and is hidden before it joins the free list.
        foreach (var item in ItemUsedList)
        {
            item.ClearContext();
            ItemFreeList.Add(item as UIControllerBase);
            item.gameObject.SetActive(false);
        }
        // The used list is emptied after the loop, because removing entries inside the foreach
        // would invalidate the enumerator.
        ItemUsedList.Clear();
    }

	private void OnMainUIButtonClick(GameObject go)
	{
		if(EventOnMainUIButtonClick != null)
		{
			EventOnMainUIButtonClick();
		}
	}

	private void OnCreateGuildButtonClick(GameObject go)
	{
		if(EventOnCreateGuildButtonClick != null)
		{
			EventOnCreateGuildButtonClick();
		}
	}

	/// <summary>
	/// Sends the input's current text, which may be empty; UpdateGuildList clears this text every
	/// time it runs.
	/// </summary>
	private void OnSearchButtonClick(GameObject go)
	{
		if(EventOnSearchButtonClick != null)
		{
			EventOnSearchButtonClick(SearchUIInput.value);
		}
	}

}
