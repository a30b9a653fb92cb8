using UnityEngine.Events;

/// <summary>
/// What AdsManager needs of each rewarded-video network wrapper.
/// </summary>
public interface IAdNetworksBaseClass
{
    void InitMethod();
    void ShowMethod(UnityAction<bool> aAdCompletedCallback, string aPlacementName);
    bool DoesAdsMeetConfig();
    AdsManager.AdsNetworkPriority GetIdentifierForAdsNetwork();
}
