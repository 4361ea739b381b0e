/*
 * Fills one row of the kongfu rob replay list: enemy icon, level, name, fight time, win or loss
 * picture, and a label part describing the fragment involved. The list controller calls the
 * setters after cloning the row and stores recordInstanceId. A press on the replay button raises
 * eventOnReplayButtonClick with the row itself, so a handler can read that id.
 */
using System;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using UnityEngine;

public class KongfuRobDlgReplayListItemController : UIControllerBase
{
    [AutoBind("ButtonReplay")]
    public UIButton buttonReplay;

    [AutoBind("Icon")]
    public UISprite enemyIconSprite;

    [AutoBind("LabelLv")]
    public UILabel enemyLevelLabel;

    [AutoBind("LabelName")]
    public UILabel enemyLabelName;

    [AutoBind("LabelTime")]
    public UILabel timeLabel;

    [AutoBind("LoseLabelPart")]
    public KongfuRobDlgReplayListItemLabelPartController loseLabelPart;

    [AutoBind("WinLabelPart")]
    public KongfuRobDlgReplayListItemLabelPartController winLabelPart;

    [AutoBind("Lose")]
    public GameObject LosePicture;

    [AutoBind("Win")]
    public GameObject WinPicture;

    /// <summary>
    /// Identifies the record this row shows; it is set by the owner, not by this class.
    /// </summary>
    [HideInInspector] public UInt64 recordInstanceId;

    [HideInInspector]
    public event Action<KongfuRobDlgReplayListItemController> eventOnReplayButtonClick;

    private void Awake()
    {
        UIEventListener.Get(buttonReplay.gameObject).onClick += OnReplayButtonClick;
    }

    /// <summary>
    /// Drops every replay-click subscriber; the button listener registered in Awake stays in place.
    /// </summary>
    public override void ClearContext()
    {
        eventOnReplayButtonClick = null;
    }

    public void SetIcon(SpriteInfo sprite)
    {
        enemyIconSprite.atlas = sprite.atlas;
        enemyIconSprite.spriteName = sprite.spriteName;
    }

    public void SetEnemyLevel(uint level)
    {

        // For example, level 12 shows as Lv.12.
        enemyLevelLabel.text = "Lv." + level.ToString();
    }

    public void SetTime(string time)
    {
        timeLabel.text = time;
    }

    public void SetFightResult(bool win)
    {
        LosePicture.SetActive(win ? false : true);
        WinPicture.SetActive(win ? true : false);
    }

    public void SetEnemyName(string name)
    {
        enemyLabelName.text = name;
    }

    /// <summary>
    /// Shows exactly one of the two label parts. fragmentPartIndex is zero-based, so 0 reads
    /// RobFragmentPartIndex_1. On a loss, the KongfuRob_DefenceFail text is appended to the part
    /// text.
    /// </summary>
    public void SetLabelPartInfo(bool win,int kongfuId,int fragmentPartIndex)
    {
        var kongfuData = LogicDataHelper.ConfigDataLoader.GetKongfuInfo(kongfuId);
        var kongfuName = kongfuData.Name;

        var formatName = string.Format("RobFragmentPartIndex_{0}", fragmentPartIndex+1);

        var partIndexData = LogicDataHelper.ConfigDataLoader.GetStringTableInfo(formatName);

        var partIndexInfo = partIndexData.Value + (win ? string.Empty : LogicDataHelper.ConfigDataLoader.GetStringTableInfo("KongfuRob_DefenceFail").Value);

        if (win)
        {
            loseLabelPart.unloadLabelPart();
            winLabelPart.SetupLabelPartInfo(kongfuName,partIndexInfo);
        }
        else
        {
            winLabelPart.unloadLabelPart();
            loseLabelPart.SetupLabelPartInfo(kongfuName,partIndexInfo);
        }
    }

    private void OnReplayButtonClick(GameObject go)
    {
        if (eventOnReplayButtonClick != null)
        {
            eventOnReplayButtonClick(this);
        }
    }
}
