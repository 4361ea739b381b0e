using UnityEngine;
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Config;

/// <summary>
/// Displays one VIP level's gift box: icon, contents, prices and buy state, and passes clicks out
/// through events.
/// </summary>
public class VipPrivilegeUIController : UIControllerBase
{

    #region 本界面要用的属性

    //购买按钮
    [AutoBind]
    public UIButton BuyButton = null;


    //已经购买按钮
    [AutoBind]
    public UIButton BuyedButton = null;


    //VIP等级数值
    [AutoBind]
    public UILabel VipValueLabel = null;


    //下一级VIP需要的金币数
    [AutoBind]
    public UILabel NextVipValueLabel = null;


    //VIP多少级会显示多少金币
    [AutoBind]
    public UILabel GoldValueLabel = null;


    //VIP描述文本的根节点
    [AutoBind]
    public GameObject VipPrivilegeInfoLabelRoot = null;


    //VIP描述文本
    [AutoBind]
    public UILabel VipPrivilegeInfoLabel = null;


    //VIP礼包原价值
    [AutoBind]
    public UILabel OriginalPriceValueLabel = null;


    //VIP礼包现价值
    [AutoBind]
    public UILabel CurrentPriceValueLabel = null;


    //VIP礼包里的礼品图标集
    [AutoBind]
    public UISprite ItemSprite1 = null;


    [AutoBind]
    public UISprite ItemSprite2 = null;


    [AutoBind]
    public UISprite ItemSprite3 = null;


    [AutoBind]
    public UISprite ItemSprite4 = null;

    //界面控制计算好的价格
    public int MallID;
    public int NewPrice;
    public int VipLevel;

    public Quaterex.ProjectM.Config.ConfVIPPrivilege VIPInfo;

    public ClientMallItemInfo VIPGiftBoxMallInfo;

    #endregion

    //存储一下VIP礼包里道具的图标
    private List<UISprite> VIPPrivilegeItemList = new List<UISprite>();

    //存储一下VIP界面上的道具对象
    private List<StaticBoxContent> StaticBoxList = new List<StaticBoxContent>();

    //以下方法在约定的事件做调用，把界面的数据传出去

    //购买VIP礼包的按钮点击事件
	[HideInInspector]
    public event Action<int, int, int> EventOnVIPGiftBoxBuyButtonClick;


    //VIP礼包图标的按钮点击事件
    [HideInInspector]
    public event Action<List<StaticBoxContent>> EventOnVIPGiftBoxItemSpriteClick;


    /// <summary>
    /// ItemSprite1 is the box icon and ItemSprite2-4 are its contents; both kinds raise the same
    /// contents event.
    /// </summary>
    void Awake()
    {
        #region 增加需要用到的Event

        UIEventListener.Get(BuyButton.gameObject).onClick += OnVIPGiftBoxBuyButtonClick;
        UIEventListener.Get(ItemSprite1.gameObject).onClick += OnVIPGiftBoxItemSpriteClick;
        UIEventListener.Get(ItemSprite2.gameObject).onClick += OnVIPGiftBoxContentItemSpriteClick;
        UIEventListener.Get(ItemSprite3.gameObject).onClick += OnVIPGiftBoxContentItemSpriteClick;
        UIEventListener.Get(ItemSprite4.gameObject).onClick += OnVIPGiftBoxContentItemSpriteClick;

        #endregion
    }

	public override void ClearContext()
	{
        EventOnVIPGiftBoxBuyButtonClick = null;
        EventOnVIPGiftBoxItemSpriteClick = null;
        // Clearing the list lets SetGiftBoxItems rebuild it from ItemSprite2-4 on the next init.
        VIPPrivilegeItemList.Clear();
	}

    #region 界面初始化代码（当界面需要从数据层初始化）

    //注意：本界面只能对数据进行显示
    //根据VIP礼包信息，来做正式的界面初始化
    //目的想让GiftBoxUI，不但可以生成，也可以给它赋值
    //因为此界面有滚动条，当滚动后生成界面会出错，因为此时数据是最新的
    //但界面没有对应最新数据创建
    public void InitWithInfo(ConfVIPPrivilege vipInfo, ClientMallItemInfo vipGiftBoxMallInfo, int rechargeNumToThisVIPLevel, Dictionary<string, SpriteInfo> spriteDict)
    {
        this.VIPInfo = vipInfo;
        this.VIPGiftBoxMallInfo = vipGiftBoxMallInfo;
        this.SetVipLevel(this.VIPInfo.VIPLevel);
        this.SetVipPrivilegeInfoString(this.VIPInfo.Des);
        this.SetLevelUpRechargeNum(rechargeNumToThisVIPLevel);
        this.SetGiftBoxIcon(spriteDict[vipGiftBoxMallInfo.confItemInfo.Icon]);
        this.SetVIPGiftBoxPriceValueLabel(this.VIPGiftBoxMallInfo.CurrentGoldPrice, this.VIPGiftBoxMallInfo.OriginalGoldPrice);
        this.SetGiftBoxItems(GameClient.instance.playerContext.GetVIPPrivilegeGiftBox(this.VIPInfo.VIPLevel).Content, spriteDict);
        // The buy button shows only while purchases remain, e.g. 1 of 1 bought shows the bought
        // button.
        this.SetBuyButtonActive(vipGiftBoxMallInfo.TotalBuyCount < vipGiftBoxMallInfo.TotalBuyCountMax);
    }


    //从商城里刷新VIPGiftBoxUI界面上的购买信息
    public void UpdateWithMallInfo(ClientMallItemInfo vipGiftBoxMallInfo)
    {
        this.VIPGiftBoxMallInfo = vipGiftBoxMallInfo;
        this.SetBuyButtonActive(vipGiftBoxMallInfo.TotalBuyCount < vipGiftBoxMallInfo.TotalBuyCountMax);
    }


    //设置VIP等级
    public void SetVipLevel(int level)
    {
        this.VipLevel = level;
        this.VipValueLabel.text = level.ToString();
        // Both level labels are set to the same value.
        this.NextVipValueLabel.text = level.ToString();
    }


    //设置到下一等级需要充值的金币数
    public void SetLevelUpRechargeNum(int goldNum)
    {
        this.GoldValueLabel.text = goldNum.ToString();
    }


    //设置VIP说明信息，若为空为关闭说明信息
    public void SetVipPrivilegeInfoString(string info = "")
    {
        //若为空，则将VIP礼包描述保持关闭状态
        if (info == string.Empty)
        {
            this.VipPrivilegeInfoLabelRoot.SetActive(false);
        }
        else
        {
            this.VipPrivilegeInfoLabelRoot.SetActive(true);
            this.VipPrivilegeInfoLabel.text = info;
        }
    }


    //设置VIP礼包对应的图标
    public void SetGiftBoxIcon(SpriteInfo spriteInfo)
    {
        this.ItemSprite1.atlas = spriteInfo.atlas;
        this.ItemSprite1.spriteName = spriteInfo.spriteName;
    }


    //设置VIP礼包的原价值与现价值
    public void SetVIPGiftBoxPriceValueLabel(int currentPrice, int OriginalPrice)
    {
        this.CurrentPriceValueLabel.text = currentPrice.ToString();
        this.OriginalPriceValueLabel.text = OriginalPrice.ToString();
        this.NewPrice = currentPrice;
    }


    //设置VIPGiftBoxUI里的道具集合数据
    public void SetGiftBoxItems(List<StaticBoxContent> staticBoxList, Dictionary<string, SpriteInfo> _spriteDict)
    {
        this.StaticBoxList = staticBoxList;
        //创建道具图标集
        if (VIPPrivilegeItemList.Count <= 0)
        {
            VIPPrivilegeItemList.Add(ItemSprite2);
            VIPPrivilegeItemList.Add(ItemSprite3);
            VIPPrivilegeItemList.Add(ItemSprite4);
        }

        // Always fills three slots, so staticBoxList needs at least three entries or indexing
        // throws; extra entries are not shown.
        for (int i = 0; i < this.VIPPrivilegeItemList.Count; i++)
        {
            string spriteId = null;
            string name = null;
            bool extraFlag = false;
            if (PlayerContext.GetDetailFromItemIdAndType(staticBoxList[i].Type, staticBoxList[i].Id, out spriteId, out name, ref extraFlag))
            {
                // Items the lookup does not resolve keep their previous icon.
                SpriteInfo spriteInfo = _spriteDict[spriteId];
                this.VIPPrivilegeItemList[i].atlas = spriteInfo.atlas;
                this.VIPPrivilegeItemList[i].spriteName = spriteInfo.spriteName;
            }
        }
    }

    
    //设置购买按钮的显示状态
    public void SetBuyButtonActive(bool isActive)
    {
        // Exactly one of the two buttons is visible at any time.
        BuyButton.gameObject.SetActive(isActive);
        BuyedButton.gameObject.SetActive(!isActive);
    }

    #endregion

    #region EventHandler方法

    //订阅UIEventListener内部事件的触发
    public void OnVIPGiftBoxBuyButtonClick(GameObject go)
    {
        // Passes mall item id, displayed current price and VIP level, in that order.
        if (null != EventOnVIPGiftBoxBuyButtonClick)
            EventOnVIPGiftBoxBuyButtonClick(VIPGiftBoxMallInfo.MallItemID, NewPrice, VipLevel);
    }


    public void OnVIPGiftBoxItemSpriteClick(GameObject go)
    {
        if (null != EventOnVIPGiftBoxItemSpriteClick)
            EventOnVIPGiftBoxItemSpriteClick(StaticBoxList);
    }


    public void OnVIPGiftBoxContentItemSpriteClick(GameObject go)
    {
        if (null != EventOnVIPGiftBoxItemSpriteClick)
            EventOnVIPGiftBoxItemSpriteClick(StaticBoxList);
    }
    #endregion
}
