/*
 * Runs one shared confirm/cancel dialog that can show one of many content panels. Every public Set
 * method first calls HideAllTipsInfoParts, which switches off every panel, shows both buttons and
 * puts Confirm back at its default spot. It then enables one panel and fills its labels, either
 * directly or through that panel's own controller. Button clicks are forwarded to the two events,
 * and ClearContext drops their subscribers so a caller can reuse the window with fresh handlers.
 */
using UnityEngine;
using System;
using Quaterex.ProjectM.LogicData;

public class TipsWindowsUIController : UIControllerBase
{
    [AutoBind]
    public UIButton ConfirmButton;

    [AutoBind]
    public UIButton CancelButton;

    [AutoBind]
    public TipsWindowEnergySupplementItemController EnergySupplementConfirm;

    [AutoBind]
    public TipsWindowPveLevelRefreshItemController PveLevelRefreshComfirm;

    [AutoBind]
    public TipsWindowPvpCountRefreshItemController PvpCountRefreshComfirm;


    [AutoBind]
    public TipsWindowStrengthSupplementItemController StrengthSupplementConfirm;

    [AutoBind]
    public TipsWindowStrengthSupplementByItemItemController StrengthSupplyWithItemConfirm;

    [AutoBind]
    public TipsWindowEnergySupplyByItemItemController EnergySupplyWithItemConfirm;

    [AutoBind]
    public TipsWindowDaoChangChallengeCountRefreshItemController DaoChangChallengeCountRefreshConfirm;

    [AutoBind]
    public TipsWindowMysteryBussinessman TipsWindowMysteryBussinessmanUICtrl;

    [AutoBind]
    public TipsWindowMysteryBussinessman TipsWindowMysteryBussinessmanForeverUICtrl;

    [AutoBind]
    public GameObject CardSoulShopGoldRefreshConfirm;

    [AutoBind]
    public GameObject SellLowerLevelCardConfirm;

    [AutoBind]
    public GameObject SellLowerLevelEquipConfirm;

    [AutoBind]
    public UILabel CardSoulShopGoldRefreshCountLabel;

    [AutoBind]
    public GameObject DecomposeCardConfirm;

    [AutoBind]
    public GameObject DecomposeEquipConfirm;

    [AutoBind]
    public GameObject DecomposeKongfuConfirm;

    [AutoBind]
    public UILabel BattleResultCommitFailed;

    [AutoBind]
    public GameObject TreasureHuntGoldUIConfirm;

    [AutoBind]
    public GameObject TreasureHuntFreeUIConfirm;

    [AutoBind]
    public GameObject SFExpressageSelectCardConfirm;

    [AutoBind]
    public GameObject SFExpressageRefreshConfirm;

    [AutoBind]
    public GameObject BuyPrayConfirm;

    [AutoBind]
    public GameObject GuildShopRefreshConfirm;

    [AutoBind]
    public UILabel ContributionCostLabel;

    [AutoBind]
    public UILabel GuildShopRefreshCountLabel;

    [AutoBind]
    public UILabel SFExpressageSelectCardPercentLabel;

    [AutoBind]
    public UILabel TreasureHuntGoldRefreshCountLabel;

    [AutoBind]
    public UILabel SFExpressageRefreshNeedGoldLabel;

    [AutoBind]
    public UILabel TreasureHuntNeedGoldLabel;

    [AutoBind]
    public UILabel SFExpressageRefreshCountLabel;

    [AutoBind]
    public UILabel BuyPrayNeedGoldLabel;

    [AutoBind]
    public UILabel BuyPrayNumLabel;

    [AutoBind]
    public UILabel BuyPrayAlreadyLabel;

    /// <summary>
    /// Raised on a Confirm click. It stays null until a caller subscribes, and ClearContext resets
    /// it.
    /// </summary>
    [HideInInspector]
    public event Action eventOnConfirmButtonClick;
    [HideInInspector]
    public event Action eventOnCancelButtonClick;

    /// <summary>
    /// The click listeners are added once here. ClearContext removes only the event subscribers,
    /// not these listeners.
    /// </summary>
    private void Awake()
    {
        UIEventListener.Get(ConfirmButton.gameObject).onClick += OnConfirmButtonClick;
        UIEventListener.Get(CancelButton.gameObject).onClick += OnCancelButtonClick;
    }

    /// <summary>
    /// Setting both events to null removes all handlers at once, so handlers from an earlier use of
    /// the window do not fire later.
    /// </summary>
    public override void ClearContext()
    {
        eventOnCancelButtonClick = null;
        eventOnConfirmButtonClick = null;
    }

    /// <summary>
    /// Resets the layout as well as hiding panels. This undoes the hidden Cancel button and centred
    /// Confirm that SetBattleResultCommitFailed leaves behind.
    /// </summary>
    public void HideAllTipsInfoParts()
    {
        EnergySupplementConfirm.gameObject.SetActive(false);
        PveLevelRefreshComfirm.gameObject.SetActive(false);
        StrengthSupplementConfirm.gameObject.SetActive(false);
        PvpCountRefreshComfirm.gameObject.SetActive(false);
        CardSoulShopGoldRefreshConfirm.SetActive(false);
        DecomposeCardConfirm.SetActive(false);
        DecomposeEquipConfirm.SetActive(false);
        DecomposeKongfuConfirm.SetActive(false);
        BattleResultCommitFailed.gameObject.SetActive(false);
        StrengthSupplyWithItemConfirm.gameObject.SetActive(false);
        EnergySupplyWithItemConfirm.gameObject.SetActive(false);
        TreasureHuntGoldUIConfirm.gameObject.SetActive(false);
        TreasureHuntFreeUIConfirm.SetActive(false);
        SFExpressageSelectCardConfirm.SetActive(false);
        SFExpressageRefreshConfirm.SetActive(false);
        SellLowerLevelCardConfirm.SetActive(false);
        SellLowerLevelEquipConfirm.SetActive(false);
        DaoChangChallengeCountRefreshConfirm.gameObject.SetActive(false);
        BuyPrayConfirm.gameObject.SetActive(false);
        GuildShopRefreshConfirm.SetActive(false);
        TipsWindowMysteryBussinessmanUICtrl.gameObject.SetActive(false);
        TipsWindowMysteryBussinessmanForeverUICtrl.gameObject.SetActive(false);

        CancelButton.gameObject.SetActive(true);
        ConfirmButton.gameObject.SetActive(true);
        // Default Confirm spot, with Cancel shown beside it.
        ConfirmButton.gameObject.transform.localPosition = new Vector3(-127, -74, 0);

    }

    public void SetTipsInfoForPveLevelsRefresh(int goldCost, int releaseRefreshCount)
    {
        HideAllTipsInfoParts();
        PveLevelRefreshComfirm.gameObject.SetActive(true);
        PveLevelRefreshComfirm.SetTipsInfoForPveLevelsRefresh(goldCost, releaseRefreshCount);
    }

    public void SetTipsInfoForStrenghRefresh(int goldCost, int supplyValue, int releaseSupplyCount)
    {
        HideAllTipsInfoParts();
        StrengthSupplementConfirm.gameObject.SetActive(true);
        StrengthSupplementConfirm.SetTipsInfoForStrengthSupply(goldCost, supplyValue, releaseSupplyCount);
    }

    public void SetTipsInfoForEnergyRefresh(int goldCost, int supplyValue, int releaseSupplyCount)
    {
        HideAllTipsInfoParts();
        EnergySupplementConfirm.gameObject.SetActive(true);
        EnergySupplementConfirm.SetTipsInfoForEnergySupply(goldCost, supplyValue, releaseSupplyCount);
    }

    public void SetTipsInfoForStrengthSupplyByItem(int itemNum)
    {
        HideAllTipsInfoParts();
        StrengthSupplyWithItemConfirm.gameObject.SetActive(true);
        StrengthSupplyWithItemConfirm.SetTipsInfoForStrengthSupplyByItem(itemNum);
    }

    public void SetTipsInfoForEnergySupplyByItem(int itemNum)
    {
        HideAllTipsInfoParts();
        EnergySupplyWithItemConfirm.gameObject.SetActive(true);
        EnergySupplyWithItemConfirm.SetTipsInfoForEnergySupplyByItem(itemNum);
    }

    public void SetTipsInfoForPvpCountRefresh(int goldCost, int releaseRefreshCount)
    {
        HideAllTipsInfoParts();
        PvpCountRefreshComfirm.gameObject.SetActive(true);
        PvpCountRefreshComfirm.SetTipsInfoForPvpCountRefresh(goldCost, releaseRefreshCount);
    }

    public void SetTipsInfoForCardSoulShopGoldRefreshConfirm(int currGoldRefreshCount, int maxGoldRefreshCount)
    {
        HideAllTipsInfoParts();
        CardSoulShopGoldRefreshConfirm.SetActive(true);
        // Example: 3 and 5 show as "3/5".
        CardSoulShopGoldRefreshCountLabel.text = string.Format("{0}/{1}", currGoldRefreshCount, maxGoldRefreshCount);
    }

    public void SetTipsInfoForDaoChangChallengeCountRefreshConfirm(int goldCost, int refreshCount, int currUsedCount, int maxUsefulCount)
    {
        HideAllTipsInfoParts();
        DaoChangChallengeCountRefreshConfirm.gameObject.SetActive(true);
        DaoChangChallengeCountRefreshConfirm.SetTipsForDaoChangChallengeCountRefresh(goldCost, refreshCount, currUsedCount, maxUsefulCount);
    }

    public void SetDecomposeCardConfirm()
    {
        HideAllTipsInfoParts();
        DecomposeCardConfirm.SetActive(true);
    }

    public void SetDecomposeEquipConfirm()
    {
        HideAllTipsInfoParts();
        DecomposeEquipConfirm.SetActive(true);
    }

    public void SetDecomposeKongfuConfirm()
    {
        HideAllTipsInfoParts();
        DecomposeKongfuConfirm.SetActive(true);
    }

    /// <summary>
    /// The only mode with a single button: Cancel is hidden and Confirm is moved to x 0. The next
    /// Set call restores both through HideAllTipsInfoParts.
    /// </summary>
    public void SetBattleResultCommitFailed()
    {
        HideAllTipsInfoParts();
        BattleResultCommitFailed.gameObject.SetActive(true);
        CancelButton.gameObject.SetActive(false);
        ConfirmButton.gameObject.transform.localPosition = new Vector3(0, -74, 0);
    }


    public void SetTreasureHuntGoldConfirm(int needGoldNum, int refreshCountNum, int refreshCountMax)
    {
        HideAllTipsInfoParts();
        TreasureHuntGoldUIConfirm.SetActive(true);
        // "[FFFF00]" is an NGUI colour tag that turns the amount yellow. The refresh count below
        // uses "[00FF00]" for green.
        TreasureHuntNeedGoldLabel.text = string.Format("[FFFF00]{0}", needGoldNum);
        TreasureHuntGoldRefreshCountLabel.text = string.Format("[00FF00]{0}/{1}", refreshCountNum, refreshCountMax);
    }

    public void SetTreasureHuntFreeConfirm()
    {
        HideAllTipsInfoParts();
        TreasureHuntFreeUIConfirm.SetActive(true);
    }

    public void SetSFExpressageSelectCardPercent(int percent)
    {
        HideAllTipsInfoParts();
        // Example: 30 shows as a green "30%".
        SFExpressageSelectCardPercentLabel.text = string.Format("[00FF00]{0}%", percent);
        SFExpressageSelectCardConfirm.SetActive(true);
    }

    public void SetSFExpressageRefreshConfirm(int needGold, int refreshCountNum, int refreshCountMax)
    {
        HideAllTipsInfoParts();
        SFExpressageRefreshConfirm.SetActive(true);
        SFExpressageRefreshNeedGoldLabel.text = string.Format("[FFFF00]{0}", needGold);
        SFExpressageRefreshCountLabel.text = string.Format("[00FF00]{0}/{1}", refreshCountNum, refreshCountMax);
    }

    public void SetGuildShopRefreshConfirm(int needContribution, int refreshCountNum, int refreshCountMax)
    {
        HideAllTipsInfoParts();
        GuildShopRefreshConfirm.SetActive(true);
        ContributionCostLabel.text = needContribution.ToString();
        // Plain text with no colour tags and no spaces, e.g. "1/3".
        GuildShopRefreshCountLabel.text = string.Format("{0}/{1}", refreshCountNum.ToString(), refreshCountMax.ToString());
    }

    public void SetMysteryBussinessmanRefreshConfirm(int needContribution, int refreshCountNum, int refreshCountMax)
    {
        HideAllTipsInfoParts();
        TipsWindowMysteryBussinessmanUICtrl.gameObject.SetActive(true);
        TipsWindowMysteryBussinessmanUICtrl.SetTipsForMysteryBussinessmanCountRefresh(needContribution, refreshCountNum, refreshCountMax);
    }


    /// <summary>
    /// The single value is shown in the panel's gold-amount label. That panel's count label is not
    /// written on this path.
    /// </summary>
    public void SetMysteryBussinessmanForeverConfirm(int needCountNum)
    {
        HideAllTipsInfoParts();
        TipsWindowMysteryBussinessmanForeverUICtrl.gameObject.SetActive(true);
        TipsWindowMysteryBussinessmanForeverUICtrl.SetTipsForMysteryBussinessmanForeverBuy(needCountNum);
    }

    public void SetSellLowerLevelCardConfirm()
    {
        HideAllTipsInfoParts();
        SellLowerLevelCardConfirm.SetActive(true);
    }

    public void SetSellLowerLevelEquipConfirm()
    {
        HideAllTipsInfoParts();
        SellLowerLevelEquipConfirm.SetActive(true);
    }

    public void SetTipsBuyPrayConfirm(int goldCost, int refreshCount, int currUsedCount, int maxUsefulCount)
    {
        HideAllTipsInfoParts();
        BuyPrayConfirm.gameObject.SetActive(true);
        // Cost and used/max count are both shown in yellow.
        BuyPrayNeedGoldLabel.text = string.Format("[FFFF00]{0}", goldCost);
        BuyPrayAlreadyLabel.text = string.Format("[FFFF00]{0}/{1}", currUsedCount, maxUsefulCount);
    }


    /// <summary>
    /// The click is forwarded only when a handler is attached. With none, it is ignored.
    /// </summary>
    private void OnConfirmButtonClick(GameObject go)
    {
        if (eventOnConfirmButtonClick != null)
        {
            eventOnConfirmButtonClick();
        }
    }

    private void OnCancelButtonClick(GameObject go)
    {
        if (eventOnCancelButtonClick != null)
        {
            eventOnCancelButtonClick();
        }
    }
}
