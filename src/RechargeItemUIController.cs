/*
 * Shows one reward entry as a sprite, a name and a count, and carries the source record behind it:
 * either a first-recharge gift box config or a VIP gift drop item, never both.
 */
using UnityEngine;

using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Config;

public class RechargeItemUIController : UIControllerBase
{
    [AutoBindAttribute]
    public UISprite ItemSprite;

    [AutoBindAttribute]
    public UILabel Label;

    [AutoBindAttribute]
    public UILabel NumLabel;

    public void SetSprite(SpriteInfo spriteInfo)
    {
        ItemSprite.spriteName = spriteInfo.spriteName;
        ItemSprite.atlas = spriteInfo.atlas;
    }

    public void SetName(string name)
    {
        Label.text = name;
    }

    public void SetNum(int num)
    {
        // A count of 5 renders as "x5," with the comma included.
        NumLabel.text = string.Format("x{0},", num);
    }

    private ConfFirstRechargeGiftBox _firstRechargeGiftBoxItemInfo = null;

    [HideInInspector]
    public ConfFirstRechargeGiftBox firstRechargeGiftBoxItemInfo {
        get
        {
            return _firstRechargeGiftBoxItemInfo;
        }

        set
        {
            // Setting one source clears the other, so at most one of the two is non-null at any
            // time.
            _firstRechargeGiftBoxItemInfo = value;
            _vipGiftItemInfo = null;
        }
    }

    private ProDropItemInfo _vipGiftItemInfo = null;

    [HideInInspector]
    public ProDropItemInfo VipGiftItemInfo
    {
        get
        {
            return _vipGiftItemInfo;
        }

        set
        {
            _vipGiftItemInfo = value;
            _firstRechargeGiftBoxItemInfo = null;
        }
    }
}
