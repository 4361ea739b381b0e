/*
 * A skill ball UI element that tweens from one point to another while spinning, then destroys
 * itself. InitMoveTweener sets up the position and scale tweens and the spin.
 * OnPositionChangeFinished stops the spin, and OnAnimationFinished raises animationFinishedEvent
 * before destroying the ball. If the target character dies first, OnDstCharacterDead destroys the
 * ball instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using UnityEngine;


public class BJSkillBall : MonoBehaviour
{
    private PMCharacterController mDstCharacterCtrl = null;
    public PMCharacterController DstCharacterController
    {
        get { return mDstCharacterCtrl; }
        set
        {
            mDstCharacterCtrl = value;

            // Unsubscribed when the animation finishes or the target dies.
            mDstCharacterCtrl.OnCharDeadEvent += OnDstCharacterDead;
        }
    }

    private int mSkillType;
    public int SkillType
    {
        get { return mSkillType; }
        set
        {
            mSkillType = value;
            gameObject.GetComponent<UISprite>().spriteName = ClientDefine.GetSkillBallIconWithSkillBallType(mSkillType);
        }
    }

	// Use this for initialization
	void Start () 
    {
	}
	
	// Update is called once per frame
	void Update () 
    {
	}

    public delegate void animationFinishedHandler(BJSkillBall _skillBall);
    public event animationFinishedHandler animationFinishedEvent;

    public void InitMoveTweener(Vector3 _from, Vector3 _to, float _delay)
    {
        gameObject.transform.localPosition = _from;
        TweenPosition tweenPosi = gameObject.GetComponent<TweenPosition>();
        tweenPosi.from = _from;
        tweenPosi.to = _to;
        // Delays are added to those already on the tweens; e.g. a prefab delay of 0.1 with _delay
        // 0.5 becomes 0.6.
        tweenPosi.delay += _delay;

        TweenScale[] tweenScale = gameObject.GetComponents<TweenScale>();
        foreach (TweenScale value in tweenScale)
        {
            value.delay += _delay;
        }

        // Spinning starts after the same delay as the tweens, at -3.5 rotations per second about
        // z.
        if (_delay > float.Epsilon)
        {
            StartCoroutine(StartSpin(_delay));
        }
        else
        {
            Spin spin = gameObject.GetComponent<Spin>();
            spin.rotationsPerSecond = new Vector3(0, 0, -3.5f);
        }
    }

    IEnumerator StartSpin(float _delay)
    {
        yield return new WaitForSeconds(_delay);

        Spin spin = gameObject.GetComponent<Spin>();
        spin.rotationsPerSecond = new Vector3(0, 0, -3.5f);
    }

    public void OnPositionChangeFinished()
    {   
        Spin spin = gameObject.GetComponent<Spin>();
        spin.rotationsPerSecond = new Vector3(0, 0, 0);
        this.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
    }

    public void OnAnimationFinished()
    {
        if (animationFinishedEvent != null)
            animationFinishedEvent.Invoke(this);

        if (mDstCharacterCtrl != null)
            mDstCharacterCtrl.OnCharDeadEvent -= OnDstCharacterDead;

        UnityEngine.Object.Destroy(gameObject);
    }

    public void OnDstCharacterDead(PMCharacterController _charCtrl)
    {
        // Destroys the ball even when the event came from another character, but unsubscribes only
        // from its own target.
        if (DstCharacterController == _charCtrl)
        {
            _charCtrl.OnCharDeadEvent -= OnDstCharacterDead;
        }
        UnityEngine.Object.Destroy(gameObject);
    }
}
