// Stand-in for GameSparks (the game's server): a request as the game sent it, kept in GS.SentRequests for tests.
namespace GameSparks.Core
{
    public class GSSentRequest
    {
        public string RequestType;
        public string EventKey;
        public string Json;

        public GSSentRequest(string requestType, string eventKey, string json)
        {
            RequestType = requestType;
            EventKey = eventKey;
            Json = json;
        }
    }
}
