/*
 * Reward drop popup whose panel slides up from below the screen when enabled and jumps back
 * off-screen when disabled. Swipe and sprite touches are turned off while it shows.
 */
using Mango;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class RewardDropPopup : GenericPopup {
    [SerializeField] Transform mPanel;
    public Sprite _SpritePetFood;
    public Sprite _SpritePetXp;
    public Image _ImageRewardDrop;

    void Awake() {
        // Parks the panel at -1.5 screen heights with no animation, so the first enable slides it
        // in.
        LeanTween.moveLocalY(mPanel.gameObject, -1.5f * Screen.height, 0f);
    }

    void OnEnable() {
        GameKeys.SwipeFunctionality = false;
        GameKeys.SpriteTouchable = false;
        LeanTween.moveLocalY(mPanel.gameObject, -72f, 0.3f).setEaseOutBack();
    }

    void OnDisable() {
        GameKeys.SwipeFunctionality = true;
        GameKeys.SpriteTouchable = true;
        LeanTween.moveLocalY(mPanel.gameObject, -1.5f * Screen.height, 0f);
    }

    public void SetInfo(Sprite aSprite, UnityAction<Sprite> aCallback) {
        _ImageRewardDrop.sprite = aSprite;
        // The callback, if any, receives the sprite just set.
        aCallback?.Invoke(_ImageRewardDrop.sprite);
    }
}
