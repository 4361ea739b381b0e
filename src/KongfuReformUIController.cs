/*
 * Fills the kongfu reform panel with the name, icon, level and money cost before and after reform,
 * up to two property lines for each side, and up to four required-material slots. When no next
 * level is given, the after side is hidden and only current values are written. The material slots
 * are driven by three parallel lists and share one detail-view callback, registered through
 * RegViewDetailInfoButtonEvent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Quaterex.ProjectM.Config;

public class KongfuReformUIController : UIControllerBase
{
    [AutoBind("ReformAfter")]
    public GameObject reformAfterObj;//用于显示reformAfter与否 改版隐藏该物体
    #region 改造-前显示与改造后显示
    [AutoBind("BeforeKongfuNameLabel")]
    public UILabel beforeKongfuNameLabel;
    [AutoBind("AfterKongfuNameLabel")]
    public UILabel afterKongfuNameLabel;
    [AutoBind("BeforeKongfuIconSprite")]
    public UISprite beforeKongfuIconSprite;
    [AutoBind("AfterKongfuIconSprite")]
    public UISprite afterKongfuIconSprite;
    [AutoBind("BeforeReformLevelValueLabel")]
    public UILabel beforeReformLevelValueLabel;
    [AutoBind("AfterReformEnhanceLevelValueLabel")]
    public UILabel afterReformEnhanceLevelValueLabel;
    [AutoBind("ReformCostValueLabel")]
    public UILabel reformCostValueLabel;
    [AutoBind("BeforeReformPropertieslLabel1")]
    public UILabel beforeReformPropertieslLabel1;
    [AutoBind("BeforeReformPropertieslValueLabel1")]
    public UILabel beforeReformPropertieslValueLabel1;
    [AutoBind("BeforeReformPropertieslLabel2")]
    public UILabel beforeReformPropertieslLabel2;
    [AutoBind("BeforeReformPropertieslValueLabel2")]
    public UILabel beforeReformPropertieslValueLabel2;
    [AutoBind("AfterReformPropertieslLabel1")]
    public UILabel afterReformPropertieslLabel1;
    [AutoBind("AfterReformPropertieslValueLabel1")]
    public UILabel afterReformPropertieslValueLabel1;
    [AutoBind("AfterReformPropertieslLabel2")]
    public UILabel afterReformPropertieslLabel2;
    [AutoBind("AfterReformPropertieslValueLabel2")]
    public UILabel afterReformPropertieslValueLabel2;
    #endregion

    #region 所需材料列表
    [AutoBind("Kongfu01")]
    public KongfuReformNeedItemController needItem1;
    [AutoBind("Kongfu02")]
    public KongfuReformNeedItemController needItem2;
    [AutoBind("Kongfu03")]
    public KongfuReformNeedItemController needItem3;
    [AutoBind("Kongfu04")]
    public KongfuReformNeedItemController needItem4;
    #endregion

    private void Awake()
    {
    }

    /// <summary>
    /// Only the four material slots hold context here.
    /// </summary>
    public override void ClearContext()
    {
        needItem1.ClearContext();
        needItem2.ClearContext();
        needItem3.ClearContext();
        needItem4.ClearContext();
    }

    public void SetBaseReformInfo(string name, Quaterex.ProjectM.Core.SpriteInfo sprite, int costMoney, int currLevel, int? nextLevel)
    {
        if (nextLevel.HasValue)
        {
            // Name and icon are the same on both sides; only the level labels differ.
            reformAfterObj.SetActive(true);
            beforeKongfuNameLabel.text = afterKongfuNameLabel.text = name;
            if (sprite != null)
            {
                beforeKongfuIconSprite.atlas = afterKongfuIconSprite.atlas = sprite.atlas;
                beforeKongfuIconSprite.spriteName = afterKongfuIconSprite.spriteName = sprite.spriteName;
            }
            else
            {
                beforeKongfuIconSprite.atlas = afterKongfuIconSprite.atlas = null;
            }
            beforeReformLevelValueLabel.text = currLevel.ToString();
            // nextLevel has a value in this branch, so ToString gives the plain number, for
            // example 5.
            afterReformEnhanceLevelValueLabel.text = nextLevel.ToString();
            reformCostValueLabel.text = costMoney.ToString();
        }
        else
        {
            // Without a next level the after panel is hidden and its labels are left untouched.
            reformAfterObj.SetActive(false);
            beforeKongfuNameLabel.text = name;
            if (sprite != null)
            {
                beforeKongfuIconSprite.atlas = sprite.atlas;
                beforeKongfuIconSprite.spriteName = sprite.spriteName;
            }
            else
            {
                beforeKongfuIconSprite.atlas = null;
            }
            beforeReformLevelValueLabel.text = currLevel.ToString();
            reformCostValueLabel.text = costMoney.ToString();
        }        
    }

    public void SetReformPropertiesInfo(List<KeyValuePair<ConfPropertiesNameInfo, int>> currProperties, List<KeyValuePair<ConfPropertiesNameInfo, int>> nextProperties)
    {
        var currLabel = new[] { beforeReformPropertieslLabel1, beforeReformPropertieslLabel2 };
        var currValueLabel = new[] { beforeReformPropertieslValueLabel1, beforeReformPropertieslValueLabel2 };
        // At most two lines are written per side; labels past the list count keep their old text.
        var length = Math.Min(currLabel.Length, currProperties.Count);
        for (int i = 0; i < length; i++)
        {
            currLabel[i].text = currProperties[i].Key.PropertiesName;
            // Type 0 shows the raw number. Any other type is read as ten-thousandths and shown as
            // a percent with one decimal, so 1500 gives "15.0%".
            currValueLabel[i].text = currProperties[i].Key.PropertiesType == 0 ? currProperties[i].Value.ToString() : string.Format("{0:F1}%", currProperties[i].Value / 10000f * 100f);
        }
        var nextLabel = new[] { afterReformPropertieslLabel1, afterReformPropertieslLabel2 };
        var nextValueLabel = new[] { afterReformPropertieslValueLabel1, afterReformPropertieslValueLabel2 };
        var length2 = Math.Min(nextLabel.Length, nextProperties.Count);
        for (int i = 0; i < length2; i++)
        {
            nextLabel[i].text = nextProperties[i].Key.PropertiesName;
            nextValueLabel[i].text = nextProperties[i].Key.PropertiesType == 0 ? nextProperties[i].Value.ToString() : string.Format("{0:F1}%", nextProperties[i].Value / 10000f * 100f);
        }
    }

    public void SetReformCostInfo(List<Quaterex.ProjectM.Core.SpriteInfo> spriteInfo, List<KeyValuePair<int, int>> numInfo, List<KeyValuePair<byte, int>> typeInfo)
    {
        var items = new[]{needItem1,
        needItem2,
        needItem3,
        needItem4,};
        foreach (var item in items)
        {
            // All slots are hidden first, so unused slots don't show old materials.
            item.gameObject.SetActive(false);
        }
        // The slot count comes from spriteInfo. numInfo and typeInfo are read at the same
        // positions, so they must be at least as long.
        var length = Math.Min(items.Length, spriteInfo.Count);
        for (int i = 0; i < length; i++)
        {
            items[i].gameObject.SetActive(true);
            items[i].SetBaseItemInfo(typeInfo[i]);
            items[i].SetKongfuSprite(spriteInfo[i]);
            // Each numInfo pair is the need and then the amount held, the order SetCostNum
            // expects.
            items[i].SetCostNum(numInfo[i].Key, numInfo[i].Value);
        }
    }

    public void RegViewDetailInfoButtonEvent(Action<KongfuReformNeedItemController> action)
    {
        var items = new[]{needItem1,
        needItem2,
        needItem3,
        needItem4,};
        foreach (var item in items)
        {
            // Each slot's handler is replaced, not added to.
            item.SetViewDetailInfoButtonClickEvent(action);
        }
    }
}
