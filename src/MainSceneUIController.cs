/*
 * Drives the main-scene HUD. Awake hooks each button, reward box and character collider to a
 * private handler, and most handlers just raise a matching public event, so an outside controller
 * decides what a click does while this class only displays state. That controller pushes player
 * data in through the Set methods, which write labels, the experience bar and button visibility.
 * Up to five on-screen characters are addressed by slot index 0 to 4 across parallel collider,
 * reward-box and talk-bubble lists. UpdateCharacterColliderAndRewardPositions should run before
 * SetCharacterTalk, since it stores the bubble positions that talk animations start from. Effect
 * prefabs are instantiated lazily into cache fields, and ClearContext nulls every public event and
 * destroys the reward-box effects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainSceneUIController : UIControllerBase
{
    /// <summary>
    /// Cached on the first SetTitleAdvertiseText call so the label's TweenPosition is looked up
    /// only once.
    /// </summary>
    private TweenPosition twennPosition;

    [AutoBind]
    public GameObject Body;

    // Top left bj profile
    [AutoBind]
    public UILabel LevelLable;

    [AutoBind]
    public UILabel BJNameLable;

    [AutoBind]
    public UIProgressBar ExpProgressBar;

    [AutoBind]
    public UILabel ExpValueLabel;

    // Top right bj resource
    [AutoBind]
    public UILabel GameMoneyLabel;

    [AutoBind]
    public UILabel GoldMoneyLabel;

    [AutoBind]
    public UILabel StrangthValueLabel;

    [AutoBind]
    public UILabel EnergyValueLabel;

    // Top right bj fight power
    [AutoBind]
    public UILabel FightPowerValueLabel;

    // Top right bj vipLevel
    [AutoBind]
    public UILabel VIPNumLabel;

    [AutoBind]
    public UISprite VIP;

    // Top left bj player page button
    [AutoBind]
    public UIButton ActivityButton;

    [AutoBind]
    public UIButton CharacterButton;

    [AutoBind]
    public UIButton GoldMoneyButton;
    [AutoBind]
    public UIButton GameMoneyButton;
    [AutoBind]
    public UIButton DailyButton;
    [AutoBind]
    public UIButton EquipmentButton;
    [AutoBind]
    public UIButton ExplodeButton;
    [AutoBind]
    public UIButton FriendButton;
    [AutoBind]
    public UIButton KongfuButton;
    [AutoBind]
    public UIButton MailButton;
    [AutoBind]
    public UIButton MallButton;
    [AutoBind]
    public UIButton OnOffButton;
    [AutoBind]
    public UIButton PackageButton;
    [AutoBind]
    public UIButton PVEButton;
    [AutoBind]
    public UIButton PVEExButton;
    [AutoBind]
    public UIButton PVPButton;
    [AutoBind]
    public UIButton GuildButton;
    [AutoBind]
    public UIButton SetupButton;
    [AutoBind]
    public GameObject FormationButton;
    [AutoBind]
    // Sign in ! Yeah~
    public UIButton SignInyButton;

    [AutoBind]
    public UILabel TitleAdvertiseText;

    // Characters
    [AutoBind]
    public GameObject CharacterReward01;

    [AutoBind]
    public GameObject CharacterReward02;

    [AutoBind]
    public GameObject CharacterReward03;

    [AutoBind]
    public GameObject CharacterReward04;

    [AutoBind]
    public GameObject CharacterReward05;

    [AutoBind]
    public GameObject CharacterTalkText01;

    [AutoBind]
    public GameObject CharacterTalkText02;

    [AutoBind]
    public GameObject CharacterTalkText03;

    [AutoBind]
    public GameObject CharacterTalkText04;

    [AutoBind]
    public GameObject CharacterTalkText05;
    [AutoBind]
    public UIButton FirstRechargeButton;
    [AutoBind]
    public UIButton HandBookButton;
    [AutoBind]
    // Chat button
    public UIButton ChatButton;
    [AutoBind]
    public GameObject DaoChangButton;
    [AutoBind]
    // OtherButtonRoot (Daily, Explode, Sign in)
    public GameObject OtherButtonRoot;
    [AutoBind]
    public GameObject OtherButton;
    [AutoBind]
    public GameObject LevelInfoPanel;
    [AutoBind]
    public PlayTweenEffect ChatButtonOpenBubble;
    [AutoBind]
    public UILabel FirstRechargeLabel;

    /// <summary>
    /// Prefab cloned once per reward box, under that box's "RewardIcon" child, by
    /// UpdateCharacterRewardItemStates.
    /// </summary>
    [UnbindDependence]
    [AutoBind("Assets/ArtistAssets/Effects/UI/5030_box.prefab", BindRange.InProject)]
    public GameObject RewardEffect;

    /// <summary>
    /// Prefab cloned once under Body by SetupEffect; the clone is kept in FlowerEffectCache.
    /// </summary>
    [UnbindDependence]
    [AutoBind("Assets/ArtistAssets/Effects/UI/5370_Flower.prefab", BindRange.InProject)]
    public GameObject FlowerEffect;

    GameObject FlowerEffectCache = null;

    /// <summary>
    /// One prefab cloned three times by SetupEffect: beside the gold money label, beside the VIP
    /// number and onto the first-recharge button, each clone in its own cache field.
    /// </summary>
    [UnbindDependence]
    [AutoBind("Assets/ArtistAssets/Effects/UI/5380_star.prefab", BindRange.InProject)]
    public GameObject StarEffect;

    GameObject StarEffectCache = null;

    GameObject VIPStarEffectCache = null;

    GameObject FirstRechargeButtonEffectCache = null;

    [AutoBind]
    public GameObject CharacterShowCollider01;

    [AutoBind]
    public GameObject CharacterShowCollider02;

    [AutoBind]
    public GameObject CharacterShowCollider03;

    [AutoBind]
    public GameObject CharacterShowCollider04;

    [AutoBind]
    public GameObject CharacterShowCollider05;

    [AutoBind]
    public MainSceneGameMoneySupplementController GameMoneySupplement;
    [AutoBind]
    public UIButton ButtonAddEnergy;
    [AutoBind]
    public UIButton ButtonAddStrength;

    GameObject _currSelectedCard = null;

    /// <summary>
    /// The five reward-effect fields match reward boxes 01 to 05 by slot. They stay null until a
    /// box is first shown, and ClearContext destroys and nulls them.
    /// </summary>
    GameObject RewardEffectCache01;

    GameObject RewardEffectCache02;

    GameObject RewardEffectCache03;

    GameObject RewardEffectCache04;

    GameObject RewardEffectCache05;

    /// <summary>
    /// One saved local position per talk bubble, by slot. UpdateCharacterColliderAndRewardPositions
    /// fills it and SetCharacterTalk reads it; a slot never filled stays at Vector3.zero.
    /// </summary>
    Vector3[] TalkTextLabelPositions = new Vector3[5];

    /// <summary>
    /// Set in Awake; ScreenScaleFactor reads its manualHeight, so screen-to-UI conversion needs
    /// Awake to have run first.
    /// </summary>
    private UIRoot uiroot;

    public event Action EventOnSettingsButtonClick;

    public event Action EventOnGuildButtonClick;

    public event Action EventOnPVPButtonClick;

    public event Action EventOnPlayerInfoButtonClick;

    public event Action EventOnGoldMoneyButtonClick;

    public event Action EventOnGameMoneyButtonClick;

    public event Action EventOnPVEExButtonClick;

    public event Action EventOnPVEButtonClick;

    public event Action EventOnPackageButtonClick;

    public event Action EventOnMallButtonClick;

    public event Action EventOnMailButtonClick;

    public event Action EventOnKongfuButtonClick;

    public event Action EventOnExplodeButtonClick;

    public event Action EventOnEquipmentButtonClick;

    public event Action EventOnDailyButtonClick;

    public event Action EventOnCharacterButtonClick;

    public event Action EventOnActivityButtonClick;

    public event Action EventOnFormationButtonClick;

    public event Action EventOnSignInyButtonClick;

    public event Action<Vector2> EventOnCharacterShowDrag;

    public event Action<bool> EventOnCharacterShowPress;

    public event Action<int> EventOnCharacterRewardButtonClick;

    public event Action EventOnFirstRechargeButtonClick;

    public event Action EventOnHandBookButtonClick;

    public event Action EventOnChatButtonClick;

    public event Action<int> EventOnCharacterClick;

    public event Action EventOnDaoChangButtonClick;

    public event Action EventOnOtherButtonClick;

    public event Action EventOnButtonAddEnergy;

    public event Action EventOnButtonAddStrength;

    void Awake()
    {
        // FindObjectOfType returns the first active UIRoot it finds, so the scale factor follows
        // whichever root that is.
        uiroot = GameObject.FindObjectOfType<UIRoot>();
        
        UIEventListener.Get(ActivityButton.gameObject).onClick += OnActivityButtonClick;
        UIEventListener.Get(CharacterButton.gameObject).onClick += OnCharacterButtonClick;
        UIEventListener.Get(LevelInfoPanel.gameObject).onClick += OnPlayerInfoButtonClick;
        UIEventListener.Get(GoldMoneyButton.gameObject).onClick += OnGoldMoneyButtonClick;
        UIEventListener.Get(GameMoneyButton.gameObject).onClick += OnGameMoneyButtonClick;
        UIEventListener.Get(DailyButton.gameObject).onClick += OnDailyButtonClick;
        UIEventListener.Get(EquipmentButton.gameObject).onClick += OnEquipmentButtonClick;
        UIEventListener.Get(ExplodeButton.gameObject).onClick += OnExplodeButtonClick;
        UIEventListener.Get(FriendButton.gameObject).onClick += OnFriendButtonClick;
        UIEventListener.Get(KongfuButton.gameObject).onClick += OnKongfuButtonClick;
        UIEventListener.Get(MailButton.gameObject).onClick += OnMailButtonClick;
        UIEventListener.Get(MallButton.gameObject).onClick += OnMallButtonClick;
        UIEventListener.Get(OnOffButton.gameObject).onClick += OnOnOffButtonClick;
        UIEventListener.Get(PackageButton.gameObject).onClick += OnPackageButtonClick;
        UIEventListener.Get(PVEButton.gameObject).onClick += OnPVEButtonClick;
        UIEventListener.Get(PVEExButton.gameObject).onClick += OnPVEExButtonClick;
        UIEventListener.Get(PVPButton.gameObject).onClick += OnPVPButtonClick;
        UIEventListener.Get(SetupButton.gameObject).onClick += OnSettingsButtonClick;
        // OtherButton opens the OtherButtonRoot panel, and a click on the root itself closes it
        // again.
        UIEventListener.Get(OtherButton).onClick += OnOtherButtonClick;
        UIEventListener.Get(OtherButtonRoot).onClick += OnOtherButtonRootClick;
        UIEventListener.Get(GuildButton.gameObject).onClick += OnGuildButtonClick;
        UIEventListener.Get(FormationButton).onClick += OnFormationButtonClick;
        UIEventListener.Get(SignInyButton.gameObject).onClick += OnSignInyButtonClick;
        UIEventListener.Get(FirstRechargeButton.gameObject).onClick += OnFirstRechargeButtonClick;
        UIEventListener.Get(HandBookButton.gameObject).onClick += OnHandBookButtonClick;
        UIEventListener.Get(ChatButton.gameObject).onClick += OnChatButtonClick;
        UIEventListener.Get(DaoChangButton).onClick += OnDaoChangButtonClick;
        UIEventListener.Get(CharacterReward01).onClick += OncharacterRewardButtonClick;
        UIEventListener.Get(CharacterReward02).onClick += OncharacterRewardButtonClick;
        UIEventListener.Get(CharacterReward03).onClick += OncharacterRewardButtonClick;
        UIEventListener.Get(CharacterReward04).onClick += OncharacterRewardButtonClick;
        UIEventListener.Get(CharacterReward05).onClick += OncharacterRewardButtonClick;
        UIEventListener.Get(CharacterShowCollider01).onClick += OnCharacterColliderClick;
        UIEventListener.Get(CharacterShowCollider02).onClick += OnCharacterColliderClick;
        UIEventListener.Get(CharacterShowCollider03).onClick += OnCharacterColliderClick;
        UIEventListener.Get(CharacterShowCollider04).onClick += OnCharacterColliderClick;
        UIEventListener.Get(CharacterShowCollider05).onClick += OnCharacterColliderClick;
        UIEventListener.Get(ButtonAddEnergy.gameObject).onClick += OnButtonAddEnergy;
        UIEventListener.Get(ButtonAddStrength.gameObject).onClick += OnButtonAddStrength;

        // Effects are built once at startup. The cache checks inside SetupEffect mean a second
        // call only resets transforms and adds no clones.
        SetupEffect();
    }

    /// <summary>
    /// Each effect clone is created only when its cache field is null, then has its local transform
    /// reset, so repeated calls leave one clone per spot. The 320 scale is applied to each clone.
    /// </summary>
    void SetupEffect()
    {
        if (FlowerEffectCache == null)
        {
            FlowerEffectCache = NGUITools.AddChild(Body, FlowerEffect);
        }
        FlowerEffectCache.transform.localScale = new Vector3(320f, 320f, 320f);
        FlowerEffectCache.transform.localEulerAngles = new Vector3(-90, 0, 0);
        FlowerEffectCache.transform.localPosition = new Vector3(232f, 154f, 0f);

        if (StarEffectCache == null)
        {
            // The star is parented to the label's parent, so it sits beside the label and is not
            // moved by the label's own transform.
            StarEffectCache = NGUITools.AddChild(GoldMoneyLabel.transform.parent.gameObject, StarEffect);//GoldMoneyLabel
        }
        StarEffectCache.transform.localPosition = new Vector3(-3.7f, 3.7f, -43f);
        StarEffectCache.transform.localEulerAngles = Vector3.zero;
        StarEffectCache.transform.localScale = new Vector3(320, 320f, 320f);

        if (VIPStarEffectCache == null)
        {
            VIPStarEffectCache = NGUITools.AddChild(VIPNumLabel.transform.parent.gameObject, StarEffect);
        }
        VIPStarEffectCache.transform.localPosition = new Vector3(12f, 2.7f, -43f);
        VIPStarEffectCache.transform.localEulerAngles = Vector3.zero;
        VIPStarEffectCache.transform.localScale = new Vector3(320, 320f, 320f);

        if (FirstRechargeButtonEffectCache == null)
        {
            // Parented to the button, so SetFirstRechargeButtonValid hides this effect along with
            // the button.
            FirstRechargeButtonEffectCache = NGUITools.AddChild(FirstRechargeButton.gameObject, StarEffect);
        }
        FirstRechargeButtonEffectCache.transform.localPosition = new Vector3(0f, 0f, 0f);
        FirstRechargeButtonEffectCache.transform.localEulerAngles = Vector3.zero;
        FirstRechargeButtonEffectCache.transform.localScale = new Vector3(320, 320f, 320f);
    }

    public void SetLevel(int level)
    {
        LevelLable.text = level.ToString();
    }

    public void SetBJName(string name)
    {
        BJNameLable.text = name;
    }

    /// <summary>
    /// Fills the bar with curr/max. For example, 30 of 120 gives 0.25 and the text "30/120". With
    /// max 0 the float division gives infinity, or NaN when curr is also 0, rather than throwing.
    /// </summary>
    public void SetExp(int curr, int max)
    {
        ExpProgressBar.value = curr / (float)max;
        ExpValueLabel.text = string.Format("{0}/{1}", curr.ToString(), max.ToString());
    }

    public void SetMoney(int gameMoney, int goldMoney)
    {
        GameMoneyLabel.text = gameMoney.ToString();
        GoldMoneyLabel.text = goldMoney.ToString();
    }

    public void SetStrangth(int curr, int max)
    {
        EnergyValueLabel.text = string.Format("{0}/{1}", curr.ToString(), max.ToString());
    }

    public void SetEnergy(int curr, int max)
    {
        StrangthValueLabel.text = string.Format("{0}/{1}", curr.ToString(), max.ToString());
    }

    public void SetFightPower(int value)
    {
        FightPowerValueLabel.text = value.ToString();
    }

    /// <summary>
    /// posVec holds screen-pixel positions, one per visible character, in slot order; it must have
    /// at most five entries because the lists below have five. Slots past its length are hidden.
    /// </summary>
    public void UpdateCharacterColliderAndRewardPositions(Vector3[] posVec)
    {
        List<GameObject> Cvec = new List<GameObject> { CharacterShowCollider01, CharacterShowCollider02, CharacterShowCollider03, CharacterShowCollider04, CharacterShowCollider05 };
        List<GameObject> rVec = new List<GameObject> { CharacterReward01, CharacterReward02, CharacterReward03, CharacterReward04, CharacterReward05 };
        // Per-slot offsets of each reward box from its character, in UI units.
        Vector2[] rewardPosVec = new Vector2[] { new Vector2(-80, 140), new Vector2(-70, 140), new Vector2(70, 140), new Vector2(65, 140), new Vector2(-60, 140) };
        List<GameObject> talkVec = new List<GameObject> { CharacterTalkText01, CharacterTalkText02, CharacterTalkText03, CharacterTalkText04, CharacterTalkText05 };
        // Per-slot offsets of each talk bubble from its character, in UI units.
        Vector2[] talkPosVec = new Vector2[] { new Vector2(-40, 167), new Vector2(10, 167), new Vector2(0, 160), new Vector2(-40, 165), new Vector2(28, 168) };
        for (int i = 0; i < posVec.Length; i++)
        {
            // Bubbles start hidden here; only SetCharacterTalk shows one.
            NGUITools.SetActive(Cvec[i].gameObject, true);
            NGUITools.SetActive(talkVec[i], false);
            // Shifts the origin to screen centre, then scales into UI units. With a 1920x1080
            // screen and manualHeight 720 (factor 0.667), pixel (1440, 270) becomes (320, -180).
            var loc = new Vector3((posVec[i].x - Screen.width / 2f) * ScreenScaleFactor, (posVec[i].y - Screen.height / 2f) * ScreenScaleFactor, 0);//转换成NGUI坐标
            // Continuing that example, the collider lands at (320, -80).
            Cvec[i].transform.localPosition = new Vector3(loc.x, loc.y + 100f, 0);//控件纠偏
            rVec[i].transform.localPosition = new Vector3(loc.x + rewardPosVec[i].x, loc.y + rewardPosVec[i].y, 0);//更新小人上箱子的位置
            TweenPosition tweenPosition = rVec[i].GetComponent<TweenPosition>();
            // The box bob tween runs from its resting spot to 10 units above it. For slot 0 in the
            // example: from (240, -40) to (240, -30).
            tweenPosition.from = new Vector3(loc.x + rewardPosVec[i].x, loc.y + rewardPosVec[i].y, 0);
            tweenPosition.to = new Vector3(loc.x + rewardPosVec[i].x, loc.y + rewardPosVec[i].y + 10, 0);
            talkVec[i].transform.localPosition = new Vector3(loc.x + talkPosVec[i].x, loc.y + talkPosVec[i].y, 0);//更新小人文字的位置
            TalkTextLabelPositions[i] = talkVec[i].transform.localPosition;//保存一份文字的位置
        }
        // Hides the colliders and bubbles of unused slots; with three positions, slots 3 and 4 are
        // turned off.
        for (int i = posVec.Length; i < Cvec.Count; i++)
        {
            NGUITools.SetActive(Cvec[i].gameObject, false);
            NGUITools.SetActive(talkVec[i], false);
        }
    }

    /// <summary>
    /// states lists the slot indices whose reward box should show, and every slot not listed is
    /// hidden. For example, {0, 2} shows boxes 01 and 03. Duplicates or indices outside 0 to 4
    /// change nothing.
    /// </summary>
    public void UpdateCharacterRewardItemStates(List<int> states)
    {
        List<GameObject> rVec = new List<GameObject> { CharacterReward01, CharacterReward02, CharacterReward03, CharacterReward04, CharacterReward05 };
        // This list holds the field values, not the fields. A clone assigned into it must be
        // copied back to its field, which the switch below does.
        List<GameObject> rEffect = new List<GameObject> { RewardEffectCache01, RewardEffectCache02, RewardEffectCache03, RewardEffectCache04, RewardEffectCache05 };

        for (int i = 0; i < rVec.Count; i++)
        {
            bool isState = states.Contains(i);
            NGUITools.SetActive(rVec[i], isState);
            if (isState)
            {
                // The effect is cloned only on the first showing of a slot. Later calls reuse it
                // until ClearContext destroys it.
                if (rEffect[i] == null)
                {
                    var parentGo = rVec[i].transform.FindChild("RewardIcon").gameObject;
                    rEffect[i] = NGUITools.AddChild(parentGo, RewardEffect);
                    rEffect[i].transform.localPosition = Vector3.zero;
                    rEffect[i].transform.localScale = Vector3.one;
                }
                switch (i)
                {
                    case 0: RewardEffectCache01 = rEffect[i]; break;
                    case 1: RewardEffectCache02 = rEffect[i]; break;
                    case 2: RewardEffectCache03 = rEffect[i]; break;
                    case 3: RewardEffectCache04 = rEffect[i]; break;
                    case 4: RewardEffectCache05 = rEffect[i]; break;
                }

                // The box is captured in a local so the delayed lambda keeps this slot's object
                // instead of reading rVec later.
                var itemCache = rVec[i];
                // 经检查发现小人上箱子的动画会影响箱子translate的效果，所以需要在箱子动画完成2帧之后才播放
                ExcuteNextUpdate(() => { itemCache.GetComponent<PlayTweenEffect>().Resume(); }, 2);
            }
        }
    }

    public void ActiveRewardTip(int index)
    {
        Debug.LogError("ActiveRewardTip not implement");
    }

    /// <summary>
    /// idx -1 hides all five reward boxes. An idx from 0 to 4 hides only that box, and 5 or more
    /// does nothing.
    /// </summary>
    public void HideRewardButtons(int idx)
    {
        List<GameObject> rVec = new List<GameObject> { CharacterReward01, CharacterReward02, CharacterReward03, CharacterReward04, CharacterReward05 };
        if (idx == -1)
        {
            foreach (var i in rVec)
            {
                NGUITools.SetActive(i, false);
            }
        }
        else if (idx < rVec.Count)
        {
            NGUITools.SetActive(rVec[idx], false);
        }
    }
    public void HideRewardTip()
    {
    }

    public void SetVIPLevel(int vipLevel)
    {
        VIPNumLabel.text = vipLevel.ToString();
    }

    /// <summary>
    /// Resets the scrolling title to its start, sets the text, and restarts its position tween from
    /// the beginning. It returns the label width divided by 50 plus 11.04, so a width of 500 gives
    /// 21.04.
    /// </summary>
    public float SetTitleAdvertiseText(string str)
    {
        TitleAdvertiseText.transform.localPosition = Vector3.zero;
        TitleAdvertiseText.text = str;
        // The width is read after the new text is assigned, so the returned value tracks this
        // string's length.
        float width = TitleAdvertiseText.localSize.x;
        if (twennPosition == null)
        {
            twennPosition = TitleAdvertiseText.GetComponent<TweenPosition>();
        }
        twennPosition.ResetToBeginning();
        twennPosition.PlayForward();
        return width / 50 + 11.04f;
    }
    /// <summary>
    /// idx must be 0 to 4. The bubble starts from the position stored by
    /// UpdateCharacterColliderAndRewardPositions, so it sits at the local origin if that method
    /// never ran for the slot.
    /// </summary>
    public void SetCharacterTalk(int idx, string strTxt, float characterTalkTime)
    {
        List<GameObject> talkVec = new List<GameObject> { CharacterTalkText01, CharacterTalkText02, CharacterTalkText03, CharacterTalkText04, CharacterTalkText05 };
        // 设置内容、显示
        NGUITools.SetActive(talkVec[idx], true);
        // The text is written only when a child UILabel exists. The bubble is shown either way.
        var talkLabel = talkVec[idx].GetComponentInChildren<UILabel>();
        if (talkLabel != null)
        {
            talkLabel.text = strTxt;
        }
        // 根据设置好的位置，更新播放位移动画
        talkVec[idx].gameObject.transform.localPosition = TalkTextLabelPositions[idx];
        TweenPosition tweenPosition = talkVec[idx].GetComponent<TweenPosition>();
        if (tweenPosition != null)
        {
            tweenPosition.from = TalkTextLabelPositions[idx];
            // Like the reward boxes, the bubble floats 10 units up from its stored position.
            tweenPosition.to = new Vector3(TalkTextLabelPositions[idx].x, TalkTextLabelPositions[idx].y + 10, 0);
        }
        // 播放存活和死亡动画
        talkVec[idx].GetComponent<PlayTweenEffect>().Resume();
        // Cancels any hide timer left from an earlier talk, so the newest call sets when bubbles
        // disappear. It also stops any other coroutine running on this component.
        StopAllCoroutines();
        // Unity cannot start a coroutine on an inactive object. When the HUD is inactive, the
        // bubble stays shown until HideCharacterTalkText is called.
        if (gameObject.activeInHierarchy)
            StartCoroutine(DelayHideTalk(characterTalkTime));
    }

    /// <summary>
    /// Waits the given seconds and then hides all five bubbles, not only the one that was talking.
    /// </summary>
    IEnumerator DelayHideTalk(float characterTalkTime)
    {
        yield return new WaitForSeconds(characterTalkTime);
        HideCharacterTalkText();
    }

    public void HideCharacterTalkText()
    {
        List<GameObject> talkVec = new List<GameObject> { CharacterTalkText01, CharacterTalkText02, CharacterTalkText03, CharacterTalkText04, CharacterTalkText05 };
        foreach (var i in talkVec)
        {
            NGUITools.SetActive(i, false);
        }
    }

    /// <summary>
    /// The button and its label are toggled together. The star effect is the button's child, so it
    /// follows as well.
    /// </summary>
    public void SetFirstRechargeButtonValid(bool isValid)
    {
        FirstRechargeButton.gameObject.SetActive(isValid);
        FirstRechargeLabel.gameObject.SetActive(isValid);
    }

    public void SetDaoChangButtonValid(bool isValid)
    {
        DaoChangButton.SetActive(isValid);
    }

    /// <summary>
    /// Exactly one of the two labels is visible: ApplyLabel when IsApplication is true, MatchLabel
    /// otherwise. The new-event tag is set on its own. Each child is looked up by name on every
    /// call.
    /// </summary>
    public void SetDaoChangButtonState(bool IsApplication, bool needShowEventTag)
    {
        var ApplyShowGo = DaoChangButton.transform.FindChild("ApplyLabel").gameObject;
        var MatchShowGo = DaoChangButton.transform.FindChild("MatchLabel").gameObject;
        var NewEventTag = DaoChangButton.transform.FindChild("DaoChangButtonNewEventTag").gameObject;
        ApplyShowGo.SetActive(IsApplication);
        MatchShowGo.SetActive(!IsApplication);
        NewEventTag.SetActive(needShowEventTag);
    }
    
    /// <summary>
    /// Nulls every public event so handlers from the previous context stop firing. The
    /// UIEventListener hooks from Awake stay in place and find no subscribers.
    /// </summary>
    public override void ClearContext()
    {
        EventOnSettingsButtonClick = null;
        EventOnGuildButtonClick = null;
        EventOnPVPButtonClick = null;
        EventOnPVEExButtonClick = null;
        EventOnPVEButtonClick = null;
        EventOnPackageButtonClick = null;
        EventOnMallButtonClick = null;
        EventOnMailButtonClick = null;
        EventOnKongfuButtonClick = null;
        EventOnExplodeButtonClick = null;
        EventOnEquipmentButtonClick = null;
        EventOnDailyButtonClick = null;
        EventOnCharacterButtonClick = null;
        EventOnActivityButtonClick = null;
        EventOnFormationButtonClick = null;
        EventOnSignInyButtonClick = null;

        EventOnCharacterShowDrag = null;
        EventOnCharacterShowPress = null;
        EventOnPlayerInfoButtonClick = null;
        EventOnGoldMoneyButtonClick = null;
        EventOnFirstRechargeButtonClick = null;
        EventOnDaoChangButtonClick = null;
        EventOnOtherButtonClick = null;
        EventOnGameMoneyButtonClick = null;
        EventOnCharacterRewardButtonClick = null;
        EventOnHandBookButtonClick = null;
        EventOnChatButtonClick = null;
        EventOnCharacterClick = null;
		EventOnButtonAddEnergy = null;
		EventOnButtonAddStrength = null;

        // Destroying the reward effects and nulling their fields lets
        // UpdateCharacterRewardItemStates clone fresh ones the next time a box is shown.
        if (RewardEffectCache01!=null)
        {
            UnityEngine.Object.Destroy(RewardEffectCache01);
            RewardEffectCache01 = null;
        }
        if (RewardEffectCache02 != null)
        {
            UnityEngine.Object.Destroy(RewardEffectCache02);
            RewardEffectCache02 = null;
        }
        if (RewardEffectCache03 != null)
        {
            UnityEngine.Object.Destroy(RewardEffectCache03);
            RewardEffectCache03 = null;
        }
        if (RewardEffectCache04 != null)
        {
            UnityEngine.Object.Destroy(RewardEffectCache04);
            RewardEffectCache04 = null;
        }
        if (RewardEffectCache05 != null)
        {
            UnityEngine.Object.Destroy(RewardEffectCache05);
            RewardEffectCache05 = null;
        }
    }

    /// <summary>
    /// Closes the OtherButtonRoot panel before raising the event, so the panel is already hidden
    /// when the settings listener runs.
    /// </summary>
    void OnSettingsButtonClick(GameObject go)
    {
        NGUITools.SetActive(OtherButtonRoot, false);

        if (EventOnSettingsButtonClick != null)
        {
            EventOnSettingsButtonClick();
        }
    }

    /// <summary>
    /// Opens the panel and replays its scale tween from the start on each click. The TweenScale is
    /// enabled first in case it had stopped after a previous play.
    /// </summary>
    void OnOtherButtonClick(GameObject go)
    {
        NGUITools.SetActive(OtherButtonRoot, true);

        TweenScale s = OtherButtonRoot.GetComponent<TweenScale>();

        if (s != null)
        {
            s.enabled = true;
            s.ResetToBeginning();
        }


        if (EventOnOtherButtonClick != null)
        {
            EventOnOtherButtonClick();
        }
    }

    void OnOtherButtonRootClick(GameObject go)
    {
        NGUITools.SetActive(OtherButtonRoot, false);
    }

    void OnGuildButtonClick(GameObject go)
    {
        if (EventOnGuildButtonClick != null)
        {
            EventOnGuildButtonClick();
        }
    }

    void OnPVPButtonClick(GameObject go)
    {
        if (EventOnPVPButtonClick != null)
        {
            EventOnPVPButtonClick();
        }
    }

    void OnPVEExButtonClick(GameObject go)
    {
        if (EventOnPVEExButtonClick != null)
        {
            EventOnPVEExButtonClick();
        }
    }

    void OnPVEButtonClick(GameObject go)
    {
        if (EventOnPVEButtonClick != null)
        {
            EventOnPVEButtonClick();
        }
    }

    void OnPackageButtonClick(GameObject go)
    {
        if (EventOnPackageButtonClick != null)
        {
            EventOnPackageButtonClick();
        }
    }

    void OnOnOffButtonClick(GameObject go)
    {
    }

    void OnMallButtonClick(GameObject go)
    {
        if (EventOnMallButtonClick != null)
        {
            EventOnMallButtonClick();
        }
    }

    void OnMailButtonClick(GameObject go)
    {
        if (EventOnMailButtonClick != null)
        {
            EventOnMailButtonClick();
        }
    }

    void OnKongfuButtonClick(GameObject go)
    {
        if (EventOnKongfuButtonClick != null)
        {
            EventOnKongfuButtonClick();
        }
    }

    void OnFriendButtonClick(GameObject go)
    {

        if (EventOnSettingsButtonClick != null)
        {
            EventOnSettingsButtonClick();
        }
    }

    void OnExplodeButtonClick(GameObject go)
    {
        if (EventOnExplodeButtonClick != null)
        {
            EventOnExplodeButtonClick();
        }
    }

    void OnEquipmentButtonClick(GameObject go)
    {
        if (EventOnEquipmentButtonClick != null)
        {
            EventOnEquipmentButtonClick();
        }
    }

    void OnDailyButtonClick(GameObject go)
    {
        if (EventOnDailyButtonClick != null)
        {
            EventOnDailyButtonClick();
        }
    }

    void OnCharacterButtonClick(GameObject go)
    {
        if (EventOnCharacterButtonClick != null)
        {
            EventOnCharacterButtonClick();
        }
    }

    void OnPlayerInfoButtonClick(GameObject go)
    {
        if (EventOnPlayerInfoButtonClick != null)
        {
            EventOnPlayerInfoButtonClick();
        }
    }

    void OnGoldMoneyButtonClick(GameObject go)
    {
        if (EventOnGoldMoneyButtonClick != null)
        {
            EventOnGoldMoneyButtonClick();
        }
    }

    void OnGameMoneyButtonClick(GameObject go)
    {
        if (EventOnGameMoneyButtonClick != null)
        {
            EventOnGameMoneyButtonClick();
        }
    }

    void OnActivityButtonClick(GameObject go)
    {
        if (EventOnActivityButtonClick != null)
        {
            EventOnActivityButtonClick();
        }
    }

    void OnFormationButtonClick(GameObject go)
    {
        if (EventOnFormationButtonClick != null)
        {
            EventOnFormationButtonClick();
        }
    }

    /// <summary>
    /// Maps the clicked collider to its slot index 0 to 4. Nothing is raised when there is no
    /// subscriber or the sender matches no collider.
    /// </summary>
    void OnCharacterColliderClick(GameObject go)
    {
        if (EventOnCharacterClick != null)
        {
            if (go == CharacterShowCollider01.gameObject)
            {
                EventOnCharacterClick(0);
            }
            if (go == CharacterShowCollider02.gameObject)
            {
                EventOnCharacterClick(1);
            }
            if (go == CharacterShowCollider03.gameObject)
            {
                EventOnCharacterClick(2);
            }
            if (go == CharacterShowCollider04.gameObject)
            {
                EventOnCharacterClick(3);
            }
            if (go == CharacterShowCollider05.gameObject)
            {
                EventOnCharacterClick(4);
            }
        }
    }

    void OnSignInyButtonClick(GameObject go)
    {
        if (EventOnSignInyButtonClick != null)
        {
            EventOnSignInyButtonClick();
        }
    }

    void OnCharacterShowDrag(GameObject go, Vector2 delta)
    {
        if (EventOnCharacterShowDrag != null)
        {
            EventOnCharacterShowDrag(delta);
        }
    }

    void OnCharacterShowPress(GameObject go, bool isPress)
    {
        if (EventOnCharacterShowPress != null)
        {
            EventOnCharacterShowPress(isPress);
        }
    }

    /// <summary>
    /// Maps the clicked box to slot 0 to 4. The event is still raised with -1 if the sender matches
    /// no box.
    /// </summary>
    void OncharacterRewardButtonClick(GameObject go)
    {
        int index = -1;

        if (go == CharacterReward01)
        {
            index = 0;
        }
        else if (go == CharacterReward02)
        {
            index = 1;
        }
        else if (go == CharacterReward03)
        {
            index = 2;
        }
        else if (go == CharacterReward04)
        {
            index = 3;
        }
        else if (go == CharacterReward05)
        {
            index = 4;
        }

        if (EventOnCharacterRewardButtonClick != null)
        {
            EventOnCharacterRewardButtonClick(index);
        }
    }

    void OnFirstRechargeButtonClick(GameObject go)
    {
        if (EventOnFirstRechargeButtonClick != null)
        {
            EventOnFirstRechargeButtonClick();
        }
    }

    /// <summary>
    /// Like the settings handler, it hides the OtherButtonRoot panel first.
    /// </summary>
    void OnHandBookButtonClick(GameObject go)
    {
        NGUITools.SetActive(OtherButtonRoot, false);

        if (EventOnHandBookButtonClick != null)
        {
            EventOnHandBookButtonClick();
        }
    }

    void OnChatButtonClick(GameObject go)
    {
        if (EventOnChatButtonClick != null)
        {
            EventOnChatButtonClick();
        }
    }

    void OnDaoChangButtonClick(GameObject go)
    {
        if (EventOnDaoChangButtonClick != null)
        {
            EventOnDaoChangButtonClick();
        }
    }

    void OnButtonAddEnergy(GameObject go)
    {
        if (EventOnButtonAddEnergy != null)
        {
            EventOnButtonAddEnergy();
        }
    }

    void OnButtonAddStrength(GameObject go)
    {
        if (EventOnButtonAddStrength != null)
        {
            EventOnButtonAddStrength();
        }
    }

    /// <summary>
    /// 屏幕缩放系数，由于UILable宽度会根据文字长度自动缩放，当设置panel text 后，需要乘于这个这个缩放系数
    /// </summary>
    public float ScreenScaleFactor
    {
        get
        {
            return (uiroot.manualHeight * 1.0f) / Screen.height;
        }
    }
}
