// Stand-in for GameSparks (the game's server): the GS connection state, the requests sent, and server pushes.
using System;
using System.Collections.Generic;
using GameSparks.Api.Messages;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace GameSparks.Core
{
    public static class GS
    {
        static bool mStarted;
        static bool mAvailable;

        public static readonly List<GSSentRequest> SentRequests = new List<GSSentRequest>();

        // The connection comes up on the frame after its first use.
        public static bool Available
        {
            get
            {
                if (!mStarted)
                {
                    mStarted = true;
                    StubRuntime.Post(() => mAvailable = true);
                }
                return mAvailable;
            }
        }

        public static bool Authenticated { get; internal set; }

        // A server push (the host's `push <file>`): raises the listener of the message's "@class" on
        // the next frame, as messages arrive in Unity's frame loop (a listener's exception is logged).
        public static void Push(string json)
        {
            GSData data = new GSData(JObject.Parse(json));
            string messageClass = data.GetString("@class") ?? string.Empty;
            StubRuntime.Post(() =>
            {
                if (messageClass.EndsWith("SessionTerminatedMessage", StringComparison.Ordinal))
                {
                    if (SessionTerminatedMessage.Listener != null)
                        SessionTerminatedMessage.Listener(new SessionTerminatedMessage());
                }
                else if (ScriptMessage.Listener != null)
                {
                    ScriptMessage.Listener(new ScriptMessage(data));
                }
            });
        }
    }
}
