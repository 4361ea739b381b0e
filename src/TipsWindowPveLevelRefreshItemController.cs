/*
 * Shows the gold cost and a release-count line for a PvE refresh. The count is inserted into the
 * first placeholder of a string-table format.
 */
using Quaterex.ProjectM.LogicData;
public class TipsWindowPveLevelRefreshItemController : UIControllerBase
{
    [AutoBind("GoldNumLabel")]
    public UILabel goldNumLabel;

    [AutoBind("ReleaseCountLabel")]
    public UILabel releaseCountLabel;

    private void Awake()
    {

    }

    public void SetTipsInfoForPveLevelsRefresh(int goldCost, int releaseRefreshCount)
    {
        goldNumLabel.text = goldCost.ToString();
        releaseCountLabel.text = string.Format(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("TipsForReleaseRefreshCount_2").Value, releaseRefreshCount.ToString());
    }
}
