// The slot screen (jobs J2-J5): the spin button and its hold, the bet button, the spin labels, and
// the three reels with their animator clips and clip events.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        // The reels' stop patterns: the StopAnim clip of each reel.
        static readonly int[][] sStopPatterns = { new[] { 1, 1, 1 }, new[] { 1, 2, 3 }, new[] { 3, 2, 1 } };

        const float LoopLength = 0.5f;
        const float StopLength = 0.6f;

        static void SetupSlot()
        {
            UiSlot slot = SceneKit.Shared<UiSlot>();
            SpinController spin = SceneKit.Shared<SpinController>();
            SlotSpinningHandler handler = SceneKit.Shared<SlotSpinningHandler>();

            slot._UiCanvasObject = SceneKit.Child(slot.gameObject, "SlotCanvas");
            // The reels' handler stays active on every screen (the attack and raid results end
            // through it); the slot items panel holds the bet button.
            slot._SlotItemsPanel = SceneKit.Child(slot.gameObject, "SlotItems");

            GameObject spinButton = SceneKit.Child(slot._UiCanvasObject, "SpinButton");
            EventTrigger trigger = spinButton.AddComponent<EventTrigger>();
            SceneKit.Wire(trigger, EventTriggerType.PointerDown, spin, "OnSpinButtonDown");
            SceneKit.Wire(trigger, EventTriggerType.PointerUp, spin, "OnSpinButtonUp");
            slot._ButtonSpin = spinButton;
            spin._ButtonSpin = spinButton;
            spin._TextSpinButton = SceneKit.Child<Text>(spinButton.transform, "Label");
            spin._HoldSpin = SceneKit.Child(spinButton, "HoldSpin");
            slot._DailySpinButton = SceneKit.Button(slot._UiCanvasObject, "DailySpinButton", slot, "MoveToDailySpinScreen");
            slot._AddSpinButton = SceneKit.Button(slot._UiCanvasObject, "AddSpinButton", slot, "WatchVideoForSpins");

            // The bet button is a sprite among the slot items; SpinController wires it in Awake.
            spin._ButtonBet = SceneKit.Child<ButtonSprite>(slot._SlotItemsPanel.transform, "BetButton");
            spin._BetChangeEffect = SceneKit.Child(slot._UiCanvasObject, "BetChangeEffect");
            SceneKit.Child<Text>(spin._BetChangeEffect.transform, "Label");
            slot._RaidPanel = SceneKit.Child(slot._SlotItemsPanel, "RaidPanel");
            slot._BetOnRaid = SceneKit.Child(slot._RaidPanel, "BetOnRaid").transform;
            SceneKit.Child<TMPro.TextMeshPro>(slot._BetOnRaid, "Label");

            handler._SlotAnims = new SlotSpiningAnim[sStopPatterns.Length];
            for (int i = 0; i < sStopPatterns.Length; i++)
            {
                handler._SlotAnims[i] = new SlotSpiningAnim { _SlotSpiningAnim = sStopPatterns[i] };
            }
            for (int i = 0; i < 3; i++)
            {
                handler._ListSlotAnimation.Add(Reel(handler, i));
            }
        }

        // A reel: IsLoop=true starts the loop (OnLoopStarted, then OnOneLoopComplete at each loop's
        // end); StopAnim=n plays a stop (OnStopAnimStart, then AnimationStopedEvent at its end).
        static SlotSpinningAnimation Reel(SlotSpinningHandler handler, int index)
        {
            SlotSpinningAnimation reel = SceneKit.Child<SlotSpinningAnimation>(handler, "Reel" + (index + 1));
            reel.IsThirdSlot = index == 2;
            for (int i = 0; i < 3; i++)
            {
                reel._ListSRSlotIcon.Add(SceneKit.Child<SpriteRenderer>(reel, "Icon" + (i + 1)));
            }
            reel.gameObject.AddComponent<SlotAnimationEvents>()._RefSlotSpinningAnimation = reel;
            Animator animator = reel.gameObject.AddComponent<Animator>();
            reel._Animator = animator;
            animator.AddClip("IsLoop=true", 0.1f, false, "Loop");
            animator.AddClipEvent("IsLoop=true", 0f, "OnLoopStarted");
            animator.AddClip("Loop", LoopLength, true);
            animator.AddClipEvent("Loop", LoopLength, "OnOneLoopComplete");
            for (int n = 1; n <= 3; n++)
            {
                string clip = "StopAnim=" + n;
                animator.AddClip(clip, StopLength, false);
                animator.AddClipEvent(clip, 0f, "OnStopAnimStart");
                animator.AddClipEvent(clip, StopLength, "AnimationStopedEvent");
            }
            return reel;
        }
    }
}
