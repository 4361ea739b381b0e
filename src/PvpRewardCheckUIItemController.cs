/*
 * Fills one reward row with a rank and three reward numbers. Rank 1 is written to its own label
 * and every other rank to a second label, so only one rank label is visible at a time.
 */
using UnityEngine;

public class PvpRewardCheckUIItemController : UIControllerBase
{
    [AutoBindAttribute("RankNum1")]
    public UILabel rankNumLabel1;

    [AutoBindAttribute("RankNum2")]
    public UILabel rankNumLabel2;

    [AutoBindAttribute("CoinsValueLabel")]
    public UILabel coinsValueLabel;

    [AutoBindAttribute("GoldValueLabel")]
    public UILabel goldValueLabel;

    [AutoBindAttribute("PrestigeValueLabel")]
    public UILabel prestigeValueLabel;

    public void SetRankNum(int rank)
    {
        // Any value other than 1, including 0 or a negative, goes to the second label.
        if (rank == 1)
        {
            rankNumLabel1.gameObject.SetActive(true);
            rankNumLabel2.gameObject.SetActive(false);
            rankNumLabel1.text = rank.ToString();
        }
        else
        {
            rankNumLabel1.gameObject.SetActive(false);
            rankNumLabel2.gameObject.SetActive(true);
            rankNumLabel2.text = rank.ToString();
        }
    }

    public void SetCoinValue(int value)
    {
        coinsValueLabel.text = value.ToString();
    }

    public void SetGoldValue(int value)
    {
        goldValueLabel.text = value.ToString();
    }

    public void SetPrestigeValue(int value)
    {
        prestigeValueLabel.text = value.ToString();
    }
}
