/*
 * Result popup that shows a best historical record, current rank, rank change and reward as plain
 * integer text, plus a confirm button. Awake hooks the button, a click raises
 * eventOnConfirmButtonClick only if something is subscribed, and ClearContext drops every
 * subscriber so a reused popup fires no stale handlers.
 */
using System;
using UnityEngine;

public class PvpHistoryBestRecordUIController : UIControllerBase
{
    [AutoBindAttribute]
    public UILabel HistoryBestRecordValueLabel;
    [AutoBindAttribute]
    public UILabel CurrentRankValueLabel;
    [AutoBindAttribute]
    public UILabel RankChangeValueLabel;
    [AutoBindAttribute]
    public UILabel RewardValueLabel;
    [AutoBindAttribute]
    public UIButton ConfirmButton;

    [HideInInspector]
    public event Action eventOnConfirmButtonClick;

    void Awake ()
    {
        UIEventListener.Get(ConfirmButton.gameObject).onClick += OnConfirmButtonClick;
    }

	public override void ClearContext ()
	{
        eventOnConfirmButtonClick = null;
	}

    public void SetHistoryBestRecordValue(int value)
    {
        HistoryBestRecordValueLabel.text = value.ToString();
    }

    public void SetCurrentRankValue(int value)
    {
        CurrentRankValueLabel.text = value.ToString();
    }

    /// <summary>
    /// The value is written as ToString gives it, so a drop of five shows "-5" and a rise shows "5"
    /// with no plus sign.
    /// </summary>
    public void SetRankChangeValueLabel(int value)
    {
        RankChangeValueLabel.text = value.ToString();
    }

    public void SetRewardValue(int value)
    {
        RewardValueLabel.text = value.ToString();
    }

    void OnConfirmButtonClick(GameObject go)
    {
        if (null != eventOnConfirmButtonClick)
        {
            eventOnConfirmButtonClick();
        }
    }
}
