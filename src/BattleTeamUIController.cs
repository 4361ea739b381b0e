/*
 * Drives a team screen that shows one selected card: its big picture, its stats, three equipment
 * slots, three gongfu slots, up to six link labels and a row of seven card icons. Callers push
 * display data in through the Set methods. The controller turns widget clicks into its own events,
 * which take no argument or carry the slot that was clicked, and it applies no game rules itself.
 * Awake wires the NGUI listeners and the child slot events, and ClearContext resets the children
 * and drops subscribers between uses. The effectShow flag and the LabelColor array carry link
 * state from one SetLinkInfo call to the next, so that newly lit links can animate.
 */
using System.Collections.Generic;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.LogicData;
using System;
using Quaterex.ProjectM.Config;

public class BattleTeamUIController : UIControllerBase
{
    /// <summary>
    /// Built lazily on first read. While the backing list is empty, the seven bound icons are added
    /// in order and each is told its position, so CardItemList[i] is CardItem{i} and carries index
    /// i. Later reads return the same seven-entry list.
    /// </summary>
    [UnityEngine.HideInInspector]
    public System.Collections.Generic.List<BattleTeamUICardIconController> CardItemList
    {
        get
        {
            if (_cardItemList.Count == 0)
            {
                _cardItemList.Add(CardItem0);

                _cardItemList.Add(CardItem1);

                _cardItemList.Add(CardItem2);

                _cardItemList.Add(CardItem3);

                _cardItemList.Add(CardItem4);

                _cardItemList.Add(CardItem5);

                _cardItemList.Add(CardItem6);
                CardItem0.SetIndex(0);
                CardItem1.SetIndex(1);
                CardItem2.SetIndex(2);
                CardItem3.SetIndex(3);
                CardItem4.SetIndex(4);
                CardItem5.SetIndex(5);
                CardItem6.SetIndex(6);

            }
            return this._cardItemList; 
        }
    }

    /// <summary>
    /// Backing store for CardItemList; it starts empty, and that empty state is what triggers the
    /// one-time fill.
    /// </summary>
    private System.Collections.Generic.List<BattleTeamUICardIconController> _cardItemList = new System.Collections.Generic.List<BattleTeamUICardIconController>();
    /// <summary>
    /// Parent under which both property effect instances are created.
    /// </summary>
    [AutoBind]
    public UnityEngine.GameObject PropertyEnhanceEffectUIRoot;

    [AutoBind("Assets/ArtistAssets/Prefabs/UI/Effect/PropertyAdditionEffectUIPrefab.prefab", BindRange.InProject)]
    [UnbindDependenceAttribute]
    public UnityEngine.GameObject propertyEvolutionEffectUIPrefab;
    /// <summary>
    /// Instance of the addition effect prefab; it is created on the first
    /// SetPropertyEffectLabelValue call and reused afterwards.
    /// </summary>
    private UnityEngine.GameObject EffectObjCache;
    [AutoBind("Assets/ArtistAssets/Prefabs/UI/Effect/PropertyReduceEffectUIPrefab.prefab", BindRange.InProject)]
    [UnbindDependenceAttribute]
    public UnityEngine.GameObject propertyUnSetEffectUIPrefab;
    /// <summary>
    /// Same role as EffectObjCache, but for the reduce effect used by
    /// UnSetPropertyEffectLabelValue.
    /// </summary>
    private UnityEngine.GameObject UnSetEffectObjCache;
    /// <summary>
    /// False until SetLinkInfo has run once since Awake, ResetAniStatus or ClearContext. While it
    /// is false, no gray-to-white link animation plays, so the first fill after a reset is silent.
    /// </summary>
    private bool effectShow;


    [UnityEngine.HideInInspector]
    public event System.Action EventOnCardPictureClick;
    [UnityEngine.HideInInspector]
    public event System.Action EventOnLinkPartClick;
    [UnityEngine.HideInInspector]
    public event System.Action EventOnMainUIButtonClick;
    [UnityEngine.HideInInspector]
    public event System.Action EventOnEquipNowButtonClick;
    [UnityEngine.HideInInspector]
    public event System.Action EventOnEnhanceButtonClick;
    [UnityEngine.HideInInspector]
    public event System.Action EventOnCardReplaceButtonClick;
    [UnityEngine.HideInInspector]
    public event System.Action EventOnFormationButtonClick;
    [UnityEngine.HideInInspector]
    public event System.Action EventOnReturnButtonClick;
    [UnityEngine.HideInInspector]
    public event System.Action<BattleTeamUIEquipController> EventOnEquipmentSpriteClick;
    [UnityEngine.HideInInspector]
    public event System.Action<BattleTeamUIEquipController> EventOnEquipBackGroundClick;
    [UnityEngine.HideInInspector]
    public event System.Action<BattleTeamUIGongfuController> EventOnGonfuSpriteClick;
    [UnityEngine.HideInInspector]
    public event System.Action<BattleTeamUIGongfuController> EventOnGongfuBackGroundClick;

    [AutoBind]
    public UISprite CardPicture;
    [AutoBind]
    public UILabel CardPictureNameLabel;
    [AutoBind]
    public CardOverflyInfoUIController OverflyInfo;
    [AutoBind]
    public UILabel ATKValueLabel;
    [AutoBind]
    public UILabel HPValueLabel;
    [AutoBind]
    public UILabel CharLevelValueLabel;
    [AutoBind]
    public UnityEngine.GameObject BigPicEvolutionPlus;
    [AutoBind]
    public UILabel EvolutionValueLabel;
    [AutoBind]
    public UILabel AttackPowerValueLabel;

    [AutoBind]
    public BattleTeamUIEquipController EquipAccessorie;
    [AutoBind]
    public BattleTeamUIEquipController EquipArmor;
    [AutoBind]
    public BattleTeamUIEquipController EquipWeapon;

    [AutoBind]
    public BattleTeamUIGongfuController Gongfu01;
    [AutoBind]
    public BattleTeamUIGongfuController Gongfu02;
    [AutoBind]
    public BattleTeamUIGongfuController Gongfu03;

    [AutoBind]
    public UnityEngine.GameObject LinkInfo;

    [AutoBind]
    public BattleTeamUIAccompanyController Accompany;

    [AutoBind]
    public UILabel LinkInfoLabel01;
    [AutoBind]
    public UILabel LinkInfoLabel02;
    [AutoBind]
    public UILabel LinkInfoLabel03;
    [AutoBind]
    public UILabel LinkInfoLabel04;
    [AutoBind]
    public UILabel LinkInfoLabel05;
    [AutoBind]
    public UILabel LinkInfoLabel06;

    [AutoBind]
    public UnityEngine.GameObject LinkInfoLabelEffect01;
    [AutoBind]
    public UnityEngine.GameObject LinkInfoLabelEffect02;
    [AutoBind]
    public UnityEngine.GameObject LinkInfoLabelEffect03;
    [AutoBind]
    public UnityEngine.GameObject LinkInfoLabelEffect04;
    [AutoBind]
    public UnityEngine.GameObject LinkInfoLabelEffect05;
    [AutoBind]
    public UnityEngine.GameObject LinkInfoLabelEffect06;

    [AutoBind]
    public UIButton MainUIButton;
    [AutoBind]
    public UIButton EquipNowButton;
    [AutoBind]
    public UnityEngine.GameObject EquipNowButtonNewEventTag;
    [AutoBind]
    public UIButton EnhanceButton;
    [AutoBind]
    public UnityEngine.GameObject EnhanceButtonNewEventTag;
    [AutoBind]
    public UIButton CardReplaceButton;
    [AutoBind]
    public UIButton FormationButton;
    [AutoBind]
    public UISprite FormationButtonGray;
    [AutoBind]
    public UIButton ReturnButton;

    [AutoBind]
    public UIScrollView CardsScrollView;

    [AutoBind]
    public BattleTeamUICardIconController CardItem0;

    [AutoBind]
    public BattleTeamUICardIconController CardItem1;

    [AutoBind]
    public BattleTeamUICardIconController CardItem2;

    [AutoBind]
    public BattleTeamUICardIconController CardItem3;

    [AutoBind]
    public BattleTeamUICardIconController CardItem4;

    [AutoBind]
    public BattleTeamUICardIconController CardItem5;

    [AutoBind]
    public BattleTeamUICardIconController CardItem6;

    /// <summary>
    /// Holds the color, gray or white, that each link label had after the previous SetLinkInfo
    /// call, indexed like LinkInfoLabel01..06. Entries beyond the last call's link count keep older
    /// values.
    /// </summary>
    private UnityEngine.Color[] LabelColor = new UnityEngine.Color[6];
    private static System.Collections.Generic.Dictionary<string, int> bop;
    /// <summary>
    /// Routes button and picture clicks to the private forwarders below. It also subscribes to both
    /// click events of the three equipment slots and the three gongfu slots, so each slot click
    /// surfaces through this controller's own events with the slot controller as argument.
    /// </summary>
    private void Awake()
    {
        UIEventListener.Get(this.MainUIButton.gameObject).onClick += OnMainUIButtonClick;

        UIEventListener.Get(this.EquipNowButton.gameObject).onClick += OnEquipNowButtonClick;

        UIEventListener.Get(this.EnhanceButton.gameObject).onClick += OnEnhanceButtonClick;

        UIEventListener.Get(this.CardReplaceButton.gameObject).onClick += OnCardReplaceButtonClick;

        UIEventListener.Get(this.FormationButton.gameObject).onClick += OnFormationButtonClick;

        UIEventListener.Get(this.CardPicture.gameObject).onClick += OnCardPictrueClick;

        UIEventListener.Get(this.ReturnButton.gameObject).onClick += OnReturnButtonClick;

        UIEventListener.Get(this.LinkInfo).onClick += OnLinkPartClick;

        this.EquipWeapon.EventOnEquipmentSpriteClick += OnEquipmentSpriteClick;
        this.EquipWeapon.EventOnBackGroundClick += OnEquipBackGroundClick;

        this.EquipArmor.EventOnEquipmentSpriteClick += OnEquipmentSpriteClick;
        this.EquipArmor.EventOnBackGroundClick += OnEquipBackGroundClick;

        this.EquipAccessorie.EventOnEquipmentSpriteClick += OnEquipmentSpriteClick;
        this.EquipAccessorie.EventOnBackGroundClick += OnEquipBackGroundClick;

        this.Gongfu01.EventOnGonfuSpriteClick += OnGonfuSpriteClick;
        this.Gongfu01.EventOnBackGroundClick += OnGongfuBackGroundClick;

        this.Gongfu02.EventOnGonfuSpriteClick += OnGonfuSpriteClick;
        this.Gongfu02.EventOnBackGroundClick += OnGongfuBackGroundClick;

        this.Gongfu03.EventOnGonfuSpriteClick += OnGonfuSpriteClick;
        this.Gongfu03.EventOnBackGroundClick += OnGongfuBackGroundClick;
        effectShow = false;
    }

    /// <summary>
    /// Makes the next SetLinkInfo call a silent refresh: it records colors but plays no link
    /// effect.
    /// </summary>
    public void ResetAniStatus()
    {
        effectShow = false;
    }
    /// <summary>
    /// Resets each card icon and each sub-controller and clears the listed events, so a reused
    /// screen does not call back into handlers attached by a previous caller. It also clears
    /// effectShow, exactly as ResetAniStatus does.
    /// </summary>
    public override void ClearContext()
    {
        foreach (var item in this.CardItemList)
        {
            item.ClearContext();
        }
        this.EventOnCardReplaceButtonClick = null;
        this.EventOnEquipBackGroundClick = null;
        this.EventOnEquipmentSpriteClick = null;
        this.EventOnEquipNowButtonClick = null;
        this.EventOnFormationButtonClick = null;
        this.EventOnGonfuSpriteClick = null;
        this.EventOnGongfuBackGroundClick = null;
        this.EventOnMainUIButtonClick = null;
        this.EventOnCardPictureClick = null;
        this.EventOnLinkPartClick = null;
        this.EventOnReturnButtonClick = null;
        effectShow = false;
        this.OverflyInfo.ClearContext();
        this.EquipAccessorie.ClearContext();
        this.EquipArmor.ClearContext();
        this.EquipWeapon.ClearContext();
        this.Gongfu01.ClearContext();
        this.Gongfu02.ClearContext();
        this.Gongfu03.ClearContext();
        this.Accompany.ClearContext();
    }
    /// <summary>
    /// 根据mode(Normal, 切换装备，切换宝物)， 所在的Tabname(Home, DaoChang) 来设置按钮可见性
    /// </summary>
    public void SetButtonByModeAndSrcTaskName(string mode)
    {
        // Modes fall into three groups. The first three modes show the main-UI button, hide Return
        // and enable every action. The DaoChang group swaps in Return and hides Enhance.
        // NormalAnotherBattleTeam hides every action and shows the gray formation sprite in place
        // of the formation button. Any other string changes nothing, so whatever visibility was
        // set before stays.
        switch (mode)
        {
            case "NormalSelfBattleTeam":
            case "ChangeEquipSelfBattleTeam":
            case "ChangeKongfuSelfBattleTeam":
                MainUIButton.gameObject.SetActive(true);
                this.ReturnButton.gameObject.SetActive(false);

                this.EquipNowButton.gameObject.SetActive(true);
                this.CardReplaceButton.gameObject.SetActive(true);

                this.FormationButton.gameObject.SetActive(true);
                this.FormationButtonGray.gameObject.SetActive(false);

                this.EnhanceButton.gameObject.SetActive(true);
                break;
            case "DaoChangChangeTeamSelfBattleTeam":
            case "ChangeEquipDaoChangSelfBattleTeam":
            case "ChangeKongfuDaoChangSelfBattleTeam":
                this.MainUIButton.gameObject.SetActive(false);
                this.ReturnButton.gameObject.SetActive(true);
                this.EquipNowButton.gameObject.SetActive(true);
                this.CardReplaceButton.gameObject.SetActive(true);

                this.FormationButton.gameObject.SetActive(true);
                this.FormationButtonGray.gameObject.SetActive(false);
                this.EnhanceButton.gameObject.SetActive(false);
                break;
            case "NormalAnotherBattleTeam":
                this.MainUIButton.gameObject.SetActive(false);
                this.EquipNowButton.gameObject.SetActive(false);
                this.CardReplaceButton.gameObject.SetActive(false);
                this.ReturnButton.gameObject.SetActive(true);
                this.FormationButton.gameObject.SetActive(false);
                this.FormationButtonGray.gameObject.SetActive(true);
                this.EnhanceButton.gameObject.SetActive(false);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Points the big picture at the sprite's atlas and sprite name; sprite is dereferenced, so it
    /// must not be null.
    /// </summary>
    public void SetCardBigPicture(SpriteInfo sprite)
    {
        this.CardPicture.atlas = sprite.atlas;
        this.CardPicture.spriteName = sprite.spriteName;
    }

    public void SetAttack(int value)
    {
        this.ATKValueLabel.text = value.ToString();
    }

    public void SetHp(int value)
    {
        this.HPValueLabel.text = value.ToString();
    }
    public void SetLevel(int Level)
    {
        this.CharLevelValueLabel.text = Level.ToString();
    }
    public void SetEvolution(int value)
    {
        // Both widgets are hidden first, so any value below 1 leaves nothing shown. For example, 0
        // hides the plus mark and the label, while 3 shows both with the text "3".
        this.BigPicEvolutionPlus.SetActive(false);
        this.EvolutionValueLabel.gameObject.SetActive(false);
        if (value >= 1)
        {
            this.BigPicEvolutionPlus.SetActive(true);
            this.EvolutionValueLabel.gameObject.SetActive(true);
            this.EvolutionValueLabel.text = value.ToString();
        }
    }
    public void SetAttackPower(int value)
    {
        this.AttackPowerValueLabel.text = value.ToString();
    }

    public void SetEquip(EquipSubType equipType, ClientEquipInfo equipInfo, SpriteInfo sprite, bool isCardLinkActive, bool showTips = false)
    {
        // Routes the data to the slot that matches the subtype: weapon to EquipWeapon, armor to
        // EquipArmor and jewelry to EquipAccessorie. Any other subtype is ignored.
        switch (equipType)
        {
            case EquipSubType.EquipSubType_Weapon:
                this.EquipWeapon.SetEquip(equipType, equipInfo, sprite, isCardLinkActive, showTips);
                break;
            case EquipSubType.EquipSubType_Armor:
                this.EquipArmor.SetEquip(equipType, equipInfo, sprite, isCardLinkActive, showTips);
                break;
            case EquipSubType.EquipSubType_Jewelry:
                this.EquipAccessorie.SetEquip(equipType, equipInfo, sprite, isCardLinkActive, showTips);
                break;
            default:
                break;
        }
    }

    public void SetGongfu(int index, ClientKongfuInfo kongfuInfo, SpriteInfo sprite, bool isCardLinkActive, bool showTips = false)
    {

        // Indexes 0, 1 and 2 select Gongfu01, Gongfu02 and Gongfu03, and the index is passed on
        // unchanged. Any other index does nothing.
        if (index == 0)
        {
            this.Gongfu01.SetGongfu(index, kongfuInfo, sprite, isCardLinkActive, showTips);
        }
        else if (index == 1)
        {
            this.Gongfu02.SetGongfu(index, kongfuInfo, sprite, isCardLinkActive, showTips);
        }
        else if (index == 2)
        {
            this.Gongfu03.SetGongfu(index, kongfuInfo, sprite, isCardLinkActive, showTips);
        }
    }

    public void SetLinkInfo(System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, bool>> linkList)
    {
        // Each pair holds a label text and a flag; a true flag draws the label gray and a false
        // flag draws it white.
        System.Collections.Generic.List<UILabel> labelList = new System.Collections.Generic.List<UILabel>()
        {
            this.LinkInfoLabel01,
            this.LinkInfoLabel02,
            this.LinkInfoLabel03,
            this.LinkInfoLabel04,
            this.LinkInfoLabel05,
            this.LinkInfoLabel06,
        };

        // All labels are hidden first, then only the first min(count, 6) are filled. With 8 links
        // the last two are dropped; with 2 links, labels 3 to 6 stay hidden.
        foreach (var item in labelList)
        {
            item.gameObject.SetActive(false);
        }

        var maxCountAtOnce = System.Math.Min(linkList.Count, labelList.Count);

        for (int i = 0; i < maxCountAtOnce; ++i)
        {
            labelList[i].gameObject.SetActive(true);

            labelList[i].text = linkList[i].Key;

            labelList[i].color = linkList[i].Value ? UnityEngine.Color.gray : UnityEngine.Color.white;
        }
        // An effect plays only where a label is white now but was gray after the previous call.
        // For example, if link 2 was flagged true last time and false now, the tweens under
        // LinkInfoLabelEffect02 resume. Passing true to GetComponentsInChildren also finds tweens
        // on inactive children.
        if (effectShow)
        {
            var labelEffectList = new System.Collections.Generic.List<UnityEngine.GameObject>()
        {
            this.LinkInfoLabelEffect01,
            this.LinkInfoLabelEffect02,
            this.LinkInfoLabelEffect03,
            this.LinkInfoLabelEffect04,
            this.LinkInfoLabelEffect05,
            this.LinkInfoLabelEffect06,
        };

            for (int i = 0; i < maxCountAtOnce; ++i)
            {
                if (labelList[i].color == UnityEngine.Color.white && LabelColor[i] == UnityEngine.Color.gray)
                {
                    PlayTweenEffect[] playTween = labelEffectList[i].GetComponentsInChildren<PlayTweenEffect>(true);
                    foreach (var item in playTween)
                    {
                        item.Resume();
                    }
                }
            }
        }
        // Colors are stored after the comparison above, so the next call compares against this
        // call's colors.
        for (int i = 0; i < maxCountAtOnce; ++i)
        {
            LabelColor[i] = linkList[i].Value ? UnityEngine.Color.gray : UnityEngine.Color.white;
        }
        // From here on, the next call may animate changes.
        effectShow = true;
    }

    public void SetPropertyEffectLabelValue(string property1Name, string property1Value, string property2Name, string property2Value)
    {
        // The effect object is instantiated from the prefab only once. It is placed under
        // PropertyEnhanceEffectUIRoot with zero local position and rotation and unit scale, then
        // reused, so each later call only rewrites its two name and value pairs.
        if (this.EffectObjCache == null)
        {
            UnityEngine.GameObject propertyupanim = UnityEngine.Object.Instantiate(propertyEvolutionEffectUIPrefab) as UnityEngine.GameObject;
            propertyupanim.transform.parent = PropertyEnhanceEffectUIRoot.transform;
            propertyupanim.transform.localPosition = UnityEngine.Vector3.zero;
            propertyupanim.transform.localEulerAngles = UnityEngine.Vector3.zero;
            propertyupanim.transform.localScale = UnityEngine.Vector3.one;
            EffectObjCache = propertyupanim;
        }
        EffectObjCache.GetComponent<PropertyEnhanceEffectUIController>().SetValueLabel(property1Name, property1Value, property2Name, property2Value, 0);
    }

    public void UnSetPropertyEffectLabelValue(string property1Name, string property1Value, string property2Name, string property2Value)
    {
        // Mirrors SetPropertyEffectLabelValue for the reduce prefab, with its own cached instance,
        // so the add and reduce effects are separate objects under the same root.
        if (this.UnSetEffectObjCache == null)
        {
            UnityEngine.GameObject propertydownanim = UnityEngine.Object.Instantiate(propertyUnSetEffectUIPrefab) as UnityEngine.GameObject;
            propertydownanim.transform.parent = PropertyEnhanceEffectUIRoot.transform;
            propertydownanim.transform.localPosition = UnityEngine.Vector3.zero;
            propertydownanim.transform.localEulerAngles = UnityEngine.Vector3.zero;
            propertydownanim.transform.localScale = UnityEngine.Vector3.one;
            UnSetEffectObjCache = propertydownanim;
        }
        UnSetEffectObjCache.GetComponent<PropertyEnhanceEffectUIController>().SetValueLabel(property1Name, property1Value, property2Name, property2Value, 0);
    }

    public void PropertyEffect(int property1Value, int property2Value, bool isUnSet)
    {
        // Display names come from the string table under the keys AttackString and HPString. Both
        // values are formatted by GetValueString, then sent to the reduce effect when isUnSet is
        // true and to the add effect otherwise. For example, PropertyEffect(120, -30, false) shows
        // "+120" and "-30" on the add effect.
        string property1Name = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("AttackString", string.Empty).Value;
        string property2Name = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("HPString", string.Empty).Value;
        string property1Str = this.GetValueString(property1Value);
        string property2Str = this.GetValueString(property2Value);
        if (isUnSet)
            UnSetPropertyEffectLabelValue(property1Name, property1Str, property2Name, property2Str);
        else
            SetPropertyEffectLabelValue(property1Name, property1Str, property2Name, property2Str);

    }
    public void SetEquipNowButtonNewEventTagVisible(bool isVisible)
    {
        this.EquipNowButtonNewEventTag.SetActive(isVisible);
    }
    public void SetEnhanceButtonNewEventTagVisible(bool isVisible)
    {
        this.EnhanceButtonNewEventTag.SetActive(isVisible);
    }

    /// <summary>
    /// Gives positive numbers an explicit plus sign: 0 gives "0", 15 gives "+15" and -7 gives "-7"
    /// from ToString. The three branches cover every int, so the empty starting value is never
    /// returned.
    /// </summary>
    private string GetValueString(int i)
    {
        string property1Str = System.String.Empty;
        if (i == 0)
        {
            property1Str = "0";
        }
        else if (i > 0)
        {
            property1Str = System.String.Format("+{0}", i);
        }
        else if (i < 0)
        {
            property1Str = i.ToString();
        }
        return property1Str;
    }

    public void SetCardIcon(int index, bool isLock, SpriteInfo sprite, int overflyLevel, int evolutionLevel)
    {
        // An index at or past the list length is logged and ignored. A locked card shows the lock
        // state in place of its sprite, while the overfly and evolution levels are applied in both
        // cases.
        if (CardItemList.Count <= index)
        {
            Debug.LogError("CardItemList.Count <= index");
            return;
        }
        BattleTeamUICardIconController cardIcon = this.CardItemList[index];
        if (isLock)
        {
            cardIcon.SetLock();
        }
        else
        {
            cardIcon.SetCardSprite(sprite);
        }
        cardIcon.SetOverflyLevel(overflyLevel);
        cardIcon.SetEvolutionLevel(evolutionLevel);
    }

    public void SetCardNewEventTagVisible(int index, bool isVisible)
    {
        // Uses the same bounds check as SetCardIcon, then toggles only the card's new-event tag.
        if (CardItemList.Count <= index)
        {
            Debug.LogError("CardItemList.Count <= index");
            return;
        }
        BattleTeamUICardIconController cardIcon = this.CardItemList[index];
        cardIcon.SetEventTagVisible(isVisible);
    }

    public void SetCardOverflyLevel(int index, int level)
    {
        if (CardItemList.Count <= index)
        {
            Debug.LogError("CardItemList.Count <= index");
            return;
        }
        BattleTeamUICardIconController cardIcon = this.CardItemList[index];
    }

    public void SetScrollViewPos(float pos)
    {
        // The drag amount is handed to ExcuteNextUpdate with 2 rather than applied at once. pos
        // sets the horizontal position, the vertical position is fixed at 0, and false leaves the
        // scroll bars unrefreshed.
        this.ExcuteNextUpdate(() =>
        {
            CardsScrollView.SetDragAmount(pos, 0, false);
        }, 2);
    }

    public void SetCardSelectedState(int index, bool isSelected, bool needSelectEffect = true)
    {
        // Lists the seven icons in the same order as CardItemList, so an index means the same card
        // here as in the other Set methods.
        System.Collections.Generic.List<BattleTeamUICardIconController> itemList = new System.Collections.Generic.List<BattleTeamUICardIconController>()
        {
            this.CardItem0,
            this.CardItem1,
            this.CardItem2,
            this.CardItem3,
            this.CardItem4,
            this.CardItem5,
            this.CardItem6,
        };

        itemList[index].SetSelectedState(isSelected, needSelectEffect);


       // After the selection changes, the Equip Now new-event tag mirrors the chosen card's
       // IsNewEventTagValid, whether the card was just selected or deselected.
       if( itemList[index].IsNewEventTagValid)
        {
            EquipNowButtonNewEventTag.SetActive(true);
        }
        else
        {
            EquipNowButtonNewEventTag.SetActive(false);
        }
       
    }

    public void ClearAnySelectedState()
    {
        // Deselects all seven icons with the effect flag set and hides the Equip Now new-event
        // tag, undoing what SetCardSelectedState shows.
        System.Collections.Generic.List<BattleTeamUICardIconController> itemList = new System.Collections.Generic.List<BattleTeamUICardIconController>()
        {
            this.CardItem0,
            this.CardItem1,
            this.CardItem2,
            this.CardItem3,
            this.CardItem4,
            this.CardItem5,
            this.CardItem6,
        };

        foreach (var item in itemList)
        {
            item.SetSelectedState(false, true);
        }

        EquipNowButtonNewEventTag.SetActive(false);

    }

    public void SetCurrCardOverflyLevel(int level)
    {
        // Sets the overfly level on the info panel for the current card; this is separate from the
        // per-icon levels set by SetCardIcon.
        this.OverflyInfo.SetOverflyLevel(level);
    }

    /// <summary>
    /// Each forwarder ignores the clicked GameObject and raises its matching event only when the
    /// event has a subscriber.
    /// </summary>
    private void OnMainUIButtonClick(UnityEngine.GameObject go)
    {
        if (this.EventOnMainUIButtonClick != null)
        {
            this.EventOnMainUIButtonClick();
        }
    }

    private void OnEquipNowButtonClick(UnityEngine.GameObject go)
    {
        if (this.EventOnEquipNowButtonClick != null)
        {
            this.EventOnEquipNowButtonClick();
        }
    }

    private void OnEnhanceButtonClick(UnityEngine.GameObject go)
    {
        if (this.EventOnEnhanceButtonClick != null)
        {
            this.EventOnEnhanceButtonClick();
        }
    }

    private void OnCardReplaceButtonClick(UnityEngine.GameObject go)
    {
        if (this.EventOnCardReplaceButtonClick != null)
        {
            this.EventOnCardReplaceButtonClick();
        }
    }

    private void OnFormationButtonClick(UnityEngine.GameObject go)
    {
        if (this.EventOnFormationButtonClick != null)
        {
            this.EventOnFormationButtonClick();
        }
    }

    private void OnCardPictrueClick(UnityEngine.GameObject go)
    {
        if (this.EventOnCardPictureClick != null)
        {
            this.EventOnCardPictureClick();
        }
    }

    private void OnLinkPartClick(UnityEngine.GameObject go)
    {
        if (this.EventOnLinkPartClick != null)
        {
            this.EventOnLinkPartClick();
        }
    }

    /// <summary>
    /// Slot forwarders pass on the slot controller that raised the click, so subscribers can tell
    /// which gongfu or equipment slot was hit.
    /// </summary>
    private void OnGongfuBackGroundClick(BattleTeamUIGongfuController ctrl)
    {

        if (this.EventOnGongfuBackGroundClick != null)
        {
            this.EventOnGongfuBackGroundClick(ctrl);
        }
    }

    private void OnGonfuSpriteClick(BattleTeamUIGongfuController ctrl)
    {
        if (this.EventOnGonfuSpriteClick != null)
        {
            this.EventOnGonfuSpriteClick(ctrl);
        }
    }

    private void OnEquipmentSpriteClick(BattleTeamUIEquipController ctrl)
    {
        if (this.EventOnEquipmentSpriteClick != null)
        {
            this.EventOnEquipmentSpriteClick(ctrl);
        }
    }

    private void OnEquipBackGroundClick(BattleTeamUIEquipController ctrl)
    {
        if (this.EventOnEquipBackGroundClick != null)
        {
            this.EventOnEquipBackGroundClick(ctrl);
        }
    }

    private void OnReturnButtonClick(UnityEngine.GameObject go)
    {
        if (this.EventOnReturnButtonClick != null)
        {
            this.EventOnReturnButtonClick();
        }
    }
}
