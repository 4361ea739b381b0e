/*
 * Plays a card-draw reveal animation and then hands over to a one-card or ten-card result screen.
 * Either InitGachaCutScene overload stores the drawn cards and sprite lookups and starts phase
 * one. When phase one's scale tween finishes, OnFirstResumeTweenFinished starts phase two and a
 * delayed hint. A wide enough horizontal drag on the phase-two object starts phase three, and
 * timed coroutines then bring in the card panel and hero introduction. A click on the card
 * collider ends the scene in either mode; in a ten draw each panel fade also advances to the next
 * card until all are shown. Ending hides the scene, shows the matching result screen and raises
 * EventOnCutSceneEnd.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.ClientLogicData;
using System;
using Quaterex.ProjectM.Core;

/// <summary>
/// 商城界面动画控制器
/// </summary>
public class MallUICutSceneController : UIControllerBase
{
    /// <summary>
    /// Minimum absolute horizontal delta of a single drag event on the phase-two object that
    /// triggers the cut. It is checked per event, not summed over a gesture.
    /// </summary>
    private const float CUTTIPS_THRESHHOLD = 50f;//开始提示阈值

    #region 相关变量

    [AutoBind("CutSceneRoot/ResumeA")]
    public GameObject ResumeA; //水晶球升起动画

    [AutoBind("CutSceneRoot/ResumeB")]
    public GameObject ResumeB; //水晶球左右抖动动画

    [AutoBind("CutSceneRoot/ResumeC")]
    public GameObject ResumeC; //水晶球旋转，水点动画

    [AutoBind("CutSceneRoot/AdvancedResumeA")]
    public GameObject AdvancedResumeA; //魔方水面分开动画

    [AutoBind("CutSceneRoot/AdvancedResumeB")]
    public GameObject AdvancedResumeB; //魔方转动

    [AutoBind("CutSceneRoot/AdvancedResumeC")]
    public GameObject AdvancedResumeC; //魔方消失，水面平静

    [AutoBind("CutSceneRoot/CardPanel-Copper")]
    public GameObject CardPanelCopper; //铜卡UI动画

    [AutoBind]
    public GameObject CardPanelCollider; //卡牌碰撞
    [AutoBind("CutSceneRoot/CardPanel-Silver")]
    public GameObject CardPanelSilver; //银卡UI动画
    [AutoBind("CutSceneRoot/CardPanel-Gold")]
    public GameObject CardPanelGold; //金卡UI动画

    [AutoBind("CutSceneRoot/HeroIntroduce")]
    public GameObject HeroIntroduceGroup; //英雄介绍

    [AutoBind("CutSceneRoot/HeroIntroduce/Character-Copper")]
    public GameObject CharacterCopper; //铜卡人物

    [AutoBind("CutSceneRoot/HeroIntroduce/Character-Silver")]
    public GameObject CharacterSilver; //银卡人物

    [AutoBind("CutSceneRoot/HeroIntroduce/Character-Gold")]
    public GameObject CharacterGold; //金卡人物

    [AutoBind("CutSceneRoot/HeroIntroduce/Level/Star01")]
    public GameObject levelStar01;
    [AutoBind("CutSceneRoot/HeroIntroduce/Level/Star02")]
    public GameObject levelStar02;
    [AutoBind("CutSceneRoot/HeroIntroduce/Level/Star03")]
    public GameObject levelStar03;
    [AutoBind("CutSceneRoot/HeroIntroduce/Level/Star04")]
    public GameObject levelStar04;

    [AutoBind("CutSceneRoot/HeroIntroduce/Name/NameLabel")]
    public UILabel characterName; //名称

    [AutoBind("CutSceneRoot/CutTips")]
    public GameObject CutTipsGroup; //切卡提示

    [AutoBind("CutSceneRoot/HintsLabel")]
    public GameObject HintsLabel; //切卡提示

    [AutoBind("Assets/ArtistAssets/Effects/UI/5330_Light01-Copper.prefab", BindRange.InProject), UnbindDependenceAttribute]
    public GameObject LightCopperPrefab;
    /// <summary>
    /// Created from LightCopperPrefab on first use and kept for later draws; HideCutScene only
    /// clears and stops it. The silver and gold fields below work the same way.
    /// </summary>
    private ParticleSystem LightCopper; //铜卡动画

    [AutoBind("Assets/ArtistAssets/Effects/UI/5320_Light01-Silver.prefab", BindRange.InProject), UnbindDependenceAttribute]
    public GameObject LightSilverPrefab;
    private ParticleSystem LightSilver; //银卡动画

    [AutoBind("Assets/ArtistAssets/Effects/UI/5300_Light01-Gold.prefab", BindRange.InProject), UnbindDependenceAttribute]
    public GameObject LightGoldPrefab;
    private ParticleSystem LightGold; //金卡动画

    [AutoBind("CutSceneRoot")]
    public GameObject cutSceneRoot;
    [AutoBind("TenGachaGet")]
    public GameObject TenGachaGetCtrl;
    [AutoBind("OneGachaGet")]
    public MallOneGetUIController OneGachaGetCtrl;
    [AutoBind]
    public MallTenGetUIController CardSprite1;
    [AutoBind]
    public MallTenGetUIController CardSprite2;
    [AutoBind]
    public MallTenGetUIController CardSprite3;
    [AutoBind]
    public MallTenGetUIController CardSprite4;
    [AutoBind]
    public MallTenGetUIController CardSprite5;
    [AutoBind]
    public MallTenGetUIController CardSprite6;
    [AutoBind]
    public MallTenGetUIController CardSprite7;
    [AutoBind]
    public MallTenGetUIController CardSprite8;
    [AutoBind]
    public MallTenGetUIController CardSprite9;
    [AutoBind]
    public MallTenGetUIController CardSprite10;
    [AutoBind("TenGachaGet/SpriteWhiteMask")]
    public GameObject TenGachaWhiteMask; //十连抽获卡白色遮罩

    /// <summary>
    /// Backing list for TenGetList. It is filled only while empty, so the ten slots are added once,
    /// in order CardSprite1 to CardSprite10.
    /// </summary>
    private List<MallTenGetUIController> _tenGetList = new List<MallTenGetUIController>();
    List<MallTenGetUIController> TenGetList
    {
        get
        {
            if (_tenGetList.Count == 0)
            {
                _tenGetList.Add(CardSprite1);
                _tenGetList.Add(CardSprite2);
                _tenGetList.Add(CardSprite3);
                _tenGetList.Add(CardSprite4);
                _tenGetList.Add(CardSprite5);
                _tenGetList.Add(CardSprite6);
                _tenGetList.Add(CardSprite7);
                _tenGetList.Add(CardSprite8);
                _tenGetList.Add(CardSprite9);
                _tenGetList.Add(CardSprite10);
            }
            return _tenGetList;
        }
    }

    /// <summary>
    /// The phase object (A, B or C stage) currently shown. Each phase handler hides it before
    /// choosing the next, and HideThirdResumeWithDelay hides whatever it holds when its timer runs
    /// out.
    /// </summary>
    private GameObject CurrActiveGameObject; //当前激活的game object
    /// <summary>
    /// Particle system of the current phase object, cleared and stopped when that phase is cut or
    /// hidden.
    /// </summary>
    private ParticleSystem CurrParticleObject; //当前粒子特效

    /// <summary>
    /// Cards of the current draw: one entry for a single draw, and for a ten draw ShowTenGachaGet
    /// reads indexes 0 to 9.
    /// </summary>
    List<ClientCardInfo> cardInfoList = new List<ClientCardInfo>();
    /// <summary>
    /// Sprite lookups keyed by atlas path. Card panels and result screens build a SpriteInfo from a
    /// resource name only to get its atlasPath, then read the real sprite from here.
    /// </summary>
    Dictionary<string, SpriteInfo> spriteInfoDic = new Dictionary<string, SpriteInfo>();
    /// <summary>
    /// Chooses between the single-draw and ten-draw paths in every phase handler and in
    /// OnCutSceneEnd.
    /// </summary>
    [HideInInspector]
    GachaOperationType GachaOPType { get; set; }

    [HideInInspector]
    public GachaType GCType { get; private set; }

    /// <summary>
    /// Count of cards already introduced, which is also the index of the next card to show;
    /// OnCardPanelTweenFinished compares it with cardInfoList.Count.
    /// </summary>
    private int currentCardIndex = 0; //当前显示的卡牌索引
    /// <summary>
    /// Filled in Start in the order Star04, Star03, Star02, Star01, so index 0 is Star04.
    /// </summary>
    private List<GameObject> levelStars = new List<GameObject>();

    [AutoBind("TenGachaGet/BodyRoot/ConfirmButton")]
    public UIButton TenGetConfirmButton;
    [AutoBind("OneGachaGet/BodyRoot/ConfirmButton")]
    public UIButton OneGetConfirmButton;
    [AutoBind("OneGachaGet/BodyRoot/AgainButton")]
    public UIButton OneGetAgainButton;

    #endregion

    #region event definition & callback implementation

    /// <summary>
    /// Raised from the matching button click handlers below; ClearContext removes all subscribers.
    /// </summary>
    [HideInInspector]
    public event System.Action EventOnTenGetConfirmButtonClick;
    [HideInInspector]
    public event System.Action EventOnOneGetConfirmButtonClick;
    [HideInInspector]
    public event System.Action EventOnOneGetAgainButtonClick;
    [HideInInspector]
    public event System.Action EventOnCutSceneEnd;
    #endregion

    #region 元件行为

    /// <summary>
    /// 爆卡动画初始化函数
    /// </summary>
    /// <param name="_gcType">爆卡类型</param>
    /// <param name="_cardInfo">卡牌信息</param>
    public void InitGachaCutScene(GachaType _gcType, ClientCardInfo _cardInfo, SpriteInfo _normalSpriteInfo, SpriteInfo _cardSpriteInfo)
    {
        // Recorded first, because the later phase handlers branch on it.
        GachaOPType = GachaOperationType.OneGacha;

        //切换到当前类型的爆卡
        GCType = _gcType;
        cardInfoList.Clear();
        cardInfoList.Add(_cardInfo);

        // The entry for the normal picture is written second, so if both SpriteInfo values share
        // an atlasPath, the normal one is kept. The dictionary is not cleared here, so entries
        // from earlier draws stay.
        spriteInfoDic[_cardSpriteInfo.atlasPath] = _cardSpriteInfo;
        spriteInfoDic[_normalSpriteInfo.atlasPath] = _normalSpriteInfo;

        //先把当前爆卡退出
        NGUITools.SetActive(cutSceneRoot, true);
        // Hides result screens left from an earlier draw before the new cut scene plays.
        NGUITools.SetActive(OneGachaGetCtrl.gameObject, false);
        NGUITools.SetActive(TenGachaGetCtrl, false);

        CurrActiveGameObject = null;
        // Common and Rare share the first stage; SuperRare uses the advanced stage.
        switch (GCType)
        {
            case GachaType.Common:
            case GachaType.Rare:
                CurrActiveGameObject = ResumeA;
                break;
            case GachaType.SuperRare:
                CurrActiveGameObject = AdvancedResumeA;
                break;
        }

        NGUITools.SetActive(CurrActiveGameObject, true);

        // The phase-one object must carry a TweenScale. Its finish calls OnFirstResumeTweenFinished.
        TweenScale ts_resumeActive = CurrActiveGameObject.GetComponent<TweenScale>();
        // Rewinding before enabling makes the tween play again from its start, even though it has
        // already run in an earlier draw.
        ts_resumeActive.ResetToBeginning();
        ts_resumeActive.enabled = true;

        // Restarts card progression at the first card.
        currentCardIndex = 0;
    }

    /// <summary>
    /// 十连抽爆卡动画初始化函数
    /// </summary>
    /// <param name="_cardInfoList">卡牌信息列表</param>
    /// <param name="_spriteInfoDic">精灵信息</param>
    public void InitGachaCutScene(List<ClientCardInfo> _cardInfoList, Dictionary<string, SpriteInfo> _spriteInfoDic)
    {
        // A ten draw always uses the advanced stages, whatever GCType holds from an earlier single
        // draw.
        GachaOPType = GachaOperationType.TenGacha;

        cardInfoList.Clear();
        foreach (var cardInfo in _cardInfoList)
        {
            cardInfoList.Add(cardInfo);
        }

        // Unlike the single-draw overload, this replaces the whole lookup table with the caller's
        // entries.
        spriteInfoDic.Clear();
        foreach (var sprInfo in _spriteInfoDic)
        {
            spriteInfoDic[sprInfo.Key] = sprInfo.Value;
        }

        //先把当前爆卡退出
        NGUITools.SetActive(cutSceneRoot, true);
        NGUITools.SetActive(OneGachaGetCtrl.gameObject, false);
        NGUITools.SetActive(TenGachaGetCtrl, false);

        CurrActiveGameObject = AdvancedResumeA;

        NGUITools.SetActive(CurrActiveGameObject, true);

        TweenScale ts_resumeActive = CurrActiveGameObject.GetComponent<TweenScale>();
        ts_resumeActive.ResetToBeginning();
        ts_resumeActive.enabled = true;

        currentCardIndex = 0;
    }

    /// <summary>
    /// 第一阶段动画结束回调函数
    /// </summary>
    public void OnFirstResumeTweenFinished()
    {
        // Hides the phase-one object whose tween just finished; Start registers this method on the
        // TweenScale of both phase-one objects.
        NGUITools.SetActive(CurrActiveGameObject, false);
        CurrActiveGameObject = null;

        //播放第二阶段动画
        if (GachaOPType == GachaOperationType.OneGacha)
        {
            switch (GCType)
            {
                case GachaType.Common:
                case GachaType.Rare:
                    NGUITools.SetActive(ResumeA, false);
                    CurrActiveGameObject = ResumeB;
                    break;

                case GachaType.SuperRare:
                    NGUITools.SetActive(AdvancedResumeA, false);
                    CurrActiveGameObject = AdvancedResumeB;
                    break;
            }
        }
        else
        {
            NGUITools.SetActive(AdvancedResumeA, false);
            CurrActiveGameObject = AdvancedResumeB;
        }

        NGUITools.SetActive(CurrActiveGameObject, true);

        // The phase-two object is expected to carry a TweenPosition and a child ParticleSystem;
        // both are restarted from the beginning.
        TweenPosition tp_resumeActive = CurrActiveGameObject.GetComponent<TweenPosition>();
        tp_resumeActive.ResetToBeginning();
        tp_resumeActive.enabled = true;
        CurrParticleObject = CurrActiveGameObject.GetComponentInChildren<ParticleSystem>();
        if (CurrParticleObject == null)
        {
            Debug.LogError("particle object not found in " + CurrActiveGameObject.name);
        }
        // The particle restart is passed to ExcuteNextUpdate instead of running right after the
        // object was activated above. Stop(true) then Play(true) restarts the system together with
        // its children.
        ExcuteNextUpdate(() =>
        {
            CurrParticleObject.Stop(true);
            CurrParticleObject.Play(true);
        }
        );

        //切卡提示
        NGUITools.SetActive(HintsLabel, true);
        // Includes inactive children, so every tweener under the hint label is rewound and
        // replayed.
        UITweener[] Tweeners = HintsLabel.GetComponentsInChildren<UITweener>(true);
        foreach (UITweener tweener in Tweeners)
        {
            tweener.ResetToBeginning();
            tweener.enabled = true;
        }

        // The cut tips appear 3 seconds into phase two unless a qualifying drag first calls
        // StopAllCoroutines.
        StartCoroutine(ShowCutTipsWithDelay(3f));
    }

    /// <summary>
    /// 延迟隐藏第三阶段动画
    /// </summary>
    public IEnumerator HideThirdResumeWithDelay(float _delay)
    {
        // Must be run through StartCoroutine; it is started 3 seconds after the cut, so phase
        // three and the card panel overlap from 1.5 to 3 seconds.
        yield return new WaitForSeconds(_delay);
        NGUITools.SetActive(CurrActiveGameObject, false);
        CurrParticleObject.Clear();
        CurrParticleObject.Stop(true);
    }

    /// <summary>
    /// 延迟显示卡牌面板
    /// </summary>
    public IEnumerator ShowCardPanelWithDelay(float _delay)
    {
        // Started 1.5 seconds after the cut. It introduces the first card and then adds a light
        // effect chosen by that card's star level.
        yield return new WaitForSeconds(_delay);

        ParticleSystem lightEffect = null;
        ClientCardInfo cardInfo = cardInfoList[0];
        // Introduces card 0 and moves currentCardIndex to 1, so later panel fades in a ten draw
        // continue from card 1.
        InitCardPanelAndIntroduce(cardInfo);
        // Single draw: stars 1 and 2 get copper, 3 silver and 4 gold. A ten draw always uses gold.
        if (GachaOPType == GachaOperationType.OneGacha)//单抽要判断卡牌星级
        {
            switch (cardInfo.Star)
            {
                case 1:
                case 2:
                    if (LightCopper == null)
                    {
                        LightCopper = (Instantiate(LightCopperPrefab) as GameObject).GetComponent<ParticleSystem>();
                    }
                    lightEffect = LightCopper;
                    break;
                case 3:
                    if (LightSilver == null)
                    {
                        LightSilver = (Instantiate(LightSilverPrefab) as GameObject).GetComponent<ParticleSystem>();
                    }
                    lightEffect = LightSilver;
                    break;
                case 4:
                    if (LightGold == null)
                    {
                        LightGold = (Instantiate(LightGoldPrefab) as GameObject).GetComponent<ParticleSystem>();
                    }
                    lightEffect = LightGold;
                    break;
            }
        }
        else
        {
            if (LightGold == null)
            {
                LightGold = (Instantiate(LightGoldPrefab) as GameObject).GetComponent<ParticleSystem>();
            }
            lightEffect = LightGold;
        }

        // Parenting under cutSceneRoot makes the effect hide with the root. The local transform is
        // set again on each call because the cached instance is reused.
        lightEffect.transform.parent = cutSceneRoot.transform;
        lightEffect.transform.localPosition = new Vector3(-1.4f, -23f, -57.6f);
        lightEffect.transform.localRotation = Quaternion.Euler(new Vector3(-90f, 0f, 0f));
        lightEffect.transform.localScale = new Vector3(320f, 320f, 320f);
        // With playOnAwake off, activating the object does not start it; the deferred Stop and
        // Play below starts it from the beginning.
        lightEffect.playOnAwake = false;
        NGUITools.SetActive(lightEffect.gameObject, true);
        ExcuteNextUpdate(() =>
        {
            lightEffect.Stop(true);
            lightEffect.Play(true);
        }
        );
    }

    /// <summary>
    /// Shows the card panel, character and stars for one card, plays the get-card sound and
    /// advances currentCardIndex. Called once per card: first from ShowCardPanelWithDelay, then
    /// from OnCardPanelTweenFinished in a ten draw.
    /// </summary>
    private void InitCardPanelAndIntroduce(ClientCardInfo _cardInfo)
    {
        //显示光芒面板
        NGUITools.SetActive(CardPanelCopper, false);
        NGUITools.SetActive(CardPanelSilver, false);
        NGUITools.SetActive(CardPanelGold, false);
        NGUITools.SetActive(CardPanelCollider, false);

        GameObject panelObj = null;
        GameObject characterObj = null;

        // Stars 1 and 2 share the copper panel and character, 3 uses silver and 4 uses gold.
        switch (_cardInfo.Star)
        {
            case 1:
            case 2:
                panelObj = CardPanelCopper;
                characterObj = CharacterCopper;
                break;

            case 3:
                panelObj = CardPanelSilver;
                characterObj = CharacterSilver;
                break;

            case 4:
                panelObj = CardPanelGold;
                characterObj = CharacterGold;
                break;
        }

        NGUITools.SetActive(panelObj, true);
        // The collider is shown with the panel; a click on it ends the cut scene through
        // OnCardPanelClick.
        NGUITools.SetActive(CardPanelCollider, true);

        // Every UISprite under the panel gets the same atlas and sprite, taken from the cut-in
        // resource's atlasPath. A dictionary indexer throws KeyNotFoundException when the key is
        // absent, so the caller must have supplied that entry.
        UISprite[] uiSprites = panelObj.GetComponentsInChildren<UISprite>(true);
        foreach (UISprite sprite in uiSprites)
        {
            var spriteInfo = new SpriteInfo(_cardInfo.confCardPictureInfo.BattleCutInRes);
            SpriteInfo sprInfo = spriteInfoDic[spriteInfo.atlasPath];
            sprite.atlas = sprInfo.atlas;
            sprite.spriteName = sprInfo.spriteName;
        }

        // Rewinding the panel's tweeners replays its TweenAlpha, whose finish calls
        // OnCardPanelTweenFinished.
        UITweener[] uiTweeners = panelObj.GetComponentsInChildren<UITweener>(true);
        foreach (UITweener tweener in uiTweeners)
        {
            tweener.ResetToBeginning();
            tweener.enabled = true;
        }

        ParticleSystem[] particles = panelObj.GetComponentsInChildren<ParticleSystem>();
        ExcuteNextUpdate(() =>
        {
            foreach (ParticleSystem particle in particles)
            {
                particle.Stop(true);
                particle.Play(true);
            }
        }
        );

        //介绍
        NGUITools.SetActive(HeroIntroduceGroup, true);
        TweenScale ts_characterIntroduce = HeroIntroduceGroup.GetComponent<TweenScale>();
        ts_characterIntroduce.ResetToBeginning();
        ts_characterIntroduce.enabled = true;

        NGUITools.SetActive(CharacterCopper, false);
        NGUITools.SetActive(CharacterSilver, false);
        NGUITools.SetActive(CharacterGold, false);
        NGUITools.SetActive(characterObj, true);

        // levelStars is stored in reverse, so index i is Star0(4-i). For a 2-star card, i=0 and
        // i=1 are below Star, so Star04 and Star03 show and Star02 and Star01 hide.
        for (int i = 0; i < 4; i++)
        {
            if (i < _cardInfo.Star)
            {
                NGUITools.SetActive(levelStars[i], true);
            }
            else
            {
                NGUITools.SetActive(levelStars[i], false);
            }
        }

        NGUITools.SetActive(characterName.transform.parent.gameObject, true);
        characterName.text = _cardInfo.CardName;

        //播放获卡音效
        if (_cardInfo.Star <= 3) //3星以下播放默认获卡音效
        {
            PMCommonUtility.PlaySoundWithID("GetNomarlCard");
        }
        else //其他播放特殊获卡音效
        {
            PMCommonUtility.PlaySoundWithID("GetSuperCard");
        }

        // Incremented after display, so it now counts the cards already shown.
        currentCardIndex++;
    }

    /// <summary>
    /// 卡牌面板渐变动画结束回调函数
    /// </summary>
    public void OnCardPanelTweenFinished()
    {
        //十连抽最后一张卡面板介绍结束，直接结束整个动画
        if (GachaOPType == GachaOperationType.TenGacha &&
            currentCardIndex == cardInfoList.Count)
        {
            OnCutSceneEnd();
        }

        // For example, after card 0 the index is 1, so card 1 is introduced next; its fade then
        // calls this method again. In a single draw neither branch runs and the scene waits for a
        // click.
        if (GachaOPType == GachaOperationType.TenGacha &&
            currentCardIndex < cardInfoList.Count)
        {
            InitCardPanelAndIntroduce(cardInfoList[currentCardIndex]);
        }
    }

    /// <summary>
    /// 延迟显示切卡提示
    /// </summary>
    private IEnumerator ShowCutTipsWithDelay(float _delay)
    {
        // Started by OnFirstResumeTweenFinished. StopAllCoroutines in the drag handler or
        // HideCutScene cancels it before it shows anything.
        yield return new WaitForSeconds(_delay);

        NGUITools.SetActive(CutTipsGroup, true);
        UITweener[] tweens = CutTipsGroup.GetComponentsInChildren<UITweener>(true);
        foreach (UITweener tw in tweens)
        {
            tw.ResetToBeginning();
            tw.enabled = true;
        }
    }

    /// <summary>
    /// 第二阶段水晶球拖拽回调函数
    /// </summary>
    public void OnSecondResumeDrag(GameObject _go, Vector2 _vec2)
    {
        // For example, a drag delta with x = -60 passes because its absolute value 60 exceeds 50,
        // while x = 30 is ignored. Start registers this method on both phase-two objects.
        if (Mathf.Abs(_vec2.x) > CUTTIPS_THRESHHOLD)
        {
            PMCommonUtility.PlaySoundWithID("CutMailer");
            NGUITools.SetActive(CurrActiveGameObject, false);
            CurrParticleObject.Clear();
            CurrParticleObject.Stop(true);
            
            //屏蔽切卡提示
            NGUITools.SetActive(HintsLabel, false);
            // Cancels the pending ShowCutTipsWithDelay so the tips cannot appear after the cut.
            // This has to run before the two coroutines below are started, or it would cancel them
            // too.
            StopAllCoroutines();
            NGUITools.SetActive(CutTipsGroup, false);
            
            //播放下一阶段动画
            CurrActiveGameObject = null;

            if (GachaOPType == GachaOperationType.OneGacha)
            {
                switch (GCType)
                {
                    case GachaType.Common:
                    case GachaType.Rare:
                        CurrActiveGameObject = ResumeC;
                        break;

                    case GachaType.SuperRare:
                        CurrActiveGameObject = AdvancedResumeC;
                        break;
                }
            }
            else
            {
                CurrActiveGameObject = AdvancedResumeC;
            }

            NGUITools.SetActive(CurrActiveGameObject, true);
            //初始化下一阶段动画
            UITweener[] tweens = CurrActiveGameObject.GetComponentsInChildren<UITweener>(true);
            foreach (UITweener tr in tweens)
            {
                tr.ResetToBeginning();
                tr.enabled = true;
            }

            // The phase-three object is expected to hold a ParticleSystem child, which is
            // restarted at once rather than on the next update.
            CurrParticleObject = CurrActiveGameObject.GetComponentInChildren<ParticleSystem>();
            CurrParticleObject.Stop(true);
            CurrParticleObject.Play(true);

            // The card panel starts at 1.5 seconds and phase three is hidden at 3 seconds, both
            // measured from the drag.
            StartCoroutine(ShowCardPanelWithDelay(1.5f));
            StartCoroutine(HideThirdResumeWithDelay(3f));
        }
    }

    /// <summary>
    /// 卡牌面板点击回调函数
    /// </summary>
    public void OnCardPanelClick(GameObject _go)
    {
        // Registered on CardPanelCollider in Start. It ends the scene at once in either mode, so
        // in a ten draw any cards not yet introduced are skipped.
        OnCutSceneEnd();
    }

    /// <summary>
    /// 爆卡动画结束回调函数
    /// </summary>
    protected void OnCutSceneEnd()
    {
        // The result screen is shown before listeners are told, so subscribers see the result
        // screen already active.
        if (GachaOPType == GachaOperationType.OneGacha)
        {
            ShowOneGachaGet();            
        }
        else
        {
            ShowTenGachaGet();         
        }

        if (EventOnCutSceneEnd != null) EventOnCutSceneEnd();
    }

    /// <summary>
    /// 单抽获得
    /// </summary>
    public void ShowOneGachaGet()
    {
        // Also stops any pending delayed phase coroutines started by the drag handler.
        HideCutScene();

        NGUITools.SetActive(OneGachaGetCtrl.gameObject, true);
        NGUITools.SetActive(TenGachaGetCtrl, false);

        // The normal picture is looked up by the atlasPath of its NormalPicRes, so the single-draw
        // init must have stored the normal SpriteInfo under that key.
        ClientCardInfo cardInfo = cardInfoList[0];
        SpriteInfo normalSprInfo = new SpriteInfo(cardInfo.confCardPictureInfo.NormalPicRes);
        normalSprInfo = spriteInfoDic[normalSprInfo.atlasPath];

        OneGachaGetCtrl.SetCardInfo(cardInfoList[0], normalSprInfo);
    }

    /// <summary>
    /// ShowOneGachaGetQuick ：直接快速显示single draw UI
    /// </summary>
    public void ShowOneGachaGetQuick( ClientCardInfo cardInfo, SpriteInfo normalSpriteInfo )
    {
        // Bypasses the animation. The caller's sprite goes straight to the result screen, and
        // spriteInfoDic is left unchanged.
        GachaOPType = GachaOperationType.OneGacha;
        cardInfoList.Clear();
        cardInfoList.Add(cardInfo);
        ClientCardInfo cardInfoObj = cardInfo;
        var spriteInfoObj = normalSpriteInfo;
        // The cut scene is hidden and the result screen is shown directly.
        HideCutScene();
        NGUITools.SetActive(OneGachaGetCtrl.gameObject, true);
        NGUITools.SetActive(TenGachaGetCtrl, false);
        OneGachaGetCtrl.SetCardInfo(cardInfoObj, spriteInfoObj);
        
    }

    /// <summary>
    /// 十连抽获得
    /// </summary>
    public void ShowTenGachaGet()
    {
        HideCutScene();

        NGUITools.SetActive(OneGachaGetCtrl.gameObject, false);
        NGUITools.SetActive(TenGachaGetCtrl, true);

        //快速播放白色遮罩渐隐
        TweenAlpha ta_whiteMask = TenGachaWhiteMask.GetComponent<TweenAlpha>();
        // Rewinds and replays the white mask's alpha tween each time the ten-draw result opens.
        ta_whiteMask.ResetToBeginning();
        ta_whiteMask.enabled = true;

        // Slot n shows card n-1. This needs ten entries in cardInfoList and a lookup entry for
        // each card's NormalPicRes atlas path, or the list or dictionary indexer throws.
        CardSprite1.SetCardInfo(cardInfoList[0], spriteInfoDic[new SpriteInfo(cardInfoList[0].confCardPictureInfo.NormalPicRes).atlasPath]);
        CardSprite2.SetCardInfo(cardInfoList[1], spriteInfoDic[new SpriteInfo(cardInfoList[1].confCardPictureInfo.NormalPicRes).atlasPath]);
        CardSprite3.SetCardInfo(cardInfoList[2], spriteInfoDic[new SpriteInfo(cardInfoList[2].confCardPictureInfo.NormalPicRes).atlasPath]);
        CardSprite4.SetCardInfo(cardInfoList[3], spriteInfoDic[new SpriteInfo(cardInfoList[3].confCardPictureInfo.NormalPicRes).atlasPath]);
        CardSprite5.SetCardInfo(cardInfoList[4], spriteInfoDic[new SpriteInfo(cardInfoList[4].confCardPictureInfo.NormalPicRes).atlasPath]);
        CardSprite6.SetCardInfo(cardInfoList[5], spriteInfoDic[new SpriteInfo(cardInfoList[5].confCardPictureInfo.NormalPicRes).atlasPath]);
        CardSprite7.SetCardInfo(cardInfoList[6], spriteInfoDic[new SpriteInfo(cardInfoList[6].confCardPictureInfo.NormalPicRes).atlasPath]);
        CardSprite8.SetCardInfo(cardInfoList[7], spriteInfoDic[new SpriteInfo(cardInfoList[7].confCardPictureInfo.NormalPicRes).atlasPath]);
        CardSprite9.SetCardInfo(cardInfoList[8], spriteInfoDic[new SpriteInfo(cardInfoList[8].confCardPictureInfo.NormalPicRes).atlasPath]);
        CardSprite10.SetCardInfo(cardInfoList[9], spriteInfoDic[new SpriteInfo(cardInfoList[9].confCardPictureInfo.NormalPicRes).atlasPath]);
    }

    /// <summary>
    /// Drops every event subscriber and the cached card and sprite data before the base class
    /// clears its own state.
    /// </summary>
    public override void ClearContext()
    {
        EventOnOneGetAgainButtonClick = null;
        EventOnOneGetConfirmButtonClick = null;
        EventOnTenGetConfirmButtonClick = null;
        EventOnCutSceneEnd = null;
        cardInfoList.Clear();
        spriteInfoDic.Clear();
        base.ClearContext();
    }

    /// <summary>
    /// 隐藏爆卡动画
    /// </summary>
    public void HideCutScene()
    {
        //复位切卡动画
        StopAllCoroutines();

        //重置父节点为非激活状态
        NGUITools.SetActive(cutSceneRoot, false);

        //重置所有子对象为非激活状态
        //水晶球三阶段
        NGUITools.SetActive(ResumeA, false);
        NGUITools.SetActive(ResumeB, false);
        NGUITools.SetActive(ResumeC, false);

        //神秘立方体三阶段
        NGUITools.SetActive(AdvancedResumeA, false);
        NGUITools.SetActive(AdvancedResumeB, false);
        NGUITools.SetActive(AdvancedResumeC, false);

        //光芒面板
        NGUITools.SetActive(CardPanelCopper, false);
        NGUITools.SetActive(CardPanelSilver, false);
        NGUITools.SetActive(CardPanelGold, false);

        //光照粒子系统
        if (LightCopper != null)
        {
            LightCopper.Clear();
            LightCopper.Stop(true);
        }
        if (LightSilver != null)
        {
            LightSilver.Clear();
            LightSilver.Stop(true);
        }
        if (LightGold != null)
        {
            LightGold.Clear();
            LightGold.Stop(true);
        }

        //人物介绍组
        NGUITools.SetActive(HeroIntroduceGroup, false);
        NGUITools.SetActive(CharacterCopper, false);
        NGUITools.SetActive(CharacterSilver, false);
        NGUITools.SetActive(CharacterGold, false);
    }
    #endregion

    #region 回调函数

    public void OnTenGetConfirmButtonClick(GameObject _obj)
    {
        if (EventOnTenGetConfirmButtonClick != null) EventOnTenGetConfirmButtonClick();
    }

    public void OnOneGetConfirmButtonClick(GameObject _obj)
    {
        if (EventOnOneGetConfirmButtonClick != null) EventOnOneGetConfirmButtonClick();
    }

    public void OnOneGetAgainButtonClick(GameObject _obj)
    {
        if (EventOnOneGetAgainButtonClick != null) EventOnOneGetAgainButtonClick();
    }

    #endregion

    /// <summary>
    /// Wires all input and tween-finish callbacks once. Phase progression depends on these
    /// registrations, which run in Unity's Start before the first frame update.
    /// </summary>
    void Start()
    {
        UIEventListener.Get(ResumeB).onDrag += OnSecondResumeDrag;
        UIEventListener.Get(AdvancedResumeB).onDrag += OnSecondResumeDrag;
        UIEventListener.Get(CardPanelCollider).onClick += OnCardPanelClick;
        UIEventListener.Get(TenGetConfirmButton.gameObject).onClick += OnTenGetConfirmButtonClick;
        UIEventListener.Get(OneGetConfirmButton.gameObject).onClick += OnOneGetConfirmButtonClick;
        UIEventListener.Get(OneGetAgainButton.gameObject).onClick += OnOneGetAgainButtonClick;
        // Phase one's scale tweens end in OnFirstResumeTweenFinished (the prefab's binding).
        EventDelegate.Add(ResumeA.GetComponent<TweenScale>().onFinished, OnFirstResumeTweenFinished);
        EventDelegate.Add(AdvancedResumeA.GetComponent<TweenScale>().onFinished, OnFirstResumeTweenFinished);
        // Each card panel's fade ends in OnCardPanelTweenFinished: a ten draw shows its next card.
        EventDelegate.Add(CardPanelCopper.GetComponent<TweenAlpha>().onFinished, OnCardPanelTweenFinished);
        EventDelegate.Add(CardPanelSilver.GetComponent<TweenAlpha>().onFinished, OnCardPanelTweenFinished);
        EventDelegate.Add(CardPanelGold.GetComponent<TweenAlpha>().onFinished, OnCardPanelTweenFinished);

        //输入顺序为从上向下排序的star对象
        levelStars.Add(levelStar04);
        levelStars.Add(levelStar03);
        levelStars.Add(levelStar02);
        levelStars.Add(levelStar01);
    }

    void Update()
    {
        // Runs once per frame and only forwards to the base class's Update.
        base.Update();
    }


    /// <summary>
    /// Selects the single-draw or ten-draw branch in each phase handler and in OnCutSceneEnd.
    /// </summary>
    public enum GachaOperationType : int
    {
        OneGacha = 0,	//一抽
        TenGacha = 1	//十连抽
    }

    /// <summary>
    /// Chooses the stage set for a single draw: Common and Rare use the Resume objects, SuperRare
    /// uses the AdvancedResume objects.
    /// </summary>
    public enum GachaType : byte
    {
        Common = 1,	//一级爆卡动画
        Rare = 2,		//二级爆卡动画
        SuperRare = 3	//三级爆卡动画
    }
}
