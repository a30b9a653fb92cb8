using UnityEngine;

namespace Mango.AssetBundles
{
    /// <summary>
    /// Scene object through which the card screens reach the bundle downloads. The bundles ship
    /// with the game, so there is nothing to download.
    /// </summary>
    public class BundleDownloader : MonoBehaviour
    {
    }
}
