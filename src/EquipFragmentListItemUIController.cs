/*
 * Fills one equipment-fragment row from a ClientEquipFragmentInfo and reports clicks on its icon,
 * combine and drop-search buttons. InitWithEquipFragment sets the parts fixed for the equipment
 * (title by subtype, icon, EquipId) and then calls UpdateWithEquipFragment, which can also be
 * called alone to refresh the changing fields. SetCollect compares the collected count with the
 * required count to decide which of the two action buttons shows. Each event passes this
 * controller, so one listener can serve many rows and read EquipId to tell them apart.
 */
using UnityEngine;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Core;
using System.Collections.Generic;

public class EquipFragmentListItemUIController : EquipKongfuItemListItemUIControllerBase
{

    [AutoBind]
    public GameObject Collected;
    [AutoBind]
    public UISprite CollectedCopperBorder;
    [AutoBind]
    public UISprite CollectedGoldBorder;
    [AutoBind]
    public UISprite CollectedSilverBorder;

    [AutoBind]
    public UILabel CollectCompleteLabel;
    [AutoBind]
    public UIProgressBar CollectedProcessBar;
    [AutoBind]
    public UILabel CollectedValueLabel;

    [AutoBind]
    public GameObject Property1;
    [AutoBind]
    public UILabel Property1NameUILabel;
    [AutoBind]
    public UILabel Property1ValueUILabel;

    [AutoBind]
    public GameObject Property2;
    [AutoBind]
    public UILabel Property2NameUILabel;
    [AutoBind]
    public UILabel Property2ValueUILabel;

    [AutoBind]
    public UILabel SubStarValueLabel;   //副星值

    [AutoBind]
    public UIButton CombineButton;
    [AutoBind]
    public UIButton LookForDropButton;
    /// <summary>
    /// Copied from the fragment in InitWithEquipFragment; listeners can read it from the controller
    /// each event passes.
    /// </summary>
    [HideInInspector]
    public int EquipId;

    [HideInInspector]
    public event System.Action<EquipFragmentListItemUIController> EventOnIconSpriteClick;
    [HideInInspector]
    public event System.Action<EquipFragmentListItemUIController> EventOnCombineButtonClick;
    [HideInInspector]
    public event System.Action<EquipFragmentListItemUIController> EventOnLookForDropButtonClick;

    /// <summary>
    /// Wires the inherited icon sprite and both buttons, once per object.
    /// </summary>
    void Awake()
    {
        UIEventListener.Get(CombineButton.gameObject).onClick += OnCombineButtonClick;
        UIEventListener.Get(LookForDropButton.gameObject).onClick += OnLookForDropButtonClick;
        UIEventListener.Get(IconSprite.gameObject).onClick += OnIconSpriteClick;
    }

    /// <summary>
    /// Runs the base cleanup first, then drops this row's own subscribers.
    /// </summary>
    public override void ClearContext()
    {
        base.ClearContext();
        EventOnCombineButtonClick = null;
        EventOnIconSpriteClick = null;
        EventOnLookForDropButtonClick = null;
    }

    public void InitWithEquipFragment(ClientEquipFragmentInfo equipFragmentInfo, Dictionary<string, SpriteInfo> spriteDict)
    {
        // Subtypes other than these three leave the title as it was.
        switch (equipFragmentInfo.ConfEquipInfo.SubType)
        {
            case Quaterex.ProjectM.Config.EquipSubType.EquipSubType_Weapon:
                SetTitle("Weapon");
                break;
            case Quaterex.ProjectM.Config.EquipSubType.EquipSubType_Armor:
                SetTitle("Armor");
                break;
            case Quaterex.ProjectM.Config.EquipSubType.EquipSubType_Jewelry:
                SetTitle("Jewelry");
                break;
            default:
                break;
        }

        // The dictionary indexer throws KeyNotFoundException if the icon name is not a key.
        SetIconSprite(spriteDict[equipFragmentInfo.ConfEquipInfo.IconRes]);
        EquipId = equipFragmentInfo.EquipId;
        UpdateWithEquipFragment(equipFragmentInfo);
    }

    public void UpdateWithEquipFragment(ClientEquipFragmentInfo equipFragmentInfo)
    {
        SetBackBoard(equipFragmentInfo.ConfEquipInfo.Star);
        SetName(equipFragmentInfo.ConfEquipInfo.Name);
        // Attack and HP are written as zero, which SetATK and SetHP display as a dash.
        SetATK(0);
        SetHP(0);
        SetSubStar(equipFragmentInfo.SubStar);
        SetCollect((int)equipFragmentInfo.CurrCount, equipFragmentInfo.CombineCount);
    }

    /// <summary>
    /// A count of zero deactivates the whole row, though the labels are still filled. The bar uses
    /// float division: 3 of 5 gives 0.6 and shows LookForDropButton, and 5 of 5 shows the complete
    /// label and CombineButton. 6 of 5 shows CombineButton without the complete label, since that
    /// label needs an exact match.
    /// </summary>
    public void SetCollect(int curr, int max)
    {
        if (curr == 0)
        {
            transform.gameObject.SetActive(false);
        }
        CollectedValueLabel.text = string.Format("{0}/{1}", curr, max);
        CollectedProcessBar.value = curr * 1.0f / max;
        CollectCompleteLabel.gameObject.SetActive(curr == max);
        if (curr >= max)
        {
            SetActiveButton("CombineButton");
        }
        else
        {
            SetActiveButton("LookForDropButton");
        }
    }

    public void SetATK(int value)
    {
        Property1ValueUILabel.text = value == 0 ? "-" : value.ToString();
    }

    public void SetHP(int value)
    {
        Property2ValueUILabel.text = value == 0 ? "-" : value.ToString();
    }

    /// <summary>
    /// These write to the same value labels as SetATK and SetHP, so whichever call comes last
    /// decides the shown text.
    /// </summary>
    public void SetProperty1(string properytyName, string properytyValue)
    {
        SetProperty(Property1NameUILabel, properytyName);
        SetProperty(Property1ValueUILabel, properytyValue);
    }

    public void SetProperty2(string properytyName, string properytyValue)
    {
        SetProperty(Property2NameUILabel, properytyName);
        SetProperty(Property2ValueUILabel, properytyValue);
    }

    private void SetProperty(UILabel label, string value)
    {
        label.text = value;
    }

    public void SetSubStar(int value)
    {
        SubStarValueLabel.text = value.ToString();
    }

    /// <summary>
    /// Hides both buttons, then shows the named one; any other string leaves both hidden.
    /// </summary>
    public void SetActiveButton(string button)
    {
        CombineButton.gameObject.SetActive(false);
        LookForDropButton.gameObject.SetActive(false);

        switch (button)
        {
            case "CombineButton":
                CombineButton.gameObject.SetActive(true);
                break;
            case "LookForDropButton":
                LookForDropButton.gameObject.SetActive(true);
                break;
            default:
                break;
        }
    }

    #region Delegate

    /// <summary>
    /// Logs every icon click before raising the event.
    /// </summary>
    private void OnIconSpriteClick(GameObject go)
    {
        Debug.Log("OnIconSpriteClick");
        if (EventOnIconSpriteClick != null)
            EventOnIconSpriteClick(this);
    }

    private void OnCombineButtonClick(GameObject go)
    {
        if (EventOnCombineButtonClick != null)
            EventOnCombineButtonClick(this);
    }

    private void OnLookForDropButtonClick(GameObject go)
    {
        if (EventOnLookForDropButtonClick != null)
            EventOnLookForDropButtonClick(this);
    }

    #endregion
}
