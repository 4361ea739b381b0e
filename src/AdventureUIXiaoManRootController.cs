/*
 * Shows one of four XiaoMan pictures by activating the GameObject that matches the given type and
 * deactivating the other three. Each call sets all four, so the previous choice never stays
 * visible.
 */
using UnityEngine;

public class AdventureUIXiaoManRootController : UIControllerBase
{
    /// <summary>
    /// Each value maps to exactly one of the four picture objects below.
    /// </summary>
    public enum AdventureUIXiaoManType
    {
        Normal,
        Happy,
        Depressed,
        Frightened
    }

    [AutoBind]
    public GameObject NormalXiaoMan;

    [AutoBind]
    public GameObject HappyXiaoMan;

    [AutoBind]
    public GameObject DepressedXiaoMan;

    [AutoBind]
    public GameObject FrightenedXiaoMan;

    void Awake()
    {
    }
    
    public void SetXiaoManPicByType(AdventureUIXiaoManType type)
    {
        NormalXiaoMan.SetActive(type == AdventureUIXiaoManType.Normal ? true : false);
        HappyXiaoMan.SetActive(type == AdventureUIXiaoManType.Happy ? true : false);
        DepressedXiaoMan.SetActive(type == AdventureUIXiaoManType.Depressed ? true : false);
        FrightenedXiaoMan.SetActive(type == AdventureUIXiaoManType.Frightened ? true : false);
    }
}
