/*
 * Drives the level-selection screen of one PVE instance: it clones a hidden template level item
 * into a horizontal row, pads the row with invisible placeholders, and shows details, drops, stars
 * and reward boxes for the chosen level. UpdateLevels rebuilds the row and must run before
 * SetLevelSelected, UpdateSingleLevel or SetNewSignPveLevel, since those match items in
 * LevelCtrlList by LevelId. Selecting a level can start a coroutine that scrolls the row until
 * that level is in view. One arrow object and one new-sign object are created lazily and moved
 * between items. Button presses are forwarded to public events, which ClearContext empties.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Quaterex.ProjectM;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Tasks;
using Object = UnityEngine.Object;

internal class PveInstanceLevelsUIController : UIControllerBase
{
    [AutoBind]
    public UISprite BackGround;

    [AutoBind]
    public UIButton ReturnButton;

    [AutoBind]
    public UIButton MainUIButton;

    [AutoBind]
    public UILabel InstanceName;

    [AutoBind]
    public UILabel StrengthLabel;

    [AutoBind]
    public UIProgressBar StrengthProgressBar;

    [AutoBind]
    public UIButton DifficultEasyTab;

    [AutoBind]
    public UIButton DifficultHardTab;

    [AutoBind]
    public UIButton UnselectedDifficultEasyTab;

    [AutoBind]
    public UIButton UnselectedDifficultHardTab;

    [AutoBind]
    public UILabel HardLabel;

    [AutoBind]
    public UISprite HardLock;

    [AutoBind]
    public UIProgressBar StarProgressBar;

    [AutoBind]
    public UISprite StarProgressBarFront;

    /// <summary>
    /// Controllers of the real level items, in display order; the index here drives the scroll math
    /// in SetupScrollView.
    /// </summary>
    [HideInInspector]
    public List<PveInstanceLevelItemUIController> LevelCtrlList = new List<PveInstanceLevelItemUIController>();

    /// <summary>
    /// Invisible filler clones added after the real levels so the row always holds at least six
    /// slots.
    /// </summary>
    [HideInInspector]
    private List<GameObject> pendingItemList = new List<GameObject>(); 

    [AutoBind]
    public UILabel StarCountLabel;

    [AutoBind]
    public UIButton SweepOneButton;

    [AutoBind]
    public UIButton SweepFiveButton;

    [AutoBind]
    public UILabel LabelSweep;

    [AutoBind]
    public UIButton PlayButton;

    [AutoBind]
    public UILabel LevelDescLabel;

    [AutoBind]
    public UILabel LevelStrengthCostLabel;

    [AutoBind]
    public UILabel LevelRemainedChallengeCountLabel;

    [AutoBind("LevelPanel")]
    public UIScrollView LevelScrollView;

    [AutoBind("LevelPanel")]
    public UIPanel LevelPanel;

    [AutoBind("LevelItem0")]
    public GameObject FirstLevelGameObject;

    /// <summary>
    /// Horizontal gap between neighbouring level items, added to the item width when spacing
    /// clones.
    /// </summary>
    public int LevelsOffst;

    /// <summary>
    /// Scroll duration passed to MoveScrollViewOnce; the per-step distance is movement/time*10.
    /// </summary>
    public int setupScrollViewPosTime;

    // bonus item list
    [AutoBind]
    public PveInstanceLevelsBonusItemController BonusItem0;
    [AutoBind]
    public PveInstanceLevelsBonusItemController BonusItem1;
    [AutoBind]
    public PveInstanceLevelsBonusItemController BonusItem2;
    [AutoBind]
    public PveInstanceLevelsBonusItemController BonusItem3;
    /// <summary>
    /// Filled on first use by the bonusItemList property.
    /// </summary>
    private List<PveInstanceLevelsBonusItemController> _bonusItemList = new List<PveInstanceLevelsBonusItemController>();

    // tip box item list
    [AutoBind]
    public PveInstanceLevelsBoxItemController ItemBox1;
    [AutoBind]
    public PveInstanceLevelsBoxItemController ItemBox2;
    [AutoBind]
    public PveInstanceLevelsBoxItemController ItemBox3;

    // Arrow Sign
    [UnbindDependence]
    [AutoBind("Assets/ArtistAssets/Prefabs/UI/Effect/PropertyLevelArrowEffectUIPrefab.prefab", BindRange.InProject)]
    public GameObject SelectedArrowObj;
    /// <summary>
    /// Lazily created clone of SelectedArrowObj, shared by all level items.
    /// </summary>
    private GameObject _selectArrowObj;

    // NewSign
    [AutoBind("Assets/ArtistAssets/Prefabs/UI/Effect/PropertyNewEffectUIPrefab.prefab", BindRange.InProject)]
    [UnbindDependence]
    public GameObject NewSignObj;
    /// <summary>
    /// Lazily created clone of NewSignObj, handed to whichever level is marked new.
    /// </summary>
    private GameObject _newSignObj;

    /// <summary>
    /// Arrow offset inside the selected item; also the new start point of the arrow's tween.
    /// </summary>
    public Vector3 SelectArrowLocalPosition;

    public int ArrowDepth;

    public int NewSignDepth;

    [HideInInspector]
    public event Action EventOnReturnButtonClick;
    [HideInInspector]
    public event Action EventOnMainSceneButtonClick;
    [HideInInspector]
    public event Action EventOnPlayButtonClick;
    [HideInInspector]
    public event Action EventOnSweepOneButtonClick;
    [HideInInspector]
    public event Action EventOnSweepFiveButtonClick;
    [HideInInspector]
    public event Action EventOnDifficultHellTabClick;
    [HideInInspector]
    public event Action EventOnDifficultHardTabClick;
    [HideInInspector]
    public event Action EventOnDifficultEasyTabClick;

    /// <summary>
    /// Difficulty tabs listen to onPress on the unselected tab objects, so a tab is only pressable
    /// while not selected; the handlers ignore the release. The template item is hidden because it
    /// only serves as the source for clones, and the scroll view is taken from its parent,
    /// overriding the bound value.
    /// </summary>
    void Awake()
    {
        Debug.Log("PveInstanceLevelsUIController Awake");
        UIEventListener.Get(ReturnButton.gameObject).onClick += OnReturnButtonClick;
        UIEventListener.Get(MainUIButton.gameObject).onClick += OnMainSceneButtonClick;
        UIEventListener.Get(UnselectedDifficultEasyTab.gameObject).onPress += OnDifficultEasyTabClick;
        UIEventListener.Get(UnselectedDifficultHardTab.gameObject).onPress += OnDifficultHardTabClick;
        UIEventListener.Get(SweepOneButton.gameObject).onClick += OnSweepOneButtonClick;
        UIEventListener.Get(SweepFiveButton.gameObject).onClick += OnSweepFiveButtonClick;
        UIEventListener.Get(PlayButton.gameObject).onClick += OnPlayButtonClick;
        FirstLevelGameObject.SetActive(false);
        LevelScrollView = FirstLevelGameObject.transform.parent.GetComponent<UIScrollView>();
    }

    public void SetBackGround(SpriteInfo sprite)
    {
        BackGround.atlas = sprite.atlas;
        BackGround.spriteName = sprite.spriteName;
    }

    public void SetInstanceName(string name)
    {
        InstanceName.text = name;
    }

	
	/// <summary>
	/// Sets the strength label and fills the bar with curr/max, e.g. 30 of 120 gives 0.25.
	/// </summary>
	public void SetStrength(int curr,int max)
	{
		StrengthLabel.text = string.Format("{0}/{1}", curr, max);
		
		StrengthProgressBar.value = curr * 1.0f / max;	
	}

    /// <summary>
    /// Only these two exact strings are handled; any other value leaves all four tab objects as
    /// they were.
    /// </summary>
    public void SetDiffcult(string diffcult)
    {
        if (diffcult == "InstanceDifficultType_Easy")
        {
            DifficultEasyTab.gameObject.SetActive(true);
            DifficultHardTab.gameObject.SetActive(false);

            UnselectedDifficultEasyTab.gameObject.SetActive(false);
            UnselectedDifficultHardTab.gameObject.SetActive(true);
        }
        else if(diffcult == "InstanceDifficultType_Hard")
        {
            DifficultEasyTab.gameObject.SetActive(false);
            DifficultHardTab.gameObject.SetActive(true);

            UnselectedDifficultEasyTab.gameObject.SetActive(true);
            UnselectedDifficultHardTab.gameObject.SetActive(false);
        }
    }
	
	/// <summary>
	/// Same ratio as SetStrength, e.g. 9 of 36 stars fills a quarter of the bar.
	/// </summary>
	public void SetStarCount(int curr, int max)
	{
        StarCountLabel.text = string.Format("{0}/{1}", curr, max);

        StarProgressBar.value = curr * 1.0f / max;
	}

    /// <summary>
    /// Locked shows the lock sprite and greys the label.
    /// </summary>
    public void SetDifficultHardTabLockState(bool isLocked)
    {
        HardLock.gameObject .SetActive(isLocked);
        HardLabel.color = isLocked ? Color.gray : Color.white;
    }

    public void SetDifficultHellTabLockState(bool isLocked)
    {

    }

    /// <summary>
    /// Rebuilds the row from scratch: each level becomes a clone of the template, and the loop
    /// stops right after adding the first locked level, so later levels are not shown. Every
    /// level's Picture key must be present in spriteDict, as the indexer throws otherwise. Then
    /// placeholders pad the row up to six slots and the scroll view and clip offset are reset to
    /// the start.
    /// </summary>
    public void UpdateLevels(List<ClientPveLevelInfo> levelInfoList, Dictionary<string, SpriteInfo> spriteDict)
    {
        Debug.Log("PveInstanceLevelsUIController::UpdateLevels");
        foreach (var v in levelInfoList)
        {
            Debug.Log("LevelName="+v.LevelName+" IsLock="+v.IsLock);
        }
        ClearAllItems();
        ClientPveLevelInfo firstLockLevel = null;

        int i = 0;
        for (i = 0; i < levelInfoList.Count; i++)
        {
            ClientPveLevelInfo itemInfo = levelInfoList[i];
            // Clones are parented to the template's parent so they sit in the same scroll view.
            GameObject itemObj = Object.Instantiate(FirstLevelGameObject) as GameObject;
            itemObj.transform.parent = FirstLevelGameObject.transform.parent;
            Vector3 pos = FirstLevelGameObject.transform.localPosition;
            // Items are spaced by width plus gap; with width 200 and LevelsOffst 20, item 2 sits
            // 440 units right of the template.
            pos.x += i*(FirstLevelGameObject.GetComponent<UIWidget>().width+LevelsOffst);
            itemObj.transform.localPosition = pos;
            itemObj.transform.localScale = Vector3.one;
            itemObj.SetActive(true);
            PveInstanceLevelItemUIController itemController = itemObj.GetComponent<PveInstanceLevelItemUIController>();
            itemController.LevelId = itemInfo.LevelId;
            itemController.SetBossLevel(itemInfo.IsEssenceLevel);
            itemController.SetName(itemInfo.LevelName);
            itemController.SetLocked(itemInfo.IsLock);
            itemController.SetStarCount((int)itemInfo.StarNum);
            itemController.SetChallengeCount((int)itemInfo.CompletedCountToday, (int)itemInfo.MaxChallengeCount,itemInfo.IsEssenceLevel,itemInfo.IsLock);
            itemController.SetPicture(spriteDict[itemInfo.ConfPveLevelInfo.Picture]);
            LevelCtrlList.Add(itemController);

            if(itemInfo.IsLock)
            {
                if(firstLockLevel == null)
                {
                    firstLockLevel = itemInfo;
                }
                // The locked level has already been added, so it is shown as the last item.
                break;
            }
        }


        // With three real levels this adds three placeholders, at slots 3, 4 and 5.
        for (int k = LevelCtrlList.Count; k < 6; k++)
        {
            GameObject obj = AppendPendingItem();
            pendingItemList.Add(obj);
        }
        LevelScrollView.transform.localPosition = new Vector3(0f, -5f, 0.0f);
        LevelPanel.clipOffset = new Vector2(0.0f,0.0f);
    }

    /// <summary>
    /// Placed after all current items because GetItemCount is read before the caller adds the new
    /// object to pendingItemList; alpha 0 keeps it invisible while it still takes up space in the
    /// row.
    /// </summary>
    private GameObject AppendPendingItem()
    {
        GameObject itemObj = Object.Instantiate(FirstLevelGameObject) as GameObject;
        itemObj.transform.parent = FirstLevelGameObject.transform.parent;
        Vector3 pos = FirstLevelGameObject.transform.localPosition;
        pos.x += GetItemCount() * (FirstLevelGameObject.GetComponent<UIWidget>().width + LevelsOffst);
        itemObj.transform.localPosition = pos;
        itemObj.transform.localScale = Vector3.one;
        itemObj.SetActive(true);
        itemObj.GetComponent<UIWidget>().alpha = 0f;
        return itemObj;
    }

    public int GetItemCount()
    {
        return LevelCtrlList.Count + pendingItemList.Count;
    }

    /// <summary>
    /// Destroys both real and placeholder clones and empties both lists; the template is untouched.
    /// </summary>
    private void ClearAllItems()
    {
        foreach (var details in LevelCtrlList)
        {
            Destroy(details.gameObject);
        }
        LevelCtrlList.Clear();
        foreach (var details in pendingItemList)
        {
            Destroy(details.gameObject);
        }
        pendingItemList.Clear();
    }

    /// <summary>
    /// Refreshes the display of an already built item in place; a level not in the row is ignored.
    /// </summary>
    public void UpdateSingleLevel(ClientPveLevelInfo level)
    {
        foreach (var item in LevelCtrlList)
        {
            if (item.LevelId == level.LevelId)
            {
                item.SetBossLevel(level.IsEssenceLevel);
                item.SetName(level.LevelName);
                item.SetLocked(level.IsLock);
                item.SetStarCount((int)level.StarNum);
                item.SetChallengeCount((int)level.CompletedCountToday, (int)level.MaxChallengeCount, level.IsEssenceLevel, level.IsLock);
            }
        }
    }

    /// <summary>
    /// Hides all three boxes, then shows up to min(3, boxIdAndNeedStars.Count) of them; boxStates
    /// must have an entry for each shown box. Each box is placed along the star bar by its needed
    /// stars as a share of currDifficultyStarNumMax.
    /// </summary>
    public void SetDifficultyBoxInfo(List<KeyValuePair<int, int>> boxIdAndNeedStars, List<byte> boxStates, int currDifficultyStarNumMax)
    {
        PveInstanceLevelsBoxItemController[] boxItemArray = new PveInstanceLevelsBoxItemController[] {ItemBox1, ItemBox2, ItemBox3};

        foreach (PveInstanceLevelsBoxItemController boxItem in boxItemArray)
        {
            boxItem.gameObject.SetActive(false);
        }

        int s = Math.Min(boxItemArray.Length, boxIdAndNeedStars.Count);
        for (int i = 0; i < s; i++)
        {
            boxItemArray[i].gameObject.SetActive(true);
            int barWidth = StarProgressBarFront.width;

            boxItemArray[i].SetBoxItemId(boxIdAndNeedStars[i].Key);
            boxItemArray[i].SetBoxState(boxStates[i]);
            boxItemArray[i].SetBoxIndex(i);
            boxItemArray[i].SetStarNum(boxIdAndNeedStars[i].Value);
            // X runs from the bar's left edge at -width/2: with width 400, 10 needed stars and a
            // maximum of 30, x = -200 + 133.3, truncated to -66; y keeps the box's current height.
            boxItemArray[i].SetBoxPosition(new Vector3
                {
                    x = (int)(-(StarProgressBarFront.width/2.0f) +
                        StarProgressBarFront.width*(boxIdAndNeedStars[i].Value*1.0f/currDifficultyStarNumMax)),
                    y = boxItemArray[i].transform.localPosition.y
                });
        }
    }

    /// <summary>
    /// The same callback is given to every box, which receives the clicked box's controller.
    /// </summary>
    public void RegBoxItemClickEvent(Action<PveInstanceLevelsBoxItemController> action)
    {
        PveInstanceLevelsBoxItemController[] boxItemArray = new PveInstanceLevelsBoxItemController[] { ItemBox1, ItemBox2, ItemBox3 };

        foreach (PveInstanceLevelsBoxItemController boxItem in boxItemArray)
        {
            boxItem.SetBoxItemClickEvent(action);
        }
    }

    /// <summary>
    /// Destroying the level item it was parented to also destroys the arrow; Unity then compares it
    /// equal to null and this getter clones a fresh one.
    /// </summary>
    private GameObject selectArrowObj
    {
        get
        {
            if (_selectArrowObj == null)
            {
                _selectArrowObj = Object.Instantiate(SelectedArrowObj) as GameObject;
            }
            return _selectArrowObj;
        }
    }

    private GameObject newSignObj
    {
        get
        {
            if(_newSignObj == null)
            {
                _newSignObj = Object.Instantiate(NewSignObj) as GameObject;
            }
            return _newSignObj;
        }
    }

    /// <summary>
    /// Moves the shared arrow onto the matching item and restarts its bob tween from
    /// SelectArrowLocalPosition while keeping the tween's original displacement.
    /// </summary>
    private void SetArrowDirectLevel(ClientPveLevelInfo level)
    {
        foreach (var item in LevelCtrlList)
        {
            if (item.LevelId == level.LevelId)
            {
                selectArrowObj.SetActive(true);
                selectArrowObj.transform.parent = item.gameObject.transform;
                selectArrowObj.transform.localScale = Vector3.one;
                selectArrowObj.transform.localPosition = SelectArrowLocalPosition;
                UISprite arrowSprite = selectArrowObj.GetComponent<UISprite>();
                arrowSprite.enabled = true;
                arrowSprite.depth = ArrowDepth;
                TweenPosition arrowTween = selectArrowObj.GetComponent<TweenPosition>();
                // If the tween ran from (0,0) to (0,10), the delta (0,10) is kept and the new end
                // is SelectArrowLocalPosition plus (0,10).
                Vector3 delta = arrowTween.to - arrowTween.from;
                arrowTween.from = SelectArrowLocalPosition;
                arrowTween.to = arrowTween.from + delta;
                arrowTween.enabled = true;
                arrowTween.ResetToBeginning();
            }
        }
    }

    /// <summary>
    /// Marks the given level selected and every other item unselected, then fills description,
    /// remaining challenges and strength cost. It optionally scrolls the level into view, shows up
    /// to four drop items and moves the arrow. The three drop lists are read by the same index, so
    /// the sprite and fragment lists must be at least as long as the shown part of the name list.
    /// </summary>
    public void SetLevelSelected(ClientPveLevelInfo level, List<string> dropItemNameList, List<SpriteInfo> dropItemSpriteList, List<bool> dropItemIsFragmentList, bool updateScrollviewPos = true, bool needSelectedEffect = true, EventDelegate.Callback onEffectFinished = null)
    {
        foreach (var item in LevelCtrlList)
        {
            if (item.LevelId == level.LevelId)
            {
                item.SetSelected(true, needSelectedEffect, onEffectFinished);
            }
            else
            {
                item.SetSelected(false);
            }
        }
        SetLevelDesc(level.ConfPveLevelInfo.Desc);
        // Remaining challenges are the daily maximum minus today's completions.
        SetLevelRemainedChallengeCount((int)(level.MaxChallengeCount - level.CompletedCountToday));
        SetLevelStrengthCost((int)level.ConfPveLevelInfo.StrengthCost);
        if (updateScrollviewPos)
        {
            SetupScrollView(level.LevelId);
        }

        // update LevelsBonusItem
        foreach (PveInstanceLevelsBonusItemController bonusItem in bonusItemList)
        {
            bonusItem.gameObject.SetActive(false);
        }

        // Drops beyond the four bonus slots are not shown.
        int s = Math.Min(bonusItemList.Count, dropItemNameList.Count);
        for (int i = 0; i < s; i++)
        {
            bonusItemList[i].gameObject.SetActive(true);
            bonusItemList[i].SetItem(dropItemNameList[i], dropItemSpriteList[i], dropItemIsFragmentList[i]);
        }

        SetArrowDirectLevel(level);
    }

    /// <summary>
    /// The single shared sign is deactivated before the item takes it; the item decides how to show
    /// it.
    /// </summary>
    public void SetNewSignPveLevel(ClientPveLevelInfo level)
    {
        foreach (var item in LevelCtrlList)
        {
            if (item.LevelId == level.LevelId)
            {
                newSignObj.SetActive(false);
                item.SetNewSigned(newSignObj,NewSignDepth);
            }
        }
    }

    private void SetLevelDesc(string desc)
    {
        LevelDescLabel.text = desc;
    }

    private void SetLevelStrengthCost(int cost)
    {
        LevelStrengthCostLabel.text = cost.ToString();
    }

    /// <summary>
    /// The sweep label shows at most five, e.g. 8 remaining shows 5 and 3 shows 3; at zero or below
    /// the five-sweep button is hidden.
    /// </summary>
    public void SetLevelRemainedChallengeCount(int curr)
    {
        LevelRemainedChallengeCountLabel.text = curr.ToString();
        var sweepCount = Math.Min(5, curr);
        LabelSweep.text = sweepCount.ToString();
        if (sweepCount > 0)
        {
            SweepFiveButton.gameObject.SetActive(true);
        }
        else
        {
            SweepFiveButton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Finds the selected level's 1-based position and, if its right edge lies past the panel
    /// width, scrolls left by the overflow. With item width 200, LevelsOffst 20 and index 3, the
    /// right edge is 600 + 40 + 7 = 647; in a 600-wide panel that scrolls 47.
    /// </summary>
    private void SetupScrollView(int selectedLevelId)
    {
        LevelScrollView.ResetPosition();
        int selIndex = -1;
        for (int i = 0; i < LevelCtrlList.Count; i++)
        {
            if (LevelCtrlList[i].LevelId == selectedLevelId)
            {
                selIndex = i + 1;
            }
        }
        // A level not in the row leaves the view at its reset position.
        if (selIndex == -1)
        {
            return;
        }
        int itemWidth = FirstLevelGameObject.GetComponent<UIWidget>().width;
        int selItemRight = selIndex*itemWidth + (selIndex - 1)*LevelsOffst + 7;
        float viewPortWidth = LevelPanel.width;
        if (selItemRight > viewPortWidth)
        {
            var movement = selItemRight - viewPortWidth;
            // The move is started one update later through ExcuteNextUpdate rather than right
            // after ResetPosition.
            ExcuteNextUpdate(() => StartCoroutine(MoveScrollViewOnce(movement, setupScrollViewPosTime)));
        }

    }

    /// <summary>
    /// Moves the row left in steps every 0.01 seconds until the whole distance is covered; with
    /// movement 47 and time 100 each step is 4.7, so about ten steps.
    /// </summary>
    private IEnumerator MoveScrollViewOnce(float movement, int time)
    {
        float remainMovement = movement;
        float onceMovement = movement/time*10.0f;

        while (remainMovement != 0)
        {
            // The last step is clipped to what remains so the total equals movement.
            float finalMovement = Math.Min(onceMovement, remainMovement);
            LevelScrollView.MoveRelative(new Vector3{x = -finalMovement});
            remainMovement -= finalMovement;

            yield return new WaitForSeconds(0.01f);
        }
    }

    /// <summary>
    /// StopAllCoroutines halts every coroutine on this component, including a running scroll.
    /// </summary>
    public void StopScrollViewMoveProcess()
    {
        StopAllCoroutines();
    }

    /// <summary>
    /// Child controllers are cleared and all event subscribers dropped; the button listeners from
    /// Awake stay attached.
    /// </summary>
    public override void ClearContext()
    {
        bonusItemList.ForEach(elem => elem.ClearContext());
        LevelCtrlList.ForEach(elem => elem.ClearContext());

        EventOnDifficultEasyTabClick = null;
        EventOnDifficultHardTabClick = null;
        EventOnDifficultHellTabClick = null;
        EventOnMainSceneButtonClick = null;
        EventOnPlayButtonClick = null;
        EventOnReturnButtonClick = null;
        EventOnSweepOneButtonClick = null;
        EventOnSweepFiveButtonClick = null;
        ItemBox1.ClearContext();
        ItemBox2.ClearContext();
        ItemBox3.ClearContext();
    }

    /// <summary>
    /// Clears the three reward boxes only, without touching events or level items.
    /// </summary>
    public void ClearBoxEffect()
    {
        PveInstanceLevelsBoxItemController[] boxItemArray = new PveInstanceLevelsBoxItemController[] { ItemBox1, ItemBox2, ItemBox3 };
        foreach (PveInstanceLevelsBoxItemController boxItem in boxItemArray)
        {
            boxItem.ClearContext();
        }
    }

    private void OnReturnButtonClick(GameObject go)
    {
        if (EventOnReturnButtonClick != null)
        {
            EventOnReturnButtonClick();
        }
    }

    private void OnMainSceneButtonClick(GameObject go)
    {
        if (EventOnMainSceneButtonClick != null)
        {
            EventOnMainSceneButtonClick();
        }
    }
    private void OnPlayButtonClick(GameObject go)
    {
        if (EventOnPlayButtonClick != null)
        {
            EventOnPlayButtonClick();
        }
    }
    private void OnSweepOneButtonClick(GameObject go)
    {
        if (EventOnSweepOneButtonClick != null)
        {
            EventOnSweepOneButtonClick();
        }
    }
    private void OnSweepFiveButtonClick(GameObject go)
    {
        if (EventOnSweepFiveButtonClick != null)
        {
            EventOnSweepFiveButtonClick();
        }
    }

    /// <summary>
    /// Fires only on press down; the release call is ignored.
    /// </summary>
    private void OnDifficultHellTabClick(GameObject go,bool isPress)
    {
        if (!isPress)
        {
            return;
        }

        if (EventOnDifficultHellTabClick != null)
        {
            EventOnDifficultHellTabClick();
        }
    }
    private void OnDifficultHardTabClick(GameObject go, bool isPress)
    {
        if(!isPress)
        {
            return;
        }
        if (EventOnDifficultHardTabClick != null)
        {
            EventOnDifficultHardTabClick();
        }
    }
    private void OnDifficultEasyTabClick(GameObject go, bool isPress)
    {
        if (!isPress)
        {
            return;
        }
        if (EventOnDifficultEasyTabClick != null)
        {
            EventOnDifficultEasyTabClick();
        }
    }

    /// <summary>
    /// Lazily gathers the four bound bonus controllers on first access; the empty-count check keeps
    /// them from being added twice.
    /// </summary>
    private List<PveInstanceLevelsBonusItemController> bonusItemList
    {
        get
        {
            if (_bonusItemList.Count == 0)
            {
                _bonusItemList.Add(BonusItem0);
                _bonusItemList.Add(BonusItem1);
                _bonusItemList.Add(BonusItem2);
                _bonusItemList.Add(BonusItem3);
            }
            return _bonusItemList;
        }
    }
}
