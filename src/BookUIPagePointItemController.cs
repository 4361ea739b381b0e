/*
 * Controls one page indicator dot that shows either its selected or its unselected sprite and
 * reports its width from the selected sprite.
 */
using UnityEngine;

/// <summary>
/// 分页符
/// </summary>
public class BookUIPagePointItemController : UIControllerBase
{
    [AutoBind] public UISprite SelectedPoint;
    [AutoBind] public UISprite UnselectedPoint;

    #region Untiy生命周期

    private void Awake()
    {
        
    }

    #endregion

    /// <summary>
    /// 获取分页符宽度
    /// </summary>
    /// <returns>大小</returns>
    public int GetItemWidth()
    {
        return SelectedPoint.width;
    }  

    /// <summary>
    /// 设置选中状态
    /// </summary>
    public void SetSelectedState(bool isSelected)
    {
        // Exactly one of the two sprites is active after each call.
        SelectedPoint.gameObject.SetActive(isSelected);
        UnselectedPoint.gameObject.SetActive(isSelected == false);
    }  
}
