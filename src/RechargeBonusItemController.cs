/*
 * Shows one recharge bonus box: its name, the recharge amount it needs, and a button whose look
 * follows BoxState. UpdateRechargeBonusBoxItemState reads the box at BoxIndex from the player's
 * recharge activity data and picks the state. The BoxState and AchieveNum setters repaint their
 * labels as soon as they are assigned. Preview and button clicks are forwarded, with this item, to
 * the handler set through the Set...ClickEvent methods.
 */
using UnityEngine;

using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;

public class RechargeBonusItemController : UIControllerBase
{
    [AutoBindAttribute("BoxNameLabel")]
    public UILabel labelBonusBoxName;

    [AutoBindAttribute("BGRoot/Label")]
    public UILabel labelAccumulated;

    [AutoBindAttribute("DurationRechargeLabel")]
    public UILabel labelAchieveNum;

    [AutoBindAttribute("AvailableButton")]
    public UIButton btnAvailable;

    [AutoBindAttribute("AvailableButton/Label")]
    public UILabel labelAvailable;

    [AutoBindAttribute("NonAvailableButton")]
    public UIButton btnNonAvailable;

    [AutoBindAttribute("NonAvailableButton/Label")]
    public UILabel labelNonAvailable;

    [AutoBindAttribute("SpritePreview")]
    public UISprite spritePreview;

    /// <summary>
    /// NotReady means the total recharge is below the goal, Ready means it has reached the goal,
    /// and Opened means the box is marked open.
    /// </summary>
    public enum BonusBoxState : byte
    {
        NotReady = 0x00,

        Ready = 0x01,

        Opened = 0x02,
    }

    [HideInInspector]
    public event System.Action<RechargeBonusItemController> EventOnBonusBoxPreviewClick;

    [HideInInspector]
    public event System.Action<RechargeBonusItemController> EventOnBonusBoxButtonClick;

    /// <summary>
    /// Index into ActiveGiftBoxInfoList; it must be set before UpdateRechargeBonusBoxItemState is
    /// called.
    /// </summary>
    private int mBoxIndex;
    [HideInInspector]
    public int BoxIndex
    {
        get { return mBoxIndex; }
        set { mBoxIndex = value; }
    }

    private int mAchieveNum;
    [HideInInspector]
    public int AchieveNum
    {
        get { return mAchieveNum; }
        // Assigning also writes the number to labelAchieveNum, so the label tracks the property.
        set
        {
            mAchieveNum = value;
            labelAchieveNum.text = mAchieveNum.ToString();
        }
    }

    private BonusBoxState mBoxState;
    [HideInInspector]
    public BonusBoxState BoxState
    {
        get { return mBoxState; }
        // Repaints on every assignment, even when the value is unchanged. NotReady and Opened both
        // show the non-available button and differ only in text, while Ready shows the available
        // button.
        set
        {
            mBoxState = value;
            switch (mBoxState)
            {
                case BonusBoxState.NotReady:
                    {
                        NGUITools.SetActive(btnAvailable.gameObject, false);
                        NGUITools.SetActive(btnNonAvailable.gameObject, true);
                        // NotReady and Ready look up the same string key; only Opened uses a
                        // different one.
                        labelNonAvailable.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo(
                            "MailDetailUI_GetAward",
                            string.Empty
                            ).Value;
                    }
                    break;
                case BonusBoxState.Ready:
                    {
                        NGUITools.SetActive(btnAvailable.gameObject, true);
                        NGUITools.SetActive(btnNonAvailable.gameObject, false);
                        labelAvailable.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo(
                            "MailDetailUI_GetAward",
                            string.Empty
                            ).Value;
                    }
                    break;
                case BonusBoxState.Opened:
                    {
                        NGUITools.SetActive(btnAvailable.gameObject, false);
                        NGUITools.SetActive(btnNonAvailable.gameObject, true);
                        labelNonAvailable.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo(
                            "MailDetailUI_GotAward",
                            string.Empty
                            ).Value;
                    }
                    break;
            }
        }
    }

    public void SetBoxPreviewClickEvent(System.Action<RechargeBonusItemController> action)
    {
        // Clearing first replaces any earlier handler instead of adding to it, so the item reports
        // to action alone, or to nobody if action is null.
        EventOnBonusBoxPreviewClick = null;
        EventOnBonusBoxPreviewClick += action;
    }

    public void SetBoxButtonClickEvent(System.Action<RechargeBonusItemController> action)
    {
        EventOnBonusBoxButtonClick = null;
        EventOnBonusBoxButtonClick += action;
    }

    public void UpdateRechargeBonusBoxItemState()
    {
        // An index past the end logs an error and leaves the labels and state as they were.
        if (BoxIndex >= GameClient.instance.playerContext.RechargeActivityCtx.ActiveGiftBoxInfoList.Count)
        {
            Debug.LogError("Recharge bonus box index error");
            return;
        }

        PlayerContext pCtx = GameClient.instance.playerContext;
        AchieveNum = pCtx.RechargeActivityCtx.ActiveGiftBoxInfoList[BoxIndex].AchieveNum;
        labelBonusBoxName.text =  pCtx.RechargeActivityCtx.ActiveGiftBoxInfoList[BoxIndex].BoxName;
        bool isOpen = pCtx.RechargeActivityCtx.ActiveGiftBoxInfoList[BoxIndex].IsOpen;
        if (isOpen)
        {
            BoxState = BonusBoxState.Opened;
        }
        else
        {
            int totalRechargeNum = pCtx.RechargeActivityCtx.TotalRechargeNum;
            // Reaching the goal exactly counts as ready: a total of 300 against AchieveNum 300
            // gives Ready, and 299 gives NotReady.
            if (totalRechargeNum >= AchieveNum)
            {
                BoxState = BonusBoxState.Ready;
            }
            else
            {
                BoxState = BonusBoxState.NotReady;
            }
        }
    }

    public void OnBonusBoxPreviewClick(GameObject _obj)
    {
        if (EventOnBonusBoxPreviewClick != null)
        {
            EventOnBonusBoxPreviewClick(this);
        }
    }

    public void OnBonusBoxButtonClick(GameObject _obj)
    {
        if (EventOnBonusBoxButtonClick != null)
        {
            EventOnBonusBoxButtonClick(this);
        }
    }

    /// <summary>
    /// Removes both handlers; the click listeners added in Awake stay attached.
    /// </summary>
    public override void ClearContext()
    {
        EventOnBonusBoxPreviewClick = null;
        EventOnBonusBoxButtonClick = null;
    }

    void Awake()
    {
        labelAccumulated.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo(
            "GemeEventUI_AccumulatedGold",
            string.Empty
            ).Value;

        UIEventListener.Get(spritePreview.gameObject).onClick += OnBonusBoxPreviewClick;
        UIEventListener.Get(btnAvailable.gameObject).onClick += OnBonusBoxButtonClick;
        // Both buttons share one handler, so the subscriber gets the same call in every state and
        // has to check BoxState itself.
        UIEventListener.Get(btnNonAvailable.gameObject).onClick += OnBonusBoxButtonClick;
    }

    void Start()
    {
    }
}
