// Stand-in for Unity's UI Dropdown: a list of options and the chosen index; choosing raises onValueChanged.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            public string text;

            public OptionData(string text)
            {
                this.text = text;
            }
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int>
        {
        }

        private List<OptionData> mOptions = new List<OptionData>();
        private int mValue;
        private DropdownEvent mOnValueChanged = new DropdownEvent();

        public Text captionText;

        public DropdownEvent onValueChanged
        {
            get { return mOnValueChanged; }
            set { mOnValueChanged = value; }
        }

        // As in play mode: ignored when unchanged or when there are no options, clamped to the options.
        public int value
        {
            get { return mValue; }
            set
            {
                if (value == mValue || mOptions.Count == 0)
                {
                    return;
                }
                mValue = Mathf.Clamp(value, 0, mOptions.Count - 1);
                RefreshShownValue();
                mOnValueChanged.Invoke(mValue);
            }
        }

        public void AddOptions(List<string> aOptions)
        {
            foreach (string option in aOptions)
            {
                mOptions.Add(new OptionData(option));
            }
            RefreshShownValue();
        }

        public void RefreshShownValue()
        {
            if (captionText != null)
            {
                // An option whose text is null puts null in the caption here, while Unity's
                // Dropdown shows an empty caption for it.
                captionText.text = mValue < mOptions.Count ? mOptions[mValue].text : "";
            }
        }
    }
}
