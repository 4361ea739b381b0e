/*
 * One slot that holds a kongfu chosen as an enhancement cost, shows its icon and level, and
 * reports itself when the icon is clicked. IsValid is true while the slot is empty and false once
 * SetKongFu gives it a kongfu. ClearKongFu returns the slot to empty. The click event passes the
 * whole controller so the receiver can read InstanceId and KongfuInfo.
 */
using System;
using UnityEngine;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Core;

/// <summary>
/// 功夫强化消耗栏目Item控制类
/// </summary>
public class KongfuEnhanceCostItemController : UIControllerBase
{
    #region Auto Bind

    [AutoBind("BackGround")]
    public UISprite backGround;

    [AutoBind("GongfuSprite")]
    public UISprite kongfuSprite;

    [AutoBind("LevelValueLabel")]
    public UILabel levelValueLabel;

    #endregion

    [HideInInspector]
    public ulong InstanceId { get; private set; }

    [HideInInspector]
    public ClientKongfuInfo KongfuInfo { get; private set; }

    [HideInInspector]
    public bool IsValid { get; private set; }

    [HideInInspector]
    public event Action<KongfuEnhanceCostItemController> eventOnKongFuSpriteClick;

    void Awake()
    {
        UIEventListener.Get(kongfuSprite.gameObject).onClick += OnKongFuSpriteClick;

        // A slot starts out empty, so IsValid is true before any SetKongFu call.
        IsValid = true;
    }

    public override void ClearContext()
    {
        eventOnKongFuSpriteClick = null;
    }

    public void SetKongfuSpriteClickEvent(Action<KongfuEnhanceCostItemController> action)
    {
        // Reset then add keeps a single handler.
        eventOnKongFuSpriteClick = null;
        eventOnKongFuSpriteClick += action;
    }

    public void SetKongFu(ulong instanceId, ClientKongfuInfo kongfuInfo, SpriteInfo sprite)
    {
        InstanceId = instanceId;
        KongfuInfo = kongfuInfo;

        // A null kongfu empties the slot the same way ClearKongFu does, except that the given
        // instanceId is kept.
        if (kongfuInfo == null)
        {
            backGround.gameObject.SetActive(true);
            kongfuSprite.gameObject.SetActive(false);

            kongfuSprite.atlas = null;
            levelValueLabel.text = string.Empty;

            IsValid = true;
        }
        else
        {
            kongfuSprite.gameObject.SetActive(true);

            if (sprite != null)
            {
                kongfuSprite.atlas = sprite.atlas;
                kongfuSprite.spriteName = sprite.spriteName;
            }
            else 
            {
                kongfuSprite.atlas = null;
            }

            // For example, an EnhanceLevel of 3 shows LV.3.
            levelValueLabel.text = string.Format("LV.{0}", kongfuInfo.EnhanceLevel);

            // A filled slot reports IsValid false.
            IsValid = false;
        }
    }

    public void ClearKongFu()
    {
        InstanceId = 0;
        KongfuInfo = null;

        backGround.gameObject.SetActive(true);
        kongfuSprite.gameObject.SetActive(false);

        kongfuSprite.atlas = null;
        levelValueLabel.text = string.Empty;

        IsValid = true;
    }

    #region Event Fire Out

    private void OnKongFuSpriteClick(GameObject go)
    {
        if (eventOnKongFuSpriteClick != null)
        {
            // Passes this controller rather than its data, so the handler reads the current
            // InstanceId and KongfuInfo.
            eventOnKongFuSpriteClick(this);
        }
    }

    #endregion
}
