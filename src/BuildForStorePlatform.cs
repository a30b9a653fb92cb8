using System;

/// <summary>
/// Type of BuildForStore.LIVE_TO_STORE (per-platform store settings). Nothing reads them, so it
/// has no members.
/// </summary>
[Serializable]
public class BuildForStorePlatform
{
}
