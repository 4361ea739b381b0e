/*
 * Plays a chained overfly success animation whose steps hand control on through onFinished
 * callbacks. The title background slides and then scales, and the success tips scale in. The title
 * light then starts while the info background and the character panel slide in together. After
 * both slides finish, the ball for the new level pops in with the ball light attached. The title
 * light plays again and the touch area is re-enabled, and a click on it raises
 * eventOnTouchAreaClick. The two particle instances are created on the first run and reused on
 * later runs.
 */
using System;

using UnityEngine;

using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.ClientLogicData;

public class CardOverflySuccessUIController : UIControllerBase
{
	[AutoBind]
	public GameObject TitleBG;
	[AutoBind]
	public GameObject SuccessTips;
	[UnbindDependence, AutoBind("Assets/ArtistAssets/Effects/UI/5440_Sunshine.prefab", BindRange.InProject)]
	public GameObject SuccessTipsLight;
	/// <summary>
	/// Clone of SuccessTipsLight made on the first StartUIEffect and kept for later runs.
	/// </summary>
	private ParticleSystem _successTipsLight;

    [AutoBind]
    public GameObject OverflyInfoBG;

	[AutoBind]
	public GameObject CharacterPanel;
	[AutoBind]
	public UISprite CharacterSprite;
	[AutoBind]
	public UILabel ATKAddValueLabel;
	[AutoBind]
	public UILabel ATKValueLabel;
	[AutoBind]
	public UILabel HPAddValueLabel;
	[AutoBind]
	public UILabel HPValueLabel;

	[AutoBind]
	public GameObject Overfly1;
	[AutoBind]
	public GameObject Overfly2;
	[AutoBind]
	public GameObject Overfly3;
	[AutoBind]
	public GameObject Overfly4;
	[AutoBind]
	public GameObject Overfly5;
	[AutoBind]
	public GameObject OverflyBG1;
	[AutoBind]
	public GameObject OverflyBG2;
	[AutoBind]
	public GameObject OverflyBG3;
	[AutoBind]
	public GameObject OverflyBG4;
	[AutoBind]
	public GameObject OverflyBG5;

	[UnbindDependence, AutoBind("Assets/ArtistAssets/Effects/UI/5500_Overfly.prefab", BindRange.InProject)]
	public GameObject OverflyBallLight;
	/// <summary>
	/// Clone of OverflyBallLight made on the first StartUIEffect and kept; it is moved under
	/// whichever ball is animated.
	/// </summary>
	private ParticleSystem _overflyBallLight;

	[AutoBind]
	public GameObject TouchArea;

    /// <summary>
    /// Raised by OnTouchAreaClick and emptied by ClearContext.
    /// </summary>
    [HideInInspector]
    public event Action eventOnTouchAreaClick;

	GameObject[] _overflyBallList;
	/// <summary>
	/// Built on first access, so index i is Overfly(i + 1); the level comparisons in this class
	/// depend on that order.
	/// </summary>
	GameObject[] OverflyBallList
	{
		get
		{
			if (_overflyBallList == null)
			{
				_overflyBallList = new GameObject[]{ Overfly1, Overfly2, Overfly3, Overfly4, Overfly5 };
			}
			return _overflyBallList;
		}
	}

    GameObject[] _overflyBGList;
    /// <summary>
    /// Parallel to OverflyBallList: StartOverflyInfoBGEffect reads both with the same index over
    /// OverflyBallList.Length.
    /// </summary>
    GameObject[] OverflyBallBGList
    {
        get
        {
            if (_overflyBGList == null)
            {
                _overflyBGList = new GameObject[] { OverflyBG1, OverflyBG2, OverflyBG3, OverflyBG4, OverflyBG5 };
            }
            return _overflyBGList;
        }
    }

    // ---------------------------------------------------------------------------------------
    void Awake()
	{
		UIEventListener.Get(TouchArea.gameObject).onClick += OnTouchAreaClick;
	}

    public override void ClearContext()
    {
        // Only the subscribers are dropped; the click listener added in Awake stays.
        eventOnTouchAreaClick = null;
    }

    public void SetPropertiesInfo(int oldHp, int hpAdd, int oldATK, int ATKAdd)
	{
		// Old value and increment go to separate labels: oldATK 120 and ATKAdd 15 show as "120"
		// and "+15".
		ATKAddValueLabel.text = "+" + ATKAdd.ToString();
		ATKValueLabel.text = oldATK.ToString();
		HPAddValueLabel.text = "+" + hpAdd.ToString();
		HPValueLabel.text = oldHp.ToString();
	}

	// --------------------------------------------------------------
	// effect handling
	// --------------------------------------------------------------
	public void StartUIEffect(int overflyLevel, int maxOverflyLevel, SpriteInfo cardPic)
	{		
		// disable touch while displaying
		TouchArea.SetActive(false);

		// set card picture
        if (cardPic != null)
		{
			CharacterSprite.atlas = cardPic.atlas;
			CharacterSprite.spriteName = cardPic.spriteName;
        }
        else
        {
            // Only the atlas is cleared; the previous spriteName stays on the sprite.
            CharacterSprite.atlas = null;
        }

		// disable all components
		TitleBG.SetActive(false);
		SuccessTips.SetActive(false);
        OverflyInfoBG.SetActive(false);
        CharacterPanel.SetActive(false);
		// Every ball is hidden here; StartOverflyInfoBGEffect shows again those below the level.
		foreach (var obj in OverflyBallList)
		{
			obj.SetActive(false);
		}

		// instantiate effect objects
		if (_successTipsLight == null)
		{
			// The clone is not parented here; StartTitleLightEffect places it under SuccessTips.
			GameObject o = GameObject.Instantiate(SuccessTipsLight) as GameObject;
			_successTipsLight = o.GetComponent<ParticleSystem>();
		}
		// Turned off and kept off on activation, so it plays only when Play is called.
		_successTipsLight.playOnAwake = false;
		_successTipsLight.gameObject.SetActive(false);

		if (_overflyBallLight == null)
		{
			GameObject o = GameObject.Instantiate(OverflyBallLight) as GameObject;
			_overflyBallLight = o.GetComponent<ParticleSystem>();
		}
		_overflyBallLight.playOnAwake = false;
		_overflyBallLight.gameObject.SetActive(false);

		// play effect sequence
		StartTitleBGEffect(() =>
		{
			StartSuccessTipsEffect(() =>
			{
				// Started without waiting (null callback); it is moved and played again after the
				// ball effect.
				StartTitleLightEffect(null);

                // Shared by both callbacks below; whichever slide finishes second starts the ball
                // effect.
                int effectFinishedCount = 0;
                StartOverflyInfoBGEffect(() =>
				{
					if (++effectFinishedCount == 2)
					{
						StartOverflyBallEffect(() =>
						{
							StartTitleLightEffect(() =>
							{
								// Reached only if StartOverflyBallEffect runs its callback; for an
								// overflyLevel above the ball count it does nothing, so TouchArea
								// stays off.
								TouchArea.SetActive(true);
							});
						}, overflyLevel);
					}
				}, overflyLevel, maxOverflyLevel);
                StartCharacterPanelEffect(() =>
				{
					if (++effectFinishedCount == 2)
					{
						StartOverflyBallEffect(() =>
						{
							StartTitleLightEffect(() =>
							{
								TouchArea.SetActive(true);
							});
						}, overflyLevel);
					}
				});
			});
		});
	}

	// UI effect step 1
	void StartTitleBGEffect(Action onFinished)
	{
		// setup
		var s = TitleBG.GetComponent<TweenScale>();
		var p = TitleBG.GetComponent<TweenPosition>();

		// Reset to the tween start values before activation so the first visible frame shows the
		// start pose.
		TitleBG.transform.localScale = s.from;
		TitleBG.transform.localPosition = p.from;

		TitleBG.SetActive(true);

		// The position tween hands on to the scale tween, and only the scale tween's finish
		// reports onFinished.
		p.SetOnFinished(delegate(){
			// flash
			PlayTweener(s);
		});

		s.SetOnFinished(delegate(){
			if (onFinished != null)
			{
				onFinished();
			}
		});

		// start
		PlayTweener(p);
	}

	// UI effect step 2
	void StartSuccessTipsEffect(Action onFinished)
	{
		var s = SuccessTips.GetComponent<TweenScale>();
		SuccessTips.transform.localScale = s.from;
		SuccessTips.SetActive(true);

		s.SetOnFinished(delegate(){
			if (onFinished != null)
			{
				onFinished();
			}
		});

		PlayTweener(s);
	}

	void StartOverflyInfoBGEffect(Action onFinished, int overflyLevel, int maxOverflyLevel)
	{
        for (int i = 0; i < OverflyBallList.Length; i++)
        {
            GameObject ballBgObj = OverflyBallBGList[i];
            // With overflyLevel 2 and maxOverflyLevel 4, backgrounds 1 to 4 and balls 1 and 2 are
            // shown, and the fifth background is hidden.
            if (i < maxOverflyLevel)
            {
                ballBgObj.SetActive(true);
            }
            else
            {
                ballBgObj.SetActive(false);
            }

            GameObject ballObj = OverflyBallList[i];
            if (i < overflyLevel)
            {
                ballObj.SetActive(true);
            }
            else
            {
                ballObj.SetActive(false);
            }
        }

        var p = OverflyInfoBG.GetComponent<TweenPosition>();

		OverflyInfoBG.transform.localPosition = p.from;
		OverflyInfoBG.SetActive(true);

		p.SetOnFinished(delegate(){
			if (onFinished != null)
			{
				onFinished();
			}
		});

		PlayTweener(p);
	}

	void StartCharacterPanelEffect(Action onFinished)
	{
		var p = CharacterPanel.GetComponent<TweenPosition>();

		CharacterPanel.transform.localPosition = p.from;
		CharacterPanel.SetActive(true);

		p.SetOnFinished(delegate(){
			if (onFinished != null)
			{
				onFinished();
			}
		});

		PlayTweener(p);
	}

	void StartOverflyBallEffect(Action onFinished, int overflyLevel)
	{
		if (overflyLevel <= OverflyBallList.Length)
		{
			// overflyLevel must be at least 1 because it indexes overflyLevel - 1: level 3 picks
			// Overfly3.
			GameObject ball = OverflyBallList[overflyLevel - 1];

			var tScale = ball.GetComponent<TweenScale>();
			var tAlpha = ball.GetComponent<TweenAlpha>();

			ball.transform.localScale = tScale.from;
			ball.GetComponent<UISprite>().alpha = tAlpha.from;

			ball.SetActive(true);

            // Counts the scale and alpha finishes; the light is attached and onFinished called
            // after both.
            int effectFinishedCount = 0;
            tScale.SetOnFinished(delegate(){
                if (++effectFinishedCount == 2)
                {
                    // Moved under the ball at its local origin with unit scale so the light sits
                    // on the ball just animated.
                    _overflyBallLight.transform.parent = ball.transform;
                    _overflyBallLight.transform.localPosition = Vector3.zero;
                    _overflyBallLight.transform.localScale = Vector3.one;
                    _overflyBallLight.gameObject.SetActive(true);

                    _overflyBallLight.Play();

                    if (onFinished != null)
                    {
                        onFinished();
                    }
                }
            });
			tAlpha.SetOnFinished(delegate(){
                if (++effectFinishedCount == 2)
                {
                    _overflyBallLight.transform.parent = ball.transform;
                    _overflyBallLight.transform.localPosition = Vector3.zero;
                    _overflyBallLight.transform.localScale = Vector3.one;
                    _overflyBallLight.gameObject.SetActive(true);

                    _overflyBallLight.Play();

                    if (onFinished != null)
                    {
                        onFinished();
                    }
                }
			});

			PlayTweener(tScale);
			PlayTweener(tAlpha);
		}
	}

	void StartTitleLightEffect(Action onFinished)
	{
		_successTipsLight.transform.parent = SuccessTips.transform;
		_successTipsLight.transform.localPosition = Vector3.zero;
		_successTipsLight.transform.localScale = Vector3.one;
		_successTipsLight.gameObject.SetActive(true);

        // Play is handed to ExcuteNextUpdate, while onFinished below runs at once without waiting
        // for the particles.
        ExcuteNextUpdate(() =>
        {
            _successTipsLight.Play();
        }, 1);

        if (onFinished != null)
		{
			onFinished();
		}
	}

	void PlayTweener(UITweener tweener)
	{
		// Reset before enabling, so a replay starts again from the tween's start values.
		tweener.ResetToBeginning();
		tweener.enabled = true;
    }

	private void OnTouchAreaClick(GameObject go)
	{
		if (eventOnTouchAreaClick != null)
		{
			eventOnTouchAreaClick();
		}
	}
}
