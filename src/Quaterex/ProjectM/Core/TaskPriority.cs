/*
 * Names five task priority levels with fixed values, Network 0 through Loading 4.
 */
namespace Quaterex.ProjectM.Core
{
    public enum TaskPriority
    {
        Network = 0,
        Input = 1,
        UI = 2,
        Scene = 3,
        Loading = 4
    }
}
