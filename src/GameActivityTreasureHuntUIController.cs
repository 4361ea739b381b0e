/*
 * Fills the treasure hunt panel with gold, reward icon and name, activity period and time left,
 * and relays taps on the begin button and reward icon to subscribers. UpdateTreasureHuntInfo pulls
 * everything from GameClient's player context and drives the setters. The item type and id it
 * caches are what a later reward tap reports. ClearContext drops subscribers, while the listeners
 * hooked in Awake stay attached.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using EventDelegate = UIEventListener.VoidDelegate;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;

public class GameActivityTreasureHuntUIController : UIControllerBase {

    [AutoBind]
    public UILabel LabelCurrGoldValue;
    [AutoBind]
    public UISprite IconSprite;
    [AutoBind]
    public UISprite FragmentSprite;
    [AutoBind]
    public UILabel InfoLabel;
    [AutoBind]
    public UILabel CountDown;
    [AutoBind]
    public UILabel ActivityTimeInfoLabel;
    [AutoBind]
    public UIButton BeginButton;
    [AutoBind]
    public GameObject NewEventTag;

    [HideInInspector]
    public event Action eventOnBeginButtonClick;

    [HideInInspector]
    public event Action<ItemType, int> eventOnRewardItemClick;

    /// <summary>
    /// Cached by SetRewardItemInfo and read only when the icon is tapped; until then they hold the
    /// enum default and 0.
    /// </summary>
    private ItemType _itemType;
    private int _itemId;

    void Awake() {
        // The widgets call the private handlers, which in turn raise the public events, so
        // subscribers can change without rewiring the widgets.
        UIEventListener.Get(BeginButton.gameObject).onClick += OnBeginButtonClick;
        UIEventListener.Get(IconSprite.gameObject).onClick += OnRewardItemClick;
    }

    public override void ClearContext() {
        eventOnBeginButtonClick = null;
        eventOnRewardItemClick = null;
    }

    public void SetRewardItemInfo(ItemType itemType ,int itemId) {
        _itemType = itemType;
        _itemId = itemId;
    }

    public void SetCurrGold(int goldNum) {
        LabelCurrGoldValue.text = goldNum.ToString();
    }

    public void SetCountDown(string info) {
        CountDown.text = info;
    }

    public void SetItemIconInfo(SpriteInfo sprite, string itemName, bool isFragment) {
        InfoLabel.text = itemName;
        if (sprite != null) {
            IconSprite.atlas = sprite.atlas;
            IconSprite.spriteName = sprite.spriteName;
        } else {
            // With no sprite the atlas is cleared, which leaves the icon blank while the name
            // label still updates.
            IconSprite.atlas = null;
        }
        FragmentSprite.gameObject.SetActive(isFragment);
    }

    public void SetActivityTimeInfo(string info) {
        ActivityTimeInfoLabel.text = info;
    }

    public void SetNewEventTag(bool isActive) {
        NewEventTag.SetActive(isActive);
    }

    public void UpdateTreasureHuntInfo(Dictionary<string, SpriteInfo> spriteDict) {
        var playerContext = GameClient.instance.playerContext;
        SetRewardItemInfo(playerContext.treasureHuntContext.RewardItemType, playerContext.treasureHuntContext.RewardItemId);
        SetCurrGold(playerContext.goldMoney);

        // The table format receives year, month, day, hour and minute as arguments 0 to 4, and
        // both dates reuse it.
        var timeInfoFmt = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_TimeInfo", "").Value;
        var activityStartTime = playerContext.treasureHuntContext.StartTime;
        var timeInfo1 = string.Format(timeInfoFmt, activityStartTime.Year, activityStartTime.Month, activityStartTime.Day, activityStartTime.Hour, activityStartTime.Minute);

        var activityEndTime = playerContext.treasureHuntContext.EndTime;
        var timeInfo2 = string.Format(timeInfoFmt, activityEndTime.Year, activityEndTime.Month, activityEndTime.Day, activityEndTime.Hour, activityEndTime.Minute);

        // The start text, the separator string from the table and the end text are joined into one
        // label.
        SetActivityTimeInfo(timeInfo1 + LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_To", "").Value + timeInfo2);

        SpriteInfo sprite = null;
        // An icon path absent from spriteDict leaves sprite null, which blanks the icon below.
        spriteDict.TryGetValue(playerContext.treasureHuntContext.RewardItemIconPath, out sprite);
        if (sprite != null) {
            SetItemIconInfo(sprite, playerContext.treasureHuntContext.RewardItemName, playerContext.treasureHuntContext.RewardItemIsFragment);
        } else {
            SetItemIconInfo(null, playerContext.treasureHuntContext.RewardItemName, playerContext.treasureHuntContext.RewardItemIsFragment);
        }

        var countDownInfo = GetTreasureHuntTimeCountDown(activityEndTime);
        SetCountDown(countDownInfo);
    }

    public string GetTreasureHuntTimeCountDown(DateTime endTime) {
        var cur = GameClient.instance.playerContext.CurrentServerTime;
        // Once server time passes the end, a zero countdown is shown instead of a negative span.
        if (cur > endTime) {
            return "00:00:00";
        }

        var diff = endTime - cur;
        // Whole days fold into hours, so 1 day 2 h 3 min 4 s gives 26:03:04; beyond 99 hours the
        // first field grows past two digits.
        return String.Format("{0:00}:{1:00}:{2:00}", diff.Days * 24 + diff.Hours, diff.Minutes, diff.Seconds);
    }

    // bind events //
    private void OnBeginButtonClick(GameObject go) {
        if (eventOnBeginButtonClick != null) {
            eventOnBeginButtonClick();
        }
    }

    private void OnRewardItemClick(GameObject go) {
        if (eventOnRewardItemClick != null) {
            eventOnRewardItemClick(_itemType, _itemId);
        }
    }
}
