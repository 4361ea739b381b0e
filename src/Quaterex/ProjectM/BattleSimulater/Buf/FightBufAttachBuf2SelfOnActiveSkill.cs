/*
 * Buff type that inherits all its behaviour, including the ParamList checks and GetBufIdWithRate,
 * from FightBufAttachBuf2TargetOnActiveSkill and differs only in type.
 */
using Quaterex.ProjectM.Config;

namespace Quaterex.ProjectM.BattleSimulater.Buf
{
    // 当角色　释放技能 时，给自己附加Buf
    internal class FightBufAttachBuf2SelfOnActiveSkill : FightBufAttachBuf2TargetOnActiveSkill
    {
        public FightBufAttachBuf2SelfOnActiveSkill(ConfBufInfo confBufInfo, ulong instanceId, bool canBeRemove = true)
            : base(confBufInfo, instanceId, canBeRemove)
        {

        }
    }
}
