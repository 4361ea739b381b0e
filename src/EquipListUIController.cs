/*
 * Runs one screen whose buttons and panels are shown or hidden by a string mode, fills a few
 * number labels, and turns NGUI button clicks into parameterless C# events for whoever owns the
 * screen. On Awake it clones the shared list prefab under a dummy parent, but only if that parent
 * has no children yet, and keeps the clone's controller. It then hooks each button's
 * UIEventListener onClick to a private handler that raises the matching event. SwitchMode first
 * hides every mode-dependent element and then turns on the set for the chosen mode. ClearContext
 * drops all subscribers and forwards to the list controller, so it relies on Awake having run
 * first.
 */
using UnityEngine;

public class EquipListUIController : UIControllerBase
{
	/// <summary>
	/// Controller of the cloned list prefab. This class assigns it only when Awake instantiates the
	/// prefab, and ClearContext calls into it.
	/// </summary>
	[HideInInspector]
	public AnyItemListPrefabUIController anyItemListPrefabUIController;
	
	/// <summary>
	/// Parent under which Awake places the list prefab clone; if it already has a child, no clone
	/// is made.
	/// </summary>
	[AutoBind]
	public GameObject AnyItemListPrefabDummy;
	
	/// <summary>
	/// Prefab asset bound by its project path. Awake clones it under AnyItemListPrefabDummy rather
	/// than using it directly.
	/// </summary>
	[AutoBind("Assets/ArtistAssets/Prefabs/UI/AnyItemListPrefab.prefab", BindRange.InProject)]
	[UnbindDependence]
	public GameObject AnyItemListPrefabGameObject;

	[AutoBind]
	public UIButton MainUIButton;

	[AutoBind]
	public UIButton ReturnButton;
	/// <summary>
	/// Each of these events is raised only by its matching private click handler below, and
	/// ClearContext resets all of them to null.
	/// </summary>
	[HideInInspector]
	public event System.Action EventOnReturnButtonClick;
	[HideInInspector]
	public event System.Action EventOnMainUIButtonClick;
	/// <summary>
	/// Raised by both SortButton and BottonSortButton, since Awake routes both to the same handler.
	/// </summary>
	[HideInInspector]
	public event System.Action EventOnSortButtonClick;
	[HideInInspector]
	public event System.Action EventOnAutoEnhanceButtonClick;
	[HideInInspector]
	public event System.Action EventOnSellButtonClick;
	[HideInInspector]
	public event System.Action EventOnFragmentLabelButtonClick;
	[HideInInspector]
	public event System.Action EventOnEquipLabelButtonClick;
	[HideInInspector]
	public event System.Action EventOnSelectAllButtonClick;
	[HideInInspector]
	public event System.Action EventOnSellCommitButtonClick;
	[HideInInspector]
	public event System.Action EventOnEquipDecomposeConfirmButtonClick;
	[HideInInspector]
	public event System.Action EventOnCardDecomposeTabClick;
	[HideInInspector]
	public event System.Action EventOnEquipDecomposeTabClick;
	[HideInInspector]
	public event System.Action EventOnKongfuDecomposeTabClick;
	
	[AutoBind]
	public UIButton SortButton;

	[AutoBind]
	public UIButton BottonSortButton;
	
	[AutoBind]
	public GameObject EquipListPart;
	
	[AutoBind]
	public UIButton SellButton;
	
	[AutoBind]
	public UIButton AutoEnhanceButton;
	
	[AutoBind]
	public UIButton EquipLabelButton;
	
	[AutoBind]
	public UIButton FragmentLabelButton;
	
	[AutoBind]
	public GameObject EquipSellPart;

	[AutoBind]
	public GameObject EquipSellMoneyInfo;

	[AutoBind]
	public GameObject EquipSellChoosedInfo;

	[AutoBind]
	public UILabel CurrMoneyCountLabel;

	[AutoBind]
	public UILabel TotalSellMoneyLabel;

	[AutoBind]
	public UILabel ChoosedValueLabel;

	[AutoBind]
	public UIButton SelectAllButton;

	[AutoBind]
	public UIButton SellCommitButton;
	
	[AutoBind]
	public GameObject EquipSellLabelSprite;
	
	[AutoBind]
	public GameObject EquipSetPart;

	[AutoBind]
	public GameObject EquipSetLabelSprite;
	
	[AutoBind]
	public GameObject EquipDecomposePart;
	
	[AutoBind]
	public UILabel EquipDecomposeChoosedValueLabel;
	
	[AutoBind]
	public UIButton EquipDecomposeConfirmButton;
	
	[AutoBind]
	public UIButton CardDecomposeTab;
	
	[AutoBind]
	public UIButton EquipDecomposeTab;
	
	[AutoBind]
	public UIButton KongfuDecomposeTab;
	
	/// <summary>
	/// Holds the last string passed to SwitchMode. It is assigned before the mode is checked, so
	/// after an unknown mode it still holds that string.
	/// </summary>
	public string Mode
	{
		get;
		private set;
	}
	
	void Awake()
	{	
		// The second check also catches a Unity object that has been destroyed but is still
		// referenced. In either case only an error is logged, and the button wiring below still
		// runs.
		if (AnyItemListPrefabGameObject == null || AnyItemListPrefabGameObject.Equals(null))
		{
			Debug.LogError("AnyItemListPrefabGameObject is null");
		}
		else if (AnyItemListPrefabDummy.transform.GetChildCount() == 0)
		{
			// create the N instantiate GameObject and hierarchy
			GameObject NGameObject = Instantiate(AnyItemListPrefabGameObject) as GameObject;
		
			// Reparenting through transform.parent keeps the world transform, so local position
			// and scale are reset afterwards to sit the clone at the dummy's origin at its own
			// scale.
			NGameObject.transform.parent = AnyItemListPrefabDummy.transform;
			NGameObject.transform.localPosition = Vector3.zero;
			NGameObject.transform.localScale = Vector3.one;
			
			// GetComponent gives null when the prefab root lacks this component, and that is only
			// logged, not thrown.
			this.anyItemListPrefabUIController = NGameObject.GetComponent<AnyItemListPrefabUIController>();
			if (this.anyItemListPrefabUIController == null)
			{
				Debug.LogError("AnyItemListPrefab is null");
			}
		}
		
		// Handlers are added with +=, and Unity runs Awake once per object, so each button ends up
		// with exactly one handler from here.
		UIEventListener.Get(this.ReturnButton.gameObject).onClick += this.OnReturnButtonClick;
		UIEventListener.Get(this.MainUIButton.gameObject).onClick += this.OnMainUIButtonClick;
		UIEventListener.Get(this.SortButton.gameObject).onClick += this.OnSortButtonClick;
		UIEventListener.Get(this.BottonSortButton.gameObject).onClick += this.OnSortButtonClick;
		UIEventListener.Get(this.EquipLabelButton.gameObject).onClick += this.OnEquipLabelButtonClick;
		UIEventListener.Get(this.FragmentLabelButton.gameObject).onClick += this.OnFragmentLabelButtonClick;
		UIEventListener.Get(this.SellButton.gameObject).onClick += this.OnSellButtonClick;
		UIEventListener.Get(this.AutoEnhanceButton.gameObject).onClick += this.OnAutoEnhanceButtonClick;
		UIEventListener.Get(this.SelectAllButton.gameObject).onClick += this.OnSelectAllButtonClick;
		UIEventListener.Get(this.SellCommitButton.gameObject).onClick += this.OnSellCommitButtonClick;
		UIEventListener.Get(this.EquipDecomposeConfirmButton.gameObject).onClick += this.OnEquipDecomposeConfirmButtonClick;
		UIEventListener.Get(this.CardDecomposeTab.gameObject).onClick += this.OnCardDecomposeTabClick;
		UIEventListener.Get(this.EquipDecomposeTab.gameObject).onClick += this.OnEquipDecomposeTabClick;
		UIEventListener.Get(this.KongfuDecomposeTab.gameObject).onClick += this.OnKongfuDecomposeTabClick;
	}
	
	/// <summary>
	/// Always hides every mode-dependent element first, so nothing from the previous mode stays
	/// visible. It then enables only the chosen mode's set. For example, "FragmentList" shows
	/// EquipListPart and both label buttons, gives the equip tab "Button_B_002" and the fragment
	/// tab "Button_B_001", and brings the fragment tab forward. Sort, sell and return stay hidden
	/// in that mode.
	/// </summary>
	public void SwitchMode(string mode)
	{
		this.Mode = mode;
		
		this.ReturnButton.gameObject.SetActive(false);
		this.SortButton.gameObject.SetActive(false);
		this.BottonSortButton.gameObject.SetActive(false);
		
		this.EquipListPart.SetActive(false);

		this.SellButton.gameObject.SetActive(false);
		this.AutoEnhanceButton.gameObject.SetActive(false);
		this.EquipLabelButton.gameObject.SetActive(false);
		this.FragmentLabelButton.gameObject.SetActive(false);

		this.EquipSellPart.SetActive(false);
		
		this.EquipSetPart.SetActive(false);
		
		this.EquipDecomposePart.SetActive(false);
			
		switch(this.Mode)
		{
		case "EquipList":
		{
			this.BottonSortButton.gameObject.SetActive(true);
			
			this.EquipListPart.SetActive(true);
			// AutoEnhanceButton was already hidden above, so it stays hidden in this mode too.
			AutoEnhanceButton.gameObject.SetActive(false);
			this.SellButton.gameObject.SetActive(true);
			
			this.EquipLabelButton.gameObject.SetActive(true);
			// The two label buttons act as tabs. The current one gets "Button_B_001", the other
			// "Button_B_002", and "FragmentList" reverses this.
			this.EquipLabelButton.normalSprite = "Button_B_001";
			this.FragmentLabelButton.gameObject.SetActive(true);
			this.FragmentLabelButton.normalSprite = "Button_B_002";
			// Raises the current tab's depth so it draws over the other tab.
			NGUITools.BringForwardInRoot(this.EquipLabelButton.gameObject, this.gameObject);
		}
		break;
		case "FragmentList":
		{
			this.EquipListPart.SetActive(true);
			
			this.EquipLabelButton.gameObject.SetActive(true);
			this.EquipLabelButton.normalSprite = "Button_B_002";
			this.FragmentLabelButton.gameObject.SetActive(true);
			this.FragmentLabelButton.normalSprite = "Button_B_001";
			NGUITools.BringForwardInRoot(this.FragmentLabelButton.gameObject, this.gameObject);
		}
		break;
		// Both equip-set modes share the same layout: return button, bottom sort button and the
		// set panel.
		case "EquipSetForBattleTeamCard":
		case "EquipSetForAccompany":
		{
			this.ReturnButton.gameObject.SetActive(true);
			BottonSortButton.gameObject.SetActive(true);

			this.EquipSetPart.SetActive(true);
		}
		break;
		case "EquipSell":
		{
			this.ReturnButton.gameObject.SetActive(true);

			this.EquipSellPart.SetActive(true);
		}
		break;
		case "EquipDecomposeSelect":
		{
			this.ReturnButton.gameObject.SetActive(true);

			this.EquipDecomposePart.SetActive(true);
		}
		break;			
		// Any other string throws, but only after all elements are hidden and Mode is already set.
		default:
			throw new System.Exception("unknow mode");
		}
	}
	
	/// <summary>
	/// Drops every subscriber so a later owner starts without stale handlers, then clears the list
	/// controller. Calling this before Awake has created the clone reaches an unassigned field.
	/// </summary>
	public override void ClearContext()
	{
		this.EventOnReturnButtonClick = null;
		this.EventOnMainUIButtonClick = null;
		this.EventOnSortButtonClick = null;
		this.EventOnAutoEnhanceButtonClick = null;
		this.EventOnSellButtonClick = null;
		this.EventOnFragmentLabelButtonClick = null;
		this.EventOnEquipLabelButtonClick = null;
		this.EventOnSelectAllButtonClick = null;
		this.EventOnSellCommitButtonClick = null;
		this.EventOnEquipDecomposeConfirmButtonClick = null;
		this.EventOnCardDecomposeTabClick = null;
		this.EventOnEquipDecomposeTabClick = null;
		this.EventOnKongfuDecomposeTabClick = null;
		
		this.anyItemListPrefabUIController.ClearContext();
	}
	
	/// <summary>
	/// Writes to the count label inside EquipSellPart; the label is visible only in "EquipSell"
	/// mode.
	/// </summary>
	public void SetSelectedCount(int value)
	{
		this.ChoosedValueLabel.text = value.ToString();
	}
	
	public void SetCurrMoney(int value)
	{
		this.CurrMoneyCountLabel.text = value.ToString();
	}
	
	public void SetTotalSellMoney(int value)
	{
		this.TotalSellMoneyLabel.text = value.ToString();
	}
	
	public void SetDecomposeSelectCount(int value)
	{
		// The limit is a fixed 6 in the format string, and the value is not clamped: 3 shows
		// "3/6", and 7 would show "7/6".
		this.EquipDecomposeChoosedValueLabel.text = string.Format("{0}/6", value.ToString());
	}
	
	/// <summary>
	/// Each handler below ignores the clicked GameObject and raises its event only when there is a
	/// subscriber, because invoking a null delegate would throw.
	/// </summary>
	void OnReturnButtonClick(GameObject go)
	{
		if (this.EventOnReturnButtonClick != null)
		{
			this.EventOnReturnButtonClick();
		}
	}

	void OnMainUIButtonClick(GameObject go)
	{
		if (this.EventOnMainUIButtonClick != null)
		{
			this.EventOnMainUIButtonClick();
		}
	}
	
	void OnSortButtonClick(GameObject go)
	{
		if (this.EventOnSortButtonClick != null)
		{
			this.EventOnSortButtonClick();
		}
	}
	
	void OnAutoEnhanceButtonClick(GameObject go)
	{
		if (this.EventOnAutoEnhanceButtonClick != null)
		{
			this.EventOnAutoEnhanceButtonClick();
		}
	}
	
	void OnSellButtonClick(GameObject go)
	{
		if (this.EventOnSellButtonClick != null)
		{
			this.EventOnSellButtonClick();
		}
	}
	
	void OnFragmentLabelButtonClick(GameObject go)
	{
		if (this.EventOnFragmentLabelButtonClick != null)
		{
			this.EventOnFragmentLabelButtonClick();
		}
	}
	
	void OnEquipLabelButtonClick(GameObject go)
	{
		if (this.EventOnEquipLabelButtonClick != null)
		{
			this.EventOnEquipLabelButtonClick();
		}
	}
	
	void OnSelectAllButtonClick(GameObject go)
	{
		if (this.EventOnSelectAllButtonClick != null)
		{
			this.EventOnSelectAllButtonClick();
		}
	}
	
	void OnSellCommitButtonClick(GameObject go)
	{
		if (this.EventOnSellCommitButtonClick != null)
		{
			this.EventOnSellCommitButtonClick();
		}
	}
	
	void OnEquipDecomposeConfirmButtonClick(GameObject go)
	{
		if (this.EventOnEquipDecomposeConfirmButtonClick != null)
		{
			this.EventOnEquipDecomposeConfirmButtonClick();
		}
	}
	
	void OnCardDecomposeTabClick(GameObject go)
	{
		if (this.EventOnCardDecomposeTabClick != null)
		{
			this.EventOnCardDecomposeTabClick();
		}
	}
	
	void OnEquipDecomposeTabClick(GameObject go)
	{
		if (this.EventOnEquipDecomposeTabClick != null)
		{
			this.EventOnEquipDecomposeTabClick();
		}
	}
	
	void OnKongfuDecomposeTabClick(GameObject go)
	{
		if (this.EventOnKongfuDecomposeTabClick != null)
		{
			this.EventOnKongfuDecomposeTabClick();
		}
	}
}
