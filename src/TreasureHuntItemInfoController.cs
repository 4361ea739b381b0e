/*
 * Drives one treasure-hunt cell: its icon, a count badge and a puzzle marker. Awake caches the
 * UISprite on the same object and hooks its click. A click raises EventOnSpriteClick with this
 * controller, so a subscriber can tell which cell was pressed.
 */
using System;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;
using UnityEngine;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Config;

public class TreasureHuntItemInfoController : UIControllerBase
{
    [AutoBind]
    public UILabel NumberLabel;

    [AutoBind]
    public UISprite PuzzleSprite;

    public ConfTreasureHuntCheckerboardInfo StepConfInfo;

    public ProDropItemInfo proDropItemInfo;

    public ConfItem confItem;

    public int confItemNum;

    private UISprite uISprite;

    [HideInInspector]
    public event Action<TreasureHuntItemInfoController> EventOnSpriteClick;

    public void Awake()
    {
        // Can be null if the object has no UISprite. SetSprite checks for that.
        uISprite = gameObject.GetComponent<UISprite>();
        UIEventListener.Get(gameObject).onClick += OnSpriteClick;

    }

    private void OnSpriteClick(GameObject go)
    {
        if (EventOnSpriteClick != null)
        {
            // Passes itself so one handler can serve many cells.
            EventOnSpriteClick(this);
        }
    }

    public void SetNumberLabel(int num)
    {
        // The badge appears only for counts above one. With 1, 0 or a negative value it is hidden.
        if (num > 1)
        {
            NumberLabel.gameObject.SetActive(true);
            NumberLabel.text = num.ToString();
        }
        else
        {
            NumberLabel.gameObject.SetActive(false);
        }
    }

    public void SetSprite(SpriteInfo spriteInfo,bool isPuzzleSprite = false)
    {
        // Without a cached sprite, the atlas and name are skipped, but the puzzle marker below is
        // still updated.
        if (uISprite != null)
        {
            uISprite.atlas = spriteInfo.atlas;
            uISprite.spriteName = spriteInfo.spriteName;
        }
        // isPuzzleSprite defaults to false, so callers that omit it hide the marker.
        PuzzleSprite.gameObject.SetActive(isPuzzleSprite);
    }
}
