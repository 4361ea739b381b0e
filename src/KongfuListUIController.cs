/*
 * Runs the kongfu screen. Awake clones the shared list prefab under a dummy parent when that
 * parent is empty, then wires each button to a private handler. Each handler raises its
 * parameterless event only if someone subscribed. SwitchMode hides all mode-dependent elements and
 * then enables the set for the chosen mode. SetDecomposeSelectCount fills the count label of the
 * decompose panel. ClearContext drops all subscribers and forwards to the list controller, which
 * Awake must have assigned first.
 */
using UnityEngine;

public class KongfuListUIController : UIControllerBase
{
	/// <summary>
	/// Controller of the cloned list prefab. This class assigns it only when Awake instantiates the
	/// prefab, and ClearContext calls into it.
	/// </summary>
	[HideInInspector]
	public AnyItemListPrefabUIController anyItemListPrefabUIController;
	[AutoBind]
	public GameObject AnyItemListPrefabDummy;
	[AutoBind("Assets/ArtistAssets/Prefabs/UI/AnyItemListPrefab.prefab", BindRange.InProject)]
	[UnbindDependence]
	public GameObject AnyItemListPrefabGameObject;
	[AutoBind]
	public UIButton MainUIButton;

	[AutoBind]
	public UIButton ReturnButton;

	[HideInInspector]
	public event System.Action EventOnReturnButtonClick;

	[HideInInspector]
	public event System.Action EventOnMainUIButtonClick;

	/// <summary>
	/// Raised by KongfuRobButton, which SwitchMode shows only in "KongfuList" mode.
	/// </summary>
	[HideInInspector]
	public event System.Action EventOnKongfuRobButtonClick;

	[HideInInspector]
	public event System.Action EventOnKongfuDecomposeConfirmButtonClick;

	[HideInInspector]
	public event System.Action EventOnCardDecomposeTabClick;

	[HideInInspector]
	public event System.Action EventOnEquipDecomposeTabClick;

	[HideInInspector]
	public event System.Action EventOnKongfuDecomposeTabClick;
	
	[AutoBind]
	public GameObject KongfuListPart;
	
	[AutoBind]
	public UIButton KongfuRobButton;
	
	/// <summary>
	/// These two header labels are mutually exclusive: "KongfuList" shows the list label, and the
	/// two set modes show the set label.
	/// </summary>
	[AutoBind]
	public GameObject KongfuListLabel;
	
	[AutoBind]
	public GameObject KongfuSetLabel;
	
	[AutoBind]
	public GameObject KongfuDecomposePart;
	
	[AutoBind]
	public UILabel KongfuDecomposeChoosedValueLabel;
	
	[AutoBind]
	public UIButton KongfuDecomposeConfirmButton;
	
	[AutoBind]
	public UIButton CardDecomposeTab;
	
	[AutoBind]
	public UIButton EquipDecomposeTab;
	
	[AutoBind]
	public UIButton KongfuDecomposeTab;
	
	public string Mode
	{
		get;
		private set;
	}
	
	/// <summary>
	/// A missing or destroyed prefab is only logged, and the button wiring below still runs. If the
	/// dummy already has a child, no clone is made and the controller field stays unassigned.
	/// </summary>
	void Awake()
	{	
		if (AnyItemListPrefabGameObject == null || AnyItemListPrefabGameObject.Equals(null))
		{
			Debug.LogError("AnyItemListPrefabGameObject is null");
		}
		else if (AnyItemListPrefabDummy.transform.GetChildCount() == 0)
		{
			// create the N instantiate GameObject and hierarchy
			GameObject NGameObject = Instantiate(AnyItemListPrefabGameObject) as GameObject;
		
			// The local position and scale are reset after reparenting so the clone sits at the
			// dummy's origin at its own scale.
			NGameObject.transform.parent = AnyItemListPrefabDummy.transform;
			NGameObject.transform.localPosition = Vector3.zero;
			NGameObject.transform.localScale = Vector3.one;
			
			this.anyItemListPrefabUIController = NGameObject.GetComponent<AnyItemListPrefabUIController>();
			if (this.anyItemListPrefabUIController == null)
			{
				Debug.LogError("AnyItemListPrefab is null");
			}
		}
		
		
		// Add an event to the button.
		UIEventListener.Get(this.ReturnButton.gameObject).onClick += this.OnReturnButtonClick;
		// Add an event to the button.
		UIEventListener.Get(this.MainUIButton.gameObject).onClick += this.OnMainUIButtonClick;
		// All three decompose tabs are wired here even though only the decompose panel uses them.
		// Their events leave the actual switching to the subscriber.
		UIEventListener.Get(this.KongfuRobButton.gameObject).onClick += this.OnKongfuRobButtonClick;
		UIEventListener.Get(this.KongfuDecomposeConfirmButton.gameObject).onClick += this.OnKongfuDecomposeConfirmButtonClick;
		UIEventListener.Get(this.CardDecomposeTab.gameObject).onClick += this.OnCardDecomposeTabClick;
		UIEventListener.Get(this.EquipDecomposeTab.gameObject).onClick += this.OnEquipDecomposeTabClick;
		UIEventListener.Get(this.KongfuDecomposeTab.gameObject).onClick += this.OnKongfuDecomposeTabClick;
	}
	
	/// <summary>
	/// Hides the return button, list panel, rob button, both labels and the decompose panel, then
	/// enables the set for the mode. For example, "KongfuSetForAccompany" shows the list panel, the
	/// set label and the return button. The rob button stays hidden in that mode.
	/// </summary>
	public void SwitchMode(string mode)
	{
		this.Mode = mode;
		
		this.ReturnButton.gameObject.SetActive(false);
		
		this.KongfuListPart.SetActive(false);
		this.KongfuRobButton.gameObject.SetActive(false);
		this.KongfuListLabel.SetActive(false);
		this.KongfuSetLabel.SetActive(false);

		this.KongfuDecomposePart.SetActive(false);
		
		switch(this.Mode)
		{
		case "KongfuList":
		{
			this.KongfuListPart.SetActive(true);
			this.KongfuListLabel.SetActive(true);
			this.KongfuRobButton.gameObject.SetActive(true);
		}
		break;
		// Both set modes share the same layout.
		case "KongfuSetForBattleTeamCard":
		case "KongfuSetForAccompany":
		{
			this.KongfuListPart.SetActive(true);
			this.KongfuSetLabel.SetActive(true);
			this.ReturnButton.gameObject.SetActive(true);
		}
		break;
		// This mode shows only the decompose panel and the return button; the list panel stays
		// hidden.
		case "KongfuDecomposeSelect":
		{	
			this.KongfuDecomposePart.SetActive(true);
			
			this.ReturnButton.gameObject.SetActive(true);	
		}
		break;
		
		// Any other string throws, but only after everything is already hidden and Mode is set.
		default:
			throw new System.Exception("unknow mode");
		}
	}
	
	/// <summary>
	/// The fixed "/6" in the format string is not checked against the value: 2 shows "2/6", and 8
	/// would show "8/6".
	/// </summary>
	internal void SetDecomposeSelectCount(int value)
	{
		this.KongfuDecomposeChoosedValueLabel.text = string.Format("{0}/6", value.ToString());
	}
	
	/// <summary>
	/// Each handler below ignores the clicked GameObject and invokes its event only when it is not
	/// null, since calling a null delegate would throw.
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
	
	void OnKongfuRobButtonClick(GameObject go)
	{
		if (this.EventOnKongfuRobButtonClick != null)
		{
			this.EventOnKongfuRobButtonClick();
		}
	}
	
	void OnKongfuDecomposeConfirmButtonClick(GameObject go)
	{
		if (this.EventOnKongfuDecomposeConfirmButtonClick != null)
		{
			this.EventOnKongfuDecomposeConfirmButtonClick();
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
	
	/// <summary>
	/// Resets all seven events so no earlier owner keeps receiving clicks, then clears the list
	/// controller set in Awake.
	/// </summary>
	public override void ClearContext()
	{
		this.EventOnReturnButtonClick = null;
		this.EventOnMainUIButtonClick = null;
		this.EventOnKongfuRobButtonClick = null;
		this.EventOnKongfuDecomposeConfirmButtonClick = null;
		this.EventOnCardDecomposeTabClick = null;
		this.EventOnEquipDecomposeTabClick = null;
		this.EventOnKongfuDecomposeTabClick = null;
		
		this.anyItemListPrefabUIController.ClearContext();
	}
}
