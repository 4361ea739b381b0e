namespace Quaterex.ProjectM.Core
{
    /// <summary>
    /// Priorities of the client's own background work, on the TaskPriority scale.
    /// </summary>
    public enum WorkingPriority
    {
        LoadingRes = TaskPriority.Loading,
    }

    public static class WorkingPriorityExtension
    {
        public static int ToInt(this WorkingPriority priority)
        {
            return (int)priority;
        }
    }
}
