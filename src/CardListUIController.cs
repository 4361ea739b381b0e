/*
 * Drives one card-list screen whose visible panels and buttons depend on a string mode: SwitchMode
 * hides every optional part and then shows only the set for the requested mode. Awake places a
 * copy of the shared item-list prefab under a placeholder. It also wires every button through
 * NGUI's UIEventListener to a private handler. Each handler only raises a matching public event,
 * so outside code decides what a click means. Setter methods write counts and totals into the
 * sell, decompose and SF labels, and ClearContext drops all event subscribers and clears the
 * nested list controller, so listeners must be attached again afterwards.
 */
using UnityEngine;

public class CardListUIController : UIControllerBase
{

    /// <summary>
    /// Filled in by Awake from the component on the instantiated prefab copy; Awake leaves it
    /// unassigned when the prefab reference is missing or the placeholder already has a child.
    /// </summary>
    [HideInInspector]
    public AnyItemListPrefabUIController anyItemListPrefabUIController;
    /// <summary>
    /// Parent for the list prefab copy; Awake instantiates only when this has no children, so a
    /// second copy is never stacked under it.
    /// </summary>
    [AutoBind]
    public GameObject AnyItemListPrefabDummy;
    /// <summary>
    /// Prefab asset that Awake copies under AnyItemListPrefabDummy.
    /// </summary>
    [UnbindDependence]
    [AutoBind("Assets/ArtistAssets/Prefabs/UI/AnyItemListPrefab.prefab", BindRange.InProject)]
    public GameObject AnyItemListPrefabGameObject;

    [AutoBind]
    public UIButton MainUIButton;
    [AutoBind]
    public UIButton ReturnButton;
    [AutoBind]
    public UIButton SortButton;
    /// <summary>
    /// Second sort button; Awake routes it to the same handler as SortButton, so both raise
    /// EventOnSortButtonClick.
    /// </summary>
    [AutoBind]
    public UIButton BottonSortButton;
    // CardList Container
    [AutoBind]
    public GameObject CardListPart;
    [AutoBind]
    public UIButton SoldButton;
    [AutoBind]
    public UIButton AutoEnhanceButton;
    [AutoBind]
    public UIButton CardLabelButton;
    [AutoBind]
    public UIButton FragmentLabelButton;

    // CardSell Container
    [AutoBind]
    public GameObject CardSellPart;
    [AutoBind]
    public GameObject CardSellMoneyInfo;
    [AutoBind]
    public GameObject CardSellChoosedInfo;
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
    public GameObject CardSellLabelSprite;

    // ChangeCard Container
    [AutoBind]
    public GameObject ChangeCardPart;
    [AutoBind]
    public GameObject ChangeCardLabelSprite;

    /// <summary>
    /// Each event here is raised by its matching private click handler, and a click with no
    /// subscriber does nothing; ClearContext sets all of them back to null.
    /// </summary>
    [HideInInspector]
    public event System.Action EventOnReturnButtonClick;
    [HideInInspector]
    public event System.Action EventOnMainSceneButtonClick;
    [HideInInspector]
    public event System.Action EventOnSortButtonClick;
    [HideInInspector]
    public event System.Action EventOnAutoEnhanceButtonClick;
    [HideInInspector]
    public event System.Action EventOnSoldButtonClick;
    [HideInInspector]
    public event System.Action EventOnFragmentLabelButtonClick;
    [HideInInspector]
    public event System.Action EventOnCardLabelButtonClick;
    [HideInInspector]
    public event System.Action EventOnSelectAllButtonClick;
    [HideInInspector]
    public event System.Action EventOnSellCommitButtonClick;
    [HideInInspector]
    public event System.Action EventOnCardDecomposeConfirmButtonClick;

    #region CardDecompose Container
    [AutoBind]
    public GameObject CardDecomposePart;
    [AutoBind]
    public UILabel CardDecomposeChoosedValueLabel;
    [AutoBind]
    public UIButton CardDecomposeConfirmButton;
    [AutoBind]
    public UIButton CardDecomposeTab;
    [AutoBind]
    public UIButton EquipDecomposeTab;
    [AutoBind]
    public UIButton KongfuDecomposeTab;

    
    /// <summary>
    /// Holds the last string passed to SwitchMode, including one that matches no case; only
    /// SwitchMode can set it.
    /// </summary>
    public string Mode
    {
        get;
        private set;
    }

    [HideInInspector]
    public event System.Action EventOnCardDecomposeTabClick; 
    [HideInInspector]
    public event System.Action EventOnEquipDecomposeTabClick; 
    [HideInInspector]
    public event System.Action EventOnKongfuDecomposeTabClick;
    #endregion

    #region SFSelect
    [AutoBind]
    public GameObject SFSelectPart;
    [AutoBind]
    public UILabel SFChoosedValueLabel;
    [AutoBind]
    public UILabel SFPredictiveLabel;
    [AutoBind]
    public UIButton SFStartButton;

    [HideInInspector]
    public event System.Action EventOnSFStartButtonClick;
    #endregion

    void Awake()
    {
        
        // The Equals test also catches a destroyed Unity object whose C# reference still exists,
        // since UnityEngine.Object overrides equality for that case.
        if (AnyItemListPrefabGameObject == null|| AnyItemListPrefabGameObject.Equals(null))
        {
            Debug.LogError("AnyItemListPrefabGameObject is null");
        }
        else if(AnyItemListPrefabDummy.transform.GetChildCount() == 0)
        {
            // Only reached when the placeholder has no child yet; the copy is parented to it and
            // reset to zero local offset and unit scale so it sits exactly on the placeholder.
            GameObject cardListItem = Instantiate(AnyItemListPrefabGameObject) as GameObject;
            cardListItem.transform.parent = AnyItemListPrefabDummy.transform;
            cardListItem.transform.localPosition = Vector3.zero;
            cardListItem.transform.localScale = Vector3.one;
            // Looks for the list controller on the copy's root object; a prefab without that
            // component only logs an error.
            anyItemListPrefabUIController = cardListItem.GetComponent<AnyItemListPrefabUIController>();
            if (anyItemListPrefabUIController == null)
            {
                Debug.LogError("AnyItemListPrefab is null");
            }
        }

        // Awake runs once per component, so each button gets exactly one handler and the +=
        // subscriptions do not pile up.
        UIEventListener.Get(ReturnButton.gameObject).onClick += OnReturnButtonClick;
        UIEventListener.Get(MainUIButton.gameObject).onClick += OnMainSceneButtonClick;
        UIEventListener.Get(SortButton.gameObject).onClick += OnSortButtonClick;
        UIEventListener.Get(BottonSortButton.gameObject).onClick += OnSortButtonClick;
        UIEventListener.Get(CardLabelButton.gameObject).onClick += OnCardLabelButtonClick;
        UIEventListener.Get(FragmentLabelButton.gameObject).onClick += OnFragmentLabelButtonClick;
        UIEventListener.Get(SoldButton.gameObject).onClick += OnSoldButtonClick;
        UIEventListener.Get(AutoEnhanceButton.gameObject).onClick += OnAutoEnhanceButtonClick;
        UIEventListener.Get(SelectAllButton.gameObject).onClick += OnSelectAllButtonClick;
        UIEventListener.Get(SellCommitButton.gameObject).onClick += OnSellCommitButtonClick;
        UIEventListener.Get(CardDecomposeConfirmButton.gameObject).onClick += OnCardDecomposeConfirmButtonClick;
        UIEventListener.Get(CardDecomposeTab.gameObject).onClick += OnCardDecomposeTabClick;
        UIEventListener.Get(EquipDecomposeTab.gameObject).onClick += OnEquipDecomposeTabClick;
        UIEventListener.Get(KongfuDecomposeTab.gameObject).onClick += OnKongfuDecomposeTabClick;
        UIEventListener.Get(SFStartButton.gameObject).onClick += OnSFStartButtonClick;
    }

    /// <summary>
    /// Resets every optional element to hidden before showing the ones for the new mode, so
    /// switching from CardSell to CardDecomposeSelect leaves no sell panel behind. A mode that
    /// matches no case leaves all of them hidden, and MainUIButton is never touched here.
    /// </summary>
    public void SwitchMode(string mode)
    { 
        Mode = mode;

        ReturnButton.gameObject.SetActive(false);
        SortButton.gameObject.SetActive(false);
        BottonSortButton.gameObject.SetActive(false);
        CardListPart.SetActive(false);
        SoldButton.gameObject.SetActive(false);
        AutoEnhanceButton.gameObject.SetActive(false);
        CardLabelButton.gameObject.SetActive(false);
        FragmentLabelButton.gameObject.SetActive(false);
        CardSellPart.SetActive(false);
        ChangeCardPart.SetActive(false);
        CardDecomposePart.SetActive(false);
        SFSelectPart.SetActive(false);

        switch (Mode)
        {
            // The card and fragment tabs swap sprites: the selected tab gets Button_B_001 and the
            // other gets Button_B_002, and NGUI brings the selected one forward in draw depth
            // within this object's hierarchy.
            case "CardList":
                SortButton.gameObject.SetActive(true);
                CardListPart.SetActive(true);
                AutoEnhanceButton.gameObject.SetActive(false);
                SoldButton.gameObject.SetActive(true);
                CardLabelButton.gameObject.SetActive(true);
                CardLabelButton.normalSprite = "Button_B_001";
                FragmentLabelButton.gameObject.SetActive(true);
                FragmentLabelButton.normalSprite = "Button_B_002";
                NGUITools.BringForwardInRoot(CardLabelButton.gameObject, gameObject);
                break;
            // Unlike CardList, the sort and sold buttons stay hidden here.
            case "FragmentList":
                CardListPart.SetActive(true);
                CardLabelButton.gameObject.SetActive(true);
                CardLabelButton.normalSprite = "Button_B_002";
                FragmentLabelButton.gameObject.SetActive(true);
                FragmentLabelButton.normalSprite = "Button_B_001";
                NGUITools.BringForwardInRoot(FragmentLabelButton.gameObject, gameObject);
                break;
            // Both change modes share one layout, with the bottom sort button shown instead of the
            // top one.
            case "ChangeCard":
            case "ChangeAccompany":
                ReturnButton.gameObject.SetActive(true);
                BottonSortButton.gameObject.SetActive(true);
                ChangeCardPart.SetActive(true);
                break;
            case "CardSell":
                ReturnButton.gameObject.SetActive(true);
                CardSellPart.SetActive(true);
                break;
            case "CardDecomposeSelect":
                ReturnButton.gameObject.SetActive(true);
                CardDecomposePart.SetActive(true);
                break;
            // Shows only the return button; no panel is enabled for this mode.
            case "CardRebornSelect":
                ReturnButton.gameObject.SetActive(true);
                break;
            case "SFCardSelect":
                ReturnButton.gameObject.SetActive(true);
                SFSelectPart.SetActive(true);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Nulls every event so later clicks reach no earlier subscriber; the last call requires
    /// anyItemListPrefabUIController to be assigned, or it throws NullReferenceException.
    /// </summary>
    public override void ClearContext()
    {
        EventOnMainSceneButtonClick = null;
        EventOnReturnButtonClick = null;
        EventOnSortButtonClick = null;
        EventOnAutoEnhanceButtonClick = null;
        EventOnSoldButtonClick = null;
        EventOnFragmentLabelButtonClick = null;
        EventOnCardLabelButtonClick = null;
        EventOnSelectAllButtonClick = null;
        EventOnSellCommitButtonClick = null;
        EventOnCardDecomposeConfirmButtonClick = null;
        EventOnCardDecomposeTabClick = null;
        EventOnEquipDecomposeTabClick = null;
        EventOnKongfuDecomposeTabClick = null;

        EventOnSFStartButtonClick = null;

        anyItemListPrefabUIController.ClearContext();
    }

    #region SetActiveLabel
    /// <summary>
    /// These setters only format numbers into labels with no range check, so a negative value shows
    /// as it is.
    /// </summary>
    public void SetSellSelectedCount(int value)
    {
        ChoosedValueLabel.text = value.ToString();
    }

    public void SetCurrMoney(int value)
    {
        CurrMoneyCountLabel.text = value.ToString();
    }

    public void SetTotalSellMoney(int value)
    {
        TotalSellMoneyLabel.text = value.ToString();
    }

    /// <summary>
    /// Shows the count over a fixed six, so 4 becomes 4/6; no limit is enforced here.
    /// </summary>
    public void SetDecomposeSelectCount(int value)
    {
        CardDecomposeChoosedValueLabel.text = string.Format("{0}/6", value.ToString());
    }

    public void SetSFSelectCount(int count)
    {
        SFChoosedValueLabel.text = count.ToString();
    }

    /// <summary>
    /// Appends a percent sign to the integer, so 75 becomes 75%.
    /// </summary>
    public void SetSFPredictive(int percent)
    {
        SFPredictiveLabel.text = string.Format("{0}%", percent);
    }

    #endregion

    #region Delegate

    /// <summary>
    /// Handlers receive the clicked GameObject from UIEventListener but ignore it; the null check
    /// avoids a NullReferenceException when nothing is subscribed.
    /// </summary>
    private void OnReturnButtonClick(GameObject go)
    {
        if (EventOnReturnButtonClick != null)
            EventOnReturnButtonClick();
    }

    private void OnMainSceneButtonClick(GameObject go)
    {
        if (EventOnMainSceneButtonClick != null)
            EventOnMainSceneButtonClick();
    }

    /// <summary>
    /// Shared by SortButton and BottonSortButton, so subscribers cannot tell which one was pressed.
    /// </summary>
    private void OnSortButtonClick(GameObject go)
    {
        if (EventOnSortButtonClick != null)
            EventOnSortButtonClick();
    }

    private void OnAutoEnhanceButtonClick(GameObject go)
    {
        if (EventOnAutoEnhanceButtonClick != null)
            EventOnAutoEnhanceButtonClick();
    }

    private void OnSoldButtonClick(GameObject go)
    {
        if (EventOnSoldButtonClick != null)
            EventOnSoldButtonClick();
    }

    private void OnFragmentLabelButtonClick(GameObject go)
    {
        if (EventOnFragmentLabelButtonClick != null)
            EventOnFragmentLabelButtonClick();
    }

    private void OnCardLabelButtonClick(GameObject go)
    {
        if (EventOnCardLabelButtonClick != null)
            EventOnCardLabelButtonClick();
    }

    private void OnSelectAllButtonClick(GameObject go)
    {
        if (EventOnSelectAllButtonClick != null)
            EventOnSelectAllButtonClick();
    }

    private void OnSellCommitButtonClick(GameObject go)
    {
        if (EventOnSellCommitButtonClick != null)
            EventOnSellCommitButtonClick();
    }

    private void OnCardDecomposeConfirmButtonClick(GameObject go)
    {
        if (EventOnCardDecomposeConfirmButtonClick != null)
            EventOnCardDecomposeConfirmButtonClick();
    }

    private void OnCardDecomposeTabClick(GameObject go)
    {
        if (EventOnCardDecomposeTabClick != null)
            EventOnCardDecomposeTabClick();
    }

    private void OnEquipDecomposeTabClick(GameObject go)
    {
        if (EventOnEquipDecomposeTabClick != null)
            EventOnEquipDecomposeTabClick();
    }

    private void OnKongfuDecomposeTabClick(GameObject go)
    {
        if (EventOnKongfuDecomposeTabClick != null)
            EventOnKongfuDecomposeTabClick();
    }

    private void OnSFStartButtonClick(GameObject go)
    {
        if (EventOnSFStartButtonClick != null)
            EventOnSFStartButtonClick();
    }
    #endregion
}
