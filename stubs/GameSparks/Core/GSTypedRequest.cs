// Stand-in for GameSparks (the game's server): the base of the requests; Send answers on the next frame from
// the answers folder (gamesparks/<RequestType>[.<EVENT_KEY>].json), a missing file giving an error response.
using System;
using GameSparks.Api.Responses;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using StubServers;
using UnityEngine;

namespace GameSparks.Core
{
    public abstract class GSTypedRequest<TRequest, TResponse>
        where TRequest : GSTypedRequest<TRequest, TResponse>
        where TResponse : GSTypedResponse
    {
        readonly Func<GSData, TResponse> mMakeResponse;
        protected readonly JObject mAttributes = new JObject();
        protected string mEventKey;

        protected GSTypedRequest(Func<GSData, TResponse> makeResponse)
        {
            mMakeResponse = makeResponse;
        }

        protected TRequest Set(string key, JToken value)
        {
            mAttributes[key] = value ?? JValue.CreateNull();
            return (TRequest)this;
        }

        // One callback gets the response whether it has errors or not.
        public void Send(Action<TResponse> callback)
        {
            Send(callback, callback);
        }

        // The answer always comes, so the time-out is not used.
        public void Send(Action<TResponse> callback, int timeoutSeconds)
        {
            Send(callback, callback);
        }

        public void Send(Action<TResponse> callback, Action<TResponse> errorCallback)
        {
            string requestType = GetType().Name;
            string name = mEventKey == null ? requestType : requestType + "." + mEventKey;
            GS.SentRequests.Add(new GSSentRequest(requestType, mEventKey, mAttributes.ToString(Formatting.None)));

            JObject body = StubAnswers.Next("gamesparks/" + name + ".json") as JObject;
            if (body == null)
                body = new JObject { ["error"] = new JObject { ["error"] = "no answer" } };
            TResponse response = mMakeResponse(new GSData(body));
            Debug.Log("[GS] " + name + " -> " + (response.HasErrors ? "error" : "ok"));

            StubRuntime.Post(() =>
            {
                if (response is AuthenticationResponse && !response.HasErrors)
                    GS.Authenticated = true;
                Action<TResponse> answer = response.HasErrors ? errorCallback : callback;
                if (answer != null)
                    answer(response);
            });
        }
    }
}
