/*
 * Names the player input commands in battle. Members take implicit values 0 to 6 in declaration
 * order, so inserting one mid-list shifts every later value.
 */
using UnityEngine;

namespace Quaterex.ProjectM.BattleSimulater
{
    /// <summary>
    /// 玩家输入命令类型
    ///
    /// 如果扩展，此类型可重置为正常类型，非战斗中的，可归纳到另一个INPUT类型
    /// </summary>
    public enum PlayerInputCmdType
    {
        WaveStartDelayStop,
        ActorMove2Grid,
        ActorMove2Location,
        ActorAttack,
        ActorCastSkill,
        PickUpFlySkillBall,
        ChangeAutoFightState,
    }
}
