using System.Collections.Generic;

namespace Quaterex.ProjectM.Core
{
    /// <summary>
    /// Holds the started tasks and ticks the running ones each frame, lower priority value first.
    /// </summary>
    public class TaskManager
    {
        private static TaskManager _instance;
        public static TaskManager instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new TaskManager();
                }
                return _instance;
            }
        }

        private List<Task> _tasks = new List<Task>();

        internal void AddTask(Task task)
        {
            // Stable insert: after every task of the same or lower priority value.
            int i = 0;
            while (i < _tasks.Count && _tasks[i].priority <= task.priority)
            {
                i++;
            }
            _tasks.Insert(i, task);
        }

        internal void RemoveTask(Task task)
        {
            _tasks.Remove(task);
        }

        public Task FindTask(string name)
        {
            return _tasks.Find(t => t.name == name);
        }

        public void Tick()
        {
            // A tick may start or stop tasks, so it walks a copy.
            var tasks = _tasks.ToArray();
            foreach (var task in tasks)
            {
                task.Tick();
            }
        }

        public void Destroy()
        {
            var tasks = _tasks.ToArray();
            foreach (var task in tasks)
            {
                task.Stop();
            }
            _tasks.Clear();
        }
    }
}
