using UnityEngine;

/// <summary>
/// The sweep result screen; it holds the result box of a sweep of several fights.
/// </summary>
public class SweepMsgUIController : UIControllerBase
{
	[AutoBind]
	public SweepMsgTimesBoxUIController SweepMsgTimesBox;

	/// <summary>
	/// Shows the box for several fights; the screen opens on it.
	/// </summary>
	public void InitMsgForMultiSweep()
	{
		SweepMsgTimesBox.gameObject.SetActive(true);
	}
}
