/// <summary>
/// Shows the gold cost of buying more Dao Chang challenges, how many it buys, and the challenges
/// used against the most that can be had.
/// </summary>
public class TipsWindowDaoChangChallengeCountRefreshItemController : UIControllerBase
{
    [AutoBind("GoldNumLabel")]
    public UILabel goldNumLabel;

    [AutoBind("RefreshCountLabel")]
    public UILabel refreshCountLabel;

    [AutoBind("UsedCountLabel")]
    public UILabel usedCountLabel;

    public void SetTipsForDaoChangChallengeCountRefresh(int goldCost, int refreshCount, int currUsedCount, int maxUsefulCount)
    {
        goldNumLabel.text = goldCost.ToString();
        refreshCountLabel.text = refreshCount.ToString();
        usedCountLabel.text = string.Format("{0}/{1}", currUsedCount, maxUsefulCount);
    }
}
