/*
 * Shows an overfly level as a row of balls, activating the first level entries of overflyBallList
 * and hiding the rest.
 */
using System;
using UnityEngine;

public class CardOverflyInfoUIController : UIControllerBase
{
    public GameObject[] overflyBallList;

    void Awake()
    {
    }

    public void SetOverflyLevel(int level)
    {
        // Clamped so that level 7 with five balls lights all five.
        int validLevel = Math.Min(level, overflyBallList.Length);
        for(int i = 0; i < overflyBallList.Length; i++)
        {
            if (i < validLevel)
            {
                overflyBallList[i].SetActive(true);
            }
            else
            {
                overflyBallList[i].SetActive(false);
            }
        }
    }
}
