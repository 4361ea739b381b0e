/*
 * Runs a sort options panel. Each sort button stores its SortType in currSortType, colours its
 * label yellow and the previous one white, then raises eventOnButtonCloseClick. SwitchMode chooses
 * between the profession and type buttons.
 */
using System;

using UnityEngine;


using Quaterex.ProjectM.ClientLogicData;

public class CardSortUIController : UIControllerBase
{
    [AutoBind("ButtonClose")]
    public UIButton buttonClose;
    [AutoBind("ButtonDefault")]
    public UIButton buttonDefault;
    [AutoBind("ButtonHP")]
    public UIButton buttonHp;
    [AutoBind("ButtonLV")]
    public UIButton buttonLv;
    [AutoBind("ButtonProfession")]
    public UIButton buttonProfession;
    [AutoBind("ButtonType")]
    public UIButton buttonType;
    [AutoBind("ButtonATK")]
    public UIButton buttonAttack;
    [AutoBind("ButtonStar")]
    public UIButton buttonStar;

    [HideInInspector]
    public event Action eventOnButtonCloseClick;
    [HideInInspector]
    private UILabel _currentSortTypeLabel;
    [HideInInspector]
    public SortType currSortType { get; private set; }

    //---------------------------------------------
    private void Awake()
    {
        UIEventListener.Get(buttonClose.gameObject).onClick += OnButtonCloseClick;
        UIEventListener.Get(buttonDefault.gameObject).onClick += OnButtonDefaultClick;
        UIEventListener.Get(buttonProfession.gameObject).onClick += OnButtonProfessionClick;
        UIEventListener.Get(buttonType.gameObject).onClick += OnButtonTypeClick;
        UIEventListener.Get(buttonHp.gameObject).onClick += OnButtonHpClick;
        UIEventListener.Get(buttonStar.gameObject).onClick += OnButtonStarClick;
        UIEventListener.Get(buttonLv.gameObject).onClick += OnButtonLvClick;
        UIEventListener.Get(buttonAttack.gameObject).onClick += OnButtonAttackClick;
    }

    public void SwitchMode(string mode)
    {
        // "Card" shows the profession button and "Equip" the type button; any other string leaves
        // both as they are.
        switch (mode)
        {
            case "Card":
                buttonProfession.gameObject.SetActive(true);
                buttonType.gameObject.SetActive(false);
                break;
            case "Equip":
                buttonProfession.gameObject.SetActive(false);
                buttonType.gameObject.SetActive(true);
                break;
            default:
                break;
        }
    }

    public override void ClearContext()
    {
        eventOnButtonCloseClick = null;
    }

    public void SetCurrentSortType(SortType sortType)
    {
        currSortType = sortType;

        // Null before the first call, so nothing is reset then.
        if (_currentSortTypeLabel != null)
        {
            _currentSortTypeLabel.color = Color.white;
        }

        switch (sortType)
        {
            case SortType.Default:
                // Inactive children are included, so a hidden button, such as Type in Card mode,
                // still yields a label; the button needs at least one UILabel.
                _currentSortTypeLabel = buttonDefault.GetComponentsInChildren<UILabel>(true)[0];
                break;
            case SortType.Attack:
                _currentSortTypeLabel = buttonAttack.GetComponentsInChildren<UILabel>(true)[0];
                break;
            case SortType.Hp:
                _currentSortTypeLabel = buttonHp.GetComponentsInChildren<UILabel>(true)[0];
                break;
            case SortType.Level:
                _currentSortTypeLabel = buttonLv.GetComponentsInChildren<UILabel>(true)[0];
                break;
            case SortType.Profession:
                _currentSortTypeLabel = buttonProfession.GetComponentsInChildren<UILabel>(true)[0];
                break;
            case SortType.Type:
                _currentSortTypeLabel = buttonType.GetComponentsInChildren<UILabel>(true)[0];
                break;
            case SortType.Star:
                _currentSortTypeLabel = buttonStar.GetComponentsInChildren<UILabel>(true)[0];
                break;
            // For an unhandled value the previous label is turned yellow again below; on the first
            // call there is none, so the first call needs a handled value.
            default:
                break;
        }

        _currentSortTypeLabel.color = Color.yellow;
    }

    /// <summary>
    /// Also used by every sort button to close the panel after the sort type is updated.
    /// </summary>
    private void OnButtonCloseClick(GameObject go)
    {
        if (eventOnButtonCloseClick != null)
        {
            eventOnButtonCloseClick();
        }
    }

    private void OnButtonDefaultClick(GameObject go)
    {
        SetCurrentSortType(SortType.Default);
        // The sort type is set before the close event, so listeners already see the new
        // currSortType.
        OnButtonCloseClick(go);
    }

    private void OnButtonHpClick(GameObject go)
    {
        SetCurrentSortType(SortType.Hp);
        OnButtonCloseClick(go);
    }

    private void OnButtonLvClick(GameObject go)
    {
        SetCurrentSortType(SortType.Level);
        OnButtonCloseClick(go);
    }

    private void OnButtonProfessionClick(GameObject go)
    {
        SetCurrentSortType(SortType.Profession);
        OnButtonCloseClick(go);
    }

    private void OnButtonAttackClick(GameObject go)
    {
        SetCurrentSortType(SortType.Attack);
        OnButtonCloseClick(go);
    }

    private void OnButtonStarClick(GameObject go)
    {
        SetCurrentSortType(SortType.Star);
        OnButtonCloseClick(go);
    }

    private void OnButtonTypeClick(GameObject go)
    {
        SetCurrentSortType(SortType.Type);
        OnButtonCloseClick(go);
    }
}
