/*
 * Backs the quantity picker for buying a mall item: four step buttons, confirm, cancel, and labels
 * for remaining buys, chosen amount and total gold cost. The controller holds no count of its own.
 * Step clicks are turned into a signed delta and raised through EventOnUpdateBuyNumButtonClick.
 * The setters below only write labels, so the amount and price are computed by whoever handles the
 * delta.
 */
using UnityEngine;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.ClientLogicData;
using System;

public class SelectBuyUIController : UIControllerBase
{

    [AutoBind]
    public UILabel BuyTimesValueLabel;

    [AutoBind]
    public UILabel NumberValueLabel;

    [AutoBind]
    public UILabel TotalCostGoldValueLabel;

    [AutoBind]
    public UIButton Add10Button;

    [AutoBind]
    public UIButton AddButton;

    [AutoBind]
    public UIButton Reduces10Button;

    [AutoBind]
    public UIButton ReducesButton;

    [AutoBind]
    public UIButton ConfirmButton;

    [AutoBind]
    public UIButton CancelButton;

    [HideInInspector]
    public MallListItemUIController currentMallListItemUiController;

    public event Action<int> EventOnUpdateBuyNumButtonClick;
    public event Action EventOnConfirmButtonClick;
    public event Action EventOnCancelButtonClick;



    void Awake()
    {
        // All four step buttons share one handler, which tells them apart by GameObject name.
        UIEventListener.Get(Add10Button.gameObject).onClick += OnNumButtonClick;
        UIEventListener.Get(AddButton.gameObject).onClick += OnNumButtonClick;
        UIEventListener.Get(Reduces10Button.gameObject).onClick += OnNumButtonClick;
        UIEventListener.Get(ReducesButton.gameObject).onClick += OnNumButtonClick;
        UIEventListener.Get(ConfirmButton.gameObject).onClick += OnConfirmButtonClick;
        UIEventListener.Get(CancelButton.gameObject).onClick += OnCancelButtonClick;
    }

    private void OnNumButtonClick(GameObject go)
    {
        // The delta is only computed when someone is listening.
        if (EventOnUpdateBuyNumButtonClick != null)
        {
            int changeNumber = 0;
            // The names must match the scene objects exactly. For example, Add10Button gives +10
            // and ReducesButton gives -1.
            switch (go.name)
            {
                case "Add10Button":
                    changeNumber = 10;
                    break;
                case "AddButton":
                    changeNumber = 1;
                    break;
                case "Reduces10Button":
                    changeNumber = -10;
                    break;
                case "ReducesButton":
                    changeNumber = -1;
                    break;
                // An unmatched name logs an error and still raises the event, with a delta of 0.
                default:
                    Debug.LogError("SclectBuyUIController :: OnNumButtonClick   button Unkonwn");
                    break;
            }
            EventOnUpdateBuyNumButtonClick(changeNumber);
        }
    }

    private void OnConfirmButtonClick(GameObject go)
    {

        if (EventOnConfirmButtonClick != null)
        {
            EventOnConfirmButtonClick();
        }
    }

    private void OnCancelButtonClick(GameObject go)
    {
        if (EventOnCancelButtonClick != null)
        {
            EventOnCancelButtonClick();
        }
    }

    public void SetBuyTimesValueLabel(int current, int max)
    {
        // A max of 0 hides the label. Otherwise it shows the buys left; for example, current 3 and
        // max 10 show "7".
        if (max == 0)
        {
            BuyTimesValueLabel.gameObject.SetActive(false);
        }
        else
        {
            BuyTimesValueLabel.gameObject.SetActive(true);
            BuyTimesValueLabel.text = string.Format("{0}", max - current);
        }
    }

    public void SetNumberValueLabel(int number)
    {
        NumberValueLabel.text = number.ToString();
    }

    public void SetTotalCostGoldValueLabel(int goldNumber)
    {
        TotalCostGoldValueLabel.text = goldNumber.ToString();
    }
}
