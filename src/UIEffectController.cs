/*
 * Replays a UI effect made of NGUI tweens, particle systems and NcEffectAniBehaviour animations
 * found anywhere below the object, inactive ones included. Awake caches the three component arrays
 * and then calls Reset to rewind them. Resume activates the object and restarts each group.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// UI模型管理
/// </summary>
public class UIEffectController : MonoBehaviour
{
    /// <summary>
    /// Filled once in Awake, so components added later are not picked up.
    /// </summary>
    UITweener[] TweenList;
    ParticleSystem[] ParticleSystemLis;
    NcEffectAniBehaviour[] NcAnimationList;

    void Awake()
    {
        GetEffects();

        Reset();
    }

    void GetEffects()
    {
        TweenList = gameObject.GetComponentsInChildren<UITweener>(true);
        ParticleSystemLis = gameObject.GetComponentsInChildren<ParticleSystem>(true);
        NcAnimationList = gameObject.GetComponentsInChildren<NcEffectAniBehaviour>(true);
    }

    public void Resume()
    {
        gameObject.SetActive(true);

        RePlayNGUITween();

        RePlayParticleSystem();

        RePlayNcAnimation();

        StopAllCoroutines();
        // Stopping coroutines first keeps repeated Resume calls from stacking DelayHide runs.
        StartCoroutine(DelayHide(3f));
    }

    /// <summary>
    /// Puts tweens at their start and disables them, clears and stops particles, and rewinds Nc
    /// animations. Position tweens with a nonzero delay are disabled without being sampled.
    /// </summary>
    public void Reset()
    {
        for (int i = 0; i < TweenList.Length; i++)
        {
            UITweener tw = TweenList[i];

            if (tw == null)
            {
                return;
            }

            /* 这里默认多个时有时间差的tween都是位移，如果不是位移，需要特殊处理*/
            if (tw is TweenPosition && tw.delay != 0)
            {
            }
            else
            {
                tw.Sample(0f, false);
            }
            tw.enabled = false;
        }

        for (int i = 0; i < ParticleSystemLis.Length; i++)
        {
            ParticleSystemLis[i].Clear();
            ParticleSystemLis[i].Stop();
        }

        for (int i = 0; i < NcAnimationList.Length; i++)
        {
            NcAnimationList[i].ResetAnimation();
        }
    }

    void RePlayNGUITween()
    {
        for (int i = 0; i < TweenList.Length; i++)
        {
            if (TweenList[i] == null)
            {
                return;
            }

            TweenList[i].enabled = true;

            // ResetToBeginning before Play(true) makes a tween that has already finished start
            // again from its beginning.
            TweenList[i].ResetToBeginning();

            TweenList[i].Play(true);
        }
    }

    void RePlayParticleSystem()
    {
        for (int i = 0; i < ParticleSystemLis.Length; i++)
        {
            ParticleSystemLis[i].gameObject.SetActive(true);
            // Clear and Stop before Play drop leftover particles, so the burst starts empty.
            ParticleSystemLis[i].Clear();
            ParticleSystemLis[i].Stop();
            ParticleSystemLis[i].Play();
        }
    }

    void RePlayNcAnimation()
    {
        for (int i = 0; i < NcAnimationList.Length; i++)
        {
            NcAnimationList[i].gameObject.SetActive(true);
            NcAnimationList[i].ResumeAnimation();
        }
    }

    IEnumerator DelayHide(float time)
    {
        yield return new WaitForSeconds(time);
    }
}
