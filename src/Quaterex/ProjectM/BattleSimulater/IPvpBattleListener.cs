/*
 * Adds PvP callbacks for fight start, a notice before and the result of an actor taking a skill
 * ball, and skill-ball spending by actor and cost.
 */
using Quaterex.ProjectM.BattleSimulater.FightActorNs;

namespace Quaterex.ProjectM.BattleSimulater
{
    /// <summary>
    /// Simulater - Notifier - IPvpBattleListener
    /// </summary>
    public interface IPvpBattleListener : IBattleListener
    {
        void OnPvpFightStart();
        void OnPvpFightActorTakeSkillBallPreNtf(FightActor actor);
        void OnPvpFightActorTakeSkillBall(bool taken, FightActor actor);
        void OnPvpDecreaseSkillBall(FightActor actor, int cost);
    }
}
