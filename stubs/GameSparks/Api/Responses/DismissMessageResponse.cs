// Stand-in for GameSparks (the game's server): the answer to a DismissMessageRequest.
using GameSparks.Core;

namespace GameSparks.Api.Responses
{
    public class DismissMessageResponse : GSTypedResponse
    {
        public DismissMessageResponse(GSData data) : base(data)
        {
        }
    }
}
