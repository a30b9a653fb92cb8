// The daily bonus part of the Gameplay scene (J11): the wheel under the daily bonus screen, its
// animator clips and events, the free, purchase and collect panels, and the daily spin timer.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// The wheel gets one TextMesh per slice: eight, named Slice0 to Slice7.
        /// </summary>
        const int WheelSlices = 8;

        static void SetupDailyBonus()
        {
            UiDailyBonus screen = SceneKit.Shared<UiDailyBonus>();
            GameObject canvas = SceneKit.Child(screen.gameObject, "_UiCanvasObject");
            screen._UiCanvasObject = canvas;

            DailySpinController controller = SceneKit.Shared<DailySpinController>();
            // The timer sits on the same object as the controller.
            controller.gameObject.AddComponent<DailySpinTimer>();

            // The wheel is a part of the daily bonus screen: it is enabled when the screen opens.
            FreeSpinRotator wheel = SceneKit.Shared<FreeSpinRotator>();
            // Passing false keeps the wheel's local transform values under the screen.
            wheel.transform.SetParent(screen.transform, false);
            controller._FreeSpinRotator = wheel;
            wheel._SpinWheelChild = SceneKit.Child(wheel.gameObject, "Wheel");
            wheel._SpinResultTexts = new TextMesh[WheelSlices];
            for (int i = 0; i < WheelSlices; i++)
            {
                wheel._SpinResultTexts[i] = SceneKit.Child<TextMesh>(wheel._SpinWheelChild.transform, "Slice" + i);
            }
            Animator animator = wheel.gameObject.AddComponent<Animator>();
            // Spin_Loop lasts 0.5 s and loops, with OncompeleteTemp raised at 0.5 s, its end;
            // Spin_Stop lasts 1.5 s, plays once, and raises OnStopAnimationCompleteTemp at its
            // end.
            animator.AddClip("Spin_Loop", 0.5f, true);
            animator.AddClipEvent("Spin_Loop", 0.5f, "OncompeleteTemp");
            animator.AddClip("Spin_Stop", 1.5f, false);
            animator.AddClipEvent("Spin_Stop", 1.5f, "OnStopAnimationCompleteTemp");
            wheel._SpinWheelAnimator = animator;

            // The free and purchase buttons both call the controller's OnSpinTapped, with "Free"
            // or "Purchase" stored as the argument; HostCall converts it to the parameter's type
            // (a string, or an enum by name).
            wheel._FreeSpinButton = SceneKit.Button(canvas, "DailySpinWheelButton", controller, "OnSpinTapped", "Free");
            wheel.FreeSpinPanel = SceneKit.Child(canvas, "FreeSpinPanel");
            wheel.CollectFreeSpinRewardPanel = SceneKit.Child(canvas, "CollectFreeSpinRewardPanel");
            wheel._TextFreeSpinCoin = SceneKit.Child<Text>(wheel.CollectFreeSpinRewardPanel.transform, "RewardCoins");
            // The free and paid collect panels each have a button that calls the wheel's
            // CollectReward.
            Button collect = SceneKit.Button(wheel.CollectFreeSpinRewardPanel, "CollectFreeSpinButton", wheel, "CollectReward");
            wheel._TextBtnFreeCollect = SceneKit.Child<Text>(collect, "Label");
            // Set here because filling would otherwise leave the label an empty string.
            wheel._TextBtnFreeCollect.text = "Collect";

            wheel.PurchaseSpinPanel = SceneKit.Child(canvas, "PurchaseSpinPanel");
            wheel._LPurchaseSpinInfo = SceneKit.Child<Text>(wheel.PurchaseSpinPanel.transform, "PurchaseSpinInfo");
            wheel._LFreeSpinIn = SceneKit.Child<Text>(wheel.PurchaseSpinPanel.transform, "FreeSpinIn");
            wheel._PurchaseButton = SceneKit.Button(wheel.PurchaseSpinPanel, "PurchaseSpinButton", controller, "OnSpinTapped", "Purchase");
            wheel._TextBtnPurchase = SceneKit.Child<Text>(wheel._PurchaseButton, "Label");
            wheel.PaidSpinPanel = SceneKit.Child(canvas, "PaidSpinPanel");
            wheel.CollectPaidSpinRewardPanel = SceneKit.Child(canvas, "CollectPaidSpinRewardPanel");
            SceneKit.Button(wheel.CollectPaidSpinRewardPanel, "CollectPaidSpinButton", wheel, "CollectReward");
        }
    }
}
