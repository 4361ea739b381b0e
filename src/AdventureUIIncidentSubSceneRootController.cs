/*
 * Plays the travel animation of the adventure scene by driving NGUI tweens on the ground, hill,
 * cloud, cart, walking figures and wheels. StartAdventureAnimation runs a coroutine with two
 * paths. In one, the walk runs to its end. In the other, the walk stops after a given time and an
 * exclamation mark plays over a standing cart. In both paths the visible cart is then hidden,
 * BlackMask is shown, and the caller's onFinished runs when the last tween ends. Each tween
 * component is looked up through a property on first use and then cached in a field.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Quaterex.ProjectM.Core;


public class AdventureUIIncidentSubSceneRootController : UIControllerBase {

    [AutoBind]
    public GameObject Ground;
    [AutoBind]
    public GameObject Hill;
    [AutoBind]
    public GameObject Cloud;
    [AutoBind]
    public GameObject BlackMask;
    [AutoBind]
    public GameObject Securicar;
    [AutoBind]
    public GameObject WalkSecuricar;
    [AutoBind]
    public GameObject PeopleWalkFrame1;
    [AutoBind]
    public GameObject PeopleWalkFrame2;
    [AutoBind]
    public GameObject PeopleWalkFrame3;
    [AutoBind]
    public GameObject PeopleWalkFrame4;
    [AutoBind]
    public GameObject WalkCart;
    [AutoBind]
    public GameObject WalkWheel1;
    [AutoBind]
    public GameObject WalkWheel2;
    [AutoBind]
    public GameObject StaticSecuricar;
    [AutoBind]
    public GameObject ExcalmatoryMark;

    private TweenPosition _groundGraduater;
    private TweenPosition _hillGraduater;
    private TweenPosition _cloudGraduater;
    private TweenPosition _cartPositionGraduater;
    private TweenAlpha[] _peopleWalkFrameGraduaters;
    private TweenPosition _walkCartGraduater;
    private TweenRotation[] _walkWheelGraduaters;
    private TweenScale _excalmatoryGraduater;


    void Awake() {

    }

    public void StartAdventureAnimation(float? meetBattleTime, Action onFinished) {
        StartCoroutine(adventureAnimation(meetBattleTime, onFinished));
    }

    /// <summary>
    /// Example: with meetBattleTime null, the cart walks until its position tween finishes. With
    /// 2.5, it walks for 2.5 seconds, the walk freezes, and the mark tween plays and finishes the
    /// sequence when it ends.
    /// </summary>
    IEnumerator adventureAnimation(float? meetBattleTime, Action onFinished) {
        if (meetBattleTime == null) {
            DoWalkSecuricarProcess(true, () => {
                WalkSecuricar.SetActive(false);
                BlackMask.SetActive(true);
                if (onFinished != null) {
                    onFinished();
                }
            });
        }
        else {
            // No finish handler is set here because the timer below cuts the walk short, so the
            // cart tween's own end must not trigger onFinished.
            DoWalkSecuricarProcess(true, null);
            yield return new WaitForSeconds(meetBattleTime.Value);
            // Pausing hides WalkSecuricar before StaticSecuricar appears, so only one cart is on
            // screen at a time.
            PauseWalkSecuricarProcess();
            DoStaticSecuricarProcess(() => {
                StaticSecuricar.SetActive(false);
                BlackMask.SetActive(true);
                if (onFinished != null) {
                    onFinished();
                }
            });
        }
    }


    /// <summary>
    /// Both callers pass isRestarted true, so every tween starts from its first value. With false,
    /// the tweens would carry on from their current state.
    /// </summary>
    void DoWalkSecuricarProcess(bool isRestarted, Action onFinished) {
        WalkSecuricar.SetActive(true);
        BlackMask.SetActive(false);
        if (isRestarted) {
            groundGraduater.ResetToBeginning();
            hillGraduater.ResetToBeginning();
            cloudGraduater.ResetToBeginning();
            cartPositionGraduater.ResetToBeginning();
            foreach (var frame in peopleWalkFrameGraduaters) {
                frame.ResetToBeginning();
            }
            walkCartGraduater.ResetToBeginning();
            foreach (var wheel in walkWheelGraduaters) {
                wheel.ResetToBeginning();
            }
        }
        if (onFinished != null) {
            // SetOnFinished replaces any earlier finish handler, and a walk started with null
            // clears any handler left by a previous run.
            cartPositionGraduater.SetOnFinished(new EventDelegate(onFinished.Invoke));
        }
        else {
            cartPositionGraduater.onFinished.Clear();
        }
        // Enabling the tweens is what starts them. This comes after the reset and the handler
        // change so that the first frame already uses both.
        groundGraduater.enabled = true;
        hillGraduater.enabled = true;
        cloudGraduater.enabled = true;
        cartPositionGraduater.enabled = true;
        foreach (var frame in peopleWalkFrameGraduaters) {
            frame.enabled = true;
        }
        walkCartGraduater.enabled = true;
        foreach (var wheel in walkWheelGraduaters) {
            wheel.enabled = true;
        }
    }

    /// <summary>
    /// Disabling a tween stops its updates and leaves its object where it was; nothing is reset
    /// here.
    /// </summary>
    void PauseWalkSecuricarProcess() {
        groundGraduater.enabled = false;
        hillGraduater.enabled = false;
        cloudGraduater.enabled = false;
        cartPositionGraduater.enabled = false;
        foreach (var frame in peopleWalkFrameGraduaters) {
            frame.enabled = false;
        }
        walkCartGraduater.enabled = false;
        foreach (var wheel in walkWheelGraduaters) {
            wheel.enabled = false;
        }
        WalkSecuricar.SetActive(false);
    }

    /// <summary>
    /// onFinished must not be null, because onFinished.Invoke is bound when the delegate is built.
    /// The handler is set before the reset and the enable, so the end of the mark tween reaches it.
    /// </summary>
    void DoStaticSecuricarProcess(Action onFinished) {
        StaticSecuricar.SetActive(true);
        excalmatoryGraduater.SetOnFinished(new EventDelegate(onFinished.Invoke));
        excalmatoryGraduater.ResetToBeginning();
        excalmatoryGraduater.enabled = true;
    }


    /// <summary>
    /// Each cached lookup repeats GetComponent while the result is null, so a missing tween
    /// component is searched for again on every access.
    /// </summary>
    private TweenPosition groundGraduater {
        get {
            if (_groundGraduater == null) {
                _groundGraduater = Ground.GetComponent<TweenPosition>();
            }
            return _groundGraduater;
        }
    }
    private TweenPosition hillGraduater {
        get {
            if (_hillGraduater == null) {
                _hillGraduater = Hill.GetComponent<TweenPosition>();
            }
            return _hillGraduater;
        }
    }
    private TweenPosition cloudGraduater {
        get {
            if (_cloudGraduater == null) {
                _cloudGraduater = Cloud.GetComponent<TweenPosition>();
            }
            return _cloudGraduater;
        }
    }
    /// <summary>
    /// Reads the TweenPosition on WalkSecuricar itself. Its finish is the end signal of a walk that
    /// is not interrupted.
    /// </summary>
    private TweenPosition cartPositionGraduater {
        get {
            if (_cartPositionGraduater == null) {
                _cartPositionGraduater = WalkSecuricar.GetComponent<TweenPosition>();
            }
            return _cartPositionGraduater;
        }
    }
    /// <summary>
    /// The array order runs from PeopleWalkFrame1 to PeopleWalkFrame4, and all four are reset and
    /// enabled together.
    /// </summary>
    private TweenAlpha[] peopleWalkFrameGraduaters {
        get {
            if (_peopleWalkFrameGraduaters == null) {
                _peopleWalkFrameGraduaters = new TweenAlpha[] {
                    PeopleWalkFrame1.GetComponent<TweenAlpha>(),
                    PeopleWalkFrame2.GetComponent<TweenAlpha>(),
                    PeopleWalkFrame3.GetComponent<TweenAlpha>(),
                    PeopleWalkFrame4.GetComponent<TweenAlpha>()
                };
            }
            return _peopleWalkFrameGraduaters;
        }
    }
    private TweenPosition walkCartGraduater {
        get {
            if (_walkCartGraduater == null) {
                _walkCartGraduater = WalkCart.GetComponent<TweenPosition>();
            }
            return _walkCartGraduater;
        }
    }
    private TweenRotation[] walkWheelGraduaters {
        get {
            if (_walkWheelGraduaters == null) {
                _walkWheelGraduaters = new TweenRotation[] {
                    WalkWheel1.GetComponent<TweenRotation>(),
                    WalkWheel2.GetComponent<TweenRotation>()
                };
            }
            return _walkWheelGraduaters;
        }
    }
    /// <summary>
    /// Scale tween of the exclamation mark; its finish ends the meet-battle path.
    /// </summary>
    private TweenScale excalmatoryGraduater {
        get {
            if (_excalmatoryGraduater == null) {
                _excalmatoryGraduater = ExcalmatoryMark.GetComponent<TweenScale>();
            }
            return _excalmatoryGraduater;
        }
    }
}
