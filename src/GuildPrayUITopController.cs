/// <summary>
/// Shows three numbers in the prayer panel header: the player's contribution, the room level and a
/// bonus percentage, each written as text into its own label.
/// </summary>
public class GuildPrayUITopController : UIControllerBase
{
	[AutoBindAttribute("TributeNumberRoot/TributeNumberLabel")] public UILabel TributeNumberLabel;
	[AutoBindAttribute("RoomLevelRoot/PraylAddLabel/PraylAddNumberLabel")] public UILabel PraylAddNumberLabel;
	[AutoBindAttribute("RoomLevelRoot/RoomLevelLabel/RoomLevelNumberLabel")] public UILabel RoomLevelNumberLabel;

    private void Awake()
    {
    }

    internal void SetUpForStart(int meContribute, int level, int addLevel)
    {
        SetTribute(meContribute.ToString());
        SetRoomLevel(level.ToString());
        // addLevel is divided by 100 in integer arithmetic before the percent sign is added: 250
        // shows as "2%" and 99 as "0%".
        SetPraylAdd((addLevel/100).ToString() + "%");
    }

    public void SetTribute(string value)
    {
        TributeNumberLabel.text = value;
    }

    public void SetPraylAdd(string value)
    {
        PraylAddNumberLabel.text = value;
    }

    public void SetRoomLevel(string value)
    {
        RoomLevelNumberLabel.text = value;
    }

	public override void ClearContext()
	{
    }
}
