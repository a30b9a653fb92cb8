using System.Collections;
using Mango;
using UnityEngine;

/// <summary>
/// The tutorial (FTUE) of a new player, run from the FORCED_FTUE_STEPS of the login answer
/// (GSHelper._fSteps). A step, once begun, shows or hides the build, rank and spin buttons, turns
/// swiping on when it has a SwipeActiveDirection and off when it is forced with neither that nor
/// the spin button, waits its InitialDelay (milliseconds), shows its popup with the PopupText term
/// and plays its gesture. The game's own events complete a forced step (FTUEStepComplete; a spin
/// step only while a spin runs), a tap completes a TapForNextStep step, and the server's
/// FTUE_COMPLETE completes the current step; after the last step the tutorial is complete and the
/// rest of the UI comes back.
/// </summary>
public class FTUEManager : MonoBehaviour
{
    #region Variables

    static FTUEManager sInstance;

    public int _CurrentStepIndex;
    public int _AttackCount;

    public GameObject _ButtonAddCoins;
    public GameObject _ButtonBuild;
    public GameObject _ButtonRank;
    public GameObject _ButtonSpin;
    // Menu, store and the other buttons a new player does not need yet.
    public GameObject[] _OtherUI;

    // The hand of the gestures; its states are the AnimationToPlay names, "SpinTap" and "BuildTap".
    public Animator _GestureAnimator;
    // Full-screen button wired to OnScreenTapped, shown while a step waits for a tap.
    public GameObject _TapCatcher;

    #endregion

    public static FTUEManager Instance
    {
        get
        {
            return sInstance;
        }
    }

    void Awake()
    {
        sInstance = this;
    }

    void Start()
    {
        _GestureAnimator.gameObject.SetActive(false);
        _TapCatcher.SetActive(false);
        HandleOtherUIVisibility();
        if (!ProfileManager.Instance._IsFTUEComplete && CurrentStep() != null)
        {
            StartCoroutine(BeginStep());
        }
    }

    #region Steps

    FTUESteps.Step CurrentStep()
    {
        FTUESteps lSteps = GSHelper.Instance._fSteps;
        if (lSteps == null || lSteps.Steps == null || _CurrentStepIndex >= lSteps.Steps.Count)
        {
            return null;
        }
        return lSteps.Steps[_CurrentStepIndex];
    }

    public bool IsForcedFTUE()
    {
        if (ProfileManager.Instance._IsFTUEComplete)
        {
            return false;
        }
        FTUESteps.Step lStep = CurrentStep();
        return lStep != null && lStep.IsForced;
    }

    public void FTUEStepComplete()
    {
        if (ProfileManager.Instance._IsFTUEComplete)
        {
            return;
        }

        if (IsForcedFTUE() && CurrentStep().IsSpinButtonActive && !SlotSpinningHandler.Instance._IsSpining)
        {
            return;
        }

        _TapCatcher.SetActive(false);
        StopGestureAnimation();
        _CurrentStepIndex++;
        if (CurrentStep() == null)
        {
            CompleteFTUE();
            return;
        }
        StartCoroutine(BeginStep());
    }

    IEnumerator BeginStep()
    {
        int lIndex = _CurrentStepIndex;
        FTUESteps.Step lStep = CurrentStep();
        Debug.Log("[FTUE] step " + lIndex + " | " + lStep.GameScreen + " | " + lStep.PopupText);
        HandleOtherUIVisibility();

        if (!string.IsNullOrEmpty(lStep.SwipeActiveDirection))
        {
            GameKeys.SwipeFunctionality = true;
        }
        else if (lStep.IsForced && !lStep.IsSpinButtonActive)
        {
            GameKeys.SwipeFunctionality = false;
        }

        if (lStep.InitialDelay > 0)
        {
            yield return new WaitForSeconds(lStep.InitialDelay / 1000f);
        }
        // The game may have completed the step during the delay.
        if (lIndex != _CurrentStepIndex || ProfileManager.Instance._IsFTUEComplete)
        {
            yield break;
        }

        if (!string.IsNullOrEmpty(lStep.Popup))
        {
            GenericPopup lPopup = PopupManager.Instance.ShowPopup(lStep.Popup, string.Empty, string.Empty, OnStepPopupResult, false);
            FTUEPopup lFTUEPopup = lPopup as FTUEPopup;
            if (lFTUEPopup != null && !string.IsNullOrEmpty(lStep.PopupText))
            {
                lFTUEPopup._TextPopup.text = GameUtility.GetEscapeSequenceFormattedText(I2Utility.Instance.GetTermValue(lStep.PopupText));
            }
        }
        else if (lStep.TapForNextStep)
        {
            _TapCatcher.SetActive(true);
        }

        PlayGesture(lStep.AnimationToPlay);
    }

    void OnStepPopupResult(int aResult)
    {
        PopupManager.Instance.Hide(false);
        FTUESteps.Step lStep = CurrentStep();
        if (lStep != null && lStep.TapForNextStep)
        {
            FTUEStepComplete();
        }
    }

    public void OnScreenTapped()
    {
        FTUESteps.Step lStep = CurrentStep();
        if (lStep != null && lStep.TapForNextStep)
        {
            FTUEStepComplete();
        }
    }

    void CompleteFTUE()
    {
        Debug.Log("[FTUE] complete");
        ProfileManager.Instance._IsFTUEComplete = true;
        StopGestureAnimation();
        _TapCatcher.SetActive(false);
        GameKeys.SwipeFunctionality = true;
        HandleOtherUIVisibility();
    }

    /// <summary>
    /// Button id of the upgrade screen that the current step lets the player tap (-1 none, 2 the
    /// first two, 5 all).
    /// </summary>
    public int GetCurrentUpgradeButtonIdToHighlight()
    {
        FTUESteps.Step lStep = CurrentStep();
        return lStep != null ? lStep.UpgradeButtonId : 5;
    }

    #endregion

    #region UI visibility

    /// <summary>
    /// After the tutorial every button shows; during it the other UI stays hidden and the build,
    /// rank and spin buttons follow the current step.
    /// </summary>
    public void HandleOtherUIVisibility()
    {
        bool lIsComplete = ProfileManager.Instance._IsFTUEComplete;
        FTUESteps.Step lStep = lIsComplete ? null : CurrentStep();

        for (int i = 0; i < _OtherUI.Length; i++)
        {
            _OtherUI[i].SetActive(lIsComplete);
        }
        _ButtonAddCoins.SetActive(lIsComplete && !ProfileManager.Instance.HasReachedEndState());
        _ButtonBuild.SetActive(lStep == null || lStep.IsBuildButtonActive);
        _ButtonRank.SetActive(lStep == null || lStep.IsRankButtonActive);
        _ButtonSpin.SetActive(lStep == null || lStep.IsSpinButtonActive);
    }

    #endregion

    #region Gestures

    public void PlaySpinTapAnimation()
    {
        PlayGesture("SpinTap");
    }

    public void PlayBuildTapAnimation()
    {
        PlayGesture("BuildTap");
    }

    public void StopGestureAnimation()
    {
        _GestureAnimator.gameObject.SetActive(false);
    }

    void PlayGesture(string aAnimation)
    {
        if (string.IsNullOrEmpty(aAnimation))
        {
            return;
        }
        _GestureAnimator.gameObject.SetActive(true);
        _GestureAnimator.Play(aAnimation);
    }

    #endregion

    #region Facebook reward

    /// <summary>
    /// First Facebook login of a player past the tutorial: collecting asks the server for the
    /// FB_REWARD and shows the coins arriving.
    /// </summary>
    public void ShowFBRewardPopup()
    {
        GenericPopup lPopup = PopupManager.Instance.ShowPopup("GenericPopup", "FACEBOOK BONUS", "Thanks for connecting with Facebook!\nHere is your reward.", OnFBRewardPopupResult);
        lPopup.HideCloseButton();
        lPopup.SetButtonText(I2Utility.Instance.GetTermValue("BUTTON_COLLECT"));
    }

    void OnFBRewardPopupResult(int aResult)
    {
        PopupManager.Instance.Hide();
        GSHelper.Instance.RewardOnFBlogin(() =>
        {
            if (ProfileManager._CoinUpdate != null)
            {
                ProfileManager._CoinUpdate();
            }
            Fx_Coin lFxCoin = FxManager.Instance.GetFxInstance(FxKeys.FxCoin.ToString()) as Fx_Coin;
            lFxCoin.ShowCoinFx(350);
        });
    }

    #endregion
}
