// Stand-in for UnityEngine.RenderTexture: a sized texture, nothing rendered.
namespace UnityEngine
{
    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            mWidth = width;
            mHeight = height;
        }
    }
}
