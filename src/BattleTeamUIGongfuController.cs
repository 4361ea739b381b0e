/*
 * Shows one kongfu slot on a battle team screen and reports clicks on it. SetGongfu stores the
 * slot index and data, then shows either an empty frame with an optional plus sign, or the icon,
 * name, enhance level and reform level, and finally toggles the link frame. Awake attaches NGUI
 * click listeners to the background and icon, which raise events carrying this controller.
 * ClearContext drops every subscriber, and subclasses extend setup through OnAwake.
 */
using System;
using UnityEngine;

/// <summary>
/// 新阵容界面武功入口Controller
/// </summary>
public class BattleTeamUIGongfuController : UIControllerBase
{
    [AutoBind]
    //背景图
    public UISprite BackGround;

    [AutoBind]
    //武功Icon
    public UISprite GongfuSprite;

    [AutoBind]
    //武功名字
    public UILabel NameLabel;

    [AutoBind]
    //武功等级
    public UILabel LevelValueLabel;

    [AutoBind]
    //武功重修等级
    public UILabel KongFuReformLabel;

    [AutoBind]
    //是否有羁绊的外框效果
    public UISprite Yuan;

    [AutoBind]
    //没装备武功的空框框上显示一个+
    public UISprite Add;

    /// <summary>
    /// 武功在装备栏的index
    /// </summary>
    [HideInInspector]
    public int Index { get; private set; }

    /// <summary>
    /// 武功数据
    /// </summary>
    [HideInInspector]
    public Quaterex.ProjectM.ClientLogicData.ClientKongfuInfo KongfuInfo { get; private set; }

    /// <summary>
    /// 点击了武功框的回调事件
    /// </summary>
    [HideInInspector]
    public event Action<BattleTeamUIGongfuController> EventOnGonfuSpriteClick;

    /// <summary>
    /// 点击了武功框旁边背景的回调事件
    /// </summary>
    [HideInInspector]
    public event Action<BattleTeamUIGongfuController> EventOnBackGroundClick;

    void Awake()
    {
        // Both events pass this controller as sender, so one handler can serve many slots and read
        // Index and KongfuInfo from it. The listeners are added once here and are not removed by
        // ClearContext.
        UIEventListener.Get(BackGround.gameObject).onClick += OnBackGroundClick;
        UIEventListener.Get(GongfuSprite.gameObject).onClick += OnGonfuSpriteClick;
        // OnAwake runs after the listeners are attached, so subclasses override it instead of
        // Awake.
        OnAwake();
    }

    protected virtual void OnAwake()
    {
    }

    public override void ClearContext()
    {
        // Clears all subscribers so handlers from an earlier context are not called when the slot
        // is reused.
        EventOnBackGroundClick = null;
        EventOnGonfuSpriteClick = null;
    }

    /// <summary>
    /// 设置武功的数据信息
    /// </summary>
    /// <param name="index">index</param>
    /// <param name="kongfuInfo">武功数据</param>
    public void SetGongfuDataInfo(int index, Quaterex.ProjectM.ClientLogicData.ClientKongfuInfo kongfuInfo)
    {
        // Only stores the values and leaves the visuals unchanged; SetGongfu calls this first,
        // then redraws.
        Index = index;
        KongfuInfo = kongfuInfo;
    }

    /// <summary>
    /// 设置一个武功
    /// </summary>
    /// <param name="index">武功在装备栏的index</param>
    /// <param name="kongfuInfo">武功数据</param>
    /// <param name="sprite">武功的icon</param>
    /// <param name="isCardLinkActive">是否羁绊</param>
    /// <param name="showTips">是否可以添加武功</param>
    public void SetGongfu(int index, Quaterex.ProjectM.ClientLogicData.ClientKongfuInfo kongfuInfo, Quaterex.ProjectM.Core.SpriteInfo sprite, bool isCardLinkActive, bool showTips = false)
    {
        SetGongfuDataInfo(index, kongfuInfo);

        // Add may be null and is hidden first, so it shows only for an empty slot when showTips is
        // true.
        if (Add != null)
        {
            Add.gameObject.SetActive(false);
        }

        //没有武功数据 (显示空的框框)
        if (kongfuInfo == null)
        {
            BackGround.gameObject.SetActive(true);
            GongfuSprite.gameObject.SetActive(false);

            // Clearing the atlas keeps the hidden icon from holding the previous kongfu's sprite.
            GongfuSprite.atlas = null;
            NameLabel.text = string.Empty;

            LevelValueLabel.text = string.Empty;
            KongFuReformLabel.gameObject.SetActive(false);

            if (showTips && Add != null)
            {
                Add.gameObject.SetActive(true);
            }
        }
        //有武功数据 (显示正常)
        else
        {
            BackGround.gameObject.SetActive(false);
            GongfuSprite.gameObject.SetActive(true);

            // Here sprite must be non-null, unlike the empty branch, which ignores it.
            GongfuSprite.atlas = sprite.atlas;
            GongfuSprite.spriteName = sprite.spriteName;

            NameLabel.text = kongfuInfo.ConfKongfuInfo.Name;

            // For example, an EnhanceLevel of 5 gives "LV.5".
            LevelValueLabel.text = string.Format("LV.{0}", kongfuInfo.EnhanceLevel);
            // The reform label shows only from level 1 up, but its text is still written; level 0
            // puts "0" on a hidden label.
            KongFuReformLabel.gameObject.SetActive(kongfuInfo.ReformLevel >= 1);
            KongFuReformLabel.text = kongfuInfo.ReformLevel.ToString();
        }

        // This runs in both branches, so an empty slot also shows the link frame when
        // isCardLinkActive is true.
        Yuan.gameObject.SetActive(isCardLinkActive);
    }

    private void OnGonfuSpriteClick(GameObject go)
    {
        // The null check avoids a NullReferenceException when there is no subscriber, including
        // after ClearContext.
        if (EventOnGonfuSpriteClick != null)
        {
            EventOnGonfuSpriteClick(this);
        }
    }

    private void OnBackGroundClick(GameObject go)
    {
        if (EventOnBackGroundClick != null)
        {
            EventOnBackGroundClick(this);
        }
    }
}
