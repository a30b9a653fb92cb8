using System;
using System.Collections.Generic;
using UnityEngine;

namespace TimeWork
{
    /// <summary>
    /// The clock of every TimedProperty: epoch seconds taken from the device clock when the timer
    /// starts, then advanced by the frames. Registered properties are ticked once per frame.
    /// </summary>
    public class GlobalTimer : MonoBehaviour
    {
        static GlobalTimer sInstance;

        public static GlobalTimer Instance
        {
            get
            {
                // Made on first use when the scene has none, and kept across scene loads.
                if (sInstance == null)
                {
                    sInstance = FindObjectOfType<GlobalTimer>();
                    if (sInstance == null)
                    {
                        GameObject lObject = new GameObject("GlobalTimer");
                        sInstance = lObject.AddComponent<GlobalTimer>();
                    }
                    DontDestroyOnLoad(sInstance.gameObject);
                }
                return sInstance;
            }
        }

        private long mStartEpoch;
        private float mStartRealtime;
        private List<TimedProperty> mProperties = new List<TimedProperty>();

        void Awake()
        {
            if (sInstance == null)
            {
                sInstance = this;
            }
            mStartEpoch = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
            mStartRealtime = Time.realtimeSinceStartup;
        }

        void Update()
        {
            // A copy, because a property may be unregistered by its own ValueChanged handler.
            List<TimedProperty> lProperties = new List<TimedProperty>(mProperties);
            for (int i = 0; i < lProperties.Count; i++)
            {
                if (mProperties.Contains(lProperties[i]))
                {
                    lProperties[i].Tick();
                }
            }
        }

        /// <summary>
        /// Current time in epoch seconds, the unit of the server times (CURRENT_TIME, DEACTIVE_TIME).
        /// </summary>
        public long GetRunningTime()
        {
            return mStartEpoch + (long)(Time.realtimeSinceStartup - mStartRealtime);
        }

        public void RegisterProperty(TimedProperty aProperty)
        {
            if (!mProperties.Contains(aProperty))
            {
                mProperties.Add(aProperty);
            }
        }

        public void UnRegisterProperty(TimedProperty aProperty)
        {
            mProperties.Remove(aProperty);
        }
    }
}
