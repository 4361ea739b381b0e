/*
 * Hosts the mall's gift and item tabs. In Awake it instantiates the shared item-list prefab under
 * ItemListDummy, but only when the dummy has no children, and wires five buttons. Each button
 * click is forwarded as a parameterless event for outside listeners. SwitchMode records the
 * current mode and restyles the gift and item tab buttons to mark the selected one.
 */
using System;
using UnityEngine;

public class MallItemGiftUIController: UIControllerBase
{
    [AutoBind]
    public GameObject ItemListDummy;
    [AutoBind("Assets/ArtistAssets/Prefabs/UI/AnyItemListPrefab.prefab", BindRange.InProject)]
    [UnbindDependence]
    public GameObject AnyItemListPrefabGameObject;

    /// <summary>
    /// Left unset when the prefab reference is missing or when ItemListDummy already had children
    /// in Awake.
    /// </summary>
    [HideInInspector]
    public AnyItemListPrefabUIController anyItemListPrefabUIController;
    [AutoBind]
    public UIButton MainUIButton;
    [AutoBind]
    public UIButton RechargeButton;
    [AutoBind]
    public UILabel GoldMoneyLabel;

    [AutoBind]
    public UIButton GachaTabButton;
    [AutoBind]
    public UIButton GiftTabButton;
    [AutoBind]
    public UIButton ItemTabButton;

    [HideInInspector]
    public event Action EventOnMainUIButtonClick;
    [HideInInspector]
    public event Action EventOnGachaButtonClick;
    [HideInInspector]
    public event Action EventOnGiftButtonClick;
    [HideInInspector]
    public event Action EventOnItemButtonClick;
    [HideInInspector]
    public event Action EventOnRechargeButtonClick;
    [HideInInspector]
    public string Mode;

    void Awake()
    {
        // The explicit check covers both an absent reference and a Unity object that compares
        // equal to null.
        if(AnyItemListPrefabGameObject == null || AnyItemListPrefabGameObject.Equals(null))
        {
            Debug.LogError("AnyItemListPrefabGameObject is null");
        }
        else if(ItemListDummy.transform.childCount == 0)
        {
            var prefabPanel = Instantiate(AnyItemListPrefabGameObject) as GameObject;
            // After parenting, the local position and scale are reset so the list sits at the
            // dummy's origin at unit scale.
            prefabPanel.transform.parent = ItemListDummy.transform;
            prefabPanel.transform.localPosition = Vector3.zero;
            prefabPanel.transform.localScale = Vector3.one;
            anyItemListPrefabUIController = prefabPanel.GetComponent<AnyItemListPrefabUIController>();
            if(anyItemListPrefabUIController == null)
            {
                Debug.LogError("AnyItemListPrefab is null");
            }
        }
        // Listeners are added once, in Awake; adding them again elsewhere would fire each event
        // twice per click.
        UIEventListener.Get(MainUIButton.gameObject).onClick += OnMainUIButtonClick;
        UIEventListener.Get(RechargeButton.gameObject).onClick += OnRechargeButtonClick;
        UIEventListener.Get(GachaTabButton.gameObject).onClick += OnGachaButtonClick;
        UIEventListener.Get(GiftTabButton.gameObject).onClick += OnGiftButtonClick;
        UIEventListener.Get(ItemTabButton.gameObject).onClick += OnItemButtonClick;
    }

    public void SetGoldMoney(int Num)
    {
        GoldMoneyLabel.text = Num.ToString();
    }

    /// <summary>
    /// Any mode other than "Gift" is treated as the item tab. Deactivating and then reactivating
    /// ItemListDummy around the restyle makes the list and its children receive OnDisable and
    /// OnEnable after the mode changes.
    /// </summary>
    public void SwitchMode(string mode)
    {
        Mode = mode;
        ItemListDummy.SetActive(false);
        if (mode == "Gift")
        {
            GiftTabButton.normalSprite = "Button_B_001";
            ItemTabButton.normalSprite = "Button_B_002";
            // Raises the selected tab's depth within this root so it draws above the other tab.
            NGUITools.BringForwardInRoot(GiftTabButton.gameObject, gameObject);
        }
        else
        {
            GiftTabButton.normalSprite = "Button_B_002";
            ItemTabButton.normalSprite = "Button_B_001";
            NGUITools.BringForwardInRoot(ItemTabButton.gameObject, gameObject);
        }
        ItemListDummy.SetActive(true);
    }
    /// <summary>
    /// Each click handler ignores the clicked object and raises its event only when someone has
    /// subscribed, which avoids invoking a null delegate.
    /// </summary>
    void OnMainUIButtonClick(GameObject go)
    {
        if (EventOnMainUIButtonClick != null)
        {
            EventOnMainUIButtonClick();
        }
    }

    void OnRechargeButtonClick(GameObject go)
    {
        if (EventOnRechargeButtonClick != null)
        {
            EventOnRechargeButtonClick();
        }
    }

    void OnGachaButtonClick(GameObject go)
    {
        if (EventOnGachaButtonClick != null)
        {
            EventOnGachaButtonClick();
        }
    }

    void OnGiftButtonClick(GameObject go)
    {
        if (EventOnGiftButtonClick != null)
        {
            EventOnGiftButtonClick();
        }
    }

    void OnItemButtonClick(GameObject go)
    {
        if (EventOnItemButtonClick != null)
        {
            EventOnItemButtonClick();
        }
    }
}
