/*
 * One profit card in the profit list. It holds its configuration record, shows title, detail and
 * gold amount, and switches between a get button and a finished button from a numeric state. A
 * click on the get button hands this card to the single action installed by
 * SetGetItemButtonClickAction. GetItemWidth exposes the board width so the owner can space cards.
 */
using System;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;
using UnityEngine;

public class GameActivityBiaoJuProfitItemController : UIControllerBase
{
    [HideInInspector]
    public ConfPlayerLevelProfit ProfitData { get; private set; }
    [HideInInspector]
    public bool isGotReward { get; private set; }

    [AutoBind]
    public UIButton GetButton;
    [AutoBind]
    public UIButton FinishedButton;
    [AutoBind]
    public UILabel NumberValueLabel;
    [AutoBind]
    public UILabel TitleLabel;
    [AutoBind]
    public UILabel InfoLabel;
    [AutoBind]
    public UISprite Board;
    [AutoBind]
    public UISprite NewEventTag;
    
    /// <summary>
    /// Private and replaced wholesale by SetGetItemButtonClickAction, so the card has at most the
    /// one handler passed there.
    /// </summary>
    private event Action<GameActivityBiaoJuProfitItemController>  eventOnGetItemClick;

    void Awake()
    {
        UIEventListener.Get(GetButton.gameObject).onClick += this.OnGetItemButtonClick;
    }

    public override void ClearContext()
    {
        eventOnGetItemClick = null;
    }

    public void SetProfitConfigInfo(ConfPlayerLevelProfit data)
    {
        ProfitData = data;
    }

    public void SetGetItemButtonClickAction(Action<GameActivityBiaoJuProfitItemController> action)
    {
        // Resetting first makes this a replace, not an add; passing null leaves the card with no
        // handler.
        eventOnGetItemClick = null;
        eventOnGetItemClick += action;
    }

    public void SetTitleInfo(string info)
    {
        TitleLabel.text = info;
    }

    public void SetDetailInfo(string info)
    {
        InfoLabel.text = info;
    }

    public void SetGoldMoneyNum(uint num)
    {
        NumberValueLabel.text = num.ToString();
    }

    /// <summary>
    /// State 1 means claimed: finished button shown, get button hidden, isGotReward true. Every
    /// other state shows the get button, and state 2 also shows the new-event tag.
    /// </summary>
    public void SetRewardGetState(int state)
    {
        isGotReward = state == 1;
        GetButton.gameObject.SetActive(state != 1);
        FinishedButton.gameObject.SetActive(state == 1);
        NewEventTag.gameObject.SetActive(state == 2);
    }

    /// <summary>
    /// Board width in NGUI units, used by the list to compute horizontal spacing.
    /// </summary>
    public int GetItemWidth()
    {
        return Board.width;
    }

    private void OnGetItemButtonClick(GameObject go)
    {
        if (eventOnGetItemClick != null)
        {
            eventOnGetItemClick(this);
        }
    }
}
