/*
 * Shows one accompany card slot in one of three states (locked, unlocked and empty, or unlocked
 * with a card) and raises a separate event for a click on each state's sprite. The three public
 * state setters all go through SetAccompanyInfo. It leaves exactly one of CardSprite,
 * EmptyCardSprite and LockEmptyCardSprite active, so clicks reach only the sprite for the current
 * state. Evolution and overfly levels of 0 hide their widgets.
 */
using System;
using UnityEngine;
using Quaterex.ProjectM.Core;

public class BattleTeamUIAccompanyController : UIControllerBase
{
    [AutoBindAttribute]
    public UISprite CardSprite;

    [AutoBindAttribute]
    public UISprite EmptyCardSprite;

    [AutoBindAttribute]
    public UISprite Lock;

    [AutoBindAttribute]
    public UISprite LockEmptyCardSprite;

    [AutoBindAttribute]
    public CardOverflyInfoUIController OverFly;

    [AutoBindAttribute]
    public UILabel CardEvolution;

    [HideInInspector]
    public event Action eventOnCardSpriteClick;
    [HideInInspector]
    public event Action eventOnEmptyCardSpriteClick;
    [HideInInspector]
    public event Action eventOnLockedEmptyCardSpriteClick;

    private void Awake()
    {
        UIEventListener.Get(EmptyCardSprite.gameObject).onClick += OnEmptyCardSpriteClick;
        UIEventListener.Get(CardSprite.gameObject).onClick += OnCardSpriteClick;
        UIEventListener.Get(LockEmptyCardSprite.gameObject).onClick += OnLockedEmptyCardSpriteClick;

    }

    public override void ClearContext()
    {
        // Drops all subscribers. The click listeners added in Awake remain in place.
        eventOnEmptyCardSpriteClick = null;
        eventOnCardSpriteClick = null;
        eventOnLockedEmptyCardSpriteClick = null;
    }

    public void SetLockedAccompany()
    {
        SetAccompanyInfo(true, true);
    }

    public void SetUnlockedEmptyAccompany()
    {
        SetAccompanyInfo(false, true);
    }

    public void SetUnlockedFullAccompany(SpriteInfo cardIcon)
    {
        SetAccompanyInfo(false, false, cardIcon);
    }

    public void SetEvolutionLevel(int level)
    {
        // Level 0 hides the label instead of showing "0". Any other value, negatives included, is
        // shown as text.
        if (0 == level)
        {
            CardEvolution.gameObject.SetActive(false);
        }
        else
        {
            CardEvolution.gameObject.SetActive(true);
            CardEvolution.text = level.ToString();
        }
    }

    public void SetOverflyLevel(int level)
    {
        if (0 == level)
        {
            // Level 0 hides the overfly widget. Other levels are passed on to it.
            OverFly.gameObject.SetActive(false);
        }
        else
        {
            OverFly.gameObject.SetActive(true);
            OverFly.SetOverflyLevel(level);
        }
    }

    /// <summary>
    /// The default arguments give the locked state. isEmpty is ignored when isLocked is true, and
    /// cardIcon is read only in the unlocked, full state.
    /// </summary>
    void SetAccompanyInfo(bool isLocked = true, bool isEmpty = true, SpriteInfo cardIcon = null)
    {
        if (isLocked)
        {
            Lock.gameObject.SetActive(true);
            EmptyCardSprite.gameObject.SetActive(false);
            CardSprite.gameObject.SetActive(false);
            LockEmptyCardSprite.gameObject.SetActive(true);
        }
        else
        {
            Lock.gameObject.SetActive(false);
            LockEmptyCardSprite.gameObject.SetActive(false);
            if (isEmpty)
            {
                EmptyCardSprite.gameObject.SetActive(true);
                CardSprite.gameObject.SetActive(false);
            }
            else
            {
                EmptyCardSprite.gameObject.SetActive(false);
                CardSprite.gameObject.SetActive(true);

                if (null != cardIcon)
                {
                    CardSprite.spriteName = cardIcon.spriteName;
                    CardSprite.atlas = cardIcon.atlas;
                }
                else
                {
                    // A null icon clears both the sprite name and the atlas, so no image from an
                    // earlier card stays on screen.
                    CardSprite.spriteName = null;
                    CardSprite.atlas = null;
                }
            }
        }
    }


    private void OnEmptyCardSpriteClick(GameObject go)
    {
        if (null != eventOnEmptyCardSpriteClick)
        {
            eventOnEmptyCardSpriteClick();
        }
    }

    private void OnCardSpriteClick(GameObject go)
    {
        if (null != eventOnCardSpriteClick)
        {
            eventOnCardSpriteClick();
        }
    }

    private void OnLockedEmptyCardSpriteClick(GameObject go)
    {
        if (null != eventOnLockedEmptyCardSpriteClick)
        {
            eventOnLockedEmptyCardSpriteClick();
        }
    }
}
