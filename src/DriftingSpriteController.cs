using UnityEngine;

/// <summary>
/// A background block of the battle result screen that drifts from its start position toward its
/// end position and starts over from the start when it gets there.
/// </summary>
public class DriftingSpriteController : MonoBehaviour
{
	public Vector3 from;
	public Vector3 to;
	/// <summary>
	/// Units per second.
	/// </summary>
	public float speed = 10f;

	void Update()
	{
		transform.localPosition = Vector3.MoveTowards(transform.localPosition, to, speed * Time.deltaTime);
		if (transform.localPosition == to)
		{
			transform.localPosition = from;
		}
	}
}
