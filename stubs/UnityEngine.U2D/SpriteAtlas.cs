// Stand-in for UnityEngine.U2D.SpriteAtlas: no atlas art is here, so GetSprite gives a blank sprite named as asked.
namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        public Sprite GetSprite(string name)
        {
            return Sprite.CreateBlank(name);
        }
    }
}
