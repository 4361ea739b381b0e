/*
 * A reference-counted indicator. Each ShowIndicator(true) adds a user and each
 * ShowIndicator(false) removes one, and the Spine animation plays while any user remains.
 */
using UnityEngine;

public class BJEnemyIndicator : MonoBehaviour
{
    private SkeletonAnimation mAnimation;
    private MeshRenderer mRenderer;
    private int mRefferenceCount = 0;
    private int RefferenceCount
    {
        get
        {
            return mRefferenceCount;
        }
        set
        {
            mRefferenceCount = value;
            // The renderer and animation are started only on the change from hidden to shown.
            if (mRefferenceCount > 0)
            {
                if (!mRenderer.enabled)
                {
                    mRenderer.enabled = true;
                    PlayAnimation(true);
                }
            }
            else
            {
                // The count never goes below zero, so extra hides are absorbed; e.g. show, hide,
                // hide, show ends visible.
                mRefferenceCount = 0;
                PlayAnimation(false);
                mRenderer.enabled = false;
            }
        }
    }

    void Awake()
    {
        mAnimation = gameObject.GetComponent<SkeletonAnimation>();
        mRenderer = gameObject.GetComponent<MeshRenderer>();
    }

    void Start()
    {
    }

    void Update()
    {
    }

    void PlayAnimation(bool _bPlay)
    {
        if (_bPlay)
        {
            mAnimation.animationName = "enmin";
        }
        else
        {
            mAnimation.animationName = null;
        }
        mAnimation.skeleton.SetToSetupPose();
    }

    public void ShowIndicator(bool _show)
    {
        if (_show)
        {
            RefferenceCount++;
        }
        else
        {
            RefferenceCount--;
        }
    }
}
