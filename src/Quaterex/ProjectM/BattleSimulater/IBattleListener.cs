/*
 * Declares the callbacks through which battle logic reports what happens in a fight: start and
 * end, actors entering, leaving and changing state, skill casts, process start, end and cancel,
 * and outcomes such as hits, heals, dodges, buf attach and detach, death and substitution. The
 * PvP, PvE, demo and user-guide listener interfaces all build on it. None of its 23 members has a
 * body, so every implementer must define each one, and a new member must be added to every
 * implementer.
 */
using Quaterex.ProjectM.BattleSimulater.Buf;
using Quaterex.ProjectM.BattleSimulater.FightActorNs;
using Quaterex.ProjectM.BattleSimulater.Process;
using Quaterex.ProjectM.BattleSimulater.Skill;
using Quaterex.ProjectM.Config;

namespace Quaterex.ProjectM.BattleSimulater
{
    /// <summary>
    /// 战斗表现层监听逻辑层事件
    /// </summary>
    public interface IBattleListener
    {
        //战斗过程
        void OnBattleStart();
        void OnBattleEnd();
        void OnFightActorEnter(FightActor actor);                       // 角色进入场景
        void OnFightActorLeave(FightActor actor);
        //状态变化
        void OnFightActorStateEnter(FightActor actor, FightActor.StateId stateId);
        void OnFightActorStateLeave(FightActor actor, FightActor.StateId stateId);
        void OnFightActorPassiveSkillActive(FightActor actor, FightBuf buf); //被动技能的buf激活
        //战斗行为
        void OnFightActorSkillCast(FightActor actor, ActiveSkill skill);
        void OnFightActorProcessStart(FightActor actor, ProcessBase process);
        void OnFightActorProcessEnd(FightActor actor, ProcessBase process);
        void OnFightActorProcessCancel(FightActor actor, ProcessBase process);
        //战斗结果
        void OnFightActorOnHit(FightActor srcActor, FightActor destActor, ActiveSkill skill, int damage, bool isCritical);
        /// <summary>
        /// Unlike OnFightActorOnHit, this has no actor parameter, only the buf and the damage.
        /// </summary>
        void OnFightActorOnHitByBuf(FightBuf buf, int damage);
        void OnFightActorOnHeal(FightActor srcActor, FightActor destActor, ActiveSkill skill, int heal);//v2
        void OnFightActorOnHealByBuf(FightActor destActor, FightBuf buf, int heal);//v2
        void OnFightActorOnDodge(FightActor srcActor, ProcessSource source); //v2
        void OnFightActorAttachBuf(FightActor fightActor, ActiveSkill skill, FightBuf buf); //v2
        void OnFightActorAttachBufByBuf(FightActor fightActor, FightBuf buf);//v2
        void OnFightActorDetachBuf(FightActor fightActor, ActiveSkill skill, FightBuf buf);//v2
        /// <summary>
        /// Takes only the buf, with neither actor nor skill, unlike the other detach callback.
        /// </summary>
        void OnFightActorDetachBufByTime(FightBuf buf);//v2
        void OnFightActorDead(FightActor fightActor);
        void OnBufAddSkillBallOnKill(ProfessionType collor, bool isTake, FightActor fightActor);

        void OnFightActorSubstitute(FightActor deadFightActor, FightActor substitutionFightActor); //替身伞 等角色替死用
    }
}
