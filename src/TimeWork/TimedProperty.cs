using System;
using UnityEngine;
using UnityEngine.Events;
using CodeStage.AntiCheat.ObscuredTypes;

namespace TimeWork
{
    /// <summary>
    /// A value that climbs one level per interval until it reaches its maximum, on the GlobalTimer
    /// clock. With saving on, the level, the start of the running interval and the interval are
    /// kept in ObscuredPrefs under the id ("TIME", "LEVEL", "DURATION"), so a timer with the same
    /// id resumes on the next run until ClearTimerIds removes them.
    /// </summary>
    public class TimedProperty
    {
        #region Private Variables
        private long mInterval;
        private int mMaxLevel;
        private int mLevel;
        private long mStartTime;
        private bool mSave;
        #endregion

        #region Public Variables
        public string _id;

        /// <summary>
        /// Raised with the new level: once from Init (the start), then on every change.
        /// </summary>
        public event UnityAction<int> ValueChanged;
        #endregion

        #region Properties
        public int Currentvalue
        {
            get { return mLevel; }
        }
        #endregion

        /// <summary>
        /// aStartFull starts a new timer at its maximum (idle until DecreaseLevel), otherwise at 0
        /// with the first interval running.
        /// </summary>
        public void Init(string aId, long aInterval, int aMaxLevel, bool aStartFull, bool aSave)
        {
            _id = aId;
            mInterval = aInterval;
            mMaxLevel = aMaxLevel;
            mSave = aSave;

            if (mSave && ObscuredPrefs.HasKey(_id + "TIME") && ObscuredPrefs.HasKey(_id + "LEVEL") && ObscuredPrefs.HasKey(_id + "DURATION"))
            {
                long.TryParse(ObscuredPrefs.GetString(_id + "TIME"), out mStartTime);
                int.TryParse(ObscuredPrefs.GetString(_id + "LEVEL"), out mLevel);
                long.TryParse(ObscuredPrefs.GetString(_id + "DURATION"), out mInterval);
            }
            else
            {
                mLevel = aStartFull ? mMaxLevel : 0;
                mStartTime = GlobalTimer.Instance.GetRunningTime();
                Save();
            }

            GlobalTimer.Instance.RegisterProperty(this);
            RaiseValueChanged();
            // Levels gained while the game was closed are applied at once.
            Tick();
        }

        public void Tick()
        {
            if (mLevel >= mMaxLevel)
            {
                return;
            }
            long lNow = GlobalTimer.Instance.GetRunningTime();
            bool lChanged = false;
            while (mLevel < mMaxLevel && lNow - mStartTime >= mInterval)
            {
                mLevel++;
                mStartTime += mInterval;
                lChanged = true;
            }
            if (lChanged)
            {
                Save();
                RaiseValueChanged();
            }
        }

        public bool IsRunning()
        {
            return mLevel < mMaxLevel;
        }

        /// <summary>
        /// Adds levels without waiting, up to the maximum, and returns the new level.
        /// </summary>
        public int IncreaseLevel(int aLevels)
        {
            int lLevel = Mathf.Min(mMaxLevel, mLevel + aLevels);
            if (lLevel != mLevel)
            {
                mLevel = lLevel;
                Save();
                RaiseValueChanged();
            }
            return mLevel;
        }

        /// <summary>
        /// Takes one level; from the maximum this starts a new interval now.
        /// </summary>
        public void DecreaseLevel()
        {
            if (mLevel <= 0)
            {
                return;
            }
            if (mLevel >= mMaxLevel)
            {
                mStartTime = GlobalTimer.Instance.GetRunningTime();
            }
            mLevel--;
            Save();
            RaiseValueChanged();
        }

        public void SetMax()
        {
            mLevel = mMaxLevel;
            Save();
            RaiseValueChanged();
        }

        public long GetStartTime()
        {
            return mStartTime;
        }

        /// <summary>
        /// Seconds until the next level, 0 at the maximum.
        /// </summary>
        public long GetRemainingTimeInSeconds()
        {
            if (mLevel >= mMaxLevel)
            {
                return 0;
            }
            return Math.Max(0, mStartTime + mInterval - GlobalTimer.Instance.GetRunningTime());
        }

        public long TimeToMaxInSeconds()
        {
            if (mLevel >= mMaxLevel)
            {
                return 0;
            }
            return GetRemainingTimeInSeconds() + (mMaxLevel - mLevel - 1) * mInterval;
        }

        public string GetFormattedRemaningTime()
        {
            return GameUtility.GetFormattedTime((int)GetRemainingTimeInSeconds());
        }

        /// <summary>
        /// Forgets the saved state, so the next timer with this id starts fresh.
        /// </summary>
        public void ClearTimerIds()
        {
            ObscuredPrefs.DeleteKey(_id + "TIME");
            ObscuredPrefs.DeleteKey(_id + "LEVEL");
            ObscuredPrefs.DeleteKey(_id + "DURATION");
        }

        private void Save()
        {
            if (!mSave)
            {
                return;
            }
            ObscuredPrefs.SetString(_id + "TIME", mStartTime.ToString());
            ObscuredPrefs.SetString(_id + "LEVEL", mLevel.ToString());
            ObscuredPrefs.SetString(_id + "DURATION", mInterval.ToString());
        }

        private void RaiseValueChanged()
        {
            if (ValueChanged != null)
            {
                ValueChanged(mLevel);
            }
        }
    }
}
