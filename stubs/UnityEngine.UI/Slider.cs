// Stand-in for Unity's UI Slider: a value kept between minValue and maxValue; changes raise onValueChanged.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        private float mMinValue = 0f;
        private float mMaxValue = 1f;
        private float mValue = 0f;
        private SliderEvent mOnValueChanged = new SliderEvent();

        public float minValue
        {
            get { return mMinValue; }
            set
            {
                mMinValue = value;
                Set(mValue);
            }
        }

        public float maxValue
        {
            get { return mMaxValue; }
            set
            {
                mMaxValue = value;
                Set(mValue);
            }
        }

        public virtual float value
        {
            get { return mValue; }
            set { Set(value); }
        }

        private void Set(float aValue)
        {
            float clamped = Mathf.Clamp(aValue, mMinValue, mMaxValue);
            if (mValue == clamped)
            {
                return;
            }
            mValue = clamped;
            mOnValueChanged.Invoke(clamped);
        }
    }
}
