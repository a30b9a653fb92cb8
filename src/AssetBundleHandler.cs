using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tracks which asset bundles are ready. The bundles ship with the game, so a requested bundle is
/// ready at once.
/// </summary>
public class AssetBundleHandler
{
    static AssetBundleHandler sInstance;

    public static AssetBundleHandler Instance
    {
        get
        {
            if (sInstance == null)
            {
                sInstance = new AssetBundleHandler();
            }
            return sInstance;
        }
    }

    private HashSet<string> mDownloadedBundles = new HashSet<string>();

    public bool IsAssetBundleDownloaded(string aBundleName)
    {
        return mDownloadedBundles.Contains(aBundleName);
    }

    public void LoadOrDownloadBundle(string aBundleName, bool aShouldLoad)
    {
        Debug.Log("AssetBundle ready : " + aBundleName);
        mDownloadedBundles.Add(aBundleName);
    }
}
