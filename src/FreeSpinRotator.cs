/*
 * Drives a two-mode daily reward wheel, free and paid, whose result comes from a server call.
 * OnEnable and the refill event choose a mode, and InitializeWheel swaps sprites, panels and
 * reward labels to match. StartSpin plays a looping animation while GSHelper fetches the result
 * index, then turns the wheel child to that slice. OncompeleteTemp counts loops until it triggers
 * the stop animation, OnStopAnimationCompleteTemp shows the collect panel, and CollectReward
 * credits coins, sends an analytics event and lays out the next mode. A TimedProperty countdown,
 * started from the server regen time, feeds the "Free Spin in" label.
 */
using System.Collections.Generic;
using GameSparks.Api.Responses;
using GameSparks.Core;
using TimeWork;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


public class FreeSpinRotator : MonoBehaviour {
	/// <summary>
	/// The getter reads the profile flag, but the setter stores nothing: a value of 1 only re-lays
	/// the wheel in Purchase mode, and any other value is ignored.
	/// </summary>
	public int isPurchaseAvilable {
		get {
			return ProfileManager.Instance._UserProfile._UserScriptData._PaidSpinPurchased;
		}
		set {
			if (value == 1) {
				InitializeWheel (DailySpinController.DailySpinType.Purchase);
			}
		}
	}
	public Animator _SpinWheelAnimator;
	public GameObject _SpinWheelChild;
	/// <summary>
	/// Overwritten in the StartSpin callback with the angle of the slice the server picked.
	/// </summary>
	private float targetRotation = 45f;
	public TextMesh[] _SpinResultTexts;
	public Sprite _FreeDailySpinBG, _PaidDailySpinBG;
	public Sprite _FreeDailySpinBase, _PaidDailySpinBase;
	public Sprite _FreeDailySpinMiddlePoint, _PaidDailySpinMiddlePoint;
	public Button _FreeSpinButton, _PaidSpinButton;
	public bool _IsSpinning = false;
	public SpriteRenderer _SpriteRenderBg, _SpriteRenderBase, _SpriteRenderMiddlePoint;
	DailySpinController.DailySpinType _CurrSpinType;
	public GameObject FreeSpinPanel, CollectFreeSpinRewardPanel, PurchaseSpinPanel, PaidSpinPanel, CollectPaidSpinRewardPanel;
	public Text _TextFreeSpinCoin, _TextBtnFreeCollect, _LPurchaseSpinInfo, _TextBtnPurchase, _LFreeSpinIn, _LPaidMultiPlyYourReward, _LPaidSpinInfo,
	_TextBtnPaid, _TextBaseValue, _TextMultiPlier, _TextTotalValue, _TextBtnPaidCollect;
	private int mTotalRotationCount = 10;
	private float mInTime = 0.5f;
	private List<int> mChanceList = new List<int>();
	private int mChanceCalculationCount = 100;
	private TimedProperty mSpinTimer;
	public Button _PurchaseButton;
	/// <summary>
	/// Server-chosen slice index; it sets the wheel angle, the shown reward and the amount
	/// credited, so it must stay unchanged from the spin response until CollectReward.
	/// </summary>
	private int mAngleIndex;
	/// <summary>
	/// False until the spin response arrives; OncompeleteTemp will not stop the loop animation
	/// before it is true.
	/// </summary>
	private bool mResponseReceived = false;

	/// <summary>
	/// Counts loop completions in OncompeleteTemp; the spin callback resets it to 0.
	/// </summary>
	int rotationCount;
	int currTime;
	void Awake () {
	}

	/// <summary>
	/// Also unsubscribes here; removing a handler that is not attached has no effect.
	/// </summary>
	void OnDestroy () {
		DailySpinController._FreeSpinRefilled -= OnFreeDailySpinRefilled;
	}

	void OnEnable () {
		// Every panel is hidden first, and InitializeWheel below turns on only those that belong
		// to the chosen mode.
		FreeSpinPanel.SetActive (false);
		CollectFreeSpinRewardPanel.SetActive (false);
		PurchaseSpinPanel.SetActive (false);
		PaidSpinPanel.SetActive (false);
		CollectPaidSpinRewardPanel.SetActive (false);
		// Paired with the unsubscribe in OnDisable, so the handler is added once at a time.
		DailySpinController._FreeSpinRefilled += OnFreeDailySpinRefilled;
		// Free mode needs an available free spin and no pending purchased spin; a purchased spin
		// takes precedence and shows the paid wheel.
		if (DailySpinController.Instance.IsFreeSpinAvailable () && isPurchaseAvilable == 0) {
			InitializeWheel (DailySpinController.DailySpinType.Free);
		} else {
			InitializeWheel (DailySpinController.DailySpinType.Purchase);
		}
	}

	void OnDisable () {
		// Resets the wheel child so the next opening starts from angle 0 and not from the last
		// result.
		_SpinWheelChild.transform.eulerAngles = Vector3.zero;
		DailySpinController._FreeSpinRefilled -= OnFreeDailySpinRefilled;
	}

	void OnFreeDailySpinRefilled () {
		// Checks pDailyspinPurchased, which is a different flag from isPurchaseAvilable.
		if (!ProfileManager.Instance.pDailyspinPurchased) {
			InitializeWheel (DailySpinController.DailySpinType.Free);
		}
	}

	public void OnSpinResponse () {
		long deactiveTime = ProfileManager.Instance._UserProfile._UserScriptData._FreeDailySpinRegenTime;
		long CT = ProfileManager.Instance._UserProfile._UserScriptData._CurrentTime;
		// Seconds left by server time; for example, a regen time of 1000 and a current time of 400
		// give 600. The device-clock figure below is only logged.
		long duration = deactiveTime - CT;
		Debug.Log ("SpinTimer - deactiveTime : " + deactiveTime + " | CT : " + CT + " | duration : " + duration);
		int deviceDuration = ProfileManager.Instance._UserProfile._UserScriptData._FreeDailySpinRegenTime - GameUtility.CurrentEpochTime ();
		Debug.Log ("SpinTimer - deactiveTime : " + ProfileManager.Instance._UserProfile._UserScriptData._FreeDailySpinRegenTime + " | CT : " + GameUtility.CurrentEpochTime () + " | duration : " + deviceDuration + "Free Spin in " + GameUtility.GetFormattedTime (deviceDuration));
		// A timer starts only when time is left and no timer is running, so repeated calls do not
		// restart a live countdown.
		if (duration > 0) {
			if (mSpinTimer != null && !mSpinTimer.IsRunning ()) {
				StartTimer (duration);
			}else if(mSpinTimer == null) {
				StartTimer (duration);
			}
		}
	}

	void StartTimer (long aDuration) {
		// The old timer is torn down first so its ValueChanged handler is not left attached
		// alongside the new one.
		if (mSpinTimer != null) {
			DestroyTimer ();
		}
		Debug.Log ("Starting new SpinTimer for " + aDuration + " secs");
		mSpinTimer = new TimedProperty ();
		mSpinTimer.ValueChanged += SpinTimer_ValueChanged;
		mSpinTimer.Init ("K_FREE_SPIN_TIMER", aDuration, 1, false, true);
	}

	void DestroyTimer () {
		if (mSpinTimer != null) {
			Debug.Log ("<color=red>DestroyTimer : K_FREE_SPIN_TIMER</color>");
			mSpinTimer.ValueChanged -= SpinTimer_ValueChanged;
			GlobalTimer.Instance.UnRegisterProperty (mSpinTimer);
			mSpinTimer.ClearTimerIds ();
			mSpinTimer = null;
		}
	}

	void SpinTimer_ValueChanged (int aValue) {
		if (aValue <= 0) {
			Debug.Log ("<color=green>SpinTimer_ValueChanged :   - START</color>");
		} else {
			Debug.Log ("<color=red>SpinTimer_ValueChanged :   - END</color>");
			DestroyTimer ();
		}
	}

	public void InitializeWheel (DailySpinController.DailySpinType spinType) {
		// Runs first so that mSpinTimer may exist before the Purchase branch reads its remaining
		// time.
		OnSpinResponse ();
		// Resets this object's own rotation, while spins turn _SpinWheelChild.
		transform.eulerAngles = Vector3.zero;
		// The mode setup is repeated on every pass; label i reads SpinRewardValue[i], so each
		// reward list needs at least as many entries as there are texts.
		for (int i = 0; i < _SpinResultTexts.Length; i++) {
			if (spinType == DailySpinController.DailySpinType.Free) {
				FreeSpinPanel.SetActive (true);
				_FreeSpinButton.gameObject.SetActive (true);
				PurchaseSpinPanel.gameObject.SetActive (false);
				_CurrSpinType = DailySpinController.DailySpinType.Free;
				_SpriteRenderBg.sprite = _FreeDailySpinBG;
				_SpriteRenderBase.sprite = _FreeDailySpinBase;
				_SpriteRenderMiddlePoint.sprite = _FreeDailySpinMiddlePoint;
				_SpinResultTexts [i].text = GameUtility.FormatLongNumber (ProfileManager.Instance._UserProfile._UserLoginData._FreeDailySpinValues.SpinRewardValue [i]);
				_FreeSpinButton.gameObject.SetActive (true);
				_PaidSpinButton.gameObject.SetActive (false);
			} else if (spinType == DailySpinController.DailySpinType.Purchase) {
				// With a paid spin already bought, the free spin button is shown to start the paid
				// wheel and the purchase offer is hidden.
				if (isPurchaseAvilable == 1) {
					_FreeSpinButton.gameObject.SetActive (true);
					PurchaseSpinPanel.SetActive (false);
				} else {
					PurchaseSpinPanel.SetActive (true);
					_FreeSpinButton.gameObject.SetActive (false);
				}
				_CurrSpinType = DailySpinController.DailySpinType.Purchase;
				_SpriteRenderBg.sprite = _PaidDailySpinBG;
				_SpriteRenderBase.sprite = _PaidDailySpinBase;
				_SpriteRenderMiddlePoint.sprite = _PaidDailySpinMiddlePoint;
				_SpinResultTexts [i].text = GameUtility.FormatLongNumber (ProfileManager.Instance._UserProfile._UserLoginData._PaidDailySpinValues.SpinRewardValue [i]);
				_LPurchaseSpinInfo.text = "Now 10x Better!";
				_TextBtnPurchase.text = "Spin For " + IAPManager.Instance.GetProduct ("PAID_SPIN").GoodsCost;
				if (mSpinTimer != null) {
					_LFreeSpinIn.text = "Free Spin in " + mSpinTimer.GetFormattedRemaningTime ();
				}
			}
		}
	}

	public int _RewardCount {
		// The free payout count sets the slice size for both modes.
		get { return StaticGameData.Instance._DailySpinPayoutList [0]._FreeDailySpinPayout.Count; }
	}
	void Start () {
	}

	void Update () {
		// Releasing R resets the rotation and starts a spin without going through the buttons.
		if (Input.GetKeyUp (KeyCode.R)) {
			transform.eulerAngles = Vector3.zero;
			StartSpin ();
		}
		if (mSpinTimer != null && _LFreeSpinIn.IsActive ()) {
			// The label is rebuilt every frame from the device clock; the timer only decides
			// whether this runs.
			int duration = ProfileManager.Instance._UserProfile._UserScriptData._FreeDailySpinRegenTime - GameUtility.CurrentEpochTime ();
			_LFreeSpinIn.text = "Free Spin in " + GameUtility.GetFormattedTime (duration);
		}
	}

	public void StartSpin () {
		if (UiTopBar._HideSlotMachineButton != null) {
			UiTopBar._HideSlotMachineButton (false);
		}
		_SpinWheelAnimator.SetTrigger ("Spin_Loop");
		_SpinWheelChild.transform.eulerAngles = Vector3.zero;
		// Set back to false here so that loops counted before the answer cannot stop the wheel.
		mResponseReceived = false;
		GSHelper.Instance.GetDailySpinResult (response => {
			if (response.HasErrors) {
				Debug.Log (response.Errors.JSON);
				// An error answer gives no reward: the wheel is laid out again for another try.
				_IsSpinning = false;
				InitializeWheel (_CurrSpinType);
				return;
			} else {
				List<GSData> GSDataList_DailySpin = response.ScriptData.GetGSDataList ("DAILY_SPIN_PAYOUT");
				// The slice index is taken from the first entry of DAILY_SPIN_PAYOUT.
				mAngleIndex = (int)GSDataList_DailySpin [0].GetNumber ("RESULT_INDEX").Value;
				GSHelper.Instance.SpinRewardValue = response.ScriptData.GetGSDataList ("SpinRewardValue");
				// The reward values are refreshed before any label or credit reads them with
				// mAngleIndex.
				ProfileManager.Instance._UserProfile._UserLoginData.OnDailySpinDataReceived (GSHelper.Instance.SpinRewardValue);
				// The regen and current times are updated only while a free spin is available, as
				// checked after the refresh.
				if (DailySpinController.Instance.IsFreeSpinAvailable ()) {
					ProfileManager.Instance._UserProfile._UserScriptData._FreeDailySpinRegenTime = (int)GSDataList_DailySpin [0].GetNumber ("REMAINANING_TIME").Value;
					ProfileManager.Instance._UserProfile._UserScriptData._CurrentTime = (int)GSDataList_DailySpin [0].GetNumber ("CURRENT_TIME").Value;
				}
			}
			rotationCount = 0;
			// Integer math: with 8 rewards and index 3, 360 / 8 = 45 and 45 * 3 = 135 degrees;
			// with 7 rewards, 360 / 7 = 51, so index 3 gives 153. A reward count of 0 throws
			// DivideByZeroException.
			targetRotation = 360 / _RewardCount * mAngleIndex;
			mResponseReceived = true;
			Debug.Log ("targetRotation : " + targetRotation + " | aAgnleIndex : " + mAngleIndex);
			// Duration 0 turns the child at once; the child was zeroed in StartSpin, so the turn
			// is from 0.
			LeanTween.rotateAround (_SpinWheelChild, Vector3.forward, targetRotation, 0);
		});
	}

	void OncompeleteTemp () {
		// Counting resumes from 0 after the response. The first two calls raise it to 1 and then
		// 2, and the third call sees 2 > 1 and triggers Spin_Stop.
		if (mResponseReceived && rotationCount > 1) {
			transform.eulerAngles = Vector3.zero;
			rotationCount = 0;
			_SpinWheelAnimator.SetTrigger ("Spin_Stop");
		} else {
			rotationCount++;
		}
	}

	public void OnStopAnimationCompleteTemp () {
		Debug.Log ("Completed");
		OnRotationComplete ();
		// Refreshes the countdown, since the spin response may have moved the regen time.
		OnSpinResponse ();
	}

	void OnRotationComplete () {
		if (_CurrSpinType == DailySpinController.DailySpinType.Free) {
			FreeSpinPanel.SetActive (false);
			CollectFreeSpinRewardPanel.SetActive (true);
			// Both modes write the amount to _TextFreeSpinCoin, reading the list refreshed in the
			// spin callback.
			_TextFreeSpinCoin.text = GameUtility.GetTextInInterantionalNumberSystem (ProfileManager.Instance._UserProfile._UserLoginData._FreeDailySpinValues.SpinRewardValue [mAngleIndex]);
		} else {
			PurchaseSpinPanel.SetActive (false);
			CollectPaidSpinRewardPanel.SetActive (true);
			_TextFreeSpinCoin.text = GameUtility.GetTextInInterantionalNumberSystem (ProfileManager.Instance._UserProfile._UserLoginData._PaidDailySpinValues.SpinRewardValue [mAngleIndex]);
		}
	}

	public void CollectReward () {
		if (UiTopBar._HideSlotMachineButton != null) {
			UiTopBar._HideSlotMachineButton (true);
		}
		var coinFx = FxManager.Instance.GetFxInstance ("FxCoin") as Fx_Coin;
		coinFx.ShowCoinFx (350, null);
		// Has no effect, because the setter ignores 0; the next line clears the profile flag
		// itself.
		isPurchaseAvilable = 0;
		ProfileManager.Instance._UserProfile._UserScriptData._PaidSpinPurchased = 0;
		if (_CurrSpinType == DailySpinController.DailySpinType.Free) {
			CollectFreeSpinRewardPanel.SetActive (false);
			DailySpinTimer.Instance.OnActivateTimerClicked ();
			// The wheel is switched to the paid layout before the coins are credited. The free
			// reward is read by mAngleIndex, which InitializeWheel does not touch.
			InitializeWheel (DailySpinController.DailySpinType.Purchase);
			ProfileManager.Instance._UserProfile._UserWallet.UpdateCoins (ProfileManager.Instance._UserProfile._UserWallet._Coins + ProfileManager.Instance._UserProfile._UserLoginData._FreeDailySpinValues.SpinRewardValue [mAngleIndex]);
			Dictionary<string, string> FB_Event_Params = FireBaseAnalytics.Instance.DefaultParams ();
			FB_Event_Params.Add ("spin_type", "free");
			FB_Event_Params.Add ("day_number", ProfileManager.Instance._UserProfile._UserScriptData._FreeDailySpinDayCounter.ToString ());
			FB_Event_Params.Add ("currency_name", "Coins");
			FB_Event_Params.Add ("quantity", ProfileManager.Instance._UserProfile._UserLoginData._FreeDailySpinValues.SpinRewardValue [mAngleIndex].ToString ());
			FB_Event_Params.Add ("type", "source");
			FireBaseAnalytics.Instance.SendEvent ("spin_wheel", FB_Event_Params);

		} else {
			// The purchase flag was just cleared, so the choice below depends only on whether a
			// free spin is available.
			CollectPaidSpinRewardPanel.SetActive (false);
			DailySpinController.DailySpinType toShow = DailySpinController.DailySpinType.Free;
			if (DailySpinController.Instance.IsFreeSpinAvailable () && isPurchaseAvilable == 0) {
				toShow = DailySpinController.DailySpinType.Free;
			} else {
				toShow = DailySpinController.DailySpinType.Purchase;
			}
			ProfileManager.Instance._UserProfile._UserWallet.UpdateCoins (ProfileManager.Instance._UserProfile._UserWallet._Coins + ProfileManager.Instance._UserProfile._UserLoginData._PaidDailySpinValues.SpinRewardValue [mAngleIndex]);
			InitializeWheel (toShow);
			Dictionary<string, string> FB_Event_Params = FireBaseAnalytics.Instance.DefaultParams ();
			FB_Event_Params.Add ("spin_type", "paid");
			FB_Event_Params.Add ("day_number", ProfileManager.Instance._UserProfile._UserScriptData._FreeDailySpinDayCounter.ToString ());
			FB_Event_Params.Add ("currency_name", "Coins");
			FB_Event_Params.Add ("quantity", ProfileManager.Instance._UserProfile._UserLoginData._PaidDailySpinValues.SpinRewardValue [mAngleIndex].ToString ());
			FB_Event_Params.Add ("type", "source");
			FireBaseAnalytics.Instance.SendEvent ("spin_wheel", FB_Event_Params);
		}
		// Cleared after either branch, so a new spin can begin once the reward is taken.
		_IsSpinning = false;
	}
}
