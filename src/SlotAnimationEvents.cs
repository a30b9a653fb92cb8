/*
 * Reacts to points in one reel's spin animation and relays them to the shared spin state in
 * SlotSpinningHandler. Only the reel flagged IsThirdSlot counts loops. When that reel's stop
 * animation ends, it starts result handling and resets the loop count, and every Animator in the
 * handler's list receives the same LoopCount value.
 */
using UnityEngine;

public class SlotAnimationEvents : MonoBehaviour
{
    public SlotSpinningAnimation _RefSlotSpinningAnimation;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void AnimationStopedEvent()
    {
        if (_RefSlotSpinningAnimation.IsThirdSlot)
        {
            StartCoroutine(SlotSpinningHandler.Instance.TrimAndPerformResult());
            SlotSpinningHandler._LoopCount = 0;
            for (int i = 0; i < SlotSpinningHandler.Instance._ListSlotAnimation.Count; i++)
            {
                SlotSpinningHandler.Instance._ListSlotAnimation[i]._Animator.SetInteger("LoopCount", SlotSpinningHandler._LoopCount);
            }
        }
    }

    public void OnOneLoopComplete()
    {
        // Loops are counted only once _SlotResponseRecieved is set, so LoopCount stays 0 while the
        // spin result is pending.
        if (_RefSlotSpinningAnimation.IsThirdSlot && SlotSpinningHandler._SlotResponseRecieved)
        {
            SlotSpinningHandler._LoopCount++;
            for (int i = 0; i < SlotSpinningHandler.Instance._ListSlotAnimation.Count; i++)
            {
                SlotSpinningHandler.Instance._ListSlotAnimation[i]._Animator.SetInteger("LoopCount", SlotSpinningHandler._LoopCount);
            }
        }
    }

    public void OnLoopStarted()
    {
        for (int i = 0; i < SlotSpinningHandler.Instance._ListSlotAnimation.Count; i++)
        {
            // The blurred sprites are applied only if this reel is one of the handler's registered
            // reels.
            if (_RefSlotSpinningAnimation == SlotSpinningHandler.Instance._ListSlotAnimation[i])
            {
                _RefSlotSpinningAnimation.ChangeSprite(true);
            }
        }
    }

    public void OnStopAnimStart()
    {
        for (int i = 0; i < SlotSpinningHandler.Instance._ListSlotAnimation.Count; i++)
        {
            if (_RefSlotSpinningAnimation == SlotSpinningHandler.Instance._ListSlotAnimation[i])
            {
                _RefSlotSpinningAnimation.ChangeSprite(false);
            }
        }
    }
}
