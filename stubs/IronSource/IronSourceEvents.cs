// Stand-in for the IronSource SDK's events: the rewarded video events that src subscribes to.
using System;

public static class IronSourceEvents
{
    public static Action onRewardedVideoAdOpenedEvent;
    public static Action onRewardedVideoAdClosedEvent;
    public static Action<bool> onRewardedVideoAvailabilityChangedEvent;
    public static Action onRewardedVideoAdStartedEvent;
    public static Action onRewardedVideoAdEndedEvent;
    public static Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static Action<IronSourceError> onRewardedVideoAdShowFailedEvent;
}
