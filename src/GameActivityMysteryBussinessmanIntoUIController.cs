/*
 * Backs the entry popup for the mystery merchant activity. Close and enter clicks are forwarded as
 * parameterless events, and ClearContext removes their subscribers before calling the base.
 * UpdateShowCard fills up to four card sprites from a list of card ids, using the sprite
 * dictionary supplied by the caller.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Quaterex.ProjectM.Core;

public class GameActivityMysteryBussinessmanIntoUIController : UIControllerBase 
{
    /// <summary>
    /// 关闭按钮
    /// </summary>
    [AutoBind]
    public UIButton CloseButton;

    /// <summary>
    /// 进入按钮
    /// </summary>
    [AutoBind]
    public UIButton IntoButton;

    #region CardSprite
    [AutoBind]
    public UISprite CardSprite01;
    [AutoBind]
    public UISprite CardSprite02;
    [AutoBind]
    public UISprite CardSprite03;
    [AutoBind]
    public UISprite CardSprite04;

    private List<UISprite> cardSpriteList;
    /// <summary>
    /// The list is built on first access from the four sprite fields, in order 01 to 04, and then
    /// cached. Later reassignment of those fields is not reflected in it.
    /// </summary>
    public List<UISprite> CardSpriteList { get {
            if (cardSpriteList == null)
            {
                cardSpriteList = new List<UISprite>() { CardSprite01, CardSprite02, CardSprite03, CardSprite04 };
            }
            return cardSpriteList; }  }
    #endregion

    [HideInInspector]
    public event System.Action EventOnCloseButtonClick;
    [HideInInspector]
    public event System.Action EventOnIntoButtonClick;

    public void Awake()
    {
        UIEventListener.Get(CloseButton.gameObject).onClick += OnCloseButtonClick;
        UIEventListener.Get(IntoButton.gameObject).onClick += OnIntoButtonClick;
    }

    public override void ClearContext()
    {
        EventOnCloseButtonClick = null;
        EventOnIntoButtonClick = null;
        base.ClearContext();
    }

    /// <summary>
    /// Pairs card id i with sprite slot i and stops at the shorter of the two lists. Extra ids are
    /// ignored, and extra slots keep their previous sprite.
    /// </summary>
    internal void UpdateShowCard(List<int> list, Dictionary<string, SpriteInfo> _spriteDict)
    {
        for (int i = 0; i< list.Count && i < CardSpriteList.Count; i++)
        {
            string _cardIconSpritePack;
            string _cardIconSpriteName;
            // The returned pack name must be a key of _spriteDict, or the indexer below throws.
            // The atlas and sprite name both come from that dictionary entry.
            PlayerContext.GetDetailIconPicFromCardID(list[i], out _cardIconSpritePack, out _cardIconSpriteName);
            if (_cardIconSpritePack != null)
            {
                var sprite = _spriteDict[_cardIconSpritePack];
                CardSpriteList[i].atlas = sprite.atlas;
                CardSpriteList[i].spriteName = sprite.spriteName;
            }
            else
            {
                // When no pack is found, the slot keeps its old sprite and only an error is
                // logged.
                Debug.LogError("GameActivityMysteryBussinessmanIntoUIController::UpdateShowCard GetDetailIconPicFromCardID Fail");
            }
        }
    }

    private void OnCloseButtonClick(GameObject go)
    {
        if (EventOnCloseButtonClick != null)
        {
            EventOnCloseButtonClick();
        }
    }

    private void OnIntoButtonClick(GameObject go)
    {
        if (EventOnIntoButtonClick != null)
        {
            EventOnIntoButtonClick();
        }
    }
}
