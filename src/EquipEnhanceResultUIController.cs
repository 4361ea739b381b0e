/*
 * Shows a short popup with the gains from one enhancement. SetValue activates the popup, restarts
 * every tween from its start, and hides the attack or HP row when that gain is zero. It then
 * writes each gain with a plus sign and schedules the popup to hide itself after three seconds.
 * Calling SetValue again cancels the pending hide and starts a new three-second wait.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.LogicData;

public class EquipEnhanceResultUIController : UIControllerBase
{
    [AutoBind]
    public UILabel AttackValueLabel;
    [AutoBind]
    public UILabel HPValueLabel;
    [AutoBind]
    public UILabel LevelUpValueLabel;

    [AutoBind("Attack")]
    public TweenAlpha AttackTweenAlpha;
    [AutoBind("Attack")]
    public TweenPosition AttackTweenPostion;
    [AutoBind("Attack")]
    public TweenScale AttackTweenScale;

    [AutoBind("HP")]
    public TweenAlpha HPTweenAlpha;
    [AutoBind("HP")]
    public TweenPosition HPTweenPostion;
    [AutoBind("HP")]
    public TweenScale HPTweenScale;

    [AutoBind("LevelUp")]
    public TweenScale LevelUpTweenScale;

    [AutoBind("CritBg")]
    public TweenScale CriticalTweenScale;

    /// <summary>
    /// For example, attack 0, hp 15 and level 1 hide the attack row, show "+15" for HP and show
    /// "+1" for the level.
    /// </summary>
    public void SetValue(int attack, int hp, int level)
    {
        this.gameObject.SetActive(true);
        // Tweens restart only after the object is activated, so each showing replays the
        // animations from the beginning.
        ReSetTween(AttackTweenAlpha);
        ReSetTween(AttackTweenPostion);
        ReSetTween(AttackTweenScale);
        ReSetTween(HPTweenAlpha);
        ReSetTween(HPTweenPostion);
        ReSetTween(HPTweenScale);
        ReSetTween(LevelUpTweenScale);
        ReSetTween(CriticalTweenScale);

        if (attack == 0)
        {
            AttackValueLabel.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            AttackValueLabel.transform.parent.gameObject.SetActive(true);
        }

        if (hp == 0)
        {
            HPValueLabel.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            HPValueLabel.transform.parent.gameObject.SetActive(true);
        }

        AttackValueLabel.text = String.Format("+{0}", attack);
        HPValueLabel.text = String.Format("+{0}", hp);
        LevelUpValueLabel.text = String.Format("+{0}", level);

        // Stopping earlier coroutines cancels any previous DelayHide, so the popup stays up for
        // three seconds after the latest call.
        StopAllCoroutines();
        StartCoroutine(DelayHide(3));
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Skips tweens that are not bound, so missing ones do not throw.
    /// </summary>
    void ReSetTween(UITweener tween)
    {
        if (tween == null)
        {
            return;
        }
        tween.ResetToBeginning();
        tween.Play(true);
    }

    /// <summary>
    /// WaitForSeconds follows scaled time, and deactivating the object, including through Hide,
    /// stops this coroutine before it finishes.
    /// </summary>
    IEnumerator DelayHide(float time)
    {
        yield return new WaitForSeconds(time);
        this.gameObject.SetActive(false);
    }
}
