// Stand-in for GameSparks (the game's server): a cloud-code event; answered from gamesparks/LogEventRequest.<EVENT_KEY>.json.
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests
{
    public class LogEventRequest : GSTypedRequest<LogEventRequest, LogEventResponse>
    {
        public LogEventRequest() : base(data => new LogEventResponse(data))
        {
        }

        /// <summary>
        /// The SDK sends eventKey as request data; here it picks the answer file instead.
        /// </summary>
        public LogEventRequest SetEventKey(string eventKey)
        {
            mEventKey = eventKey;
            return this;
        }

        public LogEventRequest SetEventAttribute(string key, string value)
        {
            return Set(key, value);
        }

        public LogEventRequest SetEventAttribute(string key, long value)
        {
            return Set(key, value);
        }
    }
}
