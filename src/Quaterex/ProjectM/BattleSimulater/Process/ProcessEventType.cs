/*
 * Events raised inside a process, numbered from 1, so the default value 0 names no member.
 */
namespace Quaterex.ProjectM.BattleSimulater.Process
{
    /// <summary>
    /// Process过程事件类型
    /// </summary>
    public enum ProcessEventType
    {
        OnHit = 1,
        OnNext = 2,
        OnEnd = 3,
    }
}
