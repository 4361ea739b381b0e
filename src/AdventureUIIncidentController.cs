/*
 * Switches the adventure incident view between nine sub-panels. SetIncidentRoot activates the
 * panel whose position in IncidentRootList equals the enum value and deactivates the rest. It then
 * forces SceneRoot on, so SceneRoot stays visible whichever panel is chosen. ClearContext passes
 * the call on to all nine panels.
 */
using UnityEngine;

public class AdventureUIIncidentController : UIControllerBase
{
	[AutoBind]
	public AdventureUIIncidentSubSceneRootController SceneRoot;

	[AutoBind]
	public AdventureUIIncidentSubSelectingPathRootController SelectingPathRoot;

	[AutoBind]
	public AdventureUIIncidentSubPreparingFightRootController PreparingFightRoot;

	[AutoBind]
	public AdventureUIIncidentSubBattleWinRootController BattleWinRoot;

	[AutoBind]
	public AdventureUIIncidentSubBattleLostRootController BattleLostRoot;

	[AutoBind]
	public AdventureUIIncidentSubActivityWinRootController ActivityWinRoot;

	[AutoBind]
	public AdventureUIIncidentSubActivityLostRootController ActivityLostRoot;

	[AutoBind]
	public AdventureUIIncidentSubSelectingHonourBufRootController SelectingHonourBufRoot;

	[AutoBind]
	public AdventureUIIncidentSubInitRootController InitRoot;

	/// <summary>
	/// Built on the first access through IncidentRootList and kept afterwards.
	/// </summary>
	private GameObject[] _incidentRootList;

	
	private void Awake()
	{
	}

	
	public override void ClearContext()
	{
		this.SceneRoot.ClearContext();
		this.SelectingPathRoot.ClearContext();
		this.PreparingFightRoot.ClearContext();
		this.BattleWinRoot.ClearContext();
		this.BattleLostRoot.ClearContext();
		this.ActivityWinRoot.ClearContext();
		this.ActivityLostRoot.ClearContext();
		this.SelectingHonourBufRoot.ClearContext();
		this.InitRoot.ClearContext();
	}

	
	/// <summary>
	/// For example, BattleWin (4) leaves only BattleWinRoot active after the loop, and the last
	/// line turns SceneRoot back on, so two panels end up visible.
	/// </summary>
	public void SetIncidentRoot(AdventureUIIncidentController.IncidentRootType type)
	{
		for (int i = 0; i < this.IncidentRootList.Length; i++)
		{
			this.IncidentRootList[i].SetActive(i == (int)type);
		}
		this.SceneRoot.gameObject.SetActive(true);
	}

	
	/// <summary>
	/// The array order must match IncidentRootType value by value, because SetIncidentRoot compares
	/// each position with the enum's integer value. A new panel must go in at the same position in
	/// both.
	/// </summary>
	private GameObject[] IncidentRootList
	{
		get
		{
			if (this._incidentRootList == null)
			{
				this._incidentRootList = new GameObject[]
				{
					this.InitRoot.gameObject,
					this.SceneRoot.gameObject,
					this.SelectingPathRoot.gameObject,
					this.PreparingFightRoot.gameObject,
					this.BattleWinRoot.gameObject,
					this.BattleLostRoot.gameObject,
					this.ActivityWinRoot.gameObject,
					this.ActivityLostRoot.gameObject,
					this.SelectingHonourBufRoot.gameObject
				};
			}
			return this._incidentRootList;
		}
	}

	
	/// <summary>
	/// Values run implicitly from 0 to 8 in declaration order and index IncidentRootList directly.
	/// </summary>
	public enum IncidentRootType
	{
		
		Init,
		
		Scene,
		
		SelectingPath,
		
		PreparingFight,
		
		BattleWin,
		
		BattleLost,
		
		ActivityWin,
		
		ActivityLost,
		
		SelectingHonourBuf
	}
}
