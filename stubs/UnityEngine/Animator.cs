// Stand-in for UnityEngine.Animator: keeps the parameters; the host describes the clips (AddClip, AddClipEvent), which
// start on Play or on the parameter that names them, advance with the frames and raise their events with SendMessage.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public sealed class Animator : Behaviour
    {
        private class Clip
        {
            public string Name;
            public float Length;
            public bool Loop;
            public string Next;
            public readonly List<ClipEvent> Events = new List<ClipEvent>();
        }

        private class ClipEvent
        {
            public float Time;
            public string Function;
            public object Parameter;
        }

        private Dictionary<string, Clip> mClips = new Dictionary<string, Clip>();
        private Dictionary<string, object> mParams = new Dictionary<string, object>();
        private Clip mCurrent;
        private float mTime;
        private float mTotalTime;
        private bool mEnded;

        public float speed { get; set; } = 1f;

        // Host API

        public void AddClip(string name, float length, bool loop, string next = null)
        {
            mClips[name] = new Clip { Name = name, Length = length, Loop = loop, Next = next };
        }

        public void AddClipEvent(string clip, float time, string function, object parameter = null)
        {
            Clip c;
            if (!mClips.TryGetValue(clip, out c))
            {
                c = new Clip { Name = clip, Length = time, Loop = false };
                mClips[clip] = c;
            }
            c.Events.Add(new ClipEvent { Time = time, Function = function, Parameter = parameter });
        }

        // Parameters

        public void SetTrigger(string name)
        {
            // The trigger starts a clip of the same name at once, with no transition, and is then
            // cleared. With no such clip it stays set. Unity follows the controller's transitions
            // instead.
            mParams[name] = true;
            if (TryStart(name))
            {
                mParams[name] = false;
            }
        }

        public void SetBool(string name, bool value)
        {
            bool changed = GetBool(name) != value;
            mParams[name] = value;
            if (changed)
            {
                if (value)
                {
                    // Turned on, a bool starts the clip named after it or 'name=true'; turned off,
                    // it starts the clip 'name=false'.
                    TryStart(name, name + "=true");
                }
                else
                {
                    TryStart(name + "=false");
                }
            }
        }

        public bool GetBool(string name)
        {
            object v;
            return mParams.TryGetValue(name, out v) && v is bool && (bool)v;
        }

        public void SetInteger(string name, int value)
        {
            bool changed = GetInteger(name) != value;
            mParams[name] = value;
            if (changed)
            {
                // A changed integer starts the clip 'name=value' in invariant digits, such as
                // 'Level=3'. Failing that, it starts the clip named after the parameter.
                TryStart(name + "=" + value.ToString(CultureInfo.InvariantCulture), name);
            }
        }

        public int GetInteger(string name)
        {
            object v;
            return mParams.TryGetValue(name, out v) && v is int ? (int)v : 0;
        }

        public void SetFloat(string name, float value)
        {
            // Only stored: no clip reacts to floats.
            mParams[name] = value;
        }

        public void Play(string stateName)
        {
            Play(stateName, -1, 0f);
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            Clip c;
            if (mClips.TryGetValue(stateName, out c))
            {
                Start(c);
                mTime = c.Length * Mathf.Max(0f, normalizedTime);
            }
            else
            {
                // An unknown state leaves an ended, empty clip without a warning; Unity logs that
                // the state could not be found.
                mCurrent = new Clip { Name = stateName, Length = 0f };
                mTime = 0f;
                mTotalTime = 0f;
                mEnded = true;
            }
        }

        private bool TryStart(params string[] names)
        {
            foreach (string n in names)
            {
                Clip c;
                if (mClips.TryGetValue(n, out c))
                {
                    Start(c);
                    return true;
                }
            }
            return false;
        }

        private void Start(Clip c)
        {
            mCurrent = c;
            mTime = 0f;
            mTotalTime = 0f;
            mEnded = false;
        }

        // Called by StubRuntime each frame while enabled and active: events in [time, time + delta) are raised,
        // and at the end of a clip the events at its length too.
        internal void Advance(float deltaTime)
        {
            Clip c = mCurrent;
            if (c == null || mEnded)
            {
                return;
            }
            float remaining = deltaTime * speed;
            mTotalTime += remaining;
            int guard = 0;
            while (guard++ < 1000)
            {
                float end = mTime + remaining;
                bool reachesEnd = end >= c.Length;
                foreach (ClipEvent e in c.Events.ToArray())
                {
                    if (e.Time >= mTime && (e.Time < end || (reachesEnd && e.Time <= c.Length)))
                    {
                        RaiseEvent(e.Function, e.Parameter);
                        if (mCurrent != c || mDestroyed || !isActiveAndEnabled)
                        {
                            return;
                        }
                    }
                }
                if (!reachesEnd)
                {
                    mTime = end;
                    return;
                }
                remaining = end - c.Length;
                Clip next;
                if (c.Loop && c.Length > 0f)
                {
                    mTime = 0f;
                }
                else if (c.Next != null && mClips.TryGetValue(c.Next, out next))
                {
                    Start(next);
                    c = next;
                }
                else
                {
                    mTime = c.Length;
                    mEnded = true;
                    return;
                }
            }
        }

        private void RaiseEvent(string function, object parameter)
        {
            if (parameter == null)
            {
                gameObject.SendMessage(function);
            }
            else
            {
                gameObject.SendMessage(function, parameter);
            }
        }
    }
}
