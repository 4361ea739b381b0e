/*
 * Shows a gift's contents as a grid of GiftPreviewItemUIController rows made from ItemPrefab under
 * ItemRoot, plus a title and a close button. InitWithList reuses rows kept in
 * giftPreviewItemUIControllerList and creates more only when the list is longer than any shown
 * before. It fills each row from PlayerContext item details and the sprite dictionary, then hides
 * surplus rows and asks the UIGrid to lay out again. SetGetItemUIEffect plays an opening scale
 * tween, and the close button is reported through EventOnCloseButtonClik.
 */
using UnityEngine;
using Quaterex.ProjectM.ClientLogicData;
using System.Collections.Generic;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;
public class GiftPreviewUIController : UIControllerBase
{
    [AutoBind]
    public UILabel NameLabel;
    [AutoBind]
    public UIButton CloseButton;

    [AutoBind("Assets/ArtistAssets/Prefabs/UI/GiftPreviewItemPrefab.prefab", BindRange.InProject), UnbindDependence]
    public GameObject ItemPrefab;
    [AutoBind]
    public GameObject ItemRoot;

    public event System.Action EventOnCloseButtonClik;
    /// <summary>
    /// Rows are never destroyed here; the list only grows to the longest item list shown so far.
    /// </summary>
    List<GiftPreviewItemUIController> giftPreviewItemUIControllerList = new List<GiftPreviewItemUIController>();

    void Awake()
    {
        UIEventListener.Get(CloseButton.gameObject).onClick += OnCloseButtonClick;
    }

    public void SetName(string strName)
    {
        NameLabel.text = strName;
    }

    public void InitWithList(List<ProDropItemInfo> itemList, Dictionary<string, SpriteInfo> spriteDict)
    {
        for (int i = 0;i < itemList.Count;i++)
        {
            GiftPreviewItemUIController controller = null;
            // E.g. with 2 cached rows and 4 items, rows 0 and 1 are reused and rows 2 and 3 are
            // created.
            if(i>= giftPreviewItemUIControllerList.Count)
            {
                GameObject refObject = NGUITools.AddChild(ItemRoot, ItemPrefab);
                controller = refObject.GetComponent<GiftPreviewItemUIController>();
                giftPreviewItemUIControllerList.Add(controller);
            }
            else
            {
                controller = giftPreviewItemUIControllerList[i];
            }
            string itemSprite = null,nameInfo = null,itemInfo = null;bool isPuzzle = false;
            PlayerContext.GetDetailFromItemIdAndType((ItemType)itemList[i].Type, itemList[i].Id, out itemSprite, out nameInfo, out itemInfo, ref isPuzzle);

            controller.gameObject.SetActive(true);
            // itemSprite must be a key of spriteDict, since the indexer is used rather than
            // TryGetValue.
            controller.UpdateItemInfo(nameInfo, itemInfo, spriteDict[itemSprite], (int)itemList[i].Num,isPuzzle);
        }

        // Surplus cached rows are hidden, e.g. 5 cached rows and 3 items give temp 2, hiding rows
        // 3 and 4.
        var temp = giftPreviewItemUIControllerList.Count - itemList.Count;
        if (temp >  0)
        {
            for (int j = 0;j < temp;j++)
            {
                giftPreviewItemUIControllerList[j + itemList.Count].gameObject.SetActive(false);
            }
        }
        // Makes the grid lay out again after rows were added, shown or hidden.
        ItemRoot.GetComponent<UIGrid>().repositionNow = true;
    }

    public void SetGetItemUIEffect()
    {
        // Zero scale keeps the panel invisible until the tween starts.
        this.gameObject.transform.localScale = Vector3.zero;
        ExcuteNextUpdate(delegate(){
            var ts = this.gameObject.GetComponent<TweenScale>();
            if (ts != null)
            {
                // Resetting and sampling at 0 put the object back at the tween's start value
                // before enabling, so it replays from the beginning each time.
                ts.ResetToBeginning();
                ts.Sample(0, false);
                ts.enabled = true;
            }
        }, 9);
    }
    
    public void OnCloseButtonClick(GameObject go)
    {
        if (EventOnCloseButtonClik != null)
        {
            EventOnCloseButtonClik();
        }
    }

}
