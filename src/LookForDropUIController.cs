/*
 * Shows where a collectible item drops: the panel controller fills the item header, then clones a
 * row template once per drop location and lays the clones out in a vertical column, padding with
 * invisible rows up to a minimum count. Each row controller holds its level ids and lock state and
 * reports clicks through a single replaceable handler. Callers rebuild rows with
 * UpdateDropItemPveInstanceList and then call RegDropItemClickEvent, because handlers are attached
 * only to rows that exist at that moment and are unlocked and clickable.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Quaterex.ProjectM.Core;

public class LookForDropItemUIController : UIControllerBase
{
    /// <summary>
    /// Both fields bind to the same ChapterSprite object: the sprite shows the chapter art and
    /// takes clicks, and its scale tween plays the click effect.
    /// </summary>
    [AutoBind("ChapterSprite")]
    public UISprite chapterSprite;
    [AutoBind("ChapterSprite")]
    public TweenScale tweenScale;
    [AutoBind("ChapterNameLabel")]
    public UILabel chapterName;
    [AutoBind("LevelLabel")]
    public UILabel levelInfoLabel;
    [AutoBind("Lock")]
    public UISprite lockSprite;
    [AutoBind("StarNumLabel")]
    public UILabel starNumLabel;
    [AutoBind("ChanllengeCountTipsLabel")]
    public UILabel chanllengeCountTipsLabel;

    /// <summary>
    /// False for padding rows, whose clicks are ignored even when a handler is set.
    /// </summary>
    [HideInInspector]
    public bool isClickable;
    [HideInInspector]
    public bool IsLock { get; private set; }
    [HideInInspector]
    public int PveInstanceId { get; private set; }
    [HideInInspector]
    public int PveLevelId { get; private set; }
    [HideInInspector]
    public string DifficultyInfo { get; private set; }

    [HideInInspector]
    public event Action<LookForDropItemUIController> eventOnDropItemInstanceClick;

    private void Awake()
    {
        UIEventListener.Get(chapterSprite.gameObject).onClick += OnDropItemPveInstanceClick;
    }

    /// <summary>
    /// Clears the event before adding, so calling this again replaces the earlier handler instead
    /// of stacking a second one.
    /// </summary>
    public void SetDropItemInstanceClickEvent(Action<LookForDropItemUIController> action)
    {
        this.eventOnDropItemInstanceClick = null;
        this.eventOnDropItemInstanceClick += action;
    }

    /// <summary>
    /// difficulty 0 maps to the easy key, 1 to the hard key, and every other value, negatives
    /// included, to the hell key; the string is stored as is, not looked up here.
    /// </summary>
    public void SetBaseInfo(int pveInstanceId, int pveLevelId, int difficulty)
    {
        this.PveInstanceId = pveInstanceId;
        this.PveLevelId = pveLevelId;

        if (difficulty == 0)
        {
            this.DifficultyInfo = "InstanceDifficultType_Easy";
        }
        else if (difficulty == 1)
        {
            this.DifficultyInfo = "InstanceDifficultType_Hard";
        }
        else
        {
            this.DifficultyInfo = "InstanceDifficultType_Hell";
        }
    }

    public void SetChapterSprite(SpriteInfo sprite)
    {
        // A null sprite clears only the atlas, which blanks the image while the old spriteName
        // stays set.
        if (sprite != null)
        {
            chapterSprite.atlas = sprite.atlas;
            chapterSprite.spriteName = sprite.spriteName;
        }
        else
        {
            chapterSprite.atlas = null;
        }
    }

    public void SetChapterName(string name)
    {
        chapterName.text = name;
    }

    /// <summary>
    /// "Hard" and "Stage 3" produce "Hard: Stage 3".
    /// </summary>
    public void SetLevelInfo(string difficulty, string levelName)
    {
        this.levelInfoLabel.text = string.Format("{0}: {1}", difficulty, levelName);
    }

    /// <summary>
    /// A locked row shows the lock and hides the challenge-count tips and star label; IsLock is
    /// saved so RegDropItemClickEvent can skip locked rows.
    /// </summary>
    public void SetLockState(bool isLocked)
    {
        if (isLocked)
        {
            this.lockSprite.gameObject.SetActive(true);
            this.chanllengeCountTipsLabel.gameObject.SetActive(false);
            this.starNumLabel.gameObject.SetActive(false);
        }
        else
        {
            this.lockSprite.gameObject.SetActive(false);
            this.chanllengeCountTipsLabel.gameObject.SetActive(true);
            this.starNumLabel.gameObject.SetActive(true);
        }

        IsLock = isLocked;
    }

    public void SetStarNum(string starInfo)
    {
        this.starNumLabel.text = starInfo;
    }

    /// <summary>
    /// Rewinds the scale tween and enables it to replay the effect from the start, with callback
    /// registered to run when it finishes.
    /// </summary>
    public void SetClickedEffect(EventDelegate.Callback callback)
    {
        tweenScale.SetOnFinished(callback);
        tweenScale.ResetToBeginning();
        tweenScale.enabled = true;
    }

    private void OnDropItemPveInstanceClick(GameObject go)
    {
        if (isClickable && this.eventOnDropItemInstanceClick != null)
        {
            this.eventOnDropItemInstanceClick(this);
        }
    }
}

public class LookForDropUIController : UIControllerBase
{
    [AutoBind("CloseButton")]
    public UIButton closeButton;
    [AutoBind("ItemIconSprite")]
    public UISprite itemSprite;
    [AutoBind("PuzzleIcon")]
    public UISprite puzzleIcon;
    [AutoBind("ItemNameLabel")]
    public UILabel itemNameLabel;
    [AutoBind("ItemCountLabel")]
    public UILabel itemCountLabel;
    [AutoBind("NoDropView")]
    public GameObject noDropViewObj;
    [AutoBind("NoVisibleDropView")]
    public GameObject noVisibleDropObj;
    [AutoBind("ChapterSource")]
    public GameObject chapterItem;

    /// <summary>
    /// Vertical gap in local units added between rows, and the least number of rows laid out,
    /// padded with invisible rows when there are fewer drops.
    /// </summary>
    public int distanceBetweenDropItem;
    public int minDropItemNum;

    [HideInInspector]
    public event Action eventOnCloseButtonClick;

    /// <summary>
    /// Rows created by the last UpdateDropItemPveInstanceList, real and padding alike; the template
    /// itself is not in it.
    /// </summary>
    private List<LookForDropItemUIController> _chapterItemList = new List<LookForDropItemUIController>();

    private void Awake()
    {
        UIEventListener.Get(closeButton.gameObject).onClick += OnCloseButtonClick;
    }

    /// <summary>
    /// Releases the close subscriber and calls ClearContext on every row, but leaves the rows in
    /// place.
    /// </summary>
    public override void ClearContext()
    {
        eventOnCloseButtonClick = null;

        foreach (var item in this._chapterItemList)
        {
            item.ClearContext();
        }
    }

    public void SetDropItemBaseInfo(SpriteInfo sprite, string itemName, int currItemNum, int maxItemNum)
    {
        if (sprite != null)
        {
            itemSprite.atlas = sprite.atlas;
            itemSprite.spriteName = sprite.spriteName;
        }
        else
        {
            itemSprite.atlas = null;
        }
        
        itemNameLabel.text = itemName;

        // With maxItemNum zero or below only the current count shows, e.g. "7"; otherwise both,
        // e.g. 7 and 20 give "7/20".
        if (maxItemNum <= 0)
        {
            itemCountLabel.text = currItemNum.ToString();
        }
        else
        {
            itemCountLabel.text = string.Format("{0}/{1}", currItemNum.ToString(), maxItemNum.ToString());
        }
    }

    public void SetPuzzleIconVisible(bool visible)
    {
        puzzleIcon.gameObject.SetActive(visible);
    }

    public void UpdateDropItemPveInstanceList(List<FragmentDropInfo> dropInfoList, List<SpriteInfo> spriteList, bool IsVisibleDropView = true)
    {
        // Destroys old rows and hides both placeholder views first. Hidden drop info shows the
        // not-visible view, an empty list shows the no-drop view, and both hide the template
        // without building rows. spriteList is read at the same index as dropInfoList, so it needs
        // at least as many entries.
        foreach (var item in this._chapterItemList)
        {
            GameObject.Destroy(item.gameObject);
        }
        this._chapterItemList.Clear();

        this.noDropViewObj.SetActive(false);
        this.noVisibleDropObj.SetActive(false);
        if (!IsVisibleDropView)
        {
            this.noVisibleDropObj.SetActive(true);
            this.chapterItem.SetActive(false);
        }
        else if(dropInfoList.Count == 0)
        {
            this.noDropViewObj.SetActive(true);
            this.chapterItem.SetActive(false);
        }
        else
        {
            // The template is activated so its clones come out active, and hidden again once all
            // clones exist.
            this.chapterItem.SetActive(true);
            // Row pitch is template height plus gap; row i sits itemHeight * i below the template,
            // so height 100 and gap 10 place rows 0, 110 and 220 units down.
            int itemHeight = this.chapterItem.GetComponent<UIWidget>().height + distanceBetweenDropItem;
            for (var i = 0; i < dropInfoList.Count; i++)
            {
                GameObject chapterObj = Instantiate(chapterItem) as GameObject;
                chapterObj.transform.parent = this.chapterItem.transform.parent;
                chapterObj.transform.localPosition = new Vector3() 
                {
                    x = this.chapterItem.transform.localPosition.x,
                    y = this.chapterItem.transform.localPosition.y - itemHeight * i,
                    z = this.chapterItem.transform.localPosition.z
                };
                // Setting transform.parent keeps world scale, so local scale is reset to one under
                // the shared parent.
                chapterObj.transform.localScale = Vector3.one;

                var dropInfo = dropInfoList[i];
                LookForDropItemUIController dropCtrl = chapterObj.GetComponent<LookForDropItemUIController>();

                dropCtrl.SetBaseInfo(dropInfo.PveInstanceId, dropInfo.PveLevelId, dropInfo.difficultyId);
                dropCtrl.SetChapterName(dropInfo.GetPveInstanceName());
                dropCtrl.SetChapterSprite(spriteList[i]);
                dropCtrl.SetLevelInfo(dropInfo.GetPveInstanceDifficultyInfo(), dropInfo.GetPveLevelName());
                dropCtrl.SetLockState(dropInfo.GetPveLevelLockState());
                dropCtrl.SetStarNum(dropInfo.GetChallengeCountInfo());
                dropCtrl.isClickable = true;
                // Disabled so the scale effect plays only when SetClickedEffect enables it.
                dropCtrl.tweenScale.enabled = false;

                this._chapterItemList.Add(dropCtrl);
            }

            // Pads up to minDropItemNum with rows made fully transparent and unclickable, e.g. 2
            // drops and a minimum of 4 add rows at indices 2 and 3; when drops already reach the
            // minimum the loop does not run.
            for (int i = dropInfoList.Count; i < minDropItemNum; i++)
            {
                GameObject chapterObj = Instantiate(chapterItem) as GameObject;
                chapterObj.transform.parent = this.chapterItem.transform.parent;
                chapterObj.transform.localPosition = new Vector3()
                {
                    x = this.chapterItem.transform.localPosition.x,
                    y = this.chapterItem.transform.localPosition.y - itemHeight * i,
                    z = this.chapterItem.transform.localPosition.z
                };
                chapterObj.transform.localScale = Vector3.one;
                chapterObj.GetComponent<UIWidget>().alpha = 0;
                LookForDropItemUIController dropCtrl = chapterObj.GetComponent<LookForDropItemUIController>();
                dropCtrl.isClickable = false;
                dropCtrl.tweenScale.enabled = false;

                this._chapterItemList.Add(dropCtrl);
            }

            this.chapterItem.SetActive(false);
        }
    }

    /// <summary>
    /// Attaches action, replacing any earlier handler, to each row that is unlocked and clickable;
    /// locked and padding rows get none, and rows built by a later rebuild need this call again.
    /// </summary>
    public void RegDropItemClickEvent(Action<LookForDropItemUIController> action)
    {
        for (var i = 0; i < _chapterItemList.Count; i++)
        {
            var item = _chapterItemList[i];

            if(item.IsLock == false && item.isClickable) 
            {
                item.SetDropItemInstanceClickEvent(action);
            }
        }
    }

    private void OnCloseButtonClick(GameObject go)
    {
        if (this.eventOnCloseButtonClick != null)
        {
            this.eventOnCloseButtonClick();
        }
    }
}
