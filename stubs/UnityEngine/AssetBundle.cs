// Stand-in for UnityEngine.AssetBundle: no bundles exist; loads give blank placeholders.
using System;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        public T LoadAsset<T>(string name) where T : Object
        {
            return (T)LoadAsset(name, typeof(T));
        }

        public Object LoadAsset(string name, Type type)
        {
            if (type == typeof(Sprite))
            {
                return Sprite.CreateBlank(name);
            }
            if (type == typeof(Texture2D) || type == typeof(Texture))
            {
                Texture2D t = new Texture2D(1, 1);
                t.name = name;
                return t;
            }
            if (type == typeof(TextAsset))
            {
                return new TextAsset("") { name = name };
            }
            return null;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
        }
    }
}
