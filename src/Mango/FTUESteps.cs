/*
 * Data holder for a list of Step records. Each record names a game screen and popup, a delay, the
 * swipe direction, which buttons are active, an animation and an upgrade button id.
 * [System.Serializable] lets Unity serialize both classes, so their fields can be filled from
 * saved data.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Mango
{
    [System.Serializable]
    public class FTUESteps
    {
        public List<Step> Steps;

        [System.Serializable]
        public class Step
        {
            public string GameScreen;
            public bool IsForced;
            public int InitialDelay;
            public string SwipeActiveDirection;
            public bool IsBuildButtonActive;
            public bool IsRankButtonActive;
            public bool IsSpinButtonActive;
            public string Popup;
            public string PopupText;
            public bool TapForNextStep;
            public string AnimationToPlay;
            public int UpgradeButtonId;
        }
    }
}
