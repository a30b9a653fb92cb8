// Stand-in for GameSparks (the game's server): removes a message from the player's pending messages.
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests
{
    public class DismissMessageRequest : GSTypedRequest<DismissMessageRequest, DismissMessageResponse>
    {
        public DismissMessageRequest() : base(data => new DismissMessageResponse(data))
        {
        }

        public DismissMessageRequest SetMessageId(string messageId)
        {
            return Set("messageId", messageId);
        }
    }
}
