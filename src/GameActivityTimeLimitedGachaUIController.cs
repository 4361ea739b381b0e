/*
 * Drives the limited-time recruitment screen. It fills its labels from the string table, builds a
 * card carousel and a score-rank list from the PlayerContext, sets the three score reward boxes
 * and the progress bar, and opens an SR recruit popup that shows either a free draw or a gold cost
 * along with a countdown hint. Most button clicks are passed on as events to an outside listener.
 * The draw animation controller is created the first time CutSceneCtrl is read, and its buttons
 * feed back into those same events. Awake must run before UpdateTimeLimitedGachaState, which
 * builds the carousel and rank instances that ClearContext later destroys.
 */
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;
using System;
using System.Collections.Generic;
using UnityEngine;
using LogicData = Quaterex.ProjectM.LogicData;
using ClientLogicData = Quaterex.ProjectM.ClientLogicData;
/// <summary>
/// 限时招募界面的controller
/// </summary>
public class GameActivityTimeLimitedGachaUIController : UIControllerBase
{
    #region 自动绑定的字段
    [AutoBind]
    public GameObject TimeLimitedGachaInfoRoot;             // 限时招募说明
    [AutoBind]
    public GameObject TimeLimitedGachaCutSceneRoot;         // 限时招募抽卡过程动画root
    [AutoBind]
    public UILabel TLGInfoTitleLabel;                       // 限时招募信息 "限时抽卡说明"
    [AutoBind]
    public UIButton TLGInfoCloseButton;                     // 限时招募信息界面关闭按钮

    [AutoBind]
    public GameObject TimeLimitedGachaRoot;                 // 限时招募root
    // 活动基本信息
    [AutoBind]
    public UIGrid TLGCardListGrid;                              // 卡片列表
    [AutoBind]
    public UISprite TLGCardSpriteSource;                        // 卡片图片模板
    [AutoBind]
    public UILabel TLGCountDownTitleLabel;                      // 活动倒计时标题
    [AutoBind]
    public UILabel TLGTimeCountDownLabel;                       // 活动倒计时
    [AutoBind]
    public UILabel labelTLGAcitivityTimeTitle;                  // 活动时间 显示 "活动时间："
    [AutoBind]
    public UILabel labelTLGStartTime;                           // 活动开始时间
    [AutoBind]
    public UILabel labelTLGEndTime;                             // 活动结束时间
    [AutoBind]
    public UILabel labelTLGTo;                                  // 至 label 显示 "至"
    // 活动积分排行
    [AutoBind]
    public UILabel labelTLGPreview;                                 // 预览
    [AutoBind]
    public UILabel labelTLGScoreRank;                               // 积分排行
    [AutoBind]
    public UIGrid TLGRankListGrid;                                  // 排行列表
    [AutoBind]
    public GameActivityScoreRankItemController TLGScoreRankItemSource;// 排行列表
    [AutoBind]
    public UILabel labelTLGRankRewardTitle;                         // 积分排行奖励
    [AutoBind]
    public UILabel labelTLGRankRewardInfo;                          // 积分排行奖励信息
    // 可获得
    [AutoBind]
    public UILabel labelTLGPossibility;                     // 可获得 label 显示 "可获得"
    [AutoBind]
    public UILabel labelTLGSR;                              // SR label 显示 "SR "
    [AutoBind]
    public UISprite buttonTLGSRGacha;                       // 限时SRGacha按钮
    [AutoBind]
    public UILabel labelTLGSRGacha;                         // SR招募限定 label 显示 "招募"
    [AutoBind]
    public GameObject TLGSRGachaCountDownRoot;              // 抽卡CD剩余时间root
    [AutoBind]
    public UILabel labelTLGSRGachaCountDownTime;            // SR招募限定按钮下方的距离免费还有的时间倒计时
    [AutoBind]
    public UILabel labelTLGFreeSRGachaAfter;                // SR招募按钮下方的距离免费还有，只在有免费次数时显示
    [AutoBind]
    public UILabel labelTLGFreeSRGachaThisTime;             // SR招募下方的本次免费，只在有免费次数时显示
    [AutoBind]
    public GameObject TLGSRGachaPriceRoot;                  // 没有免费次数显示价格
    [AutoBind]
    public UILabel labelTLGSRGachaPrice;                    // 没有免费次数时，SR招募按钮下方显示的抽到说呢的价格
    [AutoBind]
    public UILabel labelTLGMyRankTitle;                     // 显示 “我的排名”
    [AutoBind]
    public UILabel labelTLGMyRank;                          // 显示自己的排名
    [AutoBind]
    public UILabel labelTLGMyScoreTitle;                    // 显示 “我的积分”
    [AutoBind]
    public UILabel labelTLGMyScore;                         // 显示自己在活动中的积分
    /// <summary>
    /// Title shown beside the gold count; its text comes from the string table in Awake.
    /// </summary>
    [AutoBind]
    public UILabel labelTLGCurrentGoldTitle;

    [AutoBind]
    public UILabel labelTLGCurrentGoldNum;                  // 当前金币数量
    // 积分奖励box及进度条
    [AutoBind]
    public UISprite buttonTLGInfo;                          // 活动说明和卡片预览按钮

    /// <summary>
    /// The three boxes are found by the child names ItemBox1 to ItemBox3. Awake gives them indexes
    /// 0 to 2, and UpdateTimeLimitedGachaState fills them in the order of the score reward list.
    /// </summary>
    [AutoBind("ItemBox1")]
    public PveInstanceLevelsBoxItemController TLGBonusBoxCtrl01;// 积分奖励箱子
    [AutoBind("ItemBox2")]
    public PveInstanceLevelsBoxItemController TLGBonusBoxCtrl02;// 积分奖励箱子
    [AutoBind("ItemBox3")]
    public PveInstanceLevelsBoxItemController TLGBonusBoxCtrl03;// 积分奖励箱子
    [AutoBind]
    public UIProgressBar TLGScoreProgressBar;                   // 积分进度条
    // 刷新按钮
    [AutoBind]
    public UIButton TLGRefreshButton;                           // 刷新限时招募界面按钮
    // 限时SR抽卡UI
    [AutoBind]
    public GameObject SuperRareGachaDlg;                    // 进行限时SR招募的界面
    [AutoBind]
    public UILabel labelSuperRareGachaDlgTitle;             // 标题“限时抽卡”
    [AutoBind]
    public UILabel labelSuperRareGachaHint;                 // 提示抽卡的信息
    [AutoBind]
    public UILabel labelFreeThisTime;                       // 显示“免费提示”
    [AutoBind]
    public UILabel labelSuperRareGachaOneGetCost;           // 一发相应价格
    [AutoBind]
    public UILabel labelSuperRareGachaTenGetCost;           // 十发消耗的消息等
    [AutoBind]
    public UISprite iconSuperRareGachaCostIconGold;         // 消耗图标金币
    [AutoBind]
    public UISprite iconSuperRareGachaCostIconNeedItem;     // 需求图标
    [AutoBind]
    public UIButton buttonSuperRareGachaOneGet;             // 抦卡
    [AutoBind]
    public UILabel labelSuperRareGachaOneGet;               // 抽一发上的label
    [AutoBind]
    public UIButton buttonSuperRareGachaTenGet;             // 抽十发按钮
    [AutoBind]
    public UILabel labelSuperRareGachaTenGet;               // 抽取十发上的文字
    [AutoBind]
    public UIButton buttonSuperRareGachaClose;              // 关闭弹窗
    #endregion
    #region 抽卡过程动画组件
    [UnbindDependence]
    [AutoBind(@"Assets/ArtistAssets/Prefabs/UI/GachaCutSceneUIPrefab.prefab", BindRange.InProject)]
    public GameObject GachaCutSceneUIPrefab;
    /// <summary>
    /// Stays null until CutSceneCtrl is first read, which builds it from GachaCutSceneUIPrefab.
    /// ClearContext only forwards to it when it exists.
    /// </summary>
    private MallUICutSceneController mCutSceneCtrl;
    #endregion
    /// <summary>
    /// Holds the carousel sprites in display order, including the two trailing copies. It is kept
    /// index-aligned with cardInfoList so a clicked sprite can be mapped back to its card.
    /// </summary>
    private List<UISprite> cardSpriteList = new List<UISprite>();                             // 卡片图片list  
    private List<ConfCardInfo> cardInfoList = new List<ConfCardInfo>();                       // 卡片信息list
    /// <summary>
    /// Holds real rank rows followed by invisible padding rows, all parented under TLGRankListGrid.
    /// </summary>
    private List<GameActivityScoreRankItemController> rankItemList = new List<GameActivityScoreRankItemController>();     //积分排行列表

    [HideInInspector]
    public event Action EventOnSuperRareGachaOneGetButtonClick;                 // 限时SRGacha单抽按钮点击
    [HideInInspector]
    public event Action EventOnSuperRareGachaTenGetButtonClick;                 // 限时SRGacha十连抽按钮点击
    [HideInInspector]
    public event Action EventOnOneGetAgainButtonClick;                          // 单抽再抽一次被点击
    [HideInInspector]
    public event Action EventOnGachaGetConfirmClick;                            // 单抽确认获得

    [HideInInspector]
    public event Action<ConfCardInfo> EventOnSuperCardSpriteClick;              // 限时活动的限定sr卡片点击事件
    [HideInInspector]
    public event Action EventOnTLGRefreshButtonClick;                           // 点击了刷新按钮

    // 自己初始化
    void Awake()
    {
        // All static texts are read once here, so a string table change shows only after the
        // controller is created again.
        TLGCountDownTitleLabel.text = LogicData.LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_EventCountDown").Value;
        labelTLGAcitivityTimeTitle.text = LogicData.LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_ActivityTime").Value;
        labelTLGTo.text = LogicData.LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_To").Value;
        labelTLGPreview.text = LogicData.LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_SRPreview").Value;
        labelTLGScoreRank.text = LogicData.LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_ScoreRank").Value;
        labelTLGRankRewardTitle.text = LogicData.LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_RankReward").Value;
        labelTLGPossibility.text = LogicData.LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_PossibilityGet").Value;
        labelTLGSR.text = LogicData.LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_TimeLimitedSR").Value;
        labelTLGSRGacha.text = LogicData.LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_Recruit").Value;
        labelTLGFreeSRGachaAfter.text = LogicData.LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_FreeGachaAfter").Value;
        labelTLGFreeSRGachaThisTime.text = LogicData.LogicDataHelper.ConfigDataLoader.GetStringTableInfo("SuperRareGachaDlg_FreeThisTime").Value;
        labelTLGMyRankTitle.text = LogicData.LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_MyRank").Value;
        labelTLGMyScoreTitle.text = LogicData.LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_MyScore").Value;
        labelTLGCurrentGoldTitle.text = LogicData.LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_CurrentGoldMoney").Value;
        TLGBonusBoxCtrl01.SetNumUnit(LogicData.LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_Score").Value);
        TLGBonusBoxCtrl02.SetNumUnit(LogicData.LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_Score").Value);
        TLGBonusBoxCtrl03.SetNumUnit(LogicData.LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_Score").Value);

        TLGInfoTitleLabel.text = LogicData.LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_TLGSRInfo").Value;

        labelSuperRareGachaDlgTitle.text = LogicData.LogicDataHelper.ConfigDataLoader.GetStringTableInfo("SuperRareGachaDlg_Title").Value;
        labelFreeThisTime.text = LogicData.LogicDataHelper.ConfigDataLoader.GetStringTableInfo("SuperRareGachaDlg_FreeThisTime").Value;
        labelSuperRareGachaOneGet.text = LogicData.LogicDataHelper.ConfigDataLoader.GetStringTableInfo("SuperRareGachaDlg_OneGet").Value;
        labelSuperRareGachaTenGet.text = LogicData.LogicDataHelper.ConfigDataLoader.GetStringTableInfo("SuperRareGachaDlg_TenGet").Value;

        // These listeners are added with +=, so Awake must run only once per instance or each
        // click would be handled twice.
        UIEventListener.Get(buttonTLGSRGacha.gameObject).onClick += OnTimeLimitedGachaButtonClick;
        UIEventListener.Get(buttonTLGInfo.gameObject).onClick += OnTimeLimitedGachaInfoButtonClick;
        UIEventListener.Get(TLGInfoCloseButton.gameObject).onClick += OnTimeLimitedGachaInfoCloseClick;
        UIEventListener.Get(TLGRefreshButton.gameObject).onClick += OnTLGRefreshButtonClick;


        UIEventListener.Get(buttonSuperRareGachaOneGet.gameObject).onClick += OnSuperRareGachaOneGetButtonClick;
        UIEventListener.Get(buttonSuperRareGachaTenGet.gameObject).onClick += OnSuperRareGachaTenGetButtonClick;
        UIEventListener.Get(buttonSuperRareGachaClose.gameObject).onClick += OnSuperRareGachaCloseButtonClick;

        // The card grid must carry a UICenterOnChild, because the result is used without a null
        // check. Its onFinished callback is what lets the carousel wrap around.
        UICenterOnChild centerOnChild = TLGCardListGrid.gameObject.GetComponent<UICenterOnChild>();
        centerOnChild.onFinished += OnCardListSpringFinished;

        // 设置奖励索引
        TLGBonusBoxCtrl01.SetBoxIndex(0);
        // The indexes 0 to 2 line up with the positions in TimeLimitedGachaScoreRewardList that
        // are later written into each box.
        TLGBonusBoxCtrl02.SetBoxIndex(1);
        TLGBonusBoxCtrl03.SetBoxIndex(2);
    }
    // 进入界面会调用的刷新
    /// <summary>
    /// 刷新限时活动活动的信息列表
    /// </summary>
    /// <param name="spriteDict">卡片图片名对应的sprite信息</param>
    public void UpdateTimeLimitedGachaState(Dictionary<string, SpriteInfo> spriteDict)
    {
        // Everything shown here is read from the shared PlayerContext, so that context must
        // already hold the activity data before this call.
        PlayerContext playerCon = GameClient.instance.playerContext;

        // The stored start and end values are passed to the DateTime(long) constructor, so they
        // are treated as tick counts, not as Unix seconds.
        DateTime startTime = new DateTime(playerCon.TimeLimitedGachaStartTime);
        DateTime endTime = new DateTime(playerCon.TimeLimitedGachaEndTime);
        labelTLGStartTime.text = startTime.ToString("yyyy-MM-dd HH:mm:ss");
        labelTLGEndTime.text = endTime.ToString("yyyy-MM-dd HH:mm:ss");

        // The previous carousel is torn down first. Each sprite is detached before Destroy because
        // Unity only removes the object at the end of the frame, and the grid would otherwise
        // still count it when laying out.
        foreach (UISprite sprite in cardSpriteList)
        {
            sprite.gameObject.transform.parent = null;
            UnityEngine.Object.Destroy(sprite.gameObject);
        }
        cardSpriteList.Clear();
        cardInfoList.Clear();
        NGUITools.SetActive(TLGCardSpriteSource.gameObject, true);
        foreach (int cardId in playerCon.TimeLimitedGachaCardList)
        {
            ConfCardInfo cardInfo = LogicDataHelper.ConfigDataLoader.GetCardInfo(cardId);
            ConfCardPictureInfo picRes = LogicDataHelper.ConfigDataLoader.GetCardPictureInfo(cardInfo.CardPictureId);
            GameObject cardObject = UnityEngine.Object.Instantiate(TLGCardSpriteSource.gameObject) as GameObject;
            UISprite uiSprite = cardObject.GetComponent<UISprite>();
            // spriteDict must contain the NormalPicRes key of every card in the list; a missing
            // key throws KeyNotFoundException and stops the refresh partway.
            uiSprite.atlas = spriteDict[picRes.NormalPicRes].atlas;
            uiSprite.spriteName = spriteDict[picRes.NormalPicRes].spriteName;
            UILabel uiLabel = cardObject.GetComponentInChildren<UILabel>();
            uiLabel.text = cardInfo.CharacterName;
            cardSpriteList.Add(uiSprite);
            cardInfoList.Add(cardInfo);
        }
        NGUITools.SetActive(TLGCardSpriteSource.gameObject, false);

        // Copies of the first two cards are appended so the carousel can loop. For cards A, B, C,
        // the list becomes A, B, C, A', B', and cardInfoList repeats A and B at the same
        // positions.
        if (playerCon.TimeLimitedGachaCardList.Count >= 2)
        {
            UISprite firstSprite = (UnityEngine.Object.Instantiate(cardSpriteList[0].gameObject) as GameObject).GetComponent<UISprite>();
            cardSpriteList.Add(firstSprite);
            cardInfoList.Add(cardInfoList[0]);
            UISprite secondSprite = (UnityEngine.Object.Instantiate(cardSpriteList[1].gameObject) as GameObject).GetComponent<UISprite>();
            cardSpriteList.Add(secondSprite);
            cardInfoList.Add(cardInfoList[1]);
        }

        int index = 0;
        foreach (UISprite sprite in cardSpriteList)
        {
            // Names follow list order, for example card0 to card4 for five entries, and every
            // entry, including the copies, is moved under the grid at unit scale.
            sprite.gameObject.name = "card" + index.ToString();
            sprite.transform.parent = TLGCardListGrid.transform;
            sprite.transform.localScale = Vector3.one;
            index++;
        }

        // This runs after the copies are added, so the duplicates respond to clicks as well.
        RegSuperCardSpriteClickAction();

        // 卡片拖拽科学距离
        base.ExcuteNextUpdate(() => TLGCardListGrid.Reposition());

        // 刷新rank列表
        RefreshRankList(playerCon.TimeLimitedGachaRankList);
        // The reward text is replaced and then the label's parent scroll view is pulled back
        // inside its bounds, so a shorter new text is not left scrolled out of view. That parent
        // must have a UIScrollView.
        labelTLGRankRewardInfo.text = playerCon.TimeLimitedGachaRewardDesc;
        labelTLGRankRewardInfo.transform.parent.gameObject.GetComponent<UIScrollView>().RestrictWithinBounds(true);

        
        // The SR button area is refreshed through the same method callers can use on their own
        // when only the free count or the timer changes.
        UpdateSRGachaButtonState();

        // UInt16.MaxValue (65535) is the value treated as not ranked, which shows a string table
        // message instead of a number.
        if (playerCon.TimeLimitedPlayerRank == UInt16.MaxValue)
        {
            labelTLGMyRank.text = LogicData.LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_NotOnRankList").Value;
        }
        else
        {
            labelTLGMyRank.text = playerCon.TimeLimitedPlayerRank.ToString();
        }

        labelTLGMyScore.text = playerCon.TimeLimitedPlayerScore.ToString();
        labelTLGCurrentGoldNum.text = playerCon.goldMoney.ToString();

        // Rewards are matched to the boxes by position. The list is expected to hold at most three
        // entries, since a fourth would index past the array. A box with no matching entry keeps
        // whatever it was last given.
        int index1 = 0;
        PveInstanceLevelsBoxItemController[] bonusBoxCtrl = {TLGBonusBoxCtrl01, TLGBonusBoxCtrl02, TLGBonusBoxCtrl03};
        foreach (TimeLimitedGachaInfoAck.ScoreReward scoreReward in playerCon.TimeLimitedGachaScoreRewardList)
        {
            bonusBoxCtrl[index1].SetBoxItemId(scoreReward.BoxId);
            bonusBoxCtrl[index1].SetStarNum(scoreReward.Score);
            // A taken reward wins over the score check. With a score of 150 and untaken thresholds
            // of 100, 200 and 300, the boxes become can get, unreached and unreached.
            if (scoreReward.IsTaken)
            {
                bonusBoxCtrl[index1].SetBoxState((int)Quaterex.ProjectM.Tasks.PlayerBoxState.RewardAlreadyGot);
            }
            else if (playerCon.TimeLimitedPlayerScore >= scoreReward.Score)
            {
                bonusBoxCtrl[index1].SetBoxState((int)Quaterex.ProjectM.Tasks.PlayerBoxState.RewardCanGet);
            }
            else
            {
                bonusBoxCtrl[index1].SetBoxState((int)Quaterex.ProjectM.Tasks.PlayerBoxState.RewardUnreached);
            }
            index1++;
        }

        // The bar fills relative to the last reward's score, so it reads full at the last box.
        // With score 150 and a third threshold of 300, the value is 0.5.
        if (playerCon.TimeLimitedGachaScoreRewardList.Count > 0)
        {
            TLGScoreProgressBar.value = (float)playerCon.TimeLimitedPlayerScore / (float)playerCon.TimeLimitedGachaScoreRewardList[playerCon.TimeLimitedGachaScoreRewardList.Count - 1].Score;
        }

        // Each full refresh closes the SR popup and hides the animation root, so any draw result
        // still on screen is dismissed.
        ShowSuperRareGachaDlg(false);

        NGUITools.SetActive(TimeLimitedGachaCutSceneRoot, false);
    }
    /// <summary>
    /// 刷新积分排行榜的list（只刷新，不处理点击排行榜上的人物）
    /// </summary>
    /// <param name="rankList">6个排行榜上的数据</param>
    public void RefreshRankList(List<ProScoreRank> rankList)
    {
        // Old rows, including earlier padding rows, are detached and destroyed the same way as the
        // cards, so the grid's next layout counts only the new rows.
        foreach (GameActivityScoreRankItemController item in rankItemList)
        {
            item.gameObject.transform.parent = null;
            UnityEngine.Object.Destroy(item.gameObject);
        }
        rankItemList.Clear();
        NGUITools.SetActive(TLGScoreRankItemSource.gameObject, true);
        foreach (ProScoreRank rankInfo in rankList)
        {
            GameActivityScoreRankItemController rankItem = (UnityEngine.Object.Instantiate(TLGScoreRankItemSource.gameObject) as GameObject).GetComponent<GameActivityScoreRankItemController>();
            rankItem.InitRankItem(rankInfo.Rank, rankInfo.Name, rankInfo.Score);
            rankItem.transform.parent = TLGRankListGrid.transform;
            rankItem.transform.localScale = Vector3.one;
            rankItemList.Add(rankItem);
        }
        //如果剩余位置，则添加空的item
        for(int i=rankList.Count;i<6;i++)
        {
            GameActivityScoreRankItemController emptyItemController = (UnityEngine.Object.Instantiate(TLGScoreRankItemSource.gameObject) as GameObject).GetComponent<GameActivityScoreRankItemController>();
            emptyItemController.gameObject.GetComponent<UIWidget>().alpha = 0;
            emptyItemController.transform.parent = TLGRankListGrid.transform;
            emptyItemController.transform.localScale = Vector3.one;
            rankItemList.Add(emptyItemController);
        }
        NGUITools.SetActive(TLGScoreRankItemSource.gameObject, false);
        base.ExcuteNextUpdate(() => TLGRankListGrid.Reposition());
    }
    /// <summary>
    /// 给Sprite添加点击事件
    /// </summary>
    private void RegSuperCardSpriteClickAction()
    {
        // The handler is assigned with = rather than +=, so running this again after each refresh
        // replaces the earlier handler instead of stacking it.
        for (int i = 0; i < cardSpriteList.Count; i++)
        {
            GameObject go = cardSpriteList[i].gameObject;
            UIEventListener.Get(go).onClick = OnSuperCardSpriteClick;
        }
    }
    /// <summary>
    /// 限时招募的SuperSR卡片点击事件
    /// </summary>
    /// <param name="go"></param>
    private void OnSuperCardSpriteClick(GameObject go)
    {
        // The clicked object is found by a linear search, and its index picks the card from
        // cardInfoList. A trailing copy therefore reports the same card as the original it was
        // cloned from.
        for (int i = 0; i < cardSpriteList.Count; i++)
        {
            if (cardSpriteList[i].gameObject == go)
            {
                if (EventOnSuperCardSpriteClick != null)
                {
                    EventOnSuperCardSpriteClick(cardInfoList[i]);
                }
                break;
            }
        }
    }
    /// <summary>
    /// 更新限时SRGacha按钮状态
    /// </summary>
    public void UpdateSRGachaButtonState()
    {
        // A positive free count shows the free-this-time label. A count of exactly zero shows the
        // gold price instead, taken from the limited-time gacha config.
        PlayerContext playerCon = GameClient.instance.playerContext;
        NGUITools.SetActive(labelTLGFreeSRGachaThisTime.gameObject, playerCon.TimeLimitedGachaCountLeft > 0);
        NGUITools.SetActive(TLGSRGachaPriceRoot, playerCon.TimeLimitedGachaCountLeft == 0);
        if (playerCon.TimeLimitedGachaCountLeft == 0)
        {
            labelTLGSRGachaPrice.text = LogicDataHelper.ConfigDataLoader.GetGachaInfo((int)GachaType.GachaType_TimeLimitedGacha).NeedGold.ToString();
            DateTime timeLimitedGachaNextFreeCountAddTime = new DateTime(playerCon.TimeLimitedGachaNextFreeCountAddTime);
            // The countdown is hidden when the next free-draw time equals DateTime.MaxValue, which
            // is treated as no further free draw being scheduled.
            NGUITools.SetActive(TLGSRGachaCountDownRoot.gameObject, timeLimitedGachaNextFreeCountAddTime != DateTime.MaxValue);
            TimeSpan leftTime = timeLimitedGachaNextFreeCountAddTime.Subtract(playerCon.CurrentServerTime);
            // Hours come from TotalHours, so they do not wrap at a day. A gap of 1 day, 2 hours
            // and 5 minutes shows as 26:05.
            labelTLGSRGachaCountDownTime.text = string.Format("{0:D2}:{1:D2}", (int)leftTime.TotalHours, leftTime.Minutes);
        }
        else
        {
            NGUITools.SetActive(TLGSRGachaCountDownRoot.gameObject, false);
        }
    }
    /// <summary>
    /// 注册积分奖励box item的点击事件
    /// </summary>
    /// <param name="action">事件</param>
    public void RegScoreBonusBoxItemClickEvent(Action<PveInstanceLevelsBoxItemController> action)
    {
        // The same callback is given to all three boxes, and the listener receives the clicked box
        // controller to tell them apart.
        PveInstanceLevelsBoxItemController[] itemBoxCtrl = { TLGBonusBoxCtrl01, TLGBonusBoxCtrl02, TLGBonusBoxCtrl03 };
        foreach (PveInstanceLevelsBoxItemController box in itemBoxCtrl)
        {
            box.SetBoxItemClickEvent(action);
        }
    }
    #region 自动添加的TLG事件处理函数
    /// <summary>
    /// "SR招募限定"的按钮
    /// </summary>
    /// <param name="_obj"></param>
    public void OnTimeLimitedGachaButtonClick(GameObject _obj)
    {
        // The popup is shown before it is filled, and it is filled again on every open, so the
        // cost and hint match the current PlayerContext.
        NGUITools.SetActive(SuperRareGachaDlg, true);
        PlayerContext playerCon = GameClient.instance.playerContext;
        // With a free draw, all one-draw cost widgets are hidden. Otherwise the gold icon and the
        // one-draw price are shown, while the item icon stays hidden in both cases.
        if (playerCon.TimeLimitedGachaCountLeft > 0)
        {
            NGUITools.SetActive(labelFreeThisTime.gameObject, true);
            NGUITools.SetActive(iconSuperRareGachaCostIconGold.gameObject, false);
            NGUITools.SetActive(iconSuperRareGachaCostIconNeedItem.gameObject, false);
            NGUITools.SetActive(labelSuperRareGachaOneGetCost.gameObject, false);
        }
        else
        {
            NGUITools.SetActive(labelFreeThisTime.gameObject, false);
            NGUITools.SetActive(labelSuperRareGachaOneGetCost.gameObject, true);
            NGUITools.SetActive(iconSuperRareGachaCostIconGold.gameObject, true);
            NGUITools.SetActive(iconSuperRareGachaCostIconNeedItem.gameObject, false);
            ConfGachaInfo gachaInfo = GameClient.instance.configLoader.GetGachaInfo((int)GachaType.GachaType_TimeLimitedGacha);
            labelSuperRareGachaOneGetCost.text = gachaInfo.NeedGold.ToString();
        }

        // The ten-draw cost is always shown and comes from a configurable constant, not from the
        // gacha info used for a single draw.
        labelSuperRareGachaTenGetCost.text = LogicData.LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_SRGachaTenDrawGoldCost).Value.ToString();

        // The hint counts draws against a configurable threshold. The red-tagged number is how
        // many draws remain, and NGUI's [-] closes that colour.
        int srBurstThreshold = LogicData.LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_SRGachaOutBurstThreshold).Value;
        if (playerCon.TimeLimitedGachaSRBurstCount != 0)
        {
            // For example, with a threshold of 10 and a count of 23, the remainder is 3 and the
            // hint shows 7 draws left. A count of exactly 20 gives a remainder of 0, which selects
            // the current message instead.
            int remainder = playerCon.TimeLimitedGachaSRBurstCount % srBurstThreshold;
            if (remainder == 0)
            {
                labelSuperRareGachaHint.text = LogicData.LogicDataHelper.ConfigDataLoader.GetStringTableInfo("SuperRareGachaDlg_CurrentSuperRare").Value
                    + "[FFFF00]4" + LogicData.LogicDataHelper.ConfigDataLoader.GetStringTableInfo("SuperRareGachaDlg_TimeLeftInfo03").Value;
            }
            else
            {
                labelSuperRareGachaHint.text = LogicData.LogicDataHelper.ConfigDataLoader.GetStringTableInfo("SuperRareGachaDlg_TimeLeftInfo01").Value
                    + "[FF0000]" + (srBurstThreshold - remainder).ToString() + "[-]" +
                    LogicData.LogicDataHelper.ConfigDataLoader.GetStringTableInfo("SuperRareGachaDlg_TimeLeftInfo02").Value +
                    "[FFFF00]4" + LogicData.LogicDataHelper.ConfigDataLoader.GetStringTableInfo("SuperRareGachaDlg_TimeLeftInfo03").Value;
            }
        }
        else
        {
            // With a count of zero nothing has been drawn toward the threshold yet, so the full
            // threshold value is shown as remaining.
            labelSuperRareGachaHint.text = LogicData.LogicDataHelper.ConfigDataLoader.GetStringTableInfo("SuperRareGachaDlg_TimeLeftInfo01").Value
                    + "[FF0000]" + srBurstThreshold.ToString() + "[-]" +
                    LogicData.LogicDataHelper.ConfigDataLoader.GetStringTableInfo("SuperRareGachaDlg_TimeLeftInfo02").Value +
                    "[FFFF00]4" + LogicData.LogicDataHelper.ConfigDataLoader.GetStringTableInfo("SuperRareGachaDlg_TimeLeftInfo03").Value;
        }
    }
    /// <summary>
    /// 显示详情按钮
    /// </summary>
    /// <param name="_obj"></param>
    public void OnTimeLimitedGachaInfoButtonClick(GameObject _obj)
    {
        NGUITools.SetActive(TimeLimitedGachaInfoRoot, true);
    }
    /// <summary>
    /// 活动说明界面关闭按钮
    /// </summary>
    /// <param name="_obj"></param>
    public void OnTimeLimitedGachaInfoCloseClick(GameObject _obj)
    {
        NGUITools.SetActive(TimeLimitedGachaInfoRoot, false);
    }

    public void OnTimeLimitedGachaCardItemClick(GameObject _obj)
    {

    }
    /// <summary>
    /// 限时跳卡界面的 一发按钮
    /// </summary>
    /// <param name="_obj"></param>
    public void OnSuperRareGachaOneGetButtonClick(GameObject _obj)
    {
        // This and the other relay handlers check for a null delegate first, so a click with no
        // subscriber does nothing.
        if (EventOnSuperRareGachaOneGetButtonClick != null)
        {
            EventOnSuperRareGachaOneGetButtonClick();
        }
    }
    /// <summary>
    /// 限时跳卡界面的十发按钮
    /// </summary>
    /// <param name="_obj"></param>
    public void OnSuperRareGachaTenGetButtonClick(GameObject _obj)
    {
        if (EventOnSuperRareGachaTenGetButtonClick != null)
        {
            EventOnSuperRareGachaTenGetButtonClick();
        }
    }
    /// <summary>
    /// Confirming a single draw and confirming a ten draw both raise EventOnGachaGetConfirmClick,
    /// so the listener cannot tell which one was confirmed.
    /// </summary>
    public void OnGachaOneGetConfirmButtonClick()
    {
        if (EventOnGachaGetConfirmClick != null)
        {
            EventOnGachaGetConfirmClick();
        }
    }
    /// <summary>
    /// 再抽一次按钮点击
    /// </summary>
    public void OnGachaOneGetAgainButtonClick()
    {
        if (EventOnOneGetAgainButtonClick != null)
        {
            EventOnOneGetAgainButtonClick();
        }
    }
    public void OnGachaTenGetConfirmButtonClick()
    {
        if (EventOnGachaGetConfirmClick != null)
        {
            EventOnGachaGetConfirmClick();
        }
    }
    /// <summary>
    /// 限时跳卡界面的关闭按钮
    /// </summary>
    /// <param name="_obj"></param>
    public void OnSuperRareGachaCloseButtonClick(GameObject _obj)
    {
        // Closing only hides the popup; its fields are filled again the next time the recruit
        // button opens it.
        ShowSuperRareGachaDlg(false);
    }
    public void ShowSuperRareGachaDlg(bool _show)
    {
        NGUITools.SetActive(SuperRareGachaDlg, _show);
    }
    /// <summary>
    /// 刷新按钮
    /// </summary>
    /// <param name="_obj"></param>
    public void OnTLGRefreshButtonClick(GameObject _obj)
    {
        if (EventOnTLGRefreshButtonClick != null)
        {
            EventOnTLGRefreshButtonClick();
        }
    }
    /// <summary>
    /// The first call builds the animation controller through CutSceneCtrl and then starts the
    /// single SR draw sequence.
    /// </summary>
    public void ShowOneGet(ClientCardInfo cardInfo, SpriteInfo normalSpriteInfo, SpriteInfo cardSpriteInfo)
    {
        CutSceneCtrl.InitGachaCutScene(MallUICutSceneController.GachaType.SuperRare, cardInfo, normalSpriteInfo, cardSpriteInfo);
    }
    /// <summary>
    /// 一键获得时，直接播放GachaGetCutScene
    /// </summary>
    /// <param name="cardInfo"></param>
    /// <param name="normalSpriteInfo"></param>
    /// <param name="cardSpriteInfo"></param>
    public void ShowOneGetQuick(ClientCardInfo cardInfo, SpriteInfo normalSpriteInfo, SpriteInfo cardSpriteInfo)
    {
        // The animation is set up the same way as in ShowOneGet and is then told to jump straight
        // to the result display.
        CutSceneCtrl.InitGachaCutScene(MallUICutSceneController.GachaType.SuperRare, cardInfo, normalSpriteInfo, cardSpriteInfo);
        CutSceneCtrl.ShowOneGachaGetQuick(cardInfo, normalSpriteInfo);
    }
    public void ShowTenGet(List<ClientCardInfo> CardInfoList, Dictionary<string, SpriteInfo> spriteInfoDic)
    {
        // The ten-draw sequence uses the overload that takes the card list and a sprite dictionary
        // instead of a single card.
        CutSceneCtrl.InitGachaCutScene(CardInfoList, spriteInfoDic);
    }


    /// <summary>
    /// This makes the loop seamless. Landing on the first card, or on the template, jumps to the
    /// copy of card 0 at Count-2, and landing on the last copy jumps to the original card 1. With
    /// A, B, C, A', B', centring on A moves to A', and centring on B' moves to B.
    /// </summary>
    public void OnCardListSpringFinished()
    {
        if (cardSpriteList.Count < 2)
        {
            return;
        }
        UICenterOnChild centerOnChild = TLGCardListGrid.gameObject.GetComponent<UICenterOnChild>();
        if (centerOnChild.centeredObject == cardSpriteList[0].gameObject
            || centerOnChild.centeredObject == TLGCardSpriteSource.gameObject)
        {
            CenterCardListOnObject(cardSpriteList[cardSpriteList.Count - 2].gameObject);
        }
        else if (centerOnChild.centeredObject == cardSpriteList[cardSpriteList.Count - 1].gameObject)
        {
            CenterCardListOnObject(cardSpriteList[1].gameObject);
        }
    }
    protected void CenterCardListOnObject(GameObject _obj)
    {
        // The grid's parent must hold the clipping UIPanel that scrolls the cards.
        UIPanel panel = TLGCardListGrid.transform.parent.gameObject.GetComponent<UIPanel>();

        Transform cachedTransform = panel.transform;

        Vector3[] corners = panel.worldCorners;
        // NGUI's worldCorners lists bottom-left at index 0 and top-right at index 2, so their
        // midpoint is the panel centre. Both points are converted to panel-local space before they
        // are subtracted.
        Vector3 panelCenter = (corners[2] + corners[0]) * 0.5f;
        Vector3 offset = cachedTransform.InverseTransformPoint(_obj.transform.position) - cachedTransform.InverseTransformPoint(panelCenter);
        // Only horizontal movement is kept, so the jump never shifts the cards vertically.
        offset.y = 0;
        offset.z = 0;
        // The panel moves one way and its clip offset moves the other by the same amount, so the
        // visible window stays put while the content jumps. A card 200 units right of centre moves
        // the panel by -200 and the clip by +200.
        panel.transform.localPosition -= offset;
        panel.clipOffset += new Vector2(offset.x, 0);
    }
    public override void ClearContext()
    {
        // The runtime card and rank instances are detached and destroyed here, as in the refresh
        // methods.
        foreach (UISprite sprite in cardSpriteList)
        {
            sprite.gameObject.transform.parent = null;
            UnityEngine.Object.Destroy(sprite.gameObject);
        }
        cardSpriteList.Clear();

        foreach (GameActivityScoreRankItemController item in rankItemList)
        {
            item.gameObject.transform.parent = null;
            UnityEngine.Object.Destroy(item.gameObject);
        }
        rankItemList.Clear();

        // The animation controller is only cleared if it was ever created. Since it is not
        // destroyed, the next use of CutSceneCtrl reuses it.
        if (mCutSceneCtrl != null)
        {
            mCutSceneCtrl.ClearContext();
        }

        TLGBonusBoxCtrl01.ClearContext();
        TLGBonusBoxCtrl02.ClearContext();
        TLGBonusBoxCtrl03.ClearContext();

        // Listeners of the single-draw, ten-draw, draw-again and card-click events are dropped, so
        // a later owner starts without them.
        EventOnSuperRareGachaOneGetButtonClick = null;
        EventOnSuperRareGachaTenGetButtonClick = null;
        EventOnOneGetAgainButtonClick = null;

        EventOnSuperCardSpriteClick = null;
    }
    #endregion
    #region 属性
    /// <summary>
    /// The animation UI is created the first time this property is read. It is placed under
    /// TimeLimitedGachaCutSceneRoot at unit scale and zero position.
    /// </summary>
    public MallUICutSceneController CutSceneCtrl
    {
        get
        {
            if (mCutSceneCtrl == null)
            {
                mCutSceneCtrl = (UnityEngine.Object.Instantiate(GachaCutSceneUIPrefab) as GameObject).GetComponent<MallUICutSceneController>();
                mCutSceneCtrl.transform.parent = TimeLimitedGachaCutSceneRoot.transform;
                mCutSceneCtrl.gameObject.transform.localScale = Vector3.one;
                mCutSceneCtrl.gameObject.transform.localPosition = Vector3.zero;
                // The three handlers are wired only when the controller is created, so reading the
                // property again never adds them a second time.
                mCutSceneCtrl.EventOnOneGetAgainButtonClick += OnGachaOneGetAgainButtonClick;
                mCutSceneCtrl.EventOnOneGetConfirmButtonClick += OnGachaOneGetConfirmButtonClick;
                mCutSceneCtrl.EventOnTenGetConfirmButtonClick += OnGachaTenGetConfirmButtonClick;
            }
            return mCutSceneCtrl;
        }
    }
    #endregion
}
