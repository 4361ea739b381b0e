/*
 * Callback contract a process reports to: start, numbered events tagged with a ProcessEventType
 * and an int index, end, and cancel. IBattleListener mirrors start, end and cancel with an actor
 * attached, but has no per-event callback.
 */
namespace Quaterex.ProjectM.BattleSimulater.Process
{
    /// <summary>
    /// Process过程源，监听process的过程
    ///
    /// 1.简化Process对外接口，Process不应该暴漏对外接口
    /// </summary>
    public interface ProcessSource
    {
        void OnProcessStart(ProcessBase process);
        void OnProcessEvent(ProcessBase process, ProcessEventType eventType, int index);
        void OnProcessEnd(ProcessBase process);
        void OnProcessCancel(ProcessBase process);
    }
}
