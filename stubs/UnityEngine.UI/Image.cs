// Stand-in for Unity's UI Image: holds the sprite it would show.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        private Sprite mSprite;

        public Sprite sprite
        {
            get { return mSprite; }
            set { mSprite = value; }
        }
    }
}
