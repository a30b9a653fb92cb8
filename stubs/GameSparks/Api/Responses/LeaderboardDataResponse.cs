// Stand-in for GameSparks (the game's server): the answer to a LeaderboardDataRequest or SocialLeaderboardDataRequest.
using GameSparks.Core;

namespace GameSparks.Api.Responses
{
    public class LeaderboardDataResponse : GSTypedResponse
    {
        public LeaderboardDataResponse(GSData data) : base(data)
        {
        }
    }
}
