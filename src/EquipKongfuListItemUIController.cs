/*
 * Fills one row of an owned equip or kongfu list from a ClientEquipInfo or ClientKongfuInfo, and
 * reports clicks on its icon and its four action buttons. Each init method sets the title, icon,
 * star board, name, level, sub star, owner mark and the single visible action button. It also
 * stores InstanceId so a subscriber can tell which instance the row shows. Equip rows fill the two
 * property slots from attack and HP and hide the reform group; kongfu rows fill them from the
 * enhance property list and show the reform level. Awake wires the listeners once, and
 * ClearContext empties all five events.
 */
using UnityEngine;
using Quaterex.ProjectM.ClientLogicData;
using System.Collections.Generic;
using System;
using Core = Quaterex.ProjectM.Core;
using Config = Quaterex.ProjectM.Config;

public class EquipKongfuListItemUIController : EquipKongfuItemListItemUIControllerBase {
    [AutoBind]
    public GameObject EquipedWithMark;
    [AutoBind]
    public UILabel EquipedWithCardNameLabel;

    [AutoBind]
    public GameObject IconMark;
    [AutoBind]
    public GameObject SelectedLabel;

    [AutoBind]
    public GameObject EquipKongfuInfo;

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
    public UILabel LVValueLabel;

    [AutoBind]
    public GameObject Reform;
    [AutoBind]
    public UILabel ReformValueUILabel;

    [AutoBind]
    public UILabel SubStarValueLabel;

    [AutoBind]
    public UIButton EquipButton;
    [AutoBind]
    public UIButton EquipEnhanceButton;
    [AutoBind]
    public UIButton KongfuEnhanceButton;
    [AutoBind]
    public UIButton SelectButton;

    /// <summary>
    /// Copied from the equip or kongfu instance during init. Event subscribers read it, since the
    /// events pass only this row.
    /// </summary>
    [HideInInspector]
    public ulong InstanceId;

    [HideInInspector]
    public event Action<EquipKongfuListItemUIController> EventOnIconSpriteClick;

    [HideInInspector]
    public event Action<EquipKongfuListItemUIController> EventOnEquipButtonClick;

    [HideInInspector]
    public event Action<EquipKongfuListItemUIController> EventOnEquipEnhanceButtonClick;

    [HideInInspector]
    public event Action<EquipKongfuListItemUIController> EventOnKongfuEnhanceButtonClick;

    [HideInInspector]
    public event Action<EquipKongfuListItemUIController> EventOnSelectButtonClick;

    /// <summary>
    /// The listener handlers are added once per instance. ClearContext removes only the public
    /// event subscribers, not these.
    /// </summary>
    void Awake() {
        UIEventListener.Get(this.EquipButton.gameObject).onClick += this.OnEquipButtonClick;
        UIEventListener.Get(this.EquipEnhanceButton.gameObject).onClick += this.OnEquipEnhanceButtonClick;
        UIEventListener.Get(this.KongfuEnhanceButton.gameObject).onClick += this.OnKongfuEnhanceButtonClick;
        UIEventListener.Get(this.SelectButton.gameObject).onClick += this.OnSelectButtonClick;

        UIEventListener.Get(this.IconSprite.gameObject).onClick += this.OnIconSpriteClick;
    }

    public override void ClearContext() {
        base.ClearContext();

        this.EventOnEquipButtonClick = null;
        this.EventOnEquipEnhanceButtonClick = null;
        this.EventOnIconSpriteClick = null;
        this.EventOnKongfuEnhanceButtonClick = null;
        this.EventOnSelectButtonClick = null;
    }

    /// <summary>
    /// buttonName selects the single action button that SetActiveButton shows. A missing IconRes in
    /// spriteDict throws from the indexer. An unmatched sub type leaves the previous title in
    /// place.
    /// </summary>
    public void InitWithEquipInstance(ClientEquipInfo equip, Dictionary<String, Core.SpriteInfo> spriteDict, String buttonName) {
        switch(equip.ConfEquipInfo.SubType) {
            case Config.EquipSubType.EquipSubType_Weapon:
                this.SetTitle("Weapon");
                break;
            case Config.EquipSubType.EquipSubType_Armor:
                this.SetTitle("Armor");
                break;
            case Config.EquipSubType.EquipSubType_Jewelry:
                this.SetTitle("Jewelry");
                break;
            default:
                break;
        }

        this.SetIconSprite(spriteDict[equip.ConfEquipInfo.IconRes]);
        this.SetActiveButton(buttonName);

        this.InstanceId = equip.InstanceId;
        this.UpdateWithEquipInstanceItem(equip);
    }

    /// <summary>
    /// Can be called again to refresh a row after the equip changes. The level maximum is the
    /// player context's bjLevel times 2: with a bjLevel of 30 and enhance level 12, the row shows
    /// 12/60.
    /// </summary>
    public void UpdateWithEquipInstanceItem(ClientEquipInfo equipInfo) {
        this.SetMark(string.Empty);
        this.SetBackBoard(equipInfo.ConfEquipInfo.Star);
        this.SetName(equipInfo.ConfEquipInfo.Name);
        this.SetATK(equipInfo.AttackAdd);
        this.SetHP(equipInfo.HPAdd);
        this.SetLevel((int)equipInfo.EnhanceLevel, Core.GameClient.instance.playerContext.bjLevel * 2);
        this.SetSubStar(equipInfo.ConfEquipInfo.SubStar);

		// A null owner passes null, which hides the equipped-with mark; otherwise the owning
		// card's name is shown.
		ClientCardInfo cardOwner = equipInfo.GetOwner();
		this.SetEquipedWithMark((cardOwner == null) ? null : (cardOwner.CardName));
        // Hidden here because only kongfu rows use reform; SetKongfuProperties turns it back on
        // for those.
        this.Reform.SetActive(false);
    }

    /// <summary>
    /// Unlike the equip path, there is no separate update method, and the level maximum comes from
    /// the kongfu itself rather than from the player level.
    /// </summary>
    public void InitWithKongfuInstance(ClientKongfuInfo kongfu, Dictionary<String, Core.SpriteInfo> spriteDict, String buttonName) {
        switch(kongfu.ConfKongfuInfo.SubType) {
            case Config.KongfuSubType.KongfuSubType_NeiGong:
                this.SetTitle("NeiGong");
                break;
            case Config.KongfuSubType.KongfuSubType_WaiGong:
                this.SetTitle("WaiGong");
                break;
            case Config.KongfuSubType.KongfuSubType_QingGong:
                this.SetTitle("QingGong");
                break;
            case Config.KongfuSubType.KongfuSubType_QiTaGong:
                this.SetTitle("QiTaGong");
                break;
            default:
                break;
        }

        this.SetIconSprite(spriteDict[kongfu.ConfKongfuInfo.IconRes]);

        this.SetMark(string.Empty);
        this.SetBackBoard(kongfu.ConfKongfuInfo.Star);
        this.SetName(kongfu.ConfKongfuInfo.Name);
        this.SetKongfuProperties(kongfu);
        this.SetLevel((int)kongfu.EnhanceLevel, kongfu.EnhanceLevelMax);
        this.SetSubStar(kongfu.ConfKongfuInfo.SubStar);
		ClientCardInfo cardOwner = kongfu.GetOwner();
		this.SetEquipedWithMark((cardOwner == null) ? null : (cardOwner.CardName));
        this.InstanceId = kongfu.InstanceId;

        this.SetActiveButton(buttonName);
    }

    /// <summary>
    /// Only Selected can keep the mark visible. Any other non-empty mark hides IconMark again, and
    /// an empty one hides it at once.
    /// </summary>
    public void SetMark(string mark) {
        Debug.Log("SetMark " + mark);
        if(mark == String.Empty) {
            this.IconMark.gameObject.SetActive(false);
            return;
        }

        this.IconMark.gameObject.SetActive(true);

        this.SelectedLabel.gameObject.SetActive(false);

        switch(mark) {
            case "Selected":
                this.SelectedLabel.gameObject.SetActive(true);
                break;
            default:
                this.IconMark.gameObject.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Null and empty both hide the mark, so an unowned item needs no special call.
    /// </summary>
    public void SetEquipedWithMark(string owner) {
        if(String.IsNullOrEmpty(owner)) {
            this.EquipedWithMark.SetActive(false);
        } else {
            this.EquipedWithMark.SetActive(true);
            this.EquipedWithCardNameLabel.text = owner;
        }
    }

    /// <summary>
    /// Writes only the value label of slot 1, and a 0 shows a dash. SetHP does the same for slot 2,
    /// and neither touches the name labels.
    /// </summary>
    public void SetATK(int value) {
        this.Property1ValueUILabel.text = value == 0 ? "-" : value.ToString();
    }

    public void SetHP(int value) {
        this.Property2ValueUILabel.text = value == 0 ? "-" : value.ToString();
    }

    /// <summary>
    /// Shows curr/max exactly as given, for example 3/10, with no clamping.
    /// </summary>
    public void SetLevel(int curr, int max) {
        this.LVValueLabel.text = String.Format("{0}/{1}", curr, max);
    }

    /// <summary>
    /// Blanks both slots, then fills at most two from the enhance list. The first entry goes into
    /// slot 2 and the second into slot 1. A type 0 value is shown as a plain number, so 120 shows
    /// as +120. Any other type is read in units of 1/10000 and shown as a percent: 1500 becomes 15
    /// and prints as +15.0%. A null list leaves both slots blank.
    /// </summary>
    void SetKongfuProperties(ClientKongfuInfo kongfu) {
        List<KeyValuePair<Config.ConfPropertiesNameInfo, System.Int32>> propertyList = kongfu.GetEnhancePropertiesList();
        string[] propertyName = new string[2];
        string[] propertyValue = new string[2];

        this.SetProperty1(String.Empty, String.Empty);
        this.SetProperty2(String.Empty, String.Empty);
        if(propertyList != null) {
            // Caps the count at the array length of 2, so any further entries in the list are
            // ignored.
            int propertyCount = propertyList.Count < propertyName.Length ? propertyList.Count : propertyName.Length;

            for(int i = 0; i < propertyCount; i++) {
                propertyName[i] = propertyList[i].Key.PropertiesName;
                propertyValue[i] = propertyList[i].Key.PropertiesType == 0 ?
                    String.Format("+{0}", propertyList[i].Value.ToString()) :
                        String.Format("+{0:F1}%", (propertyList[i].Value / 10000.0f) * 100f);
                if(i == 0) {
                    this.SetProperty2(propertyName[i], propertyValue[i]);
                } else if(i == 1) {
                    this.SetProperty1(propertyName[i], propertyValue[i]);
                } else {
                    Debug.LogError("Property Out of Range");
                }
            }
        }
        // Shown for every kongfu, even when the list is null, since the reform level is separate
        // from the properties.
        this.Reform.SetActive(true);
        this.ReformValueUILabel.text = kongfu.ReformLevel.ToString();
    }

    /// <summary>
    /// Sets both the name and value labels of slot 1; SetProperty2 does the same for slot 2.
    /// </summary>
    public void SetProperty1(string properytyName, string properytyValue) {
        this.SetProperty(this.Property1NameUILabel, properytyName);
        this.SetProperty(this.Property1ValueUILabel, properytyValue);
    }

    public void SetProperty2(string properytyName, string properytyValue) {
        this.SetProperty(this.Property2NameUILabel, properytyName);
        this.SetProperty(this.Property2ValueUILabel, properytyValue);
    }

    void SetProperty(UILabel label, string value) {
        label.text = value;
    }

    /// <summary>
    /// Writes the number as is, so 0 shows as 0 rather than a dash.
    /// </summary>
    public void SetSubStar(int value) {
        this.SubStarValueLabel.text = value.ToString();
    }

    /// <summary>
    /// Hides all four buttons, then shows the one named. An unknown or empty name leaves the row
    /// with no action button.
    /// </summary>
    public void SetActiveButton(string button) {
        this.EquipButton.gameObject.SetActive(false);
        this.EquipEnhanceButton.gameObject.SetActive(false);
        this.KongfuEnhanceButton.gameObject.SetActive(false);
        this.SelectButton.gameObject.SetActive(false);

        switch(button) {
            case "EquipButton":
                this.EquipButton.gameObject.SetActive(true);
                break;
            case "EquipEnhanceButton":
                this.EquipEnhanceButton.gameObject.SetActive(true);
                break;
            case "KongfuEnhanceButton":
                this.KongfuEnhanceButton.gameObject.SetActive(true);
                break;
            case "SelectButton":
                this.SelectButton.gameObject.SetActive(true);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Each handler passes this row to its event if anyone has subscribed; the clicked object from
    /// the listener is not used.
    /// </summary>
    void OnIconSpriteClick(GameObject go) {
        Debug.Log("OnIconSpriteClick");
        if(this.EventOnIconSpriteClick != null) {
            this.EventOnIconSpriteClick(this);
        }
    }

    void OnEquipButtonClick(GameObject go) {
        if(this.EventOnEquipButtonClick != null) {
            this.EventOnEquipButtonClick(this);
        }
    }

    void OnEquipEnhanceButtonClick(GameObject go) {
        if(this.EventOnEquipEnhanceButtonClick != null) {
            this.EventOnEquipEnhanceButtonClick(this);
        }
    }

    void OnKongfuEnhanceButtonClick(GameObject go) {
        if(this.EventOnKongfuEnhanceButtonClick != null) {
            this.EventOnKongfuEnhanceButtonClick(this);
        }
    }

    void OnSelectButtonClick(GameObject go) {
        if(this.EventOnSelectButtonClick != null) {
            this.EventOnSelectButtonClick(this);
        }
    }
}
