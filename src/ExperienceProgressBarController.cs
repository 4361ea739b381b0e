/*
 * Animates a card's experience bar from its starting fill to its final fill, passing through any
 * level-ups. InitExpProgressBar turns the experience record into start and target fractions using
 * the level table, and StartProgressBarUpdate lets Update begin. Update moves the bar forward at a
 * fixed rate and wraps it to zero once per level gained, raising the upgrade event each time. When
 * every level-up has played and the target is reached, it raises the finished event once.
 * OnUIClosed clears the record, which halts Update.
 */
using UnityEngine;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.ClientLogicData;

public class ExperienceProgressBarController : MonoBehaviour
{
    #region DELEGATE_DEFINE
    public delegate void OnFighterUpgrade(ExperienceProgressBarController _ctrl);

    public delegate void OnProgressBarUpdateFinished(ExperienceProgressBarController _ctrl);
    #endregion

    #region EVENT_DEFINE
    public event OnFighterUpgrade OnFighterUpgradeEvent;

    public event OnProgressBarUpdateFinished OnProgressBarUpdateFinishedEvent;
    #endregion

    #region FIELD_DEFINE
    public UIProgressBar mProgressBar;

    /// <summary>
    /// Source of OrgLevel, OrgExp, LevelupCount and CurrentExp for the whole animation.
    /// </summary>
    private ProFightCardExp mFightCardExpInfo;

    /// <summary>
    /// Number of level-ups played so far, from 0 up to LevelupCount.
    /// </summary>
    private int mLevelUpdateCounter = 0;

    private float mCurrentPBValue = 0.0f;

    private float mDstPBValue = 0.0f;

    /// <summary>
    /// Bar fraction per second, so a full bar takes half a second.
    /// </summary>
    private float mProgressBarUpdateSpeed = 2.0f;

    bool mUpdateStartFlag = false;
    #endregion

    #region METHOD_DEFINE
    public void InitExpProgressBar(ProFightCardExp _expInfo)
    {
        mFightCardExpInfo = _expInfo;

        ClientCardInfo cardInfo = Quaterex.ProjectM.Core.GameClient.instance.playerContext.GetClientCardInfoById(_expInfo.CardInstanceId);

        // A missing card only logs a warning; the lookup result is not used for anything else, and
        // setup continues.
        if (cardInfo == null)
        {
            Debug.LogWarning("CardInfo not found" + _expInfo.CardInstanceId);
        }

        int levelExpTotal = LogicDataHelper.ConfigDataLoader.GetCardLevelInfo(_expInfo.OrgLevel).Exp;

        if (mProgressBar == null)
        {
            // Falls back to the progress bar on this same object when the field was not assigned.
            mProgressBar = gameObject.GetComponent<UIProgressBar>();
        }

        // Starting fill. For example, OrgExp 30 with a level requirement of 120 gives 0.25.
        mCurrentPBValue = (float)_expInfo.OrgExp / levelExpTotal;

        mProgressBar.value = mCurrentPBValue;

        // The target uses the final level's requirement. For example, level 5 plus 2 level-ups
        // reads level 7; CurrentExp 50 of 200 then gives 0.25.
        int dstLevelExpTotal = LogicDataHelper.ConfigDataLoader.GetCardLevelInfo(_expInfo.OrgLevel + _expInfo.LevelupCount).Exp;

        mDstPBValue = ((float)_expInfo.CurrentExp / dstLevelExpTotal);

        // Resets the level-up count so the record can be replayed; motion starts only after
        // StartProgressBarUpdate.
        mLevelUpdateCounter = 0;
    }

    public void StartProgressBarUpdate()
    {
        // Update does nothing until this flag is set.
        mUpdateStartFlag = true;
    }

    public void OnUIClosed()
    {
        // With the record cleared, Update returns early every frame.
        mFightCardExpInfo = null;
    }

    #endregion

	// Use this for initialization
	void Awake ()
    {
	}

    // Use this for initialization
    void Start()
    {
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (!mUpdateStartFlag)
        {
            return;
        }

        if (this.mFightCardExpInfo == null)
        {
            return;
        }

        // Stops early once every level-up has played and the target fill is reached.
        if (mLevelUpdateCounter == mFightCardExpInfo.LevelupCount && mCurrentPBValue >= mDstPBValue)
        {
            return;
        }

        // Frame-rate independent: at 60 fps the bar grows by about 2/60 ≈ 0.033 each frame.
        mCurrentPBValue += mProgressBarUpdateSpeed * Time.deltaTime;

        // Wraps only while level-ups remain, and the overshoot past 1 is discarded. For example,
        // with one level-up and a target of 0.25, the bar passes 1, resets to 0, raises the
        // upgrade event, then climbs to 0.25.
        if (mCurrentPBValue > 1 && mLevelUpdateCounter < mFightCardExpInfo.LevelupCount)
        {
            ++mLevelUpdateCounter;

            mCurrentPBValue = 0.0f;

            if (OnFighterUpgradeEvent != null)
            {
                OnFighterUpgradeEvent(this);
            }
        }

        // Written after any wrap, so the bar shows 0 on a level-up frame. The value is not
        // clamped, so the final fill can end slightly past the target.
        mProgressBar.value = mCurrentPBValue;

        // Clearing the flag before raising the event means the finished event fires only once per
        // start.
        if (mLevelUpdateCounter == mFightCardExpInfo.LevelupCount && mCurrentPBValue >= mDstPBValue)
        {
            mUpdateStartFlag = false;

            if (OnProgressBarUpdateFinishedEvent != null)
            {
                OnProgressBarUpdateFinishedEvent(this);
            }
        }
    }
}
