// Stand-in for Unity's UI Shadow effect: holds its color and offset.
namespace UnityEngine.UI
{
    public class Shadow : BaseMeshEffect
    {
        private Color mEffectColor = new Color(0f, 0f, 0f, 0.5f);
        private Vector2 mEffectDistance = new Vector2(1f, -1f);

        public Color effectColor
        {
            get { return mEffectColor; }
            set { mEffectColor = value; }
        }

        public Vector2 effectDistance
        {
            get { return mEffectDistance; }
            set { mEffectDistance = value; }
        }
    }
}
