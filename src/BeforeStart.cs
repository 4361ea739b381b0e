/*
 * Presents a group of NGUI view controllers that turn widget clicks and toggle changes into plain
 * C# events and expose setters that fill labels, sprites and visibility. Each controller's Awake
 * hooks widget callbacks to private handlers. Each handler raises the matching event only when
 * something is subscribed. ClearContext, where overridden, drops those subscribers so a reused
 * view stops calling old listeners. Alongside these sit a label that counts up to a target over
 * time, a seven-day sign-in board built from day rows and item cells, and a host that shows one of
 * three simple dialogs by type.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Quantity picker: four step buttons report signed deltas through EventOnUpdateBuyNumButtonClick,
/// and the caller keeps the running number and pushes it back with SetNumberValueLabel.
/// </summary>
public class SelectMultiItemUIController : UIControllerBase
{
	public event System.Action<int> EventOnUpdateBuyNumButtonClick;
    public event System.Action EventOnConfirmButtonClick;
    public event System.Action EventOnCancelButtonClick;

    [AutoBind]
    public UILabel ReleaseTimesValueLabel;

    [AutoBind]
    public UILabel NumberValueLabel;

    [AutoBind]
    public UILabel TotalCostValueLabel;

    [AutoBind]
    public UILabel TipsLabel;

    [AutoBind]
    public UIButton Add10Button;

    [AutoBind]
    public UIButton AddButton;

    [AutoBind]
    public UIButton Reduces10Button;

    [AutoBind]
    public UIButton ReducesButton;

    [AutoBind]
    public UIButton ConfirmButton;

    [AutoBind]
    public UIButton CancelButton;



    /// <summary>
    /// All four step buttons share one handler, which tells them apart by GameObject name, so
    /// renaming a button in the scene changes which delta it sends.
    /// </summary>
    private void Awake()
    {
		UIEventListener.Get(Add10Button.gameObject).onClick += OnNumButtonClick;
		UIEventListener.Get(AddButton.gameObject).onClick += OnNumButtonClick;
		UIEventListener.Get(Reduces10Button.gameObject).onClick += OnNumButtonClick;
		UIEventListener.Get(ReducesButton.gameObject).onClick += OnNumButtonClick;
        
		UIEventListener.Get(ConfirmButton.gameObject).onClick += OnConfirmButtonClick;
		UIEventListener.Get(CancelButton.gameObject).onClick += OnCancelButtonClick;
    }

	/// <summary>
	/// Only the event subscribers are cleared; the widget listeners added in Awake stay attached
	/// and simply find no subscriber afterwards.
	/// </summary>
	public override void ClearContext()
	{
		EventOnCancelButtonClick = null;
		EventOnConfirmButtonClick = null;
		EventOnUpdateBuyNumButtonClick = null;
	}
	
	/// <summary>
	/// Nothing is computed when no one listens. The clicked object's name picks a delta of +10, +1,
	/// -10 or -1; any other name logs an error and still raises the event with 0, so listeners must
	/// accept a zero step.
	/// </summary>
	void OnNumButtonClick(GameObject go)
    {
        if (EventOnUpdateBuyNumButtonClick != null)
        {
            int num = 0;

            switch(go.name)
            {
				case "Add10Button":
					num = 10;
					break;
				case "AddButton":
                    num = 1;
					break;
				case "Reduces10Button":
                    num = -10;
					break;
				case "ReducesButton":
                    num = -1;
					break;
				default :
					Debug.LogError("SclectBuyUIController :: OnNumButtonClick   button Unkonwn");
					break;
            }

            EventOnUpdateBuyNumButtonClick(num);
        }
    }

    void OnConfirmButtonClick(GameObject go)
    {
        if (EventOnConfirmButtonClick != null)
        {
            EventOnConfirmButtonClick();
        }
    }

    void OnCancelButtonClick(GameObject go)
    {
        if (EventOnCancelButtonClick != null)
        {
            EventOnCancelButtonClick();
        }
    }



    /// <summary>
    /// A max of 0 hides the label entirely; otherwise it shows the remaining count max - current,
    /// for example current 3 and max 5 show "2". The result is not clamped, so current above max
    /// shows a negative number.
    /// </summary>
    public void SetReleaseTimesValueLabel(int current, int max)
    {
		if (max == 0) {
			ReleaseTimesValueLabel.gameObject.SetActive(false);
		}
		else {
			ReleaseTimesValueLabel.gameObject.SetActive(true);
			ReleaseTimesValueLabel.text = string.Format("{0}", max-current);
		}
    }

    public void SetNumberValueLabel(int number)
    {
		NumberValueLabel.text = number.ToString();
    }

    /// <summary>
    /// Unlike the number label, this label and the tips label are null-checked, so a layout without
    /// them is tolerated.
    /// </summary>
    public void SetTotalCostGoldValueLabel(int goldNumber)
    {
        if (TotalCostValueLabel != null)
        {
            TotalCostValueLabel.text = goldNumber.ToString();
        }
    }

    public void SetTipsLabelInfo(string info)
    {
        if (TipsLabel != null)
        {
            TipsLabel.text = info;
        }
    }
}

/// <summary>
/// Settings screen: forwards button presses, a coupon code submission and five on/off toggle pairs
/// as events, and lets the caller preset the toggles and show or hide the coupon dialog and the
/// user-center button.
/// </summary>
public class SettingsUIController : UIControllerBase
{
	public event System.Action EventOnAnnouncementButtonClick;
    public event System.Action EventOnCouponButtonClick;
    public event System.Action EventOnForumButtonClick;
    public event System.Action EventOnMainUIButtonClick;
    public event System.Action EventOnRLoginButtonClick;
    public event System.Action EventOnI4UserCenterButtonClick;
    public event System.Action<string> EventOnCouponCommitBottonClick;
    public event System.Action EventOnCouponCancelBottonClick;
    public event System.Action<bool> EventOnMusicToggleChange;
    public event System.Action<bool> EventOnSoundToggleChange;
    public event System.Action<bool> EventOnShopToggleChange;
    public event System.Action<bool> EventOnStrengthFullToggleChange;
    public event System.Action<bool> EventOnStrengthToggleChange;

    [AutoBind]
	public UIButton AnnouncementButton;
	[AutoBind]
	public UIButton CouponButton;
    [AutoBind]
    public UIButton ForumButton;
    [AutoBind]
    public UIButton I4UserCenterButton;
	[AutoBind]
	public UIButton MainUIButton;
    [AutoBind]
    public UIButton RLoginButton;
    [AutoBind]
    public UIToggle MusicToggleON;
    [AutoBind]
    public UIToggle SoundToggleON;
    [AutoBind]
    public UIToggle ShopToggleON;
    [AutoBind]
    public UIToggle StrengthFullToggleON;
    [AutoBind]
    public UIToggle StrengthToggleON;
    [AutoBind]
    public UIToggle MusicToggleOFF;
    [AutoBind]
    public UIToggle SoundToggleOFF;
    [AutoBind]
    public UIToggle ShopToggleOFF;
    [AutoBind]
    public UIToggle StrengthFullToggleOFF;
    [AutoBind]
    public UIToggle StrengthToggleOFF;
    [AutoBind]
    public UILabel ClientVersionSeqLabel;
    [AutoBind]
    public GameObject CouponRoot;
    [AutoBind]
    public UIInput CouponInput;
    [AutoBind]
    public UIButton CouponCommitBotton;
    [AutoBind]
    public UIButton CouponCancelBotton;
    [AutoBind]
    public UIButton CouponCloseBotton;

	/// <summary>
	/// Only the ON toggle of each pair gets a change handler; the reported value is always the ON
	/// toggle's state, so the OFF toggle never raises anything of its own. The coupon close button
	/// reuses the cancel handler, so both raise EventOnCouponCancelBottonClick.
	/// </summary>
	private void Awake()
	{
		UIEventListener.Get(CouponButton.gameObject).onClick += OnCouponButtonClick;
		UIEventListener.Get(AnnouncementButton.gameObject).onClick += OnAnnouncementButtonClick;
        UIEventListener.Get(ForumButton.gameObject).onClick += OnForumButtonClick;
		UIEventListener.Get(MainUIButton.gameObject).onClick+= OnMainUIButtonClick;
        UIEventListener.Get(RLoginButton.gameObject).onClick += OnRLoginButtonClick;
        UIEventListener.Get(I4UserCenterButton.gameObject).onClick += OnI4UserCenterButtonClick;
        UIEventListener.Get(CouponCommitBotton.gameObject).onClick += OnCouponCommitBottonClick;
        UIEventListener.Get(CouponCancelBotton.gameObject).onClick += OnCouponCancelBottonClick;
        UIEventListener.Get(CouponCloseBotton.gameObject).onClick += OnCouponCancelBottonClick;
        EventDelegate.Add(MusicToggleON.onChange, OnMusicToggleChange);
        EventDelegate.Add(SoundToggleON.onChange, OnSoundToggleChange);
        EventDelegate.Add(ShopToggleON.onChange, OnShopToggleChange);
        EventDelegate.Add(StrengthFullToggleON.onChange, OnStrengthFullToggleChange);
        EventDelegate.Add(StrengthToggleON.onChange, OnStrengthToggleChange);
	}
    /// <summary>
    /// True from Start until the end of that same frame, when LateUpdate clears it. While true,
    /// toggle change handlers do not forward, so value changes applied in that window, such as
    /// presets from the Set*Value methods, are not reported back as user input.
    /// </summary>
    private bool beforeStart = false;
    void Start()
    {
        beforeStart = true;
    }
    void LateUpdate()
    {
        beforeStart = false;
    }
	public override void ClearContext()
	{
        EventOnAnnouncementButtonClick= null;
        EventOnCouponButtonClick= null;
        EventOnForumButtonClick= null;
        EventOnMainUIButtonClick= null;
        EventOnRLoginButtonClick= null;
        EventOnI4UserCenterButtonClick = null;
        EventOnMusicToggleChange = null;
        EventOnSoundToggleChange = null;
        EventOnShopToggleChange = null;
        EventOnStrengthFullToggleChange = null;
        EventOnStrengthToggleChange = null;
        EventOnCouponCommitBottonClick = null;
        EventOnCouponCancelBottonClick = null;
	}
    /// <summary>
    /// Sets both startsActive and value on the ON and OFF toggles so each pair stays mutually
    /// exclusive whether or not the toggles have initialised yet, then recolours the pair's labels
    /// to match.
    /// </summary>
    public void SetMusicValue(bool isOn)
    {
        MusicToggleON.startsActive = isOn;
        MusicToggleON.value = isOn;
        MusicToggleOFF.startsActive = !isOn;
        MusicToggleOFF.value = !isOn;
        SetState(MusicToggleON, MusicToggleOFF);
    }
    public void SetSoundValue(bool isOn)
    {
        SoundToggleON.startsActive = isOn;
        SoundToggleON.value = isOn;
        SoundToggleOFF.startsActive = !isOn;
        SoundToggleOFF.value = !isOn;
        SetState(SoundToggleON, SoundToggleOFF);
    }
    /// <summary>
    /// This setter drives the Shop toggle pair, which reports through EventOnShopToggleChange.
    /// </summary>
    public void SetEnergyFullValue(bool isOn)
    {
        ShopToggleON.startsActive = isOn;
        ShopToggleON.value = isOn;
        ShopToggleOFF.startsActive = !isOn;
        ShopToggleOFF.value = !isOn;
        SetState(ShopToggleON, ShopToggleOFF);
    }
    public void SetStrengthFullValue(bool isOn)
    {
        StrengthFullToggleON.startsActive = isOn;
        StrengthFullToggleON.value = isOn;
        StrengthFullToggleOFF.startsActive = !isOn;
        StrengthFullToggleOFF.value = !isOn;
        SetState(StrengthFullToggleON, StrengthFullToggleOFF);
    }
    public void SetStrengthValue(bool isOn)
    {
        StrengthToggleON.startsActive = isOn;
        StrengthToggleON.value = isOn;
        StrengthToggleOFF.startsActive = !isOn;
        StrengthToggleOFF.value = !isOn;
        SetState(StrengthToggleON, StrengthToggleOFF);
    }
    /// <summary>
    /// The chosen side's first UILabel child, inactive ones included, turns yellow and the other
    /// side's white. Each toggle must have at least one UILabel beneath it, or indexing the empty
    /// array throws.
    /// </summary>
    void SetState(UIToggle toggleON, UIToggle toggleOFF)
    {
        if (toggleON.value)
        {
            toggleON.GetComponentsInChildren<UILabel>(true)[0].color = Color.yellow;
            toggleOFF.GetComponentsInChildren<UILabel>(true)[0].color = Color.white;
        }
        else
        {
            toggleON.GetComponentsInChildren<UILabel>(true)[0].color = Color.white;
            toggleOFF.GetComponentsInChildren<UILabel>(true)[0].color = Color.yellow;
        }
    }
    public void SetClientVersionSeq(string clientVersionSeq)
    {
        ClientVersionSeqLabel.text = clientVersionSeq;
    }
    /// <summary>
    /// Shows or hides the whole coupon panel; the input's text is not cleared here, so a reopened
    /// panel keeps the last entry.
    /// </summary>
    public void ShowCouponDialog(bool isShow)
    {
        CouponRoot.SetActive(isShow);
    }
    public void ShowI4UserCenter(bool isShow)
    {
        I4UserCenterButton.gameObject.SetActive(isShow);
    }
    private void OnAnnouncementButtonClick(GameObject go)
    {
        if (EventOnAnnouncementButtonClick != null)
        {
            EventOnAnnouncementButtonClick();
        }
    }
	private void OnCouponButtonClick(GameObject go)
	{
		if (EventOnCouponButtonClick != null)
		{
			EventOnCouponButtonClick();
		}
	}
    private void OnForumButtonClick(GameObject go)
    {
        if (EventOnForumButtonClick != null)
        {
            EventOnForumButtonClick();
        }
    }
    private void OnMainUIButtonClick(GameObject go)
    {
        if (EventOnMainUIButtonClick != null)
        {
            EventOnMainUIButtonClick();
        }
    }
    private void OnRLoginButtonClick(GameObject go)
    {
        if (EventOnRLoginButtonClick != null)
        {
            EventOnRLoginButtonClick();
        }
    }
    private void OnI4UserCenterButtonClick(GameObject go)
    {
        if (EventOnI4UserCenterButtonClick != null)
        {
            EventOnI4UserCenterButtonClick();
        }
    }
    /// <summary>
    /// The toggle change callback has no argument, so the current value is read from MusicToggleON
    /// at call time. The same pattern holds for the four handlers below.
    /// </summary>
    void OnMusicToggleChange()
    {
        if(!beforeStart && EventOnMusicToggleChange!=null)
        {
            EventOnMusicToggleChange(MusicToggleON.value);
        }
    }

    void OnSoundToggleChange()
    {
        if (!beforeStart && EventOnSoundToggleChange != null)
        {
            EventOnSoundToggleChange(SoundToggleON.value);
        }
    }
    void OnShopToggleChange()
    {
        if (!beforeStart && EventOnShopToggleChange != null)
        {
            EventOnShopToggleChange(ShopToggleON.value);
        }
    }
    void OnStrengthFullToggleChange()
    {
        if (!beforeStart && EventOnStrengthFullToggleChange != null)
        {
            EventOnStrengthFullToggleChange(StrengthFullToggleON.value);
        }
    }
    void OnStrengthToggleChange()
    {
        if (!beforeStart && EventOnStrengthToggleChange != null)
        {
            EventOnStrengthToggleChange(StrengthToggleON.value);
        }
    }
    /// <summary>
    /// The submitted string is CouponInput.value exactly as typed, empty included; no validation
    /// happens here.
    /// </summary>
    private void OnCouponCommitBottonClick(GameObject go)
    {
        if (EventOnCouponCommitBottonClick != null)
        {
            EventOnCouponCommitBottonClick(CouponInput.value);
        }
    }
    private void OnCouponCancelBottonClick(GameObject go)
    {
        if (EventOnCouponCancelBottonClick != null)
        {
            EventOnCouponCancelBottonClick();
        }
    }
}

/// <summary>
/// Counts a UILabel up from 0 to a target over a set duration. It needs a UILabel on the same
/// GameObject, fetched in Awake, so CurrNumber, ResetLabel and InitiLabel work only after Awake has
/// run.
/// </summary>
public class ShiftingNumberLabel : MonoBehaviour
{
    UILabel mLabel;
    int mDstNumber;
    int mCurrNumber;

    /// <summary>
    /// The setter writes the label on every assignment, so each frame's step becomes visible at
    /// once.
    /// </summary>
    public int CurrNumber
    {
        get { return mCurrNumber; }
        set
        {
            mCurrNumber = value;
            mLabel.text = string.Format("{0}", mCurrNumber);
        }
    }

    float mShiftingDurating;
    float mTimer01, mTimer02;

    /// <summary>
    /// Only the shown number is reset; the target is kept, so Update counts up again from 0 toward
    /// the previous target unless InitiLabel is called.
    /// </summary>
    public void ResetLabel()
    {
        CurrNumber = 0;
    }

    /// <summary>
    /// Starts a new count from 0 toward _dstNumber. A duration of 0 or less makes the next Update
    /// jump straight to the target.
    /// </summary>
    public void InitiLabel(int _dstNumber, float _duration = 0)
    {
        CurrNumber = 0;
        mDstNumber = _dstNumber;
        mShiftingDurating = _duration;
        mTimer01 = 0;
        mTimer02 = 0;
    }

    void Awake()
    {
        mLabel = GetComponent<UILabel>();
    }
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // A target of 0, or a current value at or above the target, stops all work. A negative
        // target therefore leaves the label at 0.
        if (mDstNumber == 0 || CurrNumber >= mDstNumber)
            return;

        if (mShiftingDurating <= 0)
        {
            CurrNumber = mDstNumber;
            return;
        }

        mTimer01 += Time.deltaTime;
        mTimer02 += Time.deltaTime;

        // Linear progress from elapsed time: target 100 and duration 2 give 25 after 0.5 s and 100
        // at 2 s. The int cast truncates, and the result is clamped so frame overshoot never
        // passes the target.
        int tempCurrNum = (int)(mDstNumber * mTimer02 / mShiftingDurating);
        CurrNumber = (tempCurrNum > mDstNumber ? mDstNumber : tempCurrNum);

        // Once the duration has elapsed the value has already reached the target, so the next
        // frame returns early at the top check.
        if (mTimer02 >= mShiftingDurating) mTimer02 = 0;
    }
}

/// <summary>
/// One reward cell in a sign-in day: shows an item's sprite, count, name and puzzle marker, and
/// keeps the day and drop info so a click can report them.
/// </summary>
public class SignInItemInfoUIController : UIControllerBase
{
	public event System.Action<SignInItemInfoUIController> EventOnItemButtonClick;

	[AutoBind]
	public UIButton ItemButton;
	[AutoBind]
	public UISprite ItemSprite;
	[AutoBind]
	public UILabel ItemNumberValueLabel;
    [AutoBind]
    public UILabel NameValueLabel;

    [AutoBind]
    public UISprite Puzzle;

	private void Awake()
	{
		UIEventListener.Get(ItemButton.gameObject).onClick += OnItemButtonClick;
	}

    /// <summary>
    /// Stores Day and ItemInfo before updating the visuals, because the click event and
    /// SignInItemUIController.OnGetButtonClick read them back later. isPuzzle only toggles the
    /// Puzzle sprite's visibility.
    /// </summary>
    public void UpdateItemInfo(int day, string itemName,Quaterex.ProjectM.Core.SpriteInfo spriteInfo,int num, Quaterex.ProjectM.Protocol.ProDropItemInfo itemInfo, bool isPuzzle = false)
    {
        Day = day;
		ItemInfo = itemInfo;

		ItemSprite.atlas = spriteInfo.atlas;
		ItemSprite.spriteName = spriteInfo.spriteName;
        ItemNumberValueLabel.text = num.ToString();
        NameValueLabel.text = itemName;
        Puzzle.gameObject.SetActive(isPuzzle);
    }

    public void SetItemName(string name)
    {
        NameValueLabel.text = name;
    }

    public Quaterex.ProjectM.Protocol.ProDropItemInfo ItemInfo;

    public int Day{get; private set;}

    /// <summary>
    /// The cell passes itself, so a listener reads Day and ItemInfo from the sender instead of
    /// getting them as arguments.
    /// </summary>
    public void OnItemButtonClick(GameObject go)
    {
		if (EventOnItemButtonClick != null)
        {
			EventOnItemButtonClick(this);
        }
    }
}

/// <summary>
/// One day's row on the sign-in board, with a claim button, claimed and unclaimed markers, an
/// optional card panel and up to three item cells. A claim raises EventOnGetButtonClick with the
/// day stored in the first item cell.
/// </summary>
public class SignInItemUIController : UIControllerBase
{
	public event System.Action<int> EventOnGetButtonClick;

	[AutoBind]
	public UIButton GetButton;
    [AutoBind]
    public GameObject GettedButton;
	[AutoBind]
	public UILabel Geted;
    [AutoBind]
    public UILabel UnGet;

	[AutoBind]
	public GameObject Day7Card;

	[AutoBind]
    public UISprite CardSprite;
    [AutoBind]
    public UISprite Signed;
	[AutoBind]
	public UILabel CardNameValueLabel;

	[AutoBind]
	public SignInItemInfoUIController ItemSprite1;
	[AutoBind]
	public SignInItemInfoUIController ItemSprite2;
	[AutoBind]
	public SignInItemInfoUIController ItemSprite3;

	private SignInItemInfoUIController[] _itemSpriteList;

	private void Awake()
	{
		UIEventListener.Get(GetButton.gameObject).onClick += OnGetButtonClick;
	}

	/// <summary>
	/// Everything is hidden first, so each mode shows exactly its own parts: "Day7" shows the card
	/// panel and the first item cell, "Day" shows all three item cells, and any other string leaves
	/// all four hidden.
	/// </summary>
	public void SwitchMode(string mode)
	{
		Day7Card.SetActive(false);
		ItemSprite1.gameObject.SetActive(false);
		ItemSprite2.gameObject.SetActive(false);
		ItemSprite3.gameObject.SetActive(false);

		switch (mode)
		{
			case "Day7" :
				Day7Card.SetActive(true);
				ItemSprite1.gameObject.SetActive(true);
				break;
			case "Day" :
				ItemSprite1.gameObject.SetActive(true);
				ItemSprite2.gameObject.SetActive(true);
				ItemSprite3.gameObject.SetActive(true);
				break;
			default :
				break;
		}
	}

    /// <summary>
    /// The claim button and the claimed button are mutually exclusive: true shows GetButton, false
    /// shows GettedButton.
    /// </summary>
    public void ActiveGet(bool isActive)
    {
        GetButton.gameObject.SetActive(isActive);
        GettedButton.gameObject.SetActive(!isActive);
    }

    /// <summary>
    /// Signed reads the states just set, so it is shown only when isGeted is true and isActive is
    /// false. For example, (false, true) shows Geted and Signed, while (true, true) shows Geted
    /// without Signed.
    /// </summary>
    public void ActiveGet(bool isActive, bool isGeted)
    {
        ActiveGet(isActive);
        Geted.gameObject.SetActive(isGeted);
        Signed.gameObject.SetActive(Geted.gameObject.activeSelf && GettedButton.gameObject.activeSelf);
        UnGet.gameObject.SetActive(!isGeted);
    }

	public void SetCardInfo(string cardName,Quaterex.ProjectM.Core.SpriteInfo spriteInfo)
	{
		CardSprite.atlas = spriteInfo.atlas;
		CardSprite.spriteName = spriteInfo.spriteName;
		CardNameValueLabel.text = cardName;
	}

	/// <summary>
	/// Built once on first read in the fixed order ItemSprite1 to ItemSprite3, so index 0 is always
	/// the first cell, the one whose Day the claim button reports.
	/// </summary>
	public SignInItemInfoUIController[] ItemSpriteList
	{
		get
		{
			if (_itemSpriteList == null)
			{
				_itemSpriteList = new SignInItemInfoUIController[] {ItemSprite1, ItemSprite2, ItemSprite3};
			}

			return _itemSpriteList;
		}
	}

    /// <summary>
    /// The day comes from ItemSprite1, so UpdateItemInfo must have been called on the first cell
    /// before a claim. In "Day7" mode that is the only visible cell.
    /// </summary>
    public void OnGetButtonClick(GameObject go)
    {
        if (EventOnGetButtonClick != null)
        {
            EventOnGetButtonClick(ItemSprite1.Day);
        }
    }
}

/// <summary>
/// Sign-in board: seven day rows plus a highlight panel for the top reward, shown either as an item
/// or as a card with attack, HP, profession and skill text.
/// </summary>
public class SignInUIController : UIControllerBase
{
    public event System.Action EventOnCloseButtonClik;

    [AutoBind]
    public GameObject SuperItemSpriteRoot;
    [AutoBind]
    public GameObject CardDescribeRoot;
    [AutoBind]
    public UISprite SuperCardSprite;
    [AutoBind]
    public UILabel InitialAtkNumLabel;
    [AutoBind]
    public UILabel InitialHPNumLabel;
    [AutoBind]
    public UILabel SuperNameLabel;
    [AutoBind]
    public UILabel NameLabel;
    [AutoBind]
    public UILabel ItemProfessionLabel;
    [AutoBind]
    public UILabel ItemSkillNameLabel;
    [AutoBind]
    public UILabel ItemSkillDescLabel;
    [AutoBind]
    public UILabel BriefDescLabel;
    [AutoBind]
    public UISprite SuperItemSprite;

    [AutoBind]
    public UIButton CloseButton;

    [AutoBind]
    public SignInItemUIController Day1SignInItemUIController;
    [AutoBind]
    public SignInItemUIController Day2SignInItemUIController;
    [AutoBind]
    public SignInItemUIController Day3SignInItemUIController;
    [AutoBind]
    public SignInItemUIController Day4SignInItemUIController;
    [AutoBind]
    public SignInItemUIController Day5SignInItemUIController;
    [AutoBind]
    public SignInItemUIController Day6SignInItemUIController;
    [AutoBind]
    public SignInItemUIController Day7SignInItemUIController;

    private void Awake()
    {
        UIEventListener.Get(CloseButton.gameObject).onClick += OnCloseButtonClick;
    }


    /// <summary>
    /// Both panels are hidden first; "Item" shows the item panel, "Card" the card description, and
    /// any other value leaves both hidden.
    /// </summary>
    public void UpdateMode(string mode)
    {
        CardDescribeRoot.SetActive(false);
        SuperItemSpriteRoot.SetActive(false);
        switch(mode)
        {
            case "Item" :
                SuperItemSpriteRoot.SetActive(true);
                break ;
            case "Card" :
                CardDescribeRoot.SetActive(true);
                break ;
            default :
                break ;
        }
    }

    /// <summary>
    /// Card overload: fills the card panel from cardInfo and its profession and active-skill data,
    /// both of which must be non-null. The name goes to both SuperNameLabel and NameLabel.
    /// </summary>
    public void UpdateSupperGift(Quaterex.ProjectM.ClientLogicData.ClientCardInfo cardInfo, Quaterex.ProjectM.Core.SpriteInfo sprite)
    {
        InitialAtkNumLabel.text = cardInfo.Attack.ToString();
        InitialHPNumLabel.text = cardInfo.HPMax.ToString();
        SuperNameLabel.text = cardInfo.CardName;
        NameLabel.text = cardInfo.CardName;

        SuperCardSprite.atlas = sprite.atlas;
        SuperCardSprite.spriteName = sprite.spriteName;

        ItemProfessionLabel.text = cardInfo.ConfCardProfessionInfo.ProfessionName;
        ItemSkillNameLabel.text = cardInfo.ConfActiveSkillInfo.SkillName;
        ItemSkillDescLabel.text = cardInfo.ConfActiveSkillInfo.SkillDesc;
    }
    /// <summary>
    /// Item overload: fills only the item sprite, name and brief description, leaving the card
    /// labels as they were, so pair it with UpdateMode("Item").
    /// </summary>
    public void UpdateSupperGift(string ItemName,string ItemDes,Quaterex.ProjectM.Core.SpriteInfo sprite)
    {
        SuperNameLabel.text = ItemName;
        BriefDescLabel.text = ItemDes;

        SuperItemSprite.atlas = sprite.atlas;
        SuperItemSprite.spriteName = sprite.spriteName;
        NameLabel.text = ItemName;
    }

    private List<SignInItemUIController> signInItemUIControllerList = new List<SignInItemUIController>();

    /// <summary>
    /// Built on first read while the list is empty, in day order, so index 0 is day 1 and index 6
    /// is day 7.
    /// </summary>
    public List<SignInItemUIController> SignInItemUIControllerList
    {
        get
        {
            if (signInItemUIControllerList.Count == 0)
            {
                signInItemUIControllerList = new List<SignInItemUIController>()
                {
                    Day1SignInItemUIController,
                    Day2SignInItemUIController,
                    Day3SignInItemUIController,
                    Day4SignInItemUIController,
                    Day5SignInItemUIController,
                    Day6SignInItemUIController,
                    Day7SignInItemUIController
                };
            }

            return signInItemUIControllerList;
        }
    }



    public void OnCloseButtonClick(GameObject go)
    {
        if (EventOnCloseButtonClik != null)
        {
            EventOnCloseButtonClik();
        }
    }
   
}

/// <summary>
/// Generic dialog body: any number of buttons and labels, addressed by their GameObject names, with
/// every button click reported as the clicked button's name.
/// </summary>
public class SimpleFunctionalDlgItemController : UIControllerBase
{
	/// <summary>
	/// Subscribers receive the clicked button's GameObject name; SimpleFunctionalDlgUIController
	/// adds to this on each setup after clearing it.
	/// </summary>
	[HideInInspector]
	public event System.Action<string> eventOnButtonClick;
	
	public List<UIButton> buttonList;
	public List<UILabel> labelList;

    #region init
    /// <summary>
    /// Throws ProjectMException if two labels, or two buttons, share a GameObject name, because
    /// SetLabelText and the click event both identify parts by name. Each call leaves exactly one
    /// click handler on every button, so calling it again does not make one click fire twice.
    /// </summary>
    public void Init()
    {
		HashSet<string> repeatChecking = new HashSet<string>();
		foreach (UILabel eachLabel in labelList)
		{
			bool isClear = repeatChecking.Add(eachLabel.gameObject.name);
			if (!isClear)
			{
				throw new Quaterex.ProjectM.LogicData.ProjectMException(string.Format("SimpleFunctionalDlgItemController: two same UILabel GameObject's name '{0}'", eachLabel.name));
			}
		}
		repeatChecking.Clear();
		foreach (UIButton eachButton in buttonList)
		{
			bool isClear = repeatChecking.Add(eachButton.gameObject.name);
			if (!isClear)
			{
				throw new Quaterex.ProjectM.LogicData.ProjectMException(string.Format("SimpleFunctionalDlgItemController: two same UIButton GameObject's name '{0}'", eachButton.name));
			}
			UIEventListener.Get(eachButton.gameObject).onClick -= OnButtonClick;
			UIEventListener.Get(eachButton.gameObject).onClick += OnButtonClick;
		}
    }
    #endregion

#region
	public override void ClearContext()
	{
		eventOnButtonClick = null;
	}
#endregion

#region set
	/// <summary>
	/// Every label in labelList whose GameObject name matches receives the text; an unknown name
	/// changes nothing and raises no error.
	/// </summary>
	public void SetLabelText(string labelName, string text)
	{
		foreach (var eachLabel in labelList)
		{
			if (eachLabel.gameObject.name == labelName)
			{
				eachLabel.text = text;
			}
		}
	}
#endregion

    #region button click
	void OnButtonClick(GameObject go)
    {
        if (eventOnButtonClick != null)
        {
            eventOnButtonClick(go.name);
        }
    }
    #endregion
}

/// <summary>
/// Host for three prebuilt dialogs: SetupDlgByType hides and resets them all, then shows and wires
/// only the requested one.
/// </summary>
public class SimpleFunctionalDlgUIController : UIControllerBase
{
	[AutoBind]
	public SimpleFunctionalDlgItemController SweepCountSelectionDlg;
	[AutoBind]
	public SimpleFunctionalDlgItemController RechargeSuccessDlg;
    [AutoBind]
    public SimpleFunctionalDlgItemController RobCountSelectionDlg;

	private void Awake()
	{
		
	}
#region
	public override void ClearContext()
	{
		SweepCountSelectionDlg.ClearContext();
	}
#endregion

	/// <summary>
	/// InitAllUIParts runs first, so earlier callbacks on every dialog are dropped and only the
	/// chosen one ends up visible. An unknown type throws after that reset, leaving all three
	/// hidden.
	/// </summary>
	public void SetupDlgByType(Quaterex.ProjectM.Tasks.SimpleFunctionalDlgUITask.FunctionalDlgType type, System.Action<string> onButtonClick, Dictionary<string, string> labelName2TextDic = null)
	{
		InitAllUIParts();

        SimpleFunctionalDlgItemController tempDlg = null;
        switch (type)
        {
            case Quaterex.ProjectM.Tasks.SimpleFunctionalDlgUITask.FunctionalDlgType.SweepCountSelectionDlg :
                tempDlg = SweepCountSelectionDlg;
                break;
            case Quaterex.ProjectM.Tasks.SimpleFunctionalDlgUITask.FunctionalDlgType.RechargeSuccessDlg :
                tempDlg = RechargeSuccessDlg;
                break;
            case Quaterex.ProjectM.Tasks.SimpleFunctionalDlgUITask.FunctionalDlgType.KongfuRobCountSelectionDlg:
                tempDlg = RobCountSelectionDlg;
                break;
            default :
                throw new Quaterex.ProjectM.LogicData.ProjectMException(string.Format("SimpleFunctionalDlgUIController: can not find Dlg by type {0}", type.ToString()));
        }

        tempDlg.gameObject.SetActive(true);
        // Runs on every setup; see the note on Init about click handlers.
        tempDlg.Init();
        // A null callback is allowed; the dialog then shows but reports no clicks.
        if(onButtonClick != null)
        {
            tempDlg.eventOnButtonClick += onButtonClick;
        }
        // Keys are label GameObject names inside the chosen dialog. Each value is applied through
        // SetLabelText, so a missing name is silently ignored.
        if (labelName2TextDic != null)
        {
            foreach (var pair in labelName2TextDic)
            {
                tempDlg.SetLabelText(pair.Key, pair.Value);
            }
        }
	}

	/// <summary>
	/// Hiding each dialog and clearing its subscribers keeps a callback from one setup from firing
	/// during a later one.
	/// </summary>
	void InitAllUIParts()
	{
		SweepCountSelectionDlg.gameObject.SetActive(false);
		SweepCountSelectionDlg.ClearContext();

		RechargeSuccessDlg.gameObject.SetActive(false);
		RechargeSuccessDlg.ClearContext();

        RobCountSelectionDlg.gameObject.SetActive(false);
        RobCountSelectionDlg.ClearContext();
	}
}
