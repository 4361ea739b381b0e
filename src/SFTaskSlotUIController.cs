/*
 * Shows one express task slot in one of four looks: locked with an unlock requirement, idle,
 * running with a moving cart and a timer, or finished with an award button. UpdateTaskSlotInfo
 * maps the slot's state onto three flags, applies them through small setters, and fills up to five
 * card icons from the cards assigned to the slot. While a task runs, an owner can call
 * SetCompleteTime repeatedly to update the countdown. Passing TimeSpan.MaxValue, or calling
 * SetToComplete, switches the slot to its finished look without a new slot info. Start and award
 * clicks report this slot, and its SfExpressTaskSlotInfo identifies it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;
using CoreUtils = Quaterex.ProjectM.Core.Utils;

public class SFTaskSlotUIController : UIControllerBase
{

    /// <summary>
    /// Holds the last slot info passed to UpdateTaskSlotInfo. Click subscribers read it from the
    /// sender.
    /// </summary>
    public ProSFExpressTaskSlotInfo SfExpressTaskSlotInfo;

    [AutoBind]
    public GameObject CartStop;

    [AutoBind]
    public GameObject CartMove;

    [AutoBind]
    public UILabel TimeLabel;

    [AutoBind]
    public UILabel RequireLevelNameLabel;

    [AutoBind]
    public GameObject RequireRoot;

    [AutoBind]
    public UISprite CardIcon1;

    [AutoBind]
    public UISprite CardIcon2;

    [AutoBind]
    public UISprite CardIcon3;

    [AutoBind]
    public UISprite CardIcon4;

    [AutoBind]
    public UISprite CardIcon5;

    private List<UISprite> _cardIconList;
    /// <summary>
    /// Built once from the five bound icons. Card i of the slot uses CardIcon(i+1).
    /// </summary>
    public List<UISprite> CardIconList
    {
        get
        {
            if (_cardIconList == null)
            {
                _cardIconList = new List<UISprite>();
                _cardIconList.Add(CardIcon1);
                _cardIconList.Add(CardIcon2);
                _cardIconList.Add(CardIcon3);
                _cardIconList.Add(CardIcon4);
                _cardIconList.Add(CardIcon5);
            }
            return _cardIconList;
        }
    }

    [AutoBind]
    public UIButton StartButton;

    [AutoBind]
    public UIButton AwardButton;

    [HideInInspector]
    public event Action<SFTaskSlotUIController> EventOnSlotStartButtonClick;

    [HideInInspector]
    public event Action<SFTaskSlotUIController> EventOnAwardButtonClick;


    public void Awake()
    {
        UIEventListener.Get(StartButton.gameObject).onClick += OnStartButtonClick;
        UIEventListener.Get(AwardButton.gameObject).onClick += OnAwardButtonClick;
    }

    public override void ClearContext()
    {
        EventOnSlotStartButtonClick = null;
        EventOnAwardButtonClick = null;
    }
   
    public void UpdateTaskSlotInfo(ProSFExpressTaskSlotInfo taskSlotInfo, Dictionary<string, SpriteInfo> spriteDict)
    {
        SfExpressTaskSlotInfo = taskSlotInfo;
        // The defaults describe an open, stopped, unfinished slot, which is also what an
        // unrecognised state ends up showing.
        bool isOpen = true;
        bool isMove = false;
        bool isComplete = false;
        switch (taskSlotInfo.State)
        {
            // Locked slot: the requirement root is shown and no card icons appear.
            case (int)SFExpressTaskState.SFExpressTaskState_Unlock:
                isOpen = false;
                SetSlotCardIcons(null, null);
                string unlockLevelName = string.Empty;
                // Only the second and third slots (Index 1 and 2) look up an unlock level. Its id
                // comes from a configurable constant and its name from the PVE level table.
                if (taskSlotInfo.Index == 1)
                {
                    var unlockLevelID = LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_SFExpressSecondTaskUnlockLevelId).Value;
                    unlockLevelName = LogicDataHelper.ConfigDataLoader.GetPveLevelInfo(unlockLevelID).Name;
                }
                else if (taskSlotInfo.Index == 2)
                {
                    var unlockLevelID = LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_SFExpressThirdTaskUnlockLevelId).Value;
                    unlockLevelName = LogicDataHelper.ConfigDataLoader.GetPveLevelInfo(unlockLevelID).Name;
                }

                break;
            // Idle slot: the cart is stopped, the start button is shown, and there are no cards.
            case (int)SFExpressTaskState.SFExpressTaskState_Clean:
                isMove = false;
                SetSlotCardIcons(null, null);
                break;
            case (int)SFExpressTaskState.SFExpressTaskState_Progress:
                isMove = true;
                SetSlotCardIcons(taskSlotInfo, spriteDict);
                break;
            // Finished slot: the start button is swapped for the award button, and the cart stays
            // stopped.
            case (int)SFExpressTaskState.SFExpressTaskState_Complete:
                isComplete = true;
                SetSlotCardIcons(taskSlotInfo, spriteDict);
                break;
            default:
                break;
        }
        SetLock(isOpen, "tips");
        SetCartMoveState(isMove);
        SetButtonState(isComplete);
        // The timer is visible only while the task is running.
        if (taskSlotInfo.State == (int)SFExpressTaskState.SFExpressTaskState_Progress)
        {
            TimeLabel.gameObject.SetActive(true);
            // CompleteTime is read as DateTime ticks and shown in the 12-hour "hh:mm:ss" form.
            TimeLabel.text = new DateTime(taskSlotInfo.CompleteTime).ToString("hh:mm:ss");
        }
        else
        {
            TimeLabel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Gives the same finished look as SetCompleteTime with TimeSpan.MaxValue.
    /// SfExpressTaskSlotInfo is left unchanged.
    /// </summary>
    public void SetToComplete()
    {
        TimeLabel.gameObject.SetActive(false);
        SetCartMoveState(false);
        SetButtonState(true);
    }

    public void SetCompleteTime(TimeSpan timeSpan)
    {
        // MaxValue signals that no time is left. Any other span is shown as the countdown text.
        if (timeSpan != TimeSpan.MaxValue)
        {
            TimeLabel.gameObject.SetActive(true);
            TimeLabel.text = CoreUtils.TimeSpanToString(timeSpan);
        }
        else
        {
            TimeLabel.gameObject.SetActive(false);
            SetCartMoveState(false);
            SetButtonState(true);
        }
        
    }

    /// <summary>
    /// Exactly one of the two cart objects is active at a time.
    /// </summary>
    void SetCartMoveState(bool isMove)
    {
        CartMove.gameObject.SetActive(isMove);
        CartStop.gameObject.SetActive(!isMove);

    }

    /// <summary>
    /// The requirement root is shown only while the slot is not open.
    /// </summary>
    void SetLock(bool isOpen, string tipMessage)
    {
        RequireRoot.gameObject.SetActive(!isOpen);
    }

    /// <summary>
    /// Exactly one of the start and award buttons is visible.
    /// </summary>
    void SetButtonState(bool isComplete)
    {
        StartButton.gameObject.SetActive(!isComplete);
        AwardButton.gameObject.SetActive(isComplete);
    }

    private void SetSlotCardIcons(ProSFExpressTaskSlotInfo taskSlotInfo, Dictionary<string, SpriteInfo> spriteDict)
    {
        // All icons are hidden first, so a null slot (locked or idle) leaves the row empty.
        foreach (var cardSpriteIcon in CardIconList)
        {
            cardSpriteIcon.gameObject.SetActive(false);
        }
        if (taskSlotInfo == null)
        {
            return;
        }

        // Bounded by both counts. Three card ids fill icons 1 to 3 and leave 4 and 5 hidden, while
        // more than five ids show only the first five.
        for (int index = 0; index < taskSlotInfo.CardInsId.Count && index < CardIconList.Count; index++)
        {
            string spriteRes = null;
            // Each id is looked up among the player's cards, and the icon resource comes from that
            // card's picture config.
            ClientCardInfo cardInfo = GameClient.instance.playerContext.GetClientCardInfoById(taskSlotInfo.CardInsId[index]);
            spriteRes = LogicDataHelper.ConfigDataLoader.GetCardPictureInfo(cardInfo.ConfCardInfo.CardPictureId).IconRes;

            SpriteInfo spriteInfo = null;
            spriteDict.TryGetValue(spriteRes, out spriteInfo);
            // A sprite missing from spriteDict leaves that icon hidden and logs an error instead
            // of throwing.
            if (spriteInfo != null)
            {
                CardIconList[index].gameObject.SetActive(true);
                CardIconList[index].atlas = spriteInfo.atlas;
                CardIconList[index].spriteName = spriteInfo.spriteName;
            }
            else
            {
                Debug.LogError("SFTaskSlotUiController::SetSlotCardAndDropInfo Res Fail");
            }
        }
    }

    private void OnStartButtonClick(GameObject go)
    {
        if (EventOnSlotStartButtonClick != null)
        {
            EventOnSlotStartButtonClick(this);
        }
    }

    private void OnAwardButtonClick(GameObject go)
    {
        if (EventOnAwardButtonClick != null)
        {
            EventOnAwardButtonClick(this);
        }
    }
}
