/*
 * Gives scene code one lookup point for Facebook features by forwarding to an FBWrapper: user
 * fields, login and logout, sharing, invites, friend lookups and app requests. A successful login
 * registers and authenticates the user with GameSparks, and a logout logs the GameSparks user out,
 * while share and invite results are only logged. A connect popup either starts login or runs a
 * one-shot cancel callback. In Update, the F and G keys fetch the user's app requests and send a
 * test gift, logging the raw responses.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using I2.Loc;
using GameSparks.Core;
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;
using Facebook.Unity;
    
public class FBHandler : MonoBehaviour 
{
	private static FBHandler sInstance;
	/// <summary>
	/// Finds the first FBHandler in the scene on first access and caches it; while none exists, it
	/// returns null and searches again on the next access.
	/// </summary>
	public static FBHandler Instance
	{
		get
		{
			if (sInstance == null)
			{
				sInstance = FindObjectOfType<FBHandler>();
			}
			return sInstance;
		}
	}

	/// <summary>
	/// Every property and Facebook call here goes through this wrapper, so it has to be assigned
	/// before any member is used.
	/// </summary>
	[SerializeField]
	public FBWrapper fbWrapper;
	UnityAction FBCancelLoginCallBack = null;

	#region PublicProperties
	public string _UserId
	{
		get
		{
			return fbWrapper.UserId;
		}
	}
	public string _UserToken
	{
		get
		{
			return fbWrapper.UserToken;
		}
	}
	public bool _IsLoggedIn
	{
		get
		{
			return fbWrapper.IsLoggedIn;
		}
	}
	public string _UserFirstName
	{
		get
		{
			return fbWrapper.UserFirstName;
		}
	}
	public string _UserLastName
	{
		get
		{
			return fbWrapper.UserLastName;
		}
	}
	public string _UserFullName
	{
		get
		{
			return fbWrapper.UserFullName;
		}
	}
	public Sprite _UserProfilePic
	{
		get
		{
			return fbWrapper.UserProfilePic;
		}
	}
	#endregion
	private void OnEnable()
	{
	}
	private void OnDisable()
	{
	}

	void Update()
	{
		 // F key: requests the user's pending app requests with the stored token and logs the raw
		 // response.
		 if (Input.GetKeyUp(KeyCode.F))
		{
			Debug.Log("Token");
			FB.API("/me/apprequests?access_token="+fbWrapper.UserToken, HttpMethod.GET, (IGraphResult aResult) => {
				Debug.Log(aResult.RawResult);
			}, null);
		}

		// G key: sends a test gift to the "app_users" recipient list through Gift.
		if (Input.GetKeyUp(KeyCode.G))
		{
			string message = "SPinS Gifted";
			OGActionType actionType = OGActionType.SEND;
			string objectId = "1";
			List<string> to = new List<string>();
			to.Add("app_users");
			string data = "SPINS";
			string title = "TITLE";
			Gift(message,actionType, objectId,to,data,title,(res) => {
				Debug.Log(res.RawResult);
			});
		}
	}

	#region FBInterface
	/// <summary>
	/// Success continues to GameSparks registration in FBLoginSuccessCallBack; a failure or a
	/// cancel is only logged.
	/// </summary>
	public void FBLogin()
	{
		if (!fbWrapper.IsLoggedIn)
			fbWrapper.FBLogin(FBLoginSuccessCallBack, FBLoginFailCallBack);
		else
			Debug.Log("FBLogin - Already logged in...");
	}

	/// <summary>
	/// Without a session, nothing happens and no callback runs.
	/// </summary>
	public void FBLogout()
	{
		Debug.Log("FBLogout");
		if (fbWrapper.IsLoggedIn)
		{
			fbWrapper.FBLogout(FBLogoutSuccessCallBack);
		}
	}

	public void FBLoginSuccessCallBack()
	{
		Debug.Log("FB Login Success");
		GSHelper.Instance.RegisterAndAuthenticateFBUser();
	}
	public void FBLoginFailCallBack()
	{
		Debug.Log("FB Login Fail");

	}

	public void FBLogoutSuccessCallBack()
	{
		Debug.Log("FB Logout Success");

		GSHelper.Instance.LogoutFBUser();
	}

	public void FBShare()
	{
		if (fbWrapper.IsLoggedIn)
		{
			// Share on FB 
			fbWrapper.FBShare(ShareSuccessCallback, ShareFailCallback, string.Empty, "Title Goes Here", "Caption Goes Here", "Descrition Goes Here", null, string.Empty);
		}
	}
	public void ShareSuccessCallback()
	{
		Debug.Log("FB Share Success");
	}
	public void ShareFailCallback()
	{
		Debug.Log("FB Share Fail");

	}
	public void FBInviteAll()
	{
		if (fbWrapper.IsLoggedIn)
		{
			// Invite All Frnds
			fbWrapper.FBInviteAllFriends(FBInviteAllSuccessCallback, FBInviteAllFailCallback, null);
		}
	}
	public void FBInviteAllSuccessCallback()
	{
		Debug.Log("FB Invite All Success");
	}
	public void FBInviteAllFailCallback()
	{
		Debug.Log("FB Invite All Fail");
	}
	public void FBInviteAppFriends()
	{
		if (fbWrapper.IsLoggedIn)
			// Invite App Frnds
			fbWrapper.FBInviteAppFriends(FBInviteAppFriendsSuccessCallback, FBInviteAppFriendsFailCallback, null, null, null);
	}
	public void FBInviteAppFriendsSuccessCallback()
	{
		Debug.Log("FB Invite App Friends Success");
	}
	public void FBInviteAppFriendsFailCallback()
	{
		Debug.Log("FB Invite App Friends Fail");
	}

	/// <summary>
	/// This is a linear search by id and returns an empty string when the id is not found. Friends
	/// appear in the wrapper's list only after their picture has loaded, so a known friend can
	/// still miss here.
	/// </summary>
	public string GetFriendName(string aFbId)
	{
		for (int i = 0; i < fbWrapper.UserFriendsList.Count; ++i)
		{
			if (aFbId == fbWrapper.UserFriendsList[i].id)
			{
				return fbWrapper.UserFriendsList[i].name;
			}
		}
		return string.Empty;
	}

	/// <summary>
	/// Falls back to the wrapper's default picture when the id is not in the list.
	/// </summary>
	public Sprite GetFriendProfilePic(string aFbId)
	{
		for (int i = 0; i < fbWrapper.UserFriendsList.Count; ++i)
		{
			if (aFbId == fbWrapper.UserFriendsList[i].id)
			{
				return fbWrapper.UserFriendsList[i].pic;
			}
		}
		return fbWrapper._SpriteDefaultProfilePic;
	}


	//SendGifts

	public void Gift(string message,OGActionType actionType,string objectId,IEnumerable<string> to = null,string data = "", string title = "",FacebookDelegate<IAppRequestResult> callback = null)
	{
		// Passes its arguments to FB.AppRequest unchanged; the optional callback receives the
		// request result.
		FB.AppRequest(
			message,
			actionType,
			objectId,
			to,
			data,
			title,
			callback
			);
	}

	/// <summary>
	/// Same gift as the G key, but with no recipient list.
	/// </summary>
	public void TestSend()
	{
		Gift("SPinS Gifted",OGActionType.SEND,"YOUR_OG_OBJECT_ID",null,"SPINS","TITLE",(res) => {
				Debug.Log(res.RawResult);
			});
	}

	public void TestGet()
	{
		FB.API("/me/apprequests?access_token="+fbWrapper.UserToken, HttpMethod.GET, (IGraphResult aResult) => {
			Debug.Log(aResult.RawResult);
		}, null);
	}


	
	#endregion

	#region ConnectFBPopUP
	public void ShowFBPopup(UnityAction aLoginCancelCallBack = null)
	{
		// Remembered for ResultConnectFBPopup and run at most once if the player dismisses the
		// popup.
		FBCancelLoginCallBack = aLoginCancelCallBack;
		GenericPopup lPopUp = PopupManager.Instance.ShowPopup("PfConnectFBPopup","GET MORE SPINS!","Play with friends!\nSave your progress!",ResultConnectFBPopup);
		lPopUp.SetButtonText(I2Utility.Instance.GetTermValue(LocalizeKey.K_LOGIN_WITH_FACEBOOK.ToString()));
	}

	private void ResultConnectFBPopup(int aResult)
	{
		// Result 0 hides the popup, then runs and clears the cancel callback; 1 starts login and
		// hides the popup; any other value does nothing.
		if(aResult == 0)
		{
			PopupManager.Instance.Hide();
			if(FBCancelLoginCallBack != null)
			{
				FBCancelLoginCallBack();
				FBCancelLoginCallBack = null;
			}
		}
		else if(aResult == 1)
		{
			FBLogin();
			PopupManager.Instance.Hide();
		}
	}
	#endregion
}
