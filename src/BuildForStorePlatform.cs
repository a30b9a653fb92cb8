using System;

/// <summary>
/// Per-platform store settings of BuildForStore, shaped like ForceUpdatePlatform.
/// </summary>
[Serializable]
public class BuildForStorePlatform
{
    public PointToStore Android;
    public PointToStore iOS;

    public BuildForStorePlatform()
    {
        Android = new PointToStore();
        iOS = new PointToStore();
    }
}
