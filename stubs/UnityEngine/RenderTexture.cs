// Stand-in for UnityEngine.RenderTexture: a sized texture, nothing rendered.
namespace UnityEngine
{
    public class RenderTexture : Texture
    {
    }
}
