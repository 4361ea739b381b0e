/*
 * Switches between four variants of the multi-item selection panel, one per OperationType, and
 * hands back the active one. Each call resets all four variants before enabling the requested one,
 * so at most one is visible and its subscriptions start empty.
 */
using UnityEngine;

public class SelectMultiItemFactoryController : UIControllerBase
{
    [AutoBind]
    public SelectMultiItemUIController BuyItem;

    [AutoBind]
    public SelectMultiItemUIController ExchangeItem;

    [AutoBind]
    public SelectMultiItemUIController CardSoulExchangeItem;

    [AutoBind]
    public SelectMultiItemUIController UseItem;

    [HideInInspector]
    public OperationType CurrType { get; private set; }

    [HideInInspector]
    private SelectMultiItemUIController currUIController;

    public enum OperationType
    {
        BuyItem = 0,
        PvpCreditExchangeItem = 1,
        CardSoulExchangeItem = 2,
        UseItem = 3,
    }

    private void Awake()
    {

    }

    /// <summary>
    /// Subscribe to the returned controller only after this call, because ClearContext on every
    /// variant discards earlier subscribers.
    /// </summary>
    public SelectMultiItemUIController GetSelectUIControllerByType(OperationType type)
    {
        BuyItem.gameObject.SetActive(false);
        ExchangeItem.gameObject.SetActive(false);
        UseItem.gameObject.SetActive(false);
        CardSoulExchangeItem.gameObject.SetActive(false);

        BuyItem.ClearContext();
        ExchangeItem.ClearContext();
        UseItem.ClearContext();
        CardSoulExchangeItem.ClearContext();

        // CurrType is recorded even when the type matches no case.
        CurrType = type;
        switch (type)
        {
            case OperationType.BuyItem:
                BuyItem.gameObject.SetActive(true);
                currUIController = BuyItem;
                break;
            // PvpCreditExchangeItem is served by the ExchangeItem panel.
            case OperationType.PvpCreditExchangeItem:
                ExchangeItem.gameObject.SetActive(true);
                currUIController = ExchangeItem;
                break;
            case OperationType.CardSoulExchangeItem:
                CardSoulExchangeItem.gameObject.SetActive(true);
                currUIController = CardSoulExchangeItem;
                break;
            case OperationType.UseItem:
                UseItem.gameObject.SetActive(true);
                currUIController = UseItem;
                break;
            // An unknown type shows nothing and returns the controller chosen by the previous
            // call, or null on the first call.
            default:
                break;
        }

        return currUIController;
    }
}
