/*
 * Result panel for a single gacha draw. SetCardInfo fills the name labels, descriptions, HP,
 * attack and portrait from a card and its sprite. SwitchMode chooses which "draw again" price
 * block is visible, or hides the again button altogether. Again and Confirm clicks are forwarded
 * as events, and SetNeedGold only sets the gold text that the "Gold" mode reveals.
 */
using System;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Core;
using System.Collections.Generic;
using Quaterex.ProjectM;
using UnityEngine;

public class MallOneGetUIController : UIControllerBase
{
    [AutoBind]
    public UILabel CardNameLabel;
    [AutoBind]
    public UILabel CardNameSmallLabel;
    [AutoBind]
    public UISprite CardSprite;
    [AutoBind]
    public UILabel CharacterDescLabel;
    [AutoBind]
    public UILabel SkillDescLabel;
    [AutoBind]
    public UILabel HPValueLabel;
    [AutoBind]
    public UILabel AttackValueLabel;
    [AutoBind]
    public UIButton AgainButton;
    [AutoBind]
    public UIButton ConfirmButton;
    [AutoBind]
    public GameObject FreeGacha;
    [AutoBind]
    public GameObject GoldGacha;
    [AutoBind]
    public GameObject ItemGacha;
    [AutoBind]
    public UILabel NeedGold;

	static private Dictionary<string,int> brt;

    [HideInInspector]
    public event Action EventOnAgainButtonClick;
    [HideInInspector]
    public event Action EventOnConfirmButtonClick;
    void Awake()
    {
        UIEventListener.Get(AgainButton.gameObject).onClick += OnAgainButtonClick;
        UIEventListener.Get(ConfirmButton.gameObject).onClick += OnConfirmButtonClick;
    }

    public void SetCardInfo(ClientCardInfo cardInfo, SpriteInfo sprite)
    {
        CardNameLabel.text = cardInfo.CardName;
        // The same card name goes to both the large and the small label.
        CardNameSmallLabel.text = cardInfo.CardName;

        CharacterDescLabel.text = cardInfo.GetCardDescription();
        SkillDescLabel.text = cardInfo.GetActiveSkillDesc();
        HPValueLabel.text = cardInfo.HPMax.ToString();
        AttackValueLabel.text = cardInfo.Attack.ToString();

        // The atlas is assigned before the sprite name, so the name is looked up in the card's own
        // atlas.
        CardSprite.atlas = sprite.atlas;
        CardSprite.spriteName = sprite.spriteName;
    }

    /// <summary>
    /// All three blocks are hidden first so at most one ends up visible.
    /// </summary>
    public void SwitchMode(string mode)
    {
        FreeGacha.SetActive(false);
        GoldGacha.SetActive(false);
        ItemGacha.SetActive(false);
        AgainButton.gameObject.SetActive(true);

        switch (mode)
        {
            case "Free":
                FreeGacha.SetActive(true);
                break;
            case "Gold":
                GoldGacha.SetActive(true);
                break;
            case "Item":
                ItemGacha.SetActive(true);
                break;
            // Any other string, including null, leaves every price block hidden and also removes
            // the again button, so only Confirm remains.
            default:
                AgainButton.gameObject.SetActive(false);
                break;
        }
    }

    public void SetNeedGold(int gold)
    {
        NeedGold.text = gold.ToString();
    }

    /// <summary>
    /// Raises the event only when there are subscribers, which avoids invoking a null delegate.
    /// </summary>
    void OnAgainButtonClick(GameObject go)
    {
        if (EventOnAgainButtonClick != null)
        {
            EventOnAgainButtonClick();
        }
    }

    void OnConfirmButtonClick(GameObject go)
    {
        if (EventOnConfirmButtonClick != null)
        {
            EventOnConfirmButtonClick();
        }
    }
}
