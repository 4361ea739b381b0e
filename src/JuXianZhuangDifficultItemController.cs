/*
 * One selectable level slot that shows a level's fight power and, when its challenge button is
 * clicked, hands the stored level info to a single handler.
 */
using System;
using UnityEngine;
using Quaterex.ProjectM.Protocol;

public class JuXianZhuangDifficultItemController : UIControllerBase
{
    [AutoBind]
    public UILabel FightPowerLabel;

    [AutoBind]
    public UIButton ChallengeButton;

    [HideInInspector]
    public event Action<ProJuxianzhuangLevelInfo> eventOnChallengeButtonClick;

    private ProJuxianzhuangLevelInfo _levelInfo;

    private void Awake()
    {
        UIEventListener.Get(ChallengeButton.gameObject).onClick += OnChallengeButtonClick;   
    }

    public override void ClearContext()
    {
        eventOnChallengeButtonClick = null;
    }

    public void SetLevelInfo(ProJuxianzhuangLevelInfo levelInfo)
    {
        _levelInfo = levelInfo;
        FightPowerLabel.text = levelInfo.FightPower.ToString();
    }

    public void SetLevelSpriteClickEvent(Action<ProJuxianzhuangLevelInfo> action)
    {
        // Resetting before adding keeps exactly one handler, so refilling the slot repeatedly does
        // not stack calls.
        eventOnChallengeButtonClick = null;
        eventOnChallengeButtonClick += action;
    }

    #region Event Fire Out

    void OnChallengeButtonClick(GameObject go)
    {
        if (eventOnChallengeButtonClick != null)
        {
            // Passes whatever SetLevelInfo stored last, or null if it was never called.
            eventOnChallengeButtonClick(_levelInfo);
        }
    }

    #endregion
}
