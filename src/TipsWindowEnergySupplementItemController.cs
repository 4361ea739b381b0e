/*
 * Fills three bound labels for an energy-supply tip: gold cost and energy gained as plain numbers,
 * and remaining uses through a localized format string.
 */
using UnityEngine;
using Quaterex.ProjectM.LogicData;

/// <summary>
/// Shows gold cost, energy gained and remaining supply uses.
/// </summary>
public class TipsWindowEnergySupplementItemController : UIControllerBase
{
    [AutoBind("GoldNumLabel")]
    public UILabel goldNumLabel;

    [AutoBind("ReleaseCountLabel")]
    public UILabel releaseCountLabel;

    [AutoBind("EnergyValueLabel")]
    public UILabel energyValueLabel;

    public void SetTipsInfoForEnergySupply(int goldCost, int supplyValue, int releaseSupplyCount)
    {
        goldNumLabel.text = goldCost.ToString();
        energyValueLabel.text = supplyValue.ToString();
        // The string table entry TipsForReleaseRefreshCount_1 supplies the format, and its {0}
        // placeholder receives the count as text.
        releaseCountLabel.text = string.Format(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("TipsForReleaseRefreshCount_1").Value, releaseSupplyCount.ToString());
    }
}
