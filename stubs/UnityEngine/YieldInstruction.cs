// Stand-in for Unity's yield instructions (YieldInstruction, Coroutine, WaitForSeconds, WaitUntil, ...), read by the coroutine scheduler.
using System;
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour mOwner;
        internal IEnumerator mRoutine;
        internal string mMethodName;
        internal object mWait;
        internal int mWaitFrame;
        internal float mResumeTime;
        internal bool mEndOfFrame;
        internal bool mDone;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float mSeconds;

        public WaitForSeconds(float seconds)
        {
            mSeconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> mPredicate;

        public WaitUntil(Func<bool> predicate)
        {
            mPredicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return !mPredicate(); }
        }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> mPredicate;

        public WaitWhile(Func<bool> predicate)
        {
            mPredicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return mPredicate(); }
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool mDone;
        /// <summary>
        /// Kept internal here, whereas Unity exposes progress and priority as public properties.
        /// </summary>
        internal float mProgress;

        public bool isDone
        {
            get { return mDone; }
        }

        public bool allowSceneActivation { get; set; } = true;

        /// <summary>
        /// A handler added after Complete has run is never called in this stub, whereas Unity calls
        /// such a handler right away.
        /// </summary>
        public event Action<AsyncOperation> completed;

        internal void Complete()
        {
            mDone = true;
            if (completed != null)
            {
                completed(this);
            }
        }
    }
}
