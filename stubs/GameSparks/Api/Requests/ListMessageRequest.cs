// Stand-in for GameSparks (the game's server): lists the player's pending messages.
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests
{
    public class ListMessageRequest : GSTypedRequest<ListMessageRequest, ListMessageResponse>
    {
        public ListMessageRequest() : base(data => new ListMessageResponse(data))
        {
        }

        public ListMessageRequest SetEntryCount(long entryCount)
        {
            return Set("entryCount", entryCount);
        }
    }
}
