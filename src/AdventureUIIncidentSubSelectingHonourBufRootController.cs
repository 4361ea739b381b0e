/*
 * Shows the honour buff choices at a challenge point: a text label, three fixed item slots, and a
 * skip button whose click raises eventOnUnselectingHonourBufButtonClick. UpdateHonourBufItems
 * fills the slots from config entries and gives each slot the shared selection callback, which
 * receives the chosen slot's index. ClearContext clears the handlers of every slot as well as this
 * screen's own event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Quaterex.ProjectM.Config;


public class AdventureUIIncidentSubSelectingHonourBufRootController : UIControllerBase {

    [AutoBind]
    public UILabel ChallengeArrivedPointInfoLabel;
    [AutoBind]
    public AdventureUIIncidentSubSelectingHonourBufRootItemController HonourBufRoot1;
    [AutoBind]
    public AdventureUIIncidentSubSelectingHonourBufRootItemController HonourBufRoot2;
    [AutoBind]
    public AdventureUIIncidentSubSelectingHonourBufRootItemController HonourBufRoot3;
    [AutoBind]
    public UIButton UnselectingHonourBufButton;

    private AdventureUIIncidentSubSelectingHonourBufRootItemController[] _honourBufItemList;


    [HideInInspector]
    public event Action eventOnUnselectingHonourBufButtonClick;


    void Awake() {
        UIEventListener.Get(UnselectingHonourBufButton.gameObject).onClick += OnUnselectingHonourBufButtonClick;
    }
    
    public override void ClearContext() {
        foreach (var item in HonourBufItemList) {
            item.ClearContext();
        }
        eventOnUnselectingHonourBufButtonClick = null;
    }

    public void SetChallengeArrivedPointInfo(string info) {
        ChallengeArrivedPointInfoLabel.text = info;
    }

    /// <summary>
    /// Slot i takes bufInfoList[i]. With two entries, slots 0 and 1 show and slot 2 hides; entries
    /// past the third are not shown. bufInfoList must not be null.
    /// </summary>
    public void UpdateHonourBufItems(List<ConfAdventrueHonourBufInfo> bufInfoList, Action<int> onBufItemClickAction) {
        for (int i = 0; i < HonourBufItemList.Length; i++) {
            var item = HonourBufItemList[i];
            if (i < bufInfoList.Count) {
                item.gameObject.SetActive(true);
                // Index matches the position in bufInfoList, so the int the callback receives can
                // index back into that list.
                item.Index = i;
                item.SetOccpupationInfo(bufInfoList[i].LimitDesc);
                item.SetBufEffectInfo(bufInfoList[i].EffectDesc);
                item.SetHonourCostNumber(bufInfoList[i].NeedHonour);
                item.InitHonourBuffButtonClickEvent(onBufItemClickAction);
            }
            else {
                item.gameObject.SetActive(false);
            }
        }
    }

    void OnUnselectingHonourBufButtonClick(GameObject go) {
        if (eventOnUnselectingHonourBufButtonClick != null) {
            eventOnUnselectingHonourBufButtonClick();
        }
    }


    /// <summary>
    /// Built once on first read, in the order HonourBufRoot1, HonourBufRoot2, HonourBufRoot3, which
    /// fixes the slot index of each item.
    /// </summary>
    public AdventureUIIncidentSubSelectingHonourBufRootItemController[] HonourBufItemList {
        get {
            if (_honourBufItemList == null) {
                _honourBufItemList = new AdventureUIIncidentSubSelectingHonourBufRootItemController[] { HonourBufRoot1, HonourBufRoot2, HonourBufRoot3 };
            }
            return _honourBufItemList;
        }
    }
}
