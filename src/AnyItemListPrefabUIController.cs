/*
 * Drives a horizontally scrolling list that shows one of several item kinds (cards, card
 * fragments, equipment, kongfu, equip fragments, shop items, plain items and mall items) while
 * keeping only a sliding window of item controllers alive. InitWithList copies the filtered data
 * into DataItemList and creates up to InitCount controllers. Each frame, Update compares how far
 * the scroll view has moved from its start with four inspector thresholds. It then recycles
 * controllers leaving one end and creates their neighbours at the other. Controllers come from,
 * and go back to, static per-template pools chosen by matching type names, and their clicks are
 * re-raised through this controller's public events.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Quaterex.ProjectM;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.ClientLogicData;

/// <summary>
/// Item controllers live in _itemCtrlList in on-screen order, leftmost first. Each one carries
/// Index, its position in DataItemList, which Update reads to choose the neighbour to create next.
/// </summary>
public class AnyItemListPrefabUIController : UIControllerBase
{
	#region Initing
	
    [AutoBindAttribute]
    public UIScrollBar AnyItemListScrollBar;

    [AutoBindAttribute]
    public UIScrollView AnyItemListScrollView;

	/// <summary>
	/// Template objects, one per item kind. Awake hides them, and AppendItem clones them and takes
	/// their parent, local position and BoxCollider width for layout.
	/// </summary>
	[AutoBindAttribute]
	public GameObject CardListItem;

	[AutoBindAttribute]
	public GameObject CardFragmentListItem;

	[AutoBindAttribute]
	public GameObject CardExchangeListItem;
	
	[AutoBindAttribute]
	public GameObject EquipKongfuListItem;
	
	[AutoBindAttribute]
	public GameObject EquipFragmentListItem;
	
	[AutoBindAttribute]
	public GameObject EquipKongfuItemExchangeListItem;
	
	[AutoBindAttribute]
	public GameObject ItemListItem;

	[AutoBindAttribute]
	public GameObject MallListItem;
	
	/// <summary>
	/// Cached by InitWithList so that items Update creates later while scrolling get the same
	/// button name as the first batch; ClearAllItem resets it to empty.
	/// </summary>
	private string _buttonName;
	
	/// <summary>
	/// Option string that AppendCardInstanceItem scans for flag substrings; ClearAllItem sets it
	/// back to null.
	/// </summary>
	private string _storedInitParam;

	private Dictionary<string, SpriteInfo> _spriteDict;

	/// <summary>
	/// Scroll view local x captured in Awake; Update measures the current drift of the view against
	/// this value.
	/// </summary>
	private float _scrollViewStartX;

	/// <summary>
	/// Threshold set in the inspector, in scroll-view offset units; Update subtracts the current
	/// offset to turn it into a limit on item-local x.
	/// </summary>
	public float ScrollViewOffsetToRemoveHead;

	public float ScrollViewOffsetToAddHead;

	public float ScrollViewOffsetToRemoveTail;

	public float ScrollViewOffsetToAddTail;

	/// <summary>
	/// Live window of controllers, leftmost first, which Update trims and grows at both ends. A
	/// controller handed to FreeItemCtrl must also leave this list, as both Update and ClearAllItem
	/// ensure.
	/// </summary>
	public LinkedList<AnyItemListItemUIControllerBase> _itemCtrlList = new LinkedList<AnyItemListItemUIControllerBase>();

	/// <summary>
	/// Invisible card placeholders added by AppendPendingItem. They are not in _itemCtrlList, but
	/// they still count toward GetCurrCtrlListCount.
	/// </summary>
	private List<GameObject> _pandingItemList = new List<GameObject>();

	/// <summary>
	/// Every entry that passed the InitWithList filter, in order; controller Index values point
	/// into this list.
	/// </summary>
	public List<object> DataItemList = new List<object>();

	/// <summary>
	/// Parallel to DataItemList, one flag per entry, all false after InitWithList. SetSelected
	/// writes it and the append methods read it, so an item that scrolls out and back keeps its
	/// mark.
	/// </summary>
	private List<bool> _itemSelectMarkList = new List<bool>();

	/// <summary>
	/// Caps the controllers InitWithList creates, and also the add/remove steps each Update pass
	/// may take in one frame.
	/// </summary>
	private int InitCount = 10;

	/// <summary>
	/// Update removes an item only while the total, placeholders included, is above this value, so
	/// at least six remain.
	/// </summary>
	private int MinItemCount = 6;

	/// <summary>
	/// Update adds an item only while the total is below this value, so the window tops out at
	/// fifteen.
	/// </summary>
	private int MaxItemCount = 15;


	/// <summary>
	/// Hides every template so that only clones appear, then records the scroll view's starting x.
	/// Update's offset is measured from this value.
	/// </summary>
	void Awake()
	{
		CardListItem.SetActive(false);
		CardFragmentListItem.SetActive(false);
		CardExchangeListItem.SetActive(false);
		EquipKongfuListItem.SetActive(false);
		EquipFragmentListItem.SetActive(false);
		EquipKongfuItemExchangeListItem.SetActive(false);
		ItemListItem.SetActive(false);
		MallListItem.SetActive(false);

		_scrollViewStartX = AnyItemListScrollView.transform.localPosition.x;
	}
	
	#endregion
	
	#region Update
	
	/// <summary>
	/// Recycles controllers as the view scrolls. Example: start x 0 and view now at -500 gives
	/// offset -500. With ScrollViewOffsetToRemoveHead at -300, the head limit is 200, so a first
	/// item at x 100 is freed if more than six remain. Each pass stops at the first item that needs
	/// no change, or after InitCount steps.
	/// </summary>
	protected override void Update()
	{
		base.Update();
		
		float offset = AnyItemListScrollView.transform.localPosition.x - _scrollViewStartX;
		
		// Every limit is the inspector value minus the offset; for example,
		// ScrollViewOffsetToAddTail 800 with offset -500 gives 1300.
		float shouldRemoveHeadX = ScrollViewOffsetToRemoveHead - offset;
		float shouldAddHeadX = ScrollViewOffsetToAddHead - offset;
		float shouldRemoveTailX = ScrollViewOffsetToRemoveTail - offset;
		float shouldAddTailX = ScrollViewOffsetToAddTail - offset;
		
		// Head pass. Each step re-reads the current first node, which after a prepend is the new
		// item, so several items can be added or removed in one frame.
		for (int i = 0; i < InitCount; ++i)
		{
			var varNode = _itemCtrlList.First;
			if (varNode == null) break;
			
			AnyItemListItemUIControllerBase ctrl = varNode.Value;

            // The item has passed the left limit, so it is dropped and pooled, unless only six or
            // fewer are left.
            if (ctrl.transform.localPosition.x < shouldRemoveHeadX)
            {
                if (GetCurrCtrlListCount() > MinItemCount)
                {
                    _itemCtrlList.RemoveFirst();
					FreeItemCtrl(ctrl);
                }
                else break;
            }
            else if (ctrl.transform.localPosition.x > shouldAddHeadX && ctrl.transform.localPosition.x < shouldAddTailX)
            {
                // The first item sits inside the add band, leaving room to its left. The previous
                // data entry is prepended, stopping at the window cap or at data index 0.
                if (GetCurrCtrlListCount() < MaxItemCount)
                {
                    int ind = ctrl.Index - 1;
                    if (ind >= 0)
                    {
                        // Prepends the entry; AppendItem places it one stride left of the current
                        // first item.
                        AppendAndInitItem(DataItemList[ind], ind, _spriteDict, _buttonName, true, _storedInitParam);
                    }
                    else break;
                }
                else break;
            }
			else break;
		}
		
		// Tail pass mirrors the head pass on the last node. It removes items past the right limit
		// and appends Index + 1 until the end of DataItemList.
		for (int i = 0; i < InitCount; ++i)
		{
			var varNode = _itemCtrlList.Last;
			if (varNode == null) break;
			
			AnyItemListItemUIControllerBase ctrl = varNode.Value;
			
            if (ctrl.transform.localPosition.x > shouldRemoveTailX)
            {
                if (GetCurrCtrlListCount() > MinItemCount)
                {
                    _itemCtrlList.RemoveLast();
					FreeItemCtrl(ctrl);
                }
                else break;
            }
            else if (ctrl.transform.localPosition.x < shouldAddTailX && ctrl.transform.localPosition.x > shouldAddHeadX)
            {
                if (GetCurrCtrlListCount() < MaxItemCount)
                {
                    // With isInFrontOfList false the new controller joins the end, so the next
                    // step examines it as the last item.
                    int ind = ctrl.Index + 1;
                    if (ind < DataItemList.Count)
                    {
                        AppendAndInitItem(DataItemList[ind], ind, _spriteDict, _buttonName, false, _storedInitParam);
                    }
                    else break;
                }
                else break;
            }
			else break;
		}
	}
	
	#endregion
	
	#region Common
	
	/// <summary>
	/// Rebuilds the list from itemList. With keepScrollPosition false, it creates controllers for
	/// entries 0 onward until the count reaches InitCount and queues scroll resets. With true, it
	/// recreates one controller per index that was on screen and puts each back at its old
	/// position. Selection marks are cleared in both cases.
	/// </summary>
	public void InitWithList<ItemType>(List<ItemType> itemList, Dictionary<string, SpriteInfo> spriteDict, string buttonName, bool keepScrollPosition = false, Func<ItemType, bool> filter = null, string param = null)
	{
		Debug.Log("AnyItemListPrefabUIController::InitWithList " + itemList.Count);

		// The snapshot must be taken before ClearAllItem, which frees every controller and empties
		// _itemCtrlList.
		var keepInfoList = new List<KeyValuePair<int, Vector3>>();

		if (keepScrollPosition)
		{
			var node = _itemCtrlList.First;
			while(node != null)
			{
				AnyItemListItemUIControllerBase ctrl = node.Value;
				// Saved by index, not by item identity. If the new list differs, the restored slot
				// shows whatever entry now holds that index.
				keepInfoList.Add(new KeyValuePair<int, Vector3>(ctrl.Index, ctrl.transform.localPosition));
				node = node.Next;
			}
		}

		ClearAllItem();

		// Generate DataItemList
		foreach (var item in itemList)
		{
			// A null filter keeps every entry. DataItemList indices are counted after filtering,
			// so they can differ from positions in itemList.
			if (filter == null || filter(item))
			{
				DataItemList.Add(item);
				// Keeps _itemSelectMarkList the same length as DataItemList, since the append
				// methods index both with the same value.
				_itemSelectMarkList.Add(false);
			}
		}
		// Stored after ClearAllItem, because that call resets these fields.
		_spriteDict = spriteDict;
		_buttonName = buttonName;
		_storedInitParam = param;
		
		if (!keepScrollPosition)
		{
            for (int i = 0; i < DataItemList.Count; i++)
			{
                object item = DataItemList[i];
				
				// No placeholders exist at this point because ClearAllItem removed them, so this
				// counts only created controllers.
				if (GetCurrCtrlListCount() == InitCount) break;
				
				string param1 = _storedInitParam;
                AppendAndInitItem(item, i, spriteDict, buttonName, false, param1);
                // Queued once per created item through ExcuteNextUpdate. Each queued call resets
                // the scroll view's position later, not here.
                ExcuteNextUpdate(() =>
				{
					AnyItemListScrollView.ResetPosition();
				}, 1ul);
			}
		}
		else
		{
			foreach(var keepInfo in keepInfoList)
			{
				// Indices beyond the new, possibly shorter, DataItemList are dropped.
				if (keepInfo.Key < DataItemList.Count)
				{
					object item = DataItemList[keepInfo.Key];
					string param1 = _storedInitParam;
					AnyItemListItemUIControllerBase ctrl = AppendAndInitItem(item, keepInfo.Key, spriteDict, buttonName, false, param1);
					// Replaces the x that AppendItem computed, restoring the old layout slot.
					ctrl.transform.localPosition = keepInfo.Value;
				}
			}
		}
		// With fewer than five controllers, one invisible card placeholder is added.
		if (GetCurrCtrlListCount() < 5) AppendPendingItem();
	}

	/// <summary>
	/// Dispatches on the simple name of the runtime type, so only these exact classes match; any
	/// other type logs an error and returns null. Only the card path receives param, and the shop,
	/// item and mall paths ignore buttonName.
	/// </summary>
	private AnyItemListItemUIControllerBase AppendAndInitItem(object item, int index, Dictionary<string, SpriteInfo> spriteDict, string buttonName, bool isInFrontOfList = false, string param = null)
	{
		AnyItemListItemUIControllerBase ctrl;
		switch (item.GetType().Name)
		{
		case "ClientCardInfo":
			ctrl = AppendCardInstanceItem(index, item as ClientCardInfo, spriteDict, buttonName, isInFrontOfList, param);
			break;
		case "ClientCardFragmentInfo":
			ctrl = AppendCardFragmentItem(index, item as ClientCardFragmentInfo, spriteDict, buttonName, isInFrontOfList);
			break;
		case "ClientEquipInfo":
			ctrl = AppendEquipInstanceItem(index, item as ClientEquipInfo, spriteDict, buttonName, isInFrontOfList);
			break;
		case "ClientEquipFragmentInfo":
			ctrl = AppendEquipFragmentItem(index, item as ClientEquipFragmentInfo, spriteDict, buttonName, isInFrontOfList);
			break;
		case "ClientKongfuInfo":
			ctrl = AppendKongfuInstanceItem(index, item as ClientKongfuInfo, spriteDict, buttonName, isInFrontOfList);
			break;
		case "ClientShopItemInfo":
			ctrl = AppendShopItem(index, item as ClientShopItemInfo, spriteDict, isInFrontOfList);
			break;
		case "ClientItemInfo":
			ctrl = AppendItemInfoItem(index, item as ClientItemInfo, spriteDict, isInFrontOfList);
			break;
		case "ClientMallItemInfo" :
			ctrl = AppendMallItemInfo(index, item as ClientMallItemInfo, spriteDict, isInFrontOfList);
			break;
		default:
			Debug.LogError("unknown ItemType");
			ctrl = null;
			break;
		}

		return ctrl;
	}	
	
	/// <summary>
	/// Refreshes controllers already on screen from new data, matching each kind by its key.
	/// Entries with no live controller are skipped, and DataItemList is not changed. Kongfu, equip
	/// fragment and mall entries fall to default and are ignored.
	/// </summary>
	internal void UpdateListItemData<ItemType>(List<ItemType> itemList)
	{
		foreach (var item in itemList)
		{
			switch (item.GetType().Name)
			{
			case "ClientCardInfo":
				// The (object) cast lets the generic item be converted with as.
				UpdateCardInstanceItem((object)item as ClientCardInfo);
				break;
			case "ClientCardFragmentInfo":
				UpdateCardFragmentItem((object)item as ClientCardFragmentInfo);
				break;
			case "ClientShopItemInfo":
				UpdateShopItem((object)item as ClientShopItemInfo);
				break;
			case "ClientEquipInfo":
				UpdateEquipInstanceItem((object)item as ClientEquipInfo);
				break;
			case "ClientItemInfo":
				UpdateItemInfoItem((object)item as ClientItemInfo);
				break;
			default:
				break;
			}
		}
	}
	
	/// <summary>
	/// Takes a pooled object or a fresh clone of the template for ItemType, puts it under the
	/// template's parent and places it. It reads the count before the caller adds the new
	/// controller to _itemCtrlList, so callers add the controller only after this returns. Returns
	/// null for unlisted types.
	/// </summary>
	private GameObject AppendItem<ItemType>(bool forceCardItem = false, bool isInfrontOfList = false)
	{
		GameObject goPrefab;
		List<GameObject> itemPool;
		// ClientEquipInfo and ClientKongfuInfo share one template and one pool; shop items split
		// on forceCardItem.
		switch (typeof(ItemType).Name)
		{
		case "ClientCardInfo":			
			goPrefab = CardListItem;
			itemPool = CardItemPool;
			break;
		case "ClientCardFragmentInfo":
			goPrefab = CardFragmentListItem;
			itemPool = CardFragmentItemPool;
			break;
		case "ClientEquipInfo":
			goPrefab = EquipKongfuListItem;
			itemPool = EquipKongfuItemPool;
			break;
		case "ClientKongfuInfo":
			goPrefab = EquipKongfuListItem;
			itemPool = EquipKongfuItemPool;
			break;
		case "ClientEquipFragmentInfo":
			goPrefab = EquipFragmentListItem;
			itemPool = EquipFragmentItemPool;
			break;
		case "ClientShopItemInfo" :
			if (forceCardItem)
			{
				goPrefab = CardExchangeListItem;
				itemPool = CardExchangeItemPool;
			}
			else
			{
				goPrefab = EquipKongfuItemExchangeListItem;
				itemPool = EquipKongfuExchangeItemPool;
			}
			break;
		case "ClientItemInfo" :
			goPrefab = ItemListItem;
			itemPool = ItemListItemPool;
			break;
		case "ClientMallItemInfo":
			goPrefab = MallListItem;
			itemPool = MallItemPool;
			break;
		default:
			return (null);
		}

		int itemCnt = GetCurrCtrlListCount();
		// Layout is anchored on the first live controller, or on the template when nothing is
		// counted yet.
		float firX = itemCnt == 0 ? goPrefab.transform.localPosition.x : _itemCtrlList.First.Value.transform.localPosition.x;

		GameObject objItem = null;
		// Reuses the most recently pooled object when one exists.
		if (itemPool.Count != 0) 
		{
			objItem = itemPool[itemPool.Count - 1];
			itemPool.RemoveAt(itemPool.Count - 1);
		}
		else
		{
			objItem = UnityEngine.Object.Instantiate(goPrefab) as GameObject;
		}
		// Pooled objects sit under the pool dummy, so each object is moved back beside the
		// template.
		objItem.transform.parent = goPrefab.transform.parent;

		Vector3 newPos = goPrefab.transform.localPosition;
		if (!isInfrontOfList)
		{
			// Appending at the end: the stride is the collider width plus a 10-unit gap, counted
			// from the first item. Example: first item at x 0, width 200 and three counted items
			// (placeholders included) give 3 * 210 = 630.
			newPos.x = firX + itemCnt * (goPrefab.GetComponent<BoxCollider>().size.x + 10);
		}
		else
		{
			// Prepending: one stride to the left of the current first item.
			newPos.x = firX - (goPrefab.GetComponent<BoxCollider>().size.x + 10);
		}
		objItem.transform.localPosition = newPos;
		// Assigning transform.parent keeps the world transform in Unity, so the local scale is
		// reset to one after the parent changes.
		objItem.transform.localScale = Vector3.one;
		objItem.SetActive (true);
		
		Debug.Log (string.Format("AppendItem firX={0} lc={1} x={2} front={3}", firX, itemCnt, newPos.x, isInfrontOfList));

		return (objItem);
	}
	
	/// <summary>
	/// Searches only live controllers, not DataItemList, so an item scrolled out of the window
	/// returns null. Id 0 returns null at once.
	/// </summary>
	public CardListItemUIController GetCardCtrlByInstanceId(UInt64 cardInstanceId)
	{
		if (cardInstanceId == 0)
			return (null);
			
		foreach(var item in _itemCtrlList)
		{
			CardListItemUIController ctrl = item as CardListItemUIController;
            if (ctrl != null && ctrl.CardInstanceId == cardInstanceId) return ctrl;
		}
		
		return (null);
	}
	
	/// <summary>
	/// Returns the first live card fragment controller with this CardId, or null.
	/// </summary>
	private CardFragmentListItemUIController GetCardFragmentCtrlByCardId(int cardId)
	{
		foreach(var item in _itemCtrlList)
		{
			CardFragmentListItemUIController ctrl = item as CardFragmentListItemUIController;
            if (ctrl != null && ctrl.CardId == cardId) return ctrl;
		}
		
		return (null);
	}
	
	#endregion		

	#region Card	
		
	/// <summary>
	/// Order matters here. AppendItem must see the list without the new controller, and Index is
	/// set before the controller is initialised. Flags in param are matched as substrings, so one
	/// string can carry several of them.
	/// </summary>
	private CardListItemUIController AppendCardInstanceItem(int index, ClientCardInfo cardInfo, Dictionary<string, SpriteInfo> spriteDict, string buttonName, bool isInFrontOfList = false, string param = null)
	{
		if (cardInfo == null)
			return (null);
		
		Debug.Log ("AnyItemListPrefabUIController::AppendCardItem " + cardInfo.CardName);
		GameObject objItem = AppendItem<ClientCardInfo>(false, isInFrontOfList);
		CardListItemUIController ctrl = objItem.GetComponent<CardListItemUIController>();
		if (!isInFrontOfList) 
		{
			_itemCtrlList.AddLast(ctrl);
		}
		else
		{
			_itemCtrlList.AddFirst(ctrl);
		}
		ctrl.Index = index;
		ctrl.InitWithCardInstance(cardInfo, spriteDict, buttonName);
		// Restores the selection from _itemSelectMarkList, so a recreated card shows the same mark
		// as before.
		if (_itemSelectMarkList[index])
			ctrl.SetMark("Selected");
		else
			ctrl.SetMark(string.Empty);
		if (!string.IsNullOrEmpty(param))
		{
			if (param.Contains("NoInBattleTeamMark"))
				ctrl.SetInBattleTeam(false);
			if (param.Contains("ShowAccompanySkillInfo"))
				ctrl.SetAccompanySkillInfoPartState(true);
			if (param.Contains("NoAccompanyMasterInfo"))
				ctrl.SetAccompanyTagState(false, null);
		}
		// These handlers forward to this controller's public events through the On... methods
		// below.
		ctrl.EventOnCardPictureSpriteClick += OnCardPictureSpriteClick;
		ctrl.EventOnJoinBattleTeamButtonClick += OnCardJoinBattleTeamButtonClick;
		ctrl.EventOnSelectButtonClick += OnCardSelectButtonClick;
		ctrl.EventOnTrainingButtonClick += OnCardTrainingButtonClick;
		ctrl.EventOnAccompanySkillInfoButtonClick += OnCardAccompanySkillInfoButtonClick;

		return (ctrl);
	}
	
	/// <summary>
	/// After the data refresh, the mark is reapplied from _itemSelectMarkList using the
	/// controller's Index.
	/// </summary>
	private void UpdateCardInstanceItem(ClientCardInfo clientCardInfo)
	{
		CardListItemUIController ctrl = GetCardCtrlByInstanceId(clientCardInfo.CardInstanceId);
		if (ctrl != null)
		{
			ctrl.UpdateWithCardInstanceItem(clientCardInfo);			
			ctrl.SetMark(_itemSelectMarkList[ctrl.Index] ? "Selected" : string.Empty);
		}
	}
	
	
	/// <summary>
	/// Card fragments carry no selection mark and do not use buttonName.
	/// </summary>
	private CardFragmentListItemUIController AppendCardFragmentItem(int index, ClientCardFragmentInfo cardFragmentInfo, Dictionary<string, SpriteInfo> spriteDict, string buttonName, bool isInFrontOfList = false)
	{
		if (cardFragmentInfo == null)
			return (null);

		Debug.Log(string.Format("AnyItemListPrefabUIController::AppendCardFragmentItem index={0} {1}", index, cardFragmentInfo.CardName));
		GameObject objItem = AppendItem<ClientCardFragmentInfo>(false, isInFrontOfList);
		CardFragmentListItemUIController ctrl = objItem.GetComponent<CardFragmentListItemUIController>();
		if (!isInFrontOfList) 
		{
			_itemCtrlList.AddLast(ctrl);
		}
		else
		{
			_itemCtrlList.AddFirst(ctrl);
		}
		ctrl.Index = index;
		ctrl.InitWithCardFragment(cardFragmentInfo, spriteDict);
		ctrl.EventOnCardPictureSpriteClick += OnCardFragmentPictureSpriteClick;
		ctrl.EventOnCombineButtonClick += OnCardFragmentCombineButtonClick;
		ctrl.EventOnLookForDropButtonClick += OnCardFragmentLookForDropButtonClick;
		return (ctrl);
	}
	
	/// <summary>
	/// Matched by CardId, so only the first live fragment with that id is refreshed.
	/// </summary>
	private void UpdateCardFragmentItem(ClientCardFragmentInfo cardFragmentInfo)
	{
		CardFragmentListItemUIController ctrl = GetCardFragmentCtrlByCardId(cardFragmentInfo.CardId);
		if (ctrl != null)
		{
			ctrl.UpdateWithCardFragmentItem(cardFragmentInfo);
		}
	}
	
	#endregion
	
	#region Equip & Kongfu
	/// <summary>
	/// Follows the same steps as the card path; equipment carries a selection mark but takes no
	/// option string.
	/// </summary>
	private EquipKongfuListItemUIController AppendEquipInstanceItem(int index, ClientEquipInfo equipInfo, Dictionary<string, SpriteInfo> spriteDict, string buttonName, bool isInFrontOfList = false)
	{
		if (equipInfo == null)
			return (null);

		Debug.Log ("AnyItemListPrefabUIController::AppendEquipInstanceItem " + equipInfo.ConfEquipInfo.Name);
		GameObject objItem = AppendItem<ClientEquipInfo>(false, isInFrontOfList);
		EquipKongfuListItemUIController ctrl = objItem.GetComponent<EquipKongfuListItemUIController>();
		if (!isInFrontOfList) 
		{
			_itemCtrlList.AddLast(ctrl);
		}
		else
		{
			_itemCtrlList.AddFirst(ctrl);
		}
		ctrl.Index = index;
		ctrl.InitWithEquipInstance(equipInfo, spriteDict, buttonName);
		if (_itemSelectMarkList[index])
			ctrl.SetMark("Selected");
		else
			ctrl.SetMark(string.Empty);
		ctrl.EventOnIconSpriteClick += OnEquipKongfuIconSpriteClick;
		ctrl.EventOnEquipButtonClick += OnEquipKongfuSetEquipButtonClick;
		ctrl.EventOnEquipEnhanceButtonClick += OnEquipEnhanceButtonClick;
		ctrl.EventOnSelectButtonClick += OnEquipKongfuSelectButtonClick;
		return (ctrl);
	}
	
	private void UpdateEquipInstanceItem(ClientEquipInfo clientEquipInfo)
	{
		// Only a live controller with this InstanceId is refreshed.
		EquipKongfuListItemUIController ctrl = GetEquipCtrlByInstanceId(clientEquipInfo.InstanceId);
		if (ctrl != null)
		{
			ctrl.UpdateWithEquipInstanceItem(clientEquipInfo);			
			ctrl.SetMark(_itemSelectMarkList[ctrl.Index] ? "Selected" : string.Empty);
		}
	}
		
	/// <summary>
	/// Linear scan over live controllers. Kongfu entries use the same controller class, so this
	/// finds them too.
	/// </summary>
	public EquipKongfuListItemUIController GetEquipCtrlByInstanceId(UInt64 instanceId)
	{
		if (instanceId == 0)
			return (null);
			
		foreach(var item in _itemCtrlList)
		{
			EquipKongfuListItemUIController ctrl = item as EquipKongfuListItemUIController;
            if (ctrl != null && ctrl.InstanceId == instanceId) return ctrl;
		}
		
		return (null);
	}
	
	/// <summary>
	/// Equip fragments use their own template and pool and, like card fragments, carry no selection
	/// mark.
	/// </summary>
	private EquipFragmentListItemUIController AppendEquipFragmentItem(int index, ClientEquipFragmentInfo equipFragmentInfo, Dictionary<string, SpriteInfo> spriteDict, string buttonName, bool isInFrontOfList = false)
	{
		if (equipFragmentInfo == null)
			return (null);

		Debug.Log ("AnyItemListPrefabUIController::AppendEquipInstanceItem " + equipFragmentInfo.ConfEquipInfo.Name);
		GameObject objItem = AppendItem<ClientEquipFragmentInfo>(false, isInFrontOfList);
		EquipFragmentListItemUIController ctrl = objItem.GetComponent<EquipFragmentListItemUIController>();
		if (!isInFrontOfList) 
		{
			_itemCtrlList.AddLast(ctrl);
		}
		else
		{
			_itemCtrlList.AddFirst(ctrl);
		}
		ctrl.Index = index;
		ctrl.InitWithEquipFragment(equipFragmentInfo, spriteDict);
		ctrl.EventOnIconSpriteClick += OnEquipFragmentIconSpriteClick;
		ctrl.EventOnCombineButtonClick += OnEquipFragmentCombineButtonClick;
		ctrl.EventOnLookForDropButtonClick += OnEquipFragmentLookForDropButtonClick;
		return (ctrl);
	}
	
	/// <summary>
	/// Shares EquipKongfuListItemUIController and its pool with equipment. It differs in the init
	/// call and in subscribing the kongfu enhance event instead of the equip one.
	/// </summary>
	private EquipKongfuListItemUIController AppendKongfuInstanceItem(int index, ClientKongfuInfo kongfuInfo, Dictionary<string, SpriteInfo> spriteDict, string buttonName, bool isInFrontOfList = false)
	{
		if (kongfuInfo == null)
			return (null);

		Debug.Log ("AnyItemListPrefabUIController::AppendKongfuInstanceItem " + kongfuInfo.ConfKongfuInfo.Name);
		GameObject objItem = AppendItem<ClientKongfuInfo>(false, isInFrontOfList);
		EquipKongfuListItemUIController ctrl = objItem.GetComponent<EquipKongfuListItemUIController>();
		if (!isInFrontOfList) 
		{
			_itemCtrlList.AddLast(ctrl);
		}
		else
		{
			_itemCtrlList.AddFirst(ctrl);
		}
		ctrl.Index = index;
		ctrl.InitWithKongfuInstance(kongfuInfo, spriteDict, buttonName);
		if (_itemSelectMarkList[index])
			ctrl.SetMark("Selected");
		else
			ctrl.SetMark(string.Empty);
		ctrl.EventOnIconSpriteClick += OnEquipKongfuIconSpriteClick;
		ctrl.EventOnEquipButtonClick += OnEquipKongfuSetEquipButtonClick;
		ctrl.EventOnKongfuEnhanceButtonClick += OnKongfuEnhanceButtonClick;
		ctrl.EventOnSelectButtonClick += OnEquipKongfuSelectButtonClick;
		return (ctrl);
	}
	
	/// <summary>
	/// Equipment and kongfu controllers are the same class, keyed by InstanceId, so the equip
	/// lookup serves both.
	/// </summary>
	public EquipKongfuListItemUIController GetKongfuCtrlByInstanceId(UInt64 instanceId)
	{
		return (GetEquipCtrlByInstanceId(instanceId));
	}
	#endregion
	
	#region Item
	/// <summary>
	/// Plain items take no selection mark, button name or option string.
	/// </summary>
	private ItemListItemUIController AppendItemInfoItem(int index, ClientItemInfo itemInfo, Dictionary<string, SpriteInfo> spriteDict, bool isInFrontOfList = false)
	{
		if (itemInfo == null)
			return (null);

		Debug.Log ("AnyItemListPrefabUIController::AppendItemInfoItem " + itemInfo.confItem.Name);
		GameObject objItem = AppendItem<ClientItemInfo>(false, isInFrontOfList);
		ItemListItemUIController ctrl = objItem.GetComponent<ItemListItemUIController>();
		if (!isInFrontOfList) 
		{
			_itemCtrlList.AddLast(ctrl);
		}
		else
		{
			_itemCtrlList.AddFirst(ctrl);
		}
		ctrl.Index = index;
		ctrl.InitWithItemInfo(itemInfo, spriteDict);
		ctrl.EventOnIconSpriteClick += OnItemIconSpriteClick;
		ctrl.EventOnItemUseButtonClick += OnItemUseButtonClick;
		return (ctrl);
	}
	
		/// <summary>
		/// Mall items have no refresh path in UpdateListItemData.
		/// </summary>
		private MallListItemUIController AppendMallItemInfo(int index, ClientMallItemInfo itemInfo, Dictionary<string, SpriteInfo> spriteDict, bool isInFrontOfList = false)
	{
		if (itemInfo == null)
			return (null);

		Debug.Log ("AnyItemListPrefabUIController::AppendItemInfoItem " + itemInfo.Name);
		GameObject objItem = AppendItem<ClientMallItemInfo>(false, isInFrontOfList);
		var ctrl = objItem.GetComponent<MallListItemUIController>();
		if (!isInFrontOfList) 
		{
			_itemCtrlList.AddLast(ctrl);
		}
		else
		{
			_itemCtrlList.AddFirst(ctrl);
		}
		ctrl.Index = index;
		ctrl.InitWithItemInfo(itemInfo, spriteDict);
		ctrl.EventOnIconSpriteClick += OnMallItemIconSpriteClick;
		ctrl.EventOnMallBuyButtonClick += OnMallItemUseButtonClick;
		return (ctrl);
	}


	private void UpdateItemInfoItem(ClientItemInfo itemInfo)
	{
		// Matched on the config item ID, so entries that share a config ID all map to the first
		// live controller found.
		ItemListItemUIController ctrl = GetItemCtrlByItemId(itemInfo.confItem.ID);
		if (ctrl != null)
		{
			ctrl.UpdateWithItemInfo(itemInfo);			
		}
	}

	private ItemListItemUIController GetItemCtrlByItemId(int itemId)
	{
		foreach(var item in _itemCtrlList)
		{
			ItemListItemUIController ctrl = item as ItemListItemUIController;
            if (ctrl != null && ctrl.ItemId == itemId) return ctrl;
		}
		
		return (null);
	}
	#endregion
	
	#region Shop
	/// <summary>
	/// Public, unlike the other append methods. IsCard selects the card exchange template when true
	/// and the EquipKongfuItemExchangeListItem template otherwise, passed to AppendItem as
	/// forceCardItem.
	/// </summary>
	public AnyItemListItemUIControllerBase AppendShopItem(int index, ClientShopItemInfo shopItemInfo, Dictionary<string, SpriteInfo> spriteDict, bool isInFrontOfList = false)
	{
		if (shopItemInfo == null)
			return (null);
			
		Debug.Log("AnyItemListPrefabUIController::AppendShopItem " + shopItemInfo.Name);
		if (shopItemInfo.IsCard())
		{
			GameObject objItem = AppendItem<ClientShopItemInfo>(true, isInFrontOfList);
			CardExchangeListItemUIController ctrl = objItem.GetComponent<CardExchangeListItemUIController>();
			if (!isInFrontOfList) 
			{
				_itemCtrlList.AddLast(ctrl);
			}
			else
			{
				_itemCtrlList.AddFirst(ctrl);
			}
			ctrl.Index = index;
			ctrl.InitWithCardShopItem(shopItemInfo, spriteDict);
			ctrl.EventOnCardPictureSpriteClick += OnCardExchangePictureSpriteClick;
			ctrl.EventOnExchangeButtonClick += OnCardExchangeButtonClick;

			return (ctrl);
		}
		else
		{
			GameObject objItem = AppendItem<ClientShopItemInfo>(false, isInFrontOfList);
			EquipKongfuItemExchangeListItemUIController ctrl = objItem.GetComponent<EquipKongfuItemExchangeListItemUIController>();
			if (!isInFrontOfList) 
			{
				_itemCtrlList.AddLast(ctrl);
			}
			else
			{
				_itemCtrlList.AddFirst(ctrl);
			}
			ctrl.Index = index;
			ctrl.InitWithCardShopItem(shopItemInfo, spriteDict);
			ctrl.EventOnIconSpriteClick += OnEquipKongfuItemExchangeIconSpriteClick;
			ctrl.EventOnExchangeButtonClick += OnEquipKongfuItemExchangeButtonClick;

			return (ctrl);
		}
	}
	
	private void UpdateShopItem(ClientShopItemInfo shopItemInfo)
	{
		if (shopItemInfo == null)
			return;
			
		Debug.Log ("AnyItemListPrefabUIController::UpdateShopItem " + shopItemInfo.Name);
		// IsCard is checked again to pick the matching controller class and lookup.
		if (shopItemInfo.IsCard())
		{
			CardExchangeListItemUIController ctrl = GetCardCtrlByShopItemId(shopItemInfo.ShopItemId);
			if (ctrl != null)
			{
				ctrl.UpdateWithShopItem(shopItemInfo);			
			}
		}
		else
		{
			EquipKongfuItemExchangeListItemUIController ctrl = GetItemCtrlByShopItemId(shopItemInfo.ShopItemId);
			if (ctrl != null)
			{
				ctrl.UpdateWithShopItem(shopItemInfo);			
			}
		}
	}
	
	/// <summary>
	/// Controllers whose ShopItemInfo is still null are skipped instead of being dereferenced.
	/// </summary>
	private EquipKongfuItemExchangeListItemUIController GetItemCtrlByShopItemId(int shopItemId)
	{
		foreach(var item in _itemCtrlList)
		{
			EquipKongfuItemExchangeListItemUIController ctrl = item as EquipKongfuItemExchangeListItemUIController;
            if (ctrl != null && ctrl.ShopItemInfo != null && ctrl.ShopItemInfo.ShopItemId == shopItemId) return ctrl;
		}
		
		return (null);
	}
		
	private CardExchangeListItemUIController GetCardCtrlByShopItemId(int shopItemId)
	{
		foreach(var item in _itemCtrlList)
		{
			var ctrl = item as CardExchangeListItemUIController;
			if (ctrl != null && ctrl.ShopItemInfo != null && ctrl.ShopItemInfo.ShopItemId == shopItemId)
                return ctrl;
		}
		
		return (null);
	}
	#endregion
	
	/// <summary>
	/// Adds a card object at alpha 0, 640 units right of the card template, and tracks it only in
	/// _pandingItemList. It raises GetCurrCtrlListCount, which moves where AppendItem places
	/// appended items and affects Update's caps. ClearPandingItems later frees it back to the card
	/// pool.
	/// </summary>
	private void AppendPendingItem()
	{
		GameObject objItem = null;
		if (CardItemPool.Count != 0) 
		{
			objItem = CardItemPool[CardItemPool.Count - 1];
			CardItemPool.RemoveAt(CardItemPool.Count - 1);
		}
		else
		{
			objItem = UnityEngine.Object.Instantiate(CardListItem.gameObject) as GameObject;
		}
		objItem.transform.parent = CardListItem.transform.parent;

		Vector3 newPos = CardListItem.transform.localPosition;
		newPos.x += 640;
		objItem.transform.localPosition = newPos;
		objItem.transform.localScale = Vector3.one;
		objItem.SetActive (true);
		
		CardListItemUIController ctrl = objItem.GetComponent<CardListItemUIController>();
		ctrl.SetAlpha(0);
		_pandingItemList.Add(objItem);
	}
	
	/// <summary>
	/// Returns a controller's object to the static pool for its exact runtime class: it clears the
	/// controller, hides it and parks it under the scene manager's pool dummy. Unknown classes fall
	/// through and stay active. It never touches _itemCtrlList, so the caller removes the node.
	/// </summary>
	private void FreeItemCtrl<ItemCtrlType>(ItemCtrlType fctrl)
	{
		switch (fctrl.GetType().Name)
		{
		case "CardListItemUIController":			
			CardListItemUIController cardCtrl = (object)fctrl as CardListItemUIController;
			Debug.Log(string.Format("FreeItemCtrl index={0} {1}", cardCtrl.Index, cardCtrl.NameLabel.text));
			cardCtrl.ClearContext();
			cardCtrl.gameObject.SetActive(false);
			cardCtrl.gameObject.transform.parent = SceneManager.instance.UIObjectPoolDummy.transform;
			CardItemPool.Add(cardCtrl.gameObject);
			break;
		case "CardFragmentListItemUIController":
			CardFragmentListItemUIController cardFragCtrl = (object)fctrl as CardFragmentListItemUIController;
			cardFragCtrl.ClearContext();
			cardFragCtrl.gameObject.SetActive(false);
			cardFragCtrl.gameObject.transform.parent = SceneManager.instance.UIObjectPoolDummy.transform;
			CardFragmentItemPool.Add(cardFragCtrl.gameObject);
			break;
		case "CardExchangeListItemUIController":
			CardExchangeListItemUIController exchangeCtrl = (object)fctrl as CardExchangeListItemUIController;
			exchangeCtrl.ClearContext();
			exchangeCtrl.gameObject.SetActive(false);
			exchangeCtrl.gameObject.transform.parent = SceneManager.instance.UIObjectPoolDummy.transform;
			CardExchangeItemPool.Add(exchangeCtrl.gameObject);
			break;
		case "EquipKongfuListItemUIController":
			EquipKongfuListItemUIController ekCtrl = (object)fctrl as EquipKongfuListItemUIController;
			ekCtrl.ClearContext();
			ekCtrl.gameObject.SetActive(false);
			ekCtrl.gameObject.transform.parent = SceneManager.instance.UIObjectPoolDummy.transform;
			EquipKongfuItemPool.Add(ekCtrl.gameObject);
			break;
		case "EquipFragmentListItemUIController":
			EquipFragmentListItemUIController efCtrl = (object)fctrl as EquipFragmentListItemUIController;
			efCtrl.ClearContext();
			efCtrl.gameObject.SetActive(false);
			efCtrl.gameObject.transform.parent = SceneManager.instance.UIObjectPoolDummy.transform;
			EquipFragmentItemPool.Add(efCtrl.gameObject);
			break;
		case "EquipKongfuItemExchangeListItemUIController":
			EquipKongfuItemExchangeListItemUIController eekCtrl = (object)fctrl as EquipKongfuItemExchangeListItemUIController;
			eekCtrl.ClearContext();
			eekCtrl.gameObject.SetActive(false);
			eekCtrl.gameObject.transform.parent = SceneManager.instance.UIObjectPoolDummy.transform;
			EquipKongfuExchangeItemPool.Add(eekCtrl.gameObject);
			break;
		case "ItemListItemUIController":
			ItemListItemUIController itemCtrl = (object)fctrl as ItemListItemUIController;
			itemCtrl.ClearContext();
			itemCtrl.gameObject.SetActive(false);
			itemCtrl.gameObject.transform.parent = SceneManager.instance.UIObjectPoolDummy.transform;
			ItemListItemPool.Add(itemCtrl.gameObject);
			break;
		case "MallListItemUIController":
			MallListItemUIController mallCtrl = (object)fctrl as MallListItemUIController;
		    mallCtrl.ClearContext();
			mallCtrl.gameObject.SetActive(false);
			mallCtrl.gameObject.transform.parent = SceneManager.instance.UIObjectPoolDummy.transform;
			MallItemPool.Add(mallCtrl.gameObject);
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// Finds the first DataItemList entry with this id and stores the flag, so the mark survives
	/// recycling. It also updates the live controller when one is on screen. Types other than card,
	/// equip and kongfu, or an id not in the list, change nothing.
	/// </summary>
	internal void SetSelected<ItemType>(UInt64 id, bool isSelected)
	{
		switch (typeof(ItemType).Name)
		{
		case "ClientCardInfo":
			for (int i = 0; i < DataItemList.Count; ++i)
			{
				ClientCardInfo item = DataItemList[i] as ClientCardInfo;
				if (item != null && item.CardInstanceId == id)
				{
					_itemSelectMarkList[i] = isSelected;
					CardListItemUIController ctrl = GetCardCtrlByInstanceId(id);
					if (ctrl != null)
					{
						if (isSelected)
							ctrl.SetMark("Selected");
						else
							ctrl.SetMark(string.Empty);
					}
					break;
				}
			}
			break;
		case "ClientEquipInfo":
			for (int i = 0; i < DataItemList.Count; ++i)
			{
				ClientEquipInfo item = DataItemList[i] as ClientEquipInfo;
				if (item != null && item.InstanceId == id)
				{
					_itemSelectMarkList[i] = isSelected;
					EquipKongfuListItemUIController ctrl = GetEquipCtrlByInstanceId(id);
					if (ctrl != null)
					{
						if (isSelected)
							ctrl.SetMark("Selected");
						else
							ctrl.SetMark(string.Empty);
					}
					break;
				}
			}
			break;
		case "ClientKongfuInfo":
			for (int i = 0; i < DataItemList.Count; ++i)
			{
				ClientKongfuInfo item = DataItemList[i] as ClientKongfuInfo;
				if (item != null && item.InstanceId == id)
				{
					_itemSelectMarkList[i] = isSelected;
					EquipKongfuListItemUIController ctrl = GetKongfuCtrlByInstanceId(id);
					if (ctrl != null)
					{
						if (isSelected)
							ctrl.SetMark("Selected");
						else
							ctrl.SetMark(string.Empty);
					}
					break;
				}
			}
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// Frees every live controller and placeholder to the pools and resets all per-list state;
	/// InitWithList and ClearContext both depend on this. The static pools keep the freed objects.
	/// </summary>
	private void ClearAllItem()
	{
		foreach (AnyItemListItemUIControllerBase item in _itemCtrlList)
		{
			FreeItemCtrl(item);
		}
		_itemCtrlList.Clear();
		ClearPandingItems();
		_spriteDict = null;
		_buttonName = string.Empty;
		DataItemList.Clear();
		_itemSelectMarkList.Clear();
		_storedInitParam = null;
	}
	
	private void ClearPandingItems()
	{
		// Placeholders are always card objects, so they go back through the card branch of
		// FreeItemCtrl.
		foreach(GameObject obj in _pandingItemList)
		{
			CardListItemUIController ctrl = obj.GetComponent<CardListItemUIController>();
			FreeItemCtrl(ctrl);
		}
		_pandingItemList.Clear();
	}

	/// <summary>
	/// Counts placeholders together with live controllers; every cap and threshold check uses this
	/// total.
	/// </summary>
	private int GetCurrCtrlListCount()
	{
		return (_itemCtrlList.Count + _pandingItemList.Count);
	}
	
	/// <summary>
	/// Each On... handler re-raises the item's event on this controller only when a listener is
	/// attached.
	/// </summary>
	private void OnCardPictureSpriteClick(CardListItemUIController ctrl)
	{
		if (EventOnCardPictureSpriteClick != null)
		{
			EventOnCardPictureSpriteClick(ctrl);
		}
	}
	
	private void OnCardAccompanySkillInfoButtonClick(CardListItemUIController ctrl)
	{
		if (EventOnCardAccompanySkillInfoButtonClick != null)
		{
			EventOnCardAccompanySkillInfoButtonClick(ctrl);
		}
	}
	
	private void OnCardJoinBattleTeamButtonClick(CardListItemUIController ctrl)
	{
		if (EventOnCardJoinBattleTeamButtonClick != null)
		{
			EventOnCardJoinBattleTeamButtonClick(ctrl);
		}
	}
	
	private void OnCardSelectButtonClick(CardListItemUIController ctrl)
	{
		if (EventOnCardSelectButtonClick != null)
		{
			EventOnCardSelectButtonClick(ctrl);
		}
	}
	
	private void OnCardTrainingButtonClick(CardListItemUIController ctrl)
	{
		if (EventOnCardTrainingButtonClick != null)
		{
			EventOnCardTrainingButtonClick(ctrl);
		}
	}
	
	private void OnCardFragmentPictureSpriteClick(CardFragmentListItemUIController ctrl)
	{
		if (EventOnCardFragmentPictureSpriteClick != null)
		{
			EventOnCardFragmentPictureSpriteClick(ctrl);
		}
	}
	
	private void OnCardFragmentCombineButtonClick(CardFragmentListItemUIController ctrl)
	{
		if (EventOnCardFragmentCombineButtonClick != null)
		{
			EventOnCardFragmentCombineButtonClick(ctrl);
		}
	}
	
	private void OnCardFragmentLookForDropButtonClick(CardFragmentListItemUIController ctrl)
	{
		if (EventOnCardFragmentLookForDropButtonClick != null)
		{
			EventOnCardFragmentLookForDropButtonClick(ctrl);
		}
	}
	
	private void OnCardExchangePictureSpriteClick(CardExchangeListItemUIController ctrl)
	{
		if (EventOnCardExchangePictureSpriteClick != null)
		{
			EventOnCardExchangePictureSpriteClick(ctrl);
		}
	}
	
	private void OnCardExchangeButtonClick(CardExchangeListItemUIController ctrl)
	{
		if (EventOnCardExchangeButtonClick != null)
		{
			EventOnCardExchangeButtonClick(ctrl);
		}
	}
	
	private void OnEquipKongfuIconSpriteClick(EquipKongfuListItemUIController ctrl)
	{
		if (EventOnEquipKongfuIconSpriteClick != null)
		{
			EventOnEquipKongfuIconSpriteClick(ctrl);
		}
	}
	
	private void OnEquipKongfuSelectButtonClick(EquipKongfuListItemUIController ctrl)
	{
		if (EventOnEquipKongfuSelectButtonClick != null)
		{
			EventOnEquipKongfuSelectButtonClick(ctrl);
		}
	}
	
	private void OnEquipKongfuSetEquipButtonClick(EquipKongfuListItemUIController ctrl)
	{
		if (EventOnEquipKongfuSetEquipButtonClick != null)
		{
			EventOnEquipKongfuSetEquipButtonClick(ctrl);
		}
	}
	
	private void OnEquipEnhanceButtonClick(EquipKongfuListItemUIController ctrl)
	{
		if (EventOnEquipEnhanceButtonClick != null)
		{
			EventOnEquipEnhanceButtonClick(ctrl);
		}
	}
	
	private void OnKongfuEnhanceButtonClick(EquipKongfuListItemUIController ctrl)
	{
		if (EventOnKongfuEnhanceButtonClick != null)
		{
			EventOnKongfuEnhanceButtonClick(ctrl);
		}
	}
	
	private void OnEquipFragmentIconSpriteClick(EquipFragmentListItemUIController ctrl)
	{
		if (EventOnEquipFragmentIconSpriteClick != null)
		{
			EventOnEquipFragmentIconSpriteClick(ctrl);
		}
	}
	
	private void OnEquipFragmentCombineButtonClick(EquipFragmentListItemUIController ctrl)
	{
		if (EventOnEquipFragmentCombineButtonClick != null)
		{
			EventOnEquipFragmentCombineButtonClick(ctrl);
		}
	}
	
	private void OnEquipFragmentLookForDropButtonClick(EquipFragmentListItemUIController ctrl)
	{
		if (EventOnEquipFragmentLookForDropButtonClick != null)
		{
			EventOnEquipFragmentLookForDropButtonClick(ctrl);
		}
	}
	
	private void OnEquipKongfuItemExchangeIconSpriteClick(EquipKongfuItemExchangeListItemUIController ctrl)
	{
		if (EventOnEquipKongfuItemExchangeIconSpriteClick != null)
		{
			EventOnEquipKongfuItemExchangeIconSpriteClick(ctrl);
		}
	}
	
	private void OnEquipKongfuItemExchangeButtonClick(EquipKongfuItemExchangeListItemUIController ctrl)
	{
		if (EventOnEquipKongfuItemExchangeButtonClick != null)
		{
			EventOnEquipKongfuItemExchangeButtonClick(ctrl);
		}
	}
	
	private void OnItemIconSpriteClick(ItemListItemUIController ctrl)
	{
		if (EventOnItemIconSpriteClick != null)
		{
			EventOnItemIconSpriteClick(ctrl);
		}
	}
	
	private void OnItemUseButtonClick(ItemListItemUIController ctrl)
	{
		if (EventOnItemUseButtonClick != null)
		{
			EventOnItemUseButtonClick(ctrl);
		}
	}
	
		private void OnMallItemIconSpriteClick(MallListItemUIController ctrl)
	{
		if (EventOnMallItemIconSpriteClick != null)
		{
			EventOnMallItemIconSpriteClick(ctrl);
		}
	}
	
	/// <summary>
	/// Forwards the mall item's buy button event to EventOnMallItemBuyButtonClick.
	/// </summary>
	private void OnMallItemUseButtonClick(MallListItemUIController ctrl)
	{
		if (EventOnMallItemBuyButtonClick != null)
		{
			EventOnMallItemBuyButtonClick(ctrl);
		}
	}
	
	/// <summary>
	/// Drops every external listener first, then frees all items and resets the list state.
	/// </summary>
	public override void ClearContext()
	{
		EventOnCardPictureSpriteClick = null;
		EventOnCardAccompanySkillInfoButtonClick = null;
		EventOnCardJoinBattleTeamButtonClick = null;
		EventOnCardSelectButtonClick = null;
		EventOnCardTrainingButtonClick = null;
		EventOnCardFragmentPictureSpriteClick = null;
		EventOnCardFragmentCombineButtonClick = null;
		EventOnCardFragmentLookForDropButtonClick = null;
		EventOnCardExchangePictureSpriteClick = null;
		EventOnCardExchangeButtonClick = null;
		EventOnEquipKongfuIconSpriteClick = null;
		EventOnEquipKongfuSelectButtonClick = null;
		EventOnEquipKongfuSetEquipButtonClick = null;
		EventOnEquipEnhanceButtonClick = null;
		EventOnKongfuEnhanceButtonClick = null;
		EventOnEquipFragmentIconSpriteClick = null;
		EventOnEquipFragmentCombineButtonClick = null;
		EventOnEquipFragmentLookForDropButtonClick = null;
		EventOnEquipKongfuItemExchangeIconSpriteClick = null;
		EventOnEquipKongfuItemExchangeButtonClick = null;
		EventOnItemIconSpriteClick = null;
		EventOnItemUseButtonClick = null;
		EventOnMallItemIconSpriteClick = null;
		EventOnMallItemBuyButtonClick = null;
		
		ClearAllItem();
	}

	/// <summary>
	/// Public events for the owning screen, hidden from the inspector.
	/// </summary>
	[HideInInspector]
	public event System.Action<CardListItemUIController> EventOnCardPictureSpriteClick;
	
	[HideInInspector]
	public event System.Action<CardListItemUIController> EventOnCardJoinBattleTeamButtonClick;
	
	[HideInInspector]
	public event System.Action<CardListItemUIController> EventOnCardSelectButtonClick;
	
	[HideInInspector]
	public event System.Action<CardListItemUIController> EventOnCardTrainingButtonClick;
	
	[HideInInspector]
	public event System.Action<CardListItemUIController> EventOnCardAccompanySkillInfoButtonClick;
	
	[HideInInspector]
	public event System.Action<CardFragmentListItemUIController> EventOnCardFragmentPictureSpriteClick;
	
	[HideInInspector]
	public event System.Action<CardFragmentListItemUIController> EventOnCardFragmentCombineButtonClick;
	
	[HideInInspector]
	public event System.Action<CardFragmentListItemUIController> EventOnCardFragmentLookForDropButtonClick;
	
	[HideInInspector]
	public event System.Action<CardExchangeListItemUIController> EventOnCardExchangePictureSpriteClick;
	
	[HideInInspector]
	public event System.Action<CardExchangeListItemUIController> EventOnCardExchangeButtonClick;
	
	[HideInInspector]
	public event System.Action<EquipKongfuListItemUIController> EventOnEquipKongfuIconSpriteClick;
	
	[HideInInspector]
	public event System.Action<EquipKongfuListItemUIController> EventOnEquipKongfuSelectButtonClick;
	
	[HideInInspector]
	public event System.Action<EquipKongfuListItemUIController> EventOnEquipKongfuSetEquipButtonClick;
	
	[HideInInspector]
	public event System.Action<EquipKongfuListItemUIController> EventOnEquipEnhanceButtonClick;
	
	[HideInInspector]
	public event System.Action<EquipKongfuListItemUIController> EventOnKongfuEnhanceButtonClick;
	
	[HideInInspector]
	public event System.Action<EquipFragmentListItemUIController> EventOnEquipFragmentIconSpriteClick;
	
	[HideInInspector]
	public event System.Action<EquipFragmentListItemUIController> EventOnEquipFragmentCombineButtonClick;
	
	[HideInInspector]
	public event System.Action<EquipFragmentListItemUIController> EventOnEquipFragmentLookForDropButtonClick;
	
	[HideInInspector]
	public event System.Action<EquipKongfuItemExchangeListItemUIController> EventOnEquipKongfuItemExchangeIconSpriteClick;
	
	[HideInInspector]
	public event System.Action<EquipKongfuItemExchangeListItemUIController> EventOnEquipKongfuItemExchangeButtonClick;
	
	[HideInInspector]
	public event System.Action<ItemListItemUIController> EventOnItemIconSpriteClick;
	
	[HideInInspector]
	public event System.Action<ItemListItemUIController> EventOnItemUseButtonClick;
	
	[HideInInspector]
	public event System.Action<MallListItemUIController> EventOnMallItemIconSpriteClick;
	
	[HideInInspector]
	public event System.Action<MallListItemUIController> EventOnMallItemBuyButtonClick;
	
	/// <summary>
	/// Static pools, one per template kind, shared by every instance of this controller and kept
	/// across ClearAllItem. Pooled objects wait inactive under the pool dummy, and AppendItem and
	/// AppendPendingItem reuse them newest first.
	/// </summary>
	static List<GameObject> CardItemPool = new List<GameObject>();
	
	static List<GameObject> CardFragmentItemPool = new List<GameObject>();
	
	static List<GameObject> CardExchangeItemPool = new List<GameObject>();
	
	static List<GameObject> EquipKongfuItemPool = new List<GameObject>();
	
	static List<GameObject> EquipFragmentItemPool = new List<GameObject>();
	
	static List<GameObject> EquipKongfuExchangeItemPool = new List<GameObject>();
	
	static List<GameObject> ItemListItemPool = new List<GameObject>();
	
	static List<GameObject> MallItemPool = new List<GameObject>();
}
