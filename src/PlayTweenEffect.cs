/*
 * Collects every tweener, particle system and NcEffectAniBehaviour under its GameObject, including
 * inactive children, and lets callers rewind them (Reset), sample tweens at their start (ToLast)
 * or play them all again (Resume). Awake fills the arrays and rewinds once, so the effect starts
 * idle. Resume collects again if any array is null, activates the object and restarts all three
 * kinds. Hide only deactivates the GameObject.
 */
using UnityEngine;
using System.Collections;

public class PlayTweenEffect : MonoBehaviour
{
    public UITweener[] TweenList;
    public ParticleSystem[] ParticleSystemLis;
    public NcEffectAniBehaviour[] NcAnimationList;

    void Awake()
    {
        GetEffects();

        Reset();
    }

    void Start()
    {
    }

    void GetEffects()
    {
        // The true argument includes inactive children, so effects under disabled objects are
        // found as well.
        TweenList = gameObject.GetComponentsInChildren<UITweener>(true);
        ParticleSystemLis = gameObject.GetComponentsInChildren<ParticleSystem>(true);
        NcAnimationList = gameObject.GetComponentsInChildren<NcEffectAniBehaviour>(true);
    }

    public void Reset()
    {
        if (TweenList != null)
        {
            for (int i = 0; i < TweenList.Length; i++)
            {
                UITweener tween = TweenList[i];
                // A null entry returns from the whole method, so later tweens and the particle and
                // Nc loops below are skipped.
                if (tween == null)
                    return;

                if (tween is TweenPosition && tween.delay != 0)
                {
                    //不重置位置，用于首次播放时使引导UI在界面外，不可见
                }
                else
                {
                    // Samples the tween at factor 0, its start value.
                    tween.Sample(0, false);
                }

                // Left disabled so the tween does not advance until RePlayTween enables it again.
                tween.enabled = false;
            }
        }

        if (ParticleSystemLis != null)
        {
            for (int i = 0; i < ParticleSystemLis.Length; i++)
            {
                // Clear removes live particles before Stop, so none remain visible after the
                // reset.
                ParticleSystemLis[i].Clear();
                ParticleSystemLis[i].Stop();
            }
        }

        if (NcAnimationList != null)
        {
            for (int i = 0; i < NcAnimationList.Length; i++)
            {
                NcAnimationList[i].ResetAnimation();
            }
        }
    }

    public void ToLast()
    {
        if (TweenList != null)
        {
            for (int i = 0; i < TweenList.Length; i++)
            {
                UITweener tween = TweenList[i];
                if (tween == null)
                    return;

                // Samples at factor 0 with the finished flag set, then calls ResetToBeginning.
                // Tweens are not disabled here.
                tween.Sample(0.0f, true);
                tween.ResetToBeginning();
            }
        }

    }

    public void Resume()
    {
        gameObject.SetActive(true);

        // A null array would make the replay loops below throw, so any missing array triggers a
        // fresh collection first.
        if (NcAnimationList == null || ParticleSystemLis == null || TweenList == null)
        {
            GetEffects();
        }

        RePlayAllTween();

        RePlayParticleSystem();

        RePlayNcAnimation();

        //如果在延时执行隐藏，就需停止之前可能发起的隐藏动作
        StopAllCoroutines();
        if (!gameObject.activeSelf)
            StartCoroutine(DelayHide(3));
    }


    //后续的流程需要和动画分离，不然引导的时间会受等待时间的影响
    public void Hide()
    {
        //所有TWEEN一起播，播完之后DELAY 0.9 再执行 GameObject.SetActive会出现卡顿
        gameObject.SetActive(false);
    }

    private void RePlayAllTween()
    {
        // Relies on TweenList being non-null, which the check in Resume ensures.
        for (int i = 0; i < TweenList.Length; i++)
        {
            RePlayTween(TweenList[i]);
        }
    }

    private void RePlayParticleSystem()
    {
        for (int i = 0; i < ParticleSystemLis.Length; i++)
        {
            // Stopping before playing makes a system that is already running start again from its
            // beginning.
            ParticleSystemLis[i].Stop();
            ParticleSystemLis[i].Play();
        }
    }

    private void RePlayNcAnimation()
    {
        for (int i = 0; i < NcAnimationList.Length; i++)
        {
            NcAnimationList[i].ResumeAnimation();
        }
    }

    private void RePlayTween(UITweener tween)
    {
        if (tween == null)
            return;
        // Enable, rewind, then play forward, in this order, so a tween that Reset disabled
        // restarts from its start.
        tween.enabled = true;
        tween.ResetToBeginning();
        tween.Play(true /*foward*/);
    }
    IEnumerator DelayHide(float time)
    {
        yield return new WaitForSeconds(time);
    }
}
