/*
 * Buff type with the same buff id, chance and GetBufIdWithRate roll as
 * FightBufAttachBuf2TargetOnActiveSkill; only its type sets it apart.
 */
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;

namespace Quaterex.ProjectM.BattleSimulater.Buf
{
    // 当角色　该角色附加了幸运一击的Buff时，当该角色产生暴击伤害时　给目标附加Buf
    internal class FightBufAttachBuf2TargetOnCritcalAttack : FightBufAttachBuf2TargetOnActiveSkill
    {
        public FightBufAttachBuf2TargetOnCritcalAttack(ConfBufInfo confBufInfo, ulong instanceId, bool canBeRemove = true)
            : base(confBufInfo, instanceId, canBeRemove)
        {

        }
    }
}
