// Stand-in for the Facebook SDK (Facebook.Unity.FB): login, Graph calls and dialogs answer from the answers folder on the next frame;
// the login's token is kept on the device (facebook_token.json in the persistent data path) until LogOut, as the SDK keeps it.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;
using StubServers;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod
    {
        GET
    }

    public enum OGActionType
    {
        SEND
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        private static string TokenPath
        {
            get { return Path.Combine(Application.persistentDataPath, "facebook_token.json"); }
        }

        public static void Init(InitDelegate onInitComplete = null)
        {
            StubRuntime.Post(() =>
            {
                IsInitialized = true;
                if (File.Exists(TokenPath))
                {
                    JToken token = JToken.Parse(File.ReadAllText(TokenPath));
                    AccessToken.CurrentAccessToken = new AccessToken((string)token["token"], (string)token["user_id"], token["permissions"].ToObject<List<string>>());
                }
                Debug.Log("[FB] Init -> ok");
                if (onInitComplete != null)
                {
                    onInitComplete();
                }
            });
        }

        /// <summary>
        /// Only logs here; the SDK's ActivateApp logs an app activation event to Facebook.
        /// </summary>
        public static void ActivateApp()
        {
            Debug.Log("[FB] ActivateApp -> ok");
        }

        /// <summary>
        /// The token gets exactly the permissions asked for, while in the SDK it holds the ones the
        /// player granted.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            StubRuntime.Post(() =>
            {
                JToken answer = StubAnswers.Next("facebook/login.json");
                FBResult result;
                if (answer == null)
                {
                    result = FBResult.Cancel();
                }
                else
                {
                    AccessToken.CurrentAccessToken = new AccessToken((string)answer["token"], (string)answer["user_id"], new List<string>(permissions));
                    File.WriteAllText(TokenPath, new JObject { { "token", answer["token"] }, { "user_id", answer["user_id"] }, { "permissions", new JArray(permissions) } }.ToString());
                    result = FBResult.FromAnswer(answer);
                }
                result.AccessToken = AccessToken.CurrentAccessToken;
                Answer("LogInWithReadPermissions", result, callback);
            });
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
            File.Delete(TokenPath);
            Debug.Log("[FB] LogOut -> ok");
        }

        /// <summary>
        /// No request is sent and the method and formData arguments are ignored; the reply comes
        /// from the answer file. A picture query gets a blank 1x1 texture here, not the downloaded
        /// image the SDK gives.
        /// </summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            StubRuntime.Post(() =>
            {
                JToken answer = StubAnswers.Next("facebook/graph/" + GraphFileName(query) + ".json");
                FBResult result;
                if (answer == null)
                {
                    result = FBResult.Fail("no answer for " + query);
                }
                else
                {
                    result = FBResult.FromAnswer(answer);
                    if (query.Contains("/picture"))
                    {
                        result.Texture = new Texture2D(1, 1);
                    }
                }
                Answer("API " + query, result, callback);
            });
        }

        /// <summary>
        /// Shows no dialog and ignores every argument; the SDK opens the share dialog.
        /// </summary>
        public static void FeedShare(string toId, Uri link, string linkName, string linkCaption, string linkDescription, Uri picture, string mediaSource, FacebookDelegate<IShareResult> callback)
        {
            Dialog("FeedShare", "share", callback);
        }

        /// <summary>
        /// No dialog is shown and all arguments are ignored, unlike the SDK's request dialog; the
        /// overload below does the same.
        /// </summary>
        public static void AppRequest(string message, OGActionType actionType, string objectId, IEnumerable<string> to, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
        {
            Dialog("AppRequest", "apprequest", callback);
        }

        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
        {
            Dialog("AppRequest", "apprequest", callback);
        }

        public static class Mobile
        {
            public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl = null, FacebookDelegate<IAppInviteResult> callback = null)
            {
                Dialog("Mobile.AppInvite", "appinvite", callback);
            }
        }

        // "/me/picture?type=square" -> "me_picture_type=square"; the Graph host of a full URL is dropped.
        private static string GraphFileName(string query)
        {
            string path = query;
            const string host = "https://graph.facebook.com/";
            if (path.StartsWith(host))
            {
                path = path.Substring(host.Length);
            }
            return path.TrimStart('/').Replace('/', '_').Replace('?', '_');
        }

        // The dialog's answer is facebook/<file>.json; without one the player cancelled it.
        private static void Dialog<T>(string call, string file, FacebookDelegate<T> callback) where T : IResult
        {
            StubRuntime.Post(() =>
            {
                JToken answer = StubAnswers.Next("facebook/" + file + ".json");
                Answer(call, answer == null ? FBResult.Cancel() : FBResult.FromAnswer(answer), callback);
            });
        }

        private static void Answer<T>(string call, FBResult result, FacebookDelegate<T> callback) where T : IResult
        {
            Debug.Log("[FB] " + call + " -> " + (result.Cancelled ? "cancelled" : result.Error != null ? "error" : "ok"));
            if (callback != null)
            {
                callback((T)(IResult)result);
            }
        }
    }
}
