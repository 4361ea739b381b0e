/*
 * Adds a storyboard start by int id and a fadeout on top of the PvP and base battle callbacks.
 */
namespace Quaterex.ProjectM.BattleSimulater
{
    /// <summary>
    /// Simulater - Notifier - DemoPvpBattleListener
    /// </summary>
    public interface IDemoPvpBattleListener : IBattleListener, IPvpBattleListener
    {
        void OnDemoPvpBattleStartStroyBoard(int stroyBoardId);
        void OnDemoPvpBattleFadeout();
    }
}
