// The tutorial part of the Gameplay scene (job J27): the buttons that FTUEManager shows and hides
// step by step, the hand with its gesture clips, and the full-screen tap catcher.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        static void SetupTutorial()
        {
            FTUEManager ftue = SceneKit.Shared<FTUEManager>();
            UiTopBar topBar = SceneKit.Shared<UiTopBar>();
            UiSlot slot = SceneKit.Shared<UiSlot>();

            // The scene opens on the restaurant (UiHomeScreen.LoadGame sets that screen type): a
            // player past the tutorial moves right to the slot, a new player stays there.
            UiResaurant restaurant = SceneKit.Shared<UiResaurant>();
            restaurant._ActiveOnAwake = true;
            Transform camera = SceneKit.Shared<CameraController>()._CameraTransform;
            camera.localPosition = new Vector3(restaurant.transform.localPosition.x, camera.localPosition.y, camera.localPosition.z);

            ftue._ButtonBuild = restaurant._ButtonBuild;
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

            // The hand, shown in the state as its label: one looping clip a gesture (the
            // AnimationToPlay names of the steps, and SpinTap and BuildTap of the code).
            Animator hand = SceneKit.Child<Animator>(ftue, "Gesture");
            SceneKit.Child<Text>(hand, "Label").text = "hand";
            foreach (string gesture in new[] { "SpinTap", "BuildTap", "UpgradeTap", "SwipeRight" })
            {
                hand.AddClip(gesture, 1f, true);
            }
            ftue._GestureAnimator = hand;
            ftue._TapCatcher = SceneKit.Button(ftue.gameObject, "TapCatcher", ftue, "OnScreenTapped").gameObject;
        }
    }
}
