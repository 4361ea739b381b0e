/*
 * Shows a reward pop-up using one of five layouts: one item, up to four, up to eight, a scrolling
 * grid for more, or a text message. InitWithList and InitWithItemMsg hide every layout, fill the
 * chosen one and store it in _currItemRoot. Nothing becomes visible until SetGetItemUIEffect runs,
 * which activates that root with a scale tween and a sound. Awake wires every layout's confirm
 * button and the background touch area to two public events.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.CommonUtility;

public class GetItemUIController : UIControllerBase {

    [AutoBind]
    public GetItem1UIController G1ItemRoot;

    [AutoBind]
    public GetItem4UIController G4ItemRoot;

    [AutoBind]
    public GetItem8UIController G8ItemRoot;

    [AutoBind]
    public GetAnyItemUIController GAnyItemRoot;

    [AutoBind]
    public GetItemMsgUIController GItemMsgRoot;

    [AutoBind]
    public GameObject TouchArea;

    [HideInInspector]
    public event Action EventOnConfirmButtonClick;

    [HideInInspector]
    public event Action EventOnBackgroundClick;

    /// <summary>
    /// The root chosen by the most recent Init call. It is null until one has run, and
    /// SetGetItemUIEffect needs it.
    /// </summary>
    private GameObject _currItemRoot;

    #region MonoBehaviour

    private void Awake()
    {
        UIEventListener.Get(G1ItemRoot.ConfirmButton.gameObject).onClick += OnConfirmButtonClick;
        UIEventListener.Get(G4ItemRoot.ConfirmButton.gameObject).onClick += OnConfirmButtonClick;
        UIEventListener.Get(G8ItemRoot.ConfirmButton.gameObject).onClick += OnConfirmButtonClick;
        UIEventListener.Get(GItemMsgRoot.ConfirmButton.gameObject).onClick += OnConfirmButtonClick;
        UIEventListener.Get(GAnyItemRoot.ConfirmButton.gameObject).onClick += OnConfirmButtonClick;
        UIEventListener.Get(TouchArea).onClick += OnBackGroundClick;
    }

    #endregion

    #region Function
    
    public void InitWithList(List<ProDropItemInfo> itemList, Dictionary<string, SpriteInfo> spriteDict)
    {
        // All roots are hidden, and the filled root stays hidden until SetGetItemUIEffect
        // activates it.
        G1ItemRoot.gameObject.SetActive(false);
        G4ItemRoot.gameObject.SetActive(false);
        G8ItemRoot.gameObject.SetActive(false);
        GAnyItemRoot.gameObject.SetActive(false);
        GItemMsgRoot.gameObject.SetActive(false);

        // A count of 1 goes to the single layout, 2 to 4 to the four-slot layout, 5 to 8 to the
        // eight-slot layout, and 9 or more to the grid. An empty list also goes to the four-slot
        // layout, which shows no slots.
        if (itemList.Count == 1)
        {
            G1ItemRoot.InitWithItem(itemList, spriteDict);
            _currItemRoot = G1ItemRoot.gameObject;
        }
        else if (itemList.Count <= 4)
        {
            G4ItemRoot.InitWithList(itemList, spriteDict);
            _currItemRoot = G4ItemRoot.gameObject;
        }
        else if (itemList.Count <= 8)
        {
            G8ItemRoot.InitWithList(itemList, spriteDict);
            _currItemRoot = G8ItemRoot.gameObject;
        }
        else
        {
            GAnyItemRoot.InitWithList(itemList, spriteDict);
            _currItemRoot = GAnyItemRoot.gameObject;
        }    
    }

    public void InitWithItemMsg(string msg)
    {
        G1ItemRoot.gameObject.SetActive(false);
        G4ItemRoot.gameObject.SetActive(false);
        G8ItemRoot.gameObject.SetActive(false);
        GAnyItemRoot.gameObject.SetActive(false);
        GItemMsgRoot.gameObject.SetActive(false);

        GItemMsgRoot.InitWithItemMsg(msg);
        _currItemRoot = GItemMsgRoot.gameObject;
    }

    public void SetGetItemUIEffect()
    {
        // Both components sit on the chosen root, so scaling itemBG's transform to the tween start
        // scales the root itself before it is activated and grows in.
        TweenScale itemUIEffect = _currItemRoot.GetComponent<TweenScale>();
        UISprite itemBG = _currItemRoot.GetComponent<UISprite>();
        ExcuteNextUpdate(delegate
        {
            itemBG.transform.localScale = itemUIEffect.from;
            _currItemRoot.SetActive(true);
            itemUIEffect.ResetToBeginning();
            itemUIEffect.enabled = true;
            // The sound plays at the moment the pop-up appears.
            PMCommonUtility.PlaySoundWithID("GetItems");
        }, 5);
        
    }

    public override void ClearContext()
    {
        G1ItemRoot.ClearContext();
        G4ItemRoot.ClearContext();
        G8ItemRoot.ClearContext();
        GAnyItemRoot.ClearContext();
        GItemMsgRoot.ClearContext();

        // Only confirm subscribers are removed here. EventOnBackgroundClick keeps its subscribers.
        EventOnConfirmButtonClick = null;
    }

    #endregion

    #region Event

    /// <summary>
    /// Shared by all five layouts' confirm buttons, so subscribers cannot tell which layout was
    /// confirmed.
    /// </summary>
    private void OnConfirmButtonClick(GameObject go)
    {
        if(EventOnConfirmButtonClick != null)
        {
            EventOnConfirmButtonClick();
        }
    }

    private void OnBackGroundClick(GameObject go)
    {
        if (EventOnBackgroundClick != null)
        {
            EventOnBackgroundClick();
        }
    }

    #endregion
}
