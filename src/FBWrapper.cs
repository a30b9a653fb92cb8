/*
 * Wraps the Facebook SDK for the game. It initialises the SDK on Awake, logs in with read
 * permissions and saves the id and token in PlayerPrefsPlus, and handles logout, sharing and
 * invites. After GetPlayerInfo, it fills the name fields, the profile picture and the friends list
 * from three Graph requests. Each share or invite keeps the caller's callbacks in fields; the
 * matching result handler calls at most one of them and then clears both, so only one request of
 * each kind can be pending. Pictures travel to and from GameSparks as Base64 PNG through
 * ImageConverter, and the static PlayerProfileRetrieved and PlayerPicRetrieved actions notify
 * listeners.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using System.Collections.Generic;
using Facebook.Unity;


/// <summary>
/// One friend entry: Graph id and name, plus a picture set once it has loaded.
/// </summary>
public struct Friends
{
	public string id;
	public string name;
	public Sprite pic;
}


public class FBWrapper : MonoBehaviour 
{
	/// <summary>
	/// IsLoggedIn reads FB.IsLoggedIn directly, not this field.
	/// </summary>
	private bool isLoggedIn;

	/// <summary>
	/// Read permissions requested by FBLogin.
	/// </summary>
	List<string> permissions = new List<string>() { "public_profile", "email", "user_friends" };

	string userToken;
	public static UnityAction PlayerProfileRetrieved = null;
	public static UnityAction PlayerPicRetrieved = null;

	string userId;
	string userFullName;
	string userFirstName;
	string userLastName;
	string userGender;
	string userEmail;

	/// <summary>
	/// Serialized so it shows in the inspector; UserFriendsCallback fills it asynchronously.
	/// </summary>
	[SerializeField]List<Friends> userFriendsList = new List<Friends>();

	string appLinkURL;


	Sprite userProfilePic;
	public Sprite _SpriteDefaultProfilePic;

	UnityAction logoutSuccessCallback;
	UnityAction shareSuccessCallback;
	UnityAction inviteAllSuccessCallback;
	UnityAction inviteAppSuccessCallback;

	UnityAction<Sprite> friendPicCallback;


	UnityAction logoutFailCallback;
	UnityAction shareFailCallback;
	UnityAction inviteAllFailCallback;
	UnityAction inviteAppFailCallback;

	#region PublicInterface_Properties

	/// <summary>
	/// Reflects the SDK's live session state.
	/// </summary>
	public bool IsLoggedIn
	{
		get
		{
			return FB.IsLoggedIn;
		}
	}

	/// <summary>
	/// Read back from PlayerPrefsPlus, so it survives restarts; it is null until a login has stored
	/// a token.
	/// </summary>
	public string UserToken
	{
		get
		{
			if (PlayerPrefsPlus.HasKey("K_FBUSER_TOKEN"))
			{
				return PlayerPrefsPlus.GetString("K_FBUSER_TOKEN");
			}
			return null;
		}
	}

	/// <summary>
	/// Also read from PlayerPrefsPlus, and null until FBLogin has saved an id.
	/// </summary>
	public string UserId
	{
		get
		{
			if (PlayerPrefsPlus.HasKey("K_FBID"))
			{
				return PlayerPrefsPlus.GetString("K_FBID");
			}
			return null;
		}
	}

	public string UserFullName
	{
		get
		{
			return userFullName;
		}
	}

	public string UserFirstName
	{
		get
		{
			return userFirstName;
		}
	}

	public string UserLastName
	{
		get
		{
			return userLastName;
		}
	}

	public string UserGender
	{
		get
		{
			return userGender;
		}
	}

	public string UserEmail
	{
		get
		{
			if (PlayerPrefsPlus.HasKey(""))
			{
				return PlayerPrefsPlus.GetString("");
			}
			return null;
		}
	}

	public string AppLinkURL
	{
		get
		{
			return appLinkURL;
		}
	}

	public Sprite UserProfilePic
	{
		get
		{
			return userProfilePic;
		}
	}

	public List<Friends> UserFriendsList
	{
		get
		{
			return userFriendsList;
		}
	}
	#endregion

	private void Awake()
	{
		// Initialising in Awake lets the SDK start before other scripts call login or the Graph
		// API.
		InitFB();
	}

	#region PublicInterface_Methods
	/// <summary>
	/// The first call starts SDK initialisation; once the SDK reports itself initialised, later
	/// calls log an app activation instead.
	/// </summary>
	public void InitFB()
	{
		if (!FB.IsInitialized)
		{
			Debug.Log("-----> InitFB");
			FB.Init();
		}
		else
		{
			FB.ActivateApp();
		}
	}

	public void FBLogin(UnityAction aSuccessCallback, UnityAction aFailCallback)
	{
		FB.LogInWithReadPermissions(permissions, (ILoginResult result) =>
		{
			// Credentials are read and saved only when the SDK reports a session after the
			// attempt.
			if (FB.IsLoggedIn)
			{
				// Concatenating with "" gives an empty string when user_id is missing.
				userId = "" + (result.ResultDictionary.ContainsKey("user_id") ? result.ResultDictionary["user_id"] : null);
				if (userId != null)
				{
					PlayerPrefsPlus.SetString("K_FBID", userId);
				}

				userToken = result.AccessToken.TokenString;
				if (userToken != null)
				{
					PlayerPrefsPlus.SetString("K_FBUSER_TOKEN", userToken);
				}

				isLoggedIn = FB.IsLoggedIn;
			}

			// A cancel or an error calls the fail callback, and success needs a non-empty raw
			// result. A result that matches none of these calls neither callback.
			if (result.Cancelled)
			{
				Debug.Log("FB Login Cancelled");
				aFailCallback();
			}
			else if (result.Error != null)
			{
				aFailCallback();
			}
			else if (!string.IsNullOrEmpty(result.RawResult))
			{
				aSuccessCallback();
			}
		});
	}
	public void FBLogout(UnityAction aSuccessCallback)
	{

		if (FB.IsLoggedIn)
		{
			FB.LogOut();
			isLoggedIn = FB.IsLoggedIn;
			aSuccessCallback();
		}
	}

	public void SetFBUserLoggedIn(bool aLoggedIn)
	{
		isLoggedIn = aLoggedIn;
	}
	public void FBShare(UnityAction successCallback, UnityAction failCallback,string _Shareto = "", string _Title = "Title Goes Here", string _Caption = "Caption Goes Here", string _Description = "Descrition Goes Here",Uri _ImgURI = null, string _MediaSource = "")
	{
		// A second share started before the first one returns replaces these callbacks.
		shareSuccessCallback = successCallback;
		shareFailCallback = failCallback;
		// appLinkURL is set only by ApplinkCallback; without one the share has no link.
		FB.FeedShare(_Shareto, appLinkURL == null ? null : new Uri(appLinkURL), _Title, _Caption, _Description, _ImgURI, _MediaSource, FBShareCallback);
	}
	public void FBShareCallback(IResult result)
	{
		if (result.Cancelled)
		{
			Debug.Log("FBShare cancled");
			shareFailCallback();
		}
		else if (result.Error != null)
		{
			Debug.Log("FBShare Failed Error : " + result.Error);
			shareFailCallback();
		}
		else if (!string.IsNullOrEmpty(result.RawResult))
		{
			Debug.Log("FBShare Success");
			shareSuccessCallback();
		}
		shareSuccessCallback = null;
		shareFailCallback = null;
	}
	public void FBInviteAllFriends(UnityAction successCallback, UnityAction failCallback, Uri _ImgURI = null)
	{
		inviteAllSuccessCallback = successCallback;
		inviteAllFailCallback = failCallback;
		// Uses the URL received by ApplinkCallback if there is one, otherwise null.
		FB.Mobile.AppInvite(appLinkURL == null ? null : new Uri(appLinkURL), _ImgURI, FBInviteAllFrndsCallback);
	}
	public void FBInviteAllFrndsCallback(IResult result)
	{
		if (result.Cancelled)
		{
			Debug.Log("FBInviteAllFrnds cancled");
			inviteAllFailCallback();
		}
		else if (result.Error != null)
		{
			Debug.Log("FBInviteAllFrnds Failed Error : " + result.Error);
			inviteAllFailCallback();
		}
		else if (!string.IsNullOrEmpty(result.RawResult))
		{
			Debug.Log("FBInviteAllFrnds Success");
			inviteAllSuccessCallback();
		}
		inviteAllSuccessCallback = null;
		inviteAllFailCallback = null;
	}

	public void FBInviteAppFriends(UnityAction successCallback, UnityAction failCallback, string _message = null, string _data = null, string _title = null)
	{
		inviteAppSuccessCallback = successCallback;
		inviteAppFailCallback = failCallback;


		List<object> filters = new List<object>() { "app_request" };


		// Sets no preset recipients, exclusions or recipient cap; only the filter list, data and
		// title are supplied.
		FB.AppRequest(
			_message,
			null, filters,
			null,
			null,
			_data,
			_title,
			FBInviteAppFriendsCallback
			);
	}
	public void FBInviteAppFriendsCallback(IResult result)
	{
		if (result.Cancelled)
		{
			Debug.Log("FBInviteAppFriends cancled");
			inviteAppFailCallback();
		}
		else if (result.Error != null)
		{
			Debug.Log("FBInviteAppFriends Failed Error : " + result.Error);
			inviteAppFailCallback();
		}
		else if (!string.IsNullOrEmpty(result.RawResult))
		{
			Debug.Log("FBInviteAppFriends Success");
			inviteAppSuccessCallback();
		}
		inviteAppSuccessCallback = null;
		inviteAppFailCallback = null;
	}





	#endregion

	#region GameSparksCallbacks
	/// <summary>
	/// The Graph picture request serves only as a check, and its texture is not used. On success,
	/// the picture is fetched from GameSparks as Base64 and decoded by ImageConverter; on error,
	/// the default sprite is passed back.
	/// </summary>
	public void GetFriendProfilePicFromGS(string aFbId, UnityAction<Sprite> aCallback)
	{
		friendPicCallback = aCallback;

		FB.API("https://graph.facebook.com/" + aFbId + "/picture", HttpMethod.GET, (IGraphResult result) =>
		{

			if (result.Error == null)
			{
				GSHelper.Instance.GetFBImageFromGS(aFbId, (string s) =>
				{
					ImageConverter.GetTextureFromByteArray(s, aCallback);
				});
			}
			else
			{
				aCallback(_SpriteDefaultProfilePic);
			}
		});
	}

	public void GetFriendProfilePicFromFB(string aFbId, UnityAction<Sprite> aCallback)
	{
		FB.API("https://graph.facebook.com/" + aFbId + "/picture", HttpMethod.GET, (IGraphResult result) =>
		{
			if (result.Error == null)
			{
				// The sprite takes the 50x50 region at the texture's bottom-left corner, with its
				// pivot (0,0) at that corner, so the texture must be at least 50x50.
				Sprite lPlayerFBPic = Sprite.Create(result.Texture, new Rect(0, 0, 50, 50), new Vector2());
				aCallback(lPlayerFBPic);
			}
			else
			{
				aCallback(_SpriteDefaultProfilePic);
			}

		});
	}
	#endregion

	#region FBCallbacks
	public void GetPlayerInfo()
	{
		// The three requests are independent, and their callbacks may arrive in any order; each
		// one fills only its own part of the state.
		FB.API("/me?fields=id,name,first_name,last_name,gender,email,age_range", HttpMethod.GET, UserInfoCallback);

		// With ProfilePicScale at 64, this asks for a 64x64 square picture.
		FB.API("/me/picture?type=square&height=" + ImageConverter.ProfilePicScale + "&width=" + ImageConverter.ProfilePicScale, HttpMethod.GET, UserProfilePicCallback);

		FB.API("/me/friends", HttpMethod.GET, UserFriendsCallback);
	}

	public void UserInfoCallback(IResult aResult)
	{
		if (aResult.Error == null)
		{
			// Missing keys become empty strings here, never null.
			userFullName = "" + (aResult.ResultDictionary.ContainsKey("name") ? aResult.ResultDictionary["name"] : null);

			userFirstName = "" + (aResult.ResultDictionary.ContainsKey("first_name") ? aResult.ResultDictionary["first_name"] : null);

			userLastName = "" + (aResult.ResultDictionary.ContainsKey("last_name") ? aResult.ResultDictionary["last_name"] : null);

			userGender = "" + (aResult.ResultDictionary.ContainsKey("gender") ? aResult.ResultDictionary["gender"] : null);

			userEmail = "" + (aResult.ResultDictionary.ContainsKey("email") ? aResult.ResultDictionary["email"] : null);

			if (userFullName != null)
			{
				PlayerPrefsPlus.SetString("K_USER_NAME", userFullName);
			}

			if (PlayerProfileRetrieved != null)
				PlayerProfileRetrieved();

			// FB_FIRST_LOGIN in plain PlayerPrefs gates a one-time push of the first name to
			// GameSparks. The flag is set only after a response without errors, so a failed update
			// is tried again on the next profile fetch.
			if (PlayerPrefs.GetInt("FB_FIRST_LOGIN", 0) == 0)
			{
				GSHelper.Instance.UpdatePlayerAvatar(FBHandler.Instance.fbWrapper.UserFirstName, string.Empty, (GameSparks.Api.Responses.LogEventResponse response) =>
				{
					if (!response.HasErrors)
					{

						ProfileManager.Instance._UserProfile._UserScriptData._PlayerName = FBHandler.Instance.fbWrapper.UserFirstName;
						PlayerPrefs.SetInt("FB_FIRST_LOGIN", 1);
					}
				});
			}

		}
		else
		{
			Debug.Log("<color=red>" + aResult.Error + "</color>");
		}

		Debug.Log("FB User NAME : " + userFullName);
	}

	public void UserProfilePicCallback(IGraphResult aResult)
	{
		if (aResult.Error == null)
		{
			if (aResult.Texture != null)
			{
				// The sprite covers a ProfilePicScale square (64x64), matching the size requested
				// in GetPlayerInfo.
				userProfilePic = Sprite.Create(aResult.Texture, new Rect(0, 0, ImageConverter.ProfilePicScale, ImageConverter.ProfilePicScale), new Vector2());
				// The same texture is also encoded as Base64 PNG and stored to GameSparks.
				ImageConverter.SetTextureToByteArray(aResult.Texture, (string s) =>
				{
					GSHelper.Instance.SetFBImageToGS(s);
				});
			}
			else
			{
				Debug.Log("User FB Profile Pic Not Available");
			}
		}
		else
		{
			// Set Default Profile Pic
			userProfilePic = _SpriteDefaultProfilePic;
		}

		// Listeners are notified for every outcome; when the texture is missing, userProfilePic
		// keeps its earlier value.
		if (PlayerPicRetrieved != null)
			PlayerPicRetrieved();
	}

	public void UserFriendsCallback(IGraphResult aResult)
	{
		// Each login's friends replace the last one's; an error or a response without a "data"
		// list leaves the list empty.
		userFriendsList.Clear();
		var resultDict = aResult.ResultDictionary;
		if (aResult.Error != null || resultDict.ContainsKey("data") == false)
		{
			return;
		}

		// Friends
		var friends = (List<object>)resultDict["data"];

		Debug.Log("Friends Count : " + friends.Count);

		if (friends.Count > 0)
		{
			// fr is declared inside the loop, so each closure works on its own copy. Each entry is
			// added only when its picture callback fires, so the list fills in callback order and
			// can lag behind friends.Count.
			foreach (object dict in friends)
			{
				Friends fr;

				Dictionary<string, object> dictionary = (Dictionary<string, object>)dict;
				fr = new Friends();
				// Every entry needs both id and name; a missing key throws and ends the loop.
				fr.id = dictionary["id"].ToString();
				fr.name = dictionary["name"].ToString();
				GetFriendProfilePicFromGS(fr.id, (Sprite s) =>
				{
					fr.pic = s;
					userFriendsList.Add(fr);
				});
				Debug.Log("FB Friend Name - " + fr.name + " | ID - " + fr.id);
			}
		}
	}

	public void ApplinkCallback(IAppLinkResult aResult)
	{
		// Keeps the last non-empty deep-link URL; an empty result leaves the earlier one in place.
		if (!string.IsNullOrEmpty(aResult.Url))
		{
			appLinkURL = "" + aResult.Url;
		}
	}

	#endregion
}

/// <summary>
/// Static helpers that convert between textures or sprites and Base64 PNG strings, invoking their
/// callbacks synchronously before returning.
/// </summary>
public class ImageConverter : MonoBehaviour
{
	/// <summary>
	/// Side length in pixels used to request, crop and decode profile pictures.
	/// </summary>
	public static int ProfilePicScale = 64;
	public static void SetTextureToByteArray(Texture2D aTexture, UnityAction<string> aCallback)
	{
		byte[] bytes = aTexture.EncodeToPNG();

		string imageData = ConvertByteArrayToString(bytes);


		if (aCallback != null)
		{
			aCallback(imageData);
		}
	}
	public static void GetTextureFromByteArray(string aImageData, UnityAction<Sprite> aCallback)
	{
		byte[] bytes = ConvertStringToByteArray(aImageData);

		// LoadImage resizes the texture to the decoded image, and the sprite below crops a
		// ProfilePicScale square from it, so images need to be at least that size.
		Texture2D lTexture = new Texture2D(ProfilePicScale, ProfilePicScale);
		lTexture.LoadImage(bytes);
		lTexture.Apply();

		// Pivot is normalized to the rect, so (0.5, 0.5) is the centre.
		Sprite lProfilePic = Sprite.Create(lTexture, new Rect(0, 0, ProfilePicScale, ProfilePicScale), new Vector2(0.5f, 0.5f));

		if (aCallback != null)
		{
			aCallback(lProfilePic);
		}
	}
	private static byte[] ConvertStringToByteArray(string s)
	{
		// Throws FormatException on a string that is not valid Base64.
		return Convert.FromBase64String(s);
	}

	private static string ConvertByteArrayToString(byte[] b)
	{
		return Convert.ToBase64String(b);
	}
}
