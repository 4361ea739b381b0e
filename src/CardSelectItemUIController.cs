/*
 * Drives one entry of a card choice. It shows the card portrait, a matching mask and the name, and
 * reports its CardIndex when clicked. ShowCard switches between a darkened state and a highlighted
 * state that replays the entry's tweens.
 */
using UnityEngine;
using System;
using Quaterex.ProjectM.Core;

public class CardSelectItemUIController : UIControllerBase 
{
    [AutoBind]
    public UISprite spriteCharacter;

    [AutoBind]
    public UISprite characterMask;

    [AutoBind]
    public UILabel labelCharName;

    [AutoBind]
    public GameObject blackMask;

    #region events
    public event Action<int> EventOnCardSelectItemClick = null;
    #endregion

    #region member properties
    public int CardIndex { get; set; }
    #endregion

    #region public method
	void Awake()
	{
		UIEventListener.Get(this.gameObject).onClick += OnCardSelectItemClick;
	}

    public void InitCardSelectItem(SpriteInfo spriteInfo, string cardName, int idx)
    {
        spriteCharacter.atlas = spriteInfo.atlas;
        spriteCharacter.spriteName = spriteInfo.spriteName;
        // The mask reuses the same sprite as the portrait.
        characterMask.atlas = spriteInfo.atlas;
        characterMask.spriteName = spriteInfo.spriteName;
        labelCharName.text = cardName;
        CardIndex = idx;
    }

    public void ShowCard(bool _show)
    {
        if (_show)
        {
            NGUITools.SetActive(blackMask, false);
            NGUITools.SetActive(characterMask.gameObject, true);
            // Runs after the mask is activated, so the mask's tweens are included in the active
            // components collected there.
            PlayTweensOnChildren();          
        }
        else
        {
            NGUITools.SetActive(blackMask, true);
            NGUITools.SetActive(characterMask.gameObject, false);
        }
    }
    #endregion

    #region protected methods
    protected void PlayTweensOnChildren()
    {
        // Without includeInactive, only components on active objects, this object included, are
        // returned.
        TweenPosition[] positionTweens = this.gameObject.GetComponentsInChildren<TweenPosition>();
        foreach (var pt in positionTweens)
        {
            pt.enabled = true;
            pt.ResetToBeginning();
        }

        TweenScale[] scaleTweens = this.gameObject.GetComponentsInChildren<TweenScale>();
        foreach (var st in scaleTweens)
        {
            st.enabled = true;
            st.ResetToBeginning();
        }

        TweenAlpha[] alphaTweens = this.gameObject.GetComponentsInChildren<TweenAlpha>();
        foreach (var at in alphaTweens)
        {
            at.enabled = true;
            at.ResetToBeginning();
        }
    }

    public void OnCardSelectItemClick(GameObject _obj)
    {
        if (EventOnCardSelectItemClick != null)
        {
            // Reports the position given to InitCardSelectItem, not any card id.
            EventOnCardSelectItemClick(CardIndex);
        }
    }

    public override void ClearContext()
    {
        EventOnCardSelectItemClick = null;
    }
    #endregion
}
