/*
 * Fills one row of an exchange shop list from a ClientShopItemInfo and reports clicks on its icon
 * and exchange button to whoever subscribes. InitWithCardShopItem sets the icon and fragment
 * marker once, stores the item, then hands off to UpdateWithShopItem. UpdateWithShopItem can be
 * called again on its own to refresh the title, backboard, name, price, count, limit text, button
 * state and sold-out mark. Awake wires the NGUI click listeners to private handlers, which pass
 * this row on through the two public events. ClearContext drops those subscribers, so a reused row
 * raises nothing until new ones are added.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Core = Quaterex.ProjectM.Core;
using Config = Quaterex.ProjectM.Config;
using ClientLogicData = Quaterex.ProjectM.ClientLogicData;

public class EquipKongfuItemExchangeListItemUIController : EquipKongfuItemListItemUIControllerBase {
    [AutoBind]
    public GameObject IconMark;
    [AutoBind]
    public GameObject NotAvialableLabel;
    [AutoBind]
    public GameObject TodayLimitedLabel;

    [AutoBind]
    public GameObject Credit;
    [AutoBind]
    public UILabel CreditValueLabel;
    [AutoBind]
    public GameObject CardSoul;
    [AutoBind]
    public GameObject Gold;
    [AutoBind]
    public UILabel GoldValueLabel;
    [AutoBind]
    public GameObject Guild;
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
    public UILabel ExchangeDescLevelLimitedValueLable;
    [AutoBind]
    public UILabel ExchangeDescNoLimit;
    [AutoBind]
    public UILabel ExchangeDescTodayCountLimit;

    [AutoBind]
    public UILabel ExchangeLimitValueLabel;

    [AutoBind]
    public UIButton ExchangeButton;

    /// <summary>
    /// Set only by InitWithCardShopItem. UpdateWithShopItem does not touch it, so refreshing with a
    /// different info leaves this pointing at the one given at init.
    /// </summary>
    [HideInInspector]
    public ClientLogicData.ClientShopItemInfo ShopItemInfo { get; private set; }

    [HideInInspector]
    public event Action<EquipKongfuItemExchangeListItemUIController> EventOnIconSpriteClick;

    [HideInInspector]
    public event Action<EquipKongfuItemExchangeListItemUIController> EventOnExchangeButtonClick;

    /// <summary>
    /// The handlers are added to the listener objects once per instance. ClearContext does not
    /// remove them; it only empties the events they forward to.
    /// </summary>
    void Awake() {
        UIEventListener.Get(this.ExchangeButton.gameObject).onClick += this.OnExchangeButtonClick;
        UIEventListener.Get(this.IconSprite.gameObject).onClick += this.OnIconSpriteClick;
    }

    public override void ClearContext() {
        base.ClearContext();

        this.EventOnIconSpriteClick = null;
        this.EventOnExchangeButtonClick = null;
    }

    /// <summary>
    /// The sprite lookup uses the dictionary indexer, so an IconRes missing from spriteDict throws
    /// before anything else on the row changes.
    /// </summary>
    public void InitWithCardShopItem(ClientLogicData.ClientShopItemInfo shopItemInfo, Dictionary<String, Core.SpriteInfo> spriteDict) {
        this.SetIconSprite(spriteDict[shopItemInfo.IconRes]);
        this.SetIsFragment(shopItemInfo.IsFragment());

        this.ShopItemInfo = shopItemInfo;
        this.UpdateWithShopItem(shopItemInfo);
    }

    public void UpdateWithShopItem(ClientLogicData.ClientShopItemInfo shopItemInfo) {
        // Picks the title from the item type, then the sub type. An equip or kongfu with an
        // unmatched sub type never calls SetTitle, so the previous title stays. An unmatched item
        // type passes an empty string, which hides every title.
        switch(shopItemInfo.ItemType) {
            case Config.ItemType.ItemType_Equip:
            case Config.ItemType.ItemType_EquipFragment: {
                    switch(shopItemInfo.confEquipInfo.SubType) {
                        case Config.EquipSubType.EquipSubType_Weapon:
                            this.SetTitle("Weapon");
                            break;
                        case Config.EquipSubType.EquipSubType_Armor:
                            this.SetTitle("Armor");
                            break;
                        case Config.EquipSubType.EquipSubType_Jewelry:
                            this.SetTitle("Jewelry");
                            break;
                        default:
                            break;
                    }
                }
                break;
            case Config.ItemType.ItemType_Kongfu:
            case Config.ItemType.ItemType_KongfuFragment: {
                    switch(shopItemInfo.confKongfuInfo.SubType) {
                        case Config.KongfuSubType.KongfuSubType_NeiGong:
                            this.SetTitle("NeiGong");
                            break;
                        case Config.KongfuSubType.KongfuSubType_QingGong:
                            this.SetTitle("QingGong");
                            break;
                        case Config.KongfuSubType.KongfuSubType_WaiGong:
                            this.SetTitle("WaiGong");
                            break;
                        case Config.KongfuSubType.KongfuSubType_QiTaGong:
                            this.SetTitle("QiTaGong");
                            break;
                        default:
                            break;
                    }
                }
                break;
            case Config.ItemType.ItemType_Item:
                this.SetTitle("Item");
                break;
            default:
                this.SetTitle(string.Empty);
                break;
        }

        // Clears the mark first, so a row reused for an item that is no longer limited loses an
        // old TodayLimited mark; the check at the end may set it again.
        this.SetMark(string.Empty);

        this.SetBackBoard(shopItemInfo.Star);

        this.SetName(shopItemInfo.Name);

        // All four prices are hidden, then at most one is shown. A non-zero gold price wins over
        // CurrencyType: gold 50 with an arena credit price of 20 shows only 50 gold. A currency
        // type outside the three checked leaves no price visible.
        this.SetCredit(0);
        this.SetCardSoul(0);
        this.SetGold(0);
        this.SetGuild(0);
        if(shopItemInfo.GoldMoneyPrice != 0) {
            this.SetGold(shopItemInfo.GoldMoneyPrice);
        } else if(shopItemInfo.CurrencyType == Config.CurrencyType.CurrencyType_ArenaCredit) {
            this.SetCredit(shopItemInfo.CurrencyPrice);
        } else if(shopItemInfo.CurrencyType == Config.CurrencyType.CurrencyType_CardSoul) {
            this.SetCardSoul(shopItemInfo.CurrencyPrice);
        } else if(shopItemInfo.CurrencyType == Config.CurrencyType.CurrencyType_GuildContribute) {
            this.SetGuild(shopItemInfo.CurrencyPrice);
        }

        // Fragments and plain items pass ItemCount, which is hidden if it is 0. Every other item
        // passes 0, which hides the ExchangeCount group.
        if(shopItemInfo.IsFragment() || shopItemInfo.ItemType == Config.ItemType.ItemType_Item) {
            this.SetExchangeCount(shopItemInfo.ItemCount);
        } else {
            this.SetExchangeCount(0);
        }

        // Only one limit text is shown, checked in this order: level limit, daily cap, total cap,
        // none. A daily cap of 5 with 3 used shows TodayCountLimit with 2 left, even when a total
        // cap also exists.
        if(shopItemInfo.IsLevelLimited()) {
            this.SetExchangeDesc("LevelLimited");
            this.SetExchangeValue(0, 0);
        } else if(shopItemInfo.TodayExchangeMax != 0) {
            this.SetExchangeDesc("TodayCountLimit");
            this.SetExchangeValue(shopItemInfo.TodayExchangeCount, shopItemInfo.TodayExchangeMax);
        } else if(shopItemInfo.TotalExchangeMax != 0) {
            this.SetExchangeDesc("CountLimit");
            this.SetExchangeValue(shopItemInfo.TotalExchangeCount, shopItemInfo.TotalExchangeMax);
        } else {
            this.SetExchangeDesc("NoLimit");
            this.SetExchangeValue(0, 0);
        }

        // The button is enabled only for ExchangeEnabled. Any other condition from IsExchangeable
        // disables it without showing the reason on the row.
        ClientLogicData.ClientShopItemInfo.ExchangeableCondType exchangeableType = shopItemInfo.IsExchangeable();
        this.SetExchangeButtonEnable(exchangeableType == ClientLogicData.ClientShopItemInfo.ExchangeableCondType.ExchangeEnabled);

        if(shopItemInfo.IsTodayLimited() || shopItemInfo.IsSellout) {
            this.SetMark("TodayLimited");
        }
    }

    /// <summary>
    /// An empty string hides the whole mark. Otherwise both labels are hidden and the matching one
    /// is shown. An unknown mark hides IconMark again, so only NotAvialable and TodayLimited can
    /// leave it visible.
    /// </summary>
    public void SetMark(string mark) {
        Debug.Log("SetMark " + mark);
        if(mark == String.Empty) {
            this.IconMark.gameObject.SetActive(false);
            return;
        }

        this.IconMark.gameObject.SetActive(true);

        this.NotAvialableLabel.gameObject.SetActive(false);
        this.TodayLimitedLabel.gameObject.SetActive(false);

        switch(mark) {
            case "NotAvialable":
                this.NotAvialableLabel.gameObject.SetActive(true);
                break;
            case "TodayLimited":
                this.TodayLimitedLabel.gameObject.SetActive(true);
                break;
            default:
                this.IconMark.gameObject.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Shows the credit group only for a non-zero value, and writes the label only then, so a
    /// hidden group keeps its last number. SetCardSoul, SetGold and SetGuild follow the same
    /// pattern.
    /// </summary>
    public void SetCredit(int value) {
        this.Credit.SetActive(value != 0);
        if(value != 0) {
            this.CreditValueLabel.text = value == 0 ? "-" : value.ToString();
        }
    }

    public void SetCardSoul(int value) {
        this.CardSoul.SetActive(value != 0);
        if(value != 0) {
            this.CardSoulValueLabel.text = value == 0 ? "-" : value.ToString();
        }
    }

    public void SetGold(int value) {
        this.Gold.SetActive(value != 0);
        if(value != 0) {
            this.GoldValueLabel.text = value == 0 ? "-" : value.ToString();
        }
    }

    public void SetGuild(int value) {
        this.Guild.SetActive(value != 0);
        if(value != 0) {
            this.GuildValueLabel.text = value == 0 ? "-" : value.ToString();
        }
    }

    /// <summary>
    /// Unlike the price setters, this always writes the label, and a count of 0 hides the group.
    /// </summary>
    public void SetExchangeCount(int value) {
        this.ExchangeCount.SetActive(value != 0);
        this.ExchangeCountValueLabel.text = value.ToString();
    }

    /// <summary>
    /// Hides all four texts first, so that exactly one stays visible, or none for an unknown type.
    /// </summary>
    public void SetExchangeDesc(string type) {
        this.ExchangeDescCountLimit.gameObject.SetActive(false);
        this.ExchangeDescLevelLimited.gameObject.SetActive(false);
        this.ExchangeDescNoLimit.gameObject.SetActive(false);
        this.ExchangeDescTodayCountLimit.gameObject.SetActive(false);

        switch(type) {
            case "CountLimit":
                this.ExchangeDescCountLimit.gameObject.SetActive(true);
                break;
            case "LevelLimited":
                this.ExchangeDescLevelLimited.gameObject.SetActive(true);
                break;
            case "NoLimit":
                this.ExchangeDescNoLimit.gameObject.SetActive(true);
                break;
            case "TodayCountLimit":
                this.ExchangeDescTodayCountLimit.gameObject.SetActive(true);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Shows the remaining count, max minus curr: curr 3 and max 5 show 2. A max of 0 hides the
    /// label, which is how level-limited and unlimited rows pass (0, 0).
    /// </summary>
    public void SetExchangeValue(int curr, int max) {
        if(max == 0) {
            this.ExchangeLimitValueLabel.gameObject.SetActive(false);
        } else {
            this.ExchangeLimitValueLabel.gameObject.SetActive(true);
            this.ExchangeLimitValueLabel.text = String.Format("{0}", max - curr);
        }
    }

    public void SetExchangeButtonEnable(bool enable) {
        this.ExchangeButton.isEnabled = enable;
    }

    /// <summary>
    /// Passes this row to subscribers so a list owner can read ShopItemInfo. With no subscriber, as
    /// after ClearContext, nothing happens.
    /// </summary>
    void OnIconSpriteClick(GameObject go) {
        Debug.Log("OnIconSpriteClick");
        if(this.EventOnIconSpriteClick != null) {
            this.EventOnIconSpriteClick(this);
        }
    }

    /// <summary>
    /// The exchange button is forwarded the same way; the go argument from the listener is not
    /// used.
    /// </summary>
    void OnExchangeButtonClick(GameObject go) {
        if(this.EventOnExchangeButtonClick != null) {
            this.EventOnExchangeButtonClick(this);
        }
    }
}
