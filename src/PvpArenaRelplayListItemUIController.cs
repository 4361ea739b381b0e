/*
 * Drives one row of the PVP arena replay list. The list controller fills the row's labels, icon,
 * win/lose picture and rank-change arrows through the Set methods, and writes recordInstanceId
 * directly. The replay and share events pass the row itself, so a handler can read that id. Button
 * clicks are wired once in Awake through UIEventListener, and each event is raised only when a
 * handler is attached.
 */
using System;
using UnityEngine;

public class PvpArenaRelplayListItemUIController : UIControllerBase
{
    [AutoBind("ButtonReplay")]
    public UIButton buttonReplay;

    [AutoBind]
    public UIButton ShareButton;

    [AutoBind("Icon")]
    public UISprite enemyIconSprite;

    [AutoBind("LabelLv")]
    public UILabel enemyLevelLabel;

    [AutoBind("LabelName")]
    public UILabel enemyLabelName;

    [AutoBind("LabelRankChange")]
    public UILabel rankChangeLabel;

    [AutoBind("LabelTime")]
    public UILabel timeLabel;

    /// <summary>
    /// Raised with this row as the argument, so a handler can tell which record's replay was asked
    /// for; ClearContext sets it back to null.
    /// </summary>
    [HideInInspector]
    public event Action<PvpArenaRelplayListItemUIController> eventOnReplayButtonClick;

    /// <summary>
    /// Raised the same way, with this row as the argument, when the share button is clicked.
    /// </summary>
    [HideInInspector]
    public event Action<PvpArenaRelplayListItemUIController> eventOnShareButtonClick;

    [AutoBind("DownRedArrow")]
    public GameObject downArrow;

    [AutoBind("UpGreenArrow")]
    public GameObject upArrow;

    [AutoBind("Lose")]
    public GameObject LosePicture;

    [AutoBind("Win")]
    public GameObject WinPicture;

    /// <summary>
    /// Written by the list controller from the record's instance id; the row only keeps it for
    /// event handlers to read.
    /// </summary>
    [HideInInspector]
    public ulong recordInstanceId;

    void Awake()
    {
        UIEventListener.Get(buttonReplay.gameObject).onClick += OnReplayButtonClick;
        UIEventListener.Get(ShareButton.gameObject).onClick += OnShareButtonClick;
    }

    public override void ClearContext()
    {
        eventOnReplayButtonClick = null;
    }

    public void SetIcon(Quaterex.ProjectM.Core.SpriteInfo sprite)
    {
        enemyIconSprite.atlas = sprite.atlas;
        enemyIconSprite.spriteName = sprite.spriteName;
    }

    public void SetEnemyLevel(uint level)
    {
        enemyLevelLabel.text = "Lv." + level.ToString();
    }

    public void SetRankChange(int changeValue, bool needShow)
    {
        if (needShow)
        {
            rankChangeLabel.gameObject.SetActive(true);
            // Only the magnitude is printed, and colour and arrow give the direction: -3 shows "3"
            // in red with the down arrow, while 0 counts as a gain and shows "0" in green with the
            // up arrow.
            rankChangeLabel.text = Math.Abs(changeValue).ToString();
            if (changeValue >= 0)
            {
                rankChangeLabel.color = Color.green;
                downArrow.SetActive(false);
                upArrow.SetActive(true);
            }
            else if (changeValue < 0)
            {
                rankChangeLabel.color = Color.red;
                downArrow.SetActive(true);
                upArrow.SetActive(false);
            }
        }
        else
        {
            // Hidden mode turns off the label and both arrows, so no value left over from an
            // earlier record stays visible.
            rankChangeLabel.gameObject.SetActive(false);
            downArrow.SetActive(false);
            upArrow.SetActive(false);
        }
    }

    public void SetTime(string time)
    {
        timeLabel.text = time;
    }

    public void SetFightResult(bool win)
    {
        // Exactly one of the two pictures is active after this call.
        LosePicture.SetActive((win ? false : true));
        WinPicture.SetActive((win ? true : false));
    }

    public void SetEnemyName(string name)
    {
        enemyLabelName.text = name;
    }

    void OnReplayButtonClick(GameObject go)
    {
        if (eventOnReplayButtonClick != null)
            eventOnReplayButtonClick(this);
    }

    void OnShareButtonClick(GameObject go)
    {
        if (eventOnShareButtonClick != null)
            eventOnShareButtonClick(this);
    }
}
