// Stand-in internals for Unity's coroutine scheduler: runs IEnumerator steps as frames pass and their yields allow.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Coroutines
    {
        private static readonly List<Coroutine> sAll = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                return null;
            }
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine();
            c.mOwner = owner;
            c.mRoutine = routine;
            c.mMethodName = methodName;
            sAll.Add(c);
            Run(c);
            return c;
        }

        internal static void Stop(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (Coroutine c in sAll.ToArray())
            {
                if (c.mOwner == (object)owner && match(c))
                {
                    Finish(c);
                }
            }
        }

        internal static void Clear()
        {
            sAll.Clear();
        }

        private static void Finish(Coroutine c)
        {
            c.mDone = true;
            sAll.Remove(c);
        }

        private static void Run(Coroutine c)
        {
            bool more;
            try
            {
                more = c.mRoutine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more || c.mDone)
            {
                Finish(c);
                return;
            }
            object y = c.mRoutine.Current;
            c.mWait = y;
            c.mWaitFrame = Time.frameCount;
            c.mEndOfFrame = y is WaitForEndOfFrame;
            if (c.mEndOfFrame && StubRuntime.sInEndOfFrame)
            {
                c.mWaitFrame = Time.frameCount + 1;
            }
            if (y is WaitForSeconds)
            {
                c.mResumeTime = Time.time + ((WaitForSeconds)y).mSeconds;
            }
            else if (y is IEnumerator && !(y is CustomYieldInstruction))
            {
                c.mWait = Start(c.mOwner, (IEnumerator)y, null);
            }
        }

        private static bool Ready(Coroutine c, bool endOfFrame)
        {
            if (c.mEndOfFrame)
            {
                return endOfFrame && Time.frameCount >= c.mWaitFrame;
            }
            if (endOfFrame || Time.frameCount <= c.mWaitFrame)
            {
                return false;
            }
            object y = c.mWait;
            if (y is WaitForSeconds)
            {
                return Time.time >= c.mResumeTime - 1e-5f;
            }
            if (y is CustomYieldInstruction)
            {
                try
                {
                    return !((CustomYieldInstruction)y).keepWaiting;
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    return false;
                }
            }
            if (y is Coroutine)
            {
                return ((Coroutine)y).mDone;
            }
            if (y is AsyncOperation)
            {
                return ((AsyncOperation)y).isDone;
            }
            // Any other yield value, including WaitForFixedUpdate, resumes in the next frame's
            // Update phase here, while Unity resumes WaitForFixedUpdate after the next physics
            // step.
            return true;
        }

        // Resumes every coroutine whose yield is over (Update phase or end of frame phase).
        internal static void Resume(bool endOfFrame)
        {
            foreach (Coroutine c in sAll.ToArray())
            {
                if (!c.mDone && Ready(c, endOfFrame))
                {
                    Run(c);
                }
            }
        }
    }
}
