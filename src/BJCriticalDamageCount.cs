/*
 * A damage number for critical hits. It is placed at a random offset above the character, shakes
 * its label around that start point for a set span of real time, then destroys itself. Start
 * positions the label and launches the ShakeImpl coroutine, which does all the movement.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using Quaterex.ProjectM.Core;
using UnityEngine;

public class BJCriticalDamageCount : BJDamageCount
{
    public float shakeDelay = 0.2f;
    public float wholeDuration = 0.8f;
    public int heightOffset = 120;
    public int labelAmplitude = 10;
    public float labelShakeSpeed = 500;

    private float mMoveTimer;
    private float mMoveDuration = -1;

    private float mTimer;

    private Vector3 mLabelMoveDirection = Vector3.zero;
    private Vector3 mLabelOriPosition = Vector3.zero;

    void Start()
    {        
        // Next's upper bound is exclusive, so each offset is in -20..19. The label is read through
        // mLabelCount directly, relying on the base class having fetched it through CountLabel.
        int offsetX = ThreadSafeRandom.ThisThreadsRandom.Next(-20, 20);
        int offsetY = ThreadSafeRandom.ThisThreadsRandom.Next(-20, 20);

        // Needs a child named Character; its y scale raises the label for larger models.
        float scale = mCharController.gameObject.transform.Find("Character").gameObject.transform.localScale.y;
        mLabelCount.transform.localPosition = new Vector3(offsetX, heightOffset * scale + offsetY, 0);
        mLabelOriPosition = mLabelCount.transform.localPosition;

        StartCoroutine(ShakeImpl());
    }
   
    void Update()
    {
    }

    private IEnumerator ShakeImpl()
    {        
        mTimer = RealTime.time;
        while (RealTime.time - mTimer <= wholeDuration)
        {
            // The label does not shake during the first shakeDelay seconds. mMoveDuration starts
            // at -1, so the first shaking frame picks a new segment.
            if (RealTime.time - mTimer > shakeDelay)
            {
                if (mMoveTimer <= mMoveDuration)
                {
                    mLabelCount.transform.localPosition += mLabelMoveDirection * labelShakeSpeed * RealTime.deltaTime;
                    mMoveTimer += RealTime.deltaTime;
                }
                else
                {
                    // Each segment picks a random target within labelAmplitude (0..amplitude-1) of
                    // the original position. The label then heads straight there from its current
                    // position at labelShakeSpeed per second. The duration is distance / speed,
                    // e.g. 5 units at 500 is 0.01 s.
                    float angle = (float)(360.0 * ThreadSafeRandom.ThisThreadsRandom.NextDouble() * Mathf.Deg2Rad);
                    mLabelMoveDirection = new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0);
                    int ampLabel = ThreadSafeRandom.ThisThreadsRandom.Next(0, labelAmplitude);
                    Vector3 moveDst = mLabelOriPosition + ampLabel * mLabelMoveDirection;

                    mMoveDuration = Vector3.Distance(mLabelCount.transform.localPosition, moveDst) / labelShakeSpeed;
                    moveDst -= mLabelCount.transform.localPosition;
                    moveDst.Normalize();
                    mLabelMoveDirection = moveDst;

                    mMoveTimer = 0;
                }
            }
            yield return 0;
        }

        NGUITools.Destroy(gameObject);
    }
}
