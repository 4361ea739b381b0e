/// <summary>
/// Writes the given item count as plain text into its Number label.
/// </summary>
public class TipsWindowStrengthSupplementByItemItemController : UIControllerBase
{
    [AutoBind("Number")]
    public UILabel numberLabel;

    private void Awake()
    {

    }

    public void SetTipsInfoForStrengthSupplyByItem(int itemNum)
    {
        numberLabel.text = itemNum.ToString();
    }
}
