/*
 * Shows a rat carrying a good dish, a spoilt dish and an emoji, and drives its Animator through
 * named triggers. SetupAttackAnimation places the object, assigns sprites and scales, then mirrors
 * everything by which side of its parent the rat sits on. The three static flags are reset in
 * OnEnable and set to true by RatThrowAnimEventHandler, so any reader of them sees the most recent
 * run. PlayShieldBellAnimation turns on two RestaurantManager objects that OnDisable turns off
 * again, along with a third.
 */
using UnityEngine;

public class RatBackJump : MonoBehaviour
{
    public Animator _AnimatorRatBackJump;
    /// <summary>
    /// Set to true by RatThrowAnimEventHandler.OnTrapped.
    /// </summary>
    public static bool _IsInTrap;
    /// <summary>
    /// Set to true by RatThrowAnimEventHandler.DishIsOutOfScreen.
    /// </summary>
    public static bool _IsOutOfScreen;
    /// <summary>
    /// These flags are static, so all instances share them; they are cleared on enable.
    /// </summary>
    public static bool _IsThrowCompleted = false;

    public SpriteRenderer spriteRenderer_GoodDish;
    public SpriteRenderer spriteRenderer_SpoiltDish;
    public SpriteRenderer spriteRenderer_Emoji;
    public SpriteRenderer spriteRenderer_Emoji_BG;
    public SpriteRenderer spriteRenderer_Emoji_Base;
    public Transform tSwapped;
    public Transform tSwappedMask;

    void OnEnable()
    {
        // A reused object starts each run with all flags false until animation events set them
        // again.
        _IsThrowCompleted = false;
        _IsOutOfScreen = false;
        _IsInTrap = false;
    }

    void OnDisable()
    {
        // Runs on every deactivation, including the one from RatGoingJumpExit, so these effects do
        // not stay visible after the rat is gone.
        RestaurantManager.Instance._RedGlow.SetActive(false);
        RestaurantManager.Instance._ShieldBellAnimation.gameObject.SetActive(false);
        RestaurantManager.Instance._AttackPetAnimation.gameObject.SetActive(false);
    }

    public void RatGoingJumpExit()
    {
        // Deactivating runs OnDisable, which hides the RestaurantManager effects.
        gameObject.SetActive(false);
    }
    public void RatGoingToJump()
    {
        _AnimatorRatBackJump.SetTrigger("GoingJump");
    }
    public void RatGoingToJump(bool aIsLeftDish)
    {
        _AnimatorRatBackJump.SetTrigger("Attack");
    }
    public void RatInTrap(bool aIsLeftDish)
    {
        _AnimatorRatBackJump.SetTrigger("Shield");
    }

    public void SetupAttackAnimation(Vector3 position, Sprite currentDish, Sprite spoiltDish, Sprite nextEmoji, Sprite nextEmoji_BG, Vector3 emojiPosition, Vector3 localScale_GoodDish)
    {
        transform.position = position;
        // Both dishes get the same scale, and SetMirroredScales below only changes the sign of its
        // x.
        spriteRenderer_GoodDish.transform.localScale = localScale_GoodDish;
        spriteRenderer_SpoiltDish.transform.localScale = localScale_GoodDish;
        spriteRenderer_GoodDish.sprite = currentDish;
        spriteRenderer_SpoiltDish.sprite = spoiltDish;
        SetupEmoji(nextEmoji, nextEmoji_BG);
        // The test reads localPosition after the world position was set, so it uses the new
        // placement: a local x of 1.5 mirrors the rat, while -1.5 or 0 leaves it unflipped.
        SetMirroredScales(transform.localPosition.x > 0);
    }
    public void SetupDishColor(Color cColor_GoodDish, Color cColor_SpoiltDish)
    {
        spriteRenderer_GoodDish.color = cColor_GoodDish;
        spriteRenderer_SpoiltDish.color = cColor_SpoiltDish;
    }
    public void SetupEmoji(Sprite nextEmoji, Sprite nextEmoji_BG)
    {
        spriteRenderer_Emoji.sprite = nextEmoji;
        spriteRenderer_Emoji_BG.sprite = nextEmoji_BG;
    }
    public void EnableEmojiSetup(bool enabled)
    {
        spriteRenderer_Emoji.enabled = enabled;
        spriteRenderer_Emoji_BG.enabled = enabled;
        spriteRenderer_Emoji_Base.enabled = enabled;
    }
    void SetMirroredScales(bool bShouldBeMirrored)
    {
        // Each transform's own local x sign is set, with y and z untouched, so every child keeps
        // its magnitude.
        transform.localScale = bShouldBeMirrored ? GetMirroredScale(transform) : GetOriginalScale(transform);
        spriteRenderer_GoodDish.transform.localScale = bShouldBeMirrored ? GetMirroredScale(spriteRenderer_GoodDish.transform) : GetOriginalScale(spriteRenderer_GoodDish.transform);
        spriteRenderer_SpoiltDish.transform.localScale = bShouldBeMirrored ? GetMirroredScale(spriteRenderer_SpoiltDish.transform) : GetOriginalScale(spriteRenderer_SpoiltDish.transform);
        spriteRenderer_Emoji.transform.localScale = bShouldBeMirrored ? GetMirroredScale(spriteRenderer_Emoji.transform) : GetOriginalScale(spriteRenderer_Emoji.transform);
        spriteRenderer_Emoji_BG.transform.localScale = bShouldBeMirrored ? GetMirroredScale(spriteRenderer_Emoji_BG.transform) : GetOriginalScale(spriteRenderer_Emoji_BG.transform);
        spriteRenderer_Emoji_Base.transform.localScale = bShouldBeMirrored ? GetMirroredScale(spriteRenderer_Emoji_Base.transform) : GetOriginalScale(spriteRenderer_Emoji_Base.transform);
        tSwapped.transform.localScale = bShouldBeMirrored ? GetMirroredScale(tSwapped) : GetOriginalScale(tSwapped);
        tSwappedMask.transform.localScale = bShouldBeMirrored ? GetMirroredScale(tSwappedMask) : GetOriginalScale(tSwappedMask);
    }
    Vector3 GetOriginalScale(Transform aTransform)
    {
        // The absolute value makes the call repeatable: an x of -2 becomes 2, and 2 stays 2.
        return new Vector3(Mathf.Abs(aTransform.localScale.x), aTransform.localScale.y, aTransform.localScale.z);
    }
    Vector3 GetMirroredScale(Transform aTransform)
    {
        // The x is forced negative rather than flipped, so mirroring twice keeps -2 instead of
        // going back to 2.
        return new Vector3((Mathf.Abs(aTransform.localScale.x) * -1), aTransform.localScale.y, aTransform.localScale.z);
    }

    public void PlayShieldBellAnimation()
    {
        // Both objects stay active until OnDisable turns them off.
        RestaurantManager.Instance._RedGlow.SetActive(true);
        RestaurantManager.Instance._ShieldBellAnimation.gameObject.SetActive(true);
    }
    
}
