/*
 * Fills the gold-amount label and, for the count-refresh case, a "used / max" label. The
 * forever-buy case writes only the amount.
 */
using Quaterex.ProjectM.LogicData;
public class TipsWindowMysteryBussinessman : UIControllerBase
{
    [AutoBind]
    public UILabel GoldNumLabel;

    [AutoBind]
    public UILabel RefreshCountLabel;

    public void SetTipsForMysteryBussinessmanCountRefresh(int needContribution, int refreshCountNum, int refreshCountMax)
    {
        GoldNumLabel.text = needContribution.ToString();
        // Example: 2 and 5 give "2 / 5 ", with spaces around the slash and a trailing space.
        RefreshCountLabel.text = string.Format("{0} / {1} ", refreshCountNum.ToString(), refreshCountMax.ToString());
    }

    public void SetTipsForMysteryBussinessmanForeverBuy(int needContribution)
    {
        // RefreshCountLabel is left untouched and keeps whatever text it had before.
        GoldNumLabel.text = needContribution.ToString();
    }
}
