/*
 * Drives one raid card on the enemy raid screen, from its click through the reveal to the coin
 * payout. OnEnable rewires the click handler and blocks the collider for about a second. A click
 * while the screen type is EnemyRaid subscribes to UiEnemyRaid's static animation events and
 * triggers Rise. The midway event fills the card from the Raider's win amount and triggers
 * Raiding; the exit event unsubscribes and starts RaidingAnimationComplete and
 * PlayCoinRecievedAnimation side by side. The payout follows one of three paths (no coins, coins,
 * coins with a pet chance), and each reaches RaidingMonkeyAnimationExitEvent, which settles the
 * reward, spends a chance and restores sprite touch.
 */
using System;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DarkTonic.MasterAudio;

public class RaidDetails : MonoBehaviour
{
    /// <summary>
    /// OnEnable passes this back into SetInfo, so it keeps whatever value it already holds.
    /// </summary>
    public int _Index;

    public UiEnemyRaid _RefUiEnemyRaid;

    public GameObject _RaidPoint;

    private ButtonSprite _ButtonSprite;

    public Animator _Animator;

    public Vector3 _PosMonkey;

    public Vector3 _ScaleMonkey;

    /// <summary>
    /// Cleared on every enable and set once the card is clicked on the raid screen.
    /// </summary>
    public bool _IsRaided;

    /// <summary>
    /// Set by Init. The reveal coroutine reads it, so Init must run before a click.
    /// </summary>
    private RaidCardAnimation raidCardAnimation;

    /// <summary>
    /// Monkey popup created in the pet path; onComplete destroys it half a second later.
    /// </summary>
    GameObject mMonkeyPopup;

    void Awake()
    {

    }
    void OnEnable()
    {
        SetInfo(_Index);
        _IsRaided = false;
    }

    private void SetInfo(int aIndex)
    {
        _Index = aIndex;

        gameObject.SetActive(true);
        _RaidPoint.SetActive(true);
        StartCoroutine(RegisterClickEvent());
    }

    /// <summary>
    /// Fills the card background, the dish sprite and the upper-cased dish name on the animator's
    /// RaidCardAnimation.
    /// </summary>
    public void Init(Sprite sDishBG, string sDishName, Sprite sDishSprite)
    {
        raidCardAnimation = _Animator.gameObject.GetComponent<RaidCardAnimation>();
        raidCardAnimation.sren_RaidCard_BG.sprite = sDishBG;

        raidCardAnimation.sren_RaidCard_Dish.sprite = sDishSprite;

        raidCardAnimation.tm_RaidCard_DishName.SetText(sDishName.ToUpperInvariant());
        // When the card's parent sits right of its origin, the name's x scale is forced positive
        // and the chip icon's (child 5 of child 0) is forced negative, so an x of 1 or -1 both
        // become -1.
        if (_Animator.transform.parent.localPosition.x > 0)
        {
            raidCardAnimation.tm_RaidCard_DishName.transform.localScale = new Vector3(Mathf.Abs(raidCardAnimation.tm_RaidCard_DishName.transform.localScale.x), raidCardAnimation.tm_RaidCard_DishName.transform.localScale.y, raidCardAnimation.tm_RaidCard_DishName.transform.localScale.z);
            var chipIcon = _Animator.transform.GetChild(0).GetChild(5);
            chipIcon.localScale = new Vector3(Mathf.Abs(chipIcon.localScale.x) * -1f, chipIcon.localScale.y, chipIcon.localScale.z);
        }
    }

    /// <summary>
    /// True only for a win amount above zero; zero or a negative amount counts as a miss.
    /// </summary>
    private bool IsValidRaid()
    {
        if (Raider.Instance.GetWinAmountForThisRaid() > 0)
            return true;

        return false;
    }

    public void OnSpriteClick()
    {
        if (ProfileManager.Instance.pScreenType == ProfileManager.ScreenType.EnemyRaid)
        {
            // These static events are shared by all cards. RaidingAnimationExitEvent removes both
            // handlers, so this card answers one reveal per click.
            UiEnemyRaid._RaidingAnimationExitEvent += RaidingAnimationExitEvent;
            UiEnemyRaid._RaidingAnimationMidwayEvent += RaidingAnimationMidwayEvent;

            _Animator.SetTrigger("Rise");
            _RefUiEnemyRaid.OnSpriteClicked();
            _IsRaided = true;
        }
    }

    public void ToggleRaidButton(bool enabled)
    {
        _RaidPoint.SetActive(enabled);
    }

    private void RaidingAnimationExitEvent()
    {
        UiEnemyRaid._RaidingAnimationExitEvent -= RaidingAnimationExitEvent;
        UiEnemyRaid._RaidingAnimationMidwayEvent -= RaidingAnimationMidwayEvent;

        // Both coroutines run side by side: the screen is told the animation is done after 2
        // seconds while the payout animation may still be playing.
        StartCoroutine(RaidingAnimationComplete());

        StartCoroutine(PlayCoinRecievedAnimation());


    }

    IEnumerator RaidingAnimationComplete()
    {
        yield return new WaitForSeconds(2);

        _RefUiEnemyRaid.OnRaidAnimationComplete();
    }

    private void RaidingAnimationMidwayEvent()
    {
        StartCoroutine(RaidingCardRevealSetup());
    }

    /// <summary>
    /// A win above zero shows the formatted amount and the dish. Otherwise the card shows 0, the
    /// first background in sCard_DishBG, no dish sprite and the name No Dish. The Raiding trigger
    /// is set only after a yield.
    /// </summary>
    IEnumerator RaidingCardRevealSetup()
    {
        var winAmount = Raider.Instance.GetWinAmountForThisRaid();
        if (winAmount > 0)
        {
            raidCardAnimation.tm_RaidCard_Amount.SetText("<sprite=0>" + GameUtility.GetTextInInterantionalNumberSystem(winAmount));

            raidCardAnimation.sren_RaidCard_Dish.enabled = true;
        }
        else
        {
            raidCardAnimation.tm_RaidCard_Amount.SetText("<sprite=0>0");
            raidCardAnimation.sren_RaidCard_BG.sprite = _RefUiEnemyRaid.sCard_DishBG[0];
            raidCardAnimation.sren_RaidCard_Dish.enabled = false;
            raidCardAnimation.tm_RaidCard_DishName.SetText("No Dish");
        }
        yield return new WaitForSeconds(0);
        _Animator.SetTrigger("Raiding");
    }

    /// <summary>
    /// Settles one chance. A valid raid with a pet chance skips RewardUser here, because
    /// ShowRaidPetPopUp rewards after its fly-out; any other valid raid is rewarded now.
    /// </summary>
    private void RaidingMonkeyAnimationExitEvent()
    {
        UiEnemyRaid._RaidingMonkeyAnimationExitEvent -= RaidingMonkeyAnimationExitEvent;

        if (IsValidRaid())
        {
            if (Raider.Instance.IsRaidPetChance())
            {

            }
            else
                Raider.Instance.RewardUser();

            StartCoroutine(Raid());
        }
        else
            StartCoroutine(WrongRaid());

        // The count is decremented before display: 3 remaining becomes 2, and ShowChanceImages
        // gets 2.
        Raider.Instance.ShowChanceImages(--Raider.Instance._ChancesRemaining);

        // Clicks stay off until RegisterClickEvent adds the listener again on the next enable.
        _ButtonSprite._OnSpriteClick.RemoveListener(OnSpriteClick);
    }

    /// <summary>
    /// RemoveAllListeners runs first, so only one OnSpriteClick listener exists across repeated
    /// enables. The collider, if any, is turned off at end of frame and turned back on after two
    /// more frames plus one second, so the card ignores clicks right after it appears.
    /// </summary>
    IEnumerator RegisterClickEvent()
    {
        if (_ButtonSprite == null)
        {
            Transform child = this.gameObject.transform.GetChild(0);
            _ButtonSprite = child.gameObject.GetOrAddComponent<ButtonSprite>();
        }
        _ButtonSprite._OnSpriteClick.RemoveAllListeners();
        _ButtonSprite._OnSpriteClick.AddListener(OnSpriteClick);
        if (_ButtonSprite._BoxCollider != null)
        {
            yield return new WaitForEndOfFrame();
            _ButtonSprite._BoxCollider.enabled = false;
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            yield return new WaitForSeconds(1);
            _ButtonSprite._BoxCollider.enabled = true;
        }
    }

    public IEnumerator PlayCoinRecievedAnimation()
    {
        Raider raider = Raider.Instance;

        // Cleared here and set back by Raid or WrongRaid through RaidingMonkeyAnimationExitEvent.
        GameKeys.SpriteTouchable = false;

        if (Raider.Instance.GetWinAmountForThisRaid() > 0)
        {
            // The shared coin effect is moved onto this card before it plays.
            _RefUiEnemyRaid._PfCoinEffect.transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z);
            _RefUiEnemyRaid._PfCoinEffect.SetActive(true);
            MasterAudioHelper.PlaySound("Coins earned(Okey)");
            yield return new WaitForSeconds(0.6f);

            // The pet path hands the rest to ShowRaidPetPopUp and ends this coroutine, so the
            // sound and effect hiding below are skipped, and the effect is hidden here instead.
            if (Raider.Instance.IsRaidPetChance())
            {
                yield return new WaitForSeconds(1.5f);

                StartCoroutine(ShowRaidPetPopUp(Raider.Instance._ChancesRemaining - 1));

                _RefUiEnemyRaid._PfCoinEffect.SetActive(false);
                yield break;
            }
            else
            {
                raider._RefUiEnemyRaid._RaidTopBar._RaidAmountAnimText.gameObject.SetActive(true);
                raider._RefUiEnemyRaid._RaidTopBar._Bg.gameObject.SetActive(true);
                raider._RefUiEnemyRaid._RaidTopBar._RaidAmountAnimText.text = GameUtility.GetTextInInterantionalNumberSystem(Raider.Instance.GetWinAmountForThisRaid());
                LeanTween.scale(raider._RefUiEnemyRaid._RaidTopBar._RaidAmountAnimText.gameObject, new Vector3(1.5f, 1.5f, 1.5f), 0.5f).setEasePunch();
                LeanTween.scale(raider._RefUiEnemyRaid._RaidTopBar._Bg.gameObject, new Vector3(1.5f, 1.5f, 1.5f), 0.5f).setEasePunch();
                yield return new WaitForSeconds(1);
                raider._RefUiEnemyRaid._RaidTopBar._Bg.gameObject.SetActive(false);
                // When the text arrives, onComplete adds the amount to the top bar and schedules
                // the chance settlement and the bet bonus.
                LeanTween.move(raider._RefUiEnemyRaid._RaidTopBar._RaidAmountAnimText.gameObject, raider._RefUiEnemyRaid._RaidTopBar._RaidedAmount.transform.position, 0.5f).setOnComplete(onComplete);
                // to decrease the scale of the fly out text
                LeanTween.scale(raider._RefUiEnemyRaid._RaidTopBar._RaidAmountAnimText.gameObject, new Vector3(0.3f, 0.3f, 0.3f), 0.5f);
            }

            yield return new WaitForSeconds(0.5f);

            MasterAudioHelper.PlaySound("Adding coins found");
            yield return new WaitForSeconds(0.5f);
            _RefUiEnemyRaid._PfCoinEffect.SetActive(false);
        }
        else
        {
            yield return new WaitForSeconds(0.3f);
            // In the no-coin path, No Coins is shown, then the text and background fade out and
            // are hidden. Their alpha then snaps back to 1 so the next showing is visible.
            raider._RefUiEnemyRaid._RaidTopBar._RaidAmountAnimText.gameObject.SetActive(true);
            raider._RefUiEnemyRaid._RaidTopBar._Bg.gameObject.SetActive(true);
            raider._RefUiEnemyRaid._RaidTopBar._RaidAmountAnimText.text = "No Coins";
            MasterAudioHelper.PlaySound("No coins found");
            LeanTween.scale(raider._RefUiEnemyRaid._RaidTopBar._RaidAmountAnimText.gameObject, new Vector3(1.5f, 1.5f, 1.5f), 0.5f).setEasePunch();
            LeanTween.scale(raider._RefUiEnemyRaid._RaidTopBar._Bg.gameObject, new Vector3(1.5f, 1.5f, 1.5f), 0.5f).setEasePunch();
            yield return new WaitForSeconds(1.5f);
            LeanTween.alpha(raider._RefUiEnemyRaid._RaidTopBar._RaidAmountAnimText.rectTransform, 0, 0.5f);
            LeanTween.alpha(raider._RefUiEnemyRaid._RaidTopBar._Bg.rectTransform, 0, 0.5f);
            yield return new WaitForSeconds(0.5f);
            raider._RefUiEnemyRaid._RaidTopBar._RaidAmountAnimText.gameObject.SetActive(false);
            raider._RefUiEnemyRaid._RaidTopBar._Bg.gameObject.SetActive(false);
            LeanTween.alpha(raider._RefUiEnemyRaid._RaidTopBar._RaidAmountAnimText.rectTransform, 1, 0.0f);
            LeanTween.alpha(raider._RefUiEnemyRaid._RaidTopBar._Bg.rectTransform, 1, 0.0f);

            // Called directly here, because this path has no fly-out to reach onComplete.
            RaidingMonkeyAnimationExitEvent();

            // When spin payout card data exists, a gacha popup shows the first entry's envelope
            // type and the spin button is reset.
            if (ProfileManager.Instance._UserProfile._UserScriptData._SpinPayoutCardsRewardData != null
                && ProfileManager.Instance._UserProfile._UserScriptData._SpinPayoutCardsRewardData.Count > 0)
            {
                GachaDropPopup gachaDropPopup = PopupManager.Instance.ShowPopup("PfGachaDropPopup", string.Empty, string.Empty, GachaDropButtonTap, false) as GachaDropPopup;
                gachaDropPopup.ShowFX(ProfileManager.Instance._UserProfile._UserScriptData._SpinPayoutCardsRewardData[0].EnvelopeType);
                UiSlot._SpinHadCard = true;
                SpinController.Instance.ResetSpinButton();
            }
        }
    }

    /// <summary>
    /// In the pet path, the chance is settled first and the monkey popup is spawned under the
    /// Raider. The amount then flies into the raid-done popup's amount text. RewardUser runs only
    /// after the flight, and the popup total is refreshed before the bet bonus.
    /// </summary>
    IEnumerator ShowRaidPetPopUp(int aIndex)
    {
        Debug.LogError("*/*/*/*/*/*ShowRaidPetPopUp : ");
        MasterAudioHelper.PlaySound("Monkey while Raiding");
        RaidingMonkeyAnimationExitEvent();
        yield return new WaitForSeconds(1f);
        mMonkeyPopup = Instantiate(_RefUiEnemyRaid._PfMonkeyPopUp, Raider.Instance.transform);
        Raider.Instance._RefUiEnemyRaid._RaidTopBar._RaidAmountAnimText.gameObject.SetActive(true);
        Raider.Instance._RefUiEnemyRaid._RaidTopBar._Bg.gameObject.SetActive(true);

        Raider.Instance._RefUiEnemyRaid._RaidTopBar._RaidAmountAnimText.text = GameUtility.GetTextInInterantionalNumberSystem(Raider.Instance.GetWinAmountForThisRaid());
        LeanTween.scale(Raider.Instance._RefUiEnemyRaid._RaidTopBar._RaidAmountAnimText.gameObject, new Vector3(1.5f, 1.5f, 1.5f), 0.5f).setEasePunch();
        LeanTween.scale(Raider.Instance._RefUiEnemyRaid._RaidTopBar._Bg.gameObject, new Vector3(1.5f, 1.5f, 1.5f), 0.5f).setEasePunch();

        yield return new WaitForSeconds(1);
        Debug.LogError("_mRaidDonePopup is null: " + (Raider.Instance._mRaidDonePopup == null));
        Raider.Instance._RefUiEnemyRaid._RaidTopBar._Bg.gameObject.SetActive(false);
        // Raider._mRaidDonePopup must be set by now, because its amount text is the flight target.
        LeanTween.move(Raider.Instance._RefUiEnemyRaid._RaidTopBar._RaidAmountAnimText.gameObject, Raider.Instance._mRaidDonePopup._AmountText.transform.position, 0.5f).setOnComplete(onComplete);
        // to decrease the scale of the fly out text
        LeanTween.scale(Raider.Instance._RefUiEnemyRaid._RaidTopBar._RaidAmountAnimText.gameObject, new Vector3(0.3f, 0.3f, 0.3f), 0.5f);

        yield return new WaitForSeconds(0.5f);
        Raider.Instance.RewardUser();
        Raider.Instance._mRaidDonePopup.UpdateAmountText(Raider.Instance._CoinsCollected);
        StartCoroutine(AddBetReward());
    }

    /// <summary>
    /// Ignores the result and hides the current popup.
    /// </summary>
    private void GachaDropButtonTap(int aResult)
    {
        PopupManager.Instance.Hide();
    }

    /// <summary>
    /// Completion for both fly-outs. It resets the fly text to scale one at the background's
    /// position so the text can be reused.
    /// </summary>
    void onComplete()
    {
        Raider raider = Raider.Instance;
        raider._RefUiEnemyRaid._RaidTopBar.AddAmount(Raider.Instance.GetWinAmountForThisRaid());
        raider._RefUiEnemyRaid._RaidTopBar._RaidAmountAnimText.gameObject.SetActive(false);
        raider._RefUiEnemyRaid._RaidTopBar._RaidAmountAnimText.transform.localScale = Vector3.one;
        raider._RefUiEnemyRaid._RaidTopBar._RaidAmountAnimText.transform.localPosition = raider._RefUiEnemyRaid._RaidTopBar._Bg.transform.localPosition;
        LeanTween.scale(raider._RefUiEnemyRaid._RaidTopBar._RaidedAmount.gameObject, new Vector3(1.5f, 1.5f, 1.5f), 0.1f).setEasePunch();

        // In the pet path, ShowRaidPetPopUp already settles the chance and starts AddBetReward, so
        // doing it here would repeat them.
        if (Raider.Instance.IsRaidPetChance())
        {
            Debug.LogError("NOT ADDING MULTIPLIER");
        }
        else
        {
            // Invoke looks the method up by name, so renaming RaidingMonkeyAnimationExitEvent
            // breaks this call.
            Invoke("RaidingMonkeyAnimationExitEvent", 0.5f);
            StartCoroutine(AddBetReward());
        }

        if (mMonkeyPopup != null)
            Destroy(mMonkeyPopup, 0.5f);

    }

    /// <summary>
    /// After 2 seconds, if the bet multiplier is above 1 and the raid-done popup exists, the bet
    /// panel flies into the amount text and the total is multiplied: 1,000 collected at a
    /// multiplier of 3 becomes 3,000.
    /// </summary>
    IEnumerator AddBetReward()
    {
        yield return new WaitForSeconds(2f);
        Debug.LogError("AddBetReward 1");
        if (ProfileManager.Instance.pBetMultiplier > 1 && Raider.Instance._mRaidDonePopup != null)
        {
            Debug.LogError("AddBetReward 2");
            // The start position is saved so the panel can be put back after its tween.
            var pos = Raider.Instance._mRaidDonePopup.BetPanel.transform.position;
            LeanTween.move(Raider.Instance._mRaidDonePopup.BetPanel.gameObject, Raider.Instance._mRaidDonePopup._AmountText.transform.position, 0.3f).setEaseInOutBack();
            LeanTween.scale(Raider.Instance._mRaidDonePopup.BetPanel.gameObject, new Vector3(0.3f, 0.3f, 0.3f), 0.3f).setEaseInOutBack();

            yield return new WaitForSeconds(0.3f);
            Raider.Instance._mRaidDonePopup.BetPanel.transform.localScale = Vector3.one;
            Raider.Instance._mRaidDonePopup.BetPanel.transform.position = pos;
            Raider.Instance._CoinsCollected *= ProfileManager.Instance.pBetMultiplier;
            Raider.Instance._mRaidDonePopup.UpdateAmountText(Raider.Instance._CoinsCollected, true);
            Raider.Instance._mRaidDonePopup.BetPanel.gameObject.SetActive(false);


            LeanTween.scale(Raider.Instance._mRaidDonePopup._AmountText.gameObject, new Vector3(1.5f, 1.5f, 1.5f), 0.5f).setEasePunch();

            yield return new WaitForSeconds(0.5f);

            LeanTween.scale(Raider.Instance._mRaidDonePopup._AmountText.gameObject, new Vector3(1.5f, 1.5f, 1.5f), 0.5f).setEasePunch();

        }
    }

    /// <summary>
    /// Moves the given transform onto this card's local position and shows it.
    /// </summary>
    void SetPositionOfAnimation(Transform aTransform)
    {
        aTransform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z);
        aTransform.gameObject.SetActive(true);
    }

    /// <summary>
    /// Raid and WrongRaid both turn sprite touch back on after a zero-second wait.
    /// </summary>
    IEnumerator Raid()
    {
        yield return new WaitForSeconds(0);
        GameKeys.SpriteTouchable = true;
    }

    IEnumerator WrongRaid()
    {
        yield return new WaitForSeconds(0);
        GameKeys.SpriteTouchable = true;
    }
}
