// Stand-in for Unity's player loop: the host steps frames at a fixed 1/30 s; objects, starts, destroys and posted work live here.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class StubRuntime
    {
        private static readonly List<GameObject> sObjects = new List<GameObject>();
        private static readonly List<Behaviour> sPendingStarts = new List<Behaviour>();
        private static readonly List<KeyValuePair<Object, float>> sPendingDestroys = new List<KeyValuePair<Object, float>>();
        private static List<Action> sPosted = new List<Action>();
        internal static bool sInEndOfFrame;

        public const float FrameTime = 1f / 30f;

        public static event Action BeforeUpdate;

        public static Func<string, bool> SceneBuilder { get; set; }

        public static void Post(Action action)
        {
            sPosted.Add(action);
        }

        private static readonly FrameTaskScheduler sScheduler = new FrameTaskScheduler();

        // The frame loop's scheduler: Unity's main thread, for continuations that must run there.
        internal static System.Threading.Tasks.TaskScheduler MainThread
        {
            get { return sScheduler; }
        }

        public static void Step()
        {
            sScheduler.Run(StepFrame);
        }

        /// <summary>
        /// No FixedUpdate, physics or OnGUI step runs in this frame, unlike Unity's player loop.
        /// </summary>
        private static void StepFrame()
        {
            Time.Advance(FrameTime);
            Input.NextFrame();

            List<Action> posted = sPosted;
            sPosted = new List<Action>();
            foreach (Action a in posted)
            {
                Guard(a);
            }
            Guard(sScheduler.RunQueued);

            foreach (Behaviour b in sPendingStarts.ToArray())
            {
                if (b.mDestroyed)
                {
                    sPendingStarts.Remove(b);
                }
                else if (b.isActiveAndEnabled && !b.mStarted)
                {
                    sPendingStarts.Remove(b);
                    b.mStarted = true;
                    Lifecycle.Call(b, "Start");
                }
            }

            // Like the tweens' and touches' own Update: after this frame's Starts.
            if (BeforeUpdate != null)
            {
                Guard(BeforeUpdate);
            }
            Behaviour[] running = Running();
            CallAll(running, "Update");
            Coroutines.Resume(false);
            Invokes.RunDue();
            foreach (Animator a in running.OfType<Animator>())
            {
                if (a.isActiveAndEnabled)
                {
                    a.Advance(Time.deltaTime);
                }
            }
            CallAll(Running(), "LateUpdate");

            // End-of-frame coroutines resume right after LateUpdate with nothing rendered in
            // between, whereas Unity resumes them only after the frame has been rendered.
            sInEndOfFrame = true;
            Coroutines.Resume(true);
            sInEndOfFrame = false;

            // Pending destroys happen after the end-of-frame coroutines, so those coroutines still
            // see the objects. Unity destroys objects after the Update loop and before rendering,
            // which is ahead of those coroutines.
            foreach (KeyValuePair<Object, float> d in sPendingDestroys.ToArray())
            {
                if (Time.time >= d.Value - 1e-5f)
                {
                    sPendingDestroys.Remove(d);
                    DestroyNow(d.Key);
                }
            }
        }

        public static void RunSeconds(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-3);
            for (int i = 0; i < frames; i++)
            {
                Step();
            }
        }

        public static void Reset()
        {
            foreach (GameObject go in sObjects.ToArray())
            {
                if (go.transform.mParent == null)
                {
                    Lifecycle.DestroyGameObject(go);
                }
            }
            sObjects.Clear();
            sPendingStarts.Clear();
            sPendingDestroys.Clear();
            sPosted.Clear();
            sScheduler.Clear();
            Coroutines.Clear();
            Invokes.Clear();
            Time.ResetTime();
            Input.ResetInput();
        }

        // Enabled, started behaviours on active objects, in creation order.
        private static Behaviour[] Running()
        {
            List<Behaviour> list = new List<Behaviour>();
            foreach (GameObject go in sObjects.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.mComponents)
                {
                    Behaviour b = c as Behaviour;
                    if (b != null && b.mEnabled && b.mAwoken && !b.mDestroyed && (b.mStarted || !(b is MonoBehaviour)))
                    {
                        list.Add(b);
                    }
                }
            }
            return list.ToArray();
        }

        private static void CallAll(Behaviour[] list, string method)
        {
            foreach (Behaviour b in list)
            {
                if (b is MonoBehaviour && b.isActiveAndEnabled && Lifecycle.Has(b, method))
                {
                    Lifecycle.Call(b, method);
                }
            }
        }

        private static void Guard(Action a)
        {
            try
            {
                a();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        // A single scene load: every root object that is not DontDestroyOnLoad goes.
        internal static void DestroySceneObjects()
        {
            foreach (GameObject go in sObjects.ToArray())
            {
                if (go.transform.mParent == null && !go.mDontDestroyOnLoad)
                {
                    Lifecycle.DestroyGameObject(go);
                }
            }
        }

        internal static void Register(GameObject go)
        {
            sObjects.Add(go);
        }

        internal static void Unregister(GameObject go)
        {
            sObjects.Remove(go);
        }

        internal static GameObject[] AllGameObjects()
        {
            return sObjects.ToArray();
        }

        internal static void QueueStart(Behaviour b)
        {
            if (!sPendingStarts.Contains(b))
            {
                sPendingStarts.Add(b);
            }
        }

        internal static void QueueDestroy(Object obj, float delay)
        {
            sPendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.mDestroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            Component c = obj as Component;
            if (go != null)
            {
                Lifecycle.DestroyGameObject(go);
            }
            else if (c is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (c != null)
            {
                Lifecycle.DestroyComponent(c, c.gameObject.activeInHierarchy);
                c.gameObject.mComponents.Remove(c);
            }
            else
            {
                obj.mDestroyed = true;
            }
        }
    }
}
