// Stand-in for GameSparks (the game's server): the push telling that the session was ended (see GS.Push).
using System;

namespace GameSparks.Api.Messages
{
    public class SessionTerminatedMessage
    {
        public static Action<SessionTerminatedMessage> Listener;
    }
}
