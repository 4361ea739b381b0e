/*
 * Reward-box popup shared by four kinds of box. The expected order of calls is: SetBaseInfo stores
 * the index and state and picks the kind, which switches to the matching hint group.
 * SetRewardCondInfo then fills that group's text and shows one button chosen by the state.
 * UpdateRewardItems fills up to four icon slots. Button clicks and icon clicks leave the popup as
 * events; the get event passes this controller so the handler can read BoxIndex.
 */
using System.Collections.Generic;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Core;
using UnityEngine;
/// <summary>
/// Pve副本界面-宝箱界面
/// </summary>
class PveInstanceLevelsBoxRewardUIController : UIControllerBase
{

	#region ui bind
    [AutoBind ("InstanceLevelBoxHint/StarNumberLabel")]
    public UILabel starNumberLabel;

    [AutoBind ("IconSprite1")]
    public UISprite iconSprite1;

    [AutoBind ("IconSprite2")]
    public UISprite iconSprite2;

    [AutoBind ("IconSprite3")]
    public UISprite iconSprite3;

    [AutoBind ("IconSprite4")]
    public UISprite iconSprite4;
    /// <summary>
    /// Stays null until IconSpriteList is first read, which builds it from the four bound sprites.
    /// </summary>
    private UISprite[] _iconSpriteList;

    [AutoBind ("CloseButton")]
    public UIButton closeButton;

    [AutoBind ("ConfirmButton")]
    public UIButton confirmButton;

    [AutoBind ("GetButton")]
    public UIButton getButton;

    [AutoBind ("AlredyGotButton")]
    public UIButton alreadyGotButton;

    [AutoBind("InstanceLevelBoxHint")]
    public GameObject InstanceLevelBoxHintGroup;

    [AutoBind("DailyTaskBoxHint")]
    public GameObject DailyTaskBoxHintGroup;

    [AutoBind("AdventureBoxHint")]
    public GameObject AdventureBoxHintGroup;

    [AutoBind("DailyTaskBoxHint/LabelNumReq")]
    public UILabel labelTaskBoxHint;

    [AutoBind("TimeLimitedGachaHint")]
    public GameObject TLGHintGroup;

    [AutoBind("TimeLimitedGachaHint/LabelScoreReq")]
    public UILabel labelTLGBoxHint;

    [AutoBind("AdventureBoxHint/AdventurePointName")]
    public UILabel labelAdventurePointName;    

    #endregion

	#region Event Declaration	
	/// <summary>
	/// Occurs when on close button click.
	/// </summary>
    [UnityEngine.HideInInspector ()]
	public event System.Action eventOnCloseButtonClick;
	
	/// <summary>
	/// Occurs when on confirm button click.
	/// </summary>
	[UnityEngine.HideInInspector ()]
	public event System.Action eventOnConfirmButtonClick;
	
	/// <summary>.
	/// Occurs when on get button click.
	/// </summary>
	[UnityEngine.HideInInspector ()]
	public event System.Action<PveInstanceLevelsBoxRewardUIController> eventOnGetButtonClick;

	/// <summary>
	/// Occurs when on icon sprite click.
	/// </summary>
	[UnityEngine.HideInInspector ()]
	public event System.Action<int> eventOnIconSpriteClick;
	
	#endregion
	
	#region Box State Declaration

    public class BoxRewardItem
    {
        public BoxRewardItem(string iconPath, int itemNum, bool isFragment)
        {
            ItemIconPath = iconPath;
            ItemNum = itemNum;
            IsFragment = isFragment;
        }

        public string ItemIconPath
        {
            get;
            set;
        }

        public int ItemNum
        {
            get;
            set;
        }
        public bool IsFragment
        {
            get;
            set;
        }
    }

    public enum BoxRewardUIType
    {
        InstanceLevelBox,
        DailyTaskBonusBox,
        TimeLimitedGachaRewardBox,
        AdventureBonusBox,
    }

	#endregion
	
	#region Attribute

    [UnityEngine.HideInInspector ()]
    public int BoxIndex
    {
        get;
        private set;
    }

    /// <summary>
    /// SetRewardCondInfo turns this into buttons: 0 shows confirm, 1 shows get and 2 shows
    /// already-got.
    /// </summary>
    [UnityEngine.HideInInspector ()]
    public byte BoxState
    {
        get;
        private set;
    }

	/// <summary>
	/// Gets the icon sprite list.
	/// </summary>
	/// <value>The icon sprite list.</value>
    public UISprite[] IconSpriteList
    {
        get
        {
            if (_iconSpriteList == null)
            {
                // The order of this array decides slot order in UpdateRewardItems, so IconSprite1
                // is filled first.
                _iconSpriteList = new UISprite[] { iconSprite1, iconSprite2, iconSprite3, iconSprite4 };
            }
            return _iconSpriteList;
        }
    }

    private BoxRewardUIType UIType
    {
        get;
        set;
    }

    static Dictionary<string ,int > bsd;
	#endregion
	
	#region Main Logic
    private void Awake()
    {
        UIEventListener.Get(closeButton.gameObject).onClick += OnCloseButtonClick;
        UIEventListener.Get(confirmButton.gameObject).onClick += OnConfirmButtonClick;
        UIEventListener.Get(getButton.gameObject).onClick += OnGetButtonClick;
        // This is the first read of IconSpriteList, so the cached array is built here.
        foreach (var sprite in IconSpriteList)
        {
            UIEventListener.Get(sprite.gameObject).onClick += OnIconSpriteClick;
        }
    }
	/// <summary>
	/// Sets the base info.
	/// </summary>
	/// <param name="boxIndex">Box index.</param>
	/// <param name="boxState">Box state.</param>
	/// <param name="uiType">UI type.</param>
    public void SetBaseInfo(int boxIndex, byte boxState, BoxRewardUIType uiType = BoxRewardUIType.InstanceLevelBox)
    {
        BoxIndex = boxIndex;
        BoxState = boxState;
        // SetRewardCondInfo reads UIType, so SetBaseInfo has to be called before it; otherwise the
        // text is written for the default InstanceLevelBox kind.
        SetUIType(uiType);
    }
	/// <summary>
	/// Sets the type of the user interface.
	/// </summary>
	/// <param name="_type">UI type.</param>
    private void SetUIType(BoxRewardUIType _type)
    {
        UIType = _type;
        // For each kind exactly one of the four hint groups is left active.
        switch (UIType)
        {
            case BoxRewardUIType.InstanceLevelBox:

                NGUITools.SetActive(InstanceLevelBoxHintGroup, true);
                NGUITools.SetActive(DailyTaskBoxHintGroup, false);
                NGUITools.SetActive(TLGHintGroup, false);
                NGUITools.SetActive(AdventureBoxHintGroup, false);
                break;
            case BoxRewardUIType.DailyTaskBonusBox:

                NGUITools.SetActive(InstanceLevelBoxHintGroup, false);
                NGUITools.SetActive(DailyTaskBoxHintGroup, true);
                NGUITools.SetActive(TLGHintGroup, false);
                NGUITools.SetActive(AdventureBoxHintGroup, false);
                break;
            case BoxRewardUIType.TimeLimitedGachaRewardBox:
                NGUITools.SetActive(InstanceLevelBoxHintGroup, false);
                NGUITools.SetActive(DailyTaskBoxHintGroup, false);
                NGUITools.SetActive(TLGHintGroup, true);
                NGUITools.SetActive(AdventureBoxHintGroup, false);
                break;
            case BoxRewardUIType.AdventureBonusBox:
                NGUITools.SetActive(InstanceLevelBoxHintGroup, false);
                NGUITools.SetActive(DailyTaskBoxHintGroup, false);
                NGUITools.SetActive(TLGHintGroup, false);
                NGUITools.SetActive(AdventureBoxHintGroup, true);               
                break;
        }
    }
    /// <summary>
    /// Sets the reward cond info.
    /// </summary>
    /// <param name="info">Condition info.</param>
    public void SetRewardCondInfo(string info)
    {
        // The condition text goes into the label of the current kind. Instance boxes show it
        // as-is, and adventure boxes show it as a point name.
        switch (UIType)
        {
            case BoxRewardUIType.InstanceLevelBox:
                starNumberLabel.text = info.ToString();
                break;
            case BoxRewardUIType.DailyTaskBonusBox:
                // The text is built as a string-table prefix, then the info between NGUI color
                // tags, then a suffix. With info "5" only the 5 is shown in red.
                labelTaskBoxHint.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("DailyTaskBonusBox_NeedToFinish").Value + "[FF0000]" + info.ToString() + "[-]" + LogicDataHelper.ConfigDataLoader.GetStringTableInfo("DailyTaskBonus_GetBonus").Value;
                break;
            case BoxRewardUIType.TimeLimitedGachaRewardBox:
                labelTLGBoxHint.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("RewardBox_Get").Value + "[FF0000]" + info.ToString() + "[-]" + LogicDataHelper.ConfigDataLoader.GetStringTableInfo("RewardBox_OpenBox").Value;
                break;
            case BoxRewardUIType.AdventureBonusBox:
                labelAdventurePointName.text = info;
                break;
        }

        // This sets which button is visible, based on the state from SetBaseInfo.
        switch (BoxState)
        {
            case 0:
                alreadyGotButton.gameObject.SetActive(false);
                confirmButton.gameObject.SetActive(true);
                getButton.gameObject.SetActive(false);
                break;

            case 1:
                alreadyGotButton.gameObject.SetActive(false);
                confirmButton.gameObject.SetActive(false);
                getButton.gameObject.SetActive(true);
                break;

            case 2:
                alreadyGotButton.gameObject.SetActive(true);
                confirmButton.gameObject.SetActive(false);
                getButton.gameObject.SetActive(false);
                break;

            // Any other state leaves the buttons as they were after the last call.
            default:

                break;
        }

    }

    /// <summary>
	/// Raises the close button click event.
	/// </summary>
	/// <param name="go">Go.</param>
    private void OnCloseButtonClick(UnityEngine.GameObject go)
    {
        if (eventOnCloseButtonClick != null)
        {
            eventOnCloseButtonClick();
        }
    }
	
	/// <summary>
	/// Raises the confirm button click event.
	/// </summary>
	/// <param name="go">Go.</param>
	private void OnConfirmButtonClick(UnityEngine.GameObject go)
    {
        if (eventOnConfirmButtonClick != null)
        {
            eventOnConfirmButtonClick();
        }
    }
	/// <summary>
	/// Raises the get button click event.
	/// </summary>
	/// <param name="go">Go.</param>
	private void OnGetButtonClick(UnityEngine.GameObject go)
    {
        if (eventOnGetButtonClick != null)
        {
            eventOnGetButtonClick(this);
        }
    }

	/// <summary>
	/// Updates the reward items.
	/// </summary>
	/// <param name="itemList">Item list.</param>
	/// <param name="spriteDic">Sprite dic.</param>
    public void UpdateRewardItems(List<BoxRewardItem> itemList, Dictionary<string,SpriteInfo> spriteDic)
    {
        // Slots are filled in order and slots with no item are hidden. For example, two items fill
        // slots 0 and 1 and hide slots 2 and 3. Items past the fourth are ignored.
        for (int i = 0; i < IconSpriteList.Length; i++)
        {
            var currentSprite = IconSpriteList[i];
            if (i < itemList.Count)
            {
                SpriteInfo currentSpriteInfo = null;
                // If the icon path is missing from spriteDic, the slot still shows its count and
                // fragment marker but the atlas is cleared. A null path would make the dictionary
                // lookup throw.
                spriteDic.TryGetValue(itemList[i].ItemIconPath, out currentSpriteInfo);
                currentSprite.gameObject.SetActive(true);
                if (currentSpriteInfo != null)
                {
                    currentSprite.atlas = currentSpriteInfo.atlas;
                    currentSprite.spriteName = currentSpriteInfo.spriteName;
                }
                else
                {
                    currentSprite.atlas = null;
                }
                // Each slot must have child objects named "NumberValueLabel", carrying a UILabel,
                // and "FragmentSprite".
                currentSprite.transform.FindChild("NumberValueLabel").gameObject.GetComponent<UILabel>().text = itemList[i].ItemNum.ToString();
                currentSprite.transform.FindChild("FragmentSprite").gameObject.SetActive(itemList[i].IsFragment);
            }
            else
            {
                currentSprite.gameObject.SetActive(false);
            }
        }
    }
	#endregion
	
	#region Event Response
	
	
    private void OnIconSpriteClick(UnityEngine.GameObject go)
    {
        if (eventOnIconSpriteClick != null)
        {
            // The slot is worked out from the clicked object's name, for example "IconSprite3"
            // gives 2. Any other name gives 0, so a renamed slot reports as the first one.
            int index = 0;
            switch (go.name)
            {
                case "IconSprite1":
                    index = 0;
                    break;
                case "IconSprite2":
                    index = 1;
                    break;
                case "IconSprite3":
                    index = 2;
                    break;
                case "IconSprite4":
                    index = 3;
                    break;

                default:

                    break;
            }
            eventOnIconSpriteClick(index);
        }
    }
	#endregion
}
