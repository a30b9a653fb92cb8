/*
 * Coordinates a three-reel slot spin. A spin-button tap resets the shared loop count and response
 * flag, takes a snapshot of the wallet, starts each reel looping with a stagger, then reads the
 * stored slot output and builds each reel's symbol strip around its result. Except for AAA and
 * RRR, the result is trimmed and sent through GSHelper.SpinPayout; the callback marks the response
 * as received and plays randomly chosen stop animations. When the third reel's stop animation
 * ends, SlotAnimationEvents calls TrimAndPerformResult, which shows the coin gain and announces
 * the payout. Sprites come from a per-restaurant atlas that is loaded when the component is
 * enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameSparks.Api.Requests;
using UnityEngine.UI;
using GameSparks.Api.Responses;
using System;
using UnityEngine.Events;
using UnityEngine.U2D;

public class SlotSpinningHandler : MonoBehaviour
{
    #region Variables
    public List<SlotSpinningAnimation> _ListSlotAnimation = new List<SlotSpinningAnimation>();
    public enum SLOTPAYOUT
    {
        /// <summary>
        /// These payout names match the formatted result: a three-of-a-kind is kept whole, and
        /// other results have A, R, E and S removed, leaving only coin and bag letters.
        /// </summary>
        C, CC, CCC, B, BB, BBB, AAA, SSS, EEE, RRR
    };
    public enum slotItems
    {
        /// <summary>
        /// Order matters. The int values 0..6 map to these members and to the letters in _Items,
        /// and reels pick random symbols by that value.
        /// </summary>
        C, B, A, R, E, S, J
    };

    /// <summary>
    /// Letters indexed by slotItems value; TrimAndFormResult uses entries 2 to 5.
    /// </summary>
    private string[] _Items = new string[7] { "C", "B", "A", "R", "E", "S", "J" };
    private bool isShuffleSprites = true;

    /// <summary>
    /// The three waits are the gap between reels starting, the gap between reels stopping, and the
    /// pause after the last stop.
    /// </summary>
    public float _WaitStart;
    public float _WaitStop = 0.25f;
    public float _WaitBlurDisable = .3f;

    public bool _IsJackPot;
    public Sprite _SpriteCoin;
    public Sprite _SpriteBag;
    public Sprite _SpriteAttack;
    public Sprite _SpriteEnergy;
    public Sprite _SpriteRaid;
    public Sprite _SpriteShield;
    public Sprite _SpriteJackPot;

    public CameraFilterPack_Blur_Regular _RefCameraFilterPack_Blur_Regular;

    /// <summary>
    /// Raised after the coin gain is shown when a spin's cycle ends; _OnslotStopped receives the
    /// parsed payout.
    /// </summary>
    public static UnityAction _OneSlotCycleCompleted;
    public static UnityAction<SLOTPAYOUT> _OnslotStopped = null;
    public SpriteAtlas _CurrentSpriteAtlas = null;

    private string mCurrRestaurantName;
    public long _PrevCoinAmount;
    public int _PrevShieldAmount;
    public String _PrevSlotOutput;
    public bool _IsSpining = false;
    public SlotSpiningAnim[] _SlotAnims;
    public int _PrevSpinAmount;
    public int _PrevStarCount;
    public int _StarToHold;

    /// <summary>
    /// Shared with SlotAnimationEvents and pushed to every reel's Animator as LoopCount.
    /// </summary>
    public static int _LoopCount;
    /// <summary>
    /// Set once the spin result is known; reels count loops only after it is set.
    /// </summary>
    public static bool _SlotResponseRecieved;

    private string mSlotResult;
    private int mSlotspinCount;

    private static SlotSpinningHandler sInstance;
    private static System.Action sh;
    private static System.Action si;

    #endregion

    #region Properties
    /// <summary>
    /// Falls back to searching the scene when accessed before Awake has run.
    /// </summary>
    public static SlotSpinningHandler Instance
    {
        get
        {
            if (sInstance == null)
            {
                sInstance = GameObject.FindObjectOfType<SlotSpinningHandler>();
            }
            return sInstance;
        }
    }
    #endregion
    #region Main
    void Awake()
    {
        sInstance = this;

        if (_RefCameraFilterPack_Blur_Regular == null)
        {
            _RefCameraFilterPack_Blur_Regular = Camera.allCameras[0].GetComponent<CameraFilterPack_Blur_Regular>();
        }
        // Sets the first baseline for the coin gain shown after a spin.
        _PrevCoinAmount = ProfileManager.Instance._UserProfile._UserWallet._Coins;
        isShuffleSprites = true;
    }

    void Start()
    {
        _IsJackPot = false;
    }

    void OnEnable()
    {
        SpinController._OnSpinButtonTapped += SpinSlot;
        // The atlas is reloaded when none is loaded yet, or when the theme's restaurant differs
        // from the one last requested.
        if (_CurrentSpriteAtlas == null || string.CompareOrdinal(ProfileManager.Instance._CurrThemeData._RestaurantName, mCurrRestaurantName) != 0)
        {
            StartCoroutine(GetCurrentAtlas());
        }
        CameraController._OnSuccessFullCameraMoved += OnSuccessFullCameraMoved;
    }

    void OnDisable()
    {
        SpinController._OnSpinButtonTapped -= SpinSlot;
        CameraController._OnSuccessFullCameraMoved -= OnSuccessFullCameraMoved;
    }
    #endregion
    #region Functions

    IEnumerator GetCurrentAtlas()
    {
        // Recorded when the load starts; OnEnable compares it with the current theme.
        mCurrRestaurantName = ProfileManager.Instance._CurrThemeData._RestaurantName;
        StartCoroutine(ResourceManager.Instance.GetAtlas(ProfileManager.Instance._CurrThemeData._FolderPath, ProfileManager.Instance._CurrThemeData._RestaurantName + "_slot_atlas", (SpriteAtlas t) =>
        {
            if (t != null)
            {
                _CurrentSpriteAtlas = t;
            }
            return;
        }));

        // Waits until the load callback delivers a non-null atlas, which GetSprite needs.
        yield return new WaitUntil(() => _CurrentSpriteAtlas != null);
        // Only the first loaded atlas fills the reels with a random result in 0..5 (never J);
        // later reloads skip this step.
        if (isShuffleSprites)
        {
            for (int i = 0; i < 3; i++)
            {
                int rand = UnityEngine.Random.Range(0, 6);
                _ListSlotAnimation[i].GetSuffleSlotSpriteList(rand);
            }
            isShuffleSprites = false;
        }
    }

    void SpinSlot()
    {
        // Cleared here so that loops are not counted against the previous spin's result.
        _LoopCount = 0;
        _SlotResponseRecieved = false;
        SpinAnimation();
    }
    public void SpinAnimation()
    {
        StartCoroutine(StartLoopAnimation());
    }

    public void StopAnimation()
    {
        StartCoroutine(StopLoopAnimation());
    }

    IEnumerator StopLoopAnimation()
    {
        // One row of _SlotAnims is chosen per stop, and reel i plays that row's i-th stop
        // animation, so the row needs an entry for each reel.
        var rand = UnityEngine.Random.Range(0, _SlotAnims.Length);
        for (int i = 0; i < _ListSlotAnimation.Count; i++)
        {
            _ListSlotAnimation[i].StopLoopAnimation(_SlotAnims[rand]._SlotSpiningAnim[i]);
            // Staggers the reels' stops by _WaitStop seconds.
            yield return new WaitForSeconds(_WaitStop);
        }

        Debug.Log("Stop Loop Animation called : " + _SlotAnims[rand]._SlotSpiningAnim[0] + "" + _SlotAnims[rand]._SlotSpiningAnim[1] + "" + _SlotAnims[rand]._SlotSpiningAnim[2]);
        yield return new WaitForSeconds(_WaitBlurDisable);
    }

    IEnumerator StartLoopAnimation()
    {
        // Wallet values are recorded before the spin so that RewardcoinUpdate can show the
        // difference afterwards.
        _PrevCoinAmount = ProfileManager.Instance._UserProfile._UserWallet._Coins;
        _PrevShieldAmount = ProfileManager.Instance._UserProfile._UserWallet._Shields;
        _PrevSpinAmount = ProfileManager.Instance._UserProfile._UserWallet._FreeSpins + ProfileManager.Instance._UserProfile._UserWallet._ExtraSpins;
        _IsSpining = true;
        mSlotResult = string.Empty;
        string slotOutput = string.Empty;
        for (int i = 0; i < _ListSlotAnimation.Count; i++)
        {
            _ListSlotAnimation[i].PlayLoopAnimation();
            yield return new WaitForSeconds(_WaitStart);
        }

        slotOutput = ProfileManager.Instance._UserProfile._UserScriptData._SlotOutput;
        _PrevSlotOutput = slotOutput;
        Debug.Log("CURRENT SLOT OUTPUT : " + slotOutput);
        FTUEManager.Instance.StopGestureAnimation();
        // An empty stored output is replaced by a fixed three-letter result so that the spin can
        // still finish.
        if (string.IsNullOrEmpty(slotOutput))
        {
            Debug.Log("<color=red>SLOT OUTPUT IS NULL. GIVING FAKE OUTPUT</color>");
            slotOutput = "BAR";
        }
        for (int i = 0; i < 3; i++)
        {
            // Each of the first three characters must name a slotItems member, or Enum.Parse
            // throws, and the output must have at least three characters.
            int aItemResultSlot = (int)Enum.Parse(typeof(slotItems), slotOutput[i].ToString());
            _ListSlotAnimation[i].GetSuffleSlotSpriteList(aItemResultSlot);
        }

        mSlotResult = slotOutput;

        // AAA and RRR skip the payout request: the response flag is set and stopping starts at
        // once, and the spin count is only incremented through GSHelper.
        if (string.CompareOrdinal(mSlotResult, "AAA") != 0 && string.CompareOrdinal(mSlotResult, "RRR") != 0)
        {
            GetNextSpinResponse();
        }
        else
        {
            InteruptionHandler.Instance.type = IntreputionTYPE.NONE;
            SlotSpinningHandler._SlotResponseRecieved = true;
            StartCoroutine(this.StopLoopAnimation());
            GSHelper.Instance.IncrementSpinCount(null);
        }

        // Counts spins up to 100, then wraps: the spin after the count reaches 100 sets it back to
        // 0.
        if (mSlotspinCount < 100)
        {
            mSlotspinCount++;
        }
        else
        {
            mSlotspinCount = 0;
        }
    }

    /// <summary>
    /// Removes every E, A, R and S and keeps coin and bag letters; for example, CAC becomes CC and
    /// ARE becomes an empty string.
    /// </summary>
    private string TrimAndFormResult(string aStr)
    {
        aStr = aStr.Replace(_Items[4], string.Empty);
        aStr = aStr.Replace(_Items[2], string.Empty);
        aStr = aStr.Replace(_Items[3], string.Empty);
        aStr = aStr.Replace(_Items[5], string.Empty);
        return aStr;
    }

    public IEnumerator TrimAndPerformResult()
    {
        if (ProfileManager._CoinUpdate != null)
        {
            ProfileManager._CoinUpdate();
        }
        // A three-of-a-kind such as EEE stays whole so that it can match its SLOTPAYOUT name;
        // mixed results are trimmed.
        if (mSlotResult[0] == mSlotResult[1] && mSlotResult[1] == mSlotResult[2])
        {

        }
        else
        {
            mSlotResult = TrimAndFormResult(mSlotResult);
        }

        // Empty after trimming means no coin or bag landed, and a mix (CBC) or the jackpot item
        // names no payout either, so no payout is reported.
        if (_OnslotStopped != null && Enum.IsDefined(typeof(SLOTPAYOUT), mSlotResult))
        {
            // For AAA and RRR this method shows no coin gain and does not raise
            // _OneSlotCycleCompleted.
            if (string.CompareOrdinal(mSlotResult, "AAA") != 0 && string.CompareOrdinal(mSlotResult, "RRR") != 0)
            {
                StartCoroutine(RewardcoinUpdate(false));
            }

            // Lets the coin update start before listeners hear the payout.
            yield return new WaitForSeconds(0.1f);
            _OnslotStopped.Invoke((SLOTPAYOUT)Enum.Parse(typeof(SLOTPAYOUT), mSlotResult));
            // While the FTUE is incomplete, a forced step is completed; otherwise the spin tap
            // animation plays, except after AAA, RRR, EEE or SSS.
            if (!ProfileManager.Instance._IsFTUEComplete)
            {
                if (FTUEManager.Instance.IsForcedFTUE())
                {
                    FTUEManager.Instance.FTUEStepComplete();
                }
                else if ((string.CompareOrdinal(mSlotResult, "AAA") != 0 && string.CompareOrdinal(mSlotResult, "RRR") != 0 && string.CompareOrdinal(mSlotResult, "EEE") != 0 && string.CompareOrdinal(mSlotResult, "SSS") != 0))
                {
                    FTUEManager.Instance.PlaySpinTapAnimation();
                }
            }

        }
        else if (string.CompareOrdinal(mSlotResult, "AAA") != 0 && string.CompareOrdinal(mSlotResult, "RRR") != 0)
        {
            // A result without a defined payout, or with no listener, shows the coin gain and ends
            // the cycle straight away, except for AAA and RRR.
            StartCoroutine(RewardcoinUpdate(true));
            if (!ProfileManager.Instance._IsFTUEComplete && FTUEManager.Instance.IsForcedFTUE())
            {
                FTUEManager.Instance.FTUEStepComplete();
            }
        }

        // While continue-spin is on, _IsSpining and isRewardRecieved are left unchanged.
        if (!SpinController.Instance._IsContinueSpin)
        {
            _IsSpining = false;
            SpinController.Instance.isRewardRecieved = false;
        }
        yield break;
    }

    public Sprite GetSprite(slotItems aSlotItems, bool aIsBlurred = false)
    {
        // Sprite names come from the current theme, and a blurred lookup appends _Blur to the same
        // name. The atlas must already be loaded.
        string blur = aIsBlurred ? "_Blur" : string.Empty;
        switch (aSlotItems)
        {
            case slotItems.C:
                return _CurrentSpriteAtlas.GetSprite(ProfileManager.Instance._CurrThemeData._CoinSlotUrl + blur);
            case slotItems.B:
                return _CurrentSpriteAtlas.GetSprite(ProfileManager.Instance._CurrThemeData._BagSlotUrl + blur);
            case slotItems.A:
                return _CurrentSpriteAtlas.GetSprite(ProfileManager.Instance._CurrThemeData._AttackSlotUrl + blur);
            case slotItems.E:
                return _CurrentSpriteAtlas.GetSprite(ProfileManager.Instance._CurrThemeData._EnergySlotUrl + blur);
            case slotItems.R:
                return _CurrentSpriteAtlas.GetSprite(ProfileManager.Instance._CurrThemeData._RaidSlotUrl + blur);
            case slotItems.S:
                return _CurrentSpriteAtlas.GetSprite(ProfileManager.Instance._CurrThemeData._ShieldSlotUrl + blur);
            case slotItems.J:
                return _CurrentSpriteAtlas.GetSprite(ProfileManager.Instance._CurrThemeData._JackPotSlotUrl + blur);
        }
        // Reached only for values outside slotItems, such as a -1 strip entry cast to the enum.
        return _SpriteCoin;
    }

    void OnSuccessFullCameraMoved(ProfileManager.ScreenType aScreenType)
    {
        // Both screen types end the cycle through RewardcoinUpdate, after 0.5 and 1 second
        // respectively.
        if (aScreenType == ProfileManager.ScreenType.EnemyAttack)
        {
            StartCoroutine(RewardcoinUpdate(true, 0.5f));
        }
        if (aScreenType == ProfileManager.ScreenType.EnemyRaid)
        {
            StartCoroutine(RewardcoinUpdate(true, 1f));
        }
    }

    public void SetRewardCoinText(string s)
    {
        // Punch-scales the label to 1.2 over 0.4 seconds, then resets its scale to one.
        LeanTween.scale(SpinController.Instance._RewardCoinText.gameObject, Vector3.one * 1.2f, 0.4f)
            .setEasePunch()
            .setOnComplete(() =>
            {
                SpinController.Instance._RewardCoinText.transform.localScale = Vector3.one;
            });
        SpinController.Instance._RewardCoinText.text = s;
    }

    public void SetRewardCoinText(long num)
    {
        LeanTween.scale(SpinController.Instance._RewardCoinText.gameObject, Vector3.one * 1.2f, 0.4f)
            .setEasePunch()
            .setOnComplete(() =>
            {
                SpinController.Instance._RewardCoinText.transform.localScale = Vector3.one;
            });
        SpinController.Instance._RewardCoinText.text = GameUtility.GetTextInInterantionalNumberSystem(num);
    }

    IEnumerator RewardcoinUpdate(bool aIsCycleCompleted, float waitTime = 0.1f)
    {
        // This is the gain since the last snapshot; for example, 1,500 coins now against 1,200
        // saved gives 300. A positive gain also goes through SetRewardCoinText, and the lines
        // below set the label to the same number in every case, including zero or negative.
        long coin = ProfileManager.Instance._UserProfile._UserWallet._Coins - _PrevCoinAmount;
        if (coin > 0)
        {
            SetRewardCoinText(coin);
        }
        LeanTween.scale(SpinController.Instance._RewardCoinText.gameObject, Vector3.one * 1.2f, 0.4f)
            .setEasePunch()
            .setOnComplete(() =>
            {
                SpinController.Instance._RewardCoinText.transform.localScale = Vector3.one;
            });
        SpinController.Instance._RewardCoinText.text = GameUtility.GetTextInInterantionalNumberSystem(coin);
        yield return new WaitForSeconds(waitTime);
        // Listeners are told the cycle is over only after the wait.
        if (aIsCycleCompleted && _OneSlotCycleCompleted != null)
        {
            _OneSlotCycleCompleted.Invoke();
        }
    }
    
    public void GetNextSpinResponse()
    {
        string slotOutput = mSlotResult;
        // SSS and EEE are sent whole; every other result is trimmed to its coin and bag letters
        // before the payout request.
        if (string.CompareOrdinal(slotOutput, "SSS") != 0 && string.CompareOrdinal(slotOutput, "EEE") != 0)
        {
            slotOutput = TrimAndFormResult(slotOutput);
        }
        GSHelper.Instance.SpinPayout(slotOutput, ProfileManager.Instance.pBetMultiplier, 0, string.Empty, 0, 0, -1,
            new Action<LogEventResponse>((LogEventResponse response) =>
            {
                InteruptionHandler.Instance.type = IntreputionTYPE.NONE;
                Debug.Log("NEXT SLOT OUTPUT : " + ProfileManager.Instance._UserProfile._UserScriptData._SlotOutput);
                // Marking the result as received lets the third reel start counting loops; the
                // reels then begin stopping.
                SlotSpinningHandler._SlotResponseRecieved = true;
                StartCoroutine(this.StopLoopAnimation());
            }));
    }
    #endregion
}
