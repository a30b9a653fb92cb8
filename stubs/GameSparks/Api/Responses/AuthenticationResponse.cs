// Stand-in for GameSparks (the game's server): the answer to a DeviceAuthenticationRequest or FacebookConnectRequest.
using GameSparks.Core;

namespace GameSparks.Api.Responses
{
    public class AuthenticationResponse : GSTypedResponse
    {
        public AuthenticationResponse(GSData data) : base(data)
        {
        }

        public string UserId
        {
            get { return response.GetString("userId"); }
        }

        public bool? NewPlayer
        {
            get { return response.GetBoolean("newPlayer"); }
        }
    }
}
