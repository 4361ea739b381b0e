/*
 * One row of a PvP ranking list, showing team name, level, rank, up to five character head sprites
 * and a check button. The owner fills the row through the setters and stores the row's
 * ProArenaPlayerRankInfo in playerInfo. A check-button click raises eventOnCheckButtonClick with
 * this row, so the handler can read playerInfo from it. GetHeight returns the container widget's
 * height.
 */
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;
using UnityEngine;

public class PvpRankItemUIController : UIControllerBase
{
    [AutoBindAttribute("BattleTeamNameLabel")]
    public UILabel battleTeamNameLabel;
    [AutoBindAttribute("CharacterHead01")]
    public UISprite characterHead01;
    [AutoBindAttribute("CharacterHead02")]
    public UISprite characterHead02;
    [AutoBindAttribute("CharacterHead03")]
    public UISprite characterHead03;
    [AutoBindAttribute("CharacterHead04")]
    public UISprite characterHead04;
    [AutoBindAttribute("CharacterHead05")]
    public UISprite characterHead05;
    [AutoBindAttribute("LVValue")]
    public UILabel levelLabel;
    [AutoBindAttribute("RankValueLabel")]
    public UILabel rankValueLabel;
    [AutoBindAttribute("CheckButton")]
    public UIButton checkButton;
    [AutoBindAttribute("ContainerWidget")]
    public UIWidget containWidget;

    [HideInInspector]
    public event Action<PvpRankItemUIController> eventOnCheckButtonClick;
    [HideInInspector]
    public ProArenaPlayerRankInfo playerInfo;

    void Awake()
    {
        // Awake runs once per instance, so the handler is attached once.
        UIEventListener.Get(checkButton.gameObject).onClick += OnCheckButtonClick;
    }

    
    public override void ClearContext ()
    {
        eventOnCheckButtonClick = null;
    }

    public void SetPlayerItemInfo(ProArenaPlayerRankInfo playerInfo)
    {
        this.playerInfo = playerInfo;
    }

    /// <summary>
    /// For example, 12 shows as "Lv.12".
    /// </summary>
    public void SetPlayerLevel(UInt32 level)
    {
        levelLabel.text = "Lv." + level;
    }

    public void SetPlayerName(string name)
    {
        battleTeamNameLabel.text = name;
    }

    public void SetPlayerRank(int rank)
    {
        rankValueLabel.text = rank.ToString();
    }

    /// <summary>
    /// Keys 0 to 4 pick the head slots, and keys outside that range are ignored. A missing key
    /// hides its slot. A key mapped to null keeps the slot visible but clears its atlas. Example:
    /// keys {0, 2} show the first and third heads and hide the other three.
    /// </summary>
    public void SetBattleTeam(Dictionary<int, SpriteInfo> spriteList)
    {
        UISprite[] array = new UISprite[5] {characterHead01, characterHead02, characterHead03, characterHead04, characterHead05};
        for (int i = 0; i < array.Length; i++)
        {
            SpriteInfo spriteInfo = null;
            if (spriteList.TryGetValue(i, out spriteInfo))
            {
                array[i].gameObject.SetActive(true);
                if (null != spriteInfo)
                {
                    array[i].atlas = spriteInfo.atlas;
                    array[i].spriteName = spriteInfo.spriteName;
                }
                else
                {
                    array[i].atlas = null;
                }
            }
            else
            {
                array[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Same effect on the click event as ClearContext.
    /// </summary>
    public void ClearCheckButtonClickEvent()
    {
        eventOnCheckButtonClick = null;
    }

    public int GetHeight()
    {
        return containWidget.height;
    }

    void OnCheckButtonClick(GameObject go)
    {
        if (null != eventOnCheckButtonClick)
        {
            eventOnCheckButtonClick(this);
        }
    }
}
