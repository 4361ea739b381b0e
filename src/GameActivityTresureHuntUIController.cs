/*
 * Drives a treasure hunt panel that shows gold, reward icon and name, and activity times, and
 * relays taps on the begin button and reward icon to subscribers. Callers set each field through
 * the setters, and SetRewardItemInfo stores the type and id that a reward tap reports.
 */
using System;
using UnityEngine;
using EventDelegate = UIEventListener.VoidDelegate;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Config;

public class GameActivityTresureHuntUIController : UIControllerBase {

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

    private ItemType _itemType;
    private int _itemId;

    void Awake() {
        UIEventListener.Get(BeginButton.gameObject).onClick += OnBeginButtonClick;
        // Taps reach the private handlers, which raise the events; ClearContext removes
        // subscribers but these listeners stay.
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
        // Rather than showing the text, this hides the object two levels above the CountDown
        // label, which takes the label with it.
        CountDown.transform.parent.parent.gameObject.SetActive(false);
    }

    public void SetItemIconInfo(SpriteInfo sprite, string itemName, bool isFragment) {
        InfoLabel.text = itemName;
        if (sprite != null) {
            IconSprite.atlas = sprite.atlas;
            IconSprite.spriteName = sprite.spriteName;
        } else {
            // A null sprite clears the atlas, so the icon shows nothing.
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

    #region Events

    private void OnBeginButtonClick(GameObject go) {
        if (eventOnBeginButtonClick != null) {
            eventOnBeginButtonClick();
        }
    }

    private void OnRewardItemClick(GameObject go) {
        // Reports the values last given to SetRewardItemInfo, or the enum default and 0 if it was
        // never called.
        if (eventOnRewardItemClick != null) {
            eventOnRewardItemClick(_itemType, _itemId);
        }
    }

    #endregion

}
