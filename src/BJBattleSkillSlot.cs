/*
 * Animates a slot-machine style skill icon. After InitWithSkillTypes fills the icon list and
 * StartSlot is called, Update swaps the sprite to the next list entry every shiftTime seconds.
 * Stop then sets the final icon and raises SlotStopEvent. Update reads the list field directly, so
 * InitWithSkillTypes has to run before StartSlot.
 */
using UnityEngine;
using System;
using Quaterex.ProjectM.Core;
using System.Collections.Generic;

public class BJBattleSkillSlot : MonoBehaviour
{    
    public float shiftTime = 0.1f;
    private UISprite mSprite;
    private List<string> mIconList;

    private bool mSlotStarted;
    private float mCounter;
    private Int32 mCurrentIndex;
    public delegate void SlotStopHandler();
    public event SlotStopHandler SlotStopEvent;
    
    public List<string> IconList
    {
        get
        {
            if (mIconList == null)
            {
                // Capacity 6 covers the most InitWithSkillTypes adds: four flagged icons plus the
                // fixed one.
                mIconList = new List<string>(6);
            }
            return mIconList;
        }
    }
    
    public UISprite SlotSprite
    {
        get
        {
            if (mSprite == null)
            {
                mSprite = GetComponent<UISprite>();
            }
            return mSprite;
        }
    }

    public void InitWithSkillTypes(Int32 types)
    {
        IconList.Clear();
        // types is a bit mask; types 5 (bits 4 and 1) yields two skill icons plus the fixed icon,
        // three entries in all.
        if ((types & 4) > 0)
        {
            IconList.Add(ClientDefine.GetSkillBallIconWithSkillBallType(4));
        }

        if ((types & 1) > 0)
        {
            IconList.Add(ClientDefine.GetSkillBallIconWithSkillBallType(1));
        }

        if ((types & 2) > 0)
        {
            IconList.Add(ClientDefine.GetSkillBallIconWithSkillBallType(2));
        }

        if ((types & 8) > 0)
        {
            IconList.Add(ClientDefine.GetSkillBallIconWithSkillBallType(8));
        }

        IconList.Add("ICON0002-0");

        IconList.Shuffle();
    }

    public void StartSlot()
    {
        mSlotStarted = true;
        mCounter = 0;
    }

    public void Stop(int _stopSkillPoint)
    {
        // The slot lands on the icon for the given type regardless of which entry the cycle had
        // reached.
        SlotSprite.spriteName = ClientDefine.GetSkillBallIconWithSkillBallType(_stopSkillPoint);
        if (SlotStopEvent != null)
        {
            SlotStopEvent();
        }
        mSlotStarted = false;
    }

    public void ReachTheEndPage()
    {

    }
    
    private void Awake()
    {
        
    }
    
    private void Update()
    {
        if (!mSlotStarted)
        {
            return;
        }
        
        mCounter += Time.deltaTime;

        if (mCounter > shiftTime)
        {
            // Subtracting instead of zeroing keeps the leftover time, but at most one icon
            // advances per frame.
            mCounter -= shiftTime;

            if (mIconList.Count == 0)
            {
                return;
            }

            // Covers the list having shrunk since the last step, for example after
            // InitWithSkillTypes ran again.
            if (mCurrentIndex >= mIconList.Count)
            {
                mCurrentIndex = 0;
            }
            
            SlotSprite.spriteName = mIconList[mCurrentIndex++];

            if (mCurrentIndex == mIconList.Count)
            {
                mCurrentIndex = 0;
            }
        }
    }
}
