// Stand-in for the IronSource ads SDK: rewarded video available after init; placements and their rewards from ironsource/placements.json (an unknown one: null); a show raises opened, started, ended, rewarded, closed over the next frames.
using System;
using Newtonsoft.Json.Linq;
using StubServers;
using UnityEngine;

public class IronSource
{
    public static readonly IronSource Agent = new IronSource();

    private bool mInitialized;

    public static string unityVersion()
    {
        return Application.unityVersion;
    }

    /// <summary>
    /// The appKey is ignored here; the SDK starts with it.
    /// </summary>
    public void init(string appKey, params string[] adUnits)
    {
        StubRuntime.Post(() =>
        {
            mInitialized = true;
            if (Array.IndexOf(adUnits, IronSourceAdUnits.REWARDED_VIDEO) >= 0 && IronSourceEvents.onRewardedVideoAvailabilityChangedEvent != null)
            {
                IronSourceEvents.onRewardedVideoAvailabilityChangedEvent(true);
            }
        });
    }

    /// <summary>
    /// This and the next four methods do nothing here, while the IronSource SDK passes each call on
    /// to its native side.
    /// </summary>
    public void setUserId(string userId)
    {
    }

    public void shouldTrackNetworkState(bool track)
    {
    }

    public void setAdaptersDebug(bool enabled)
    {
    }

    public void validateIntegration()
    {
    }

    public void onApplicationPause(bool isPaused)
    {
    }

    /// <summary>
    /// Always empty here; the SDK returns the device's advertising id.
    /// </summary>
    public string getAdvertiserId()
    {
        return string.Empty;
    }

    /// <summary>
    /// Never capped here, whatever the placement's capping settings in IronSource.
    /// </summary>
    public bool isRewardedVideoPlacementCapped(string placementName)
    {
        return false;
    }

    public IronSourcePlacement getPlacementInfo(string placementName)
    {
        JToken answer = StubAnswers.Next("ironsource/placements.json");
        JToken placement = answer == null ? null : answer[placementName];
        return placement == null ? null : new IronSourcePlacement(placementName, (string)placement["rewardName"], (int)placement["rewardAmount"]);
    }

    public void showRewardedVideo(string placementName)
    {
        Debug.Log("[IronSource] show " + placementName);
        if (!mInitialized)
        {
            RaiseInTurn(() => Raise(IronSourceEvents.onRewardedVideoAdShowFailedEvent, new IronSourceError(509, "Show Fail - No ads to show")));
            return;
        }
        IronSourcePlacement placement = getPlacementInfo(placementName);
        RaiseInTurn(
            () => Raise(IronSourceEvents.onRewardedVideoAdOpenedEvent),
            () => Raise(IronSourceEvents.onRewardedVideoAdStartedEvent),
            () => Raise(IronSourceEvents.onRewardedVideoAdEndedEvent),
            () => Raise(IronSourceEvents.onRewardedVideoAdRewardedEvent, placement),
            () => Raise(IronSourceEvents.onRewardedVideoAdClosedEvent));
    }

    // One event a frame, from the next frame on.
    private static void RaiseInTurn(params Action[] events)
    {
        RaiseFrom(events, 0);
    }

    private static void RaiseFrom(Action[] events, int index)
    {
        if (index < events.Length)
        {
            StubRuntime.Post(() =>
            {
                events[index]();
                RaiseFrom(events, index + 1);
            });
        }
    }

    private static void Raise(Action handler)
    {
        if (handler != null)
        {
            handler();
        }
    }

    private static void Raise<T>(Action<T> handler, T argument)
    {
        if (handler != null)
        {
            handler(argument);
        }
    }
}
