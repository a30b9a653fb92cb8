// The tutorial part of the Gameplay scene (job J27): the buttons that FTUEManager shows and hides
// step by step, the hand with its gesture clips, and the full-screen tap catcher.
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        static partial void SetupTutorial()
        {
            FTUEManager ftue = SceneKit.Shared<FTUEManager>();
            UiTopBar topBar = SceneKit.Shared<UiTopBar>();
            UiSlot slot = SceneKit.Shared<UiSlot>();

            ftue._ButtonBuild = SceneKit.Shared<UiResaurant>()._ButtonBuild;
            ftue._ButtonSpin = slot._ButtonSpin;
            ftue._ButtonRank = topBar._ButtonLeague;
            ftue._ButtonAddCoins = topBar.transform.Find("AddCoinsButton").gameObject;
            ftue._OtherUI = new[]
            {
                topBar._ButtonShowMenu.gameObject,
                topBar.transform.Find("StoreButton").gameObject,
                slot._DailySpinButton.gameObject,
                SceneKit.Shared<PfGlobalNav>()._PanelRef,
            };

            // The hand: one looping clip a gesture (AnimationToPlay names and the two of the code).
            Animator hand = SceneKit.Child<Animator>(ftue, "Gesture");
            foreach (string gesture in new[] { "SpinTap", "BuildTap", "UpgradeTap", "SwipeRight" })
            {
                hand.AddClip(gesture, 1f, true);
            }
            ftue._GestureAnimator = hand;
            ftue._TapCatcher = SceneKit.Button(ftue.gameObject, "TapCatcher", ftue, "OnScreenTapped").gameObject;
        }
    }
}
