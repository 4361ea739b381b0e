/*
 * Lays out any number of dropped items in a four-column grid inside a scroll view, with one clone
 * of the ItemSource template per item. Each InitWithList call destroys the clones from the
 * previous call, resets the scroll view and bar to the start, and builds new clones. ClearContext
 * destroys the clones and hides the template.
 */
using UnityEngine;
using System.Collections.Generic;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;

public class GetAnyItemUIController : UIControllerBase {

    [AutoBind]
    public UIButton ConfirmButton;

    [AutoBind]
    public GetItemUIItemController ItemSource;

    [AutoBind]
    public UIScrollView scrollView;

    [AutoBind]
    public UIScrollBar scrollBar;

    public int itemCenterPointDistanceX = 0;
    public int itemCenterPointDistanceY = 0;

	private void Awake()
    {
    }

    // Item List

    private List<GetItemUIItemController> itemCtrlList = new List<GetItemUIItemController>();
    
    public void InitWithList(List<ProDropItemInfo> itemList, Dictionary<string, SpriteInfo> spriteDict)
    {
        foreach(var itemCtrl in itemCtrlList)
        {
            // Unity defers Destroy to the end of the frame, so old clones still exist until then.
            Destroy(itemCtrl.gameObject);
        }
        itemCtrlList.Clear();

        // The template must be active while cloning so the clones come out active. It is hidden
        // again at the end.
        ItemSource.gameObject.SetActive(true);

        scrollView.SetDragAmount(0.0f, 0.0f, false);
        scrollView.ResetPosition();
        scrollBar.value = 0.0f;

        for (int i = 0; i < itemList.Count; i++)
        {
            // Items fill rows left to right: i % 4 gives the column and i / 4 the row, with rows
            // going downward. For example, i = 6 gives column 2, row 1: x = sourceX + 2 * distX
            // and y = sourceY - distY.
            float posX = ItemSource.transform.localPosition.x + (i % 4) * itemCenterPointDistanceX;
            float posY = ItemSource.transform.localPosition.y - (i / 4) * itemCenterPointDistanceY;
            
            GameObject go = (GameObject)GameObject.Instantiate(ItemSource.gameObject);
            go.transform.parent = ItemSource.transform.parent;
            go.transform.localScale = Vector3.one;
            // z is left at 0.
            go.transform.localPosition = new Vector3(){x = posX, y = posY};

            GetItemUIItemController itemCtrl = go.GetComponent<GetItemUIItemController>();
            itemCtrl.SetDropItem(itemList[i], spriteDict, true);
            itemCtrlList.Add(itemCtrl);
        }

        ItemSource.gameObject.SetActive(false);
    }

    public override void ClearContext()
    {
        foreach(GetItemUIItemController controller in itemCtrlList)
        {
            Destroy(controller.gameObject);
        }
        itemCtrlList.Clear();
        ItemSource.gameObject.SetActive(false);
    }
}
