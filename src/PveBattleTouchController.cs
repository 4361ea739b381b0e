/*
 * Turns finger down, move, stationary and up notifications from the required detector components
 * into this class's own events. Start subscribes to the detectors and OnDestroy unsubscribes. A
 * press that lands on an active UI collider sets a flag that suppresses the down event and every
 * move, stationary and up event of that touch until the finger lifts. TouchBlocked suppresses
 * everything while it is set. Move, stationary and up handlers turn the screen position into a
 * world point with ScreenRaycaster, reporting Vector3.zero when nothing is hit.
 */
using System;

using UnityEngine;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.BattleSimulater;
using Quaterex.ProjectM.CommonUtility;

[RequireComponent(typeof(FingerDownDetector))]
[RequireComponent(typeof(FingerMotionDetector))]
[RequireComponent(typeof(FingerUpDetector))]
[RequireComponent(typeof(ScreenRaycaster))]
public class PveBattleTouchController : Quaterex_Behaviour
{
    public enum TouchMotionType
    {
        None = 0,
        Started = 1,
        Updated = 2,
        Ended = 3
    }

    // 触摸事件回调
    public delegate void OnTouchDownHandler(GameObject _obj);
	public event OnTouchDownHandler OnTouchDownEvent;
    public delegate void OnTouchUpHandler(GameObject _obj, Vector3 _pos);
    public event OnTouchUpHandler OnTouchUpEvent;
    public delegate void OnTouchMoveHandler(TouchMotionType _type, GameObject _obj, Vector3 _pos);
    public event OnTouchMoveHandler OnTouchMoveEvent;
    public event Action<TouchMotionType, Vector3> OnTouchStationaryEvent;
    /// <summary>
    /// While this is set, OnFingerUp also returns early, so mTouchBlockedByUI keeps its value until
    /// the next unblocked down or up.
    /// </summary>
    private bool mTouchBlocked = false;
    public bool TouchBlocked
    {
        get { return mTouchBlocked; }
        set { mTouchBlocked = value; }
    }

    /// <summary>
    /// Decided once per touch in OnFingerDown and cleared in OnFingerUp. A drag that starts on UI
    /// therefore never reaches these events, even after it leaves the UI.
    /// </summary>
    private bool mTouchBlockedByUI = false;

    /// <summary>
    /// Drops every subscriber of the four events; the detector subscriptions made in Start stay in
    /// place.
    /// </summary>
    public void ClearContext()
    {
        OnTouchDownEvent = null;
        OnTouchMoveEvent = null;
        OnTouchUpEvent = null;
        OnTouchStationaryEvent = null;
    }

    private void OnFingerDown(FingerDownEvent e)
	{   
		if (mTouchBlocked) return;

        RaycastHit _hit = new RaycastHit();
        UICamera.Raycast(e.Position, out _hit);
        // _hit starts as a default value, so its collider is null when the UI raycast finds
        // nothing. A collider inactive in the hierarchy does not block.
        mTouchBlockedByUI = _hit.collider != null && (_hit.collider.gameObject.activeInHierarchy);

        if (!mTouchBlockedByUI)
        {
            if (OnTouchDownEvent != null)
                OnTouchDownEvent(e.Selection);
        }
	}

    private void OnFingerMove(FingerMotionEvent e)
	{
        if (mTouchBlocked) return;

        if (mTouchBlockedByUI) return;

        Vector3 _pos = Vector3.zero;
        RaycastHit _hit = new RaycastHit();
        var _raycaster = gameObject.GetComponent<ScreenRaycaster>();
        if (_raycaster.Raycast(e.Position, out _hit))
        {
            _pos = _hit.point;
        }

        // Any phase other than Started, Updated or Ended leaves the type as None.
        TouchMotionType _type = TouchMotionType.None;
        switch (e.Phase)
        {
            case FingerMotionPhase.Started:
                _type = TouchMotionType.Started;
                break;
            case FingerMotionPhase.Updated:
                _type = TouchMotionType.Updated;
                break;
            case FingerMotionPhase.Ended:
                _type = TouchMotionType.Ended;
                break;
        }

        if (OnTouchMoveEvent != null)
            OnTouchMoveEvent(_type, e.Selection, _pos);
	}

    private void OnFingerStationary(FingerMotionEvent e)
    {
        if (mTouchBlocked || mTouchBlockedByUI) return;

        Vector3 _pos = Vector3.zero;
        RaycastHit _hit = new RaycastHit();
        var _raycaster = gameObject.GetComponent<ScreenRaycaster>();
        if (_raycaster.Raycast(e.Position, out _hit))
        {
            _pos = _hit.point;
        }

        TouchMotionType _type = TouchMotionType.None;
        switch (e.Phase)
        {
            case FingerMotionPhase.Started:
                _type = TouchMotionType.Started;
                break;
            case FingerMotionPhase.Updated:
                _type = TouchMotionType.Updated;
                break;
            case FingerMotionPhase.Ended:
                _type = TouchMotionType.Ended;
                break;
        }

        // Unlike the move event, this one carries no selected object.
        if (OnTouchStationaryEvent != null)
            OnTouchStationaryEvent(_type, _pos);
    }

    private void OnFingerUp(FingerUpEvent e)
	{
		if (mTouchBlocked) return;

        RaycastHit _hit = new RaycastHit();
        if (!mTouchBlockedByUI)
        {
            if (OnTouchUpEvent != null)
            {
                Vector3 _pos = Vector3.zero;
                var _raycaster = gameObject.GetComponent<ScreenRaycaster>();
                // The raycast runs only when the up event has a listener; a miss reports
                // Vector3.zero.
                if (_raycaster.Raycast(e.Position, out _hit))
                {
                    _pos = _hit.point;
                }
                OnTouchUpEvent(e.Selection, _pos);
            }
        }
        mTouchBlockedByUI = false;
    }

    void Start()
	{
		FingerDownDetector _downDetector = GetComponent<FingerDownDetector>();
		_downDetector.OnFingerDown += OnFingerDown;
		
		FingerUpDetector _upDetector = GetComponent<FingerUpDetector>();
		_upDetector.OnFingerUp += OnFingerUp;
		
		FingerMotionDetector _motiondetector = GetComponent<FingerMotionDetector>();
		_motiondetector.OnFingerMove += OnFingerMove;
        _motiondetector.OnFingerStationary += OnFingerStationary;
	}

	void OnDestroy()
	{
		FingerDownDetector _downDetector = GetComponent<FingerDownDetector>();
		_downDetector.OnFingerDown -= OnFingerDown;
		
		FingerUpDetector _upDetector = GetComponent<FingerUpDetector>();
		_upDetector.OnFingerUp -= OnFingerUp;
		
		FingerMotionDetector _motiondetector = GetComponent<FingerMotionDetector>();
		_motiondetector.OnFingerMove -= OnFingerMove;
        _motiondetector.OnFingerStationary -= OnFingerStationary;
	}
}
