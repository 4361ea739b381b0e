/*
 * Extends the base battle callbacks with PvE events. These cover skill balls granted at battle
 * start, monsters about to enter, wave start, end and start-delay end, and team skill-ball
 * spending. They also cover a random ball that starts, ends, changes color and disappears, and
 * drops at wave end. Wave callbacks take an int index, and OnPveWaveStart also passes the
 * ConfBattleWaveInfo for that wave.
 */
using System.Collections.Generic;
using Quaterex.ProjectM.BattleSimulater.FightActorNs;
using Quaterex.ProjectM.Config;

namespace Quaterex.ProjectM.BattleSimulater
{
    /// <summary>
    /// Simulater - Notifier - IPveBattleListener
    /// </summary>
    public interface IPveBattleListener : IBattleListener
    {
       void OnPveTakeSkillBallOnBattleStart(List<ProfessionType> skillBallRandomRecord, int skillBallTakeCount);
       void OnPveMonsterPreEnterBattle(int startLine);
       void OnPveWaveStart(int index, ConfBattleWaveInfo confWaveInfo);
       void OnPveWaveEnd(int index);
       /// <summary>
       /// Takes the same pair as OnPveTakeSkillBallOnBattleStart: the rolled ProfessionType list
       /// and a take count.
       /// </summary>
       void OnPveWaveStartDelayEnd(List<ProfessionType> skillBallRandomRecord, int skillBallTakeCount);
       void OnPveDecreaseTeamSkillBall(ProfessionType professionType, int cost);
       void OnRandomBallStart();
       void OnRandomBallEnd(ProfessionType endColor, bool isFullBallCapacity);
       void OnRandomBallDisappear();
       void OnRandomBallChangeColor(ProfessionType newColor);
       void OnWaveEndDropItem(MonsterFightActor deadActor, bool isBossDrop);
    }
}
