/*
 * Runs the arena's main screen: the bottom row of challenger cards, the detail panel that compares
 * the selected enemy's team with the player's own, the three-tab header, the rank and
 * challenge-count labels, and the animated leader portraits. UpdateChallengers rebuilds the cards
 * from a template, and SetChallengerData fills each card. SetChallengerSelected fills the enemy
 * panel through SetChallengerDetailInfo, moves the focus background and records
 * currentSelectedItem. Every button only forwards its click through a matching event, and
 * ClearContext removes those handlers along with those of every card.
 */
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Tasks;
using UnityEngine;

/// <summary>
/// 竞技场主UI界面
/// </summary>
public class PvpArenaUIController : UIControllerBase
{
    /// <summary>
    /// Cards built by the last UpdateChallengers call, in left-to-right order;
    /// SetChallengerDetailInfo and SetChallengerSelected both walk this list to match and refocus
    /// cards.
    /// </summary>
    [HideInInspector]
    public List<PvpArenaUIBottomGroupItemController> challengerList = new List<PvpArenaUIBottomGroupItemController>();

    /// <summary>
    /// Written only by SetChallengerSelected; UpdateChallengers does not touch it.
    /// </summary>
    [HideInInspector]
    public PvpArenaUIBottomGroupItemController currentSelectedItem;

    /// <summary>
    /// 竞技奖励
    /// </summary>
    [AutoBind("ButtonBouns")]
    public UIButton buttonBouns;

    /// <summary>
    /// 排名
    /// </summary>
    [AutoBind("LabelRank")]
    public UILabel labelRank;

    /// <summary>
    /// 战斗中的标签按钮
    /// </summary>
    [AutoBind("TabFighting")]
    public UIButton buttonTabFighting;

    /// <summary>
    /// 排名中的标签按钮
    /// </summary>
    [AutoBind("TabRank")]
    public UIButton buttonTabRank;

    /// <summary>
    /// 兑换中的标签按钮
    /// </summary>
    [AutoBind("TabExchange")]
    public UIButton buttonTabExchange;

    /// <summary>
    /// 战斗中未选中的标签按钮
    /// </summary>
    [AutoBind("UnselectedTabFighting")]
    public UIButton buttonUnselectedTabFighting;

    /// <summary>
    /// 排名中未选中的标签按钮
    /// </summary>
    [AutoBind("UnselectedTabRank")]
    public UIButton buttonUnselectedTabRank;

    /// <summary>
    /// 兑换中未选中的标签按钮
    /// </summary>
    [AutoBind("UnselectedTabExchange")]
    public UIButton buttonUnselectedTabExchange;

    /// <summary>
    /// 返回主城按钮
    /// </summary>
    [AutoBind("ButtonHomeScene")]
    public UIButton buttonHomeScene;

    /// <summary>
    /// 敌方名称
    /// </summary>
    [AutoBind("EnemyNameLabel")]
    public UILabel enemyNameLabel;

    /// <summary>
    /// 自己名称
    /// </summary>
    [AutoBind("SelfNameLabel")]
    public UILabel selfNameLabel;

    /// <summary>
    /// 敌方阵容卡牌
    /// </summary>
    [AutoBind("EnemyIcon1")]
    public UISprite enemyIcon1;

    /// <summary>
    /// 敌方阵容卡牌
    /// </summary>
    [AutoBind("EnemyIcon2")]
    public UISprite enemyIcon2;

    /// <summary>
    /// 敌方阵容卡牌
    /// </summary>
    [AutoBind("EnemyIcon3")]
    public UISprite enemyIcon3;

    /// <summary>
    /// 敌方阵容卡牌
    /// </summary>
    [AutoBind("EnemyIcon4")]
    public UISprite enemyIcon4;

    /// <summary>
    /// 己方阵容卡牌
    /// </summary>
    [AutoBind("SelfIcon1")]
    public UISprite selfIcon1;

    /// <summary>
    /// 己方阵容卡牌
    /// </summary>
    [AutoBind("SelfIcon2")]
    public UISprite selfIcon2;

    /// <summary>
    /// 己方阵容卡牌
    /// </summary>
    [AutoBind("SelfIcon3")]
    public UISprite selfIcon3;

    /// <summary>
    /// 己方阵容卡牌
    /// </summary>
    [AutoBind("SelfIcon4")]
    public UISprite selfIcon4;

    /// <summary>
    /// 对方cutscene
    /// </summary>
    [AutoBind("EnemyCutSceneShow")]
    public GameObject enemyCutSceneShow;

    /// <summary>
    /// 对方领队
    /// </summary>
    [AutoBind("EnemyLeaderSprite")]
    public UISprite enemyLeaderSprite;

    /// <summary>
    /// 己方cutscene
    /// </summary>
    [AutoBind("SelfCutSceneShow")]
    public GameObject selfCutSceneShow;

    /// <summary>
    /// 己方领队
    /// </summary>
    [AutoBind("SelfLeaderSprite")]
    public UISprite selfLeaderSprite;

    /// <summary>
    /// 挑战次数
    /// </summary>
    [AutoBind("ChallengerTimesLabel")]
    public UILabel challengerTimesLabel;

    /// <summary>
    /// 敌方战力值
    /// </summary>
    [AutoBind("EnemyFightPowerValueLabel")]
    public UILabel enemyFightPowerValueLabel;

    /// <summary>
    /// Shown or hidden by UpdateArenaRecordEventTag.
    /// </summary>
    [AutoBind]
    public UISprite NewArenaRecordEventTag;
    /// <summary>
    /// 己方战力值
    /// </summary>
    [AutoBind("SelfFightPowerValueLabel")]
    public UILabel selfFightPowerValueLabel;

    /// <summary>
    /// 竞技场列表item对象
    /// </summary>
    [AutoBind("ChallengerSource")]
    public GameObject challengerSource;

    /// <summary>
    /// Horizontal gap added to the card template's width between neighbouring cards.
    /// </summary>
    public int distanceBetweenItems;

    /// <summary>
    /// 刷新按钮
    /// </summary>
    [AutoBind("ButtonRefresh")]
    public UIButton buttonRefresh;

    /// <summary>
    /// 战报按钮
    /// </summary>
    [AutoBind("ButtonRecord")]
    public UIButton buttonRecord;

    /// <summary>
    /// 战斗按钮
    /// </summary>
    [AutoBind("ButtonFight")]
    public UIButton buttonFight;

    /// <summary>
    /// alphaEffect and scaleEffect are two tween components on the same ButtonFightEffect object,
    /// and Awake restarts both of them together.
    /// </summary>
    [AutoBind("ButtonFightEffect")]
    public TweenAlpha alphaEffect;

    [AutoBind("ButtonFightEffect")]
    public TweenScale scaleEffect;

    [HideInInspector]
    public event Action eventOnButtonBounsClick;

    [HideInInspector]
    public event Action eventOnTabFightingClick;

    [HideInInspector]
    public event Action eventOnTabRankClick;

    [HideInInspector]
    public event Action eventOnTabExchangeClick;

    [HideInInspector]
    public event Action eventOnHomeButtonClick;

    [HideInInspector]
    public event Action eventOnRefreshButtonClick;

    [HideInInspector]
    public event Action eventOnRecordButtonClick;

    [HideInInspector]
    public event Action eventOnButtonFightClick;

    /// <summary>
    /// Only the unselected tab variants get click listeners here. The selected variants, shown by
    /// the SetTab*Selected methods, have none, so clicking the current tab raises no event.
    /// </summary>
    void Awake()
    {
        UIEventListener.Get(buttonBouns.gameObject).onClick += OnButtonBounsClick;
        UIEventListener.Get(buttonUnselectedTabFighting.gameObject).onClick += OnTabFightingClick;
        UIEventListener.Get(buttonUnselectedTabRank.gameObject).onClick += OnTabRankClick;
        UIEventListener.Get(buttonUnselectedTabExchange.gameObject).onClick += OnTabExchangeClick;
        UIEventListener.Get(buttonHomeScene.gameObject).onClick += OnHomeButtonClick;
        UIEventListener.Get(buttonRefresh.gameObject).onClick += OnRefreshButtonClick;
        UIEventListener.Get(buttonRecord.gameObject).onClick += OnRecordButtonClick;
        UIEventListener.Get(buttonFight.gameObject).onClick += OnButtonFightClick;
        
        // The restart of both tweens is handed to ExcuteNextUpdate with an argument of 1 rather
        // than run inline. Each tween is reset to its start before being enabled, so it plays from
        // the beginning.
        ExcuteNextUpdate(delegate()
        {
            alphaEffect.ResetToBeginning();
            alphaEffect.enabled = true;
            
            scaleEffect.ResetToBeginning();
            scaleEffect.enabled = true;
        },1);
    }

    public override void ClearContext()
    {
        // Cards get their handlers cleared as well, but they are not destroyed here;
        // UpdateChallengers is what removes them.
        foreach (PvpArenaUIBottomGroupItemController challenger in challengerList)
        {
            challenger.ClearContext();
        }

        eventOnButtonBounsClick = null;
        eventOnButtonFightClick = null;
        eventOnHomeButtonClick = null;
        eventOnRecordButtonClick = null;
        eventOnRefreshButtonClick = null;
        eventOnTabExchangeClick = null;
        eventOnTabFightingClick = null;
        eventOnTabRankClick = null;
    }

    public void UpdateChallengers(List<ArenaEnemyInfo> enemys, Dictionary<int, SpriteInfo> enemyMainIcons)
    {
        foreach (PvpArenaUIBottomGroupItemController challenger in challengerList)
        {
            // The old cards are destroyed before the list is emptied; Unity finishes destroying
            // them at the end of the frame.
            UnityEngine.Object.Destroy(challenger.gameObject);
        }

        challengerList.Clear();

        // The template is activated so that clones start active, and it is hidden again after the
        // loop so only the clones show.
        challengerSource.SetActive(true);

        // Cards step to the right. A template 200 wide with distanceBetweenItems of 20 puts card i
        // at x + 220 * i.
        int offx = challengerSource.GetComponent<UIWidget>().width + distanceBetweenItems;
        for (int i = 0; i < enemys.Count; i ++)
        {
            GameObject itemGo = Instantiate(challengerSource) as GameObject;
            itemGo.transform.parent = challengerSource.transform.parent;
            itemGo.transform.localPosition = new Vector3(
                challengerSource.transform.localPosition.x + offx * i,
                challengerSource.transform.localPosition.y,
                challengerSource.transform.localPosition.z);

            // Reparenting through transform.parent keeps the world scale, so the local scale is
            // reset to one.
            itemGo.transform.localScale = Vector3.one;
            
            PvpArenaUIBottomGroupItemController item = itemGo.GetComponent<PvpArenaUIBottomGroupItemController>();
            // The icon is looked up by the enemy's rank, so every EnemyRank must be a key of
            // enemyMainIcons; a missing key makes the Dictionary indexer throw
            // KeyNotFoundException.
            SetChallengerData(item, enemys[i], enemyMainIcons[enemys[i].EnemyRank]);
            
            challengerList.Add(item);
        }

        challengerSource.SetActive(false);
    }

    private void SetChallengerData(PvpArenaUIBottomGroupItemController arenaItem, ArenaEnemyInfo info, SpriteInfo mainIcon)
    {
        // Every freshly built card starts unfocused; focus is set only later, by
        // SetChallengerSelected.
        arenaItem.SetArenaInfo(info);
        arenaItem.SetChallengerName(info.EnemyName);
        arenaItem.SetFocusState(false);
        arenaItem.SetIcon(mainIcon);
        arenaItem.SetLevel(info.EnemyLevel);
        arenaItem.SetRankResult(info.EnemyRank);
    }

    /// <summary>
    /// Fills the enemy side of the detail panel. Icon slot i (0 to 3) takes teamIcons[i + 1], so
    /// element 0 is never shown here, and a slot with no matching element or with a null entry gets
    /// its atlas cleared. For a list of 3 entries, slots 0 and 1 show entries 1 and 2, and slots 2
    /// and 3 are cleared.
    /// </summary>
    public void SetChallengerDetailInfo(PvpArenaUIBottomGroupItemController selectedItem, List<SpriteInfo> teamIcons, int fightPower)
    {
        //设置选中的对手队伍信息
        if (selectedItem == null)
        {
            // With no selection, the enemy icons still come from teamIcons, but the name and fight
            // power come from GameClient.instance.playerContext.
            UISprite[] icons = new UISprite[] { enemyIcon1, enemyIcon2, enemyIcon3, enemyIcon4 };
            for (int i = 0; i < icons.Length; i ++)
            {
                if ((i + 1) >= teamIcons.Count)
                {
                    icons[i].atlas = null;
                }
                else if (teamIcons[i + 1] != null)
                {
                    icons[i].atlas = teamIcons[i + 1].atlas;
                    icons[i].spriteName = teamIcons[i + 1].spriteName;
                }
                else
                {
                    icons[i].atlas = null;
                }
            }

            SetEnemyNameLabel(GameClient.instance.playerContext.bjName);
            SetEnemyFightPower(GameClient.instance.playerContext.fightPower);
        }
        else
        {
            // A selectedItem that is not in challengerList changes no icons or labels, but every
            // listed card is still set unfocused.
            foreach (PvpArenaUIBottomGroupItemController bottomItem in challengerList)
            {
                if (selectedItem == bottomItem)
                {
                    UISprite[] icons = new UISprite[] { enemyIcon1, enemyIcon2, enemyIcon3, enemyIcon4 };
                    for (int i = 0; i < icons.Length; i ++)
                    {
                        if ((i + 1) >= teamIcons.Count)
                        {
                            icons[i].atlas = null;
                        }
                        else if (teamIcons[i + 1] != null)
                        {
                            icons[i].atlas = teamIcons[i + 1].atlas;
                            icons[i].spriteName = teamIcons[i + 1].spriteName;
                        }
                        else
                        {
                            icons[i].atlas = null;
                        }
                    }

                    // Name and fight power come from the card's stored ArenaEnemyInfo.
                    SetEnemyNameLabel(selectedItem.arenaInfo.EnemyName);
                    SetEnemyFightPower(selectedItem.arenaInfo.FightPower);
                }

                // This unfocuses every card, including the selected one, so a caller that wants a
                // focused card must set focus after this method returns.
                bottomItem.SetFocusState(false);
            }
        }
    }

    /// <summary>
    /// Uses the same slot mapping as the enemy panel: self icon i shows teamIcons[i + 1] and is
    /// cleared when that entry is absent or null.
    /// </summary>
    public void SetSelfDetailInfo(string bjName, List<SpriteInfo> teamIcons)
    {
        //设置己方队伍信息
        UISprite[] icons = new UISprite[] { selfIcon1, selfIcon2, selfIcon3, selfIcon4 };
        for (int i = 0; i < icons.Length; i ++)
        {
            if ((i + 1) >= teamIcons.Count)
            {
                icons[i].atlas = null;
            }
            else if (teamIcons[i + 1] != null)
            {
                icons[i].atlas = teamIcons[i + 1].atlas;
                icons[i].spriteName = teamIcons[i + 1].spriteName;
            }
            else
            {
                icons[i].atlas = null;
            }
        }

        SetSelfNameLabel(bjName);
    }

    public void SetChallengerSelected(PvpArenaUIBottomGroupItemController selectedItem, List<SpriteInfo> teamIcons)
    {
        foreach (PvpArenaUIBottomGroupItemController bottomItem in challengerList)
        {
            if (bottomItem == selectedItem)
            {
                // Order matters here: SetChallengerDetailInfo unfocuses every card, so the
                // selected card's focus has to be turned on after it.
                SetChallengerDetailInfo(bottomItem, teamIcons, bottomItem.arenaInfo.FightPower);
                bottomItem.SetFocusState(true);
            }
            else
            {
                bottomItem.SetFocusState(false);
            }
        }
        // Recorded even when selectedItem matched no card or is null; in that case every card has
        // been left unfocused.
        currentSelectedItem = selectedItem;
    }

    void OnButtonBounsClick(GameObject go)
    {
        if (eventOnButtonBounsClick != null)
            eventOnButtonBounsClick();
    }
    
    void OnTabFightingClick(GameObject go)
    {
        if (eventOnTabFightingClick != null)
            eventOnTabFightingClick();
    }
    
    void OnTabRankClick(GameObject go)
    {
        if (eventOnTabRankClick != null)
            eventOnTabRankClick();
    }
    
    void OnTabExchangeClick(GameObject go)
    {
        if (eventOnTabExchangeClick != null)
            eventOnTabExchangeClick();
    }

    void OnHomeButtonClick(GameObject go)
    {
        if (eventOnHomeButtonClick != null)
            eventOnHomeButtonClick();
    }

    void OnRefreshButtonClick(GameObject go)
    {
        if (eventOnRefreshButtonClick != null)
            eventOnRefreshButtonClick();
    }

    void OnRecordButtonClick(GameObject go)
    {
        if (eventOnRecordButtonClick != null)
            eventOnRecordButtonClick();
    }

    void OnButtonFightClick(GameObject go)
    {
        if (eventOnButtonFightClick != null)
            eventOnButtonFightClick();
    }

    public void SetLabelRank(int rank)
    {
        labelRank.text = rank.ToString();
    }

    /// <summary>
    /// Each SetTab*Selected method shows the selected variant of one tab and the unselected
    /// variants of the other two, so after any of these calls exactly one tab appears selected.
    /// </summary>
    public void SetTabFightingSelected()
    {
        buttonTabFighting.gameObject.SetActive(true);
        buttonUnselectedTabFighting.gameObject.SetActive(false);
        buttonTabRank.gameObject.SetActive(false);
        buttonUnselectedTabRank.gameObject.SetActive(true);
        buttonTabExchange.gameObject.SetActive(false);
        buttonUnselectedTabExchange.gameObject.SetActive(true);
    }

    public void SetTabRankSelected()
    {
        buttonTabFighting.gameObject.SetActive(false);
        buttonUnselectedTabFighting.gameObject.SetActive(true);
        buttonTabRank.gameObject.SetActive(true);
        buttonUnselectedTabRank.gameObject.SetActive(false);
        buttonTabExchange.gameObject.SetActive(false);
        buttonUnselectedTabExchange.gameObject.SetActive(true);
    }

    public void SetTabExchangeSelected()
    {
        buttonTabFighting.gameObject.SetActive(false);
        buttonUnselectedTabFighting.gameObject.SetActive(true);
        buttonTabRank.gameObject.SetActive(false);
        buttonUnselectedTabRank.gameObject.SetActive(true);
        buttonTabExchange.gameObject.SetActive(true);
        buttonUnselectedTabExchange.gameObject.SetActive(false);
    }

    private void SetEnemyNameLabel(string enemyName)
    {
        enemyNameLabel.text = enemyName;
    }

    private void SetSelfNameLabel(string selfName)
    {
        selfNameLabel.text = selfName;
    }

    /// <summary>
    /// Sets the enemy portrait, clearing only the atlas for a null sprite. Unless
    /// disableTweenEffect is true, it replays the entrance: the cut-scene object is placed at its
    /// TweenPosition start, and both the sprite's TweenAlpha and that TweenPosition restart. Both
    /// components must be present, because the GetComponent results are used without a check.
    /// </summary>
    [HideInInspector]
    public void SetEnemyLeaderSprite(SpriteInfo sprite ,bool disableTweenEffect = false)
    {
        if (sprite != null)
        {
            enemyLeaderSprite.atlas = sprite.atlas;
            enemyLeaderSprite.spriteName = sprite.spriteName;
        }
        else
        {
            enemyLeaderSprite.atlas = null;
        }

        if (!disableTweenEffect)
        {
            TweenAlpha spriteTweenAlpha = enemyLeaderSprite.GetComponent<TweenAlpha>();
            TweenPosition enemyTweenPosition = enemyCutSceneShow.GetComponent<TweenPosition>();
            
            // The object is snapped to the tween's from value before the restart, so it already
            // sits at the start point when the tween begins again.
            enemyCutSceneShow.transform.localPosition = enemyTweenPosition.from;
            
            spriteTweenAlpha.ResetToBeginning();
            spriteTweenAlpha.enabled = true;
            
            enemyTweenPosition.ResetToBeginning();
            enemyTweenPosition.enabled = true;
        }
    }

    /// <summary>
    /// Mirror of SetEnemyLeaderSprite for the player's own portrait and cut-scene object.
    /// </summary>
    [HideInInspector]
    public void SetSelfLeaderSprite(SpriteInfo sprite, bool disableTweenEffect = false)
    {
        if (sprite != null)
        {
            selfLeaderSprite.atlas = sprite.atlas;
            selfLeaderSprite.spriteName = sprite.spriteName;
        }
        else
        {
            selfLeaderSprite.atlas = null;
        }

        if (!disableTweenEffect)
        {
            TweenAlpha spriteTweenAlpha = selfLeaderSprite.GetComponent<TweenAlpha>();
            TweenPosition selfTweenPosition = selfCutSceneShow.GetComponent<TweenPosition>();

            selfCutSceneShow.transform.localPosition = selfTweenPosition.from;
            
            spriteTweenAlpha.ResetToBeginning();
            spriteTweenAlpha.enabled = true;
            
            selfTweenPosition.ResetToBeginning();
            selfTweenPosition.enabled = true;
        }
    }

    public void SetChallengerTimesLabel(int curTimes, int maxTimes)
    {
        // Shows the counts as current/maximum, for example 3 and 5 give "3/5".
        challengerTimesLabel.text = string.Format("{0}/{1}", curTimes.ToString(), maxTimes.ToString());
    }

    public void SetEnemyFightPower(int power)
    {
        enemyFightPowerValueLabel.text = power.ToString();
    }
    public void UpdateArenaRecordEventTag(bool hasNew)
    {
        // hasNew directly sets whether the marker is visible.
        NewArenaRecordEventTag.gameObject.SetActive(hasNew);
    }

    public void SetSelfFightPower(int power)
    {
        selfFightPowerValueLabel.text = power.ToString();
    }
}
