/*
 * Runs the three-slot skill ball roulette shown before a PVE wave, with wave counters and an
 * optional boss banner. Init shows the panel, starts all three slots spinning and restarts a timer
 * that FixedUpdate advances. The stop button is accepted only within timeToStopSlots seconds and
 * raises stopSlotsEvent. StopSlots takes the chosen ball types and stops the slots one after
 * another, each when its wrapper's scale tween finishes, spaced mDurationOfWrapperScale apart.
 * FixedUpdate hides the panel once all slots have stopped and enough time has passed; both showing
 * and hiding are reported through OnGachaUIShowEvent.
 */
using Quaterex.ProjectM.Core;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Quaterex.ProjectM.CommonUtility;


public class PveBattleSkillBallGachaUIController : UIControllerBase
{
    [AutoBind]
    public BJBattleSkillSlot spriteSlot01;
    [AutoBind]
    public BJBattleSkillSlot spriteSlot02;
    [AutoBind]
    public BJBattleSkillSlot spriteSlot03;

    [AutoBind]
    public GameObject spriteBallWrapper01;
    [AutoBind]
    public GameObject spriteBallWrapper02;
    [AutoBind]
    public GameObject spriteBallWrapper03;

    [AutoBind]
    public UIButton stopButton;

    [AutoBind("lbCurrWave")]
    public UILabel lbCurrWaveIndex;
    [AutoBind("lbMaxWave")]
    public UILabel lbMaxWaveCount;

    [AutoBind]
    public GameObject bossWaveGroup;

    [AutoBind]
    public UISprite spriteBoss;
    [AutoBind]
    public UISprite spriteBossBG;

    /// <summary>
    /// Number of slots whose wrapper tween has finished since StopSlots. It selects the next slot
    /// to stop.
    /// </summary>
    private int mStopSlotCount = 0;
    /// <summary>
    /// Seconds since Init or StopSlots, advanced in FixedUpdate. It gates both the stop button and
    /// the hide.
    /// </summary>
    private float _timeCounter = 0.0f; //timer
    public float timeToStopSlots = 2f;
    [UnbindDependence]
    [AutoBind("Assets/ArtistAssets/Effects/UI/5010_star.prefab", BindRange.InProject)]
    public GameObject slotStopEffectPrefab;

    // init args
    private List<BJBattleSkillSlot> mSlot = new List<BJBattleSkillSlot>();
    private int mSlotNum = 0;
    private float mDurationOfWrapperScale = 0.15f;

    // runtime vars
    private bool mStopButtonTouched = false;

    /// <summary>
    /// Ball types from StopSlots, applied to each slot when its wrapper tween finishes.
    /// </summary>
    private int[] mSlotSkillBallType = new int[3];

    private bool slotsStop = false;

    public delegate void stopSlotsHandler();
    public delegate void OnGachaUIShowHandler(bool _show);

    //node callback event
    public event stopSlotsHandler stopSlotsEvent;
    public event OnGachaUIShowHandler OnGachaUIShowEvent;

    public void Init(int currWave, int maxWave, bool _isBossWave, int skillEnumSum)
    {
        NGUITools.SetActive(gameObject, true);
        NGUITools.SetActive(bossWaveGroup, _isBossWave);
        if (_isBossWave)
        {
            TweenPosition _tween01 = spriteBoss.gameObject.GetComponent<TweenPosition>();
            _tween01.enabled = true;
            _tween01.ResetToBeginning();
            TweenAlpha _tween02 = spriteBoss.gameObject.GetComponent<TweenAlpha>();
            _tween02.enabled = true;
            _tween02.ResetToBeginning();
            TweenPosition _tween03 = spriteBossBG.gameObject.GetComponent<TweenPosition>();
            _tween03.enabled = true;
            _tween03.ResetToBeginning();
        }

        string currIndex = string.Format("{0}", currWave);
        lbCurrWaveIndex.text = currIndex;
        string maxWaveCount = string.Format("{0}", maxWave);
        lbMaxWaveCount.text = maxWaveCount;

        // Filled once, so repeated Init calls reuse the same three slots.
        if (mSlot.Count == 0)
        {
            mSlot.Add(spriteSlot01);
            mSlot.Add(spriteSlot02);
            mSlot.Add(spriteSlot03);
        }

        mSlotNum = 3;
        for (int i = 0; i < mSlotNum; ++i)
        {
            mSlot[i].InitWithSkillTypes(skillEnumSum);
            mSlot[i].StartSlot();
        }

        // Wrappers start at their tween's end scale. StopSlot replays the tween from its beginning
        // as each slot stops.
        spriteBallWrapper01.transform.localScale = spriteBallWrapper01.GetComponent<TweenScale>().to;
        spriteBallWrapper02.transform.localScale = spriteBallWrapper02.GetComponent<TweenScale>().to;
        spriteBallWrapper03.transform.localScale = spriteBallWrapper03.GetComponent<TweenScale>().to;

        // reset runtime var
        mStopButtonTouched = false;
        stopButton.isEnabled = true;
        _timeCounter = 0.0f;
        slotsStop = false;
        if (OnGachaUIShowEvent != null)
        {
            OnGachaUIShowEvent(true);
        }
    }

    public void StopSlots(int[] stopSkillBalls)
    {
        slotsStop = true;
        _timeCounter = 0;
        mStopSlotCount = 0;
        // the slots also need to delay the stopping process
        for (int i = 0; i < mSlotNum; ++i)
        {
            // Slot 0 stops with no delay, slots 1 and 2 after 0.15 and 0.3 seconds. The ball type
            // is stored after StopSlot is called but before any tween can finish, so
            // OnWrapperScaleStopped reads the right value. stopSkillBalls needs at least three
            // entries.
            StopSlot(mSlot[i], i * mDurationOfWrapperScale);
            mSlotSkillBallType[i] = stopSkillBalls[i];
        }
    }

    public void OnStopButtonClick(GameObject _obj)
    {
        if (!stopButton.isEnabled)
        {
            return;
        }

        // Clicks more than timeToStopSlots seconds after Init are ignored.
        if (_timeCounter > timeToStopSlots)
            return;
        
        // With the button disabled, later clicks return at the first check.
        stopButton.isEnabled = false;

        mStopButtonTouched = true;

        if (stopSlotsEvent != null)
        {
            stopSlotsEvent();
        }
    }


    public Vector3 GetSlotPosition(int _idx)
    {
        if (_idx >= mSlot.Count)
        {
            return Vector3.zero;
        }
        else
        {
            // World position of the slot's origin. An index at or past the slot count yields
            // Vector3.zero.
            return mSlot[_idx].transform.TransformPoint(Vector3.zero);
        }
    }


    public override void ClearContext()
    {
        OnGachaUIShowEvent = null;
        stopSlotsEvent = null;
    }

    void StartSlots()
    {
        for (int i = 0; i < mSlotNum; ++i)
        {
            mSlot[i].StartSlot();
        }
    }
    public void StopSlot(BJBattleSkillSlot sl, float delay)
    {
        // With no delay, the first wrapper's tween is used whatever slot is passed. This matches
        // slot 0, the only slot StopSlots calls with zero delay.
        if (Mathf.Abs(delay) <= float.Epsilon)
        {
            TweenScale _tweenScale = spriteBallWrapper01.GetComponent<TweenScale>();
            _tweenScale.enabled = true;
            _tweenScale.ResetToBeginning();
            _tweenScale.SetOnFinished(OnWrapperScaleStopped);
        }
        else
        {
            StartCoroutine(StopSlotImpl(sl, delay));
        }
    }

    
    //callback for TweenScale event, it stops the next slot.
    public void OnWrapperScaleStopped()
    {
        // Stops the slot at the running count, not the one whose tween finished, so slots stop in
        // the order the callbacks arrive.
        mStopSlotCount++;
        mSlot[mStopSlotCount - 1].Stop(mSlotSkillBallType[mStopSlotCount - 1]);
    }
    void BeforeDisable()
    {
    }

    IEnumerator StopSlotImpl(BJBattleSkillSlot sl, float delay)
    {
        yield return new WaitForSeconds(delay);
        
        // Only slots 1 and 2 are handled here, since slot 0's zero delay keeps it out of this
        // coroutine. Stopping slot 1 also shakes the main camera, spawns a star effect that lasts
        // 1.5 seconds and plays a sound.
        if (sl == mSlot[1])
        {
            TweenScale _tscale = spriteBallWrapper02.GetComponent<TweenScale>();
            _tscale.enabled = true;
            _tscale.ResetToBeginning();
            _tscale.SetOnFinished(OnWrapperScaleStopped);
            Camera.main.GetComponent<BJCameraShake>().StartShake(0.5f);

            GameObject _effect = GameObject.Instantiate(slotStopEffectPrefab) as GameObject;
            _effect.transform.parent = this.gameObject.transform;
            _effect.transform.localPosition = new Vector3(0, 85.0f, 1.0f);
            GameObject.Destroy(_effect, 1.5f);
            PMCommonUtility.PlaySoundWithID("SkillBallGet");

        }
        else if (sl == mSlot[2])
        {
            TweenScale _tscale = spriteBallWrapper03.GetComponent<TweenScale>();
            _tscale.enabled = true;
            _tscale.ResetToBeginning();
            _tscale.SetOnFinished(OnWrapperScaleStopped);
        }
    }

    void Awake()
    {
    }
	void FixedUpdate () 
    {
        if (slotsStop)
        {
            // Hides after 0.15 * 3 + 1 = 1.45 seconds from StopSlots, and only once all three
            // slots have stopped.
            if (_timeCounter > (mDurationOfWrapperScale * 3.0f + 1.0f)
                && mStopSlotCount == mSlotNum)
            {
                _timeCounter = 0.0f;
                // Deactivating stops FixedUpdate. slotsStop stays true until the next Init clears
                // it.
                NGUITools.SetActive(gameObject, false);
                BeforeDisable();
                if (OnGachaUIShowEvent != null)
                {
                    OnGachaUIShowEvent(false);
                }
            }
        }

        // The counter also runs before StopSlots, which is what the stop button's time limit
        // measures.
        _timeCounter += Time.fixedDeltaTime;
	}
}
