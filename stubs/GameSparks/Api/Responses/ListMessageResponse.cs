// Stand-in for GameSparks (the game's server): the answer to a ListMessageRequest.
using System.Collections.Generic;
using GameSparks.Core;

namespace GameSparks.Api.Responses
{
    public class ListMessageResponse : GSTypedResponse
    {
        public ListMessageResponse(GSData data) : base(data)
        {
        }

        public List<GSData> MessageList
        {
            get { return response.GetGSDataList("messageList") ?? new List<GSData>(); }
        }
    }
}
