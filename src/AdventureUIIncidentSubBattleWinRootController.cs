/*
 * Fills the battle-won screen. SetBattleWinType chooses between the award breakdown and a
 * no-battle message, SetHonourValueInfo and SetBattleWinInfo write the texts, and
 * SetBattleWinSprite swaps the image. A click on ContinueAdventureButton raises
 * eventOnContinueAdventureButtonClick, and ClearContext removes its subscribers. The setters do
 * not depend on each other, so callers may run them in any order.
 */
using System;
using UnityEngine;
using Quaterex.ProjectM.Core;


public class AdventureUIIncidentSubBattleWinRootController : UIControllerBase {

    [AutoBind]
    public GameObject BattleAwardRoot;
    [AutoBind]
    public UILabel BaseWinHonourNumberLabel;
    [AutoBind]
    public UILabel BattleStarNumberLabel;
    [AutoBind]
    public UILabel StarNumberLabel;
    [AutoBind]
    public UILabel EventAwardNumberLabel;
    [AutoBind]
    public UILabel FinalHonourNumberLabel;
    [AutoBind]
    public UILabel WinInfoWithNoBattle;
    [AutoBind]
    public UILabel BattleWinInfoLabel;
    [AutoBind]
    public UISprite BattleWinSprite;
    [AutoBind]
    public UIButton ContinueAdventureButton;


    [HideInInspector]
    public event Action eventOnContinueAdventureButtonClick;


    void Awake() {
        UIEventListener.Get(ContinueAdventureButton.gameObject).onClick += OnContinueAdventureButtonClick;
    }
    
    public override void ClearContext() {
        eventOnContinueAdventureButtonClick = null;
    }

    /// <summary>
    /// Exactly one of the two is visible afterwards: true shows BattleAwardRoot and hides
    /// WinInfoWithNoBattle, and false does the reverse.
    /// </summary>
    public void SetBattleWinType(bool battleExist) {
        if (battleExist) {
            BattleAwardRoot.SetActive(true);
            WinInfoWithNoBattle.gameObject.SetActive(false);
        }
        else {
            BattleAwardRoot.SetActive(false);
            WinInfoWithNoBattle.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Values are shown as given, with no check that finalHonour agrees with the other parts. The
    /// star value fills both BattleStarNumberLabel and StarNumberLabel.
    /// </summary>
    public void SetHonourValueInfo(int baseHonour, int star, int eventHonour, int finalHonour) {
        BaseWinHonourNumberLabel.text = baseHonour.ToString();
        BattleStarNumberLabel.text = star.ToString();
        StarNumberLabel.text = star.ToString();
        EventAwardNumberLabel.text = eventHonour.ToString();
        FinalHonourNumberLabel.text = finalHonour.ToString();
    }

    public void SetBattleWinInfo(string info) {
        BattleWinInfoLabel.text = info;
    }

    public void SetBattleWinSprite(SpriteInfo sprite) {
        if (sprite != null) {
            BattleWinSprite.atlas = sprite.atlas;
            BattleWinSprite.spriteName = sprite.spriteName;
        }
        else {
            // For a null sprite only the atlas is cleared, and the old spriteName stays.
            BattleWinSprite.atlas = null;
        }
    }

    void OnContinueAdventureButtonClick(GameObject go) {
        if (eventOnContinueAdventureButtonClick != null) {
            eventOnContinueAdventureButtonClick();
        }
    }
}
