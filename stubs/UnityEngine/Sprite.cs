// Stand-in for UnityEngine.Sprite: a texture area with a pivot; nothing drawn.
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return Create(texture, rect, pivot, 100f);
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            Sprite s = new Sprite();
            s.texture = texture;
            s.rect = rect;
            s.pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
            s.pixelsPerUnit = pixelsPerUnit;
            s.name = texture == null ? "" : texture.name;
            return s;
        }

        // A blank sprite with a name, for placeholders (atlases, asset bundles, host scenes).
        public static Sprite CreateBlank(string name)
        {
            Sprite s = Create(new Texture2D(1, 1), new Rect(0f, 0f, 1f, 1f), new Vector2(0.5f, 0.5f));
            s.name = name;
            return s;
        }
    }
}
