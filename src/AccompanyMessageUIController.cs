/*
 * Drives a character detail panel for an outside owner. Awake attaches click listeners to the
 * buttons, the card picture and the three equipment and three gongfu slot controllers, and each
 * click is raised again as a public event, with or without the clicked slot. The owner fills the
 * panel through setters for labels, sprites, evolution level and slot lock states, and through
 * PropertyEffect, which formats attack and HP changes onto one of two effect prefabs that are
 * created on first use. ClearContext drops every outside subscriber and passes the call on to the
 * six slot controllers, so the panel can be reused without old handlers firing.
 */
using System;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using UnityEngine;

public class AccompanyMessageUIController : UIControllerBase
{
	/// <summary>
	/// Parent for both property effect instances; each instance's local transform is reset against
	/// this object when it is created.
	/// </summary>
	[AutoBind]
	public GameObject PropertyEnhanceEffectUIRoot;

	/// <summary>
	/// Prefab for stat gains. SetPropertyEffectLabelValue instantiates it once into EffectObjCache.
	/// </summary>
	[UnbindDependence]
	[AutoBind("Assets/ArtistAssets/Prefabs/UI/Effect/PropertyAdditionEffectUIPrefab.prefab", BindRange.InProject)]
	public GameObject propertyEvolutionEffectUIPrefab;

	/// <summary>
	/// Instance of propertyEvolutionEffectUIPrefab. It stays null until the first
	/// SetPropertyEffectLabelValue call and is reused by every later call.
	/// </summary>
	private GameObject EffectObjCache;

	/// <summary>
	/// Prefab for stat losses. UnSetPropertyEffectLabelValue instantiates it once into
	/// UnSetEffectObjCache.
	/// </summary>
	[AutoBind("Assets/ArtistAssets/Prefabs/UI/Effect/PropertyReduceEffectUIPrefab.prefab", BindRange.InProject)]
	[UnbindDependence]
	public GameObject propertyUnSetEffectUIPrefab;

	/// <summary>
	/// Instance of the reduce prefab, kept apart from EffectObjCache so gain and loss effects each
	/// have their own object under the same root.
	/// </summary>
	private GameObject UnSetEffectObjCache;

	[AutoBind]
	public UIButton ExplainButton;

	[AutoBind]
	public UIButton CloseButton;

	[AutoBind]
	public UIButton EquipButton;

	[AutoBind]
	public UIButton ChangeButton;

	[AutoBind]
	public UIButton DischargeButton;

	[AutoBind]
	public UIButton ExplainInfoCloseButton;

	[AutoBind]
	public GameObject EquipNowButtonNewEventTag;

	[AutoBind]
	public GameObject ExplainInfoRoot;

	[AutoBind]
	public UILabel AddHpNumLabel;

	[AutoBind]
	public UILabel AddAttackNumLabel;

	[AutoBind]
	public UILabel CharacterNameLabel;

	[AutoBind]
	public UILabel LevelNumLabel;

	[AutoBind]
	public UILabel SkillNameLabel;

	[AutoBind]
	public UILabel SkillDescLabel;

	[AutoBind]
	public UISprite SkillIconSprite;

	/// <summary>
	/// Shows the card image and is also a click target: Awake routes its clicks to
	/// eventOnCardPictureClick.
	/// </summary>
	[AutoBind]
	public UISprite CharacterPicSprite;

	[AutoBind]
	public UILabel EvolutionValueLabel;

	/// <summary>
	/// Shown together with EvolutionValueLabel only when SetEvolutionLevel receives a level of 1 or
	/// more.
	/// </summary>
	[AutoBind]
	public GameObject BigPicEvolutionPlus;

	[AutoBind]
	public CardOverflyInfoUIController OverflyInfo;

	/// <summary>
	/// The three equipment slots. SetEquip picks weapon, armor or jewelry by EquipSubType.
	/// </summary>
	[AutoBind]
	public AccompanyUIEquipItemController EquipWeapon;

	[AutoBind]
	public AccompanyUIEquipItemController EquipArmor;

	[AutoBind]
	public AccompanyUIEquipItemController EquipAccessorie;

	/// <summary>
	/// The three gongfu slots. SetGongfu picks them by index 0, 1 and 2.
	/// </summary>
	[AutoBind]
	public AccompanyUIGongfuItemController Gongfu01;

	[AutoBind]
	public AccompanyUIGongfuItemController Gongfu02;

	[AutoBind]
	public AccompanyUIGongfuItemController Gongfu03;

	
	/// <summary>
	/// The private click handlers at the end of the class raise these events, each only when it has
	/// a subscriber. ClearContext resets all of them to null.
	/// </summary>
	[HideInInspector]
	public event Action eventOnCardPictureClick;

	
	[HideInInspector]
	public event Action eventOnExplainButtonClick;

	
	[HideInInspector]
	public event Action eventOnCloseButtonClick;

	
	[HideInInspector]
	public event Action eventOnEquipButtonClick;

	
	[HideInInspector]
	public event Action eventOnChangeButtonClick;

	
	[HideInInspector]
	public event Action eventOnDischargeButtonClick;

	
	[HideInInspector]
	public event Action eventOnExplainCloseButtonClick;

	
	/// <summary>
	/// Slot events pass the clicked slot, so one handler can tell which of the three equipment or
	/// gongfu slots was clicked.
	/// </summary>
	[HideInInspector]
	public event Action<AccompanyUIEquipItemController> eventOnEquipItemBackgroundClick;

	
	[HideInInspector]
	public event Action<AccompanyUIEquipItemController> eventOnEquipItemSpriteClick;

	
	[HideInInspector]
	public event Action<AccompanyUIEquipItemController> eventOnEquipLockedItemBackGroundClick;

	
	[HideInInspector]
	public event Action<AccompanyUIGongfuItemController> eventOnGongfuItemBackgroundClick;

	
	[HideInInspector]
	public event Action<AccompanyUIGongfuItemController> eventOnGongfuItemSpriteClick;

	
	[HideInInspector]
	public event Action<AccompanyUIGongfuItemController> eventOnGongfuLockedItemBackGroundClick;

	
	/// <summary>
	/// Runs once per component, and the listeners added here are never removed. ClearContext
	/// therefore clears only outside subscribers, and this wiring stays in place for reuse. The
	/// sprite, background and locked-background clicks of all slots feed one shared handler per
	/// kind; the slot instance passed along identifies the source.
	/// </summary>
	private void Awake()
	{
		UIEventListener.Get(this.ExplainButton.gameObject).onClick += this.OnExplainButtonClick;
		UIEventListener.Get(this.CloseButton.gameObject).onClick += this.OnCloseButtonClick;
		UIEventListener.Get(this.EquipButton.gameObject).onClick += this.OnEquipButtonClick;
		UIEventListener.Get(this.ChangeButton.gameObject).onClick += this.OnChangeButtonClick;
		UIEventListener.Get(this.DischargeButton.gameObject).onClick += this.OnDischargeButtonClick;
		UIEventListener.Get(this.CharacterPicSprite.gameObject).onClick += this.OnCardPictureClick;
		UIEventListener.Get(this.ExplainInfoCloseButton.gameObject).onClick += this.OnExplainCloseButtonClick;
		this.EquipWeapon.EventOnEquipmentSpriteClick += new Action<BattleTeamUIEquipController>(this.OnEquipmentSpriteClick);
		this.EquipWeapon.EventOnBackGroundClick += new Action<BattleTeamUIEquipController>(this.OnEquipmentBackgroundClick);
		this.EquipWeapon.EventOnLockBackGroundClick += new Action<AccompanyUIEquipItemController>(this.OnEquipmentLockedBackGroundClick);
		this.EquipArmor.EventOnEquipmentSpriteClick += new Action<BattleTeamUIEquipController>(this.OnEquipmentSpriteClick);
		this.EquipArmor.EventOnBackGroundClick += new Action<BattleTeamUIEquipController>(this.OnEquipmentBackgroundClick);
		this.EquipArmor.EventOnLockBackGroundClick += new Action<AccompanyUIEquipItemController>(this.OnEquipmentLockedBackGroundClick);
		this.EquipAccessorie.EventOnEquipmentSpriteClick += new Action<BattleTeamUIEquipController>(this.OnEquipmentSpriteClick);
		this.EquipAccessorie.EventOnBackGroundClick += new Action<BattleTeamUIEquipController>(this.OnEquipmentBackgroundClick);
		this.EquipAccessorie.EventOnLockBackGroundClick += new Action<AccompanyUIEquipItemController>(this.OnEquipmentLockedBackGroundClick);
		this.Gongfu01.EventOnGonfuSpriteClick += new Action<BattleTeamUIGongfuController>(this.OnGongfuItemSpriteClick);
		this.Gongfu01.EventOnBackGroundClick += new Action<BattleTeamUIGongfuController>(this.OnGongfuItemBackgroundClick);
		this.Gongfu01.EventOnLockBackGroundClick += new Action<AccompanyUIGongfuItemController>(this.OnGongfuItemLockedBackGroundClick);
		this.Gongfu02.EventOnGonfuSpriteClick += new Action<BattleTeamUIGongfuController>(this.OnGongfuItemSpriteClick);
		this.Gongfu02.EventOnBackGroundClick += new Action<BattleTeamUIGongfuController>(this.OnGongfuItemBackgroundClick);
		this.Gongfu02.EventOnLockBackGroundClick += new Action<AccompanyUIGongfuItemController>(this.OnGongfuItemLockedBackGroundClick);
		this.Gongfu03.EventOnGonfuSpriteClick += new Action<BattleTeamUIGongfuController>(this.OnGongfuItemSpriteClick);
		this.Gongfu03.EventOnBackGroundClick += new Action<BattleTeamUIGongfuController>(this.OnGongfuItemBackgroundClick);
		this.Gongfu03.EventOnLockBackGroundClick += new Action<AccompanyUIGongfuItemController>(this.OnGongfuItemLockedBackGroundClick);
	}

	
	/// <summary>
	/// Nulls every public event so a previous owner's handlers cannot fire after reuse, then has
	/// each slot controller clear its own subscribers.
	/// </summary>
	public override void ClearContext()
	{
		this.eventOnCardPictureClick = null;
		this.eventOnChangeButtonClick = null;
		this.eventOnCloseButtonClick = null;
		this.eventOnDischargeButtonClick = null;
		this.eventOnEquipButtonClick = null;
		this.eventOnEquipItemBackgroundClick = null;
		this.eventOnEquipItemSpriteClick = null;
		this.eventOnExplainButtonClick = null;
		this.eventOnGongfuItemBackgroundClick = null;
		this.eventOnGongfuItemSpriteClick = null;
		this.eventOnEquipLockedItemBackGroundClick = null;
		this.eventOnGongfuLockedItemBackGroundClick = null;
		this.eventOnExplainCloseButtonClick = null;
		this.EquipWeapon.ClearContext();
		this.EquipArmor.ClearContext();
		this.EquipAccessorie.ClearContext();
		this.Gongfu01.ClearContext();
		this.Gongfu02.ClearContext();
		this.Gongfu03.ClearContext();
	}

	
	public void SetExplainUIState(bool isVisible)
	{
		this.ExplainInfoRoot.SetActive(isVisible);
	}

	
	public void SetAutoEquipNewEventTagState(bool isVisible)
	{
		this.EquipNowButtonNewEventTag.SetActive(isVisible);
	}

	
	/// <summary>
	/// Hides the three editing buttons for a view-only display; SetUIStateForReadOrWrite shows them
	/// again. No other button is touched.
	/// </summary>
	public void SetUIStateForReadOnly()
	{
		this.EquipButton.gameObject.SetActive(false);
		this.ChangeButton.gameObject.SetActive(false);
		this.DischargeButton.gameObject.SetActive(false);
	}

	
	public void SetUIStateForReadOrWrite()
	{
		this.EquipButton.gameObject.SetActive(true);
		this.ChangeButton.gameObject.SetActive(true);
		this.DischargeButton.gameObject.SetActive(true);
	}

	
	public void SetHpAddValue(int value)
	{
		this.AddHpNumLabel.text = value.ToString();
	}

	
	public void SetAttackAddValue(int value)
	{
		this.AddAttackNumLabel.text = value.ToString();
	}

	
	public void SetCharacterName(string name)
	{
		this.CharacterNameLabel.text = name;
	}

	
	public void SetCharacterLevel(int level)
	{
		this.LevelNumLabel.text = level.ToString();
	}

	
	public void SetSkillName(string name)
	{
		this.SkillNameLabel.text = name;
	}

	
	public void SetSkillDesc(string desc)
	{
		this.SkillDescLabel.text = desc;
	}

	
	/// <summary>
	/// A null sprite clears both the sprite name and the atlas, so the icon shows nothing rather
	/// than keeping the previous skill's image.
	/// </summary>
	public void SetSkillIcon(SpriteInfo sprite)
	{
		if (sprite == null)
		{
			this.SkillIconSprite.spriteName = null;
			this.SkillIconSprite.atlas = null;
		}
		else
		{
			this.SkillIconSprite.spriteName = sprite.spriteName;
			this.SkillIconSprite.atlas = sprite.atlas;
		}
	}

	
	/// <summary>
	/// Both markers are hidden first, so any level below 1 leaves them hidden. For example, 0 shows
	/// nothing, while 3 shows the plus marker and the label "3".
	/// </summary>
	public void SetEvolutionLevel(int level)
	{
		this.BigPicEvolutionPlus.SetActive(false);
		this.EvolutionValueLabel.gameObject.SetActive(false);
		if (level >= 1)
		{
			this.BigPicEvolutionPlus.SetActive(true);
			this.EvolutionValueLabel.gameObject.SetActive(true);
			this.EvolutionValueLabel.text = level.ToString();
		}
	}

	
	/// <summary>
	/// Passes the level to the overfly widget; this panel keeps no overfly state of its own.
	/// </summary>
	public void SetOverflyLevel(int level)
	{
		this.OverflyInfo.SetOverflyLevel(level);
	}

	
	/// <summary>
	/// Same null handling as SetSkillIcon: a null sprite blanks the picture's sprite name and
	/// atlas.
	/// </summary>
	public void SetCardPicture(SpriteInfo sprite)
	{
		if (sprite == null)
		{
			this.CharacterPicSprite.spriteName = null;
			this.CharacterPicSprite.atlas = null;
		}
		else
		{
			this.CharacterPicSprite.spriteName = sprite.spriteName;
			this.CharacterPicSprite.atlas = sprite.atlas;
		}
	}

	
	/// <summary>
	/// The three public slot setters map onto SetEquip's three cases: locked; unlocked and empty,
	/// with no info or sprite; and unlocked with an item.
	/// </summary>
	public void SetLockedEquipSlotInfo(EquipSubType equipType)
	{
		this.SetEquip(equipType, true, null, null, false);
	}

	
	public void SetUnlockedEmptyEquipSlotInfo(EquipSubType equipType)
	{
		this.SetEquip(equipType, false, null, null, false);
	}

	
	public void SetUnlockedExistEquipSlotInfo(EquipSubType equipType, ClientEquipInfo equipInfo, SpriteInfo sprite, bool isCardLinkActive)
	{
		this.SetEquip(equipType, false, equipInfo, sprite, isCardLinkActive);
	}

	
	/// <summary>
	/// Picks the slot widget for the sub-type and sets its lock visuals before filling it. A locked
	/// slot only receives its type through SetLockedEquip. An unlocked slot receives the item info,
	/// sprite and card-link flag, which are null and false for an empty slot.
	/// </summary>
	private void SetEquip(EquipSubType equipType, bool isLocked = true, ClientEquipInfo equipInfo = null, SpriteInfo sprite = null, bool isCardLinkActive = false)
	{
		AccompanyUIEquipItemController accompanyUIEquipItemController = null;
		switch (equipType)
		{
		case EquipSubType.EquipSubType_Weapon:
			accompanyUIEquipItemController = this.EquipWeapon;
			break;
		case EquipSubType.EquipSubType_Armor:
			accompanyUIEquipItemController = this.EquipArmor;
			break;
		case EquipSubType.EquipSubType_Jewelry:
			accompanyUIEquipItemController = this.EquipAccessorie;
			break;
		default:
			break;
		}
		if (isLocked)
		{
			accompanyUIEquipItemController.SetLockState(true);
			accompanyUIEquipItemController.SetLockedEquip(equipType);
		}
		else
		{
			accompanyUIEquipItemController.SetLockState(false);
			accompanyUIEquipItemController.SetEquip(equipType, equipInfo, sprite, isCardLinkActive, false);
		}
	}

	
	public void SetLockedGongfuSlotInfo(int index)
	{
		this.SetGongfu(index, true, null, null, false);
	}

	
	public void SetUnlockedEmptyGongfuSlotInfo(int index)
	{
		this.SetGongfu(index, false, null, null, false);
	}

	
	public void SetUnlockedExistGongfuSlotInfo(int index, ClientKongfuInfo kongfuInfo, SpriteInfo sprite, bool isCardLinkActive)
	{
		this.SetGongfu(index, false, kongfuInfo, sprite, isCardLinkActive);
	}

	
	/// <summary>
	/// Same flow as SetEquip but keyed by position: index 0, 1 and 2 select Gongfu01, Gongfu02 and
	/// Gongfu03, and the same index is passed on to the slot.
	/// </summary>
	private void SetGongfu(int index, bool isLocked = true, ClientKongfuInfo kongfuInfo = null, SpriteInfo sprite = null, bool isCardLinkActive = false)
	{
		AccompanyUIGongfuItemController accompanyUIGongfuItemController = null;
		switch (index)
		{
		case 0:
			accompanyUIGongfuItemController = this.Gongfu01;
			break;
		case 1:
			accompanyUIGongfuItemController = this.Gongfu02;
			break;
		case 2:
			accompanyUIGongfuItemController = this.Gongfu03;
			break;
		default:
			break;
		}
		if (isLocked)
		{
			accompanyUIGongfuItemController.SetLockState(true);
			accompanyUIGongfuItemController.SetLockedGongfu(index);
		}
		else
		{
			accompanyUIGongfuItemController.SetLockState(false);
			accompanyUIGongfuItemController.SetGongfu(index, kongfuInfo, sprite, isCardLinkActive, false);
		}
	}

	
	/// <summary>
	/// Creates the gain effect on first use and reuses it afterwards, so repeated calls update one
	/// instance instead of stacking copies. The new instance is parented to
	/// PropertyEnhanceEffectUIRoot with zero local position and rotation and unit scale, so it sits
	/// exactly on the root.
	/// </summary>
	public void SetPropertyEffectLabelValue(string property1Name, string property1Value, string property2Name, string property2Value)
	{
		if (this.EffectObjCache == null)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate(this.propertyEvolutionEffectUIPrefab) as GameObject;
			gameObject.transform.parent = this.PropertyEnhanceEffectUIRoot.transform;
			gameObject.transform.localPosition = Vector3.zero;
			gameObject.transform.localEulerAngles = Vector3.zero;
			gameObject.transform.localScale = Vector3.one;
			this.EffectObjCache = gameObject;
		}
		this.EffectObjCache.GetComponent<PropertyEnhanceEffectUIController>().SetValueLabel(property1Name, property1Value, property2Name, property2Value, 0);
	}

	
	/// <summary>
	/// Mirror of SetPropertyEffectLabelValue for losses. It uses the reduce prefab and its own
	/// cache; both instances share the root and both are driven through
	/// PropertyEnhanceEffectUIController.
	/// </summary>
	public void UnSetPropertyEffectLabelValue(string property1Name, string property1Value, string property2Name, string property2Value)
	{
		if (this.UnSetEffectObjCache == null)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate(this.propertyUnSetEffectUIPrefab) as GameObject;
			gameObject.transform.parent = this.PropertyEnhanceEffectUIRoot.transform;
			gameObject.transform.localPosition = Vector3.zero;
			gameObject.transform.localEulerAngles = Vector3.zero;
			gameObject.transform.localScale = Vector3.one;
			this.UnSetEffectObjCache = gameObject;
		}
		this.UnSetEffectObjCache.GetComponent<PropertyEnhanceEffectUIController>().SetValueLabel(property1Name, property1Value, property2Name, property2Value, 0);
	}

	
	/// <summary>
	/// Reads the two property names from the string table: property1Value is paired with the
	/// AttackString entry and property2Value with the HPString entry. isUnSet chooses the loss
	/// effect, otherwise the gain effect. For example, (12, -5, false) shows attack "+12" and HP
	/// "-5" on the gain effect.
	/// </summary>
	public void PropertyEffect(int property1Value, int property2Value, bool isUnSet)
	{
		string value = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("AttackString", string.Empty).Value;
		string value2 = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("HPString", string.Empty).Value;
		string valueString = this.GetValueString(property1Value);
		string valueString2 = this.GetValueString(property2Value);
		if (isUnSet)
		{
			this.UnSetPropertyEffectLabelValue(value, valueString, value2, valueString2);
		}
		else
		{
			this.SetPropertyEffectLabelValue(value, valueString, value2, valueString2);
		}
	}

	
	/// <summary>
	/// Formats a signed change. 0 gives "0"; a positive value gets an explicit plus, so 7 gives
	/// "+7"; a negative value keeps the minus from ToString, so -4 gives "-4".
	/// </summary>
	private string GetValueString(int i)
	{
		string text = string.Empty;
		if (i == 0)
		{
			text = "0";
		}
		else if (i > 0)
		{
			text = string.Format("+{0}", i);
		}
		else if (i < 0)
		{
			text = i.ToString();
		}
		return text;
	}

	
	/// <summary>
	/// Each click handler ignores the clicked GameObject and forwards to its public event only when
	/// something is subscribed.
	/// </summary>
	private void OnCardPictureClick(GameObject go)
	{
		if (this.eventOnCardPictureClick != null)
		{
			this.eventOnCardPictureClick();
		}
	}

	
	private void OnExplainButtonClick(GameObject go)
	{
		if (this.eventOnExplainButtonClick != null)
		{
			this.eventOnExplainButtonClick();
		}
	}

	
	private void OnCloseButtonClick(GameObject go)
	{
		if (this.eventOnCloseButtonClick != null)
		{
			this.eventOnCloseButtonClick();
		}
	}

	
	private void OnEquipButtonClick(GameObject go)
	{
		if (this.eventOnEquipButtonClick != null)
		{
			this.eventOnEquipButtonClick();
		}
	}

	
	private void OnChangeButtonClick(GameObject go)
	{
		if (this.eventOnChangeButtonClick != null)
		{
			this.eventOnChangeButtonClick();
		}
	}

	
	private void OnDischargeButtonClick(GameObject go)
	{
		if (this.eventOnDischargeButtonClick != null)
		{
			this.eventOnDischargeButtonClick();
		}
	}

	
	/// <summary>
	/// In this class only the three AccompanyUIEquipItemController slots are wired here, so the as
	/// cast passes the same slot instance on.
	/// </summary>
	private void OnEquipmentSpriteClick(BattleTeamUIEquipController item)
	{
		if (this.eventOnEquipItemSpriteClick != null)
		{
			this.eventOnEquipItemSpriteClick(item as AccompanyUIEquipItemController);
		}
	}

	
	private void OnEquipmentBackgroundClick(BattleTeamUIEquipController item)
	{
		if (this.eventOnEquipItemBackgroundClick != null)
		{
			this.eventOnEquipItemBackgroundClick(item as AccompanyUIEquipItemController);
		}
	}

	
	/// <summary>
	/// Subscribed to the slots' locked-background event, which already supplies an
	/// AccompanyUIEquipItemController.
	/// </summary>
	private void OnEquipmentLockedBackGroundClick(BattleTeamUIEquipController item)
	{
		if (this.eventOnEquipLockedItemBackGroundClick != null)
		{
			this.eventOnEquipLockedItemBackGroundClick(item as AccompanyUIEquipItemController);
		}
	}

	
	/// <summary>
	/// The gongfu handlers work like the equipment ones; only the three
	/// AccompanyUIGongfuItemController slots are wired to them.
	/// </summary>
	private void OnGongfuItemSpriteClick(BattleTeamUIGongfuController item)
	{
		if (this.eventOnGongfuItemSpriteClick != null)
		{
			this.eventOnGongfuItemSpriteClick(item as AccompanyUIGongfuItemController);
		}
	}

	
	private void OnGongfuItemBackgroundClick(BattleTeamUIGongfuController item)
	{
		if (this.eventOnGongfuItemBackgroundClick != null)
		{
			this.eventOnGongfuItemBackgroundClick(item as AccompanyUIGongfuItemController);
		}
	}

	
	private void OnGongfuItemLockedBackGroundClick(BattleTeamUIGongfuController item)
	{
		if (this.eventOnGongfuLockedItemBackGroundClick != null)
		{
			this.eventOnGongfuLockedItemBackGroundClick(item as AccompanyUIGongfuItemController);
		}
	}

	/// <summary>
	/// Only raises the event and does not hide ExplainInfoRoot itself; SetExplainUIState does that.
	/// </summary>
	private void OnExplainCloseButtonClick(GameObject go)
	{
		if (this.eventOnExplainCloseButtonClick != null)
		{
			this.eventOnExplainCloseButtonClick();
		}
	}
}
