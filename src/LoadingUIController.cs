/// <summary>
/// Rewinds the loading screen's position and rotation tweens to their start and refills the tips
/// label from config data whenever Reset is called.
/// </summary>
public class LoadingUIController : UnityEngine.MonoBehaviour
{
	[AutoBind]
	public UILabel labelTips;

	#region public

	public void Reset()
	{
		// True includes tweens on inactive children.
		TweenPosition[] tweenPositions = GetComponentsInChildren<TweenPosition> (true);
		for (int i = 0; i < tweenPositions.Length; ++i)
		{
			tweenPositions[i].ResetToBeginning();
		}
		TweenRotation[] tweenRotations = GetComponentsInChildren<TweenRotation> (true);
		for (int i = 0; i < tweenRotations.Length; ++i) {
			tweenRotations[i].ResetToBeginning();
		}
		labelTips.text = Quaterex.ProjectM.LogicData.LogicDataHelper.ConfigDataLoader.GetClientOnlySystemAnnouncement ();
	}

	#endregion
}
