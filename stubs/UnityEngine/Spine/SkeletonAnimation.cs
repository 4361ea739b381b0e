// Stand-in for the Spine runtime's SkeletonAnimation: each animation lasts a fixed time, then its state raises Complete.
using System;
using UnityEngine;

namespace Spine
{
    public class AnimationState
    {
        public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

        public event CompleteDelegate Complete;

        internal void OnComplete(int trackIndex, int loopCount)
        {
            if (Complete != null) Complete(this, trackIndex, loopCount);
        }
    }

    public class Skeleton
    {
        public void SetToSetupPose()
        {
        }
    }
}

public class SkeletonAnimation : MonoBehaviour
{
    // How long one play of any animation lasts here.
    private const float AnimationDuration = 1f;

    public bool loop = true;

    private string mAnimationName;
    private float mElapsed;
    private int mLoopCount;
    // Made on first use and not copied, so a copied object gets its own state and listeners.
    [NonSerialized] private Spine.AnimationState mState;
    [NonSerialized] private Spine.Skeleton mSkeleton;

    public Spine.AnimationState state
    {
        get
        {
            if (mState == null) mState = new Spine.AnimationState();
            return mState;
        }
    }

    public Spine.Skeleton skeleton
    {
        get
        {
            if (mSkeleton == null) mSkeleton = new Spine.Skeleton();
            return mSkeleton;
        }
    }

    // Setting a name starts that animation from its beginning; null stops it.
    public string animationName
    {
        get { return mAnimationName; }
        set
        {
            if (mAnimationName == value) return;
            mAnimationName = value;
            mElapsed = 0f;
            mLoopCount = 0;
        }
    }

    void Update()
    {
        if (string.IsNullOrEmpty(mAnimationName)) return;
        if (!loop && mLoopCount > 0) return;
        mElapsed += Time.deltaTime;
        if (mElapsed < AnimationDuration) return;
        mElapsed -= AnimationDuration;
        mLoopCount++;
        state.OnComplete(0, mLoopCount);
    }
}
