// The slot animation test scene (J28): SlotAnimationHandler with its spin, stop and jackpot
// buttons, a result dropdown and a stop animation dropdown a reel, and three SlotAnimation reels
// whose animators loop while IsLoop is on and play the stop clip that StopAnim names.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds a scene for trying the reel animations on its own. One SlotAnimationHandler root
        /// carries the spin, stop and jackpot buttons, the wait times and one blank sprite per
        /// reward. Each of three reels then gets a result dropdown, a stop clip dropdown, 18 icon
        /// renderers and an animator whose stop clips call OnReelStopped on HostReel. The handler's
        /// lists are filled in reel order, so index 0 of each list belongs to Reel1.
        /// </summary>
        public const string SlotTest = "SlotTest";

        const int TestReels = 3;
        const int ReelIcons = 18;
        const int StopClips = 3;
        static readonly string[] sSymbols = { "C", "B", "A", "R", "E", "S", "J" };

        static void BuildSlotTest()
        {
            SlotAnimationHandler handler = SceneKit.Root<SlotAnimationHandler>();
            handler._SpinButton = SceneKit.Button(handler.gameObject, "SpinButton", handler, "SpinAnimation").gameObject;
            handler._StopButton = SceneKit.Button(handler.gameObject, "StopButton", handler, "StopAnimation").gameObject;
            Button jackpot = SceneKit.Button(handler.gameObject, "JackpotButton", handler, "OnJackpot");
            handler._TextJackPot = SceneKit.Child<Text>(jackpot, "Label");
            handler._WaitStart = 0.1f;
            handler._WaitStop = 0.3f;
            handler._WaitBlurDisable = 0.5f;
            handler._SpriteCoin = Sprite.CreateBlank("Coin");
            handler._SpriteBag = Sprite.CreateBlank("Bag");
            handler._SpriteAttack = Sprite.CreateBlank("Attack");
            handler._SpriteEnergy = Sprite.CreateBlank("Energy");
            handler._SpriteRaid = Sprite.CreateBlank("Raid");
            handler._SpriteShield = Sprite.CreateBlank("Shield");
            handler._SpriteJackPot = Sprite.CreateBlank("JackPot");

            for (int i = 0; i < TestReels; i++)
            {
                // Copied on each pass so each listener keeps its own reel number, 1 to 3. A lambda
                // capturing i would share one variable, and every listener would see 3 once the
                // loop ends.
                int number = i + 1;
                Dropdown result = TestDropdown(handler.gameObject, "Result" + number, sSymbols);
                // The listener drops the chosen index and passes only the reel number, so a change
                // on Result2 calls OnValueChange(2).
                result.onValueChanged.AddListener(value => handler.OnValueChange(number));
                handler._Dropdown.Add(result);
                Dropdown stop = TestDropdown(handler.gameObject, "StopAnim" + number, new[] { "Stop1", "Stop2", "Stop3" });
                stop.onValueChanged.AddListener(value => handler.OnAnimationValueChange(number));
                handler._ListDropdownAnimation.Add(stop);

                SlotAnimation reel = SceneKit.Child<SlotAnimation>(handler, "Reel" + number);
                reel._RefSlotAnimationHandler = handler;
                // Creates Icon0 to Icon17. HostReel reads Icon1 as the pay line, so this list
                // needs at least two entries.
                for (int k = 0; k < ReelIcons; k++)
                {
                    reel._ListSRSlotIcon.Add(SceneKit.Child<SpriteRenderer>(reel, "Icon" + k));
                }
                reel._Animator = reel.gameObject.AddComponent<Animator>();
                // The looping spin clip lasts 0.5 s. Idle has no length and is where every stop
                // clip ends.
                reel._Animator.AddClip("IsLoop=true", 0.5f, true);
                reel._Animator.AddClip("Idle", 0f, false);
                for (int k = 1; k <= StopClips; k++)
                {
                    // StopAnim=1 to StopAnim=3 each last 1 s and go on to Idle. The event sits at
                    // 1 s, the clip's end, and passes the clip's own number k to OnReelStopped.
                    reel._Animator.AddClip("StopAnim=" + k, 1f, false, "Idle");
                    reel._Animator.AddClipEvent("StopAnim=" + k, 1f, "OnReelStopped", k);
                }
                // Placed on the reel's own object so the animator's OnReelStopped event has a
                // receiver there.
                reel.gameObject.AddComponent<HostReel>();
                handler._ListSlotAnimation.Add(reel);
            }
        }

        /// <summary>
        /// Creates a dropdown named name under parent, uses its Label child as the caption and adds
        /// the options in the given order.
        /// </summary>
        static Dropdown TestDropdown(GameObject parent, string name, string[] options)
        {
            Dropdown dropdown = SceneKit.Child<Dropdown>(parent.transform, name);
            dropdown.captionText = SceneKit.Child<Text>(dropdown, "Label");
            dropdown.AddOptions(new System.Collections.Generic.List<string>(options));
            return dropdown;
        }
    }

    // What a stopped reel shows: its stop clip's end event prints the icon on the pay line.
    public class HostReel : MonoBehaviour
    {
        /// <summary>
        /// Runs from the end event of each stop clip. It logs the reel name, the stop clip number
        /// and the sprite name on Icon1, the pay line.
        /// </summary>
        void OnReelStopped(int stopAnim)
        {
            Debug.Log("[Reel] " + name + " stopped by StopAnim " + stopAnim + " on " + GetComponent<SlotAnimation>()._ListSRSlotIcon[1].sprite.name);
        }
    }
}
