/*
 * Drives the mall screen: it fills the super-rare gacha dialog texts from the string table, turns
 * clicks on its bound buttons into public Event... actions that an outside handler subscribes to,
 * and shows the draw results handed back to it. Awake creates the gacha cut-scene object from a
 * prefab and forwards that object's confirm, again and end events through the same kind of
 * actions. A gacha tab click stores 1, 2 or 3 in gachaType. A later ShowOneGet or ShowOneGetQuick
 * call passes that value to the cut scene as its type. TurnRootList switches between the gacha
 * body, the top bar and the cut scene by hiding all three and then showing the ones wanted.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM;

public class MallUIController : UIControllerBase
{
    [AutoBind]
    public UIButton MainUIButton;
    [AutoBind]
    public UIButton RechargeButton;
    [AutoBind]
    public UILabel GoldMoneyLabel;
    [AutoBind("GachaTab")]
    public UIButton GachaButton;
    [AutoBind("GiftTab")]
    public UIButton GiftButton;
    [AutoBind("ItemTab")]
    public UIButton ItemButton;
    [AutoBind]
    public GameObject GachaRoot;
    [AutoBind]
    public GameObject TopPartRoot;

    /// <summary>
    /// The super-rare dialog and its labels, icons and buttons are bound by full paths under
    /// Root/BodyRoot. ShowSuperRareGachDlg toggles which of the cost parts are visible.
    /// </summary>
    [AutoBind("Root/BodyRoot/SuperRareGachaDlgRoot")]
    public GameObject SuperRareGachaDlgRoot;
    [AutoBind("Root/BodyRoot/SuperRareGachaDlgRoot/FameRoot/LabelTitle")]
    public UILabel labelSuperRareGachaDlgTitle;
    [AutoBind("LabelSuperRareGachaHint")]
    public UILabel labelSuperRareGachaHint;
    [AutoBind("Root/BodyRoot/SuperRareGachaDlgRoot/FameRoot/LabelFreeGacha")]
    public UILabel labelFreeThisTime;

    [AutoBind("Root/BodyRoot/SuperRareGachaDlgRoot/FameRoot/LabelCost01")]
    public UILabel labelSuperRareGachaOneGetCost;
    [AutoBind("Root/BodyRoot/SuperRareGachaDlgRoot/FameRoot/LabelCost02")]
    public UILabel labelSuperRareGachaTenGetCost;
    
    [AutoBind("Root/BodyRoot/SuperRareGachaDlgRoot/FameRoot/LabelFreeGacha")]
    public UILabel labelSuperRareGachaFreeGacha;
    [AutoBind("Root/BodyRoot/SuperRareGachaDlgRoot/FameRoot/IconGold01")]
    public UISprite iconSuperRareGachaCostIconGold;
    [AutoBind("Root/BodyRoot/SuperRareGachaDlgRoot/FameRoot/IconNeedItem")]
    public UISprite iconSuperRareGachaCostIconNeedItem;

    [AutoBind("Root/BodyRoot/SuperRareGachaDlgRoot/1GachaButton")]
    public UIButton btnSuperRareGachaOneGet;
    [AutoBind("Root/BodyRoot/SuperRareGachaDlgRoot/1GachaButton/Label")]
    public UILabel labelSuperRareGachaOneGet;
    [AutoBind("Root/BodyRoot/SuperRareGachaDlgRoot/10GachaButton")]
    public UIButton btnSuperRareGachaTenGet;
    [AutoBind("Root/BodyRoot/SuperRareGachaDlgRoot/10GachaButton/Label")]
    public UILabel labelSuperRareGachaTenGet;
    [AutoBind("Root/BodyRoot/SuperRareGachaDlgRoot/CloseButton")]
    public UIButton btnSuperRareGachaClose;
    

    /// <summary>
    /// Each of the three tab roots exposes a GachaButton that Awake hooks. Each click records its
    /// own gachaType before raising its event.
    /// </summary>
    [AutoBind("CommonGachaRoot")]
    public MallGachaRootUIController CommonGachaRootCtrl;
    [AutoBind("RareGachaRoot")]
    public MallGachaRootUIController RareGachaRootCtrl;
    [AutoBind("SuperRareGachaRoot")]
    public MallGachaRootUIController SuperRareGachaRootCtrl;

    /// <summary>
    /// Prefab instantiated once in Awake by CreateGachaCutSceneUI. It must carry a
    /// MallUICutSceneController component, or GetComponent leaves CutSceneCtrl null.
    /// </summary>
    [UnbindDependence]
    public GameObject GachaCutSceneUIPrefab;

    /// <summary>
    /// Public actions raised by the click handlers below. Each is invoked only when it has a
    /// subscriber.
    /// </summary>
    [HideInInspector]
    public event Action EventOnMainUIButtonClick;
    [HideInInspector]
    public event Action EventOnRechargeButtonClick;
    [HideInInspector]
    public event Action EventOnGachaButtonClick;
    [HideInInspector]
    public event Action EventOnGiftButtonClick;
    [HideInInspector]
    public event Action EventOnItemButtonClick;
    [HideInInspector]
    public event Action EventOnCommonGachaButtonClick;
    [HideInInspector]
    public event Action EventOnRareGachaButtonClick;
    [HideInInspector]
    public event Action EventOnSuperRareGachaButtonClick;
    [HideInInspector]
    public event Action EventOnSuperRareGachaOneGetButtonClick;
    [HideInInspector]
    public event Action EventOnSuperRareGachaTenGetButtonClick;
    [HideInInspector]
    public event Action EventOnTenGetConfirmButtonClick;
    [HideInInspector]
    public event Action EventOnOneGetConfirmButtonClick;
    [HideInInspector]
    public event Action EventOnOneGetAgainButtonClick;
    [HideInInspector]
    public event Action EventOnCutSceneEnd;

    /// <summary>
    /// Public, but overwritten in Awake with the instance made from GachaCutSceneUIPrefab, so any
    /// value set in the inspector is replaced.
    /// </summary>
    public MallUICutSceneController CutSceneCtrl;
    
    /// <summary>
    /// Last tab chosen: 1 common, 2 rare, 3 super rare, as set by the tab click handlers. It stays
    /// 0 until a tab is clicked.
    /// </summary>
    private int gachaType;
    
    void Awake()
    {
        // Static dialog captions are looked up once by string-table key, with an empty default
        // passed to the lookup.
        labelSuperRareGachaDlgTitle.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("SuperRareGachaDlg_Title", string.Empty).Value;
        labelFreeThisTime.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("SuperRareGachaDlg_FreeThisTime", string.Empty).Value;
        labelSuperRareGachaOneGet.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("SuperRareGachaDlg_OneGet", string.Empty).Value;
        labelSuperRareGachaTenGet.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("SuperRareGachaDlg_TenGet", string.Empty).Value;

        // Every UI click is routed through NGUI's UIEventListener to a private handler, which
        // re-raises it as one of the public actions.
        UIEventListener.Get(MainUIButton.gameObject).onClick += OnMainUIButtonClick;

        UIEventListener.Get(RechargeButton.gameObject).onClick += OnRechargeButtonClick;

        UIEventListener.Get(GachaButton.gameObject).onClick += OnGachaButtonClick;

        UIEventListener.Get(GiftButton.gameObject).onClick += OnGiftButtonClick;

        UIEventListener.Get(ItemButton.gameObject).onClick += OnItemButtonClick;

        UIEventListener.Get(CommonGachaRootCtrl.GachaButton.gameObject).onClick += OnCommonGachaButtonClick;

        UIEventListener.Get(RareGachaRootCtrl.GachaButton.gameObject).onClick += OnRareGachaButtonClick;

        UIEventListener.Get(SuperRareGachaRootCtrl.GachaButton.gameObject).onClick += OnSuperRareGachaButtonClick;

        UIEventListener.Get(btnSuperRareGachaOneGet.gameObject).onClick += OnSuperRareGachaOneGetButtonClick;
        UIEventListener.Get(btnSuperRareGachaTenGet.gameObject).onClick += OnSuperRareGachaTenGetButtonClick;
        UIEventListener.Get(btnSuperRareGachaClose.gameObject).onClick += OnSuperRareGachaCloseButtononClick;

        // The cut scene must exist before the next lines subscribe to its events. Swapping the
        // order would dereference a null CutSceneCtrl.
        CreateGachaCutSceneUI();
        CutSceneCtrl.EventOnOneGetAgainButtonClick += OnOneGetAgainButtonClick;
        CutSceneCtrl.EventOnOneGetConfirmButtonClick += OnOneGetConfirmButtonClick;
        CutSceneCtrl.EventOnTenGetConfirmButtonClick += OnTenGetConfirmButtonClick;
        CutSceneCtrl.EventOnCutSceneEnd += OnCutSceneEnd;
    }

    /// <summary>
    /// Drops the subscribers of the listed actions so no handlers from a previous context remain
    /// attached to them.
    /// </summary>
    public override void ClearContext()
    {
        EventOnMainUIButtonClick = null;
        EventOnRechargeButtonClick = null;
        EventOnGachaButtonClick = null;
        EventOnGiftButtonClick = null;
        EventOnItemButtonClick = null;
        EventOnOneGetAgainButtonClick = null;
        EventOnOneGetConfirmButtonClick = null;
        EventOnTenGetConfirmButtonClick = null;
        EventOnCutSceneEnd = null;
    }

    public void SetGoldMoney(int Num)
    {
        GoldMoneyLabel.text = Num.ToString();
    }

    /// <summary>
    /// Hides every root, then shows the gacha body and the top bar together. The cut scene stays
    /// hidden.
    /// </summary>
    public void ShowGacha()
    {
        TurnRootList();
        GachaRoot.SetActive(true);
        TopPartRoot.SetActive(true);
    }

    /// <summary>
    /// Closes the super-rare dialog, leaves only the cut scene visible and starts the single-draw
    /// cut scene. The stored gachaType is narrowed through byte into the cut scene's GachaType
    /// enum; for example, it is 3 after a super-rare tab click.
    /// </summary>
    public void ShowOneGet(ClientCardInfo cardInfo, SpriteInfo normalSpriteInfo, SpriteInfo cardSpriteInfo)
    {
        ShowSuperRareGachDlg(false);
        TurnRootList(CutSceneCtrl.gameObject);
        CutSceneCtrl.InitGachaCutScene((MallUICutSceneController.GachaType)(byte)gachaType, cardInfo, normalSpriteInfo, cardSpriteInfo);
    }

    /// <summary>
    /// Same setup as ShowOneGet. It then asks the cut scene to present the drawn card at once
    /// through ShowOneGachaGetQuick, using the same card and normal sprite.
    /// </summary>
    public void ShowOneGetQuick(ClientCardInfo cardInfo, SpriteInfo normalSpriteInfo, SpriteInfo cardSpriteInfo)
    {
        ShowSuperRareGachDlg(false);
        TurnRootList(CutSceneCtrl.gameObject);
        CutSceneCtrl.InitGachaCutScene((MallUICutSceneController.GachaType)(byte)gachaType, cardInfo, normalSpriteInfo, cardSpriteInfo);
        CutSceneCtrl.ShowOneGachaGetQuick(cardInfo, normalSpriteInfo);
    }

    /// <summary>
    /// Ten-draw path: the cut scene takes the whole card list and a sprite lookup keyed by string,
    /// and it gets no gachaType.
    /// </summary>
    public void ShowTenGet(List<ClientCardInfo> CardInfoList,Dictionary<string, SpriteInfo> spriteInfoDic)
    {
        ShowSuperRareGachDlg(false);
        TurnRootList(CutSceneCtrl.gameObject);
        CutSceneCtrl.InitGachaCutScene(CardInfoList,spriteInfoDic);
    }

   

    /// <summary>
    /// Hides everything in RootList, then activates go if one is given. Called with no argument, it
    /// leaves all three roots hidden.
    /// </summary>
    private void TurnRootList(GameObject go = null)
    {
        for (int index = 0; index < RootList.Count; index++)
        {
            RootList[index].SetActive(false);
        }
        if (go != null)
        {
            go.SetActive(true);
        }
    }

    /// <summary>
    /// Instantiates the prefab and parents it under the same transform as the super-rare dialog. It
    /// then resets local scale and position so the object sits at the parent's origin at unit scale
    /// instead of keeping the prefab's values.
    /// </summary>
    private void CreateGachaCutSceneUI()
    {
        CutSceneCtrl = (GameObject.Instantiate(GachaCutSceneUIPrefab) as GameObject).GetComponent<MallUICutSceneController>();
        CutSceneCtrl.gameObject.transform.parent = SuperRareGachaDlgRoot.gameObject.transform.parent;
        CutSceneCtrl.gameObject.transform.localScale = Vector3.one;
        CutSceneCtrl.gameObject.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Toggles the super-rare dialog. Only when showing does it refresh the cost and hint texts
    /// from player state and config, so hiding leaves them as they were.
    /// </summary>
    public void ShowSuperRareGachDlg(bool _show)
    {
        NGUITools.SetActive(SuperRareGachaDlgRoot, _show);
        if (_show)
        {
            MallInfo mallInfo = GameClient.instance.playerContext.MallInfo;
            // A draw is free whenever the remaining count is above zero. In that case the free
            // label shows, and the single-draw cost label and both icons hide.
            if (mallInfo.SuperRareGachaCountLeft > 0)
            {
                //is free
                NGUITools.SetActive(labelSuperRareGachaFreeGacha.gameObject, true);
                NGUITools.SetActive(iconSuperRareGachaCostIconGold.gameObject, false);
                NGUITools.SetActive(iconSuperRareGachaCostIconNeedItem.gameObject, false);
                NGUITools.SetActive(labelSuperRareGachaOneGetCost.gameObject, false);
                
            }
            else
            {
                NGUITools.SetActive(labelSuperRareGachaFreeGacha.gameObject, false);
                NGUITools.SetActive(labelSuperRareGachaOneGetCost.gameObject, true);
                // Otherwise a held item of the configured NeedItemId for gacha 3 is used before
                // gold. With at least one item, the item icon shows and the cost reads 1. With
                // none, the gold icon shows next to the configured NeedGold value.
                ConfGachaInfo superGachaInfo = GameClient.instance.configLoader.GetGachaInfo(3);

                uint haveNumber = GameClient.instance.playerContext.GetItemCountById(superGachaInfo.NeedItemId);
               
                if (haveNumber > 0)
                {
                    NGUITools.SetActive(iconSuperRareGachaCostIconGold.gameObject, false);
                    NGUITools.SetActive(iconSuperRareGachaCostIconNeedItem.gameObject, true);
                    labelSuperRareGachaOneGetCost.text = "1";
                }
                else
                {
                    NGUITools.SetActive(iconSuperRareGachaCostIconGold.gameObject, true);
                    NGUITools.SetActive(iconSuperRareGachaCostIconNeedItem.gameObject, false);
                    ConfGachaInfo confGachaInfo = LogicDataHelper.ConfigDataLoader.GetGachaInfo(3);
                    labelSuperRareGachaOneGetCost.text = confGachaInfo.NeedGold.ToString();
                }


            }
            // The ten-draw cost always comes from a configurable constant, whichever branch ran
            // above.
            labelSuperRareGachaTenGetCost.text = LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_SRGachaTenDrawGoldCost).Value.ToString();


            // The hint text counts draws toward the threshold. With a threshold of 10, a count of
            // 23 gives leftNum 3 and the red number 7. A count of 20 gives leftNum 0 and the
            // current-super-rare text. A count of 0 skips the modulo and shows the full 10.
            int outBurstThreshold = LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_SRGachaOutBurstThreshold).Value;
            if (GameClient.instance.playerContext.MallInfo.SuperRareGachaOutBurstCount != 0)
            {
                int leftNum = GameClient.instance.playerContext.MallInfo.SuperRareGachaOutBurstCount % outBurstThreshold;
                if (leftNum == 0)
                {
                    // NGUI colour tags colour parts of the string, and [-] ends the colour started
                    // before it.
                    labelSuperRareGachaHint.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("SuperRareGachaDlg_CurrentSuperRare", string.Empty).Value
                                                     + "[FFFF00]4" + LogicDataHelper.ConfigDataLoader.GetStringTableInfo("SuperRareGachaDlg_TimeLeftInfo03", string.Empty).Value;
                }
                else
                {
                    labelSuperRareGachaHint.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("SuperRareGachaDlg_TimeLeftInfo01", string.Empty).Value
                                                     + "[FF0000]" + (outBurstThreshold - leftNum).ToString() + "[-]"
                                                     + LogicDataHelper.ConfigDataLoader.GetStringTableInfo("SuperRareGachaDlg_TimeLeftInfo02", string.Empty).Value +
                                                       "[FFFF00]4" + LogicDataHelper.ConfigDataLoader.GetStringTableInfo("SuperRareGachaDlg_TimeLeftInfo03", string.Empty).Value;
                }
            }
            else
            {
                labelSuperRareGachaHint.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("SuperRareGachaDlg_TimeLeftInfo01", string.Empty).Value
                                                    + "[FF0000]" + outBurstThreshold.ToString() + "[-]"
                                                    +LogicDataHelper.ConfigDataLoader.GetStringTableInfo("SuperRareGachaDlg_TimeLeftInfo02", string.Empty).Value +
                                                     "[FFFF00]4" + LogicDataHelper.ConfigDataLoader.GetStringTableInfo("SuperRareGachaDlg_TimeLeftInfo03", string.Empty).Value;
            }

        }
    }
    
    #region delegate UI Event
    /// <summary>
    /// Each handler below ignores the clicked GameObject and raises its matching action if anyone
    /// has subscribed.
    /// </summary>
    void OnMainUIButtonClick(GameObject go)
    {
        if (EventOnMainUIButtonClick != null)
        {
            EventOnMainUIButtonClick();
        }
    }

    void OnRechargeButtonClick(GameObject go)
    {
        if (EventOnRechargeButtonClick != null)
        {
            EventOnRechargeButtonClick();
        }
    }
    
    void OnGachaButtonClick(GameObject go)
    {
        if (EventOnGachaButtonClick != null)
        {
            EventOnGachaButtonClick();
        }
    }

    void OnGiftButtonClick(GameObject go)
    {
        if (EventOnGiftButtonClick != null)
        {
            EventOnGiftButtonClick();
        }
    }

    void OnItemButtonClick(GameObject go)
    {
        if (EventOnItemButtonClick != null)
        {
            EventOnItemButtonClick();
        }
    }

    /// <summary>
    /// The tab handlers store the type before raising the action. A subscriber that starts a draw
    /// at once therefore already sees the new gachaType in ShowOneGet.
    /// </summary>
    void OnCommonGachaButtonClick(GameObject go)
    {
        gachaType = 1;
        if (EventOnCommonGachaButtonClick != null)
        {
            EventOnCommonGachaButtonClick();
        }
    }

    void OnRareGachaButtonClick(GameObject go)
    {
        gachaType = 2;
        if (EventOnRareGachaButtonClick != null)
        {
            EventOnRareGachaButtonClick();
        }
    }

    void OnSuperRareGachaButtonClick(GameObject go)
    {
        gachaType = 3;
        if (EventOnSuperRareGachaButtonClick != null)
        {
            EventOnSuperRareGachaButtonClick();
        }
    }

    void OnSuperRareGachaOneGetButtonClick(GameObject go)
    {
        if (EventOnSuperRareGachaOneGetButtonClick != null)
        {
            EventOnSuperRareGachaOneGetButtonClick();
        }
    }
    void OnSuperRareGachaTenGetButtonClick(GameObject go)
    {
        if (EventOnSuperRareGachaTenGetButtonClick != null)
        {
            EventOnSuperRareGachaTenGetButtonClick();
        }
    }


    /// <summary>
    /// Closing only hides the dialog; no action is raised.
    /// </summary>
    void OnSuperRareGachaCloseButtononClick(GameObject go)
    {
        this.ShowSuperRareGachDlg(false);
    }


    /// <summary>
    /// Public so that the cut-scene events hooked in Awake can forward to them. Each one re-raises
    /// the event as this controller's own action.
    /// </summary>
    public void OnTenGetConfirmButtonClick()
    {
        if (EventOnTenGetConfirmButtonClick != null)
        {
            EventOnTenGetConfirmButtonClick();
        }
    }

    public void OnOneGetConfirmButtonClick()
    {
        if (EventOnOneGetConfirmButtonClick != null)
        {
            EventOnOneGetConfirmButtonClick();
        }
    }

    public void OnOneGetAgainButtonClick()
    {
        if (EventOnOneGetAgainButtonClick != null)
        {
            EventOnOneGetAgainButtonClick();
        }
    }

    public void OnCutSceneEnd()
    {
        if (EventOnCutSceneEnd != null)
        {
            EventOnCutSceneEnd();
        }
    }

    #endregion

    /// <summary>
    /// Filled lazily on the first read of RootList.
    /// </summary>
    private List<GameObject> _rootList = new List<GameObject>();

    /// <summary>
    /// On first access it adds GachaRoot, TopPartRoot and the cut-scene object, so it must not be
    /// read before Awake has created CutSceneCtrl. After that the same list is returned unchanged.
    /// </summary>
    private List<GameObject> RootList
    {
        get
        {
            if (_rootList.Count == 0)
            {
                _rootList.Add(GachaRoot);
                _rootList.Add(TopPartRoot);
                _rootList.Add(CutSceneCtrl.gameObject);
            }
            return _rootList;
        }
    }

}
