/*
 * Drives a window that toggles between a recharge panel and a VIP privilege panel. Its button
 * clicks are forwarded outward as C# events instead of being handled here. The caller subscribes
 * to the events, picks a panel with SwithMode, fills the seven fixed recharge rows from config
 * with InitRechargeInfoList, and refreshes their bonus labels later with UpdateRechargeInfoList.
 * The four gift slots show either the first-recharge gift box or the next VIP level's gift box.
 * The VIP privilege rows are built from a prefab once and afterwards refreshed by matching VIP
 * level. ClearContext removes outside subscribers and clears each recharge row's context.
 */
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;
using UnityEngine;

public class RechargeUIController : UIControllerBase {
    [AutoBind]
    public GameObject RechargeUIRoot;
    [AutoBind]
    public GameObject VIPPrivilegeUIRoot;

    [AutoBind] public UILabel VIPLevelLabel;
    [AutoBind] public GameObject FirstRechargeSprite;
    [AutoBind] public GameObject VIPSprite;
    [AutoBind] public UIButton MainUIButton;
    [AutoBind] public UIButton ReturnButton;
    [AutoBind] public UIButton CheckVIPWndButton;
    [AutoBind] public UIButton RechargeWndButton;

    [AutoBind] public GameObject PriilegeInfoUIRoot;

    [AutoBind] public GameObject PriilegeInfoUIPrefab;
    [AutoBind] public UILabel VipProgressValueLabel;  // 提示VIP玩家进度的进度条

    //VIP 信息UI
    [AutoBind] public UIProgressBar VipProgressBar;

    //VIP特权UI
    [AutoBind] public UILabel CurrentVipLabel;

    //更多特权信息UI
    [AutoBind] public UILabel NextVipLabel;
    [AutoBind] public UILabel NextPrivilegeValueLabel;

    [AutoBind] public UILabel TotalGoldValueLabel;
    /// <summary>
    /// Backing list for rechargeInfoCtrlList, filled lazily with Root1InfoUI to Root7InfoUI in that
    /// order; that order decides which config entry each row receives.
    /// </summary>
    private List<RechargeInfoUIController> _rechargeInfoCtrlList = new List<RechargeInfoUIController>();
    /// <summary>
    /// The seven rows are bound by explicit hierarchy paths; row i of the list is paired with entry
    /// i of the config list passed to InitRechargeInfoList.
    /// </summary>
    [AutoBind("Root/RechargeUIRoot/DownvipInfoRoot/LeftInfoRoot/ScrollView/Grid/Root1InfoUI")] public RechargeInfoUIController Root1InfoUI;
    [AutoBind("Root/RechargeUIRoot/DownvipInfoRoot/LeftInfoRoot/ScrollView/Grid/Root2InfoUI")] public RechargeInfoUIController Root2InfoUI;
    [AutoBind("Root/RechargeUIRoot/DownvipInfoRoot/LeftInfoRoot/ScrollView/Grid/Root3InfoUI")] public RechargeInfoUIController Root3InfoUI;
    [AutoBind("Root/RechargeUIRoot/DownvipInfoRoot/LeftInfoRoot/ScrollView/Grid/Root4InfoUI")] public RechargeInfoUIController Root4InfoUI;
    [AutoBind("Root/RechargeUIRoot/DownvipInfoRoot/LeftInfoRoot/ScrollView/Grid/Root5InfoUI")] public RechargeInfoUIController Root5InfoUI;
    [AutoBind("Root/RechargeUIRoot/DownvipInfoRoot/LeftInfoRoot/ScrollView/Grid/Root6InfoUI")] public RechargeInfoUIController Root6InfoUI;
    [AutoBind("Root/RechargeUIRoot/DownvipInfoRoot/LeftInfoRoot/ScrollView/Grid/Root7InfoUI")] public RechargeInfoUIController Root7InfoUI;

    #region ---GiftItem
    /// <summary>
    /// Backing list for GiftItemCtrlList, holding the four gift slots Item1UI to Item4UI in that
    /// order.
    /// </summary>
    List<RechargeItemUIController> _giftItemCtrlList = new List<RechargeItemUIController>();
    [AutoBind] public RechargeItemUIController Item1UI;
    [AutoBind] public RechargeItemUIController Item2UI;
    [AutoBind] public RechargeItemUIController Item3UI;
    [AutoBind] public RechargeItemUIController Item4UI;


    #region 事件

    [HideInInspector]
    public event Action EventOnMainUIButtonClick;

    [HideInInspector]
    public event Action EventOnReturnButtonClick;

    [HideInInspector]
    public event Action EventOnCheckVIPWndButtonClick;

    [HideInInspector]
    public event Action EventOnRechargeWndButtonClick;

    /// <summary>
    /// Raised with the RechargeItemUIController component of the clicked gift slot.
    /// </summary>
    [HideInInspector]
    public event Action<RechargeItemUIController> EventOnRechargeBonusItemClick;

    /// <summary>
    /// Raised with the row whose price button was clicked, relayed from that row's
    /// EventOnPriceButtonClick.
    /// </summary>
    [HideInInspector]
    public event Action<RechargeInfoUIController> EventOnRechargeButtonClick;

    /// <summary>
    /// Relays the three ints (mall id, price, VIP level) from a VIP privilege row's buy button
    /// unchanged.
    /// </summary>
    [HideInInspector]
    public event Action<int, int, int> EventOnVIPGiftBoxBuyButtonClick;   

    /// <summary>
    /// Relays the gift box contents list from a VIP privilege row's item click.
    /// </summary>
    [HideInInspector]
    public event Action<List<StaticBoxContent>> EventOnVIPGiftBoxItemSpriteClick; 

    #endregion

    #endregion
    /// <summary>
    /// Every bound button and gift slot is dereferenced here, so all of them must be non-null when
    /// Awake runs; reading rechargeInfoCtrlList here also builds the lazy row list for the first
    /// time.
    /// </summary>
    private void Awake() {
        //元宝充值
        UIEventListener.Get(MainUIButton.gameObject).onClick += OnMainUIButtonClick;
        UIEventListener.Get(ReturnButton.gameObject).onClick += OnReturnButtonClick;
        UIEventListener.Get(CheckVIPWndButton.gameObject).onClick += OnCheckVIPButtonClick;
        UIEventListener.Get(RechargeWndButton.gameObject).onClick += OnRechargeWndButtonClick;
        UIEventListener.Get(Item1UI.gameObject).onClick += OnRechargeBonusItemClick;
        UIEventListener.Get(Item2UI.gameObject).onClick += OnRechargeBonusItemClick;
        UIEventListener.Get(Item3UI.gameObject).onClick += OnRechargeBonusItemClick;
        UIEventListener.Get(Item4UI.gameObject).onClick += OnRechargeBonusItemClick;

        // Each row's price button is routed to OnRechargeButtonClick and re-raised as
        // EventOnRechargeButtonClick.
        foreach (var item in rechargeInfoCtrlList) {
            item.EventOnPriceButtonClick += OnRechargeButtonClick;
        }
    }

    /// <summary>
    /// Clears all eight outward events and each recharge row's context; the NGUI listeners added in
    /// Awake and the subscriptions on VIP privilege rows are left in place.
    /// </summary>
    public override void ClearContext() {
        EventOnMainUIButtonClick = null;
        EventOnReturnButtonClick = null;
        EventOnCheckVIPWndButtonClick = null;
        EventOnRechargeWndButtonClick = null;
        EventOnRechargeBonusItemClick = null;
        EventOnRechargeButtonClick = null;
        EventOnVIPGiftBoxBuyButtonClick = null;
        EventOnVIPGiftBoxItemSpriteClick = null;
        foreach (var item in rechargeInfoCtrlList) {
            item.ClearContext();
        }
    }

    /// <summary>
    /// Name of the panel last chosen by SwithMode; null until the first call.
    /// </summary>
    [HideInInspector]
    public string Mode { get; private set; }

    /// <summary>
    /// Hides both panels, then shows the one named by mode: "Recharge" or "VIPPrivilege". Any other
    /// string leaves both hidden but is still stored as Mode. Repeating the current mode returns
    /// before touching active states, so a panel hidden by other code stays hidden.
    /// </summary>
    public void SwithMode(string mode) {
        if (Mode == mode)
            return;
        Mode = mode;
        RechargeUIRoot.SetActive(false);
        VIPPrivilegeUIRoot.SetActive(false);
        switch (Mode) {
            case "Recharge":
                RechargeUIRoot.SetActive(true);
                break;
            case "VIPPrivilege":
                VIPPrivilegeUIRoot.SetActive(true);
                break;
        }
    }

    #region ---充值

    //充值总金币
    public void SetTotalGoldValueLabel(int goldNum) {
        TotalGoldValueLabel.text = goldNum.ToString();
    }

    /// <summary>
    /// Set by the first InitRechargeInfoList that passes the size check; later calls return early,
    /// so rows keep their first config and only UpdateRechargeInfoList changes them afterwards.
    /// </summary>
    public bool IsRechargeInfoListInited;

    /// <summary>
    /// 初始化充值信息
    /// </summary>
    public void InitRechargeInfoList(List<ConfMallRecharge> confMallRechargeList) {
        // Pairs config entries with rows by position: entry i goes to row i, and entries past the
        // seventh are ignored. The size check runs before the flag is set, so a list shorter than
        // seven logs an error and leaves the rows uninitialised, and a later call with a long
        // enough list still works.
        Debug.Log("RechargeUIController :: SetRechargeInfoList");

        //历史充值的配置文件列表数目  小于 充值的栏目数目
        if (confMallRechargeList.Count < rechargeInfoCtrlList.Count) {
            Debug.LogError("Config Error :: RechargeInfo");
            return;
        }
        //已经进行过一次初始化
        if (IsRechargeInfoListInited) {
            return;
        }
        IsRechargeInfoListInited = true;
        for (int i = 0; i < rechargeInfoCtrlList.Count; i++) {
            ConfMallRecharge confInfo = confMallRechargeList[i];
            RechargeInfoUIController infoCtrl = rechargeInfoCtrlList[i];
            infoCtrl.ConfRechargeInfo = confInfo;

            // Month card rows are laid out from gold amount and RMB cost only; other rows get
            // bonus, gold and price labels plus the quota check below.
            if (confInfo.IsMonthVIP) {
                infoCtrl.IsMonthVIPCard = true;
                infoCtrl.InitMonthCardItem(confInfo.RechargeGoldNum, confInfo.RMBCostNum);
            } else {
                infoCtrl.IsMonthVIPCard = false;
                infoCtrl.SetGivingGoldValueLabel(confInfo.BonusGoldNum);
                infoCtrl.SetGoldValueLabel(confInfo.RechargeGoldNum);
                infoCtrl.SetRMBValueLabel(confInfo.RMBCostNum);
                //与首冲有关的 额外金币数目 && 是第一次充值 
                if (confInfo.FirstRechargeBonusGlodNum != 0 &&
                    GameClient.instance.playerContext.IsRechargeInfoFirstRecharge(confInfo)) {
                    // When the entry has a nonzero first-recharge bonus and
                    // IsRechargeInfoFirstRecharge returns true, the bonus label just set is
                    // overwritten and the quota label shown; e.g. BonusGoldNum 10 with
                    // FirstRechargeBonusGlodNum 60 displays 60.
                    infoCtrl.SetGivingGoldValueLabel(confInfo.FirstRechargeBonusGlodNum);
                    infoCtrl.SetQuotaLabelActive(true);
                } else {
                    infoCtrl.SetQuotaLabelActive(false);
                }
            }
        }
    }
    /// <summary>
    ///  更新充值信息
    /// </summary>
    public void UpdateRechargeInfoList() {
        // Uses the config each row received in InitRechargeInfoList and recomputes only the bonus
        // label and quota flag (or the month card view); gold and price labels are left as they
        // were.
        for (int i = 0; i < rechargeInfoCtrlList.Count; i++) {
            RechargeInfoUIController infoCtrl = rechargeInfoCtrlList[i];
            ConfMallRecharge confInfo = infoCtrl.ConfRechargeInfo;
            if (confInfo.IsMonthVIP) {
                infoCtrl.IsMonthVIPCard = true;
                infoCtrl.UpdateMonthCardItem();
            } else if (confInfo.FirstRechargeBonusGlodNum != 0 && GameClient.instance.playerContext.IsRechargeInfoFirstRecharge(confInfo)) {
                infoCtrl.SetGivingGoldValueLabel(confInfo.FirstRechargeBonusGlodNum);
                infoCtrl.SetQuotaLabelActive(true);
            } else {
                infoCtrl.SetGivingGoldValueLabel(confInfo.BonusGoldNum);
                infoCtrl.SetQuotaLabelActive(false);
            }
        }
    }

    /// <summary>
    /// 设置首充物品栏 
    /// </summary>
    public void SetFirstRechargeGiftItemList(List<ConfFirstRechargeGiftBox> ConfFirstRechargeGiftBoxList,
        Dictionary<string, SpriteInfo> spriteDict) {
        // First-recharge look: the first-recharge badge is shown, and the VIP badge and the parent
        // of the VIP level label are hidden.
        FirstRechargeSprite.SetActive(true);
        VIPSprite.SetActive(false);
        VIPLevelLabel.transform.parent.gameObject.SetActive(false);

        // Entry i fills gift slot i; the count and the config are always set, while sprite and
        // name are set only when GetDetailFromItemIdAndType returns true.
        for (int i = 0; i < ConfFirstRechargeGiftBoxList.Count; i++) {
            GiftItemCtrlList[i].SetNum((int)ConfFirstRechargeGiftBoxList[i].ItemNum);
            GiftItemCtrlList[i].firstRechargeGiftBoxItemInfo = ConfFirstRechargeGiftBoxList[i];
            string _SpDtIdx = null;
            string name = null;
            bool bUnKown = false;
            if (PlayerContext.GetDetailFromItemIdAndType(ConfFirstRechargeGiftBoxList[i].ItemType, ConfFirstRechargeGiftBoxList[i].ItemId,
                out _SpDtIdx, out name, ref bUnKown)) {

                // The key returned by the lookup indexes spriteDict directly, so the dictionary
                // has to contain it; a Dictionary indexer throws KeyNotFoundException on a missing
                // key.
                SpriteInfo spDt = spriteDict[_SpDtIdx];
                GiftItemCtrlList[i].SetSprite(spDt);
                GiftItemCtrlList[i].SetName(name);
            }
        }
    }

    /// <summary>
    /// 设置VIP礼包item列表
    /// </summary>
    public void SetVIPGiftItemList(int currentVIPLevel, List<StaticBoxContent> StaticBoxList, Dictionary<string, SpriteInfo> _spriteDict) {
        FirstRechargeSprite.SetActive(false);
        VIPSprite.SetActive(true);
        VIPLevelLabel.transform.parent.gameObject.SetActive(true);
        // Shows the player's next VIP level read from the player context, capped at 10: VIPLevel 3
        // shows 4, VIPLevel 10 shows 10.
        int nextVIPLevel = GameClient.instance.playerContext.VIPLevel + 1;
        if (nextVIPLevel > 10) nextVIPLevel = 10;
        VIPLevelLabel.text = nextVIPLevel.ToString();
        for (int i = 0; i < StaticBoxList.Count; i++) {
            string _SpDtIdx = null;
            string name = null;
            bool bUnKown = false;

            // Stops after the fourth entry because only four gift slots exist; further box
            // contents are not shown.
            if (i >= GiftItemCtrlList.Count) {
                break;
            }
            // A ProDropItemInfo copy of the entry is stored on the slot before the lookup, so it
            // is set even when no sprite is found.
            ProDropItemInfo dropItemInfo = new ProDropItemInfo();
            dropItemInfo.Id = StaticBoxList[i].Id;
            dropItemInfo.Type = (int)StaticBoxList[i].Type;
            dropItemInfo.Num = StaticBoxList[i].Num;
            GiftItemCtrlList[i].VipGiftItemInfo = dropItemInfo;

            if (PlayerContext.GetDetailFromItemIdAndType(StaticBoxList[i].Type, StaticBoxList[i].Id,
                                                         out _SpDtIdx, out name, ref bUnKown)) {
                SpriteInfo spDt = _spriteDict[_SpDtIdx];
                GiftItemCtrlList[i].SetSprite(spDt);
                GiftItemCtrlList[i].SetName(name);
                // Unlike the first-recharge path, the count here is set only when the lookup
                // succeeds.
                GiftItemCtrlList[i].SetNum((int)StaticBoxList[i].Num);
            }
        }
    }

    /// <summary>
    /// Builds the seven-row list on first access; the Count == 0 check relies on the list never
    /// being emptied afterwards, and the Root1 to Root7 order defines each row's index.
    /// </summary>
    List<RechargeInfoUIController> rechargeInfoCtrlList {
        get {
            if (_rechargeInfoCtrlList.Count == 0) {
                _rechargeInfoCtrlList.Add(Root1InfoUI);
                _rechargeInfoCtrlList.Add(Root2InfoUI);
                _rechargeInfoCtrlList.Add(Root3InfoUI);
                _rechargeInfoCtrlList.Add(Root4InfoUI);
                _rechargeInfoCtrlList.Add(Root5InfoUI);
                _rechargeInfoCtrlList.Add(Root6InfoUI);
                _rechargeInfoCtrlList.Add(Root7InfoUI);
            }
            return _rechargeInfoCtrlList;
        }
    }

    /// <summary>
    /// Same lazy pattern for the four gift slots, indexed in Item1UI to Item4UI order.
    /// </summary>
    List<RechargeItemUIController> GiftItemCtrlList {
        get {
            if (_giftItemCtrlList.Count == 0) {
                _giftItemCtrlList.Add(Item1UI);
                _giftItemCtrlList.Add(Item2UI);
                _giftItemCtrlList.Add(Item3UI);
                _giftItemCtrlList.Add(Item4UI);
            }
            return _giftItemCtrlList;
        }
    }
    #endregion
    #region ---vip特权
    /// <summary>
    /// Fills the VIP summary: current level from the config, next level clamped to 0..10, the
    /// amount needed for the next level from the player context, and progress as rechargeNum over
    /// LevelUpRechargeNum; e.g. 300 and 1000 show "300/1000" and fill the bar to 0.3.
    /// </summary>
    public void SetVipLevel(int currentVIPLevel, ConfVIPPrivilege confVIPPrivilege, int rechargeNum) {
        
        CurrentVipLabel.text = confVIPPrivilege.VIPLevel.ToString();
        // At level 10 the next level shown stays 10.
        NextVipLabel.text = Mathf.Clamp(confVIPPrivilege.VIPLevel + 1,0,10).ToString();
        NextPrivilegeValueLabel.text = GameClient.instance.playerContext.GetNextVipLevelRechargeNum().ToString();
        VipProgressValueLabel.text = string.Format("{0}/{1}", rechargeNum, confVIPPrivilege.LevelUpRechargeNum);
        // Both operands are cast to float so the ratio is not cut by integer division; 300/1000
        // would be 0 as ints.
        VipProgressBar.value = (float)rechargeNum/ (float)confVIPPrivilege.LevelUpRechargeNum;
    }

   

    /// <summary>
    /// Guard flag paired with the row count check in InitVIPPrivilegeList; either one stops a
    /// second build.
    /// </summary>
    public bool IsVIPPrivilegeListInited = false;
    /// <summary>
    /// One row per entry of vipList, in the same order; UpdateVIPPrivilegeList walks it by index.
    /// </summary>
    private List<VipPrivilegeUIController> VIPPrivilegeItemCtrlList=new List<VipPrivilegeUIController>();
    /// <summary>
    /// 设置VIP特权和礼包信息列表
    /// </summary>
    public void InitVIPPrivilegeList(List<ConfVIPPrivilege> vipList, Dictionary<string, SpriteInfo> spriteDict) {
        if (VIPPrivilegeItemCtrlList.Count != 0) {
            return;
        }
        //已经进行过一次初始化
        if (IsVIPPrivilegeListInited) {
            return;
        }
        IsVIPPrivilegeListInited = true;

        for (int i = 0; i < vipList.Count; i++) {
            var confVIPPrivilege = vipList[i];

            //上一个VIP特权等级
            var lastVIPPrivilege = i == 0 ? null : vipList[i - 1];

            var obj = NGUITools.AddChild(PriilegeInfoUIRoot, PriilegeInfoUIPrefab);
            obj.SetActive(true);
            var ctrl = obj.GetComponent<VipPrivilegeUIController>();
            var mallItem = GameClient.instance.playerContext.GetVIPGiftBoxMallItem(confVIPPrivilege.VIPLevel);
            // Each row gets the previous level's LevelUpRechargeNum as its starting threshold, or
            // 0 for the first; with thresholds 100 and 500, the second row starts at 100. The row
            // also receives the gift box mall item for its own level.
            ctrl.InitWithInfo(confVIPPrivilege, mallItem, lastVIPPrivilege == null ? 0 : lastVIPPrivilege.LevelUpRechargeNum, spriteDict);
            
            // Row events are relayed through this controller; ClearContext does not remove these
            // subscriptions.
            ctrl.EventOnVIPGiftBoxBuyButtonClick += OnVIPGiftBoxBuyButtonClick;
            ctrl.EventOnVIPGiftBoxItemSpriteClick += OnVIPGiftBoxItemSpriteClick;
            VIPPrivilegeItemCtrlList.Add(ctrl);
        }
    }



    /// <summary>
    /// Refreshes only the mall item part of each row. Row i is paired with entry i up to the
    /// shorter of the two lists. A pair whose levels differ is skipped, not searched for elsewhere
    /// in the list.
    /// </summary>
    public void UpdateVIPPrivilegeList(List<ConfVIPPrivilege> vipList) {
        for (int i = 0; i < VIPPrivilegeItemCtrlList.Count && i < vipList.Count; i++) {
            var ctrl = VIPPrivilegeItemCtrlList[i];
            var confVIPPrivilege = vipList[i];
            //如果两者id相同 可以进行刷新,策划没保证列表的排序
            if (confVIPPrivilege.VIPLevel == ctrl.VipLevel) {
                var mallItem = GameClient.instance.playerContext.GetVIPGiftBoxMallItem(confVIPPrivilege.VIPLevel);
                ctrl.UpdateWithMallInfo(mallItem);
            }
        }
    }


    #endregion

    #region 事件回调
    /// <summary>
    /// Each click handler below ignores the clicked GameObject and raises its event only when it
    /// has a subscriber.
    /// </summary>
    private void OnMainUIButtonClick(GameObject go) {
        if (EventOnMainUIButtonClick != null)
            EventOnMainUIButtonClick();
    }

    private void OnReturnButtonClick(GameObject go) {
        if (EventOnReturnButtonClick != null)
            EventOnReturnButtonClick();
    }

    private void OnCheckVIPButtonClick(GameObject go) {
        if (EventOnCheckVIPWndButtonClick != null)
            EventOnCheckVIPWndButtonClick();
    }

    private void OnRechargeWndButtonClick(GameObject go) {
        if (EventOnRechargeWndButtonClick != null)
            EventOnRechargeWndButtonClick();
    }

    /// <summary>
    /// Public and subscribed to every row's price button in Awake; passes the row itself on.
    /// </summary>
    public void OnRechargeButtonClick(RechargeInfoUIController ctrl) {
        if (EventOnRechargeButtonClick != null)
            EventOnRechargeButtonClick(ctrl);
    }

    /// <summary>
    /// Shared by all four gift slots. The slot is recovered from the clicked GameObject's
    /// RechargeItemUIController component, and that lookup happens only when there is a subscriber.
    /// </summary>
    public void OnRechargeBonusItemClick(GameObject go) {
        if (EventOnRechargeBonusItemClick != null) {
            RechargeItemUIController ctrl= go.GetComponent<RechargeItemUIController>();
            EventOnRechargeBonusItemClick(ctrl);
        }
            
    }

    private void OnVIPGiftBoxItemSpriteClick(List<StaticBoxContent> list) {
        if (EventOnVIPGiftBoxItemSpriteClick != null)
            EventOnVIPGiftBoxItemSpriteClick(list);
    }

    /// <summary>
    /// Forwards mall id, price and VIP level from a privilege row unchanged.
    /// </summary>
    private void OnVIPGiftBoxBuyButtonClick(int MallID, int NewPrice, int VipLevel) {
        if (EventOnVIPGiftBoxBuyButtonClick!=null) {
            EventOnVIPGiftBoxBuyButtonClick(MallID, NewPrice, VipLevel);
        }
    }
    #endregion
}
