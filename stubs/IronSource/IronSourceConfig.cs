// Stand-in for the IronSource SDK's config: settings made before init, which the stand-in keeps no use for.
public class IronSourceConfig
{
    public static readonly IronSourceConfig Instance = new IronSourceConfig();

    public void setClientSideCallbacks(bool status)
    {
    }
}
