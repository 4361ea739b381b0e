/*
 * Holds only the start button of the adventure screen. Awake hooks its click, which raises
 * eventOnStartAdventureButtonClick if anyone subscribed, and ClearContext removes all subscribers.
 */
using System;
using UnityEngine;

public class AdventureUIIncidentSubInitRootController : UIControllerBase {

    [AutoBind]
    public UIButton StartAdventureButton;


    [HideInInspector]
    public event Action eventOnStartAdventureButtonClick;


    void Awake() {
        UIEventListener.Get(StartAdventureButton.gameObject).onClick += OnStartAdventureButtonClick;
    }
    
    public override void ClearContext() {
        eventOnStartAdventureButtonClick = null;
    }

    void OnStartAdventureButtonClick(GameObject go) {
        if (eventOnStartAdventureButtonClick != null) {
            eventOnStartAdventureButtonClick();
        }
    }
}
