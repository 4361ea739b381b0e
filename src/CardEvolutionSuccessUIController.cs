/*
 * Plays a staged success screen for card evolution. StartUIEffect fills in the character and
 * passive-skill visuals and hides every animated part. It then chains tweens so the title
 * background appears first, then the success text with a particle light, and then the info
 * background and character panel together. The touch area stays hidden for the whole sequence and
 * is enabled only after both final tweens finish; a click on it then raises eventOnTouchAreaClick.
 * The light particle prefab is instantiated on the first StartUIEffect and reused afterwards.
 */
using System;
using UnityEngine;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Core;

public class CardEvolutionSuccessUIController : UIControllerBase
{
    #region UI variables

    [AutoBind]
    public GameObject TitleBG;

    [AutoBind]
    public GameObject SuccessTips;

    [UnbindDependence]
    [AutoBind("Assets/ArtistAssets/Effects/UI/5440_Sunshine.prefab", BindRange.InProject)]
    public GameObject SuccessTipsLight;
    /// <summary>
    /// Particle system on the instantiated light; null until the first StartUIEffect.
    /// </summary>
    private ParticleSystem _successTipsLight;

    [AutoBind]
    public GameObject EvolutionInfoBG;

    [AutoBind]
    public GameObject CharacterPanel;

    [AutoBind]
    public UISprite CharacterSprite;

    [AutoBind]
    public UILabel PassiveSkillLabel;

    [AutoBind]
    public UILabel PassiveSkillInfoLabel;

    [AutoBind]
    public UISprite PassiveSkillSprite;

    [AutoBind]
    public GameObject TouchArea;

    #endregion

    #region Events

    [HideInInspector]
    public event System.Action eventOnTouchAreaClick;

    #endregion


    private void Awake()
    {
        // The click hook is added once here; ClearContext clears only the outward event, not this
        // hook.
        UIEventListener.Get(TouchArea.gameObject).onClick += OnTouchAreaClick;
    }

    public override void ClearContext()
    {
        // After this, touch-area clicks still arrive but notify no one until a new subscriber is
        // added.
        eventOnTouchAreaClick = null;
    }

    public void StartUIEffect(CardPassiveSkillDataEntry skill, SpriteInfo skillIcon, SpriteInfo cardPic)
    {
        // Hidden until the whole animation chain ends, so the screen cannot be dismissed early.
        TouchArea.SetActive(false);

        // A null picture clears the atlas instead of leaving the previous image showing.
        if (cardPic != null)
        {
            CharacterSprite.atlas = cardPic.atlas;
            CharacterSprite.spriteName = cardPic.spriteName;
        }
        else
        {
            CharacterSprite.atlas = null;
        }

        if (skill != null)
        {
            PassiveSkillLabel.gameObject.SetActive(true);
            PassiveSkillLabel.text = skill.skillName;
            PassiveSkillInfoLabel.gameObject.SetActive(true);
            PassiveSkillInfoLabel.text = skill.skilldescription;
        }
        else
        {
            PassiveSkillLabel.gameObject.SetActive(false);
            PassiveSkillInfoLabel.gameObject.SetActive(false);
        }

        if (skillIcon != null)
        {
            PassiveSkillSprite.atlas = skillIcon.atlas;
            PassiveSkillSprite.spriteName = skillIcon.spriteName;
        }
        else
        {
            PassiveSkillSprite.atlas = null;
        }

        // Each animated part starts hidden, and its Start...Effect method shows it after placing
        // it at its tween's from values.
        TitleBG.SetActive(false);
        SuccessTips.SetActive(false);
        EvolutionInfoBG.SetActive(false);
        CharacterPanel.SetActive(false);
        // The light is created once and kept inactive, with playOnAwake off, until
        // StartTitleLightEffect places and plays it.
        if (_successTipsLight == null)
        {
            GameObject lightObj = Instantiate(SuccessTipsLight) as GameObject;
            _successTipsLight = lightObj.GetComponent<ParticleSystem>();
        }
        _successTipsLight.playOnAwake = false;
        _successTipsLight.gameObject.SetActive(false);
    	StartTitleBGEffect(()=>{
        	StartTitleLightEffect(null);
	    	StartSuccessTipsEffect(()=>{
		    	// Counter captured by both callbacks below; the two tweens run in parallel, and
		    	// whichever finishes second enables the touch area.
		    	int effectFinishedCount = 0;
				StartEvolutionInfoBGEffect(()=>{
		    		effectFinishedCount++;
		    		if(effectFinishedCount == 2) {
		    			TouchArea.SetActive(true);
		    		}
		    	});
		    	StartCharacterPanelEffect(()=>{
		    		effectFinishedCount++;
		    		if(effectFinishedCount == 2) {
		    			TouchArea.SetActive(true);
		    		}
		    	});
	    	});
   		});
    }

    private void StartTitleBGEffect(System.Action onFinished)
    {
        TweenScale scaleAnim = TitleBG.GetComponent<TweenScale>();
        TweenPosition posAnim = TitleBG.GetComponent<TweenPosition>();
        // Places the object at the tweens' start values before it is shown.
        TitleBG.transform.localScale = scaleAnim.from;
        TitleBG.transform.localPosition = posAnim.from;

        TitleBG.SetActive(true);
        // The position tween plays first; its finish starts the scale tween, and the scale tween's
        // finish calls onFinished.
        posAnim.SetOnFinished(new EventDelegate(()=>{
            PlayTweener(scaleAnim);
        }));
        scaleAnim.SetOnFinished(new EventDelegate(()=>{
            if (onFinished != null)
                onFinished();
        }));

        PlayTweener(posAnim);
    }

    private void StartSuccessTipsEffect(System.Action onFinished)
    {
        TweenScale scaleAnim = SuccessTips.GetComponent<TweenScale>();
        SuccessTips.transform.localScale = scaleAnim.from;

        SuccessTips.SetActive(true);
        scaleAnim.SetOnFinished(new EventDelegate(()=>{
            if (onFinished != null)
                onFinished();
        }));

        PlayTweener(scaleAnim);
    }

    private void StartEvolutionInfoBGEffect(System.Action onFinished)
    {
        TweenPosition posAnim = EvolutionInfoBG.GetComponent<TweenPosition>();
        EvolutionInfoBG.transform.localPosition = posAnim.from;

        EvolutionInfoBG.SetActive(true);
        posAnim.SetOnFinished(new EventDelegate(()=>{
            if (onFinished != null)
                onFinished();
        }));

        PlayTweener(posAnim);
    }

    private void StartCharacterPanelEffect(System.Action onFinished)
    {
        TweenPosition posAnim = CharacterPanel.GetComponent<TweenPosition>();
        CharacterPanel.transform.localPosition = posAnim.from;

        CharacterPanel.SetActive(true);
        posAnim.SetOnFinished(new EventDelegate(()=>{
            if (onFinished != null)
                onFinished();
        }));

        PlayTweener(posAnim);
    }

    private void StartTitleLightEffect(System.Action onFinished)
    {
        // Parents the light under SuccessTips and resets its local position and scale so it sits
        // on that element.
        _successTipsLight.transform.parent = SuccessTips.transform;
        _successTipsLight.transform.localPosition = Vector3.zero;
        _successTipsLight.transform.localScale = Vector3.one;

        _successTipsLight.gameObject.SetActive(true);
        // Play is deferred to the next update after activation, while onFinished is called at once
        // without waiting for the particles.
        ExcuteNextUpdate(()=>{
        	_successTipsLight.Play();
        });

        if (onFinished != null)
            onFinished();
    }

    private void PlayTweener(UITweener tweener)
    {
        // Resetting before enabling makes each call replay the tween from the beginning.
        tweener.ResetToBeginning();
        tweener.enabled = true;
    }
    #region OnButtonClick

    private void OnTouchAreaClick(GameObject go)
    {
        if (eventOnTouchAreaClick != null)
            eventOnTouchAreaClick();
    }

    #endregion
}
