/// <summary>
/// IronSource settings made before the SDK starts.
/// </summary>
public class IronSourceConfig
{
    static IronSourceConfig sInstance;

    public static IronSourceConfig Instance
    {
        get
        {
            if (sInstance == null)
            {
                sInstance = new IronSourceConfig();
            }
            return sInstance;
        }
    }

    // Whether rewards are granted from the client-side reward event rather than server callbacks.
    private bool mClientSideCallbacks;

    public void setClientSideCallbacks(bool aStatus)
    {
        mClientSideCallbacks = aStatus;
    }
}
