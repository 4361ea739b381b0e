/*
 * Builds and runs the chapter selection screen. UpdateChapters destroys the previous tiles and
 * clones a hidden template tile once per chapter. It fills each ChapterSelectionItemUIController
 * from a ClientPveInstanceInfo and from a sprite lookup keyed by picture name. Tiles are laid out
 * in two columns running downwards, and the chapter count is compared with minScrollViewItemCount
 * to choose between showing the scrollbar and the bottom line. The two buttons are wired in Awake
 * and forwarded as plain events; ClearContext clears those events and each tile's click
 * subscribers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Core;

public class ChapterSelectionUIController : UIControllerBase
{ 
    #region 公有的属性
    [AutoBind("Background")]
    public UISprite background;
    [AutoBind("MainSceneButton")]
    public UIButton mainSceneButton;
    [AutoBind("ChaptersScrollView")]
    public UIScrollView chaptersScrollView;
    [AutoBind("ChapterInfoLabel")]
    public UILabel chapterInfoLabel;
    [AutoBind("EnterChapterButton")]
    public UIButton enterChapterButton;
    [AutoBind("FirstChapterItem")]
    public GameObject chapterItemSource;
    [AutoBind("ChaptersScrollbar")]
    public GameObject chaptersScrollBar;
    [AutoBind("BottomLine")]
    public GameObject bottomLine;
    #endregion

    /// <summary>
    /// Holds the tiles created by the latest UpdateChapters, in chapter order.
    /// </summary>
    [HideInInspector]
    public List<ChapterSelectionItemUIController> chapterItemList = new List<ChapterSelectionItemUIController>();

    /// <summary>
    /// horizontalDistance shifts odd-index tiles to the right; verticalDistance is the step down
    /// for each row of two.
    /// </summary>
    public int horizontalDistance;
    public int verticalDistance;
    /// <summary>
    /// With fewer chapters than this the scrollbar is hidden and the bottom line shown.
    /// </summary>
    public int minScrollViewItemCount;

    #region 事件与代理
    [HideInInspector]
    public event Action eventOnMainSceneButtonClick;
    [HideInInspector]
    public event Action eventOnEnterChapterButtonClick;
    #endregion

    #region MonoBehaviour
    private void Awake()
    {
        UIEventListener.Get(mainSceneButton.gameObject).onClick += OnMainSceneButtonClick;
        UIEventListener.Get(enterChapterButton.gameObject).onClick += OnEnterChapterButtonClick;
    }
    #endregion

    #region 继承的方法
    public override void ClearContext()
    {
        foreach (var item in chapterItemList)
        {
            item.ClearContext();
        }
        eventOnEnterChapterButtonClick = null;
        eventOnMainSceneButtonClick = null;
    }
    #endregion

    #region 公有的方法
    public void SetBackground(SpriteInfo sprite)
    {
        background.atlas = sprite.atlas;
        background.spriteName = sprite.spriteName;
    }

    public void SetChapterInfo(string info)
    {
        chapterInfoLabel.text = info;
    }

    public void UpdateChapters(List<ClientPveInstanceInfo> chapterInfoList, Dictionary<string, SpriteInfo> spriteInfoList, int? unlockInstanceId, GameObject unlockEffectObj)
    {
        //清空当前ScrollView
        foreach (var item in chapterItemList)
        {
            // Removes the previous set so only the tiles from this call stay in the scroll view.
            Destroy(item.gameObject);
        }
        chapterItemList.Clear();

        // For example, with minScrollViewItemCount 6 and 4 chapters the scrollbar is turned off.
        if (chapterInfoList.Count < minScrollViewItemCount)
        {
            chaptersScrollBar.SetActive(false);
        }
        else
        {
            chaptersScrollBar.SetActive(true);
        }

        for (var index = 0; index < chapterInfoList.Count; index++)
		{
            GameObject inst = Instantiate(chapterItemSource) as GameObject;
            // The template is deactivated at the end of each update, so clones of it start
            // inactive and must be switched on.
            inst.SetActive(true);
            inst.transform.parent = chapterItemSource.transform.parent;
            // Even indices stay in the template's column and odd ones move right, with each pair
            // one row lower; with horizontalDistance 300 and verticalDistance 200, index 5 gives
            // hd 300 and vd -400 because 5/2 is 2.
            int hd = index % 2 == 0 ? 0 : horizontalDistance;
            int vd =  - verticalDistance * (index / 2);
            inst.transform.localPosition = new Vector3
            {
                x = chapterItemSource.transform.localPosition.x + hd,
                y = chapterItemSource.transform.localPosition.y + vd,
                z = chapterItemSource.transform.localPosition.z,
            };
            // Assigning transform.parent keeps the world transform, so the local scale is reset to
            // 1 here.
            inst.transform.localScale = Vector3.one;

            ChapterSelectionItemUIController controller = inst.GetComponent<ChapterSelectionItemUIController>();
            
            controller.chapterId = chapterInfoList[index].InstanceId;
            controller.SetSequenceCount(index);
            controller.chapterDescription = chapterInfoList[index].ConfPveInstanceInfo.Describe;

            // Locked chapters use LockPicture and others use Picture; the needed key must be in
            // spriteInfoList, as the dictionary indexer throws KeyNotFoundException when it is
            // missing.
            controller.SetChapterPic(chapterInfoList[index].IsLock ? spriteInfoList[chapterInfoList[index].ConfPveInstanceInfo.LockPicture] : spriteInfoList[chapterInfoList[index].ConfPveInstanceInfo.Picture]);
            controller.SetChapterName(chapterInfoList[index].InstanceName);
            controller.SetChapterStar(chapterInfoList[index].TotalStarNumCurr, chapterInfoList[index].TotalStarNumMax);
            controller.SetLocked(chapterInfoList[index].IsLock);

            controller.instanceInfo = chapterInfoList[index];

            // Every tile built here starts clickable, locked or not.
            controller.isClickable = true;

            // Only the chapter whose id equals unlockInstanceId gets the unlock effect; a null id
            // skips this for all tiles.
            if (unlockInstanceId.HasValue && chapterInfoList[index].InstanceId == unlockInstanceId.Value)
            {
                controller.SetUnlockEffect(unlockEffectObj, spriteInfoList[chapterInfoList[index].ConfPveInstanceInfo.Picture]);
            }

            chapterItemList.Add(controller);
		}

        // The bottom line is shown exactly when the scrollbar was hidden above.
        bottomLine.SetActive(chapterInfoList.Count < minScrollViewItemCount);

        // Hides the template so only the clones appear.
        NGUITools.SetActive(chapterItemSource, false);
    }

    public void SetDefaultScrollValue()
    {
        UIScrollBar bar = chaptersScrollBar.GetComponent<UIScrollBar>();
        // Puts the scrollbar at 0, one end of its 0 to 1 range.
        bar.value = 0.0f;
    }
    #endregion

    #region 事件处理
    private void OnMainSceneButtonClick(GameObject go)
    {
        // No handler may be attached, for example after ClearContext.
        if(eventOnMainSceneButtonClick != null)
        {
            eventOnMainSceneButtonClick();
        }
    }

    private void OnEnterChapterButtonClick(GameObject go)
    {
        if (eventOnEnterChapterButtonClick != null)
        {
            eventOnEnterChapterButtonClick();
        }
    }
    #endregion
}
