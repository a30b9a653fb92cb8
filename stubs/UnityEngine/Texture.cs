// Stand-in for UnityEngine.Texture: a size, nothing drawn.
namespace UnityEngine
{
    /// <summary>
    /// Only a stored size, with no filter or wrap modes.
    /// </summary>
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
    }
}
