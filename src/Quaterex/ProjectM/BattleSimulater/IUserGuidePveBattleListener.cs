/*
 * Adds tutorial hooks to the PvE callbacks: two take a UserGuidePveBattleScriptItem, and one
 * resets skill balls to a ProfessionType list. Listing IBattleListener again adds no members,
 * since IPveBattleListener already extends it.
 */
using System.Collections.Generic;
using Quaterex.ProjectM.Config;

namespace Quaterex.ProjectM.BattleSimulater
{
    /// <summary>
    /// Simulater - Notifier - IUserGuidePveBattleListener
    /// </summary>
    public interface IUserGuidePveBattleListener : IBattleListener, IPveBattleListener
    {
        void OnUserGuidePveBattleStartXiaoman(UserGuidePveBattleScriptItem userGuide);
        void OnUserGuidePveBattleUserGuideStart(UserGuidePveBattleScriptItem userGuide);
        void OnUserGuidePveBattleResetSkillBall(List<ProfessionType> skillBallList);
    }
}
