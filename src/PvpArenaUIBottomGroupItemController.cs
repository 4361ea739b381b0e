/*
 * Shows one challenger card in the arena's bottom row and reports clicks on the whole card. The
 * arena controller stores the ArenaEnemyInfo through SetArenaInfo, fills in name, level, icon and
 * rank, and toggles the focus background. The rank decides which of three medal groups (gold,
 * silver or brass) is visible. Level and icon are written into all three groups, so whichever
 * group is shown is already filled. The click event passes the card itself, so the listener can
 * read arenaInfo.
 */
using System;
using UnityEngine;

public class PvpArenaUIBottomGroupItemController : MonoBehaviour
{
    /// <summary>
    /// Kept for the arena controller, which reads EnemyName and FightPower from it when this card
    /// is the selected one.
    /// </summary>
    [HideInInspector]
    public Quaterex.ProjectM.Tasks.ArenaEnemyInfo arenaInfo;

    /// <summary>
    /// 挑战人名
    /// </summary>
    [AutoBind("ChallengerName")]
    public UILabel challengerNameLabel;

    /// <summary>
    /// 鼠标点击后出现的背景
    /// </summary>
    [AutoBind("FoucusBg")]
    public UISprite focusBgSprite;

    /// <summary>
    /// 星象青铜
    /// </summary>
    [AutoBind("Brass")]
    public GameObject BrassItem;

    /// <summary>
    /// 星象黄金
    /// </summary>
    [AutoBind("Gold")]
    public GameObject GoldItem;

    /// <summary>
    /// 星象稀银
    /// </summary>
    [AutoBind("Silver")]
    public GameObject silverItem;

    /// <summary>
    /// 对手排名
    /// </summary>
    [AutoBind("BrassEnemyRankLabel")]
    public UILabel brassEnemyRankLabel;

    /// <summary>
    /// 对手排名
    /// </summary>
    [AutoBind("GoldEnemyRankLabel")]
    public UILabel goldEnemyRankLabel;

    /// <summary>
    /// 对手排名
    /// </summary>
    [AutoBind("SilverEnemyRankLabel")]
    public UILabel silverEnemyRankLabel;

    /// <summary>
    /// 对手等级
    /// </summary>
    [AutoBind("BrassLvLabel")]
    public UILabel brassLvLabel;

    /// <summary>
    /// 对手等级
    /// </summary>
    [AutoBind("GoldLvLabel")]
    public UILabel goldLvLabel;

    /// <summary>
    /// 对手等级
    /// </summary>
    [AutoBind("SilverLvLabel")]
    public UILabel silverLvLabel;

    /// <summary>
    /// 对手头像
    /// </summary>
    [AutoBind("BrassIcon")]
    public UISprite brassIcon;

    /// <summary>
    /// 对手头像
    /// </summary>
    [AutoBind("GoldIcon")]
    public UISprite goldIcon;

    /// <summary>
    /// 对手头像
    /// </summary>
    [AutoBind("SilverIcon")]
    public UISprite silverIcon;

    [HideInInspector]
    public event Action<PvpArenaUIBottomGroupItemController> eventOnArenaGroupItemClick;

    void Awake()
    {
        // Listens on the card's own GameObject rather than on a child button, so the whole card
        // acts as the click target.
        UIEventListener.Get(gameObject).onClick += OnArenaGroupItemClick;
    }

    public void ClearContext()
    {
        // Drops every handler; the arena controller calls this for each card from its own
        // ClearContext.
        eventOnArenaGroupItemClick = null;
    }

    public void SetArenaInfo(Quaterex.ProjectM.Tasks.ArenaEnemyInfo info)
    {
        arenaInfo = info;
    }

    public void SetChallengerName(string name)
    {
        challengerNameLabel.text = name;
    }

    public void SetFocusState(bool isSelected)
    {
        focusBgSprite.gameObject.SetActive(isSelected ? true : false);
    }

    public void SetRankResult(int rank)
    {
        // Rank 1 shows gold, ranks up to 10 show silver, and anything above 10 shows brass; a rank
        // of 0 or below also falls into the silver branch. Each branch turns on one group and
        // writes the rank only into that group's label, so rank 7 gives the silver label "7".
        if (rank == 1)
        {
            GoldItem.SetActive(true);
            BrassItem.SetActive(false);
            silverItem.SetActive(false);

            goldEnemyRankLabel.text = rank.ToString();
        }
        else if (rank <= 10)
        {
            GoldItem.SetActive(false);
            BrassItem.SetActive(false);
            silverItem.SetActive(true);

            silverEnemyRankLabel.text = rank.ToString();
        }
        else
        {
            GoldItem.SetActive(false);
            BrassItem.SetActive(true);
            silverItem.SetActive(false);

            brassEnemyRankLabel.text = rank.ToString();
        }
    }

    public void SetLevel(uint level)
    {
        // All three labels get the same text, for example level 12 gives "Lv:  12" with two
        // spaces. SetRankResult decides which group is visible, so the two methods work in either
        // order.
        brassLvLabel.text = string.Format("Lv:  {0}", level.ToString());
        goldLvLabel.text = string.Format("Lv:  {0}", level.ToString());
        silverLvLabel.text = string.Format("Lv:  {0}", level.ToString());
    }

    public void SetIcon(Quaterex.ProjectM.Core.SpriteInfo sprite)
    {
        if (sprite != null)
        {
            brassIcon.atlas = sprite.atlas;
            brassIcon.spriteName = sprite.spriteName;

            goldIcon.atlas = sprite.atlas;
            goldIcon.spriteName = sprite.spriteName;

            silverIcon.atlas = sprite.atlas;
            silverIcon.spriteName = sprite.spriteName;
        }
        else
        {
            // With no sprite, only the atlas is cleared on all three icons; spriteName keeps its
            // earlier value.
            brassIcon.atlas = null;
            goldIcon.atlas = null;
            silverIcon.atlas = null;
        }
    }

    void OnArenaGroupItemClick(GameObject go)
    {
        if (eventOnArenaGroupItemClick != null)
            eventOnArenaGroupItemClick(this);
    }
}
