/*
 * Controls the result screen shown after a replayed PVP battle. SetBattleResult shows either the
 * win group or the fail group. The battle-team, confirm and replay buttons each forward their
 * clicks through a parameterless event. Listeners are attached in Awake, and ClearContext drops
 * the handlers of all three events.
 */
using System;
using UnityEngine;

class PvpBattleReplayResultUIController : UIControllerBase
{
    [AutoBind("FailGroup")]
    public GameObject failGroupObj;

    [AutoBind("WinGroup")]
    public GameObject winGroupObj;

    [AutoBind("ButtonBattleTeam")]
    public UIButton buttonBattleTeam;

    [AutoBind("ButtonConfirm")]
    public UIButton buttonConfirm;

    [AutoBind("ButtonReplay")]
    public UIButton buttonReplay;

    [HideInInspector]
    public event Action eventOnButtonBattleTeamClick;

    [HideInInspector]
    public event Action eventOnButtonConfirmClick;

    [HideInInspector]
    public event Action eventOnButtonReplayClick;

    void Awake()
    {
        UIEventListener.Get(buttonBattleTeam.gameObject).onClick += OnButtonBattleTeamClick;
        UIEventListener.Get(buttonConfirm.gameObject).onClick += OnButtonConfirmClick;
        UIEventListener.Get(buttonReplay.gameObject).onClick += OnButtonReplayClick;
    }

    public override void ClearContext()
    {
        eventOnButtonReplayClick = null;
        eventOnButtonConfirmClick = null;
        eventOnButtonBattleTeamClick = null;
    }

    public void SetBattleResult(bool win)
    {
        // Picking both objects from one flag keeps exactly one group visible: win true shows
        // winGroupObj and hides failGroupObj, and false does the reverse.
        GameObject showGo = win ? winGroupObj : failGroupObj;
        GameObject hideGo = win ? failGroupObj : winGroupObj;

        showGo.SetActive(true);
        hideGo.SetActive(false);
    }

    void OnButtonBattleTeamClick(GameObject go)
    {
        // Each forwarder checks for a subscriber first, because invoking an event that has no
        // handlers throws a NullReferenceException.
        if (eventOnButtonBattleTeamClick != null)
            eventOnButtonBattleTeamClick();
    }

    void OnButtonConfirmClick(GameObject go)
    {
        if (eventOnButtonConfirmClick != null)
            eventOnButtonConfirmClick();
    }

    void OnButtonReplayClick(GameObject go)
    {
        if (eventOnButtonReplayClick != null)
            eventOnButtonReplayClick();
    }
}
