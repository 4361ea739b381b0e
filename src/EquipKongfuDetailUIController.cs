/*
 * Drives a detail panel that shows either an equipment item or a kongfu entry, built from a live
 * instance or from a config template. Each Init method picks which info root is visible, destroys
 * the link rows left from the last call, rewinds the scroll view, and fills the icon, name, star
 * and stat labels. It then clones the hidden LinkItem template once per link and shows only the
 * buttons named in a string. Clicks wired in Awake are forwarded to public events that the owning
 * code subscribes to, and ClearContext drops those subscribers and the rows. LinkItemList holds
 * the cloned rows, and its count sets where the next row is placed.
 */
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 装备攻防详情界面控制
/// </summary>
public class EquipKongfuDetailUIController : UIControllerBase
{
    /// <summary>
    /// 装备按键
    /// </summary>
    [AutoBind("./ControlButtonArea/EquipButton", AutoBindAttribute.InitState.NotInit, false)]
    public UIButton EquipButton;

    /// <summary>
    /// 关闭按键.
    /// </summary>
    [AutoBind("./ControlButtonArea/CloseButton", AutoBindAttribute.InitState.NotInit, false)]
    public UIButton CloseButton;

    /// <summary>
    /// 强化按键
    /// </summary>
    [AutoBind("./ControlButtonArea/EquipEnhaceButton", AutoBindAttribute.InitState.NotInit, false)]
    public UIButton EquipEnhaceButton;

    /// <summary>
    /// 替换按键
    /// </summary>
    [AutoBind("./ControlButtonArea/ExchangeButton", AutoBindAttribute.InitState.NotInit, false)]
    public UIButton ExchangeButton;

    /// <summary>
    /// 强化按键
    /// </summary>
    [AutoBind("./ControlButtonArea/KongfuEnhanceButton", AutoBindAttribute.InitState.NotInit, false)]
    public UIButton KongfuEnhanceButton;

    /// <summary>
    /// 卸下按键
    /// </summary>
    [AutoBind("./ControlButtonArea/RemoveButton", AutoBindAttribute.InitState.NotInit, false)]
    public UIButton RemoveButton;

    /// <summary>
    /// 查看来源按键
    /// </summary>
    [AutoBind("./ControlButtonArea/FindButton", AutoBindAttribute.InitState.NotInit, false)]
    public UIButton FindButton;

    /// <summary>
    /// 卡牌滚动条
    /// </summary>
    [AutoBind("./ScrollView/ScrollBar", AutoBindAttribute.InitState.NotInit, false)]
    public UIScrollBar ScrollBar;

    /// <summary>
    /// 信息显示滚动条
    /// </summary>
    [AutoBind("./ScrollView", AutoBindAttribute.InitState.NotInit, false)]
    public UIScrollView ScrollView;

    /// <summary>
    /// 装备/武功图标
    /// </summary>
    [AutoBind("./IconArea/Icon", AutoBindAttribute.InitState.NotInit, false)]
    public UISprite IconSprite;

    /// <summary>
    /// 装备/武功名称
    /// </summary>
    [AutoBind("./IconArea/NameLabel", AutoBindAttribute.InitState.NotInit, false)]
    public UILabel NameLabel;

    /// <summary>
    /// 装备/武功卡牌之星数
    /// </summary>
    [AutoBind("./IconArea/SubStarIcon/SubStarValue", AutoBindAttribute.InitState.NotInit, false)]
    public UILabel SubStarValueLabel;

    /// <summary>
    /// 装备信息摆放根节点.
    /// </summary>
    [AutoBind("./EquipInfoArea", AutoBindAttribute.InitState.NotInit, false)]
    public GameObject EquipInfoRoot;

    /// <summary>
    /// 装备效果描述Label
    /// </summary>
    [AutoBind("./EquipInfoArea/EquipDiscribeLabel", AutoBindAttribute.InitState.NotInit, false)]
    public UILabel EquipDiscribeLabel;

    /// <summary>
    /// 装备Attack值Label
    /// </summary>
    [AutoBind("./EquipInfoArea/AttackInfo/AttackValue", AutoBindAttribute.InitState.NotInit, false)]
    public UILabel EquipAttackValueLabel;

    /// <summary>
    /// 装备HP值Label
    /// </summary>
    [AutoBind("./EquipInfoArea/HPInfo/HPValue", AutoBindAttribute.InitState.NotInit, false)]
    public UILabel EquipHPValueLabel;

    /// <summary>
    /// 装备强化等级值Label
    /// </summary>
    [AutoBind("./EquipInfoArea/LVInfo/LVValue", AutoBindAttribute.InitState.NotInit, false)]
    public UILabel EquipLVValueLabel;

    /// <summary>
    /// 装备改造攻击值显示
    /// </summary>
    [AutoBind("./EquipInfoArea/AttackProperty", AutoBindAttribute.InitState.NotInit, false)]
    public UILabel EquipReformAttackValueLabel;

    /// <summary>
    /// 装备改造受伤加成显示
    /// </summary>
    [AutoBind("./EquipInfoArea/DamageRecvProperty", AutoBindAttribute.InitState.NotInit, false)]
    public UILabel EquipReformDamageRecvAddLabel;

    /// <summary>
    /// 装备改造伤害加成显示
    /// </summary>
    [AutoBind("./EquipInfoArea/DamageProperty", AutoBindAttribute.InitState.NotInit, false)]
    public UILabel EquipReformDamageAddLabel;

    /// <summary>
    /// 装备改造生命值显示
    /// </summary>
    [AutoBind("./EquipInfoArea/HPProperty", AutoBindAttribute.InitState.NotInit, false)]
    public UILabel EquipReformHPValueLabel;

    /// <summary>
    /// 武功信息摆放根节点.
    /// </summary>
    [AutoBind("./KongfuInfoArea", AutoBindAttribute.InitState.NotInit, false)]
    public GameObject KongfuInfoRoot;

    /// <summary>
    /// 武功附加属性1
    /// </summary>
    [AutoBind("./KongfuInfoArea/Property1", AutoBindAttribute.InitState.NotInit, false)]
    public UILabel KongfuProperty1Label;

    /// <summary>
    /// 武功附加属性数值1
    /// </summary>
    [AutoBind("./KongfuInfoArea/Property1/ValueLabel", AutoBindAttribute.InitState.NotInit, false)]
    public UILabel Property1ValueLabel;

    /// <summary>
    /// 武功附加属性2
    /// </summary>
    [AutoBind("./KongfuInfoArea/Property2", AutoBindAttribute.InitState.NotInit, false)]
    public UILabel KongfuProperty2Label;

    /// <summary>
    /// 武功附加属性数值2
    /// </summary>
    [AutoBind("./KongfuInfoArea/Property2/ValueLabel", AutoBindAttribute.InitState.NotInit, false)]
    public UILabel Property2ValueLabel;

    /// <summary>
    /// 武功强化等级
    /// </summary>
    [AutoBind("./KongfuInfoArea/LVInfo/LVValue", AutoBindAttribute.InitState.NotInit, false)]
    public UILabel KongfuLVValueLabel;

    /// <summary>
    /// 武功描述Label
    /// </summary>
    [AutoBind("./KongfuInfoArea/KongfuDiscribeLabel", AutoBindAttribute.InitState.NotInit, false)]
    public UILabel KongfuDiscribeLabel;

    /// <summary>
    /// 武功强化属性显示 属性1
    /// </summary>
    [AutoBind("./KongfuInfoArea/KongfuReformProperty1", AutoBindAttribute.InitState.NotInit, false)]
    public UILabel KongfuReformProperty1Label;

    /// <summary>
    /// 武功强化显示 属性1的加成值 
    /// </summary>
    [AutoBind("./KongfuInfoArea/KongfuReformProperty1/ValueLabel", AutoBindAttribute.InitState.NotInit, false)]
    public UILabel KongfuReformProperty1ValueLabel;

    /// <summary>
    /// 武功强化属性显示 属性2
    /// </summary>
    [AutoBind("./KongfuInfoArea/KongfuReformProperty2", AutoBindAttribute.InitState.NotInit, false)]
    public UILabel KongfuReformProperty2Label;

    /// <summary>
    /// 武功强化显示 属性2的加成值 
    /// </summary>
    [AutoBind("./KongfuInfoArea/KongfuReformProperty2/ValueLabel", AutoBindAttribute.InitState.NotInit, false)]
    public UILabel KongfuReformProperty2ValueLabel;

    /// <summary>
    /// 武功强化属性显示 属性3
    /// </summary>
    [AutoBind("./KongfuInfoArea/KongfuReformProperty3", AutoBindAttribute.InitState.NotInit, false)]
    public UILabel KongfuReformProperty3Label;

    /// <summary>
    /// 武功强化显示 属性3的加成值 
    /// </summary>
    [AutoBind("./KongfuInfoArea/KongfuReformProperty3/ValueLabel", AutoBindAttribute.InitState.NotInit, false)]
    public UILabel KongfuReformProperty3ValueLabel;

    /// <summary>
    /// 装备/武功连携模板
    /// </summary>
    [AutoBind("./LinkMessage/LinkItem", AutoBindAttribute.InitState.NotInit, false)]
    public GameObject LinkItem;

    /// <summary>
    /// 装备/武功连携显示物件列表
    /// </summary>
    [HideInInspector]
    public List<EquipKongfuDetailLinkItemUIController> LinkItemList = new List<EquipKongfuDetailLinkItemUIController>();

    /// <summary>
    /// 界面关闭按键关联回调
    /// </summary>
    [HideInInspector]
    public event Action EventOnCloseButtonClick;

    /// <summary>
    /// 界面装备按键关联回调/已装备为卸下按键
    /// </summary>
    [HideInInspector]
    public event Action EventOnEquipButtonClick;

    /// <summary>
    /// 装备强化按键关联回调
    /// </summary>
    [HideInInspector]
    public event Action EventOnEquipEnhanceButtonClick;

    /// <summary>
    /// 装备替换按键关联回调
    /// </summary>
    [HideInInspector]
    public event Action EventOnExchangeButtonClick;

    /// <summary>
    /// 武功强化按键关联回调
    /// </summary>
    [HideInInspector]
    public event Action EventOnKongfuEnhanceButtonClick;

    /// <summary>
    /// 装备卸下按键关联回调
    /// </summary>
    [HideInInspector]
    public event Action EventOnRemoveButtonClick;

    /// <summary>
    /// 查看来源按键相关回调
    /// </summary>
    [HideInInspector]
    public event Action EventOnFindButtonClick;

    /// <summary>
    /// Awake.
    /// </summary>
    private void Awake()
    {
        // Hides the template so that only its clones appear; AppendLinkItem copies it and
        // activates each copy.
        LinkItem.SetActive(false);

        // 监听装备状态按键点击事件.
        UIEventListener.Get(EquipButton.gameObject).onClick += OnEquipButtonClick;

        // 监听关闭按键点击事件.
        UIEventListener.Get(CloseButton.gameObject).onClick += OnCloseButtonClick;

        // 监听强化按键点击事件.
        UIEventListener.Get(EquipEnhaceButton.gameObject).onClick += OnEnhaceButtonClick;

        // 监听替换按键点击事件.
        UIEventListener.Get(ExchangeButton.gameObject).onClick += OnExchangeButtonClick;

        // 监听强化按键点击事件.
        UIEventListener.Get(KongfuEnhanceButton.gameObject).onClick += OnKongfuEnhanceButtonClick;

        // 监听卸下按键点击事件.
        UIEventListener.Get(RemoveButton.gameObject).onClick += OnRemoveButtonClick;

        // 监听查看来源按键点击事件.
        UIEventListener.Get(FindButton.gameObject).onClick += OnFindButtonClick;
    }

    /// <summary>
    /// 以装备实力初始化攻防详情界面.
    /// </summary>
    /// <param name="equip"></param>
    /// <param name="spriteDict"></param>
    /// <param name="buttonNames"></param>
    public void InitWithEquipInstance(ClientEquipInfo equip, Dictionary<string, SpriteInfo> spriteDict, string buttonNames)
    {
        // 切换信息显示主界面.
        KongfuInfoRoot.SetActive(false);
        EquipInfoRoot.SetActive(true);

        // 清空Link显示项目.
        ClearAllLinkItem();

        // Rewinds the scroll view before the content is rebuilt, so a panel reused for another
        // item opens at the top. The instance variant passes 0 as the vertical drag amount, while
        // the template variant passes 1f.
        ScrollView.SetDragAmount(0, 0, false);
        ScrollView.ResetPosition();

        // 显示装备攻防详情
        SpriteInfo spInfo = spriteDict[equip.ConfEquipInfo.IconRes];
        // The dictionary indexer above throws KeyNotFoundException when IconRes is not a key, so
        // spriteDict must already hold this icon. There is no empty-key check on the equipment
        // path.
        IconSprite.atlas = spInfo.atlas;
        IconSprite.spriteName = spInfo.spriteName;

        NameLabel.text = equip.ConfEquipInfo.Name;
        // The star count comes from the instance rather than the config, so it reflects this
        // particular item.
        SubStarValueLabel.text = equip.SubStar.ToString();

        EquipDiscribeLabel.text = equip.ConfEquipInfo.DetailDesc;

        int iValue = equip.AttackAdd;
        // A zero bonus is shown as "-" instead of "0". For example, AttackAdd 0 gives "-" and 35
        // gives "35".
        EquipAttackValueLabel.text = (iValue == 0) ? "-" : iValue.ToString();

        iValue = equip.HPAdd;
        EquipHPValueLabel.text = (iValue == 0) ? "-" : iValue.ToString();

        EquipLVValueLabel.text = equip.EnhanceLevel.ToString();

        // Passes the instance's reform data; SetEquipReformInfo shows "---" for each zero or
        // missing value.
        SetEquipReformInfo(equip.ReformInfo);

        // 加入连携显示.
        var linkList = ClientEquipInfo.GetLinkList(equip.EquipId);
        // Links are found by the item's config id through the static helper, and each one becomes
        // a row.
        foreach (var link in linkList)
        {
            var linkController = AppendLinkItem(link, spriteDict);
            // The row must be added after it is created: AppendLinkItem offsets each new row by
            // LinkItemList.Count, so adding it here moves the next row 118 units lower.
            LinkItemList.Add(linkController);
        }

        // 设置状态按键的可见性.
        SetActiveButton(buttonNames);
    }

    /// <summary>
    /// 以装备模板初始化攻防详情界面.
    /// </summary>
    /// <param name="confEquip"></param>
    /// <param name="spriteDict"></param>
    /// <param name="buttonNames"></param>
    public void InitWithEquipConf(ConfEquip confEquip, Dictionary<string, SpriteInfo> spriteDict, string buttonNames)
    {
        // 切换信息显示主界面.
        KongfuInfoRoot.SetActive(false);
        EquipInfoRoot.SetActive(true);

        // 清空Link显示项目.
        ClearAllLinkItem();

        // Same rewind as the instance variant, but with a vertical drag amount of 1f.
        ScrollView.SetDragAmount(0, 1f, false);
        ScrollView.ResetPosition();

        // 显示装备攻防详情
        SpriteInfo spInfo = spriteDict[confEquip.IconRes];
        IconSprite.atlas = spInfo.atlas;
        IconSprite.spriteName = spInfo.spriteName;

        NameLabel.text = confEquip.Name;
        SubStarValueLabel.text = confEquip.SubStar.ToString();

        EquipDiscribeLabel.text = confEquip.DetailDesc;

        // A template has no instance bonuses, so the config's initial attack and HP are shown,
        // again with "-" for zero.
        int iValue = confEquip.InitPropertiesAttack;
        EquipAttackValueLabel.text = (iValue == 0) ? "-" : iValue.ToString();

        iValue = confEquip.InitPropertiesHP;
        EquipHPValueLabel.text = (iValue == 0) ? "-" : iValue.ToString();

        // A template is always shown at enhance level "1", whatever its config holds.
        EquipLVValueLabel.text = "1";

        // Null makes all four reform labels show "---".
        SetEquipReformInfo(null);

        // 加入连携显示.
        var linkList = ClientEquipInfo.GetLinkList(confEquip.ID);
        // Links come from the same static helper, keyed by the config ID.
        foreach (var link in linkList)
        {
            var linkController = AppendLinkItem(link, spriteDict);
            LinkItemList.Add(linkController);
        }

        // 设置状态按键的可见性.
        SetActiveButton(buttonNames);
    }

    /// <summary>
    /// 以武功实例初始化武功详情界面.
    /// </summary>
    /// <param name="kongfu"></param>
    /// <param name="spriteDict"></param>
    /// <param name="buttonNames"></param>
    public void InitWithKongfuInstance(ClientKongfuInfo kongfu, Dictionary<string, SpriteInfo> spriteDict, string buttonNames)
    {
        // 切换信息显示主界面.
        KongfuInfoRoot.SetActive(true);
        // Hides the equipment block so that only the kongfu block is visible.
        EquipInfoRoot.SetActive(false);

        // 清空Link显示项目.
        ClearAllLinkItem();

        // Same rewind as the equipment instance path. InitWithKongfuConf relies on this, because
        // it does no rewind of its own.
        ScrollView.SetDragAmount(0, 0, false);
        ScrollView.ResetPosition();

        // 显示武功界面
        if (string.IsNullOrEmpty(kongfu.ConfKongfuInfo.IconRes) == false)
        {
            // The sprite is looked up only when IconRes is non-empty, so an empty key never
            // reaches the dictionary.
            SpriteInfo sinfo = spriteDict[kongfu.ConfKongfuInfo.IconRes];
            IconSprite.atlas = sinfo.atlas;
            IconSprite.spriteName = sinfo.spriteName;
        }
        else
        {
            // With no icon key the atlas is cleared, so no icon is drawn; spriteName keeps
            // whatever an earlier call set.
            IconSprite.atlas = null;
        }

        NameLabel.text = kongfu.ConfKongfuInfo.Name;
        SubStarValueLabel.text = kongfu.SubStar.ToString();

        KongfuDiscribeLabel.text = kongfu.ConfKongfuInfo.DetailDesc;

        // This list may be null, which is checked before it is read below.
        var properties = kongfu.GetEnhancePropertiesList();
        UILabel[] propertyLabels = new UILabel[2] { KongfuProperty1Label, KongfuProperty2Label, };
        UILabel[] propertyValues = new UILabel[2] { Property1ValueLabel, Property2ValueLabel, };

        // Both slot pairs are blanked first, so slots beyond the list's count stay empty instead
        // of showing the previous item's text.
        foreach (var label in propertyLabels)
        {
            label.text = string.Empty;
        }
        foreach (var value in propertyValues)
        {
            value.text = string.Empty;
        }

        if (properties != null)
        {
            // Shows at most two entries. With three properties only the first two appear; with
            // one, the second slot stays blank.
            int max = (properties.Count < propertyLabels.Length) ? properties.Count : propertyLabels.Length;
            for (int i = 0; i < max; ++i)
            {
                propertyLabels[i].text = properties[i].Key.PropertiesName;
                // PropertiesType 0 shows the raw value with a plus sign. Any other type treats the
                // value as parts per ten thousand: 250 becomes 250 / 1e4 * 100 = 2.5, shown as
                // "+2.5%".
                propertyValues[i].text = 
                    (properties[i].Key.PropertiesType == 0) ? 
                    string.Format("+{0}", properties[i].Value.ToString()) : 
                    string.Format("+{0:F1}%", (properties[i].Value / 1e4f * 100));
            }
        }

        KongfuLVValueLabel.text = kongfu.EnhanceLevel.ToString();

        // The reform list is read without a null check, so it has to be a list, which may be
        // empty.
        var reformList = kongfu.GetReformPropertiesList();
        UILabel[] reformLabels = new UILabel[3] { KongfuReformProperty1Label, KongfuReformProperty2Label, KongfuReformProperty3Label, };
        UILabel[] reformValues = new UILabel[3] { KongfuReformProperty1ValueLabel, KongfuReformProperty2ValueLabel, KongfuReformProperty3ValueLabel, };

        // Clears all three reform slot pairs for the same reason as the property slots above.
        foreach (var label in reformLabels)
        {
            label.text = string.Empty;
        }
        foreach (var value in reformValues)
        {
            value.text = string.Empty;
        }

        {
            // Fills at most three reform slots, using the same count limit and type-based
            // formatting as the properties above.
            int max = (reformList.Count < reformLabels.Length) ? reformList.Count : reformLabels.Length;
            for (int i = 0; i < max; ++i)
            {
                reformLabels[i].text = reformList[i].Key.PropertiesName;
                reformValues[i].text =
                    (reformList[i].Key.PropertiesType == 0) ?
                    string.Format("+{0}", reformList[i].Value.ToString()) :
                    string.Format("+{0:F1}%", (reformList[i].Value / 1e4f * 100));
            }
        }

        // 加入连携显示.
        var linkList = kongfu.GetLinkList();
        // Here the links come from the kongfu instance itself, not from the static equipment
        // helper.
        foreach (var link in linkList)
        {
            var linkController = AppendLinkItem(link, spriteDict);
            LinkItemList.Add(linkController);
        }

        // 设置状态按键的可见性.
        SetActiveButton(buttonNames);
    }

    /// <summary>
    /// 以武功模板初始化武功详情界面.
    /// </summary>
    /// <param name="kongfu"></param>
    /// <param name="spriteDict"></param>
    /// <param name="buttonNames"></param>
    public void InitWithKongfuConf(ConfKongfu kongfu, Dictionary<string, SpriteInfo> spriteDict, string buttonNames)
    {
        // 切换信息显示主界面.
        KongfuInfoRoot.SetActive(true);
        // Hides the equipment block, just as the instance path does.
        EquipInfoRoot.SetActive(false);

        // Builds a protocol record with zero progress, in which only KongfuId is taken from the
        // template. Wrapping it lets the template reuse the full instance display path, at enhance
        // level 0.
        ProKongfuInfo proKongfuInfo = new ProKongfuInfo();
        proKongfuInfo.CurrentExp = 0;
        proKongfuInfo.EnhanceLevel = 0;
        proKongfuInfo.InstanceId = 0;
        proKongfuInfo.KongfuId = kongfu.ID;
        proKongfuInfo.ReformLevel = 0;
        proKongfuInfo.TotalExp = 0;

        var clientKongfuInfo = new ClientKongfuInfo(proKongfuInfo, true);

        // Clearing the link rows and rewinding the scroll view both happen inside this call, which
        // is why this method does neither.
        InitWithKongfuInstance(clientKongfuInfo, spriteDict, buttonNames);
    }

    /// <summary>
    /// 增加装备/武功连携显示.
    /// </summary>
    /// <param name="link"></param>
    /// <param name="spriteDict"></param>
    /// <returns></returns>
    EquipKongfuDetailLinkItemUIController AppendLinkItem(ClientEquipLinkInfo link, Dictionary<string, SpriteInfo> spriteDict)
    {
        // Clones the hidden template and moves the copy under the template's parent, so it lays
        // out in the same container.
        GameObject dupItem = GameObject.Instantiate(LinkItem) as GameObject;
        dupItem.transform.parent = LinkItem.transform.parent;
        var pos = LinkItem.transform.localPosition;
        // Each row sits 118 units below the template for every row already in LinkItemList. For
        // example, the third row (Count 2) is placed at the template's y minus 236. This relies on
        // the caller adding each returned row to the list before the next call.
        pos.y -= LinkItemList.Count * 118;
        dupItem.transform.localPosition = pos;
        // Resets the scale to one after re-parenting, so the row keeps its normal size.
        dupItem.transform.localScale = Vector3.one;
        dupItem.SetActive(true);

        // If the clone has no such component, the row stays visible but unfilled and null is
        // returned.
        var controller = dupItem.GetComponent<EquipKongfuDetailLinkItemUIController>();

        if (controller != null)
        {
            // An empty icon key sends null to SetCardIcon. A non-empty key must be present in
            // spriteDict, or the indexer throws.
            if (string.IsNullOrEmpty(link.LinkCardIconRes) == false)
            {
                SpriteInfo spInfo = spriteDict[link.LinkCardIconRes];
                controller.SetCardIcon(spInfo);
            }
            else
            {
                controller.SetCardIcon(null);
            }

            // Name and description come from the equipment link config; the card name comes from
            // the linked card.
            controller.SetName(link.ConfEquipLink.LinkName);
            controller.SetDesc(link.ConfEquipLink.LinkDes);
            controller.SetLinkCardName(link.LinkedCard.CharacterName);
        }

        return controller;
    }

    /// <summary>
    /// 增加装备/武功连携显示.
    /// </summary>
    /// <param name="link"></param>
    /// <param name="spriteDict"></param>
    /// <returns></returns>
    EquipKongfuDetailLinkItemUIController AppendLinkItem(ClientKongfuLinkInfo link, Dictionary<string, SpriteInfo> spriteDict)
    {
        // Same cloning, offset and activation as the equipment overload; only the link record type
        // differs.
        GameObject dupItem = GameObject.Instantiate(LinkItem) as GameObject;
        dupItem.transform.parent = LinkItem.transform.parent;
        var pos = LinkItem.transform.localPosition;
        pos.y -= LinkItemList.Count * 118;
        dupItem.transform.localPosition = pos;
        dupItem.transform.localScale = Vector3.one;
        dupItem.SetActive(true);

        var controller = dupItem.GetComponent<EquipKongfuDetailLinkItemUIController>();

        if (controller != null)
        {
            if (string.IsNullOrEmpty(link.LinkCardIconRes) == false)
            {
                SpriteInfo spInfo = spriteDict[link.LinkCardIconRes];
                controller.SetCardIcon(spInfo);
            }
            else
            {
                controller.SetCardIcon(null);
            }

            // Name and description come from the kongfu link config here.
            controller.SetName(link.ConfKongfuLink.LinkName);
            controller.SetDesc(link.ConfKongfuLink.LinkDes);
            controller.SetLinkCardName(link.LinkedCard.CharacterName);
        }

        return controller;
    }

    /// <summary>
    /// 设置可用状态按键.
    /// </summary>
    /// <param name="buttonName"></param>
    void SetActiveButton(string buttonName)
    {
        // Hides all six buttons first, so no button stays visible from an earlier call.
        EquipButton.gameObject.SetActive(false);
        EquipEnhaceButton.gameObject.SetActive(false);
        ExchangeButton.gameObject.SetActive(false);
        KongfuEnhanceButton.gameObject.SetActive(false);
        RemoveButton.gameObject.SetActive(false);
        FindButton.gameObject.SetActive(false);

        // A null string leaves every button hidden.
        if (buttonName == null)
        {
            return;
        }

        // Matching is by substring, so one string can enable several buttons. For example,
        // "EquipButton,FindButton" shows two, and the separator does not matter.
        if (buttonName.Contains("EquipButton"))
        {
            EquipButton.gameObject.SetActive(true);
        }
        // The token to pass is "EquipEnhanceButton", spelled differently from the
        // EquipEnhaceButton field it shows.
        if (buttonName.Contains("EquipEnhanceButton"))
        {
            EquipEnhaceButton.gameObject.SetActive(true);
        }
        if (buttonName.Contains("ExchangeButton"))
        {
            ExchangeButton.gameObject.SetActive(true);
        }
        if (buttonName.Contains("KongfuEnhanceButton"))
        {
            KongfuEnhanceButton.gameObject.SetActive(true);
        }
        if (buttonName.Contains("RemoveButton"))
        {
            RemoveButton.gameObject.SetActive(true);
        }
        if (buttonName.Contains("FindButton"))
        {
            FindButton.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Fills the four reform labels. A null reform, or any field equal to 0, shows "---"; for
    /// example, Attack 12 with HP 0 gives "12" and "---".
    /// </summary>
    void SetEquipReformInfo(EquipReformPropertyInfo reform)
    {
        if (reform != null)
        {
            int value = reform.Attack;
            EquipReformAttackValueLabel.text = (value == 0) ? "---" : value.ToString();
            value = reform.DamageRecvAdd;
            EquipReformDamageRecvAddLabel.text = (value == 0) ? "---" : value.ToString();
            value = reform.DamageAdd;
            EquipReformDamageAddLabel.text = (value == 0) ? "---" : value.ToString();
            value = reform.HP;
            EquipReformHPValueLabel.text = (value == 0) ? "---" : value.ToString();
        }
        else
        {
            EquipReformAttackValueLabel.text = "---";
            EquipReformDamageRecvAddLabel.text = "---";
            EquipReformDamageAddLabel.text = "---";
            EquipReformHPValueLabel.text = "---";
        }
    }

    #region 事件回调

    /// <summary>
    /// 关闭按键回调.
    /// </summary>
    /// <param name="go"></param>
    void OnCloseButtonClick(GameObject go)
    {
        // Each click handler raises its event only when someone has subscribed, so unsubscribed
        // buttons do nothing.
        if (EventOnCloseButtonClick != null) { EventOnCloseButtonClick(); }
    }

    /// <summary>
    /// 装备状态按键回调.
    /// </summary>
    /// <param name="go"></param>
    void OnEquipButtonClick(GameObject go)
    {
        if (EventOnEquipButtonClick != null) { EventOnEquipButtonClick(); }
    }

    /// <summary>
    /// 强化按键回调.
    /// </summary>
    /// <param name="go"></param>
    void OnEnhaceButtonClick(GameObject go)
    {
        if (EventOnEquipEnhanceButtonClick != null) { EventOnEquipEnhanceButtonClick(); }
    }

    /// <summary>
    /// 替换按键回调.
    /// </summary>
    /// <param name="go"></param>
    void OnExchangeButtonClick(GameObject go)
    {
        if (EventOnExchangeButtonClick != null) { EventOnExchangeButtonClick(); }
    }

    /// <summary>
    /// 强化按键回调.
    /// </summary>
    /// <param name="go"></param>
    void OnKongfuEnhanceButtonClick(GameObject go)
    {
        if (EventOnKongfuEnhanceButtonClick != null) { EventOnKongfuEnhanceButtonClick(); }
    }

    /// <summary>
    /// 卸下按键回调.
    /// </summary>
    /// <param name="go"></param>
    void OnRemoveButtonClick(GameObject go)
    {
        if (EventOnRemoveButtonClick != null) { EventOnRemoveButtonClick(); }
    }

    /// <summary>
    /// 查看来源按键回调.
    /// </summary>
    /// <param name="go"></param>
    void OnFindButtonClick(GameObject go)
    {
        if (EventOnFindButtonClick != null) { EventOnFindButtonClick(); }
    }
    #endregion

    /// <summary>
    /// 静态页面数据清理.
    /// </summary>
    public override void ClearContext()
    {
        // Drops every subscriber, so a reused panel never calls the handlers of its previous
        // owner, then destroys the link rows.
        EventOnCloseButtonClick = null;
        EventOnEquipButtonClick = null;
        EventOnEquipEnhanceButtonClick = null;
        EventOnExchangeButtonClick = null;
        EventOnKongfuEnhanceButtonClick = null;
        EventOnRemoveButtonClick = null;
        EventOnFindButtonClick = null;

        ClearAllLinkItem();
    }

    /// <summary>
    /// 复位显示.
    /// </summary>
    public void ResetPosition()
    {
        // Moves only the scrollbar to 0; the Init methods rewind the ScrollView itself.
        ScrollBar.value = 0;
    }

    /// <summary>
    /// 清理装备/武功显示内容.
    /// </summary>
    void ClearAllLinkItem()
    {
        // Destroys each cloned row and empties the list. Emptying it resets the offset count to
        // zero, so the next rows start again at the template's position.
        foreach (var link in LinkItemList)
        {
            GameObject.DestroyObject(link.gameObject);
        }
        LinkItemList.Clear();
    }
}
