/*
 * Returns the ProcessData for a given animation name and FightProcessType.
 */
using Quaterex.ProjectM.Config;

namespace Quaterex.ProjectM.BattleSimulater.Process
{
    /// <summary>
    /// Simulater - Process - IProcessDataLoader
    /// </summary>
    public interface IProcessDataLoader
    {
        ProcessData GetProcessData(string animationName, FightProcessType processType);
    }
}
