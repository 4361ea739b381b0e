/*
 * Plays a skill cut-in: a character sprite slides along a position tween, the skill name is spread
 * one character per label over a main and a phantom group of six labels, both groups scale and
 * fade, header and footer bars fill, and three particle effects play at ten times speed. Awake
 * must run first to cache and disable the tweens, record the icon path, fill the label lists and
 * create the particles stopped. StartAnimation restarts everything, Update fills the bars, and the
 * icon tween's end triggers OnFinishedAll, which stops the particles and hides the object. Reverse
 * mode mirrors the icon path and particles 1 and 3 across x.
 */
using System.Collections.Generic;
using UnityEngine;
using Quaterex.ProjectM;

public class SkillCutinAnimationController : Quaterex_Behaviour
{
    private string mSkillName;

    /// <summary>
    /// Main labels 01 to 06 and their phantom twins (names ending in an extra 1) each receive one
    /// character; the same index in both lists always shows the same character.
    /// </summary>
    [AutoBind("LabelSkillName01", BindRange.InChildren)]
    public UILabel labelSkillName01;

    [AutoBind("LabelSkillName011", BindRange.InChildren)]
    public UILabel labelSkillName011;

    [AutoBind("LabelSkillName02", BindRange.InChildren)]
    public UILabel labelSkillName02;

    [AutoBind("LabelSkillName021", BindRange.InChildren)]
    public UILabel labelSkillName021;

    [AutoBind("LabelSkillName03", BindRange.InChildren)]
    public UILabel labelSkillName03;

    [AutoBind("LabelSkillName031", BindRange.InChildren)]
    public UILabel labelSkillName031;

    [AutoBind("LabelSkillName04", BindRange.InChildren)]
    public UILabel labelSkillName04;

    [AutoBind("LabelSkillName041", BindRange.InChildren)]
    public UILabel labelSkillName041;

    [AutoBind("LabelSkillName05", BindRange.InChildren)]
    public UILabel labelSkillName05;

    [AutoBind("LabelSkillName051", BindRange.InChildren)]
    public UILabel labelSkillName051;

    [AutoBind("LabelSkillName06", BindRange.InChildren)]
    public UILabel labelSkillName06;

    [AutoBind("LabelSkillName061", BindRange.InChildren)]
    public UILabel labelSkillName061;

    /// <summary>
    /// Both bars are filled together by Update, from 0 to 1 over headProgressBarDuration seconds
    /// after StartAnimation.
    /// </summary>
    [AutoBind("HeaderBG", BindRange.InChildren)]
    public UIProgressBar headerBG;

    [AutoBind("BottomBG", BindRange.InChildren)]
    public UIProgressBar footerBG;

    [AutoBind("SkillNameCharGroup", BindRange.InChildren)]
    public GameObject mSkillNameCharGroup;

    [AutoBind("SkillNamePhantomGroup", BindRange.InChildren)]
    public GameObject mSkillNamePhantomGroup;

    /// <summary>
    /// Used as the duration of all four name tweens, scale and alpha on both groups.
    /// </summary>
    private float nameTweenScaleDuration = 1.5f;
    /// <summary>
    /// Fill time of the header and footer bars in seconds; Update does nothing while this is zero
    /// or less.
    /// </summary>
    private float headProgressBarDuration = 0.3f;
    /// <summary>
    /// Duration of the icon position tween; because that tween's end calls OnFinishedAll, this plus
    /// the delay sets how long the cut-in stays visible, and name tweens still running then are cut
    /// off when the object is deactivated.
    /// </summary>
    private float mWholeDuration;
    /// <summary>
    /// Real time at the last StartAnimation call; the bars count from here and ignore the start
    /// delay.
    /// </summary>
    private float mAnimationStartTime;
    private GameObject mCharIconPanel;
    private UISprite mCharIcon;
    private TweenPosition mCharTweenPosition;
    private TweenScale mSkillNameTweenScale;
    private TweenAlpha mSkillNameTweenAlpha;
    private TweenScale mPhantomTweenScale;
    private TweenAlpha mPhantomTweenAlpha;
    /// <summary>
    /// The icon tween's authored from ([0]) and to ([1]), kept so every call builds its path from
    /// the original rather than from a path already mirrored by an earlier reverse call.
    /// </summary>
    private Vector3[] mOriCharIconTweenPos = new Vector3[2];

    private List<UILabel> mSkillNameLabelList = new List<UILabel>();
    private List<UILabel> mPhantomLabelList = new List<UILabel>();

    [UnbindDependenceAttribute]
    public GameObject particlePrefab01;

    [UnbindDependenceAttribute]
    public GameObject particlePrefab02;

    [UnbindDependenceAttribute]
    public GameObject particlePrefab03;

    private ParticleSystem mParticleObj01;
    private ParticleSystem mParticleObj02;
    private ParticleSystem mParticleObj03;

    /// <summary>
    /// Local placement of each particle effect, reapplied on every start; a reverse start negates
    /// the x position of effects 1 and 3 and adds 180 degrees to their y rotation, while effect 2
    /// keeps this placement either way.
    /// </summary>
    private Vector3 mParticleOriPosition01 = new Vector3(-60.0f, -21.4f, 306.2f);
    private Vector3 mParticleOriRotation01 = new Vector3(-39.0f, 90.5f, -89.0f);
    private Vector3 mParticleOriScale01 = new Vector3(160.0f, 160.0f, 160.0f);

    private Vector3 mParticleOriPosition02 = new Vector3(95.8f, -20.5f, -263.4f);
    private Vector3 mParticleOriRotation02 = new Vector3(-90.0f, 0, 0);
    private Vector3 mParticleOriScale02 = new Vector3(320.0f, 320.0f, 320.0f);

    private Vector3 mParticleOriPosition03 = new Vector3(-4.74f ,336f, -480f);
    private Vector3 mParticleOriRotation03 = new Vector3(60.3f, -96.0f, -150.6f);
    private Vector3 mParticleOriScale03 = new Vector3(320.0f, 320.0f, 320.0f);

    private bool mReverse = false;

    void Awake()
    {   
        // The PanelCharIcon child and its SpriteChar child must exist, or Awake fails with a null
        // reference.
        this.mCharIconPanel = this.gameObject.transform.Find("PanelCharIcon").gameObject;
        this.mCharIcon = this.mCharIconPanel.transform.Find("SpriteChar").gameObject.GetComponent<UISprite>();

        this.mCharTweenPosition = mCharIconPanel.GetComponent<TweenPosition>();
        // Each tween is disabled so none plays until StartAnimation has set its duration, delay
        // and start.
        this.mCharTweenPosition.enabled = false;
        this.mOriCharIconTweenPos[0] = this.mCharTweenPosition.from;
        this.mOriCharIconTweenPos[1] = this.mCharTweenPosition.to;
        // Only the icon position tween ends the cut-in; the name tweens have no finish handler.
        EventDelegate.Add(this.mCharTweenPosition.onFinished, OnFinishedAll);

        this.mSkillNameTweenScale = mSkillNameCharGroup.GetComponent<TweenScale>();
        this.mSkillNameTweenScale.enabled = false;
        this.mSkillNameTweenAlpha = mSkillNameCharGroup.GetComponent<TweenAlpha>();
        this.mSkillNameTweenAlpha.enabled = false;
        this.mPhantomTweenScale = mSkillNamePhantomGroup.GetComponent<TweenScale>();
        this.mPhantomTweenScale.enabled = false;
        this.mPhantomTweenAlpha = mSkillNamePhantomGroup.GetComponent<TweenAlpha>();
        this.mPhantomTweenAlpha.enabled = false;

        this.mSkillNameLabelList.Add(this.labelSkillName01);
        this.mSkillNameLabelList.Add(this.labelSkillName02);
        this.mSkillNameLabelList.Add(this.labelSkillName03);
        this.mSkillNameLabelList.Add(this.labelSkillName04);
        this.mSkillNameLabelList.Add(this.labelSkillName05);
        this.mSkillNameLabelList.Add(this.labelSkillName06);

        this.mPhantomLabelList.Add(this.labelSkillName011);
        this.mPhantomLabelList.Add(this.labelSkillName021);
        this.mPhantomLabelList.Add(this.labelSkillName031);
        this.mPhantomLabelList.Add(this.labelSkillName041);
        this.mPhantomLabelList.Add(this.labelSkillName051);
        this.mPhantomLabelList.Add(this.labelSkillName061);

        // Each prefab is cloned, parented under this object so it is hidden along with it, and
        // stopped until a cut-in starts.
        mParticleObj01 = (GameObject.Instantiate(this.particlePrefab01) as GameObject).GetComponent<ParticleSystem>();
        mParticleObj01.gameObject.transform.parent = this.gameObject.transform;
        mParticleObj02 = (GameObject.Instantiate(this.particlePrefab02) as GameObject).GetComponent<ParticleSystem>();
        mParticleObj02.gameObject.transform.parent = this.gameObject.transform;
        mParticleObj03 = (GameObject.Instantiate(this.particlePrefab03) as GameObject).GetComponent<ParticleSystem>();
        mParticleObj03.gameObject.transform.parent = this.gameObject.transform;
        mParticleObj01.Stop(true);
        mParticleObj02.Stop(true);
        mParticleObj03.Stop(true);
    }

	// Use this for initialization
	void Start ()
    {
	    
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Bar fill is elapsed real time over the fill duration, held at 1 afterwards: 0.15 s after
        // start with the default 0.3 s gives 0.5, and from 0.3 s on both bars stay full.
        if(this.headProgressBarDuration > 0)
        {
            float timeDiff = Time.realtimeSinceStartup - this.mAnimationStartTime;
            if (timeDiff < this.headProgressBarDuration)
            {
                this.headerBG.value = timeDiff / this.headProgressBarDuration;
                this.footerBG.value = timeDiff / this.headProgressBarDuration;
            }
            else
            {
                this.headerBG.value = 1.0f;
                this.footerBG.value = 1.0f;
            }
        }
    }

    /// <summary>
    /// _delay holds back all five tweens; _wholeDuration is used only for the icon tween, whose
    /// finish hides the cut-in.
    /// </summary>
    public void StartAnimation(string _skillName, UIAtlas _atlas, string _spriteName, float _delay, float _wholeDuration, bool _reverse = false)
    {
        Debug.Log("Skill Animation Start" + Quaterex.ProjectM.Core.Timer.realtimeSinceStartup);
        NGUITools.SetActive(this.gameObject, true);
        this.mWholeDuration = _wholeDuration;
        this.mReverse = _reverse;

        // The from and to are set before the icon is placed at from and the tween is reset below,
        // so a reverse start begins at the mirrored point.
        ReverseTweenPosition(this.mCharTweenPosition, this.mOriCharIconTweenPos, _reverse);
        this.mCharTweenPosition.enabled = true;
        
        
        this.mCharIcon.atlas = null;
        this.mCharIcon.atlas = _atlas;
        this.mCharIcon.spriteName = _spriteName;

        this.mSkillName = _skillName;

        // All twelve labels are hidden first so characters from a longer earlier name do not stay
        // visible.
        foreach (UILabel eachLabel in this.mSkillNameLabelList)
        {
            NGUITools.SetActive(eachLabel.gameObject, false);
        }

        foreach (UILabel eachLabel in this.mPhantomLabelList)
        {
            NGUITools.SetActive(eachLabel.gameObject, false);
        }

        // Characters fill the six labels from both ends inward: for ABCD, labels 0 and 1 get A and
        // B, labels 5 and 4 get D and C, and 2 and 3 stay hidden; an empty name leaves every label
        // hidden.
        int nameLength = this.mSkillName.Length;
        int totalLabelCount = this.mSkillNameLabelList.Count;
        for(int i = 0; i < nameLength/2; ++i)
        {
            this.mSkillNameLabelList[i].text = new string(this.mSkillName[i], 1);
            NGUITools.SetActive(mSkillNameLabelList[i].gameObject, true);
            this.mPhantomLabelList[i].text = new string(this.mSkillName[i], 1);
            NGUITools.SetActive(mPhantomLabelList[i].gameObject, true);

            this.mSkillNameLabelList[totalLabelCount - 1 - i].text = new string(this.mSkillName[nameLength - 1 - i], 1);
            NGUITools.SetActive(mSkillNameLabelList[totalLabelCount - 1 - i].gameObject, true);
            this.mPhantomLabelList[totalLabelCount - 1 - i].text = new string(this.mSkillName[nameLength - 1 - i], 1);
            NGUITools.SetActive(mPhantomLabelList[totalLabelCount - 1 - i].gameObject, true);
        }

        // An odd middle character goes to the right half at index 5 minus half the length: for
        // ABC, B lands in label 4 and labels 1 to 3 stay hidden; for ABCDE, C lands in label 3.
        if(nameLength % 2 == 1)
        {
            this.mSkillNameLabelList[totalLabelCount - 1 - nameLength / 2].text = new string(this.mSkillName[nameLength / 2], 1);
            NGUITools.SetActive(mSkillNameLabelList[totalLabelCount - 1 - nameLength / 2].gameObject, true);
            this.mPhantomLabelList[totalLabelCount - nameLength / 2 - 1].text = new string(this.mSkillName[nameLength / 2], 1);
            NGUITools.SetActive(mPhantomLabelList[totalLabelCount - nameLength / 2 - 1].gameObject, true);
        }

        
        // The icon is snapped to the tween's start so it sits there during the delay.
        this.mCharIconPanel.transform.localPosition = this.mCharTweenPosition.from;
        this.mCharTweenPosition.duration = mWholeDuration;
        this.mCharTweenPosition.delay = _delay;
        this.mCharTweenPosition.ResetToBeginning();
        this.mCharTweenPosition.enabled = true;

        // Unlike the icon, each name group is first set to its tween's end scale before the tween
        // is reset and enabled.
        this.mSkillNameCharGroup.transform.localScale = this.mSkillNameTweenScale.to;
        this.mSkillNameTweenScale.duration = this.nameTweenScaleDuration;
        this.mSkillNameTweenScale.delay = _delay;
        this.mSkillNameTweenScale.ResetToBeginning();
        this.mSkillNameTweenScale.enabled = true;

        this.mSkillNameTweenAlpha.duration = this.nameTweenScaleDuration;
        this.mSkillNameTweenAlpha.delay = _delay;
        this.mSkillNameTweenAlpha.ResetToBeginning();
        this.mSkillNameTweenAlpha.enabled = true;

        this.mSkillNamePhantomGroup.transform.localScale = this.mPhantomTweenScale.to;
        this.mPhantomTweenScale.duration = this.nameTweenScaleDuration;
        this.mPhantomTweenScale.delay = _delay;
        this.mPhantomTweenScale.ResetToBeginning();
        this.mPhantomTweenScale.enabled = true;

        this.mPhantomTweenAlpha.duration = this.nameTweenScaleDuration;
        this.mPhantomTweenAlpha.delay = _delay;
        this.mPhantomTweenAlpha.ResetToBeginning();
        this.mPhantomTweenAlpha.enabled = true;

        // Bars restart empty; realtimeSinceStartup keeps their fill independent of Time.timeScale.
        this.headerBG.value = 0.0f;
        this.footerBG.value = 0.0f;
        this.mAnimationStartTime = Time.realtimeSinceStartup;

        // Mirroring example: effect 1 normally sits at x -60 with y rotation 90.5; on a reverse
        // start it sits at x 60 with y rotation 270.5.
        mParticleObj01.gameObject.transform.localPosition = _reverse ?new Vector3(-1 * mParticleOriPosition01.x, mParticleOriPosition01.y, mParticleOriPosition01.z) : mParticleOriPosition01;
        mParticleObj01.gameObject.transform.localRotation = _reverse ? Quaternion.Euler(new Vector3(mParticleOriRotation01.x, mParticleOriRotation01.y + 180.0f, mParticleOriRotation01.z)) : Quaternion.Euler(mParticleOriRotation01);
        mParticleObj01.gameObject.transform.localScale = mParticleOriScale01;
        mParticleObj02.gameObject.transform.localPosition = this.mParticleOriPosition02;
        mParticleObj02.gameObject.transform.localRotation = Quaternion.Euler(mParticleOriRotation02);
        mParticleObj02.gameObject.transform.localScale = mParticleOriScale02;
        mParticleObj03.gameObject.transform.localPosition = _reverse ? new Vector3(-1 * mParticleOriPosition03.x, mParticleOriPosition03.y, mParticleOriPosition03.z) : mParticleOriPosition03;
        mParticleObj03.gameObject.transform.localRotation = _reverse ? Quaternion.Euler(new Vector3(mParticleOriRotation03.x, mParticleOriRotation03.y + 180.0f, mParticleOriRotation03.z)) : Quaternion.Euler(mParticleOriRotation03);
        mParticleObj03.gameObject.transform.localScale = mParticleOriScale03;

        // Effects 1 and 3 speed up only their root system, while every ParticleSystem under effect
        // 2, its root included, gets the tenfold speed.
        this.mParticleObj01.gameObject.GetComponent<ParticleSystem>().playbackSpeed = 10.0f;
        ParticleSystem[] children = this.mParticleObj02.gameObject.GetComponentsInChildren<ParticleSystem>();
        foreach(ParticleSystem eachParticle in children)
        {
            eachParticle.playbackSpeed =10.0f;
        }

        this.mParticleObj03.gameObject.GetComponent<ParticleSystem>().playbackSpeed = 10.0f;

        // Stopping before playing restarts each effect from the beginning even if it is still
        // running from an earlier start.
        mParticleObj01.Stop(true);
        mParticleObj01.Play(true);
        mParticleObj02.Stop(true);
        mParticleObj02.Play(true);
        mParticleObj03.Stop(true);
        mParticleObj03.Play(true);
    }
    /// <summary>
    /// Handler for the icon tween's finish: stops all three effects with their children and
    /// deactivates the cut-in.
    /// </summary>
    private void OnFinishedAll()
    {
        mParticleObj01.Stop(true);
        mParticleObj02.Stop(true);
        mParticleObj03.Stop(true);
        NGUITools.SetActive(this.gameObject, false);
    }

    /// <summary>
    /// Builds the tween path from the stored originals, negating only x when reversing: an authored
    /// path from (-500, 20, 0) to (100, 20, 0) becomes (500, 20, 0) to (-100, 20, 0).
    /// </summary>
    private void ReverseTweenPosition(TweenPosition _tween, Vector3[] oriPos, bool _reverse)
    {
        if(_reverse)
        {
            Vector3 inverseFrom = new Vector3(oriPos[0].x, oriPos[0].y, oriPos[0].z);
            inverseFrom.x = inverseFrom.x * (-1.0f);
            Vector3 inverseTo = new Vector3(oriPos[1].x, oriPos[1].y, oriPos[1].z);
            inverseTo.x = inverseTo.x * (-1.0f);
            _tween.from = inverseFrom;
            _tween.to = inverseTo;
        }
        else
        {
            _tween.from = oriPos[0];
            _tween.to = oriPos[1];
        }
    }
}
