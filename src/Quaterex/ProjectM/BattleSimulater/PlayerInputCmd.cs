using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.BattleSimulater.FightActorNs;
using Quaterex.ProjectM.BattleSimulater.Skill;

namespace Quaterex.ProjectM.BattleSimulater
{
    /// <summary>
    /// 用户输入指令
    /// </summary>
    public class PlayerInputCmd
    {
        public PlayerInputCmdType CmdType;
        /// <summary>
        /// Id of the issuing actor, the same ushort type as the actor id passed to the fight actor
        /// constructor.
        /// </summary>
        public ushort SrcActor;
        /// <summary>
        /// 输入的时间, 方便判断重新操作的合法性
        /// </summary>
        public int InputTime;
        /// <summary>
        /// Deprecated 目标格子索引
        /// </summary>
        public Vector2D DestGridIndex;
        /// <summary>
        /// 目标位置, 主要用于部署, 魔冲, 横移的目的地
        /// </summary>
        public Vector2D DestLocation;
        /// <summary>
        /// 对应技能配置表中的ID
        /// 发送主动技能时可能的值
        /// 发送购买战局时可能的值
        /// </summary>
        public ushort Param;
    }
}
