/*
 * Shows the player's profile panel: name, level, VIP, gold, money, experience, and the current/max
 * values and refill times of energy and strength. Each value is written by its own setter from
 * data the caller supplies. Awake wires four buttons to handlers that raise the matching public
 * events when something is subscribed, and hides the anti-addiction and real-name buttons.
 * ClearContext drops every subscriber.
 */
using UnityEngine;
using System;

using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;


public class PlayerInfoUIController : UIControllerBase
{
    [AutoBind]
    public UIButton CheckButton;
    [AutoBind]
    public UIButton CloseButton;
    [AutoBind]
    public UIButton NameChangeButton;
    [AutoBind]
    public UIButton PrivilegeButton;
    [AutoBind]
    public UIButton AntiAddictionButton;
    [AutoBind]
    public UIButton RealNameButton;
    [AutoBind]
    public UILabel EnergyNextIncTimeLabel;
    [AutoBind]
    public UILabel EnergyValueLabel;
    [AutoBind]
    public UILabel EnergyFullTimeLabel;
    [AutoBind]
    public UISprite CharacterHeadSprite;
    [AutoBind]
    public UILabel GoldValueLabel;
    [AutoBind]
    public UILabel MoneyValueLabel;
    [AutoBind]
    public UILabel EXPValueLabel;
    [AutoBind]
    public UILabel LevelValueLabel;
    [AutoBind]
    public UILabel NameValueLabel;
    [AutoBind]
    public UILabel VipValueLabel;
    [AutoBind]
    public UILabel StrengthNextIncTimeLabel;
    [AutoBind]
    public UILabel StrengthValueLabel;
    [AutoBind]
    public UILabel StrengthFullTimeLabel;

    public event Action EventOnGalleryButtonClick;
    public event Action EventOnCloseButtonClick;
    public event Action EventOnNameChangeButtonClick;
    public event Action EventOnPrivilegeButtonClick;
    public event Action EventOnAntiAddictionButtonClick;
    public event Action EventOnRealNameRegisterButtonClick;


    void Awake()
    {
        Debug.Log("PlayerInfoUI Controller");
        // The check button raises EventOnGalleryButtonClick, not an event named after the button.
        UIEventListener.Get(CheckButton.gameObject).onClick += OnCheckButtonClick;
        UIEventListener.Get(CloseButton.gameObject).onClick += OnCloseButtonClick;
        UIEventListener.Get(NameChangeButton.gameObject).onClick += OnNameChangeButtonClick;
        UIEventListener.Get(PrivilegeButton.gameObject).onClick += OnPrivilegeButtonClick;
        // These two buttons are hidden at start and get no click listener here.
        NGUITools.SetActive(AntiAddictionButton.gameObject, false);
        NGUITools.SetActive(RealNameButton.gameObject, false);
		// Places the check button at a fixed local position, overriding wherever the prefab put
		// it.
		CheckButton.transform.localPosition = new Vector3(-21.3f, -224f, 0);
    }

    public override void ClearContext()
    {
        // After this, clicks on the wired buttons do nothing until the owner subscribes again.
        EventOnGalleryButtonClick = null;
        EventOnCloseButtonClick = null;
        EventOnNameChangeButtonClick = null;
        EventOnPrivilegeButtonClick = null;
        EventOnAntiAddictionButtonClick = null;
        EventOnRealNameRegisterButtonClick = null;
    }

    // player energe
    public void SetEnergyNextIncTime(DateTime dateTime)
    {
        // Only the 24-hour time of day is shown, for example 14:05:09; the date part is dropped,
        // so the same time on a later day looks identical.
        EnergyNextIncTimeLabel.text = dateTime.ToString("HH:mm:ss");
    }

    public void SetEnergyFullTimeLabel(DateTime dateTime)
    {
        EnergyFullTimeLabel.text = dateTime.ToString("HH:mm:ss");
    }

    public void SetEnergyValueLabel(int value,int maxVlue)
    {
        // Shown as current/max, for example 35/120.
        EnergyValueLabel.text = GetMaxCurrStr(value,maxVlue);
    }

    // player strength
    public void SetStrengthNextIncTimeLabel(DateTime dateTime)
    {
        StrengthNextIncTimeLabel.text = dateTime.ToString("HH:mm:ss");
    }

    public void SetStrengthFullTimeLabel(DateTime dateTime)
    {
        StrengthFullTimeLabel.text = dateTime.ToString("HH:mm:ss");
    }

    public void SetStrengthValueLabel(int value, int maxValue)
    {
        StrengthValueLabel.text = GetMaxCurrStr(value, maxValue);
    }

    private string GetMaxCurrStr(int value, int maxValue)
    {
        // No clamping is done: a value above maxValue is printed as given, for example 130/120.
        return string.Format("{0}/{1}",value,maxValue);
    }

    public void SetCharacterHead(SpriteInfo spriteInfo)
    {
        // The atlas is assigned before the sprite name, so the name is resolved within the new
        // atlas.
        CharacterHeadSprite.atlas = spriteInfo.atlas;
        CharacterHeadSprite.spriteName = spriteInfo.spriteName;
    }

    public void SetGoldValueLabel(int value)
    {
        GoldValueLabel.text = value.ToString();
    }

    public void SetMoneyValueLabel(int value)
    {
        MoneyValueLabel.text = value.ToString();
    }

    public void SetEXPValueLabel(int value, int maxValue)
    {
        EXPValueLabel.text = GetMaxCurrStr(value, maxValue);   
    }

    public void SetLevelValueLabel(int value)
    {
        LevelValueLabel.text = value.ToString();
    }

    public void SetNameValueLabel(string value)
    {
        NameValueLabel.text = value;
    }

    public void SetVipValueLabel(int value)
    {
        VipValueLabel.text = value.ToString();
    }

    void OnCheckButtonClick(GameObject go)
    {
        // Each click handler only forwards to its event and does nothing when no one is
        // subscribed.
        if (EventOnGalleryButtonClick != null)
        {
            EventOnGalleryButtonClick();
        }
    }


    void OnCloseButtonClick(GameObject go)
    {
        if (EventOnCloseButtonClick != null)
        {
            EventOnCloseButtonClick();
        }
    }

    void OnNameChangeButtonClick(GameObject go)
    {
        if (EventOnNameChangeButtonClick != null)
        {
            EventOnNameChangeButtonClick();
        }
    }

    void OnPrivilegeButtonClick(GameObject go)
    {
        if (EventOnPrivilegeButtonClick != null)
        {
            EventOnPrivilegeButtonClick();
        }
    }

    void OnAntiAddictionQueryButtonClick(GameObject go)
    {
      
    }

    void OnRealNameRegisterButtonClick(GameObject go)
    {

    }
}
