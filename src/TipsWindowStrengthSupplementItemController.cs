/*
 * Fills three labels for a strength supply: gold cost, supplied value, and a release-count line.
 * Unlike the PvE and PvP items, the count line comes from the "_1" table format.
 */
using UnityEngine;
using Quaterex.ProjectM.LogicData;

public class TipsWindowStrengthSupplementItemController : UIControllerBase
{
    [AutoBind("GoldNumLabel")]
    public UILabel goldNumLabel;

    [AutoBind("ReleaseCountLabel")]
    public UILabel releaseCountLabel;

    [AutoBind("StrengthValueLabel")]
    public UILabel strengthValueLabel;


    private void Awake()
    {

    }

    public void SetTipsInfoForStrengthSupply(int goldCost, int supplyValue, int releaseSupplyCount)
    {
        goldNumLabel.text = goldCost.ToString();
        strengthValueLabel.text = supplyValue.ToString();
        releaseCountLabel.text = string.Format(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("TipsForReleaseRefreshCount_1").Value, releaseSupplyCount.ToString());
    }
}
