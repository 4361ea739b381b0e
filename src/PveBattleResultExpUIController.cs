/*
 * Experience panel of the battle result screen, with seven fixed rows that each hold a progress
 * bar, an upgrade sprite and an exp label. Awake spawns two particle effects under RootPanel,
 * collects the rows into lists in order 01 to 07 and hides them. InitBattleResultExpUI binds the
 * i-th experience entry to row i and shows its bar; for entries with positive FightExp it also
 * subscribes to the bar's events and writes the exp value. ShowTheExpUI then starts those bars and
 * fades in their labels. When a bar reports an upgrade, the row's upgrade sprite animates and
 * OnFighterUpgradeEvent carries the row index out.
 */
using UnityEngine;
using Quaterex.ProjectM.Protocol;
using System;
using System.Collections.Generic;

public class PveBattleResultExpUIController : MonoBehaviour
{
    public delegate void OnFighterUpgrade(int _idx);

    public event OnFighterUpgrade OnFighterUpgradeEvent;

    // Progress bars
    [AutoBind("SpriteProgressBarBG01", BindRange.InSamePrefab)]
    public ExperienceProgressBarController expProgressBar01;
    [AutoBind("SpriteProgressBarBG02", BindRange.InSamePrefab)]
    public ExperienceProgressBarController expProgressBar02;
    [AutoBind("SpriteProgressBarBG03", BindRange.InSamePrefab)]
    public ExperienceProgressBarController expProgressBar03;
    [AutoBind("SpriteProgressBarBG04", BindRange.InSamePrefab)]
    public ExperienceProgressBarController expProgressBar04;
    [AutoBind("SpriteProgressBarBG05", BindRange.InSamePrefab)]
    public ExperienceProgressBarController expProgressBar05;
    [AutoBind("SpriteProgressBarBG06", BindRange.InSamePrefab)]
    public ExperienceProgressBarController expProgressBar06;
    [AutoBind("SpriteProgressBarBG07", BindRange.InSamePrefab)]
    public ExperienceProgressBarController expProgressBar07;

    // Upgrade labels
    [AutoBind("SpriteUpgrade01", BindRange.InSamePrefab)]
    public UISprite spUpgrade01;
    [AutoBind("SpriteUpgrade02", BindRange.InSamePrefab)]
    public UISprite spUpgrade02;
    [AutoBind("SpriteUpgrade03", BindRange.InSamePrefab)]
    public UISprite spUpgrade03;
    [AutoBind("SpriteUpgrade04", BindRange.InSamePrefab)]
    public UISprite spUpgrade04;
    [AutoBind("SpriteUpgrade05", BindRange.InSamePrefab)]
    public UISprite spUpgrade05;
    [AutoBind("SpriteUpgrade06", BindRange.InSamePrefab)]
    public UISprite spUpgrade06;
    [AutoBind("SpriteUpgrade07", BindRange.InSamePrefab)]
    public UISprite spUpgrade07;

    // Exp labels
    [AutoBind("LabelExp01", BindRange.InSamePrefab)]
    public UILabel lblExp01;
    [AutoBind("LabelExp02", BindRange.InSamePrefab)]
    public UILabel lblExp02;
    [AutoBind("LabelExp03", BindRange.InSamePrefab)]
    public UILabel lblExp03;
    [AutoBind("LabelExp04", BindRange.InSamePrefab)]
    public UILabel lblExp04;
    [AutoBind("LabelExp05", BindRange.InSamePrefab)]
    public UILabel lblExp05;
    [AutoBind("LabelExp06", BindRange.InSamePrefab)]
    public UILabel lblExp06;
    [AutoBind("LabelExp07", BindRange.InSamePrefab)]
    public UILabel lblExp07;

    // Particle
    [UnbindDependence]
    public GameObject particleFlickerPrefab;
    [UnbindDependence]
    public GameObject particleCelebratePrefab;

    private ParticleSystem mParticleFlicker;
    private ParticleSystem mParticleCelebrate;

    /// <summary>
    /// Entry i drives row i of the seven-row lists, so this list is expected to hold at most seven
    /// entries.
    /// </summary>
    private List<ProFightCardExp> mFightCardExpList;
    /// <summary>
    /// Number of entries with positive FightExp. Zero makes ShowTheExpUI return at once.
    /// </summary>
    private int mExpFighterNum;
    private List<ExperienceProgressBarController> mProgressBarList = new List<ExperienceProgressBarController>(7);
    private List<UISprite> mSpriteUpgradeList = new List<UISprite>(7);
    private List<UILabel> mLabelExpList = new List<UILabel>(7);
    /// <summary>
    /// Counts the bars that reported finishing. Each bar adds at most one per subscription, since
    /// the handler unsubscribes itself, and each init resets the count.
    /// </summary>
    private int mProgressBarCounter = 0;

    /// <summary>
    /// Only rows with positive FightExp start. The index still advances over zero-exp entries, so
    /// entries and rows stay aligned.
    /// </summary>
    public void ShowTheExpUI()
    {
        if (mExpFighterNum == 0)
        {
            return;
        }

        int idx = 0;
        foreach (ProFightCardExp cardExp in mFightCardExpList)
        {
            if (cardExp.FightExp > 0)
            {
                // Show Exp Label
                mProgressBarList[idx].StartProgressBarUpdate();
                NGUITools.SetActive(mLabelExpList[idx].gameObject, true);                
                TweenAlpha ta = mLabelExpList[idx].gameObject.GetComponent<TweenAlpha>();
                // The label alpha is first set to the tween's end value, and then the tween
                // restarts from its beginning.
                mLabelExpList[idx].alpha = ta.to;
                ta.enabled = true;
                ta.ResetToBeginning();
            }

            idx++;
        }
    }

    public void PlayParticleSystems()
    {
        // Stopping before Play restarts each effect from the start, even if it is still playing.
        mParticleFlicker.Stop();
        mParticleFlicker.Play();
        mParticleCelebrate.Stop();
        mParticleCelebrate.Play();
    }

    /// <summary>
    /// Iterates the entry list, so InitBattleResultExpUI must have run first; with a null list the
    /// foreach throws. Removing the upgrade handler from rows that never had it, such as zero-exp
    /// rows, does nothing for C# events. The finish handler is left to remove itself when its bar
    /// finishes.
    /// </summary>
    public void ClearContext()
    {
        int idx = 0;
        foreach (ProFightCardExp cardExp in mFightCardExpList)
        {
            mProgressBarList[idx].OnFighterUpgradeEvent -= OnFighterUpgradeHandler;
            idx++;
        }

        mFightCardExpList = null;

        // All seven bars get OnUIClosed, including rows that had no entry.
        foreach (ExperienceProgressBarController pgBar in mProgressBarList)
        {
            pgBar.OnUIClosed();
        }

        mParticleFlicker.Stop();
        mParticleCelebrate.Stop();

        OnFighterUpgradeEvent = null;
    }

    /// <summary>
    /// Hides all rows first so rows from an earlier result don't linger. It then shows a bar for
    /// every entry, even one with zero exp, and such a bar is never started. Example: exps {10, 0,
    /// 5} show three bars, subscribe rows 0 and 2, and set mExpFighterNum to 2.
    /// </summary>
    public void InitBattleResultExpUI(List<ProFightCardExp> _expList)
    {
        mFightCardExpList = _expList;

        foreach (ExperienceProgressBarController pgBar in mProgressBarList)
        {
            NGUITools.SetActive(pgBar.gameObject, false);
        }
        foreach (UISprite sprite in mSpriteUpgradeList)
        {
            NGUITools.SetActive(sprite.gameObject, false);
        }

        foreach (UILabel label in mLabelExpList)
        {
            NGUITools.SetActive(label.gameObject, false);
        }

        mExpFighterNum = 0;
        int idx = 0;
        foreach (ProFightCardExp cardExp in mFightCardExpList)
        {
            NGUITools.SetActive(mProgressBarList[idx].gameObject, true);
            mProgressBarList[idx].InitExpProgressBar(cardExp);

            if (cardExp.FightExp > 0)
            {
                mProgressBarList[idx].OnFighterUpgradeEvent += OnFighterUpgradeHandler;
                mProgressBarList[idx].OnProgressBarUpdateFinishedEvent += OnProgressBarUpdateFinished;
                SetExpLabel(idx, cardExp.FightExp);
                mExpFighterNum++;
            }

            idx++;
        }

        mProgressBarCounter = 0;
    }

    private void SetExpLabel(int _idx, int _expValue)
    {
        // The value goes to a child named LabelExp under the row's label object, not to the bound
        // label itself.
        GameObject lblObj = mLabelExpList[_idx].gameObject.transform.FindChild("LabelExp").gameObject;
        lblObj.GetComponent<UILabel>().text = string.Format(@"{0}", _expValue);
    }

    /// <summary>
    /// Maps the reporting bar back to its row by reference, and a bar outside the list is ignored.
    /// Sprite position and alpha are set to the tweens' start values before both tweens restart, so
    /// each upgrade animation begins from the same point.
    /// </summary>
    private void OnFighterUpgradeHandler(ExperienceProgressBarController _pbCtrl)
    {
        int idx = mProgressBarList.IndexOf(_pbCtrl);
        if (idx < 0)
        {
            return;
        }

        UISprite sprite = mSpriteUpgradeList[idx];

        NGUITools.SetActive(sprite.gameObject, true);
        TweenPosition tp = sprite.gameObject.GetComponent<TweenPosition>();
        sprite.transform.localPosition = tp.from;
        tp.enabled = true;
        tp.ResetToBeginning();
        TweenAlpha ta = sprite.gameObject.GetComponent<TweenAlpha>();
        sprite.alpha = ta.from;
        ta.enabled = true;
        ta.ResetToBeginning();

        if (OnFighterUpgradeEvent != null)
        {
            OnFighterUpgradeEvent.Invoke(idx);
        }
    }

    private void OnProgressBarUpdateFinished(ExperienceProgressBarController _pbCtrl)
    {
        _pbCtrl.OnProgressBarUpdateFinishedEvent -= OnProgressBarUpdateFinished;
        mProgressBarCounter++;
    }

    /// <summary>
    /// Particles are created only when their fields are null, then parented to RootPanel with fixed
    /// local placement. The row lists are filled with Add, which relies on Awake running once per
    /// component so that each list holds exactly seven entries.
    /// </summary>
    void Awake()
    {
        Transform gameUI = gameObject.transform.Find(@"RootPanel");

        if (mParticleFlicker == null)
        {
            GameObject obj = Instantiate(particleFlickerPrefab) as GameObject;
            mParticleFlicker = obj.GetComponent<ParticleSystem>();
            mParticleFlicker.gameObject.transform.parent = gameUI;
            mParticleFlicker.gameObject.transform.localPosition = new Vector3(633.5f, 177f, -518);
            mParticleFlicker.gameObject.transform.localRotation = Quaternion.Euler(-90, 0, 0);
            mParticleFlicker.gameObject.transform.localScale = new Vector3(320f, 320f, 320f);
        }
        if (mParticleCelebrate == null)
        {
            GameObject obj = Instantiate(particleCelebratePrefab) as GameObject;
            mParticleCelebrate = obj.GetComponent<ParticleSystem>();
            mParticleCelebrate.gameObject.transform.parent = gameUI;
            mParticleCelebrate.gameObject.transform.localPosition = new Vector3(354, 321, -529);
            mParticleCelebrate.gameObject.transform.localRotation = Quaternion.Euler(90, 0, 0);
            mParticleCelebrate.gameObject.transform.localScale = new Vector3(320f, 320f, 320f);
        }
        mParticleFlicker.Stop();
        mParticleCelebrate.Stop();

        mProgressBarList.Add(expProgressBar01);
        mProgressBarList.Add(expProgressBar02);
        mProgressBarList.Add(expProgressBar03);
        mProgressBarList.Add(expProgressBar04);
        mProgressBarList.Add(expProgressBar05);
        mProgressBarList.Add(expProgressBar06);
        mProgressBarList.Add(expProgressBar07);

        foreach (ExperienceProgressBarController pgBar in mProgressBarList)
        {
            NGUITools.SetActive(pgBar.gameObject, false);
        }

        mSpriteUpgradeList.Add(spUpgrade01);
        mSpriteUpgradeList.Add(spUpgrade02);
        mSpriteUpgradeList.Add(spUpgrade03);
        mSpriteUpgradeList.Add(spUpgrade04);
        mSpriteUpgradeList.Add(spUpgrade05);
        mSpriteUpgradeList.Add(spUpgrade06);
        mSpriteUpgradeList.Add(spUpgrade07);
        foreach (UISprite sprite in mSpriteUpgradeList)
        {
            NGUITools.SetActive(sprite.gameObject, false);
        }

        mLabelExpList.Add(lblExp01);
        mLabelExpList.Add(lblExp02);
        mLabelExpList.Add(lblExp03);
        mLabelExpList.Add(lblExp04);
        mLabelExpList.Add(lblExp05);
        mLabelExpList.Add(lblExp06);
        mLabelExpList.Add(lblExp07);
        foreach (UILabel label in mLabelExpList)
        {
            NGUITools.SetActive(label.gameObject, false);
        }
    }

    void Start()
    {
    }

    void Update()
    {
    }
}
