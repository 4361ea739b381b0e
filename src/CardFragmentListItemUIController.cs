/*
 * Renders one card-fragment entry: the card picture, its star board, its name and how many pieces
 * have been collected out of the number needed to combine them. It then shows either a combine
 * button or a button for finding where pieces drop. InitWithCardFragment sets the picture and
 * stores CardId, then calls UpdateWithCardFragmentItem, which can also be called by itself to
 * refresh the display. Button taps and picture taps are raised as events that carry this
 * controller.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Quaterex.ProjectM;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Core;

public class CardFragmentListItemUIController : CardListItemUIControllerBase
{
    /// <summary>
    /// Identifies the card that this entry belongs to, so click subscribers can tell which card the
    /// fragments are for.
    /// </summary>
    [HideInInspector]
    public int CardId;

    // piece mark
    [AutoBind]
    public UISprite PuzzleIcon;
    
    // card body
    [AutoBind]
    public GameObject CardFragmentInfo;

    [AutoBind]
    public UILabel AtkValueLabel;
    
    [AutoBind]
    public UISprite CollectedCopperBorder;
    
    [AutoBind]
    public UISprite CollectedGoldBorder;

    [AutoBind]
    public UISprite CollectedSilverBorder;
    [AutoBind]
    public UILabel CollectCompleteLabel;

    [AutoBind]
    public UIProgressBar CollectedProcessBar;

    [AutoBind]
    public UILabel CollectedValueLabel;

    [AutoBind]
    public UILabel HPValueLabel;

    [AutoBind]
    public UILabel LVValueLabel;

    [AutoBind]
    public UILabel SubStarValueLabel;

    // card button
    [AutoBind]
    public UIButton CombineButton;

    [AutoBind]
    public UIButton LookForDropButton;

    public event System.Action<CardFragmentListItemUIController> EventOnCardPictureSpriteClick;
    public event System.Action<CardFragmentListItemUIController> EventOnCombineButtonClick;
    public event System.Action<CardFragmentListItemUIController> EventOnLookForDropButtonClick;

    void Awake()
    {
        UIEventListener.Get(CombineButton.gameObject).onClick += OnCombineButtonClick;
        UIEventListener.Get(LookForDropButton.gameObject).onClick += OnLookForDropButtonClick;
        UIEventListener.Get(CardPictureSprite.gameObject).onClick += OnCardPictureSpriteClick;
    }

	/// <summary>
	/// Clears the base picture and resets the alpha first, then drops every subscriber so that
	/// handlers from a previous use are not called.
	/// </summary>
	public override void ClearContext()
	{
		base.ClearContext();
	    EventOnCardPictureSpriteClick = null;
        EventOnCombineButtonClick = null;
        EventOnLookForDropButtonClick = null;
	}

    public void InitWithCardFragment(ClientCardFragmentInfo cardFragmentInfo, Dictionary<string, SpriteInfo> spriteDict)
    {
        // The card's LongPicRes must be a key in spriteDict; the indexer throws if it is missing.
        SetCardSprite(spriteDict[cardFragmentInfo.confCardPictureInfo.LongPicRes]);

        CardId = cardFragmentInfo.CardId;

        UpdateWithCardFragmentItem(cardFragmentInfo);
    }

    public void UpdateWithCardFragmentItem(ClientCardFragmentInfo cardFragmentInfo)
    {
        SetBackBoard(cardFragmentInfo.Star);
        SetName(cardFragmentInfo.CardName);

        // Attack and HP are passed as 0, so both labels show "-" for fragments.
        SetATK(0);
        SetHP(0);
        SetSubStar(cardFragmentInfo.SubStar);

        SetCollect((int)cardFragmentInfo.CurrCount, cardFragmentInfo.CombineCount);
    }

    public void SetATK(int value)
    {
        AtkValueLabel.text = value == 0 ? "-" : value.ToString();
    }

    /// <summary>
    /// Curr is the number of pieces held and max is the number needed to combine. With 3 of 10, the
    /// label reads "3/10", the bar is at 0.3 and the drop-search button is shown. With 10 of 10 or
    /// more, the complete label and the combine button are shown instead.
    /// </summary>
    public void SetCollect(int curr, int max)
    {
        // A count of zero deactivates this item's whole GameObject; the label, bar and buttons
        // below are still updated afterwards.
        if (curr == 0)
        {
            this.transform.gameObject.SetActive(false);
        }

        CollectedValueLabel.text = string.Format("{0}/{1}", curr, max);
        // Multiplying by 1.0f makes the division floating point; integer division would leave the
        // bar at 0 until the count is complete.
        CollectedProcessBar.value = curr*1.0f/max;

        CollectCompleteLabel.gameObject.SetActive(curr >= max);
	    if (curr >= max)
	    {
	        SetActiveButton("CombineButton");
	    }
        else
        {
            SetActiveButton("LookForDropButton");
        }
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

    /// <summary>
    /// Hides both buttons and then shows only the named one; any other name leaves neither visible.
    /// </summary>
    public void SetActiveButton(string button)
    {
        CombineButton.gameObject.SetActive(false);
        LookForDropButton.gameObject.SetActive(false);

        switch (button)
        {
            case "CombineButton":
                CombineButton.gameObject.SetActive(true);
                break;

            case "LookForDropButton":
                LookForDropButton.gameObject.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Each handler passes this controller, so the subscriber can read CardId.
    /// </summary>
    void OnCardPictureSpriteClick(GameObject go)
    {
        Debug.Log("OnCardPictureSpriteClick");
        
        if (EventOnCardPictureSpriteClick != null)
        {
            EventOnCardPictureSpriteClick(this);
        }
    }
    
    void OnLookForDropButtonClick(GameObject go)
    {
        if (EventOnLookForDropButtonClick != null)
        {
            EventOnLookForDropButtonClick(this);
        }
    }

    void OnCombineButtonClick(GameObject go)
    {
        if (EventOnCombineButtonClick != null)
        {
            EventOnCombineButtonClick(this);
        }
    }
}
