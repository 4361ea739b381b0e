/*
 * Renders one exchange-shop entry, showing a card or item together with its price, its exchange
 * limit and the state of its exchange button, and reports taps on the picture or the button to
 * whoever subscribed. InitWithCardShopItem sets the picture, stores the shop item and then calls
 * UpdateWithShopItem. UpdateWithShopItem can be called again on its own to refresh the display. It
 * first resets every price and mark widget and then turns on only the ones that fit the item, so
 * calling it twice gives the same result.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Quaterex.ProjectM;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;

public class CardExchangeListItemUIController : CardListItemUIControllerBase
{
    /// <summary>
    /// The shop item last passed to InitWithCardShopItem; click subscribers receive this controller
    /// and can read the item from here.
    /// </summary>
    [HideInInspector]
    public ClientShopItemInfo ShopItemInfo { get; private set; }

    // card mark
    [AutoBind]
    public UISprite CardMark;

    [AutoBind]
    public UILabel NotAvialableLabel;

    [AutoBind]
    public UILabel TodayLimitedLabel;

    // card piece mark
    [AutoBind]
    public UISprite PuzzleIcon;

    // card body
    [AutoBind]
    public GameObject ExchangeInfo;

    [AutoBind]
    public GameObject Credit;

    [AutoBind]
    public UILabel CreditValueLabel;

    [AutoBind]
    public GameObject CardSoul;

    [AutoBind]
    public GameObject Gold;

    [AutoBind]
    public GameObject Guild;

    [AutoBind]
    public UILabel GoldValueLabel;

    [AutoBind]
    public UILabel GuildValueLabel;

    [AutoBind]
    public UILabel CardSoulValueLabel;

    [AutoBind]
    public GameObject ExchangeCount;

    [AutoBind]
    public UILabel ExchangeCountValueLabel;

    [AutoBind]
    public UILabel ExchangeDescCountLimit;

    [AutoBind]
    public UILabel ExchangeDescLevelLimited;

    [AutoBind]
    public UILabel ExchangeDescNoLimit;

    [AutoBind]
    public UILabel ExchangeDescTodayCountLimit;

    [AutoBind]
    public UILabel ExchangeValueLabel;

    // card button
    [AutoBind]
    public UIButton ExchangeButton;

    public event System.Action<CardExchangeListItemUIController> EventOnCardPictureSpriteClick;
    public event System.Action<CardExchangeListItemUIController> EventOnExchangeButtonClick;

    void Awake()
    {
        // CardPictureSprite comes from the base class, so both of its tap sources are wired here
        // once, when the component wakes.
        UIEventListener.Get(ExchangeButton.gameObject).onClick += OnExchangeButtonClick;
        UIEventListener.Get(CardPictureSprite.gameObject).onClick += OnCardPictureSpriteClick;
    }

	public override void ClearContext()
	{
        // Removes every subscriber, so handlers attached while the item showed an earlier entry
        // are no longer called.
        EventOnCardPictureSpriteClick = null;
	    EventOnExchangeButtonClick = null;
	}

    public void InitWithCardShopItem(ClientShopItemInfo shopItemInfo, Dictionary<string, SpriteInfo> spriteDict)
    {
        // IconRes must be a key in spriteDict; the dictionary indexer throws KeyNotFoundException
        // if it is not.
        SetCardSprite(spriteDict[shopItemInfo.IconRes]);

        // Stored before the refresh, so that any click after initialisation reports the item that
        // is currently shown.
        ShopItemInfo = shopItemInfo;

        UpdateWithShopItem(shopItemInfo);
    }

    public void UpdateWithShopItem(ClientShopItemInfo shopItemInfo)
    {
        SetIsFragment(shopItemInfo.IsFragment());
        SetBackBoard(shopItemInfo.Star);
        SetName(shopItemInfo.Name);
        SetMark(string.Empty);
        
        // All four price widgets are hidden first, and then at most one is shown. A non-zero gold
        // price takes precedence over CurrencyType: with GoldMoneyPrice 50 and ArenaCredit as the
        // currency, only gold "50" appears.
        SetCredit(0);
        SetCardSoul(0);
        SetGold(0);
        SetGuild(0);
        if (shopItemInfo.GoldMoneyPrice != 0)
        {
            SetGold(shopItemInfo.GoldMoneyPrice);
        }
        else if (shopItemInfo.CurrencyType == CurrencyType.CurrencyType_ArenaCredit)
        {
            SetCredit(shopItemInfo.CurrencyPrice);
        }
        else if (shopItemInfo.CurrencyType == CurrencyType.CurrencyType_CardSoul)
        {
            SetCardSoul(shopItemInfo.CurrencyPrice);
        }
        else if (shopItemInfo.CurrencyType == CurrencyType.CurrencyType_GuildContribute)
        {
            SetGuild(shopItemInfo.CurrencyPrice);
        }

        // The count badge is shown only for fragments and plain items; any other item type passes
        // 0, which hides it.
        if (shopItemInfo.IsFragment() || shopItemInfo.ItemType == ItemType.ItemType_Item)
        {
            SetExchangeCount(shopItemInfo.ItemCount);
        }
        else
        {
            SetExchangeCount(0);
        }

        // The limit text is chosen in a fixed order: level limit, then daily cap, then total cap,
        // then none. With TodayExchangeCount 2 and TodayExchangeMax 5, "TodayCountLimit" is shown
        // with a value of 3 left.
        if (shopItemInfo.IsLevelLimited())
        {
            SetExchangeDesc("LevelLimited");
            SetExchangeValue(0, 0);
        }
        else if (shopItemInfo.TodayExchangeMax != 0)
        {
            SetExchangeDesc("TodayCountLimit");
            SetExchangeValue(shopItemInfo.TodayExchangeCount, shopItemInfo.TodayExchangeMax);
        }
        else if (shopItemInfo.TotalExchangeMax != 0)
        {
            SetExchangeDesc("CountLimit");
            SetExchangeValue(shopItemInfo.TotalExchangeCount, shopItemInfo.TotalExchangeMax);
        }
        else
        {
            SetExchangeDesc("NoLimit");
            SetExchangeValue(0, 0);
        }

        SetActiveButton("ExchangeButton");
        
        var exchangeableCond = shopItemInfo.IsExchangeable();
        // The button stays visible but can only be pressed when the item is fully exchangeable;
        // every other condition greys it out.
        SetExchangeButtonEnable(exchangeableCond == ClientShopItemInfo.ExchangeableCondType.ExchangeEnabled);
        
        // Runs after the earlier SetMark(string.Empty), so the mark is shown only when the item
        // has reached today's limit or is sold out.
        if (shopItemInfo.IsTodayLimited() || shopItemInfo.IsSellout)
        {
            SetMark("TodayLimited");
        }
    }
    
    public void SetMark(string mark)
    {
        // An empty string hides the whole mark. A null mark is not equal to string.Empty, so it
        // reaches the switch and falls to default, which also hides the mark.
        if (mark == string.Empty)
        {
            CardMark.gameObject.SetActive(false);
            return;
        }
        else
        {
            CardMark.gameObject.SetActive(true);
            NotAvialableLabel.gameObject.SetActive(false);
            TodayLimitedLabel.gameObject.SetActive(false);

            switch (mark)
            {
                case "NotAvialable":
                    NotAvialableLabel.gameObject.SetActive(true);
                    break;

                case "TodayLimited":
                    TodayLimitedLabel.gameObject.SetActive(true);
                    break;

                // An unknown mark hides the mark container as well, with both labels already
                // switched off.
                default:
                    CardMark.gameObject.SetActive(false);
                    break;
            }
        }
    }

    public void SetIsFragment(bool value)
    {
        PuzzleIcon.gameObject.SetActive(value);
    }

    /// <summary>
    /// Every button is hidden first; an unrecognised name leaves the exchange button hidden.
    /// </summary>
    public void SetActiveButton(string button)
    {
        ExchangeButton.gameObject.SetActive(false);

        switch (button)
        {
            case "ExchangeButton":
                ExchangeButton.gameObject.SetActive(true);
                break;
        }
    }

    public void SetCredit(int value)
    {
        // Zero hides the price widget, and its label keeps whatever text it had before.
        Credit.SetActive(value != 0);
        if (value != 0)
        {
            CreditValueLabel.text = value == 0 ? "-" : value.ToString();
        }
    }

    public void SetCardSoul(int value)
    {
        CardSoul.SetActive(value != 0);
        if (value != 0)
        {
            CardSoulValueLabel.text = value == 0 ? "-" : value.ToString();
        }
    }

    public void SetGuild(int value)
    {
        Guild.SetActive(value != 0);
        if (value != 0)
        {
            GuildValueLabel.text = value == 0 ? "-" : value.ToString();
        }
    }

    public void SetGold(int value)
    {
        Gold.SetActive(value != 0);
        if (value != 0)
        {
            GoldValueLabel.text = value == 0 ? "-" : value.ToString();
        }
    }


    /// <summary>
    /// The label text is always written, but the badge is shown only for a non-zero count.
    /// </summary>
    public void SetExchangeCount(int value)
    {
        ExchangeCount.SetActive(value != 0);
        ExchangeCountValueLabel.text = value.ToString();
    }

    /// <summary>
    /// Turns all four descriptions off and then turns on only the one that matches; an unknown type
    /// leaves none visible.
    /// </summary>
    public void SetExchangeDesc(string type)
    {
        ExchangeDescCountLimit.gameObject.SetActive(false);
        ExchangeDescLevelLimited.gameObject.SetActive(false);
        ExchangeDescNoLimit.gameObject.SetActive(false);
        ExchangeDescTodayCountLimit.gameObject.SetActive(false);

        switch (type)
        {
            case "CountLimit":
                ExchangeDescCountLimit.gameObject.SetActive(true);
                break;

            case "LevelLimited":
                ExchangeDescLevelLimited.gameObject.SetActive(true);
                break;

            case "NoLimit":
                ExchangeDescNoLimit.gameObject.SetActive(true);
                break;

            case "TodayCountLimit":
                ExchangeDescTodayCountLimit.gameObject.SetActive(true);
                break;
        }
    }

	/// <summary>
	/// Shows how many exchanges remain, max minus curr, rather than how many were used; a max of 0
	/// hides the number.
	/// </summary>
	public void SetExchangeValue(int curr, int max)
	{
	    if (max == 0)
	    {
	        ExchangeValueLabel.gameObject.SetActive(false);	        
	    }
	    else
	    {
	        ExchangeValueLabel.gameObject.SetActive(true);
            ExchangeValueLabel.text = string.Format("{0}", max - curr);
	    }
	}

    public void SetExchangeButtonEnable(bool enable)
    {
        ExchangeButton.isEnabled = enable;
    }

    /// <summary>
    /// Passes this controller, not the clicked GameObject, so the subscriber can reach
    /// ShopItemInfo.
    /// </summary>
    void OnCardPictureSpriteClick(GameObject go)
    {
        Debug.Log("OnCardPictureSpriteClick");
        
        if (EventOnCardPictureSpriteClick != null)
        {
            EventOnCardPictureSpriteClick(this);
        }
    }

    void OnExchangeButtonClick(GameObject go)
    {
        if (EventOnExchangeButtonClick != null)
        {
            EventOnExchangeButtonClick(this);
        }
    }

}
