/*
 * Displays a remaining count as text and passes clicks on the restart button to whoever subscribed
 * to eventOnRestartAdventureButtonClick. Awake attaches the click listener once, and ClearContext
 * drops every subscriber.
 */
using System;
using UnityEngine;

public class AdventureUIIncidentSubActivityLostRootController : UIControllerBase {

    [AutoBind]
    public UILabel ResidueNumberLabel;
    [AutoBind]
    public UIButton RestartAdventureButton;


    [HideInInspector]
    public event Action eventOnRestartAdventureButtonClick;


    void Awake() {
        UIEventListener.Get(RestartAdventureButton.gameObject).onClick += OnRestartAdventureButtonClick;
    }

    public override void ClearContext() {
        eventOnRestartAdventureButtonClick = null;
    }

    public void SetResidueNumber(int num) {
        ResidueNumberLabel.text = num.ToString();
    }

    void OnRestartAdventureButtonClick(GameObject go) {
        // When there is no subscriber, as after ClearContext, the click is ignored.
        if (eventOnRestartAdventureButtonClick != null) {
            eventOnRestartAdventureButtonClick();
        }
    }
}
