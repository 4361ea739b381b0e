/*
 * Drives an NGUI panel that shows three counts, plays one of two reward effects, and forwards
 * confirm and close clicks to subscribers through two events. Both effect methods clear
 * AniComplete and then use the base class's ExcuteNextUpdate to schedule two actions: first
 * turning on the effect, later resetting the flag. While the flag is clear, button clicks are
 * ignored. Callers subscribe to the events, and ClearContext drops every subscriber.
 */
using System;
using UnityEngine;
public class MainSceneGameMoneySupplementController : UIControllerBase
{
    [AutoBind]
    public UILabel LabelZCJBTimes;
    [AutoBind]
    public UILabel LabelZhaoCaiJinBaoGoldNumber;
    [AutoBind]
    public UILabel LabelZhaoCaiJinBaoMoneyNumber;

    [AutoBind]
    public UIButton ButtonZhaoCaiJinBaoConfirm;
    [AutoBind]
    public UIButton ButtonZhaoCaiJinBaoClose;

    //动画相关
    [AutoBind]
    public GameObject GetMoneyEffectNormal;
   
    [AutoBind]
    public GameObject GetMoneyEffectSuper;

    [AutoBind]
    public UILabel LabelGetMoneyNoraml;

    [AutoBind]
    public UILabel LabelGetMoneySuper;

    [AutoBind]
    public UILabel LabelGetMoneyRateSuper;

    /// <summary>
    /// 动画播放时间点击动画时间内无效
    /// </summary>
    public float AnimationTimeOut = 1.0f;

    /// <summary>
    /// 动画完成
    /// </summary>
    private bool AniComplete = true;

    [HideInInspector]
    public event Action EventOnButtonZhaoCaiJinBaoConfirmClick;

    [HideInInspector]
    public event Action EventOnButtonZhaoCaiJinBaoCloseClick;

    /// <summary>
    /// Both button handlers are wired once, when the component wakes, and each checks AniComplete
    /// before doing anything.
    /// </summary>
    void Awake()
    {
        UIEventListener.Get(ButtonZhaoCaiJinBaoConfirm.gameObject).onClick += OnButtonZhaoCaiJinBaoConfirmClick;
        UIEventListener.Get(ButtonZhaoCaiJinBaoClose.gameObject).onClick += OnButtonZhaoCaiJinBaoCloseClick;
    }

    /// <summary>
    /// 设置资源复用次数金币点券次数
    /// </summary>
    public void UpdateForStartInfo(int timesCount, int goldCount, int moneyCount)
    {
        // Counts are shown as plain integer strings with no grouping or formatting.
        LabelZCJBTimes.text = timesCount.ToString();
        LabelZhaoCaiJinBaoGoldNumber.text = goldCount.ToString();
        LabelZhaoCaiJinBaoMoneyNumber.text = moneyCount.ToString();
    }

    /// <summary>
    /// 设置动画资源可用并显示
    /// </summary>
    public void SetActiveShowAni()
    {
        // The tween is fetched before activation; enabling it and calling ResetToBeginning replays
        // the show tween from its start each time the panel opens.
        var tween = gameObject.GetComponent<UITweener>();
        gameObject.SetActive(true);
        tween.enabled = true;
        tween.ResetToBeginning();
    }

    /// <summary>
    /// 显示特效通常
    /// </summary>
    public void ShowEffectNormal(int getCount)
    {
        LabelGetMoneyNoraml.text = getCount.ToString();

        // Clicks stay blocked from here until the second scheduled action runs.
        AniComplete = false;
        // The effect object is activated and resumed through a deferred call with delay argument
        // 5, not immediately.
        ExcuteNextUpdate(new Action(() => 
        {
            GetMoneyEffectNormal.SetActive(true);
            var playEffect = GetMoneyEffectNormal.GetComponent<PlayTweenEffect>();
            playEffect.Resume();
        }), 5);

        //超时后监听生效
        ExcuteNextUpdate(new Action(() =>
        {
            // The delay argument is (uint)AnimationTimeOut * 60; the cast truncates before the
            // multiply, so both 1.0 and 1.5 give 60.
            AniComplete = true;
        }), (uint)AnimationTimeOut * 60);

    }

    /// <summary>
    /// 显示特效加强
    /// </summary>
    public void ShowEffectSuper(int getRate, int getCount)
    {
        // Follows the same flow as ShowEffectNormal but also fills the rate label; if the two
        // effect methods run close together, the first scheduled reset sets AniComplete true while
        // the second is still pending.
        AniComplete = false;
        LabelGetMoneySuper.text = getCount.ToString();
        LabelGetMoneyRateSuper.text = getRate.ToString();
        ExcuteNextUpdate(new Action(() =>
        {
            GetMoneyEffectSuper.SetActive(true);
            var playEffect = GetMoneyEffectSuper.GetComponent<PlayTweenEffect>();
            playEffect.Resume();
        }), 5);

        //超时后监听生效
        ExcuteNextUpdate(new Action(() =>
        {
            AniComplete = true;
        }), (uint)AnimationTimeOut * 60);
    }


    public override void ClearContext()
    {
        // Setting the events to null removes all subscribers at once, so handlers from an earlier
        // context are not called.
        EventOnButtonZhaoCaiJinBaoConfirmClick = null;
        EventOnButtonZhaoCaiJinBaoCloseClick = null;
    }

    /// <summary>
    /// 进入招财进宝
    /// </summary>
    public void OnButtonZhaoCaiJinBaoConfirmClick(GameObject _obj)
    {
        // A click made while an effect is running is dropped, not queued.
        if (AniComplete == true)
        {
            if (EventOnButtonZhaoCaiJinBaoConfirmClick != null)
            {
                EventOnButtonZhaoCaiJinBaoConfirmClick();
            }
        }
    }

    /// <summary>
    ///取消招财进宝
    /// </summary>
    public void OnButtonZhaoCaiJinBaoCloseClick(GameObject _obj)
    {
        if (AniComplete == true)
        {
            // The panel hides itself before raising the close event, and only when no effect is
            // running.
            gameObject.SetActive(false);
            if (EventOnButtonZhaoCaiJinBaoCloseClick != null)
            {
                EventOnButtonZhaoCaiJinBaoCloseClick();
            }
        }

    }

}
