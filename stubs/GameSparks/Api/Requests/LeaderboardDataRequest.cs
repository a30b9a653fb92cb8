// Stand-in for GameSparks (the game's server): the entries of a leaderboard.
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests
{
    public class LeaderboardDataRequest : GSTypedRequest<LeaderboardDataRequest, LeaderboardDataResponse>
    {
        public LeaderboardDataRequest() : base(data => new LeaderboardDataResponse(data))
        {
        }

        public LeaderboardDataRequest SetDontErrorOnNotSocial(bool value)
        {
            return Set("dontErrorOnNotSocial", value);
        }

        public LeaderboardDataRequest SetEntryCount(long entryCount)
        {
            return Set("entryCount", entryCount);
        }

        public LeaderboardDataRequest SetLeaderboardShortCode(string shortCode)
        {
            return Set("leaderboardShortCode", shortCode);
        }
    }
}
