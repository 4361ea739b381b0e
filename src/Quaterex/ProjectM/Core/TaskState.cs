/*
 * Names four task states with fixed values, starting from Init at zero.
 */
namespace Quaterex.ProjectM.Core
{
    public enum TaskState
    {
        Init = 0,

        Running = 1,
        Paused = 2,
        Stopped = 3
    }
}
