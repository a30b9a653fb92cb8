// Stand-in for GameSparks (the game's server): the answer to a SocialDisconnectRequest.
using GameSparks.Core;

namespace GameSparks.Api.Responses
{
    public class SocialDisconnectResponse : GSTypedResponse
    {
        public SocialDisconnectResponse(GSData data) : base(data)
        {
        }
    }
}
