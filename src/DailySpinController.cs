/*
 * Keeps one persistent instance that turns daily-spin taps into a wheel spin or an in-app
 * purchase. Once DailySpinTimer exists, it listens for timer changes and, when the timer
 * deactivates while the wheel is idle, sets the wheel up as paid or free from the profile.
 * Purchase results copy the profile's paid-spin flag onto the rotator, and Update blanks the timer
 * text every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using GameSparks.Core;
using GameSparks.Api.Responses;
using GameSparks.Api.Requests;
using System;

public class DailySpinController : MonoBehaviour
{
	public enum DailySpinType
	{
		Free,
		Purchase
	}
	//--Singleton--
	private static DailySpinController mInstance;

	//--Data Members--
	public static UnityAction _FreeSpinRefilled;

	public FreeSpinRotator _FreeSpinRotator;

	public Text _TimerText;

	//--Getters & Setters

	public static DailySpinController Instance
	{
		get
		{
			return mInstance;
		}
	}

	//--Unity Methods--
	void Awake () 
	{
		// Only the first instance to wake becomes Instance and survives scene loads; later
		// instances are not registered.
		if(null == mInstance)
		{
			mInstance = this;
			DontDestroyOnLoad(this.gameObject);
		}
	}
		
	void OnEnable() 
	{
		StartCoroutine(CoroutineOnEnable());
	}

	IEnumerator CoroutineOnEnable()
	{
		while(DailySpinTimer.Instance == null)
		{
			yield return null;
		}
		DailySpinTimer.Instance.OnDailySpinTimerActivated += OnDailySpinTimerActivated;
	}

	void OnDisable() 
	{
		DailySpinTimer.Instance.OnDailySpinTimerActivated -= OnDailySpinTimerActivated;
	}

	//--Class Methods--
	public bool IsFreeSpinAvailable()
	{
		// A regen time of zero or less means the free spin is ready.
		return ProfileManager.Instance._UserProfile._UserScriptData._FreeDailySpinRegenTime <= 0;
	}

	public void OnSpinTapped(string dailySpinType)
	{
		if(_FreeSpinRotator._IsSpinning)
		{
			return;
		}

		// The string must match an enum name exactly, such as "Free" or "Purchase"; Enum.Parse
		// throws on any other value.
		switch((DailySpinType)Enum.Parse(typeof(DailySpinType),dailySpinType))
		{
			case DailySpinType.Free:
				_FreeSpinRotator._IsSpinning = true;
				_FreeSpinRotator._FreeSpinButton.gameObject.SetActive(false);
				_FreeSpinRotator.StartSpin();
			break;
		

			case DailySpinType.Purchase:
				IAPManager.Instance.Purchase(IAPManager.Instance.GetProduct("PAID_SPIN").ProductId,OnPurchaseResult);
			break;
		}
	}

	void OnPurchaseResult(IAPManager.PurchaseResult result)
	{
		if (result.IsSuccess)
		{
			IAPManager.Instance.OnPurchaseResultReceived(result);
		}
		// Runs on success and failure alike, so the rotator always ends up mirroring the profile's
		// paid-spin flag.
		_FreeSpinRotator.isPurchaseAvilable = ProfileManager.Instance._UserProfile._UserScriptData._PaidSpinPurchased;
	}

	void OnDailySpinTimerActivated(bool aIsActivated)
	{
			// An active timer or a turning wheel leaves the wheel untouched.
			if(!aIsActivated && !_FreeSpinRotator._IsSpinning)
			{
				if(ProfileManager.Instance.pDailyspinPurchased)
				{
					_FreeSpinRotator.InitializeWheel(DailySpinType.Purchase);
				}
				else
				{
					_FreeSpinRotator.InitializeWheel(DailySpinType.Free);
				}
			}
	}

	void Update()
	{
		_TimerText.text = string.Empty;
	}
}
