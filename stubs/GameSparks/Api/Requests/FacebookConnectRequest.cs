// Stand-in for GameSparks (the game's server): the login with a Facebook access token.
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests
{
    public class FacebookConnectRequest : GSTypedRequest<FacebookConnectRequest, AuthenticationResponse>
    {
        public FacebookConnectRequest() : base(data => new AuthenticationResponse(data))
        {
        }

        public FacebookConnectRequest SetAccessToken(string accessToken)
        {
            return Set("accessToken", accessToken);
        }

        public FacebookConnectRequest SetDoNotCreateNewPlayer(bool value)
        {
            return Set("doNotCreateNewPlayer", value);
        }

        public FacebookConnectRequest SetDoNotLinkToCurrentPlayer(bool value)
        {
            return Set("doNotLinkToCurrentPlayer", value);
        }

        public FacebookConnectRequest SetSwitchIfPossible(bool value)
        {
            return Set("switchIfPossible", value);
        }

        public FacebookConnectRequest SetSyncDisplayName(bool value)
        {
            return Set("syncDisplayName", value);
        }
    }
}
