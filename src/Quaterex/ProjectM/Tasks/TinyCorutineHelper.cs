using System.Collections;
using System.Collections.Generic;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// Runs coroutines inside a task: each Tick moves every running coroutine one step, and a
    /// finished one is dropped. A coroutine started during a Tick makes its first step on the next.
    /// </summary>
    public class TinyCorutineHelper
    {
        private List<IEnumerator> _corutines = new List<IEnumerator>();

        public void StartCorutine(IEnumerator corutine)
        {
            _corutines.Add(corutine);
        }

        public void Tick()
        {
            if (_corutines.Count == 0)
            {
                return;
            }
            var running = new List<IEnumerator>(_corutines);
            foreach (IEnumerator corutine in running)
            {
                if (!corutine.MoveNext())
                {
                    _corutines.Remove(corutine);
                }
            }
        }
    }
}
