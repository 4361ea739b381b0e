/// <summary>
/// Shows only how many items an energy supply will use.
/// </summary>
public class TipsWindowEnergySupplyByItemItemController : UIControllerBase
{
    [AutoBind("Number")]
    public UILabel numberLabel;

    public void SetTipsInfoForEnergySupplyByItem(int itemNum)
    {
        numberLabel.text = itemNum.ToString();
    }
}
