/*
 * Shows the distance to the next special point and up to three path choices.
 * UpdateSelectingPathItems fills the fixed slots from (road type, event type) pairs and gives each
 * slot two callbacks, one for its incident button and one for its path button. Both callbacks are
 * called with the slot index. This class raises no event of its own: clicks reach the caller only
 * through those callbacks, and ClearContext removes them from every slot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Quaterex.ProjectM.Config;

public class AdventureUIIncidentSubSelectingPathRootController : UIControllerBase {

    [AutoBind]
    public UILabel PathNumberLabel;
    [AutoBind]
    public UILabel PathNextPointLabel;
    [AutoBind]
    public AdventureUIIncidentSubSelectingPathRootItemController PathButtonRoot1;
    [AutoBind]
    public AdventureUIIncidentSubSelectingPathRootItemController PathButtonRoot2;
    [AutoBind]
    public AdventureUIIncidentSubSelectingPathRootItemController PathButtonRoot3;

    private AdventureUIIncidentSubSelectingPathRootItemController[] _pathButtonList;


    void Awake() {
    }

    public override void ClearContext() {
        foreach (var item in PathButtonList) {
            item.ClearContext();
        }
    }

    public void SetNextSpecialPointDistance(string nextPointName, int num) {
        PathNextPointLabel.text = nextPointName;
        PathNumberLabel.text = num.ToString();
    }


    /// <summary>
    /// Key is the road type and Value is the event type. With one pair, only slot 0 shows, with
    /// Index 0; pairs past the third are ignored. pathInfoList must not be null.
    /// </summary>
    public void UpdateSelectingPathItems(List<KeyValuePair<AdventrueRoadType, AdventrueEventType>> pathInfoList, 
        Action<int> onPathItemIncidentInfoButtonClickAction, Action<int> OnPathItemPathButtonClickAction) {
        for (int i = 0; i < PathButtonList.Length; i++) {
            var item = PathButtonList[i];
            if (i < pathInfoList.Count) {
                item.gameObject.SetActive(true);
                item.Index = i;
                item.SetPathEventType(pathInfoList[i].Value);
                item.SetPathRoadType(pathInfoList[i].Key);
                item.InitIncidentInfoButtonClickEvent(onPathItemIncidentInfoButtonClickAction);
                item.InitPathButtonClickEvent(OnPathItemPathButtonClickAction);
            }
            else {
                item.gameObject.SetActive(false);
            }
        }
    }

    public AdventureUIIncidentSubSelectingPathRootItemController[] PathButtonList {
        get {
            if (_pathButtonList == null) {
                _pathButtonList = new AdventureUIIncidentSubSelectingPathRootItemController[] { PathButtonRoot1, PathButtonRoot2, PathButtonRoot3 };
            }
            return _pathButtonList;
        }
    }
}
