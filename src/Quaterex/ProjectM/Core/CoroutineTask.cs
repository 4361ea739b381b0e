using System.Collections;

namespace Quaterex.ProjectM.Core
{
    /// <summary>
    /// coroutine 任务虚基类
    /// </summary>
    public abstract class CoroutineTask : Task
    {
        public IEnumerator coroutine;

        //这里小心coroutine的GC问题
        protected abstract IEnumerator CoroutineMethod();

        public CoroutineTask (string name_,int priority_)
            : base (name_,priority_)
        {
        }

        /// <summary>
        /// The coroutine is created on the first tick, and the task goes on while MoveNext returns
        /// true; when it returns false the task stops.
        /// </summary>
        protected override bool OnTick()
        {
            if (coroutine == null)
            {
                coroutine = CoroutineMethod();
            }
            return coroutine.MoveNext ();
        }
    }
}
