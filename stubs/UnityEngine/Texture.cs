// Stand-in for UnityEngine.Texture: a size, nothing drawn.
namespace UnityEngine
{
    public class Texture : Object
    {
        internal int mWidth;
        internal int mHeight;

        public virtual int width
        {
            get { return mWidth; }
            set { mWidth = value; }
        }

        public virtual int height
        {
            get { return mHeight; }
            set { mHeight = value; }
        }

        public FilterMode filterMode { get; set; }
        public TextureWrapMode wrapMode { get; set; }
    }

    public enum FilterMode
    {
        Point,
        Bilinear,
        Trilinear
    }

    public enum TextureWrapMode
    {
        Repeat,
        Clamp
    }

    public enum TextureFormat
    {
        Alpha8 = 1,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5
    }
}
