// Stand-in for UnityEngine.AssetBundle: no bundles exist.
namespace UnityEngine
{
    public class AssetBundle : Object
    {
    }
}
