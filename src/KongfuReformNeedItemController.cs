/*
 * One required-material slot on the reform screen. It shows an icon and a have/need count, keeps
 * the item's type and id, and reports clicks on its button with itself as the argument, so the
 * handler can read ItemType and ItemId.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class KongfuReformNeedItemController : UIControllerBase
{
    [HideInInspector]
    public event Action<KongfuReformNeedItemController> eventOnViewDetailInfoButtonClick;

    [AutoBind("GongfuSprite")]
    public UISprite kongfuSprite;
    [AutoBind("NumberValueLabel")]
    public UILabel numberValueLabel;
    [AutoBind("Button")]
    public UIButton viewDetailInfoButton;

    public byte ItemType { get; set; }
    public int ItemId { get; set; }

    private void Awake()
    {
        UIEventListener.Get(viewDetailInfoButton.gameObject).onClick += OnViewDetailInfoButtonClick;
    }

    public override void ClearContext()
    {
        eventOnViewDetailInfoButtonClick = null;
    }

    public void SetViewDetailInfoButtonClickEvent(Action<KongfuReformNeedItemController> action)
    {
        // Clearing first means each call replaces the handler instead of adding another.
        eventOnViewDetailInfoButtonClick = null;
        eventOnViewDetailInfoButtonClick += action;
    }

    public void SetKongfuSprite(Quaterex.ProjectM.Core.SpriteInfo sprite)
    {
        if (sprite != null)
        {
            kongfuSprite.atlas = sprite.atlas;
            kongfuSprite.spriteName = sprite.spriteName;
        }
        else
        {
            // Only the atlas is cleared; spriteName keeps its old value.
            kongfuSprite.atlas = null;
        }
    }

    public void SetCostNum(int needNum, int hasNum)
    {
        // Shows have/need: a need of 3 with 5 held gives "5/3" in white, and a need of 5 with 3
        // held gives "3/5" in red.
        numberValueLabel.text = string.Format("{0}/{1}", hasNum.ToString(), needNum.ToString());
        numberValueLabel.color = needNum <= hasNum ? Color.white : Color.red;
    }

    public void SetBaseItemInfo(KeyValuePair<byte, int> info)
    {
        ItemType = info.Key;
        ItemId = info.Value;
    }

    private void OnViewDetailInfoButtonClick(GameObject go)
    {
        if (eventOnViewDetailInfoButtonClick != null)
        {
            eventOnViewDetailInfoButtonClick(this);
        }
    }
}
