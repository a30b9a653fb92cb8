// Stand-in for UnityEngine.Resources: loads from the Resources folder beside the program (sprites from images); missing: null.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly string[] sImageExtensions = { ".png", ".jpg", ".jpeg" };

        private static string Root
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type type)
        {
            string dir = Path.GetDirectoryName(Path.Combine(Root, path));
            if (!Directory.Exists(dir))
            {
                return null;
            }
            string baseName = Path.GetFileName(path);
            foreach (string file in Directory.GetFiles(dir).Where(f => Path.GetFileNameWithoutExtension(f) == baseName && !f.EndsWith(".meta")).OrderBy(f => f))
            {
                Object o = FromFile(file, type);
                if (o != null)
                {
                    return o;
                }
            }
            return null;
        }

        private static Object FromFile(string file, Type type)
        {
            string name = Path.GetFileNameWithoutExtension(file);
            bool image = sImageExtensions.Contains(Path.GetExtension(file).ToLowerInvariant());
            Object result = null;
            // Only an image file can become a Sprite here. Asking for any other type, such as a
            // Texture2D or a TextAsset, gives null in this stub, whereas Unity would load those
            // assets too.
            if (image && type == typeof(Sprite))
            {
                Texture2D tex = new Texture2D(2, 2);
                tex.LoadImage(File.ReadAllBytes(file));
                tex.name = name;
                result = Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            }
            if (result != null)
            {
                result.name = name;
            }
            return result;
        }
    }
}
