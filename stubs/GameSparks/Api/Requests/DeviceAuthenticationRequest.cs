// Stand-in for GameSparks (the game's server): the device login; it sends the device id, as the SDK does.
using GameSparks.Api.Responses;
using GameSparks.Core;
using UnityEngine;

namespace GameSparks.Api.Requests
{
    public class DeviceAuthenticationRequest : GSTypedRequest<DeviceAuthenticationRequest, AuthenticationResponse>
    {
        public DeviceAuthenticationRequest() : base(data => new AuthenticationResponse(data))
        {
            Set("deviceId", SystemInfo.deviceUniqueIdentifier);
        }
    }
}
