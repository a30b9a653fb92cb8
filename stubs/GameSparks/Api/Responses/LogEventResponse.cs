// Stand-in for GameSparks (the game's server): the answer to a LogEventRequest.
using GameSparks.Core;

namespace GameSparks.Api.Responses
{
    public class LogEventResponse : GSTypedResponse
    {
        public LogEventResponse(GSData data) : base(data)
        {
        }
    }
}
