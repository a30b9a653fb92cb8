// Stand-in for Unity's main-thread synchronization: task continuations started inside a frame run in a later frame, on the frame loop.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace UnityEngine
{
    internal sealed class FrameTaskScheduler : TaskScheduler
    {
        private readonly List<Task> mQueue = new List<Task>();

        protected override void QueueTask(Task task)
        {
            lock (mQueue)
            {
                mQueue.Add(task);
            }
        }

        protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued)
        {
            return !taskWasPreviouslyQueued && TryExecuteTask(task);
        }

        protected override IEnumerable<Task> GetScheduledTasks()
        {
            lock (mQueue)
            {
                return mQueue.ToArray();
            }
        }

        // Runs the action with this scheduler as TaskScheduler.Current.
        public void Run(System.Action action)
        {
            new Task(action).RunSynchronously(this);
        }

        public void RunQueued()
        {
            Task[] queued;
            lock (mQueue)
            {
                queued = mQueue.ToArray();
                mQueue.Clear();
            }
            foreach (Task task in queued)
            {
                TryExecuteTask(task);
                if (task.IsFaulted)
                {
                    Debug.LogException(task.Exception.InnerException);
                }
            }
        }

        public void Clear()
        {
            lock (mQueue)
            {
                mQueue.Clear();
            }
        }
    }
}
