/*
 * Sets up the screen shown before a battle: an image, a row of four difficulty stars, and a start
 * button whose click raises eventOnStartBattleButtonClick. The stars are reached through StarList,
 * which gathers the four bound sprites in order the first time it is read.
 */
using System;
using UnityEngine;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;


public class AdventureUIIncidentSubPreparingFightRootController : UIControllerBase {

    [AutoBind]
    public UISprite PreparingFightSprite;
    [AutoBind]
    public UIButton StartBattleButton;
    [AutoBind]
    public UISprite Star01;
    [AutoBind]
    public UISprite Star02;
    [AutoBind]
    public UISprite Star03;
    [AutoBind]
    public UISprite Star04;

    private UISprite[] _starList;


    [HideInInspector]
    public event Action eventOnStartBattleButtonClick;


    void Awake() {
        UIEventListener.Get(StartBattleButton.gameObject).onClick += OnStartBattleButtonClick;
    }
    
    public override void ClearContext() {
        eventOnStartBattleButtonClick = null;
    }

    public void SetPreparingFightSprite(SpriteInfo sprite) {
        if (sprite != null) {
            PreparingFightSprite.atlas = sprite.atlas;
            PreparingFightSprite.spriteName = sprite.spriteName;
        }
        else {
            PreparingFightSprite.atlas = null;
        }
    }

    /// <summary>
    /// A star shows when its index is at most difficulty. So 0 shows one star, 2 shows three, 3 or
    /// more shows all four, and a negative value hides them all.
    /// </summary>
    public void SetBattleDifficultyLevel(int difficulty) {
        for (int i = 0; i < StarList.Length; i++) {
            var star = StarList[i];
            if (i <= difficulty) {
                star.gameObject.SetActive(true);
            }
            else {
                star.gameObject.SetActive(false);
            }
        }
    }

    void OnStartBattleButtonClick(GameObject go) {
        if (eventOnStartBattleButtonClick != null) {
            eventOnStartBattleButtonClick();
        }
    }


    /// <summary>
    /// The array is cached on first read, so it holds whatever Star01 to Star04 referenced at that
    /// moment.
    /// </summary>
    private UISprite[] StarList {
        get {
            if (_starList == null) {
                _starList = new UISprite[] { Star01, Star02, Star03, Star04 };
            }
            return _starList;
        }
    }
}
