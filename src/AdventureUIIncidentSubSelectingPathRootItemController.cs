/*
 * One path choice. It shows an event icon and a road picture chosen from enum values, and passes
 * clicks on two buttons on as events that carry the slot's Index. The Init methods replace each
 * event's handler. SetPathEventType and SetPathRoadType each leave at most one icon or road object
 * active, and ClearContext removes both handlers.
 */
using System;
using UnityEngine;
using Quaterex.ProjectM.Config;

public class AdventureUIIncidentSubSelectingPathRootItemController : UIControllerBase {

    /// <summary>
    /// The parent sets this to the slot's position, and both click events pass it on.
    /// </summary>
    public int Index { get; set; }


    [AutoBind]
    public UIButton IncidentButton;
    [AutoBind]
    public UIButton PathButton;
    [AutoBind]
    public GameObject TreasureIcon;
    [AutoBind]
    public GameObject FightingIcon;
    [AutoBind]
    public GameObject SurpriseIcon;
    [AutoBind]
    public GameObject Highway;
    [AutoBind]
    public GameObject FootPath;
    [AutoBind]
    public GameObject Desert;
    [AutoBind]
    public GameObject Hell;


    [HideInInspector]
    public event Action<int> eventOnIncidentInfoButtonClick;
    [HideInInspector]
    public event Action<int> eventOnPathButtonClick;


    /// <summary>
    /// Each button gets its own listener, so the two events fire independently.
    /// </summary>
    void Awake() {
        UIEventListener.Get(IncidentButton.gameObject).onClick += OnSelectingPathItemIncidentButtonClick;
        UIEventListener.Get(PathButton.gameObject).onClick += OnSelectingPathItemPathButtonClick;
    }
    
    public override void ClearContext() {
        eventOnIncidentInfoButtonClick = null;
        eventOnPathButtonClick = null;
    }

    /// <summary>
    /// Resetting to null before adding leaves exactly one handler, even when the parent refills the
    /// slot many times. A null action leaves no handler.
    /// </summary>
    public void InitIncidentInfoButtonClickEvent(Action<int> action) {
        eventOnIncidentInfoButtonClick = null;
        eventOnIncidentInfoButtonClick += action;
    }
    
    public void InitPathButtonClickEvent(Action<int> action) {
        eventOnPathButtonClick = null;
        eventOnPathButtonClick += action;
    }

    /// <summary>
    /// CopperBox, SliverBox and GoldenBox share TreasureIcon, and Fight uses FightingIcon. HPBuf,
    /// AttackBuf, DoubleHonourNext, MoveForward and MoveBackward share SurpriseIcon; for example,
    /// MoveBackward shows only SurpriseIcon.
    /// </summary>
    public void SetPathEventType(AdventrueEventType type) {
        switch (type) {
            case AdventrueEventType.AdventrueEventType_CopperBox:
            case AdventrueEventType.AdventrueEventType_SliverBox:
            case AdventrueEventType.AdventrueEventType_GoldenBox: {
                TreasureIcon.SetActive(true);
                FightingIcon.SetActive(false);
                SurpriseIcon.SetActive(false);
                break;
            }
            case AdventrueEventType.AdventrueEventType_Fight: {
                TreasureIcon.SetActive(false);
                FightingIcon.SetActive(true);
                SurpriseIcon.SetActive(false);
                break;
            }
            case AdventrueEventType.AdventrueEventType_HPBuf:
            case AdventrueEventType.AdventrueEventType_AttackBuf:
            case AdventrueEventType.AdventrueEventType_DoubleHonourNext:
            case AdventrueEventType.AdventrueEventType_MoveForward:
            case AdventrueEventType.AdventrueEventType_MoveBackward: {
                TreasureIcon.SetActive(false);
                FightingIcon.SetActive(false);
                SurpriseIcon.SetActive(true);
                break;
            }
            // Any other value hides all three icons, so a reused slot shows no leftover icon.
            default: {
                TreasureIcon.SetActive(false);
                FightingIcon.SetActive(false);
                SurpriseIcon.SetActive(false);
                break;
            }
        }
    }
    /// <summary>
    /// Shows exactly one of the four road objects, the one matching the type. Each case sets all
    /// four, so a previous road never stays visible.
    /// </summary>
    public void SetPathRoadType(AdventrueRoadType type) {
        switch (type) {
            case AdventrueRoadType.AdventrueRoadType_Highway: {
                Highway.SetActive(true);
                FootPath.SetActive(false);
                Desert.SetActive(false);
                Hell.SetActive(false);
                break;
            }
            case AdventrueRoadType.AdventrueRoadType_FootPath: {
                Highway.SetActive(false);
                FootPath.SetActive(true);
                Desert.SetActive(false);
                Hell.SetActive(false);
                break;
            }
            case AdventrueRoadType.AdventrueRoadType_Desert: {
                Highway.SetActive(false);
                FootPath.SetActive(false);
                Desert.SetActive(true);
                Hell.SetActive(false);
                break;
            }
            case AdventrueRoadType.AdventrueRoadType_Hell: {
                Highway.SetActive(false);
                FootPath.SetActive(false);
                Desert.SetActive(false);
                Hell.SetActive(true);
                break;
            }
            // Values outside the four road types hide every road object.
            default: {
                Highway.SetActive(false);
                FootPath.SetActive(false);
                Desert.SetActive(false);
                Hell.SetActive(false);
                break;
            }
        }
    }

    /// <summary>
    /// When there is no handler, as after ClearContext, the click is dropped.
    /// </summary>
    void OnSelectingPathItemIncidentButtonClick(GameObject go) {
        if (eventOnIncidentInfoButtonClick != null) {
            eventOnIncidentInfoButtonClick(Index);
        }
    }
    
    /// <summary>
    /// Sends the same Index as the incident button, so the caller can tell which slot was picked.
    /// </summary>
    void OnSelectingPathItemPathButtonClick(GameObject go) {
        if (eventOnPathButtonClick != null) {
            eventOnPathButtonClick(Index);
        }
    }
}
