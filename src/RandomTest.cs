/*
 * Measures how RandomInt with seed 0 spreads its values and shows the result as AnimationCurves in
 * the Inspector. Start draws values round-robin into ten counters, tallying both exact values and
 * windows of 10, and turns each counter's window tallies into a curve. Update redraws
 * windowDistribution from the ten exact counts of the window that windowPos selects, reading only
 * the first counter.
 */
using Quaterex.ProjectM.BattleSimulater;
using UnityEngine;
using System.Collections.Generic;

public class RandomTest : MonoBehaviour
{
    /// <summary>
    /// Values are counted in testRange slots grouped into testMultiple windows of windowRange each:
    /// 1000 × 10 = 10000, so every slot belongs to exactly one window.
    /// </summary>
    private const int testRange = 10000;
    private const int windowRange = 10;
    private const int testMultiple = 1000;

    private AnimationCurve[] curves;

    private List<int[]> countList;
    private List<int[]> windowCountList;

    public AnimationCurve distribution00;
    public AnimationCurve distribution01;
    public AnimationCurve distribution02;
    public AnimationCurve distribution03;
    public AnimationCurve distribution04;
    public AnimationCurve distribution05;
    public AnimationCurve distribution06;
    public AnimationCurve distribution07;
    public AnimationCurve distribution08;
    public AnimationCurve distribution09;
    public AnimationCurve windowDistribution;

    public List<AnimationCurve> curveList;

    /// <summary>
    /// Keeps windowPos within the 1000 windows, so Update reads slots up to windowPos × 10 + 9, at
    /// most 9999.
    /// </summary>
    [Range(0,testMultiple-1)]
    public int windowPos;
    /// <summary>
    /// -1 differs from every allowed windowPos, so the first Update always builds
    /// windowDistribution.
    /// </summary>
    private int _lastWindowPos = -1;

	// Use this for initialization
	void Start () {
        // Each assignment inside the initializer stores the same new curve in the public field and
        // in the array, so the Inspector fields show the curves filled below.
        curves = new AnimationCurve[]
        {
            distribution00 = new AnimationCurve(),
            distribution01 = new AnimationCurve(),
            distribution02 = new AnimationCurve(),
            distribution03 = new AnimationCurve(),
            distribution04 = new AnimationCurve(),
            distribution05 = new AnimationCurve(),
            distribution06 = new AnimationCurve(),
            distribution07 = new AnimationCurve(),
            distribution08 = new AnimationCurve(),
            distribution09 = new AnimationCurve()
        };

        var num = curves.Length;

        countList = new List<int[]>();
        windowCountList = new List<int[]>();
        for (int i = 0; i < num; i++)
        {
            var temp = new int[testRange];
            countList.Add(temp);
            var windowCount = new int[testMultiple];
            windowCountList.Add(windowCount);
            for (int j = 0; j < testRange; j++)
            {
                temp[j] = 0;
            }
            for (int j = 0; j < windowCount.Length; j++)
            {
                windowCount[j] = 0;
            }
        }

        var randomInt = new RandomInt(0);
        // 10 × 10,000,000 = 100,000,000 draws. i % num spreads them round-robin, so each of the
        // ten counters gets 10,000,000.
        var count = 10000000 * num;
        for (int i = 0; i < count; i++)
        {
            var value = randomInt.Next(testRange);
            var id = i % num;
            var tempCount = countList[id];
            var windowCount = windowCountList[id];
            tempCount[value]++;
            // Integer division picks the window: value 4237 lands in window 423.
            windowCount[value/windowRange]++;
        }

        for (int i = 0; i < num; i++)
        {
            var curve = curves[i];
            var windowCount = windowCountList[i];
            for (int j = 0; j < windowCount.Length; j++)
            {
                // One key per window. Each curve's 1000 keys sum to its 10,000,000 draws, an
                // average of 10,000 per key.
                curve.AddKey(j, windowCount[j]);
            }
        }
    }
	
	// Update is called once per frame
	void Update ()
	{
	    if (_lastWindowPos != windowPos)
	    {
	        Debug.Log("WindowPos changed to " + windowPos);
            windowDistribution = new AnimationCurve();
	       // windowPos 423 gives startPos 4230, so the ten keys are the counts of values 4230
	       // through 4239.
	       var startPos = windowPos * windowRange;
	        var countA = countList[0];
	        for (int i = 0; i < windowRange; i++)
	        {
	            windowDistribution.AddKey(i, countA[startPos + i]);
	        }
            _lastWindowPos = windowPos;
	    }
	}
}
