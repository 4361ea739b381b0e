/*
 * Drives the guild prayer screen. It relays its six buttons and an animation-finished signal as
 * parameterless events, and shows the remaining prayer count and today's prayer points from either
 * the info or the pray acknowledgement. It also plays or resets the tween effects under it.
 * ShownAllAni resumes the tweens and schedules OnAniTimeOut after PrayAnimationPlayTime, which
 * raises EventOnAniTimeOut so the caller can continue once the animation has had time to play.
 * ClearContext cascades to the six child panel controllers before dropping the button event
 * subscribers.
 */
using System;
using UnityEngine;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Protocol;

class GuildPrayUIController : UIControllerBase
{
    //PrayerPanel
    [UnityEngine.HideInInspector]
    public event System.Action EventOnExplainButtonClick;

    [UnityEngine.HideInInspector]
    public event System.Action EventOnBackButtonClick;

    [UnityEngine.HideInInspector]
    public event System.Action EventOnMainScceneButtonClick;

    [UnityEngine.HideInInspector]
    public event System.Action EventOnRankingButtonClick;

    [UnityEngine.HideInInspector]
    public event System.Action EventOnPrayButtonClick;

    [UnityEngine.HideInInspector]
    public event System.Action EventOnBuyButtonClick;

    [UnityEngine.HideInInspector]
    public event System.Action EventOnAniTimeOut;
    #region UI Variables

    [AutoBind]
    public GuildPrayUITodayController TodayKongFuRoot;
    [AutoBind]
    public GuildPrayUIWeekController WeekBestRoot;
    [AutoBind]
    public GuildPrayUITopController TopRoot;
    [AutoBind]
    public GuildPrayUISisterController SisterRoot;
    [AutoBind]
    public GuildPrayUIRankController ContributionRankingRoot;
    [AutoBind]
    public GuildPrayUIGetPrayController GetPrayCountRoot;

    [AutoBind]
    public GameObject InfoRoot;
    [AutoBind]
    public UIButton ExplainButton;
    [AutoBind]
    public UIButton BackButton;
    [AutoBind]
    public UIButton MainSceneButton;
    [AutoBind]
    public UIButton RankingButton;
    [AutoBind]
    public UIButton PrayButton;
    [AutoBind]
    public UIButton BuyButton;
    [AutoBind]
    public UILabel TodayParyNumberLabel;
    [AutoBind]
    public UILabel TodayMineParyPointNumberLabel;

    /// <summary>
    /// Seconds to wait after ShownAllAni resumes the tweens before OnAniTimeOut fires. It is a
    /// public serialized field, so its value comes from the Inspector unless code assigns it.
    /// </summary>
    public float PrayAnimationPlayTime;

    #endregion

    void Awake()
    {
        UIEventListener.Get(ExplainButton.gameObject).onClick += OnExplainButtonClick;
        UIEventListener.Get(BackButton.gameObject).onClick += OnBackButtonClick;
        UIEventListener.Get(MainSceneButton.gameObject).onClick += OnMainScceneButtonClick;
        UIEventListener.Get(RankingButton.gameObject).onClick += OnRankingButtonClick;
        UIEventListener.Get(PrayButton.gameObject).onClick += OnPrayButtonClick;
        UIEventListener.Get(BuyButton.gameObject).onClick += OnBuyButtonClick;
    }

    /// <summary>
    /// Both overloads read the same two fields, PrayCountLeft and TodayPrayPoint, so the labels
    /// look identical whether they come from the initial info request or from a prayer result.
    /// </summary>
    public void InitForStart(GuildPrayInfoAck value)
    {
        SetTodayParyNumberRemainLabel(value.PrayCountLeft.ToString());
        SetTodayParyPointLabel(value.TodayPrayPoint.ToString());
    }

    public void InitForStart(GuildPrayAck value)
    {
        SetTodayParyNumberRemainLabel(value.PrayCountLeft.ToString());
        SetTodayParyPointLabel(value.TodayPrayPoint.ToString());
    }

    public void SetTodayParyNumberRemainLabel( string value)
    {
        TodayParyNumberLabel.text = value;
    }

    public void SetTodayParyPointLabel( string value)
    {
        TodayMineParyPointNumberLabel.text = value;
    }

    public void ShowGuildPrayInfo(bool value)
    {
        // Collects delayed tweens under InfoRoot, inactive ones included, and resumes only the
        // first one found before showing or hiding InfoRoot itself. The resume runs even when
        // value is false.
        PlayTweenEffectDelay []tweenEffects= InfoRoot.GetComponentsInChildren<PlayTweenEffectDelay>(true);
        tweenEffects[0].Resume();
        InfoRoot.gameObject.SetActive(value);
    }

    public void ShownAllAni()
    {
        // Passing true includes inactive children, so tweens on currently hidden parts of the
        // screen are resumed too.
        PlayTweenEffect[] tweenEffects = base.gameObject.GetComponentsInChildren<PlayTweenEffect>(true);
        foreach (var tweenEffect in tweenEffects)
        {
            tweenEffect.Resume();
        }
        // Invoke looks OnAniTimeOut up by name, so renaming that method stops the timeout from
        // firing. With PrayAnimationPlayTime at 1.5, the event is raised about 1.5 seconds after
        // the tweens resume.
        Invoke("OnAniTimeOut", PrayAnimationPlayTime);
    }

    public void ResetAllAni()
    {
        // Calls Reset on the same set of tweens ShownAllAni resumes, inactive ones included.
        PlayTweenEffect[] tweenEffects = base.gameObject.GetComponentsInChildren<PlayTweenEffect>(true);
        foreach (var tweenEffect in tweenEffects)
        {
            tweenEffect.Reset();
        }
    }

    public override void ClearContext()
    {
        // Child controllers are cleared first, so their own state is dropped along with this
        // screen's button events.
        TodayKongFuRoot.ClearContext();
        WeekBestRoot.ClearContext();
        TopRoot.ClearContext();
        SisterRoot.ClearContext();
        ContributionRankingRoot.ClearContext();
        GetPrayCountRoot.ClearContext();
        EventOnExplainButtonClick = null;
        EventOnBackButtonClick = null;
        EventOnMainScceneButtonClick = null;
        EventOnRankingButtonClick = null;
        EventOnPrayButtonClick = null;
        EventOnBuyButtonClick = null;
    }

    //OnButtonClick
    public void OnExplainButtonClick(GameObject _obj)
    {
        // A click with no subscriber does nothing; the clicked object is not used.
        if (EventOnExplainButtonClick != null)
        {
            EventOnExplainButtonClick();
        }
    }

    public void OnBackButtonClick(GameObject _obj)
    {
        if (EventOnBackButtonClick != null)
        {
            EventOnBackButtonClick();
        }
    }

    public void OnMainScceneButtonClick(GameObject _obj)
    {
        if (EventOnMainScceneButtonClick != null)
        {
            EventOnMainScceneButtonClick();
        }
    }

    public void OnRankingButtonClick(GameObject _obj)
    {
        if (EventOnRankingButtonClick != null)
        {
            EventOnRankingButtonClick();
        }
    }

    public void OnPrayButtonClick(GameObject _obj)
    {
        if (EventOnPrayButtonClick != null)
        {
            EventOnPrayButtonClick();
        }
    }

    public void OnBuyButtonClick(GameObject _obj)
    {
        if (EventOnBuyButtonClick != null)
        {
            EventOnBuyButtonClick();
        }
    }

    public void OnAniTimeOut()
    {
        if (EventOnAniTimeOut != null)
        {
            EventOnAniTimeOut();
        }
    }
}
