/*
 * Drives the card detail screen's shared frame: it shows card values, picks which sub-panel and
 * button group is visible, and forwards every user input as a C# event. Awake attaches
 * UIEventListener callbacks to the bound buttons, tab sprites and character collider, and each
 * callback only raises the matching public event when it has subscribers. A click therefore
 * changes nothing on screen by itself; the view changes only when the SetFrameGroupFor and
 * tab-selection methods are called. ClearContext drops all subscribers while the listener
 * callbacks stay attached. The enhancement effect is instantiated on first use and the same
 * instance is reused afterwards.
 */
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.Core;
using UnityEngine;

/// <summary>
/// 处理卡详情基础的内容，包括底部按钮的显示，数值、背景等显示，页面跳转
/// </summary>
public class CardInfoUIBaseSubController : UIControllerBase
{

    /// 基础组件

    /// <summary>
    /// 属性加成的特效Controller
    /// </summary>
    private PropertyEnhanceEffectUIController propertyEnhanceEffectUICtrl;
    /// <summary>
    /// 属性加成的特效
    /// </summary>
    [UnbindDependence]
    [AutoBind("Assets/ArtistAssets/Prefabs/UI/Effect/PropertyEnhanceNormalEffectUIPrefab.prefab", BindRange.InProject)]
    public GameObject propertyEnhanceEffectUIPrefab;

    /// <summary>
    /// Parent for the instantiated enhancement effect; when it is null, SetEffect leaves the new
    /// effect unparented with its prefab transform.
    /// </summary>
    [AutoBind]public GameObject PropertyEnhanceEffectUIRoot;

    /// 按钮事件

    [AutoBind("BackButton")]
    public UIButton backButton;

    [AutoBind("MainSceneButton")]
    public UIButton mainSceneButton;

    [AutoBind("LockButton")]
    public UIButton lockButton;

    [AutoBind("UnlockButton")]
    public UIButton unlockButton;

    /// <summary>
    /// Not a button: its drag, press and click are forwarded through EventOnCharacterShowDrag,
    /// EventOnCharacterShowPress and EventOnCharacterShowClick.
    /// </summary>
    [AutoBind]
    public UISprite CharacterShowCollider;

    [AutoBind("CultivationButton")]
    public UIButton cultivationButton;

    [AutoBind("ChangeCardButton")]
    public UIButton changeCardButton;

    [AutoBind("IntoBattleButton")]
    public UIButton intoBattleButton;

    [AutoBind("StartEvolutionButton")]
    public UIButton startEvolutionButton;

    [AutoBind("StartEnhanceButton")]
    public UIButton startEnhanceButton;

    [AutoBind("StartAutoEnhanceButton")]
    public UIButton startAutoEnhanceButton;

	[AutoBind("StartOverflyButton")]
	public UIButton startOverflyButton;

    [AutoBind("FindButton")]
    public UIButton findButton;

    /// <summary>
    /// Each tab is a pair of sprites, selected and unselected. Awake registers clicks only on the
    /// unselected sprites, so clicking the tab that is already selected raises no event.
    /// </summary>
    [AutoBind("CardInfoTab")]
    public UISprite cardInfoTab;

    [AutoBind("UnselectedCardInfoTab")]
    public UISprite unselectedCardInfoTab;

    [AutoBind("LinkInfoTab")]
    public UISprite linkInfoTab;

    [AutoBind("UnselectedLinkInfoTab")]
    public UISprite unselectedLinkInfoTab;

    [AutoBind("PassiveSkillTab")]
    public UISprite passiveSkillTab;

    [AutoBind("UnselectedPassiveSkillTab")]
    public UISprite unselectedPassiveSkillTab;

    [AutoBind("EnhanceTab")]
    public UISprite enhanceTab;

    [AutoBind("UnselectedEnhanceTab")]
    public UISprite unselectedEnhanceTab;

    [AutoBind("EvolutionTab")]
    public UISprite evolutionTab;

    [AutoBind("UnselectedEvolutionTab")]
    public UISprite unselectedEvolutionTab;

	[AutoBind("OverflyTab")]
	public UISprite overflyTab;

	[AutoBind("UnselectedOverflyTab")]
	public UISprite unselectedOverflyTab;

	/// <summary>
	/// The detail, link and passive-skill frames use this first tab row with baseButtons. The
	/// evolution, enhance and overfly frames use secondTabRoot with one of the three button groups
	/// below.
	/// </summary>
	[AutoBind("TabRoot")]
    public GameObject baseTabRoot;

    [AutoBind("SecondTabRoot")]
    public GameObject secondTabRoot;

    [AutoBind("BaseButtons")]
    public GameObject baseButtons;

    [AutoBind("EnhanceButtons")]
    public GameObject enhanceButtons;

    [AutoBind("EvolutionButtons")]
    public GameObject evolutionButtons;

	[AutoBind("OverflyButtons")]
	public GameObject overflyButtons;

	[AutoBind("ATKLabel")]
	public UILabel attackLabel;

	[AutoBind("CardBG")]
	public UISprite cardBGSprite;

    // 卡牌组件
    [AutoBind]public Transform LeftCardRoot;
    /// <summary>
    /// ShowCardSprit moves LeftCardRoot between these two anchors.
    /// </summary>
    [AutoBind]public Transform LeftCardRootNormalAnchor;
    [AutoBind]public Transform LeftCardRootShowAnchor;

    [AutoBind]
    public UIButton CardBGButton;

	[AutoBind("CardNameLabel")]
	public UILabel cardNameLabel;

	[AutoBind("HPLabel")]
	public UILabel cardHPLabel;

	[AutoBind("LVLabel")]
	public UILabel cardLVLabel;

	[AutoBind("EvolutionInfo")]
	public GameObject evolutionInfoObj;

	[AutoBind("EvolutionValueLabel")]
	public UILabel evolutionInfoLabel;

	/// <summary>
	/// The five overfly balls are lit in this order by SetOverflyLevel, through the list built in
	/// overflyBallList.
	/// </summary>
	[AutoBind("OverflyBall1")]
	public GameObject overflyBall1;

	[AutoBind("OverflyBall2")]
	public GameObject overflyBall2;

	[AutoBind("OverflyBall3")]
	public GameObject overflyBall3;

	[AutoBind("OverflyBall4")]
	public GameObject overflyBall4;

	[AutoBind("OverflyBall5")]
	public GameObject overflyBall5;

	/// <summary>
	/// Cache filled on the first read of overflyBallList; do not read it directly before that.
	/// </summary>
	private List<GameObject> _overflyBallList;

	// 卡详情框架
    /// <summary>
    /// 显示基本的卡信息
    /// </summary>
    [AutoBind("CardInfoRoot")]
    public CardInfoUIDetailSubController detailController;
    /// <summary>
    /// 卡的关联信息
    /// </summary>
    [AutoBind("LinkInfoRoot")]
    public CardInfoUILinkInfoSubController linkController;
    /// <summary>
    /// 处理卡强化的内容
    /// </summary>
    [AutoBind("EnhanceRoot")]
    public CardInfoUIEnhanceSubController enhanceController;
    /// <summary>
    /// 处理卡进化的内容
    /// </summary>
    [AutoBind("EvolutionRoot")]
    public CardInfoUIEvolutionSubController evolutionController;
    /// <summary>
    /// 处理卡被动技能的内容
    /// </summary>
    [AutoBind("PassiveSkillRoot")]
    public CardInfoUIPassiveSkillSubController passiveSkillController;

	[AutoBind("OverflyRoot")]
	public CardInfoOverflyUIController overflyController;

    /// <summary>
    /// Base depth for the tab sprites. Each selection method gives the three affected sprites
    /// depths 2, 4 and 6, and their labels 3, 5 and 7, so the selected tab is drawn on top.
    /// </summary>
    private int _tabLowestDepth = 2;

    #region 回调事件

    /// <summary>
    /// Each event below is raised by one private handler in the UI event region, and only when it
    /// has subscribers.
    /// </summary>
    [HideInInspector]
    public event Action eventOnBackButtonClick;

    [HideInInspector]
    public event Action eventOnMainSceneButtonClick;

    [HideInInspector]
    public event Action eventOnCardBGButtonClick;

    [HideInInspector]
    public event Action eventOnLockButtonClick;

    [HideInInspector]
    public event Action eventOnUnlockButtonClick;

    /// <summary>
    /// Carries the drag delta that NGUI passes for the character collider.
    /// </summary>
    [HideInInspector]
    public event Action<Vector2> EventOnCharacterShowDrag;
    [HideInInspector]
    public event Action<bool> EventOnCharacterShowPress;
    /// <summary>
    /// The click handler raises this with false on every click.
    /// </summary>
    [HideInInspector]
    public event Action<bool> EventOnCharacterShowClick;


    [HideInInspector]
    public event Action eventOnCultivationButtonClick;

    [HideInInspector]
    public event Action eventOnChangeCardButtonClick;

    [HideInInspector]
    public event Action eventOnIntoBattleButtonClick;

    [HideInInspector]
    public event Action eventOnCardInfoTabButtonClick;

    [HideInInspector]
    public event Action eventOnPassiveSkillTabButtonClick;

    [HideInInspector]
    public event Action eventOnEvolutionTabButtonClick;

    [HideInInspector]
    public event Action eventOnEnhanceTabButtonClick;

	[HideInInspector]
	public event Action eventOnOverflyTabButtonClick;

    [HideInInspector]
    public event Action eventOnLinkInfoTabButtonClick;

    [HideInInspector]
    public event Action eventOnStartEvolutionButtonClick;

    [HideInInspector]
    public event Action eventOnStartAutoEnhanceButtonClick;

    [HideInInspector]
    public event Action eventOnStartEnhanceButtonClick;

	[HideInInspector]
	public event Action eventOnStartOverflyButtonClick;

	[HideInInspector]
	public event Action eventOnFindButtonClick;

	#endregion

	#region 初始化&销毁

	/// <summary>
	/// UIEventListener.Get returns the listener component on the object and adds one if it is
	/// missing, so each control gets one callback here. Every bound field used below must be
	/// assigned before Awake runs. A null one throws, and the listeners after it are not
	/// registered.
	/// </summary>
	private void Awake()
	{
		UIEventListener.Get(backButton.gameObject).onClick += OnBackButtonClick;
		UIEventListener.Get(mainSceneButton.gameObject).onClick += OnMainSceneButtonClick;

		UIEventListener.Get(lockButton.gameObject).onClick += OnLockButtonClick;
		UIEventListener.Get(unlockButton.gameObject).onClick += OnUnlockButtonClick;

		UIEventListener.Get(cultivationButton.gameObject).onClick += OnCultivationButtonClick;
		UIEventListener.Get(changeCardButton.gameObject).onClick += OnChangeCardButtonClick;
		UIEventListener.Get(intoBattleButton.gameObject).onClick += OnIntoBattleButtonClick;

		UIEventListener.Get(unselectedCardInfoTab.gameObject).onClick += OnCardInfoTabButtonClick;

		UIEventListener.Get(unselectedPassiveSkillTab.gameObject).onClick += OnPassiveSkillTabButtonClick;

		UIEventListener.Get(unselectedEnhanceTab.gameObject).onClick += OnEnhanceTabButtonClick;

		UIEventListener.Get(unselectedEvolutionTab.gameObject).onClick += OnEvolutionTabButtonClick;

		UIEventListener.Get(unselectedOverflyTab.gameObject).onClick += OnOverflyTabButtonClick;

        UIEventListener.Get(unselectedLinkInfoTab.gameObject).onClick += OnLinkInfoTabButtonClick;

        UIEventListener.Get(startEvolutionButton.gameObject).onClick += OnStartEvolutionButtonClick;

        UIEventListener.Get(startEnhanceButton.gameObject).onClick += OnStartEnhanceButtonClick;
        UIEventListener.Get(startAutoEnhanceButton.gameObject).onClick += OnStartAutoEnhanceButtonClick;

        UIEventListener.Get(CharacterShowCollider.gameObject).onDrag += OnCharacterShowDrag;
        UIEventListener.Get(CharacterShowCollider.gameObject).onPress += OnCharacterShowPress;
        UIEventListener.Get(CharacterShowCollider.gameObject).onClick += OnCharacterShowClick;


        UIEventListener.Get(CardBGButton.gameObject).onClick += OnCardBGButtonClick;

		UIEventListener.Get(startOverflyButton.gameObject).onClick += OnStartOverflyButtonClick;
 
        UIEventListener.Get(findButton.gameObject).onClick += OnFindButtonClick;

	}

    /// <summary>
    /// Nulls every event declared in this class, which removes all outside subscribers at once. The
    /// UIEventListener callbacks from Awake stay attached, so later clicks reach the handlers, find
    /// null and do nothing.
    /// </summary>
    public override void ClearContext()
    {
        eventOnBackButtonClick = null;
        eventOnCardInfoTabButtonClick = null;
        eventOnCultivationButtonClick = null;
        eventOnLockButtonClick = null;
        eventOnChangeCardButtonClick = null;
        eventOnIntoBattleButtonClick = null;
        eventOnMainSceneButtonClick = null;
        eventOnPassiveSkillTabButtonClick = null;
        eventOnEvolutionTabButtonClick = null;
        eventOnEnhanceTabButtonClick = null;
        eventOnOverflyTabButtonClick = null;
        eventOnStartEvolutionButtonClick = null;
        eventOnStartAutoEnhanceButtonClick = null;
        eventOnStartEnhanceButtonClick = null;
        eventOnStartOverflyButtonClick = null;
        EventOnCharacterShowDrag = null;
        EventOnCharacterShowPress = null;
        EventOnCharacterShowClick = null;
        eventOnUnlockButtonClick = null;
        eventOnCardBGButtonClick = null;
        eventOnLinkInfoTabButtonClick = null;
        eventOnFindButtonClick = null;
    }

	#endregion

	#region UI显示

    /// <summary>
    /// 根据按钮列表字符串显示对应的按钮与隐藏未显示的按钮
    /// </summary>
    public void SetVisibleButtons(string buttons)
    {
        // All six optional buttons are hidden first, so any button not named in the string stays
        // hidden. A null or empty string leaves them all hidden.
        cultivationButton.gameObject.SetActive(false);
        changeCardButton.gameObject.SetActive(false);
        intoBattleButton.gameObject.SetActive(false);
        lockButton.gameObject.SetActive(false);
        unlockButton.gameObject.SetActive(false);
        findButton.gameObject.SetActive(false);

        if (buttons == null)
        {
            return;
        }

        // Matching uses case-sensitive substring search, so separators do not matter.
        // "LockButton,FindButton" shows only the lock and find buttons, and "UnlockButton" does
        // not match "LockButton" because of the capital L.
        if (buttons.Contains("CultivationButton"))
        {
            cultivationButton.gameObject.SetActive(true);
        }
        if (buttons.Contains("ChangeCardButton"))
        {
            changeCardButton.gameObject.SetActive(true);
        }
        if (buttons.Contains("IntoBattleButton"))
        {
            intoBattleButton.gameObject.SetActive(true);
        }
        if (buttons.Contains("LockButton"))
        {
            lockButton.gameObject.SetActive(true);
        }
        if (buttons.Contains("UnlockButton"))
        {
            unlockButton.gameObject.SetActive(true);
        }
        if (buttons.Contains("FindButton"))
        {
            findButton.gameObject.SetActive(true);
        }
    }

	public void SetAttackValue(int attack)
	{
		attackLabel.text = attack.ToString();
	}

	public void SetCardBackground(SpriteInfo bg)
	{
		// A null background leaves the previous atlas and sprite in place.
		if (bg != null)
		{
			cardBGSprite.atlas = bg.atlas;
			cardBGSprite.spriteName = bg.spriteName;
		}
	}

	public void SetCardName(string name)
	{
		cardNameLabel.text = name;
	}

	public void SetCardHPValue(int hp)
	{
		cardHPLabel.text = hp.ToString();
	}

	public void SetCardLVValue(int level)
	{
		cardLVLabel.text = level.ToString();
	}

	public void SetCardEvolutionInfo(int evolution)
	{
		// Only a positive evolution count is shown. For 3 the label reads "3". For zero or a
		// negative value the whole info object is hidden and the label is cleared.
		if (evolution > 0)
		{
			evolutionInfoObj.SetActive(true);
			evolutionInfoLabel.text = evolution.ToString();
		}
		else
		{
			evolutionInfoObj.SetActive(false);
			evolutionInfoLabel.text = string.Empty;
		}
	}

    public void SetCardLock(bool isLock)
    {
        // Exactly one of the lock and unlock buttons ends up active, even if SetVisibleButtons hid
        // both earlier. A locked card shows the unlock button.
        if (isLock)
        {
            lockButton.gameObject.SetActive(false);
            unlockButton.gameObject.SetActive(true);
        }
        else
        {
            lockButton.gameObject.SetActive(true);
            unlockButton.gameObject.SetActive(false);
        }
    }


	public void SetOverflyLevel(int level)
	{
		// The count is capped by the five balls. Level 3 lights balls 1 to 3 and hides 4 and 5.
		// Level 8 lights all five. Zero or a negative level hides all of them, because no index is
		// below the cap.
		int maxShowCount = Math.Min(overflyBallList.Count, level);

		for (int i = 0; i < overflyBallList.Count; i++)
		{
			GameObject ball = overflyBallList[i];

			if (i < maxShowCount)
			{
				ball.SetActive(true);
			}
			else
			{
				ball.SetActive(false);
			}
		}
	}

	/// <summary>
	/// 设置卡详情
	/// </summary>
	public void SetFrameGroupForDetail()
	{
		// Control
		baseTabRoot.SetActive(true);
		// The first frame group turns on the first tab row and base buttons and turns off every
		// second-row group, so nothing from the evolution, enhance or overfly frames remains
		// visible.
		baseButtons.SetActive(true);

		secondTabRoot.SetActive(false);
		enhanceButtons.SetActive(false);
		evolutionButtons.SetActive(false);
		overflyButtons.SetActive(false);

        // All six sub-controllers are set explicitly, so exactly one is shown whatever frame was
        // active before.
        detailController.Show();
        linkController.Hide();
		passiveSkillController.Hide();
		enhanceController.Hide();
		evolutionController.Hide();
		overflyController.Hide();
	}

    /// <summary>
    /// 设置关联卡信息
    /// </summary>
    public void SetFrameGroupForLinkInfo()
    {
        // Control
        baseTabRoot.SetActive(true);
        // Same layout as the detail frame; only the shown sub-controller differs.
        baseButtons.SetActive(true);

        secondTabRoot.SetActive(false);
        enhanceButtons.SetActive(false);
        evolutionButtons.SetActive(false);
        overflyButtons.SetActive(false);

        detailController.Hide();
        linkController.Show();
        passiveSkillController.Hide();
        enhanceController.Hide();
        evolutionController.Hide();
        overflyController.Hide();
    }

	/// <summary>
	/// 设置被动技能
	/// </summary>
	public void SetFrameGroupForPassiveSkill()
	{
		// Control
		baseTabRoot.SetActive(true);
		// Same layout as the detail frame, with the passive-skill sub-controller shown instead.
		baseButtons.SetActive(true);

		secondTabRoot.SetActive(false);
		enhanceButtons.SetActive(false);
		evolutionButtons.SetActive(false);
        overflyButtons.SetActive(false);

		detailController.Hide();
        linkController.Hide();
		passiveSkillController.Show();
		enhanceController.Hide();
		evolutionController.Hide();
        overflyController.Hide();
	}
	
	/// <summary>
	/// 设置进化
	/// </summary>
	public void SetFrameGroupForEvolution()
	{
		// Control
		baseTabRoot.SetActive(false);
		// The second frame group hides the first tab row and base buttons. Exactly one of the
		// three second-row button groups is then turned on.
		baseButtons.SetActive(false);

		secondTabRoot.SetActive(true);
		enhanceButtons.SetActive(false);
		evolutionButtons.SetActive(true);
		overflyButtons.SetActive(false);

		detailController.Hide();
        linkController.Hide();
		passiveSkillController.Hide();
		enhanceController.Hide();
		evolutionController.Show();
        overflyController.Hide();
	}

	/// <summary>
	/// 设置强化
	/// </summary>
	public void SetFrameGroupForEnhance()
	{
		// Control
		baseTabRoot.SetActive(false);
		// Same second-row layout as evolution, with the enhance buttons and the enhance
		// sub-controller shown.
		baseButtons.SetActive(false);

		secondTabRoot.SetActive(true);
		enhanceButtons.SetActive(true);
		evolutionButtons.SetActive(false);
		overflyButtons.SetActive(false);

		detailController.Hide();
        linkController.Hide();
		passiveSkillController.Hide();
		enhanceController.Show();
		evolutionController.Hide();
        overflyController.Hide();
	}

	/// <summary>
	/// 设置超频
	/// </summary>
	public void SetFrameGroupForOverfly()
	{
		// Control
		baseTabRoot.SetActive(false);
		// Same second-row layout, with the overfly buttons and the overfly controller shown.
		baseButtons.SetActive(false);

		secondTabRoot.SetActive(true);
		enhanceButtons.SetActive(false);
		evolutionButtons.SetActive(false);
		overflyButtons.SetActive(true);

		detailController.Hide();
        linkController.Hide();
		passiveSkillController.Hide();
		enhanceController.Hide();
		evolutionController.Hide();
		overflyController.Show();
	}

    private void SetTabButtonDepth(UISprite tabButton, int depth)
    {
        tabButton.depth = depth;
        // Takes the first UILabel among the tab's children, including inactive ones, and puts it
        // one depth above the sprite so its text draws over the sprite. A tab with no child label
        // throws here.
        UILabel label = tabButton.gameObject.GetComponentsInChildren<UILabel>(true)[0];
        label.depth = depth + 1;
    }

	/// <summary>
	/// 卡设置属性面板切换标签_显示卡属性信息
	/// </summary>
	public void SetCardInfoTabSelected()
	{
		// For the chosen tab the selected sprite is shown and the unselected one hidden; the other
		// two tabs get the reverse.
		unselectedCardInfoTab.gameObject.SetActive(false);
		cardInfoTab.gameObject.SetActive(true);

        linkInfoTab.gameObject.SetActive(false);
        unselectedLinkInfoTab.gameObject.SetActive(true);

        passiveSkillTab.gameObject.SetActive(false);
		unselectedPassiveSkillTab.gameObject.SetActive(true);

        // Only the three visible sprites are restacked. With base 2, unselected passive gets 2/3,
        // unselected link gets 4/5, and the selected card-info tab gets 6/7.
        SetTabButtonDepth(unselectedPassiveSkillTab, _tabLowestDepth);
        SetTabButtonDepth(unselectedLinkInfoTab, _tabLowestDepth + 2);
        SetTabButtonDepth(cardInfoTab, _tabLowestDepth + 4);
	}

    /// <summary>
    /// 卡设置属性面板切换标签_显示卡关联信息
    /// </summary>
    public void SetLinkInfoTabSelected()
    {
        unselectedCardInfoTab.gameObject.SetActive(true);
        cardInfoTab.gameObject.SetActive(false);

        linkInfoTab.gameObject.SetActive(true);
        unselectedLinkInfoTab.gameObject.SetActive(false);

        passiveSkillTab.gameObject.SetActive(false);
        unselectedPassiveSkillTab.gameObject.SetActive(true);

        // Same stacking: unselected passive lowest, unselected card info in the middle, selected
        // link on top.
        SetTabButtonDepth(unselectedPassiveSkillTab, _tabLowestDepth);
        SetTabButtonDepth(unselectedCardInfoTab, _tabLowestDepth + 2);
        SetTabButtonDepth(linkInfoTab, _tabLowestDepth + 4);
    }

	/// <summary>
	/// 卡设置属性面板切换标签_显示卡被动技能信息
	/// </summary>
	public void SetPassiveSkillTabSelected()
	{
		unselectedPassiveSkillTab.gameObject.SetActive(false);
		passiveSkillTab.gameObject.SetActive(true);

		cardInfoTab.gameObject.SetActive(false);
		unselectedCardInfoTab.gameObject.SetActive(true);

        linkInfoTab.gameObject.SetActive(false);
        unselectedLinkInfoTab.gameObject.SetActive(true);

        // Here unselected card info is lowest, unselected link is in the middle, and the selected
        // passive tab is on top.
        SetTabButtonDepth(unselectedCardInfoTab, _tabLowestDepth);
        SetTabButtonDepth(unselectedLinkInfoTab, _tabLowestDepth + 2);
        SetTabButtonDepth(passiveSkillTab, _tabLowestDepth + 4);
	}

	/// <summary>
	/// 卡设置属性面板切换标签_显示卡进化信息
	/// </summary>
	public void SetEvolutionTabSelected()
	{
		// This and the next two methods act on the second tab row (enhance, evolution, overfly) in
		// the same way as the first-row methods.
		unselectedEnhanceTab.gameObject.SetActive(true);
		unselectedEvolutionTab.gameObject.SetActive(false);

		enhanceTab.gameObject.SetActive(false);
		evolutionTab.gameObject.SetActive(true);

		overflyTab.gameObject.SetActive(false);
		unselectedOverflyTab.gameObject.SetActive(true);

        // With base 2, unselected enhance gets 2/3, unselected overfly gets 4/5, and the selected
        // evolution tab gets 6/7.
        SetTabButtonDepth(unselectedEnhanceTab, _tabLowestDepth);
        SetTabButtonDepth(unselectedOverflyTab, _tabLowestDepth + 2);
        SetTabButtonDepth(evolutionTab, _tabLowestDepth + 4);
	}

	/// <summary>
	/// 卡设置属性面板切换标签_显示卡强化信息
	/// </summary>
	public void SetEnhanceTabSelected()
	{
		unselectedEnhanceTab.gameObject.SetActive(false);
		unselectedEvolutionTab.gameObject.SetActive(true);

		enhanceTab.gameObject.SetActive(true);
		evolutionTab.gameObject.SetActive(false);

		overflyTab.gameObject.SetActive(false);
		unselectedOverflyTab.gameObject.SetActive(true);

        // In this case unselected overfly is the lowest, and unselected evolution sits between it
        // and the selected enhance tab.
        SetTabButtonDepth(unselectedOverflyTab, _tabLowestDepth);
        SetTabButtonDepth(unselectedEvolutionTab, _tabLowestDepth + 2);
        SetTabButtonDepth(enhanceTab, _tabLowestDepth + 4);
	}


	/// <summary>
	/// 卡设置属性面板切换标签_显示卡超频信息
	/// </summary>
	public void SetOverflyTabSelected()
	{
		unselectedEnhanceTab.gameObject.SetActive(true);
		unselectedEvolutionTab.gameObject.SetActive(true);

		enhanceTab.gameObject.SetActive(false);
		evolutionTab.gameObject.SetActive(false);

		overflyTab.gameObject.SetActive(true);
		unselectedOverflyTab.gameObject.SetActive(false);

        // Unselected enhance lowest, unselected evolution in the middle, selected overfly on top.
        SetTabButtonDepth(unselectedEnhanceTab, _tabLowestDepth);
        SetTabButtonDepth(unselectedEvolutionTab, _tabLowestDepth + 2);
        SetTabButtonDepth(overflyTab, _tabLowestDepth + 4);
	}
        
    /// <summary>
    /// Passes the AutoBind prefab to SetEffect. Level defaults to 1 when the caller omits it.
    /// </summary>
    public void SetEnhanceEffect(int attackValue, int hPValue, int level = 1)
    {
        SetEffect(attackValue, hPValue, propertyEnhanceEffectUIPrefab, level);
    }

    public void HideEnhanceEffect()
    {
        // Does nothing if no effect has been created yet. The instance is only deactivated and
        // stays cached for SetEffect to reuse.
        if (propertyEnhanceEffectUICtrl != null)
        {
            propertyEnhanceEffectUICtrl.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Toggle state, starting false, so the first ShowCardSprit call moves the card to the show
    /// anchor and the second moves it back.
    /// </summary>
    private bool isShow = false;
    public void ShowCardSprit()
    {
        isShow = !isShow;
        if (!isShow)
        {
            LeftCardRoot.parent = LeftCardRootNormalAnchor;
        }
        else 
        {
            LeftCardRoot.parent = LeftCardRootShowAnchor;
        }
        // Assigning Transform.parent keeps the world position, so the local transform is reset to
        // place the card exactly at the new anchor's origin with no rotation and unit scale.
        LeftCardRoot.localPosition = Vector3.zero;
        LeftCardRoot.localEulerAngles = Vector3.zero;
        LeftCardRoot.localScale = Vector3.one;

    }

    #endregion

    #region UI表现特效

    /// <summary>
    /// 设置属性加成的特效表现
    /// </summary>
    /// <param name="attackValue"></param>
    /// <param name="hpValue"></param>
    private void SetEffect(int attackValue, int hpValue, GameObject prefab, int level = 1)
    {
        // The effect is created only on the first call. Later calls reuse the cached controller
        // and only push new values.
        if (propertyEnhanceEffectUICtrl == null)
        {
            var effectObj = Instantiate(prefab) as GameObject;
            // The prefab must carry a PropertyEnhanceEffectUIController. Otherwise the cached
            // reference is null and the SetAttackHP call below throws.
            propertyEnhanceEffectUICtrl = effectObj.GetComponent<PropertyEnhanceEffectUIController>();
            if (PropertyEnhanceEffectUIRoot != null)
            {
                effectObj.transform.parent = PropertyEnhanceEffectUIRoot != null ?
                    PropertyEnhanceEffectUIRoot.transform : gameObject.transform;
                // Resetting the local transform after parenting places the effect at the root's
                // origin, unrotated and at unit scale.
                effectObj.transform.localPosition = Vector3.zero;
                effectObj.transform.localEulerAngles = Vector3.zero;
                effectObj.transform.localScale = Vector3.one;
            }
        }

        // Called on every invocation, including the first, so the values passed in are applied to
        // the single shared instance.
        propertyEnhanceEffectUICtrl.SetAttackHP(attackValue, hpValue, level);
    }

    #endregion

    #region UI事件

    /// <summary>
    /// The handlers below share one pattern: NGUI supplies the clicked GameObject, which is
    /// ignored, and the event is raised only when someone is subscribed.
    /// </summary>
    private void OnBackButtonClick(GameObject go)
    {
        if (eventOnBackButtonClick != null)
        {
            eventOnBackButtonClick();
        }
    }

    private void OnMainSceneButtonClick(GameObject go)
    {
        if (eventOnMainSceneButtonClick != null)
        {
            eventOnMainSceneButtonClick();
        }
    }

    private void OnCardBGButtonClick(GameObject go)
    {
        if (eventOnCardBGButtonClick != null)
        {
            eventOnCardBGButtonClick();
        }
    }

    private void OnLockButtonClick(GameObject go)
    {
        if (eventOnLockButtonClick != null)
        {
            eventOnLockButtonClick();
        }
    }

    private void OnUnlockButtonClick(GameObject go)
    {
        if (eventOnUnlockButtonClick != null)
        {
            eventOnUnlockButtonClick();
        }
    }

    /// <summary>
    /// Forwards only the drag delta; the source object is dropped.
    /// </summary>
    void OnCharacterShowDrag(GameObject go, Vector2 delta)
    {
        if (this.EventOnCharacterShowDrag != null)
        {
            EventOnCharacterShowDrag(delta);
        }
    }

    void OnCharacterShowPress(GameObject go, bool isPress)
    {
        if (this.EventOnCharacterShowPress != null)
        {
            EventOnCharacterShowPress(isPress);
        }
    }

    /// <summary>
    /// The click is reported as false, not as a pressed state.
    /// </summary>
    void OnCharacterShowClick(GameObject go)
    {
        if (this.EventOnCharacterShowClick != null)
        {
            EventOnCharacterShowClick(false);
        }
    }

    private void OnCultivationButtonClick(GameObject go)
    {
        if (eventOnCultivationButtonClick != null)
        {
            eventOnCultivationButtonClick();
        }
    }

	private void OnCardInfoTabButtonClick(GameObject go)
	{
		if (eventOnCardInfoTabButtonClick != null)
		{
			eventOnCardInfoTabButtonClick();
		}
	}

	private void OnPassiveSkillTabButtonClick(GameObject go)
	{
		if (eventOnPassiveSkillTabButtonClick != null)
		{
			eventOnPassiveSkillTabButtonClick();
		}
	}

	private void OnOverflyTabButtonClick(GameObject go)
	{
		if (eventOnOverflyTabButtonClick != null)
		{
			eventOnOverflyTabButtonClick();
		}
	}

    private void OnLinkInfoTabButtonClick(GameObject go)
    {
        if (eventOnLinkInfoTabButtonClick != null)
        {
            eventOnLinkInfoTabButtonClick();
        }
    }

    private void OnStartEvolutionButtonClick(GameObject go)
    {
        if (eventOnStartEvolutionButtonClick != null)
        {
            eventOnStartEvolutionButtonClick();
        }
    }

    private void OnStartEnhanceButtonClick(GameObject go)
    {
        if (eventOnStartEnhanceButtonClick != null)
        {
            eventOnStartEnhanceButtonClick();
        }
    }

    private void OnStartAutoEnhanceButtonClick(GameObject go)
    {
        if (eventOnStartAutoEnhanceButtonClick != null)
        {
            eventOnStartAutoEnhanceButtonClick();
        }
    }


	private void OnEvolutionTabButtonClick(GameObject go)
	{
		if (eventOnEvolutionTabButtonClick != null)
		{
			eventOnEvolutionTabButtonClick();
		}
	}

	private void OnEnhanceTabButtonClick(GameObject go)
	{
		if (eventOnEnhanceTabButtonClick != null)
		{
			eventOnEnhanceTabButtonClick();
		}
	}

	private void OnChangeCardButtonClick(GameObject go)
	{
		if (eventOnChangeCardButtonClick != null)
		{
			eventOnChangeCardButtonClick();
		}
	}
	
	private void OnIntoBattleButtonClick(GameObject go)
	{
		if (eventOnIntoBattleButtonClick != null)
		{
			eventOnIntoBattleButtonClick();
		}
	}

	private void OnStartOverflyButtonClick(GameObject go)
	{
		if (eventOnStartOverflyButtonClick != null)
		{
			eventOnStartOverflyButtonClick();
		}
	}
    private void OnFindButtonClick(GameObject go)
    {
        if (eventOnFindButtonClick != null)
        {
            eventOnFindButtonClick();
        }
    }
	#endregion

	/// <summary>
	/// Builds the ball list on first access in the fixed order 1 to 5. The references are read at
	/// that moment, so SetOverflyLevel uses whatever objects were bound then.
	/// </summary>
	private List<GameObject> overflyBallList
	{
		get
		{
			if (_overflyBallList == null)
			{
				_overflyBallList = new List<GameObject>();
				_overflyBallList.Add(overflyBall1);
				_overflyBallList.Add(overflyBall2);
				_overflyBallList.Add(overflyBall3);
				_overflyBallList.Add(overflyBall4);
				_overflyBallList.Add(overflyBall5);

			}
			return _overflyBallList;
		}
	}

}
