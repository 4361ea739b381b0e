using UnityEngine;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;

/// <summary>
/// A formation slot with a grid position, a reinforcement flag and index, and a lock that refuses
/// drops. The lock is checked in the card's drop handler.
/// </summary>
public class BattleTeamFormationSlotController : UIControllerBase
{
    /// <summary>
    /// 战斗站位X
    /// </summary>
    public int BattleSlotIndex_X;
    /// <summary>
    /// 战斗站位Y
    /// </summary>
    public int BattleSlotIndex_Y;
    /// <summary>
    /// 是否属于增援阶段
    /// </summary>
    public bool IsInReinforcement;


    /// <summary>
    /// 增援位置
    /// </summary>
    public int reinforceIndex;
    /// <summary>
    /// 是否锁住，不允许放卡
    /// </summary>
    [HideInInspector]
    public bool IsLock = false;

    [AutoBind]
    public UISprite Lock;

    /// <summary>
    /// 设置是否锁住，不允许放卡
    /// </summary>
    /// <param name="value"></param>
    public void SetLock(bool value)
    {
        Debug.Log("BattleTeamFormationSlotController::SetLock" + value.ToString());

        IsLock = value;
        if (Lock != null)
            Lock.gameObject.SetActive(IsLock);
    }

    public override void ClearContext()
    {

    }

}
