/*
 * SetResidueNumber writes an integer into ResidueNumberLabel. A click on RestartAdventureButton
 * raises eventOnRestartAdventureButtonClick for its current subscribers, through a listener that
 * Awake attaches.
 */
using System;
using UnityEngine;

public class AdventureUIIncidentSubActivityWinRootController : UIControllerBase {

    [AutoBind]
    public UILabel ResidueNumberLabel;
    [AutoBind]
    public UIButton RestartAdventureButton;


    [HideInInspector]
    public event Action eventOnRestartAdventureButtonClick;

    void Awake() {
        UIEventListener.Get(RestartAdventureButton.gameObject).onClick += OnRestartAdventureButtonClick;
    }
    
    /// <summary>
    /// Removing all subscribers means later clicks reach nobody until a caller subscribes again.
    /// </summary>
    public override void ClearContext() {
        eventOnRestartAdventureButtonClick = null;
    }
    
    public void SetResidueNumber(int num) {
        ResidueNumberLabel.text = num.ToString();
    }

    void OnRestartAdventureButtonClick(GameObject go) {
        if (eventOnRestartAdventureButtonClick != null) {
            eventOnRestartAdventureButtonClick();
        }
    }
}
