/*
 * Shows a list of text lines in a popup and forwards close-button clicks to subscribers. It does
 * this by cloning the InfoItemSource label once per line and stacking the clones downward.
 * UpdateInfoItems reuses clones from earlier calls, creates new ones only when the list grows, and
 * hides any left over. Clones are never destroyed, so _infoUIItemList only grows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 弹出框UI界面的通用扩展
/// 可显示多行文本
/// CloseButton
/// SrouceItem【标准的弹出文本显示界面】
/// </summary>
public class InfoListUIController : UIControllerBase
{
    [AutoBind]
    public UILabel InfoItemSource; // 文本显示的Item

    [AutoBind]
    public UIButton CloseButton; // 关闭按钮

    public int distanceBetweenItems; // 弹出窗口，每条数据之间的距离

    /// <summary>
    /// Clones kept across calls; index i always holds the label for line i.
    /// </summary>
    private List<UILabel> _infoUIItemList = new List<UILabel>(); // 界面显示的Item列表

    // 界面关闭 按钮的点击事件
    [HideInInspector]
    public event Action eventOnCloseButtonClick;

    // 按钮绑定
    void Awake()
    {
        UIEventListener.Get(CloseButton.gameObject).onClick += OnCloseButtonClick;
    }

    #region Event Controll

    /// <summary>
    /// Drops all close subscribers; the button binding made in Awake stays.
    /// </summary>
    public override void ClearContext()
    {
        // 去除事件绑定
        eventOnCloseButtonClick = null;
    }

    #endregion

    public void UpdateInfoItems(List<string> infoList)
    {
        // 通过item源，实例化generaterItem

        InfoItemSource.gameObject.SetActive(true);

        for (int i = 0; i < infoList.Count; i++)
        {
            if (i < _infoUIItemList.Count)
            {
                _infoUIItemList[i].gameObject.SetActive(true);
                _infoUIItemList[i].text = infoList[i];
            }
            else
            {
                // 取出预制
                GameObject itemGo = Instantiate(InfoItemSource.gameObject) as GameObject;

                // 获取物体上的信息
                UILabel currInfoItem = itemGo.GetComponent<UILabel>();
                currInfoItem.text = infoList[i];

                int itemPivotDistanceOfY = distanceBetweenItems * i + currInfoItem.height * i;

                // Same parent, scale and rotation as the source, so the offset is measured in the
                // source's local space.
                itemGo.transform.parent = InfoItemSource.transform.parent;
                itemGo.transform.localScale = InfoItemSource.transform.localScale;
                itemGo.transform.localRotation = InfoItemSource.transform.localRotation;
                itemGo.transform.localPosition = InfoItemSource.transform.localPosition - new Vector3(0, itemPivotDistanceOfY, 0);

                _infoUIItemList.Add(currInfoItem);
            }
        }

        InfoItemSource.gameObject.SetActive(false);

        // 隐藏多余的项
        for (int i = infoList.Count; i < _infoUIItemList.Count; i++)
        {
            _infoUIItemList[i].gameObject.SetActive(false);
        }
    }

    #region Event Fire Out

    // 按钮事件绑定
    private void OnCloseButtonClick(GameObject go)
    {
        if (eventOnCloseButtonClick != null) eventOnCloseButtonClick();
    }

    #endregion
}
