/*
 * Shows an image for the battle-lost screen and passes clicks on ReselectPathButton through
 * eventOnReselectPathButtonClick. Awake attaches the listener, and ClearContext empties the event
 * so that old handlers stop firing.
 */
using System;
using UnityEngine;
using Quaterex.ProjectM.Core;


public class AdventureUIIncidentSubBattleLostRootController : UIControllerBase {

    [AutoBind]
    public UIButton ReselectPathButton;
    [AutoBind]
    public UISprite BattleLoseSprite;


    [HideInInspector]
    public event Action eventOnReselectPathButtonClick;


    void Awake() {
        UIEventListener.Get(ReselectPathButton.gameObject).onClick += OnReselectPathButtonClick;
    }
    
    public override void ClearContext() {
        eventOnReselectPathButtonClick = null;
    }

    public void SetBattleLoseSprite(SpriteInfo sprite) {
        if (sprite != null) {
            BattleLoseSprite.atlas = sprite.atlas;
            BattleLoseSprite.spriteName = sprite.spriteName;
        }
        else {
            // A null SpriteInfo clears only the atlas, and spriteName keeps whatever value was set
            // before.
            BattleLoseSprite.atlas = null;
        }
    }

    void OnReselectPathButtonClick(GameObject go) {
        if (eventOnReselectPathButtonClick != null) {
            eventOnReselectPathButtonClick();
        }
    }
}
