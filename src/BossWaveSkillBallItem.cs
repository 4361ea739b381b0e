/*
 * Animates a skill-ball sprite through three chained iTween path moves: it flies in along a fixed
 * curve, then zigzags to the left, and finally flies out from wherever it is before hiding.
 * ResetToBeginning starts the sequence and passes into OnFlyInFinished through iTween's oncomplete
 * callback, and FlyOut can take over at any point. Every move uses local coordinates and ignores
 * time scale. PauseFly and ResumeFly act only while an iTween component is present.
 */
using UnityEngine;
using Quaterex.ProjectM.Config;

public class BossWaveSkillBallItem : MonoBehaviour 
{
	#region UI variables
	[AutoBind("SpriteBall")]
	public UISprite spriteSkillBall;
	#endregion
	
	#region Configurable variables
	public float flyInDuration;
	public float flyToLeftDuration;
	public float flyOutDuration;
	/// <summary>
	/// Number of segments in the leftward zigzag; the path holds one more point than this.
	/// </summary>
	public int flyToLeftSegmentsCount = 10;
	/// <summary>
	/// Vertical offset added to every odd-numbered inner zigzag point.
	/// </summary>
	public float shiftingDistance = -15f;
	public float flyOutCtrlPtOffsetX = -20f;
	public float flyOutCtrlPtOffsetY = -100f;
	public float flyOutEndPtOffsetX = 200f;
	public float flyOutEndPtOffsetY = 200f;
	#endregion
	
	#region Regular Functional Methods
	public void ResetToBeginning()
	{
		NGUITools.SetActive(gameObject, true);
		
		gameObject.transform.localPosition = new Vector3(642f, 374f);
		// Removes any running tween first so an earlier move does not compete with the new one.
		Destroy(gameObject.GetComponent<iTween>());					
		Vector3[] animPath = new Vector3[3] {
			new Vector3(642f, 374f),
			new Vector3(311f, 100f),
			new Vector3(100f, 274f)
		};
		iTween.MoveTo(gameObject, iTween.Hash(
           "time", flyInDuration,
		   "path", animPath,
		   "islocal", true,
		   "ignoretimescale",true,
		   "movetopath", false,
		   "easetype", iTween.EaseType.linear,
		   "oncomplete", "OnFlyInFinished",
		   "oncompletetarget", gameObject
		));
	}
	
	public void PauseFly()
	{
		if (gameObject.GetComponent<iTween>() != null) {
			iTween.Pause(gameObject);
		}
	}
	
	public void ResumeFly()
	{
		if (gameObject.GetComponent<iTween>() != null) {
			iTween.Resume(gameObject);
		}
	}
	
	public void OnFlyInFinished()
	{
		Destroy(gameObject.GetComponent<iTween>());
		Vector3[] animPath = new Vector3[flyToLeftSegmentsCount + 1];
		animPath[0] = new Vector3(100f, 274f);
		animPath[flyToLeftSegmentsCount] = new Vector3(-324f, 274f);
		// With the default 10 segments the total is -424 and each step is -42.4. The inner points
		// run x = 57.6, 15.2 and onward, with y alternating between 259 on odd i and 274 on even
		// i.
		float totalDistance = animPath[flyToLeftSegmentsCount].x - animPath[0].x;
		float segmentDistance = totalDistance / flyToLeftSegmentsCount;
		for(int i = 1; i < flyToLeftSegmentsCount; i++) {			
			animPath[i] = new Vector3(animPath[0].x + i * segmentDistance, (animPath[0].y + shiftingDistance * (i % 2)));
		}
			iTween.MoveTo(gameObject, iTween.Hash(
			"time", flyToLeftDuration,
			"path", animPath,
			"islocal", true,
			"ignoretimescale",true,
			"movetopath", false,
			"easetype", iTween.EaseType.linear
			));		
	}
	
	public void FlyOut()
	{
		iTween tween = gameObject.GetComponent<iTween>();
		if (tween != null)
		{
			Destroy(tween);
		}
		Vector3[] animPath = new Vector3[3];
		// The path starts from the current position so FlyOut can take over mid-flight; the middle
		// point bends the path before it reaches the end offset.
		animPath[0] = gameObject.transform.localPosition;
		animPath[1] = new Vector3((animPath[0].x + flyOutCtrlPtOffsetX), (animPath[0].y + flyOutCtrlPtOffsetY), 0f);
		animPath[2] = new Vector3((animPath[0].x + flyOutEndPtOffsetX), (animPath[0].y + flyOutEndPtOffsetY), 0f);
		iTween.MoveTo(gameObject, iTween.Hash(
			"time", flyOutDuration,
			"path", animPath,
			"islocal", true,
			"ignoretimescale",true,
			"movetopath", false,
			"easetype", iTween.EaseType.linear,
			"oncomplete", "OnFlyOutFinished",
			"oncompletetarget", gameObject
			));
	}
	
	public void OnFlyOutFinished()
	{
		Destroy(gameObject.GetComponent<iTween>());
		
		// Hides the ball once the fly-out ends; ResetToBeginning reactivates it.
		NGUITools.SetActive(gameObject, false);
	}
	
	public void ChangeColor(ProfessionType _type)
	{
		spriteSkillBall.spriteName = ClientDefine.GetSkillIconWithProfessionType(_type);
	}
	#endregion
	
	#region Unity Methods
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	#endregion
}
