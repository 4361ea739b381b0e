/*
 * Renders one owned card instance in a card list. It shows stats, level, experience, evolution,
 * lock state, team membership and an optional companion tag and skill pop-up, together with
 * whichever single action button the caller asks for. InitWithCardInstance sets the picture and
 * the button and stores CardInstanceId, then calls UpdateWithCardInstanceItem, which refreshes
 * every other widget and can be called again by itself. Taps are raised as events that carry this
 * controller. ClearContext also closes the skill pop-up, so a reused item does not start with it
 * open.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Quaterex.ProjectM;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;

public class CardListItemUIController : CardListItemUIControllerBase
{
    /// <summary>
    /// Identifies the card instance this entry shows; click subscribers use it to find the card.
    /// </summary>
    [HideInInspector]
    public ulong CardInstanceId;

    // card mark
    [AutoBind]
    public UISprite CardMark;

    [AutoBind]
    public UILabel SelectedLabel;

    [AutoBind]
    public CardOverflyInfoUIController OverFly;

    [AutoBind]
    public GameObject Evolution;

    [AutoBind]
    public UILabel EvolutionValueLabel;

    [AutoBind]
    public GameObject InBattleTeamSprite;

    [AutoBind]
    public UISprite LockedSprite;

    // card body
    [AutoBind]
    public GameObject CardInfo;

    [AutoBind]
    public UILabel AtkValueLabel;

    [AutoBind]
    public UIProgressBar ExpProgressBar;

    [AutoBind]
    public UILabel HPValueLabel;

    [AutoBind]
    public UILabel LVValueLabel;

    [AutoBind]
    public UILabel SubStarValueLabel;

    // card button
    [AutoBind]
    public UIButton JoinBattleTeamButton;

    [AutoBind]
    public UIButton SelectButton;

    [AutoBind]
    public UIButton TrainingButton;

    [AutoBind]
    public GameObject Expressage;

    [AutoBind]
    public GameObject AccompanyTag;

    [AutoBind]
    public UILabel AccompanyMasterLabel;
    
    [AutoBind]
    public GameObject AccompanySkillPart;

    [AutoBind]
    public GameObject AccompanySkillMessagePart;

    [AutoBind]
    public UILabel AccompanySkillNameLabel;

    [AutoBind]
    public UILabel AccompanySkillMessageLabel;

    [AutoBind]
    public UIButton AccompanyInfoButton;

    public event System.Action<CardListItemUIController> EventOnCardPictureSpriteClick;
    public event System.Action<CardListItemUIController> EventOnTrainingButtonClick;
    public event System.Action<CardListItemUIController> EventOnJoinBattleTeamButtonClick;
    public event System.Action<CardListItemUIController> EventOnSelectButtonClick;
    public event System.Action<CardListItemUIController> EventOnAccompanySkillInfoButtonClick;

    void Awake()
    {
        UIEventListener.Get(JoinBattleTeamButton.gameObject).onClick += OnJoinBattleTeamButtonClick;
        UIEventListener.Get(SelectButton.gameObject).onClick += OnSelectButtonClick;
        UIEventListener.Get(TrainingButton.gameObject).onClick += OnTrainingButtonClick;
        UIEventListener.Get(CardPictureSprite.gameObject).onClick += OnCardPictureSpriteClick;

        UIEventListener.Get(AccompanyInfoButton.gameObject).onClick += OnAccompanySkillInfoButtonClick;
        // The companion info button and the skill part itself both raise the same event, so
        // tapping either one has the same effect.
        UIEventListener.Get(AccompanySkillPart).onClick += OnAccompanySkillInfoButtonClick;
    }

	public override void ClearContext()
	{
        base.ClearContext();

        EventOnCardPictureSpriteClick = null;
        EventOnJoinBattleTeamButtonClick = null;
        EventOnSelectButtonClick = null;
        EventOnTrainingButtonClick = null;
        EventOnAccompanySkillInfoButtonClick = null;

        // Closes the skill pop-up and resets its scale, so the next use of this item does not
        // start with it open.
        HideAccompanySkillInfo();
	}


    public void InitWithCardInstance(ClientCardInfo cardInfo, Dictionary<string, SpriteInfo> spriteDict, string buttonName)
    {
        SetCardSprite(spriteDict[cardInfo.confCardPictureInfo.LongPicRes]);
        // The button is chosen only during initialisation; UpdateWithCardInstanceItem does not
        // change it.
        SetActiveButton(buttonName);

        CardInstanceId = cardInfo.CardInstanceId;

        UpdateWithCardInstanceItem(cardInfo);
    }

    public void UpdateWithCardInstanceItem(ClientCardInfo cardInfo)
    {
        SetEvolution(cardInfo.EvolutionLevel);
        SetInBattleTeam(cardInfo.IsInBattleTeam());
        
        SetLock(cardInfo.IsLock);
        SetBackBoard(cardInfo.Star);
        SetName(cardInfo.CardName);

        SetATK(cardInfo.Attack);
        SetExp(cardInfo.Exp, cardInfo.GetCurrentLevelMaxExp());
        SetHP(cardInfo.HPMax);
		// The maximum shown is the player's bjLevel from the global GameClient, not a value from
		// the card. With card level 12 and bjLevel 30, the label reads "12/30".
		SetLevel(cardInfo.Level, GameClient.instance.playerContext.bjLevel);
        SetSubStar(cardInfo.SubStar);
        SetOverflyLevel(cardInfo.OverFlyLevel);

        SetSFExpressge(cardInfo.IsInSFExpress);
        
        // Each refresh clears the mark; callers set "Selected" afterwards if they need it.
        SetMark(string.Empty);
        
        // The skill pop-up part is hidden, while its name and description text are filled in,
        // ready for when it is shown.
        SetAccompanySkillInfoPartState(false);
        SetAccompanySkillInfo(cardInfo.accompanySkillInfo.SkillName, cardInfo.accompanySkillInfo.SkillDesc);
        // The tag appears only when the card has a MasterCard. Its text is the string-table entry
        // "AccompanyTagInfo" used as a format string, with the master card's CharacterName as {0}.
        SetAccompanyTagState(cardInfo.MasterCard != null, cardInfo.MasterCard != null ? string.Format(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("AccompanyTagInfo", string.Empty).Value, cardInfo.MasterCard.ConfCardInfo.CharacterName) : null);
    }

   
    public void SetMark(string mark)
    {
        if (mark == string.Empty)
        {
            CardMark.gameObject.SetActive(false);
            return;
        }
        else
        {
            CardMark.gameObject.SetActive(true);
            SelectedLabel.gameObject.SetActive(false);

            // Only "Selected" shows the mark; any other non-empty value hides the container again.
            switch (mark)
            {
                case "Selected":
                    SelectedLabel.gameObject.SetActive(true);
                    break;

                default:
                    CardMark.gameObject.SetActive(false);
                    break;
            }
        }
    }

	/// <summary>
	/// Evolution level 0 hides the badge, and the label text is left unchanged.
	/// </summary>
	public void SetEvolution(int value)
	{
	    if (value == 0)
	    {
	        Evolution.SetActive(false);
	    }
	    else
	    {
	        Evolution.SetActive(true);
	        EvolutionValueLabel.text = value.ToString();
	    }
	}
	
	public void SetInBattleTeam(bool value)
	{
	    InBattleTeamSprite.SetActive(value);
	}

    public void SetAccompanySkillInfoPartState(bool state)
    {
        AccompanySkillPart.SetActive(state);
    }

	public void SetLock(bool value)
	{
        LockedSprite.gameObject.SetActive(value);
	}

	public void SetATK(int value)
	{
        AtkValueLabel.text = value == 0 ? "-" : value.ToString();
	}

	/// <summary>
	/// Sets the bar to the fraction of this level's experience already earned: 30 of 120 gives
	/// 0.25. The 1.0f keeps the division from being integer division.
	/// </summary>
	public void SetExp(int curr, int max)
	{
        ExpProgressBar.value = curr*1.0f/max;
	}

	public void SetHP(int value)
	{
        HPValueLabel.text = value == 0 ? "-" : value.ToString();
	}

	public void SetLevel(int curr, int max)
	{
        LVValueLabel.text = string.Format("{0}/{1}", curr, max);
	}

    public void SetSubStar(int value)
    {
        SubStarValueLabel.text = value.ToString();
    }

    public void SetOverflyLevel(int level)
    {
        OverFly.SetOverflyLevel(level);
    }

	/// <summary>
	/// While the card is in express delivery, the express marker is shown and the select button
	/// cannot be pressed.
	/// </summary>
	public void SetSFExpressge(bool isActive)
	{
	    Expressage.SetActive(isActive);
        SelectButton.isEnabled = !isActive;
	}

	/// <summary>
	/// Hides all three action buttons and then shows only the named one; an unknown name leaves
	/// none visible.
	/// </summary>
	public void SetActiveButton(string button)
	{
	    JoinBattleTeamButton.gameObject.SetActive(false);
	    SelectButton.gameObject.SetActive(false);
        TrainingButton.gameObject.SetActive(false);

	    switch (button)
	    {
            case "JoinBattleTeamButton":
                JoinBattleTeamButton.gameObject.SetActive(true);
                break;

            case "SelectButton":
                SelectButton.gameObject.SetActive(true);
                break;

            case "TrainingButton":
                TrainingButton.gameObject.SetActive(true);
	            break;
	    }
	}

    public void SetAccompanyTagState(bool isVisible, string tagInfo = null)
    {
        if (!isVisible)
        {
            AccompanyTag.SetActive(false);
        }
        else
        {
            AccompanyTag.SetActive(true);
            AccompanyMasterLabel.text = tagInfo;
        }
    }

    public void SetAccompanySkillInfo(string skillName, string skillDesc)
    {
        AccompanySkillNameLabel.text = skillName;
        AccompanySkillMessageLabel.text = skillDesc;
    }

    /// <summary>
    /// Acts only when the pop-up is active. It stops the scale tween and puts the scale back to the
    /// tween's start, so the next ShowCompanySkillInfo begins from the same state.
    /// </summary>
    public void HideAccompanySkillInfo()
    {
        if (AccompanySkillMessagePart.activeSelf)
        {
            var tween = AccompanySkillMessagePart.GetComponent<TweenScale>();
            tween.enabled = false;

            AccompanySkillMessagePart.transform.localScale = tween.from;
            AccompanySkillMessagePart.SetActive(false);
        }
    }

    /// <summary>
    /// The scale is set to the tween's start before the object is activated, so the pop-up does not
    /// appear at full size for a frame. ResetToBeginning then replays the tween from its beginning.
    /// </summary>
    public void ShowCompanySkillInfo()
    {
        var tween = AccompanySkillMessagePart.GetComponent<TweenScale>();

        AccompanySkillMessagePart.transform.localScale = tween.from;
        AccompanySkillMessagePart.SetActive(true);

        tween.ResetToBeginning();
        tween.enabled = true;
    }

	void OnCardPictureSpriteClick(GameObject go)
    {
        Debug.Log("OnCardPictureSpriteClick");

        if (EventOnCardPictureSpriteClick != null)
        {
            EventOnCardPictureSpriteClick(this);
        }
    }


	void OnTrainingButtonClick(GameObject go)
	{
        if (EventOnTrainingButtonClick != null)
        {
            EventOnTrainingButtonClick(this);
        }
	}

    void OnSelectButtonClick(GameObject go)
	{
        if (EventOnSelectButtonClick != null)
        {
            EventOnSelectButtonClick(this);
        }
	}

    void OnJoinBattleTeamButtonClick(GameObject go)
    {
        if (EventOnJoinBattleTeamButtonClick != null)
        {
            EventOnJoinBattleTeamButtonClick(this);
        }
    }

    void OnAccompanySkillInfoButtonClick(GameObject go)
    {
        if (EventOnAccompanySkillInfoButtonClick != null)
        {
            EventOnAccompanySkillInfoButtonClick(this);
        }
    }

}
