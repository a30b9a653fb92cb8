/*
 * Builds the ad-network rows that AdsManager reads, using JSON held by the Firebase remote config
 * handler. FetchInitiaLaunchData registers FillAdPriorityRelatedData under the _AdsPriorityDBURL
 * key. AddDownloadedData keeps one entry per key and runs its method through LoadData, which skips
 * entries already marked done. Filling the rows marks that entry done and sets
 * isInitialDataFetched, which AdsManager waits on.
 */
using UnityEngine;//Should be in the script to use MonoBehaviour
using System.Collections;
using System.Collections.Generic;
using GameSparks.Api.Responses;
using System;

public class FillAdsRelatedData : MonoBehaviour
{
	public class LoadingData
	{
		public DownloadDelegate _Method;
		public bool _Done = false;
		public LoadingData(DownloadDelegate aMethod)
		{
			_Method = aMethod;
			_Done = false;
		}
	};

	public delegate void DownloadDelegate();

	[HideInInspector]
	public bool isInitialDataFetched = false;

	public string
		_AdsPriorityDBURL;

	public bool _Encrypted = true;

	static FillAdsRelatedData sInstance;

	public static FillAdsRelatedData Instance
	{
	    get
	    {
	        return sInstance;
	    }
	}

	Dictionary<string, LoadingData> mLoadingList = new Dictionary<string, LoadingData>();

	[SerializeField]
	List<AdsPriority> mList_AdsPriority;

	public List<AdsPriority> pAdsPriorityData { get { return mList_AdsPriority; } }

	/// <summary>
	/// The most recent Awake overwrites the instance. Nothing here keeps it across scenes, and
	/// Instance is null before Awake.
	/// </summary>
	void Awake()
	{
		sInstance = this;
	}

	public void ResetAllDataHolders()
	{
		mList_AdsPriority.Clear();
	}

	/// <summary>
	/// A key seen before is ignored, so each URL's method runs at most once through this path, and
	/// the URL serves only as a key here.
	/// </summary>
	public void AddDownloadedData(string url, DownloadDelegate aMethod)
	{
		Debug.Log(" url = " + url);
		if (!mLoadingList.ContainsKey(url))
		{
			LoadingData l_Data = new LoadingData(aMethod);
			mLoadingList.Add(url, l_Data);
			StartCoroutine(LoadData(l_Data));
		}
	}

	/// <summary>
	/// Runs the method immediately, in the coroutine's first step, and then yields once.
	/// </summary>
	IEnumerator LoadData(LoadingData inData)
	{
		if (!inData._Done && inData._Method != null)
		{
			inData._Method();
		}

		yield return null;
	}

	void FillAdPriorityRelatedData()
	{
		bool isAndroidDevice = true;
		mList_AdsPriority = new List<AdsPriority>();
		// Only the first parsed object is used. Its fields are parallel arrays indexed by network,
		// so every array must be at least as long as _NetworkName.
		AdsPriorityFillData[] fillData = JsonHelper.FromJson<AdsPriorityFillData>(FirebaseRemoteConfigHandler.Instance.AdsData);
		if (true)
		{
			for(int i=0; i < fillData[0]._NetworkName.Length; i++)
            {
				AdsPriority priorityData = new AdsPriority();
				priorityData._NetworkName = fillData[0]._NetworkName[i];
				// With isAndroidDevice set to true, each row takes the Android priority, RAM and
				// OS columns.
				if (isAndroidDevice)
				{
					priorityData._Priority = fillData[0]._PriorityAndroid[i];
					priorityData._Ram = fillData[0]._AndroidRam[i];
					// An OS string such as "5.0" becomes [5,0], and int.Parse throws on any part
					// that is not a whole number, including an empty one.
					string[] stringArray = fillData[0]._AndroidOS[i].Trim().Split('.');

					int[] intArray = new int[stringArray.Length];

					for (int p = 0; p < stringArray.Length; p++)
					{
						intArray[p] = int.Parse(stringArray[p]);
					}
					priorityData._OS = intArray;

				}
				else
				{
					priorityData._Priority = fillData[0]._PriorityiOS[i];
					priorityData._Ram = fillData[0]._iOSRam[i];
					string[] stringArray = fillData[0]._iOSOS[i].Trim().Split('.');

					int[] intArray = new int[stringArray.Length];

					for (int p = 0; p < stringArray.Length; p++)
					{
						intArray[p] = int.Parse(stringArray[p]);
					}
					priorityData._OS = intArray;
				}
			   mList_AdsPriority.Add(priorityData);		
			}
			// This indexer needs the entry that AddDownloadedData added under the same key, so the
			// method has to run via FetchInitiaLaunchData.
			mLoadingList[_AdsPriorityDBURL]._Done = true;
			
			isInitialDataFetched = true;
		}
	}

	public void FetchInitiaLaunchData()
	{
		AddDownloadedData(_AdsPriorityDBURL, FillAdPriorityRelatedData);
	}
}
