/// <summary>
/// Groups the four adventure sub-panels so that one ClearContext call clears each of them in turn;
/// Awake does nothing.
/// </summary>
public class AdventureUIController : UIControllerBase
{
	[AutoBind]
	public AdventureUIBaseController CommonRoot;

	[AutoBind]
	public AdventureUIWayRootController WayRoot;

	[AutoBind]
	public AdventureUIIncidentController IncidentRoot;

	[AutoBind]
	public AdventureUIXiaoManRootController XiaoMan;

	private void Awake()
	{
	}

	
	public override void ClearContext()
	{
		this.CommonRoot.ClearContext();
		this.WayRoot.ClearContext();
		this.IncidentRoot.ClearContext();
		this.XiaoMan.ClearContext();
	}
}
