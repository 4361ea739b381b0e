/*
 * Offers a choice of three cards. InitCardSelectUI fills the items with positions 0 to 2,
 * subscribes to their clicks and preselects position 1. A click moves the selection, and the
 * confirm button raises EventOnCardSelectConfirm with selectedCardIndex.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Quaterex.ProjectM.Core;

public class CardSelectUIController : UIControllerBase 
{
    #region member objects
    [AutoBind]
    public CardSelectItemUIController cardSelectItem01;

    [AutoBind]
    public CardSelectItemUIController cardSelectItem02;

    [AutoBind]
    public CardSelectItemUIController cardSelectItem03;

    [AutoBind]
    public UIButton buttonConfirm;

    protected List<CardSelectItemUIController> cardItemList = new List<CardSelectItemUIController>();

    public int selectedCardIndex = 0;
    #endregion

    #region events
    public event Action<int> EventOnCardSelectConfirm = null;
    #endregion

    #region public method
    public void Awake()
    {
        cardItemList.Add(cardSelectItem01);
        cardItemList.Add(cardSelectItem02);
        cardItemList.Add(cardSelectItem03);

        // setup button listeners
        UIEventListener.Get(buttonConfirm.gameObject).onClick += OnConfirmButtonClick;
    }

    public void InitCardSelectUI(SpriteInfo spriteInfo01, string cardName01, int cardId01
        , SpriteInfo spriteInfo02, string cardName02, int cardId02
        , SpriteInfo spriteInfo03, string cardName03, int cardId03)
    {
        // Awake also fills the list, so the count check keeps the three items from being added
        // twice.
        if (cardItemList.Count == 0)
        {
            cardItemList.Add(cardSelectItem01);
            cardItemList.Add(cardSelectItem02);
            cardItemList.Add(cardSelectItem03);
        }
        // The items get their positions 0, 1 and 2 as CardIndex, which is the value the confirm
        // event reports.
        cardSelectItem01.InitCardSelectItem(spriteInfo01, cardName01, 0);
        cardSelectItem02.InitCardSelectItem(spriteInfo02, cardName02, 1);
        cardSelectItem03.InitCardSelectItem(spriteInfo03, cardName03, 2);

        // Each call adds another handler until the items' ClearContext runs; a repeated handler is
        // harmless, since the second call sees the same index and returns.
        cardSelectItem01.EventOnCardSelectItemClick += OnCardItemSelect;
        cardSelectItem02.EventOnCardSelectItemClick += OnCardItemSelect;
        cardSelectItem03.EventOnCardSelectItemClick += OnCardItemSelect;
        // If selectedCardIndex is already 1, this returns without calling ShowCard on the items.
        OnCardItemSelect(1);     
    }

    public void OnConfirmButtonClick(GameObject obj)
    {
        if (EventOnCardSelectConfirm != null)
        {
            EventOnCardSelectConfirm(selectedCardIndex);
        }
    }

    public void OnCardItemSelect(int cardIdx)
    {
        // Clicking the already selected card changes nothing.
        if (cardIdx != selectedCardIndex)
        {
            selectedCardIndex = cardIdx;

            for (int ii = 0; ii < cardItemList.Count; ii++)
            {
                // Only the item at cardIdx is shown highlighted; the others are darkened.
                cardItemList[ii].ShowCard(ii == cardIdx);
            }
        }      
    }

    public override void ClearContext()
    {
        // The list is filled in Awake and filled again by InitCardSelectUI when it is empty.
        cardItemList.Clear();
        cardSelectItem01.ClearContext();
        cardSelectItem02.ClearContext();
        cardSelectItem03.ClearContext();
        EventOnCardSelectConfirm = null;
    }
    #endregion
}
