/*
 * Gives the battle camera three effects: an orthographic size that depends on screen shape, set in
 * Start; a short vertical shake of the projection matrix; and a zoom that moves and resizes the
 * camera toward a target, holds, and returns. Shake and zoom run as coroutines and measure elapsed
 * real time rather than game time. Zoom reports its end through OnZoomFinished.
 */
using UnityEngine;
using System.Collections;

public class BJCameraShake : MonoBehaviour 
{
	Matrix4x4 originalProjection;
	private void Start () 
	{
        // The size is set before the projection is captured, so shakes start from the resized
        // projection.
        OnChangeBattleCameraSize();
		originalProjection = camera.projectionMatrix;
	}
    
	private float timer;

    private void Update () 
	{
		
	    
	}
	
	public IEnumerator Shake(float gap)
	{		
		timer = Time.realtimeSinceStartup;
		while(Time.realtimeSinceStartup - timer <= gap)
		{
			Matrix4x4 p = originalProjection;
			// m13 is the y translation term of the projection; sin(t*120)*0.008 moves the view up
			// and down by at most 0.008 each frame.
			p.m13 += Mathf.Sin(Time.realtimeSinceStartup * 120) * 0.008f;
            camera.projectionMatrix = p;
			yield return 0;   
       }
		// Resetting hands the projection back to Unity's own calculation from the camera settings
		// instead of restoring the stored copy.
		camera.ResetProjectionMatrix(); 
	}
	
	public void StartShake(float gap)
	{
		StartCoroutine(Shake(gap));
	}
	
	private void FixedUpdate () 
	{
		
	}
#region zoomcamera
	public delegate void ZoomFinishedHandler();
	public ZoomFinishedHandler OnZoomFinished;
	
	private Vector3 mOriginalPosition;
	private Vector3 mMoveInSpeed;
	private Vector3 mMoveOutSpeed;
	
	private float mOriginalSize;
	private float mResizeInSpeed;
	private float mResizeOutSpeed;	
	public void StartZoom(Vector3 _target,float _size,float _zoominduration,float _pauseduration,float _zoomoutduration,bool _isArmy = true)
	{		
		mOriginalPosition = camera.transform.localPosition;
		mOriginalSize = camera.orthographicSize;
		
		// The target is shifted 1.8 units left when _isArmy is true and 1.8 units right otherwise.
		_target.x -= 1.8f * (_isArmy ? 1 : -1);
		_target.y += 0.45f;//to move the camera a little higher since the Y of the fighter is somewhat lower than the base's
		Vector3 newPos = new Vector3(_target.x,_target.y,this.transform.position.z);
		
		Vector3 dis = newPos - mOriginalPosition;
		// Speeds are per second; the in and out phases cover the same distance and size change,
		// each over its own duration.
		mMoveInSpeed = dis / _zoominduration;
		mMoveOutSpeed = dis / _zoomoutduration;
		mResizeInSpeed = (_size - mOriginalSize) / _zoominduration;
		mResizeOutSpeed = (_size - mOriginalSize) / _zoomoutduration;		
		
		StartCoroutine(Zoom(_zoominduration, _pauseduration, _zoomoutduration));
	}
	
	public IEnumerator Zoom(float _zoominduration,float _pauseduration,float _zoomoutduration)
	{		
		float timer = RealTime.time;
		
		float wholeDuration = _zoominduration + _pauseduration + _zoomoutduration;
		
		while(RealTime.time - timer <= wholeDuration)
		{
			if (RealTime.time - timer <= _zoominduration)
			{
				camera.transform.localPosition = mOriginalPosition + mMoveInSpeed * (RealTime.time - timer);
				camera.orthographicSize = mOriginalSize + mResizeInSpeed * (RealTime.time - timer);
			}
			else if (RealTime.time - timer <= _zoominduration + _pauseduration)
			{
				//in pausing duration do nothing
				yield return 0;   
			}
			else
			{
				// During zoom-out the remaining time, wholeDuration minus elapsed, scales the
				// offset. With in 0.5, pause 1 and out 0.5 seconds, at 1.75 seconds elapsed 0.25
				// remains and the camera is halfway back.
				camera.transform.localPosition = mOriginalPosition + mMoveOutSpeed * (wholeDuration - RealTime.time + timer);
				camera.orthographicSize = mOriginalSize + mResizeOutSpeed * (wholeDuration - RealTime.time + timer);
			}
			
			yield return 0;   
		}
		
		// The exact original position and size are set at the end, since frame steps rarely land
		// on the final instant.
		camera.transform.localPosition = mOriginalPosition;
		camera.orthographicSize = mOriginalSize;
		
		if (OnZoomFinished != null)
		{
			OnZoomFinished();
		}
	}
#endregion

    private void OnChangeBattleCameraSize()
    {
        // The aspect ratio is scaled by 10 and truncated: 1920x1080 gives 17 and size 3.5,
        // 1024x768 gives 13 and size 3.92, and 5:4 gives 12 and leaves the size unchanged.
        int tmpScreenRatio = (int)((float)UnityEngine.Screen.width / (float)UnityEngine.Screen.height * 10);
        if (tmpScreenRatio >= 15)//16:9
        {
            camera.orthographicSize = 3.5f;
            return;
        }
        if (tmpScreenRatio == 13)//4:3
        {
            camera.orthographicSize = 3.92f;
            return;
        }
    }
}
