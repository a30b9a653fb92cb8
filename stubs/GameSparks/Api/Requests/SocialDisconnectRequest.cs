// Stand-in for GameSparks (the game's server): unlinks a social account (Facebook) from the player.
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests
{
    public class SocialDisconnectRequest : GSTypedRequest<SocialDisconnectRequest, SocialDisconnectResponse>
    {
        public SocialDisconnectRequest() : base(data => new SocialDisconnectResponse(data))
        {
        }

        public SocialDisconnectRequest SetSystemId(string systemId)
        {
            return Set("systemId", systemId);
        }
    }
}
