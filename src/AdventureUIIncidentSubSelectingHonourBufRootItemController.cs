/*
 * One honour buff slot. Its setters write the occupation limit, the effect text and the honour
 * cost into labels. A click on SelectingHonourBufButton raises
 * eventOnSelectingHonourBufButtonClick with this slot's Index, which its parent sets.
 */
using System;
using UnityEngine;

public class AdventureUIIncidentSubSelectingHonourBufRootItemController : UIControllerBase {

    public int Index { get; set; }


    [AutoBind]
    public UILabel OccupationLabel;
    [AutoBind]
    public UILabel BufEffectInfoLabel;
    [AutoBind]
    public UIButton SelectingHonourBufButton;
    [AutoBind]
    public UILabel HonourCostNumberLabel;


    [HideInInspector]
    public event Action<int> eventOnSelectingHonourBufButtonClick;


    void Awake() {
        UIEventListener.Get(SelectingHonourBufButton.gameObject).onClick += OnSelectingHonourBufButtonClick;
    }
    
    public override void ClearContext() {
        eventOnSelectingHonourBufButtonClick = null;
    }

    /// <summary>
    /// Clearing first replaces any earlier handler, so refilling the slot does not make one click
    /// call the callback twice.
    /// </summary>
    public void InitHonourBuffButtonClickEvent(Action<int> action) {
        eventOnSelectingHonourBufButtonClick = null;
        eventOnSelectingHonourBufButtonClick += action;
    }

    public void SetOccpupationInfo(string info) {
        OccupationLabel.text = info;
    }

    public void SetBufEffectInfo(string info) {
        BufEffectInfoLabel.text = info;
    }

    public void SetHonourCostNumber(int num) {
        HonourCostNumberLabel.text = num.ToString();
    }

    /// <summary>
    /// Index is read when the click happens, so it reflects the last value assigned.
    /// </summary>
    void OnSelectingHonourBufButtonClick(GameObject go) {
        if (eventOnSelectingHonourBufButtonClick != null) {
            eventOnSelectingHonourBufButtonClick(Index);
        }
    }


}
