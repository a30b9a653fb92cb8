// Stand-in for GameSparks (the game's server): a script message pushed by the server (see GS.Push).
using System;
using GameSparks.Core;

namespace GameSparks.Api.Messages
{
    public class ScriptMessage
    {
        public static Action<ScriptMessage> Listener;

        readonly GSData mData;

        public ScriptMessage(GSData data)
        {
            mData = data;
        }

        public GSData Data
        {
            get { return mData.GetGSData("data"); }
        }

        public string ExtCode
        {
            get { return mData.GetString("extCode"); }
        }

        public string MessageId
        {
            get { return mData.GetString("messageId"); }
        }

        public string Title
        {
            get { return mData.GetString("title"); }
        }
    }
}
