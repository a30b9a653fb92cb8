// Stand-in for GameSparks (the game's server): the entries of a leaderboard among the player's friends.
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests
{
    public class SocialLeaderboardDataRequest : GSTypedRequest<SocialLeaderboardDataRequest, LeaderboardDataResponse>
    {
        public SocialLeaderboardDataRequest() : base(data => new LeaderboardDataResponse(data))
        {
        }

        public SocialLeaderboardDataRequest SetDontErrorOnNotSocial(bool value)
        {
            return Set("dontErrorOnNotSocial", value);
        }

        public SocialLeaderboardDataRequest SetEntryCount(long entryCount)
        {
            return Set("entryCount", entryCount);
        }

        public SocialLeaderboardDataRequest SetLeaderboardShortCode(string shortCode)
        {
            return Set("leaderboardShortCode", shortCode);
        }
    }
}
