/*
 * Chooses which rewarded-video ad networks to start and shows ads through them in priority order.
 * Once FillAdsRelatedData reports its remote rows are fetched, GetAdsRelatedInfo turns them into
 * CAdData entries sorted by ascending priority. InitalizeAdsRelatedInfo then calls
 * InitializeAdsNetwork, which keeps a network only if three checks pass: the device RAM exceeds
 * its row's RAM, the device OS version passes CheckAdAllow, and its priority is not -1.
 * ShowRewardedAds walks the resulting list from a remembered index and falls through to the next
 * network when one is not ready. A separate coroutine logs install and launch analytics once
 * Firebase is ready.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using GameSparks.Core;

public class AdsManager : MonoBehaviour
{
	#region SINGLETON PATTERN

	static AdsManager sInstance;

	/// <summary>
	/// Returns the instance registered in Awake. On first access it looks one up in the scene
	/// instead and marks it to survive scene loads, and it is null if none exists.
	/// </summary>
	public static AdsManager Instance
	{
		get
		{
			if (sInstance == null)
			{
				sInstance = FindObjectOfType<AdsManager>();

				if (sInstance != null)
				{
					DontDestroyOnLoad(sInstance.gameObject);
				}
			}


			return sInstance;
		}
	}

	// Awake function from Unity's MonoBehavior

	void Awake()
	{
		// The first instance to wake becomes the singleton and persists across scenes, and any
		// later copy destroys its whole GameObject, so only one manager handles ads.
		if (sInstance == null)
		{
			sInstance = this;
			DontDestroyOnLoad(this);
		}
		else if (this != sInstance)
		{
			Destroy(gameObject);
		}
	}
	#endregion

	/// <summary>
	/// Failure handler for the IronSource show-failed event. ShowRewardedAds replaces it only when
	/// given a non-null one, so otherwise an earlier handler stays in place.
	/// </summary>
	UnityAction<IronSourceError> mAdFailedCallBack;

	/// <summary>
	/// Member names must match the remote _NetworkName strings exactly, because GetAdsRelatedInfo
	/// parses them with Enum.Parse and ShouldInit matches them with ToString.
	/// </summary>
	public enum AdsNetworkPriority
	{
		NONE,
		ZEDO,
		ZAPR,
		SUPERSONIC,
		FACEBOOK,
	}

	#region // CAdData

	[Serializable]
	public class CAdData
	{
		public AdsNetworkPriority mAdNetworkPriority;
		public int mRam;
		public int mPriority;
		/// <summary>
		/// Device memory in megabytes as reported by Unity, read when the object is built and
		/// compared against the row's RAM threshold.
		/// </summary>
		int pMemorySize = SystemInfo.systemMemorySize;

		/// <summary>
		/// Passes only when three things hold: the row's RAM is strictly below the device memory,
		/// the device OS version passes CheckAdAllow against the row's OS version from the first
		/// component, and this entry's priority is not -1. A priority of -1 therefore switches a
		/// network off.
		/// </summary>
		public bool ShouldInit(AdsNetworkPriority aAdsNetworkPriority)
		{
			// Index of this network's row in the remote (unsorted) list, which holds its RAM and OS;
			// -1 when no row has this network, so the lookup below throws.
			int dataIndex = FillAdsRelatedData.Instance.pAdsPriorityData.FindIndex(p => p._NetworkName == aAdsNetworkPriority.ToString());
			if ((FillAdsRelatedData.Instance.pAdsPriorityData[dataIndex]._Ram < pMemorySize) && AdsManager.Instance.CheckAdAllow(AdsManager.Instance.GetOsValues(), AdsManager.Instance.GetDBValues(dataIndex), 0) && mPriority != -1)
			{
				return true;
			}
			return false;
		}
	}
	#endregion

	private List<IAdNetworksBaseClass> mAdsNetworkList = new List<IAdNetworksBaseClass>();

	/// <summary>
	/// isShowAdsCalled guards ShowRewardedAds against re-entry while it is choosing a network, and
	/// isListFilled tells InitalizeAdsRelatedInfo that the remote rows have been read.
	/// </summary>
	private bool isShowAdsCalled = false, isListFilled = false;

	/// <summary>
	/// Index into mAdsNetworkList where the next ShowRewardedAds search starts. It stays on the
	/// network that last showed, and it returns to 0 only after every remaining network has been
	/// skipped.
	/// </summary>
	private int mAdIndex = 0;

	IAdNetworksBaseClass mZAPRClassObj;
	IAdNetworksBaseClass mFBClassObj;
	IAdNetworksBaseClass mIronSourceClassObj;
	IAdNetworksBaseClass mZedoClassObj;


	/// <summary>
	/// Shared result of CheckAdAllow, which its recursive calls write instead of passing a return
	/// value back up.
	/// </summary>
	bool isAdAllow = true;

	/// <summary>
	/// osValues caches the parsed device OS version, while DBValues is overwritten on each
	/// GetDBValues call.
	/// </summary>
	int[] osValues;
	int[] DBValues;

	List<CAdData> mAdsData = new List<CAdData>();

	/// <summary>
	/// The two ad coroutines wait on FillAdsRelatedData and on isListFilled, so ad setup happens
	/// only after the remote config is parsed.
	/// </summary>
	void Start()
	{
		StartCoroutine(GetAdsRelatedInfo());
		StartCoroutine(InitalizeAdsRelatedInfo());
		StartCoroutine(Init());
	}


	void OnEnable()
	{
		//Add Event
		IronSourceEvents.onRewardedVideoAdShowFailedEvent += RewardedVideoAdShowFailedEvent;
	}
	void OnDisable()
	{
		//Remove Event
		IronSourceEvents.onRewardedVideoAdShowFailedEvent -= RewardedVideoAdShowFailedEvent;
	}

	/// <summary>
	/// Waits for Firebase, then, if the analytics helper exists, sends GAMEINSTALL only the first
	/// time (recorded with the GAME_INSTALL preference) and GAMELAUNCH on every start.
	/// </summary>
	public IEnumerator Init()
	{
		yield return new WaitUntil(() => FireBaseAnalytics.Instance.isFirebaseInitialized);
		Debug.Log("***********FireBaseAnalytics initialized *********************");
		if (AnalyticsCheck.Instance != null)
        {
			if (!PlayerPrefsPlus.HasKey("GAME_INSTALL"))
			{
				AnalyticsCheck.Instance.LogEvent("GAMEINSTALL", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
				FireBaseAnalytics.Instance.AnalyticsEvent("GAMEINSTALL");
				PlayerPrefsPlus.SetBool("GAME_INSTALL", true);
			}
			AnalyticsCheck.Instance.LogEvent("GAMELAUNCH", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
			FireBaseAnalytics.Instance.AnalyticsEvent("GAMELAUNCH");
		}

	}


	public void InitializeAdsNetwork()
	{
		// Throws if the remote config has no SUPERSONIC entry, because dataIndex is then -1.
		int dataIndex = mAdsData.IndexOf(mAdsData.Find(p => p.mAdNetworkPriority == AdsNetworkPriority.SUPERSONIC));
		if (mAdsData[dataIndex].ShouldInit(AdsNetworkPriority.SUPERSONIC))
		{
			Debug.Log("Get Ads Related Data :: network name :: Supersonic :: Meets Config of RAM & OS and Priority");
			// Only a network that passes ShouldInit gets its wrapper component, and only non-null
			// wrappers reach mAdsNetworkList below.
			mIronSourceClassObj = this.gameObject.AddComponent<IronSourceVideoAdsWrapper>();
		}
		else
		{
			Debug.Log("Get Ads Related Data :: network name :: supersonic :: does not Meet Config of RAM & OS and Priority");
		}

		// Walking the sorted mAdsData makes mAdsNetworkList follow ascending mPriority, which is
		// the fallback order. Calling this again appends duplicates.
		for (int i = 0; i < mAdsData.Count; i++)
		{
			if (mZAPRClassObj != null && mAdsData[i].mAdNetworkPriority == mZAPRClassObj.GetIdentifierForAdsNetwork())
				mAdsNetworkList.Add(mZAPRClassObj);
			if (mFBClassObj != null && mAdsData[i].mAdNetworkPriority == mFBClassObj.GetIdentifierForAdsNetwork())
				mAdsNetworkList.Add(mFBClassObj);
			if (mIronSourceClassObj != null && mAdsData[i].mAdNetworkPriority == mIronSourceClassObj.GetIdentifierForAdsNetwork())
				mAdsNetworkList.Add(mIronSourceClassObj);
			if (mZedoClassObj != null && mAdsData[i].mAdNetworkPriority == mZedoClassObj.GetIdentifierForAdsNetwork())
				mAdsNetworkList.Add(mZedoClassObj);
		}
		Debug.Log("Get Ads Related Data :: " + mAdsNetworkList.Count);
		// Each listed network is initialized once, in fallback order.
		for (int i = 0; i < mAdsNetworkList.Count; i++)
		{
			mAdsNetworkList[i].InitMethod();
		}

		Debug.Log("Get Ads Related Data :: " + mAdsNetworkList.Count);
	}

	IEnumerator InitalizeAdsRelatedInfo()
	{
		// isListFilled is raised inside GetAdsRelatedInfo's loop, and the sort at its end runs
		// with no yield before it, so InitializeAdsNetwork sees the sorted list. With zero remote
		// rows the flag is never raised and no network is set up.
		yield return new WaitUntil(() => isListFilled == true);
		InitializeAdsNetwork();
	}

	/// <summary>
	/// Shows a rewarded ad from the first network, starting at mAdIndex, whose DoesAdsMeetConfig is
	/// true. A network that is not ready advances mAdIndex, and the method calls itself for the
	/// next one. Example with networks A and B, neither ready: A fails, so the index becomes 1 and
	/// it recurses. B fails, so the index becomes 2 and it recurses again. The innermost call finds
	/// the index at or past the count, shows the no-ads toast once and resets the index to 0, and
	/// the outer calls then see 0 and return quietly.
	/// </summary>
	public void ShowRewardedAds(UnityAction<bool> aAdCompletedCallback, string aPlacementName, UnityAction<IronSourceError> aAdFailedCallBack = null)
	{
		if (aAdFailedCallBack != null)
		{
			mAdFailedCallBack = aAdFailedCallBack;
		}

		// With no networks set up, the request ends with a toast and the completion callback is
		// never called.
		if (mAdsNetworkList.Count <= 0)
		{
			isShowAdsCalled = false;
			Debug.LogError("no ads");
			ShowToast.Instance.ShowToastOnUiThread("NO ADS AVAILABLE");
			return;
		}


		if (!isShowAdsCalled)
		{
			isShowAdsCalled = true;

			while (mAdIndex < mAdsNetworkList.Count)
			{
				if (mAdsNetworkList[mAdIndex].DoesAdsMeetConfig())
				{
					Debug.Log("Mira value of adNetworkIndex DoesAdsMeetConfig()" + mAdIndex);
					mAdsNetworkList[mAdIndex].ShowMethod(aAdCompletedCallback, aPlacementName);
					// Clearing the guard right after the show call lets the next request run, and
					// mAdIndex stays here so that request starts from this network.
					isShowAdsCalled = false;
					break;
				}
				else
				{
					Debug.Log(" mira adNetworkIndex after" + mAdIndex);
					mAdIndex++;
					// The guard is lifted so that the call below tries the next network.
					isShowAdsCalled = false;
					ShowRewardedAds(aAdCompletedCallback, aPlacementName, aAdFailedCallBack);
					break;
				}
			}


		}
		// Reached when every network from mAdIndex on was skipped. Resetting to 0 makes the next
		// request start again from the highest-priority network.
		if (mAdIndex >= mAdsNetworkList.Count)
		{
			isShowAdsCalled = false;
			Debug.Log("Mira of adNetworkIndex after increment set zero " + mAdIndex);
			mAdIndex = 0;
			Debug.LogError("no ads");
			ShowToast.Instance.ShowToastOnUiThread("NO ADS AVAILABLE");
		}
	}

	/// <summary>
	/// True when any set-up network reports DoesAdsMeetConfig. Unlike ShowRewardedAds, it checks
	/// from index 0 and leaves mAdIndex alone.
	/// </summary>
	public bool CanShowAds()
	{
		for (int i = 0; i < mAdsNetworkList.Count; i++)
		{
			Debug.Log("aAdsNetworkList[j].DoesAdsMeetConfig()" + mAdsNetworkList[i].DoesAdsMeetConfig());
			if (mAdsNetworkList[i].DoesAdsMeetConfig())
			{
				Debug.Log("aAdsNetworkList[j].DoesAdsMeetConfig()" + mAdsNetworkList[i].DoesAdsMeetConfig());
				return true;
			}
		}
		return false;
	}

	public bool iSAdsPlacementCapped(string aPlacementName)
	{
		// Always asks the IronSource wrapper, whatever is in mAdsNetworkList.
		if (IronSourceVideoAdsWrapper.Instance.iSAdsPlacementCapped(aPlacementName))
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Builds one CAdData per remote row, and Enum.Parse throws on a network name with no matching
	/// enum member. OrderBy is a stable sort, so rows with equal priority keep their remote order.
	/// </summary>
	IEnumerator GetAdsRelatedInfo()
	{
		yield return new WaitUntil(() => FillAdsRelatedData.Instance.isInitialDataFetched == true);

		List<CAdData> l_UnsortedAdsData = new List<CAdData>();
		for (int i = 0; i < FillAdsRelatedData.Instance.pAdsPriorityData.Count; i++)
		{
			AdsPriority adsPriority = FillAdsRelatedData.Instance.pAdsPriorityData[i];
			CAdData adData = new CAdData();
			adData.mAdNetworkPriority = (AdsNetworkPriority)Enum.Parse(typeof(AdsNetworkPriority), adsPriority._NetworkName);
			adData.mPriority = adsPriority._Priority;
			adData.mRam = adsPriority._Ram;
			Debug.Log("Get Ads Related Data :: " + adData.mAdNetworkPriority + " :: priority : " + adData.mPriority + " :: " + "Ram : " + adData.mRam);
			l_UnsortedAdsData.Add(adData);
			isListFilled = true;
		}
		mAdsData = l_UnsortedAdsData.OrderBy(a => a.mPriority).ToList();

	}

	string RemoveBetween(string s, char begin, char end)
	{
		// Each delimiter is escaped with a backslash and .*? is lazy, so every span from a begin
		// character to the nearest following end character is removed, delimiters included.
		Regex regex = new Regex(string.Format("\\{0}.*?\\{1}", begin, end));
		return regex.Replace(s, string.Empty);
	}
	/// <summary>
	/// Parses the device OS string once and caches it. For a value such as "Android OS 10 / API-29
	/// (x)", the span from '/' to ')' is removed, leaving "Android OS 10". Every character other
	/// than digits and dots is then dropped, giving "10" and the array [10].
	/// </summary>
	public int[] GetOsValues()
	{
		if (osValues == null)
		{
			string sTitle = SystemInfo.operatingSystem;
			Debug.Log("sTitle SystemInfo.operatingSystem" + sTitle);
			sTitle = RemoveBetween(sTitle, '/', ')');
			Debug.Log("sTitle RemoveBetween" + sTitle);
			sTitle = sTitle.TrimEnd();
			string OperatingSystem = Regex.Replace(sTitle, "[^0-9.]", string.Empty);
			Debug.Log("operatingsystem sTitle" + sTitle + "OperatingSystem" + OperatingSystem);
			string[] stringValues = OperatingSystem.Split('.');

			osValues = new int[stringValues.Length];
			// An empty part, as from "10..2" or from a string with no digits, stops parsing, and
			// the remaining slots stay 0: "10..2" gives [10,0,0].
			for (int i = 0; i < osValues.Length; i++)
			{
				if (!string.IsNullOrEmpty(stringValues[i]))
				{
					osValues[i] = Int32.Parse(stringValues[i]);
				}
				else
				{
					break;
				}
			}
		}
		return osValues;
	}

	public int[] GetDBValues(int IndexValue)
	{
		// The row index refers to the remote list, not the sorted mAdsData, and the returned array
		// is a fresh copy of that row's OS version.
		int[] Values = FillAdsRelatedData.Instance.pAdsPriorityData[IndexValue]._OS;
		DBValues = new int[Values.Length];
		for (int i = 0; i < DBValues.Length; i++)
		{

			DBValues[i] = (Values[i]);


		}

		return DBValues;
	}

	/// <summary>
	/// Compares two version arrays component by component from index. A higher device part means
	/// allowed, a lower one means refused, and an equal one moves on. When the shared parts run
	/// out, a device with more components is allowed and otherwise refused. Example: device [9,1]
	/// against [9,0] is allowed at the second part, while [10] against [10,0] and [10,0] against
	/// [10,0] are refused.
	/// </summary>
	public bool CheckAdAllow(int[] actualValue, int[] DbValue, int index)
	{
		switch (GetCompareValue(actualValue[index], DbValue[index]))
		{
			case 0:
				isAdAllow = true;
				break;

			case 1:
				isAdAllow = false;
				break;

			case 2:
				++index;
				if (index < actualValue.Length && index < DbValue.Length)
				{
					CheckAdAllow(actualValue, DbValue, index);
				}
				else if (index < actualValue.Length)
				{
					isAdAllow = true;
				}
				else
				{
					isAdAllow = false;
				}
				break;
		}

		return isAdAllow;

	}

	/// <summary>
	/// Returns 0 when x &gt; y, 1 when x &lt; y and 2 when they are equal, and CheckAdAllow
	/// switches on these codes.
	/// </summary>
	int GetCompareValue(int x, int y)
	{
		if (IsGreaterThen(x, y))
		{
			return 0;
		}
		else if (IsLessThen(x, y))
		{
			return 1;
		}

		return 2;
	}

	bool IsGreaterThen(int x, int y)
	{
		if (x > y)
		{
			return true;
		}
		return false;
	}

	bool IsLessThen(int x, int y)
	{
		if (x < y)
		{
			return true;
		}
		return false;
	}

	public bool IsAdAvailable(string placementName, bool showPopUp, UnityAction<int> callBack = null)
	{
		// Checks only IronSource. A capped placement shows a localized popup, and an ad that is
		// not loaded (or no IronSource network set up) shows a fixed English popup.
		if (IronSourceVideoAdsWrapper.Instance != null && IronSourceVideoAdsWrapper.Instance.DoesAdsMeetConfig())
		{
			if (!IronSourceVideoAdsWrapper.Instance.iSAdsPlacementCapped(placementName))
			{
				return true;
			}
			else
			{
				if (showPopUp)
				{
					string title = I2Utility.Instance.GetTermValue("TITLE_GENERAL_ERROR");
					string message = I2Utility.Instance.GetTermValue("DES_ADS_NOT_AVAILABLE");
					// This popup's button runs the caller's callback and then HideAll, while the
					// popup below calls Hide before running the callback.
					GenericPopup popup = PopupManager.Instance.ShowPopup("GenericPopup", title, message, ((result)=> { callBack?.Invoke(result); PopupManager.Instance.HideAll();})) as GenericPopup;
					popup.SetButtonText(I2Utility.Instance.GetTermValue("BUTTON_OKAY"));
				}
				return false;
			}
		}
		else
		{
			if (showPopUp)
			{
				GenericPopup popup = PopupManager.Instance.ShowPopup("GenericPopup", "ERROR", "No Ads catched. Try again later.", ((result) => { PopupManager.Instance.Hide(); callBack?.Invoke(result); })) as GenericPopup;
				popup.SetButtonText("Okay");
			}
			return false;
		}
	}

	/// <summary>
	/// Forwards IronSource show failures to the last failure handler passed to ShowRewardedAds, and
	/// does nothing if none was ever given.
	/// </summary>
	private void RewardedVideoAdShowFailedEvent(IronSourceError error)
	{
		if (mAdFailedCallBack != null)
		{
			mAdFailedCallBack(error);
		}
	}

}
