/*
 * Shows the fight power gift list. Each entry of playerContext.FightPowerGiftInfoList gets a row
 * cloned from a prefab under the scroll view. Each row is given its box config, required fight
 * power, config index and claim state. Row clicks reach outside subscribers through this
 * controller's events, and a button click carries that index. ClearContext here also destroys the
 * rows, so the next update builds them again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Core;

public class GameActivityFightPowerGiftUIController : UIControllerBase
{
    /// <summary>
    /// The prefab asset is bound from the project by its path, not from a child of this object.
    /// </summary>
    [UnbindDependence]
    [AutoBind("Assets/ArtistAssets/Prefabs/UI/GameActivity/FightPowerGiftInfoItemUIPrefab.prefab", BindRange.InProject)]
    public GameObject FightPowerGiftItemUIPrefaber;

    [AutoBind]
    public UIScrollView FightPowerGiftInfoScrollView;

    List<GameObject> FightPowerGiftCache = new List<GameObject>();

    public event Action<int> EventOnFightPowerGiftButtonClick;

    public event Action<CommonDropItemUIController> EventOnFightPowerGiftItemSpriteClick;

    public void UpdateFightPowerGiftInfo(Dictionary<string, Quaterex.ProjectM.Core.SpriteInfo> spriteDict)
    {
        // Rows are only created when the cache is empty. ClearContext destroys the existing
        // objects and empties the cache, so the next update creates a new set in their place.
        if (FightPowerGiftCache.Count <= 0)
        {
            for (int i = 0; i < GameClient.instance.playerContext.FightPowerGiftInfoList.Count; i++)
            {
                // Rows are parented straight to the scroll view; no grid arranges them.
                GameObject itemInstance = NGUITools.AddChild(FightPowerGiftInfoScrollView.gameObject, FightPowerGiftItemUIPrefaber);
                FightPowerGiftCache.Add(itemInstance);
            }
        }

        for (int i = 0; i < GameClient.instance.playerContext.FightPowerGiftInfoList.Count; i++)
        {
            GameObject itemInstance = FightPowerGiftCache[i];
            PlayerContext.FightPowerGiftInfo FightPowerGFitInfo = GameClient.instance.playerContext.FightPowerGiftInfoList[i];

            FightPowerGiftItemUIController controller = itemInstance.GetComponent<FightPowerGiftItemUIController>();
            controller.ClearContext();
            controller.SetFightPowerGiftItem(FightPowerGFitInfo.ConfStaticBox, spriteDict);
            // Handlers point at the forwarding methods below, so subscribers added after this
            // update are still reached.
            controller.EvntOnGiftItemSpriteClick += OnFightPowerGiftItemSpriteClick;
            controller.EvntOnGiftItemButtonClick += OnFightPowerGiftButtonClick;
            // Index comes from the gift config, not the row position, and is what a button click
            // reports through EventOnFightPowerGiftButtonClick.
            controller.Index = FightPowerGFitInfo.ConfPlayerFightPowerGift.Index;
            controller.SetFightPowerNum(FightPowerGFitInfo.ConfPlayerFightPowerGift.FightPower);
            controller.SetGetButtonState(FightPowerGFitInfo.State);
        }

        // The scroll view is reset through ExcuteNextUpdate rather than inline after the rows are
        // filled.
        ExcuteNextUpdate(() =>
        {
            FightPowerGiftInfoScrollView.ResetPosition();
        }, 3);
    }

    public void OnFightPowerGiftButtonClick(int index)
    {
        if (EventOnFightPowerGiftButtonClick != null)
        {
            EventOnFightPowerGiftButtonClick(index);
        }
    }

    public void OnFightPowerGiftItemSpriteClick(CommonDropItemUIController ctr)
    {
        if (EventOnFightPowerGiftItemSpriteClick != null)
        {
            EventOnFightPowerGiftItemSpriteClick(ctr);
        }
    }

    public override void ClearContext()
    {
        EventOnFightPowerGiftButtonClick = null;
        EventOnFightPowerGiftItemSpriteClick = null;

        // Each row's own ClearContext runs before its object is destroyed.
        foreach (GameObject itemInstance in FightPowerGiftCache)
        {
            FightPowerGiftItemUIController controller = itemInstance.GetComponent<FightPowerGiftItemUIController>();
            controller.ClearContext();
            NGUITools.Destroy(itemInstance);
        }

        FightPowerGiftCache.Clear();
    }
}
