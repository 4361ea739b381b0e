/*
 * One entry in a kongfu selection list. It shows the kongfu's name, enhance level and icon, a
 * background chosen by star count, and a highlight when selected. The owner fills it with
 * SetKongfuInfo, toggles the highlight with SetSelectedState and receives clicks through
 * SetSelfClickEvent, which passes the entry itself. Clicks are dropped while isClickable is false.
 */
using System;
using UnityEngine;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Core;

/// <summary>
/// 某个功夫Item的控制类
/// </summary>
public class KongfuEnhanceSelectionListItemController : UIControllerBase
{
    #region Auto Bind members

    [AutoBind("Board")]
    public UISprite boardSprite;

    [AutoBind("CopperBG")]
    public UISprite copperBG;  // 铜色的底牌

    [AutoBind("GoldBG")]
    public UISprite goldBG;   // 金黄色

    [AutoBind("SilverBG")]
    public UISprite silverBG;  // 银色

    [AutoBind("KongfuNameLabel")]
    public UILabel kongfuNameLabel;

    [AutoBind("LevelValueLabel")]
    public UILabel levelValueLabel;

    [AutoBind("KongfuSprite")]
    public UISprite kongfuSprite;

    [AutoBind("Selected")]
    public GameObject selectedEffectObj;

    #endregion

    [HideInInspector]
    public ClientKongfuInfo kongfuInfo;

    [HideInInspector]
    public SpriteInfo kongfuSpriteInfo;

    [HideInInspector]
    public bool isSelected;

    /// <summary>
    /// Defaults to false, so clicks do nothing until the owner sets it true.
    /// </summary>
    [HideInInspector]
    public bool isClickable;

    /// <summary>
    /// 自身的点击事件
    /// </summary>
    [HideInInspector]
    public event Action<KongfuEnhanceSelectionListItemController> eventOnSelfClick;

    void Awake()
    {
        // Listens on the entry's own object, so a click anywhere on it counts.
        UIEventListener.Get(this.gameObject).onClick += OnSelfSelectionItemClick;
    }

    #region Event Controll

    public override void ClearContext()
    {
        eventOnSelfClick = null;
    }

    /// <summary>
    /// 绑定自己被点击 界面设置选择的事件
    /// </summary>
    public void SetSelfClickEvent(Action<KongfuEnhanceSelectionListItemController> action)
    {
        // Reset then add keeps exactly one click handler.
        eventOnSelfClick = null;
        eventOnSelfClick += action;
    }

    #endregion

    #region HUD调用接口

    public int GetItemHeight()
    {
        // Reads the board sprite's height; the entry reports this as its own height.
        return boardSprite.height;
    }

    /// <summary>
    /// set the kongfu info
    /// </summary>
    public void SetKongfuInfo(ClientKongfuInfo kongfu, SpriteInfo sprite)
    {
        // 填充面板数据
        kongfuInfo = kongfu;
        kongfuSpriteInfo = sprite;

        // kongfu must not be null, because its config is read right away.
        kongfuNameLabel.text = kongfuInfo.ConfKongfuInfo.Name;
        levelValueLabel.text = "LV." + kongfuInfo.EnhanceLevel.ToString();

        // Star 4 shows gold, 3 shows silver, and any other value, such as 5 or 1, shows copper;
        // exactly one background stays active.
        if (kongfuInfo.ConfKongfuInfo.Star == 4)
        {
            goldBG.gameObject.SetActive(true);
            silverBG.gameObject.SetActive(false);
            copperBG.gameObject.SetActive(false);
        }
        else if (kongfuInfo.ConfKongfuInfo.Star == 3) 
        {
            goldBG.gameObject.SetActive(false);
            silverBG.gameObject.SetActive(true);
            copperBG.gameObject.SetActive(false);
        }
        else
        {
            goldBG.gameObject.SetActive(false);
            silverBG.gameObject.SetActive(false);
            copperBG.gameObject.SetActive(true);
        }

        if (sprite != null)
        {
            kongfuSprite.atlas = sprite.atlas;
            kongfuSprite.spriteName = sprite.spriteName;
        }
        else
        {
            kongfuSprite.atlas = null;
        }

        // Only the highlight object is turned off here; isSelected keeps its value.
        selectedEffectObj.SetActive(false);
    }

    public void SetSelectedState(bool selected)
    {
        isSelected = selected;

        selectedEffectObj.SetActive(isSelected ? true : false);
    }

    #endregion

    #region Event Fire Out

    /// <summary>
    /// 自己被点击的响应事件
    /// </summary>
    private void OnSelfSelectionItemClick(GameObject go)
    {
        // Checked before the handler, so an unclickable entry swallows the click.
        if (!isClickable)
        {
            return;
        }

        if (eventOnSelfClick != null)
        {
            eventOnSelfClick(this);
        }
    }

    #endregion
}
