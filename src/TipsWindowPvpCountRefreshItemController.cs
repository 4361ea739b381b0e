/*
 * Shows the gold cost and a release-count line for a PvP count refresh. It uses the same table key
 * and formatting as the PvE refresh item.
 */
using UnityEngine;
using Quaterex.ProjectM.LogicData;
public class TipsWindowPvpCountRefreshItemController : UIControllerBase
{
    [AutoBind("GoldNumLabel")]
    public UILabel goldNumLabel;

    [AutoBind("ReleaseCountLabel")]
    public UILabel releaseCountLabel;

    private void Awake()
    {

    }

    public void SetTipsInfoForPvpCountRefresh(int goldCost, int releaseRefreshCount)
    {
        goldNumLabel.text = goldCost.ToString();
        releaseCountLabel.text = string.Format(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("TipsForReleaseRefreshCount_2").Value, releaseRefreshCount.ToString());
    }
}
