/*
 * Drives a row of waypoints on an adventure track. It marks which have been reached, places a
 * marker arrow on the latest one, and sets the box state and click handler of the waypoints that
 * carry an AdventureUISpecialWayPointController. WayPointList and WayPointPositionList are read by
 * index, with level n matching index n-1, so the two arrays are expected to line up. Entries
 * without the special controller are plain sprites whose sprite name is swapped. The arrow is
 * instantiated from ArrowRef on first use and then moved between positions.
 */
using System;
using UnityEngine;

public class AdventureUIWayRootController : UIControllerBase 
{
    public GameObject[] WayPointList;

    public GameObject[] WayPointPositionList;

    [UnbindDependence]
    [AutoBind("Assets/ArtistAssets/Prefabs/UI/Effect/PropertySmallArrowsEffectUIPrefab.prefab", BindRange.InProject)]
    public GameObject ArrowRef = null;

    GameObject _arrow;

    void Awake()
    {
        for (int i = 0; i < WayPointList.Length; i++)
        {
            GameObject go = WayPointList [i];

            AdventureUISpecialWayPointController specialWayPointCtrler = go.GetComponent<AdventureUISpecialWayPointController>();

            if (specialWayPointCtrler != null)
            {
                // BoxIndex is 1-based: the waypoint at index 0 gets 1, matching the level and bit
                // numbering used below.
                specialWayPointCtrler.BoxIndex = i +1;
            }
        }
    }

    public override void ClearContext()
    {
        for (int i = 0; i < WayPointList.Length; i++)
        {
            GameObject go = WayPointList[i];
            AdventureUISpecialWayPointController specialWayPointCtrler = go.GetComponent<AdventureUISpecialWayPointController>();

            if (specialWayPointCtrler != null)
            {
                specialWayPointCtrler.ClearContext();
            }
        }
    }

    public void SetArrivedPoint(int arrivedLevel)
    {
        for (int i = 0; i < WayPointList.Length; i++ )
        {
            GameObject go = WayPointList[i];

            AdventureUISpecialWayPointController specialWayPointCtrler = go.GetComponent<AdventureUISpecialWayPointController>();

            // The first arrivedLevel entries count as reached; with arrivedLevel 3, indices 0, 1
            // and 2 are reached and the rest are not.
            if (i < arrivedLevel)
            {
                if (specialWayPointCtrler != null)
                {
                    specialWayPointCtrler.SetPointArrivedState(true);
                }
                else
                {
                    // Plain waypoints show progress only through their sprite name, so each must
                    // carry a UISprite.
                    UISprite spr = go.GetComponent<UISprite>();
                    spr.spriteName = "Redpoint";
                }
            }
            else
            {
                if (specialWayPointCtrler != null)
                {
                    specialWayPointCtrler.SetPointArrivedState(false);
                }
                else
                {
                    UISprite spr = go.GetComponent<UISprite>();
                    spr.spriteName = "Greypoint";
                }
            }

            
        }

        if(arrivedLevel > 0)
        {
            // Level n maps to position index n-1, so arrivedLevel 3 puts the arrow at
            // WayPointPositionList[2]; arrivedLevel must not exceed that array's length.
            GameObject currArrivedPositionGo = WayPointPositionList[arrivedLevel-1];

            // Reparenting to the position's parent and copying its local transform places the
            // arrow exactly where that position object sits.
            this.Arrow.transform.parent = currArrivedPositionGo.transform.parent;
            this.Arrow.transform.localPosition = currArrivedPositionGo.transform.localPosition;
            this.Arrow.transform.localScale = currArrivedPositionGo.transform.localScale;
            this.Arrow.transform.localRotation = currArrivedPositionGo.transform.localRotation;

            this.Arrow.SetActive(true);
        }
        else
        {
            // With nothing reached (arrivedLevel 0 or below), the arrow is hidden rather than
            // moved.
            this.Arrow.SetActive(false);
        }
    }

    public void SetSpecialPointRewardState(long bonusState, int currArrivedLevel)
    {
        for (int i = 0; i < WayPointList.Length; i++)
        {
            GameObject go = WayPointList[i];
            AdventureUISpecialWayPointController specialWayPointCtrler = go.GetComponent<AdventureUISpecialWayPointController>();

            if (specialWayPointCtrler != null)
            {
                // Only reached special waypoints look at the reward mask; unreached ones get state
                // 0.
                if (currArrivedLevel >= i + 1)
                {
                    // The shift is done on a long, so the whole long mask can be tested.
                    if ((bonusState & (1L << (i + 1))) == 0)
                    {
                        // Bit i+1 of bonusState belongs to waypoint i, so bit 0 is never read.
                        // With currArrivedLevel 3 and bonusState 4 (only bit 2 set), indices 0 and
                        // 2 get state 1, index 1 gets state 2, and index 3 gets state 0.
                        specialWayPointCtrler.SetBoxState(1);
                    }
                    else
                    {
                        specialWayPointCtrler.SetBoxState(2);
                    }
                }
                else
                {
                    specialWayPointCtrler.SetBoxState(0);
                }
            }

            
        }
    }

    public void SetSpecialPointClickEvent(Action<AdventureUISpecialWayPointController> onSpecialPointClickAction)
    {
        for (int i = 0; i < WayPointList.Length; i++)
        {
            GameObject go = WayPointList[i];

            AdventureUISpecialWayPointController specialWayPointCtrler = go.GetComponent<AdventureUISpecialWayPointController>();

            if (specialWayPointCtrler != null)
            {
                // BoxIndex is set again here with the same 1-based value as in Awake.
                specialWayPointCtrler.BoxIndex = i + 1;

                specialWayPointCtrler.InitSpecialPointSpriteClickEvent(onSpecialPointClickAction);
            }
        }
    }

    GameObject Arrow
    {
        get
        {
            // The arrow is created once, without a parent, and reused by every later
            // SetArrivedPoint call.
            if(_arrow == null)
                _arrow = UnityEngine.Object.Instantiate(ArrowRef) as GameObject;

            return _arrow;
        }
    }

}
