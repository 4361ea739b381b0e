/*
 * Shows one piece of equipment in either an enhance mode or a reform mode. It also forwards every
 * button click to a public event, so the owner decides what each click does and then calls back in
 * with data to display. Awake wires the clicks once. InitWithEquip must run before any method that
 * reads equipInfo, which covers UpdateEnhanceInfo, UpdateReformProperty, SetReformResult and both
 * Start*Result methods. SwitchMode hides every mode panel and button, then shows the set for the
 * chosen mode. Within reform mode, UpdateReformProperty and SetReformResult switch between the
 * property view with the reform buttons and the result view with accept and give-up.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.LogicData;


/// <summary>
/// Passive view with no game rules of its own: it only fills labels, toggles objects and raises
/// click events.
/// </summary>
public class EquipEnhanceReformUIController : UIControllerBase
{
    // Use this for initialization
    void Awake()
    {
        // Each button's GameObject gets a listener that forwards to the matching event, so every
        // button field must already be assigned when Awake runs; otherwise reading .gameObject
        // fails here.
        UIEventListener.Get(MainUIButton.gameObject).onClick += OnMainUIButtonClick;
        UIEventListener.Get(ReturnButton.gameObject).onClick += OnReturnButtonClick;
        UIEventListener.Get(EnhaceTab.gameObject).onClick += OnEnhaceTabClick;
        UIEventListener.Get(AutoEnhaceButton.gameObject).onClick += OnAutoEnhaceButtonClick;
        UIEventListener.Get(EnhaceButton.gameObject).onClick += OnEnhaceButtonClick;
        UIEventListener.Get(ReformTab.gameObject).onClick += OnReformTabClick;
        UIEventListener.Get(Reform1Button.gameObject).onClick += OnReform1ButtonClick;
        UIEventListener.Get(Reform5Button.gameObject).onClick += OnReform5ButtonClick;
        UIEventListener.Get(AcceptButton.gameObject).onClick += OnAcceptButtonClick;
        UIEventListener.Get(GiveUpButton.gameObject).onClick += OnGiveUpButtonClick;
    }

    /// <summary>
    /// Each event is raised only when something has subscribed, and none carries arguments;
    /// HideInInspector keeps them out of the Inspector.
    /// </summary>
    [HideInInspector]
    public event Action EventOnMainUIButtonClick;
    [HideInInspector]
    public event Action EventOnReturnButtonClick;
    [HideInInspector]
    public event Action EventOnEnhaceTabClick;
    [HideInInspector]
    public event Action EventOnAutoEnhaceButtonClick;
    [HideInInspector]
    public event Action EventOnEnhaceButtonClick;
    [HideInInspector]
    public event Action EventOnReformTabClick;
    [HideInInspector]
    public event Action EventOnReform1ButtonClick;
    [HideInInspector]
    public event Action EventOnReform5ButtonClick;
    [HideInInspector]
    public event Action EventOnAcceptButtonClick;
    [HideInInspector]
    public event Action EventOnGiveUpButtonClick;

    [AutoBind]
    public UIButton MainUIButton;
    [AutoBind]
    public UIButton ReturnButton;
    [AutoBind]
    public UIButton EnhaceTab;
    [AutoBind]
    public UIButton AutoEnhaceButton;
    [AutoBind]
    public UIButton EnhaceButton;
    [AutoBind]
    public UIButton ReformTab;
    [AutoBind]
    public UIButton Reform1Button;
    [AutoBind]
    public UIButton Reform5Button;
    [AutoBind]
    public UIButton AcceptButton;
    [AutoBind]
    public UIButton GiveUpButton;
    [AutoBind]
    public UILabel EquipNameLabel;
    [AutoBind]
    public UISprite EquipIcon;
    [AutoBind]
    public UILabel EquipTypeLabel;
    [AutoBind]
    public UILabel BasicLevelValueLabel;
    [AutoBind]
    public UILabel BasicAttackValueLabel;
    [AutoBind]
    public UILabel BasicHPValueLabel;
    [AutoBind]
    public UILabel BasicDamageValueLabel;
    [AutoBind]
    public UILabel BasicDamageRecvValueLabel;
    [AutoBind]
    public GameObject EnhaceInfoDownRoot;
    [AutoBind]
    public UILabel DiscribeLabel;
    [AutoBind]
    public GameObject EnhaceInfoRightRoot;
    [AutoBind]
    public UILabel CurrentAttackValueLabel;
    [AutoBind]
    public UILabel NextAttackValueLabel;
    [AutoBind]
    public UILabel CurrentHPValueLabel;
    [AutoBind]
    public UILabel NextHPValueLabel;
    [AutoBind]
    public UILabel CurrentLVValueLabel;
    [AutoBind]
    public UILabel NextLVValueLabel;
    [AutoBind]
    public UILabel ConsumeValueLabel;
    [AutoBind]
    public UILabel GameMoneyValueLabel;
    [AutoBind]
    public GameObject ReformInfoDownRoot;
    [AutoBind]
    public UILabel StoneValueLabel;
    [AutoBind]
    public UILabel GoldMoneyValueLabel;

    /// <summary>
    /// Only ReformCheckBox2 is read in this class, through IsAdvanceReform.
    /// </summary>
    [AutoBind]
    public UIToggle ReformCheckBox1;
    [AutoBind]
    public UIToggle ReformCheckBox2;

    [AutoBind]
    public GameObject ReformInfoRightRoot;
    [AutoBind]
    public GameObject ReformPropertyRoot;

    /// <summary>
    /// Property rows for the reform view; UpdateReformProperty gives each one the equipment's
    /// current reform-only bonus and its reform maximum.
    /// </summary>
    [AutoBind]
    public EquipReformPropertiyUIController ReformPropertyAttack;
    [AutoBind]
    public EquipReformPropertiyUIController ReformPropertyHP;
    [AutoBind]
    public EquipReformPropertiyUIController ReformPropertyDemageRecv;
    [AutoBind]
    public EquipReformPropertiyUIController ReformPropertyDamageAdd;

    [AutoBind]
    public GameObject ReformResultRoot;
    /// <summary>
    /// Result rows for the reform view; SetReformResult gives each one the base value, the current
    /// reform bonus and the newly rolled value.
    /// </summary>
    [AutoBind]
    public EquipReformResultUIController ReformResultAttack;
    [AutoBind]
    public EquipReformResultUIController ReformResultHP;
    [AutoBind]
    public EquipReformResultUIController ReformResultDemageRecv;
    [AutoBind]
    public EquipReformResultUIController ReformResultDamageAdd;

    [AutoBind]
    public GameObject EnhanceResultRoot;
    [AutoBind]
    public EquipEnhanceResultUIController EnhanceResultCritical;
    [AutoBind]
    public EquipEnhanceResultUIController EnhanceResultNormal;

    [AutoBind]
    public GameObject EquipEnhanceEffectRoot;

    [UnbindDependence]
    [AutoBind("Assets/ArtistAssets/Effects/UI/5150_equipUpgrade1.prefab", BindRange.InProject)]
    public GameObject EquipEnhanceEffectPrefab;

    [UnbindDependence]
    [AutoBind("Assets/ArtistAssets/Effects/UI/5150_equipUpgrade1.prefab", BindRange.InProject)]
    public GameObject EquipEnhanceReformEffectPrefab;

    /// <summary>
    /// Holds the last string passed to SwitchMode; nothing else in the class writes it.
    /// </summary>
    [HideInInspector]
    public string Mode { get; private set; }
    /// <summary>
    /// Null until InitWithEquip runs, so the update and result methods throw if they are called
    /// earlier.
    /// </summary>
    [HideInInspector]
    public ClientEquipInfo equipInfo { get; private set; }

    /// <summary>
    /// Expects "Enhance", "Reform" or "ReformResult"; the two reform names produce the same layout
    /// here.
    /// </summary>
    public void SwitchMode(string mode)
    {
        // Mode is stored before validation, so an unknown name is kept even though the method then
        // throws.
        Mode = mode;
        // Everything is hidden first, so switching from one mode cannot leave the other mode's
        // panels or buttons visible.
        EnhaceInfoDownRoot.SetActive(false);
        EnhaceInfoRightRoot.SetActive(false);
        ReformInfoDownRoot.SetActive(false);
        ReformInfoRightRoot.SetActive(false);
        // The enhance result root is hidden on every switch, and neither case turns it back on.
        EnhanceResultRoot.SetActive(false);

        AutoEnhaceButton.gameObject.SetActive(false);
        EnhaceButton.gameObject.SetActive(false);
        Reform1Button.gameObject.SetActive(false);
        Reform5Button.gameObject.SetActive(false);
        AcceptButton.gameObject.SetActive(false);
        GiveUpButton.gameObject.SetActive(false);

        switch (Mode)
        {
            case "Enhance":
                EnhaceInfoDownRoot.SetActive(true);
                EnhaceInfoRightRoot.SetActive(true);
                // The two sprite names swap between the tabs to mark which one is active; the
                // reform case mirrors this assignment.
                EnhaceTab.normalSprite = "Button_B_001";
                ReformTab.normalSprite = "Button_B_002";

                AutoEnhaceButton.gameObject.SetActive(true);
                EnhaceButton.gameObject.SetActive(true);

                // Raises the active tab's depth within this controller's hierarchy so it draws
                // above the other tab.
                NGUITools.BringForwardInRoot(EnhaceTab.gameObject, this.gameObject);
                break;
            // This case shows Reform1, Reform5, Accept and GiveUp together; UpdateReformProperty
            // or SetReformResult then hides whichever pair does not fit the current view.
            case "Reform":
            case "ReformResult":
                ReformInfoDownRoot.SetActive(true);
                ReformInfoRightRoot.SetActive(true);
                EnhaceTab.normalSprite = "Button_B_002";
                ReformTab.normalSprite = "Button_B_001";

                Reform1Button.gameObject.SetActive(true);
                Reform5Button.gameObject.SetActive(true);
                AcceptButton.gameObject.SetActive(true);
                GiveUpButton.gameObject.SetActive(true);

                NGUITools.BringForwardInRoot(ReformTab.gameObject, this.gameObject);
                break;
            default:
                // By this point every panel and action button has already been hidden, so an
                // unknown mode leaves the screen without them.
                throw new System.Exception("unkonwn mode");
        }
    }

    /// <summary>
    /// Keeps the equipment for later updates and fills the parts of the screen that do not depend
    /// on mode.
    /// </summary>
    public void InitWithEquip(ClientEquipInfo equip, Dictionary<string, SpriteInfo> spriteDict)
    {
        equipInfo = equip;
        SetBasicInfo(equipInfo, spriteDict);
        SetDesc(equip);
    }

    private void SetBasicInfo(ClientEquipInfo equip, Dictionary<string, SpriteInfo> spriteDict)
    {
        EquipNameLabel.text = equip.ConfEquipInfo.Name;
        // The dictionary indexer throws KeyNotFoundException if the icon resource name has no
        // entry in spriteDict.
        SpriteInfo sp = spriteDict[equip.ConfEquipInfo.IconRes];
        EquipIcon.atlas = sp.atlas;
        EquipIcon.spriteName = sp.spriteName;
        EquipTypeLabel.text = equip.GetTypeName();
        // The level is shown as "current/limit", where the limit is twice bjLevel; for example,
        // enhance level 7 with bjLevel 10 shows "7/20".
        BasicLevelValueLabel.text = String.Format("{0}/{1}", equip.EnhanceLevel, GameClient.instance.playerContext.bjLevel * 2);
        BasicAttackValueLabel.text = equip.AttackAdd.ToString();
        BasicHPValueLabel.text = equip.HPAdd.ToString();
        BasicDamageRecvValueLabel.text = equip.DamageRecvAdd.ToString();
        BasicDamageValueLabel.text = equip.DamageAdd.ToString();
    }

    private void SetDesc(ClientEquipInfo equip)
    {
        DiscribeLabel.text = equip.ConfEquipInfo.BriefDesc;
    }

    /// <summary>
    /// Fills the enhance panel from equipInfo; gameMoney is only displayed and is never compared
    /// with the cost here.
    /// </summary>
    public void UpdateEnhanceInfo(int gameMoney)
    {
        // A next-level attack value of 0 hides the whole row (the label's parent), while the label
        // text is still written below.
        if (equipInfo.GetPropertiesByIdForNextEnhanceLevel(PropertiesId.PropertiesId_AttackAdd) == 0)
        {
            NextAttackValueLabel.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            NextAttackValueLabel.transform.parent.gameObject.SetActive(true);
        }

        // Same rule for HP: a next-level value of 0 hides its row.
        if (equipInfo.GetPropertiesByIdForNextEnhanceLevel(PropertiesId.PropertiesId_HPAdd) == 0)
        {
            NextHPValueLabel.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            NextHPValueLabel.transform.parent.gameObject.SetActive(true);
        }

        CurrentAttackValueLabel.text = equipInfo.AttackAdd.ToString();
        NextAttackValueLabel.text = equipInfo.GetPropertiesByIdForNextEnhanceLevel(PropertiesId.PropertiesId_AttackAdd).ToString();
        CurrentHPValueLabel.text = equipInfo.HPAdd.ToString();
        NextHPValueLabel.text = equipInfo.GetPropertiesByIdForNextEnhanceLevel(PropertiesId.PropertiesId_HPAdd).ToString();
        CurrentLVValueLabel.text = equipInfo.EnhanceLevel.ToString();
        // The next level is computed here as current plus one; for example, 7 shows 8.
        NextLVValueLabel.text = (equipInfo.EnhanceLevel + 1).ToString();
        GameMoneyValueLabel.text = gameMoney.ToString();
        ConsumeValueLabel.text = equipInfo.GetEnhanceCost().ToString();
    }

    /// <summary>
    /// Writes the given counts as they are; nothing here checks them against any cost.
    /// </summary>
    public void UpdateReformDownPart(int stoneCount, int goldMoney)
    {
        StoneValueLabel.text = stoneCount.ToString();
        GoldMoneyValueLabel.text = goldMoney.ToString();
    }

    /// <summary>
    /// Switches the reform area to the property view: the reform buttons come back, accept and
    /// give-up are hidden, and each row shows its reform-only bonus against its maximum.
    /// </summary>
    public void UpdateReformProperty()
    {
        ReformPropertyRoot.SetActive(true);
        ReformResultRoot.SetActive(false);

        Reform1Button.gameObject.SetActive(true);
        Reform5Button.gameObject.SetActive(true);
        AcceptButton.gameObject.SetActive(false);
        GiveUpButton.gameObject.SetActive(false);

        ReformPropertyAttack.SetValue(equipInfo.GetPropertiesByIdForOnlyReform(PropertiesId.PropertiesId_AttackAdd), equipInfo.GetMaxPropertiesByIdForReform(PropertiesId.PropertiesId_AttackAdd));
        ReformPropertyHP.SetValue(equipInfo.GetPropertiesByIdForOnlyReform(PropertiesId.PropertiesId_HPAdd), equipInfo.GetMaxPropertiesByIdForReform(PropertiesId.PropertiesId_HPAdd));
        ReformPropertyDemageRecv.SetValue(equipInfo.GetPropertiesByIdForOnlyReform(PropertiesId.PropertiesId_DamageRecvAdd), equipInfo.GetMaxPropertiesByIdForReform(PropertiesId.PropertiesId_DamageRecvAdd));
        ReformPropertyDamageAdd.SetValue(equipInfo.GetPropertiesByIdForOnlyReform(PropertiesId.PropertiesId_DamageAdd), equipInfo.GetMaxPropertiesByIdForReform(PropertiesId.PropertiesId_DamageAdd));
    }

    /// <summary>
    /// Switches to the result view so the player can accept or give up the rolled values;
    /// reformResult must not be null, because its fields are read for every row.
    /// </summary>
    public void SetReformResult(EquipReformPropertyInfo reformResult)
    {
        ReformPropertyRoot.SetActive(false);
        ReformResultRoot.SetActive(true);

        Reform1Button.gameObject.SetActive(false);
        Reform5Button.gameObject.SetActive(false);
        AcceptButton.gameObject.SetActive(true);
        GiveUpButton.gameObject.SetActive(true);

        // Each row gets three values: the stat without reform, the current reform-only bonus, and
        // the new value from reformResult for that stat.
        ReformResultAttack.SetValue(equipInfo.GetPropertiesByIdForWithOutReform(PropertiesId.PropertiesId_AttackAdd), equipInfo.GetPropertiesByIdForOnlyReform(PropertiesId.PropertiesId_AttackAdd), reformResult.Attack);
        ReformResultHP.SetValue(equipInfo.GetPropertiesByIdForWithOutReform(PropertiesId.PropertiesId_HPAdd), equipInfo.GetPropertiesByIdForOnlyReform(PropertiesId.PropertiesId_HPAdd), reformResult.HP);
        ReformResultDemageRecv.SetValue(equipInfo.GetPropertiesByIdForWithOutReform(PropertiesId.PropertiesId_DamageRecvAdd), equipInfo.GetPropertiesByIdForOnlyReform(PropertiesId.PropertiesId_DamageRecvAdd), reformResult.DamageRecvAdd);
        ReformResultDamageAdd.SetValue(equipInfo.GetPropertiesByIdForWithOutReform(PropertiesId.PropertiesId_DamageAdd), equipInfo.GetPropertiesByIdForOnlyReform(PropertiesId.PropertiesId_DamageAdd), reformResult.DamageAdd); ;
    }

    /// <summary>
    /// True while the second reform checkbox is ticked; the caller decides what an advanced reform
    /// means.
    /// </summary>
    public bool IsAdvanceReform()
    {
        return ReformCheckBox2.value;
    }

    /// <summary>
    /// Rewrites the basic panel from whatever equipInfo holds at call time, so the caller must
    /// update that object first.
    /// </summary>
    public void StartEnhanceResult(int enhanceLevelInc, int hpInc, int attackInc)
    {
        BasicLevelValueLabel.text = String.Format("{0}/{1}", equipInfo.EnhanceLevel.ToString(), GameClient.instance.playerContext.bjLevel * 2);

        BasicHPValueLabel.text = equipInfo.HPAdd.ToString();
        BasicAttackValueLabel.text = equipInfo.AttackAdd.ToString();
        BasicDamageRecvValueLabel.text = equipInfo.DamageRecvAdd.ToString();
        BasicDamageValueLabel.text = equipInfo.DamageAdd.ToString();
    }

    /// <summary>
    /// Same refresh as StartEnhanceResult, used after a reform is applied.
    /// </summary>
    public void StartReformResult()
    {
        BasicLevelValueLabel.text = String.Format("{0}/{1}", equipInfo.EnhanceLevel.ToString(), GameClient.instance.playerContext.bjLevel * 2);
        BasicHPValueLabel.text = equipInfo.HPAdd.ToString();
        BasicAttackValueLabel.text = equipInfo.AttackAdd.ToString();
        BasicDamageRecvValueLabel.text = equipInfo.DamageRecvAdd.ToString();
        BasicDamageValueLabel.text = equipInfo.DamageAdd.ToString();
    }

    /// <summary>
    /// Every click handler below follows this pattern: it ignores the clicked object and raises its
    /// event only when that event has a subscriber.
    /// </summary>
    void OnMainUIButtonClick(GameObject go)
    {
        if (EventOnMainUIButtonClick != null)
        {
            EventOnMainUIButtonClick();
        }
    }

    void OnReturnButtonClick(GameObject go)
    {
        if (EventOnReturnButtonClick != null)
        {
            EventOnReturnButtonClick();
        }
    }

    void OnEnhaceTabClick(GameObject go)
    {
        if (EventOnEnhaceTabClick != null)
        {
            EventOnEnhaceTabClick();
        }
    }

    void OnAutoEnhaceButtonClick(GameObject go)
    {
        if (EventOnAutoEnhaceButtonClick != null)
        {
            EventOnAutoEnhaceButtonClick();
        }
    }

    void OnEnhaceButtonClick(GameObject go)
    {
        if (EventOnEnhaceButtonClick != null)
        {
            EventOnEnhaceButtonClick();
        }
    }

    void OnReformTabClick(GameObject go)
    {
        if (EventOnReformTabClick != null)
        {
            EventOnReformTabClick();
        }
    }

    void OnReform1ButtonClick(GameObject go)
    {
        if (EventOnReform1ButtonClick != null)
        {
            EventOnReform1ButtonClick();
        }
    }

    void OnReform5ButtonClick(GameObject go)
    {
        if (EventOnReform5ButtonClick != null)
        {
            EventOnReform5ButtonClick();
        }
    }

    void OnAcceptButtonClick(GameObject go)
    {
        if (EventOnAcceptButtonClick != null)
        {
            EventOnAcceptButtonClick();
        }
    }

    void OnGiveUpButtonClick(GameObject go)
    {
        if (EventOnGiveUpButtonClick != null)
        {
            EventOnGiveUpButtonClick();
        }
    }
}
