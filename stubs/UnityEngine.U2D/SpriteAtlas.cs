// Stand-in for UnityEngine.U2D.SpriteAtlas: no atlas art is here, so GetSprite gives a blank sprite named as asked.
namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        public int spriteCount
        {
            get { return 0; }
        }

        public Sprite GetSprite(string name)
        {
            return Sprite.CreateBlank(name);
        }

        public int GetSprites(Sprite[] sprites)
        {
            return 0;
        }
    }
}
