// Stand-in for the IronSource SDK's placement: name, reward name and amount.
public class IronSourcePlacement
{
    private readonly string mPlacementName;
    private readonly string mRewardName;
    private readonly int mRewardAmount;

    public IronSourcePlacement(string placementName, string rewardName, int rewardAmount)
    {
        mPlacementName = placementName;
        mRewardName = rewardName;
        mRewardAmount = rewardAmount;
    }

    public int getRewardAmount()
    {
        return mRewardAmount;
    }
}
