/*
 * Guild creation popup that shows the price and VIP level passed to SetCreateGuildInfo and
 * forwards its two buttons as events, the create button carrying the entered guild name.
 */
using UnityEngine;
using System;

public class GuildCreatUIController : UIControllerBase 
{
    [AutoBind]
    public UIButton CloseButton;
    
    [AutoBind]
    public UIButton CreateButton;

    [AutoBind]
    public UILabel CreateGuildPriceLabel;

    [AutoBind]
    public UILabel VIPNumberLabel;

    [AutoBind]
    public UIInput GuildNameInput;

    public void Awake()
    {
        UIEventListener.Get(CreateButton.gameObject).onClick += OnCreateButtonClick;
        UIEventListener.Get(CloseButton.gameObject).onClick += OnCloseButtonClick;
    }
       
    public override void ClearContext()
    {
        EventOnCreateButtonClick = null;
        EventOnCloseButtonClick = null;

        base.ClearContext();
    }

    public void SetCreateGuildInfo(int money,int vipLevel)
    {
        // Both values are shown as plain integers with no extra formatting.
        CreateGuildPriceLabel.text = money.ToString(); 
        VIPNumberLabel.text = vipLevel.ToString();
    }

    [HideInInspector]
    public event System.Action<string> EventOnCreateButtonClick;

    [HideInInspector]
    public event System.Action EventOnCloseButtonClick;


    /// <summary>
    /// Only hides the popup; subscribers and the input text stay as they are.
    /// </summary>
    internal void HideAndClean()
    {
        gameObject.SetActive(false);
    }

    private void OnCreateButtonClick(GameObject go)
    {
        if(EventOnCreateButtonClick!=null)
        {
            // Sends the name field as it currently stands, even when it is empty.
            EventOnCreateButtonClick.Invoke(GuildNameInput.value);
        }       
    }

    private void OnCloseButtonClick(GameObject go)
    {
        if (EventOnCloseButtonClick != null)
        {
            EventOnCloseButtonClick.Invoke();
        }  
    }
}
