/*
 * Drives one card icon in a team list. SetLock, SetCardSprite with null and SetCardSprite with a
 * sprite switch it between locked, empty with a plus mark, and filled. The index stored by
 * SetIndex is passed with every click event, so one handler can serve many icons; it is 0 until
 * SetIndex is called. SetSelectedState shows a highlight and can replay a scale tween that turns
 * itself off when it ends.
 */
using System;
using UnityEngine;
using Quaterex.ProjectM.Core;

public class BattleTeamUICardIconController : UIControllerBase
{
    [AutoBindAttribute]
    public UISprite CardSprite;

    [AutoBindAttribute("CardSprite")]
    public UIButton CardSpriteButton;

    [AutoBindAttribute]
    public UISprite EmptyCardSprite;

    [AutoBindAttribute("EmptyCardSprite")]
    public UIButton EmptyCardSpriteButton;

    [AutoBindAttribute("Selected")]
    public UISprite SelectedSprite;

    [AutoBindAttribute("CardSprite")]
    public TweenScale tweenScale;

    [AutoBindAttribute]
    public UISprite Lock;

    [AutoBindAttribute]
    public UISprite Plus;

    [AutoBindAttribute]
    public GameObject NewEventTag;

    [AutoBindAttribute]
    public CardOverflyInfoUIController OverFly;

    [AutoBindAttribute]
    public UILabel CardEvolution;
    
    private int _index;

    [HideInInspector]
    public event Action<int> EventOnEmptyCardSpriteClick;
    [HideInInspector]
    public event Action<int> EventOnCardSpriteClick;

    /// <summary>
    /// Kept equal to the tag's active state by SetEventTagVisible, so callers can read it without
    /// querying the object.
    /// </summary>
    public bool IsNewEventTagValid { get; private set; }

    private void Awake()
    {
        UIEventListener.Get(CardSprite.gameObject).onClick += OnCardSpriteClick;
        UIEventListener.Get(EmptyCardSprite.gameObject).onClick += OnEmptyCardSpriteClick;

        //avoid scale changing
        tweenScale.enabled = false;
    }

    public override void ClearContext()
    {
        EventOnCardSpriteClick = null;
        EventOnEmptyCardSpriteClick = null;
    }

    public void SetEventTagVisible(bool isVisible)
    {
        NewEventTag.SetActive(isVisible);
        IsNewEventTagValid = isVisible;
    }

    public void SetIndex(int index)
    {
        _index = index;
    }

    public void SetOverflyLevel(int level)
    {
        if(0 == level)
        {
            OverFly.gameObject.SetActive(false);
        }
        else
        {
            OverFly.gameObject.SetActive(true);
            OverFly.SetOverflyLevel(level);
        }
    }

    public void SetEvolutionLevel(int level)
    {
        if(0 == level)
        {
            CardEvolution.gameObject.SetActive(false);
        }
        else
        {
            CardEvolution.gameObject.SetActive(true);
            CardEvolution.text = level.ToString();
        }
    }

    public void SetLock()
    {
        EmptyCardSprite.gameObject.SetActive(true);
        // The empty sprite stays visible but its button component is disabled, and Lock replaces
        // Plus. SetCardSprite(null) turns the button back on.
        EmptyCardSpriteButton.enabled = false;

        // Clearing the atlas drops the previous card image before the sprite is hidden.
        CardSprite.atlas = null;
        CardSprite.gameObject.SetActive(false);

        Lock.gameObject.SetActive(true);

        Plus.gameObject.SetActive(false);
    }

    public void SetCardSprite(SpriteInfo sprite)
    {
        if(null == sprite)
        {
            EmptyCardSprite.gameObject.SetActive(true);
            // Turns back on the button that SetLock disables, so an empty slot can be restored
            // from the locked state.
            EmptyCardSpriteButton.enabled = true;

            CardSprite.atlas = null;
            CardSprite.gameObject.SetActive(false);

            Lock.gameObject.SetActive(false);

            Plus.gameObject.SetActive(true);
        }
        else
        {
            EmptyCardSprite.gameObject.SetActive(false);

            CardSprite.gameObject.SetActive(true);
            Lock.gameObject.SetActive(false);

            Plus.gameObject.SetActive(false);

            CardSprite.atlas = sprite.atlas;
            CardSprite.spriteName = sprite.spriteName;
            // Also set as the button's normal sprite, so the button keeps this card's image when
            // its state changes.
            CardSpriteButton.normalSprite = sprite.spriteName;
        }
    }

    public void SetSelectedState(bool isSelected, bool needSelectEffect = true)
    {
        if (isSelected)
        {
            SelectedSprite.gameObject.SetActive(true);

            if(needSelectEffect)
            {
                // The tween disables itself on finish, so it plays once per selection.
                // ResetToBeginning then restarts it from its start value.
                tweenScale.SetOnFinished(delegate() { tweenScale.enabled = false; });
                tweenScale.enabled = true;
                tweenScale.ResetToBeginning();
            }
        }
        else
        {
            // Deselecting only hides the highlight and leaves the tween as it is.
            SelectedSprite.gameObject.SetActive(false);
        }
    }

    private void OnEmptyCardSpriteClick(GameObject go)
    {
        Debug.Log("BattleTeamUICardIconController::OnEmptyCardSpriteClick");
        if (null != EventOnEmptyCardSpriteClick)
        {
            EventOnEmptyCardSpriteClick(_index);
        }
    }

    private void OnCardSpriteClick(GameObject go)
    {
        Debug.Log("BattleTeamUICardIconController::OnCardSpriteClick");
        if (null != EventOnCardSpriteClick)
        {
            EventOnCardSpriteClick(_index);
        }
    }
}
