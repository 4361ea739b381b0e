/*
 * Screen holding only the shared list prefab and a main-UI button. Awake clones the prefab under
 * the dummy parent only if that parent is empty, then wires the button to
 * EventOnMainUIButtonClick. ClearContext drops that subscriber and forwards to the list
 * controller. This class assigns that controller only in Awake's clone branch.
 */
using UnityEngine;

public class ItemListUIController : UIControllerBase
{
	[HideInInspector]
	public AnyItemListPrefabUIController anyItemListPrefabUIController;
	[AutoBind]
	public GameObject AnyItemListPrefabDummy;
	[AutoBind("Assets/ArtistAssets/Prefabs/UI/AnyItemListPrefab.prefab", BindRange.InProject)]
	[UnbindDependence]
	public GameObject AnyItemListPrefabGameObject;
	[AutoBind]
	public UIButton MainUIButton;

	[HideInInspector]
	public event System.Action EventOnMainUIButtonClick;
	void Awake()
	{	
		// A missing or destroyed prefab is only logged; the main-UI button is still wired below.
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
		
		UIEventListener.Get(this.MainUIButton.gameObject).onClick += this.OnMainUIButtonClick;
	}

	void OnMainUIButtonClick(GameObject go)
	{
		if (this.EventOnMainUIButtonClick != null)
		{
			this.EventOnMainUIButtonClick();
		}
	}
	
	public override void ClearContext()
	{
		this.EventOnMainUIButtonClick = null;
		
		this.anyItemListPrefabUIController.ClearContext();
	}
}
