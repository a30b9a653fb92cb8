// Stand-in for UnityEngine.Shader: a named placeholder.
namespace UnityEngine
{
    public sealed class Shader : Object
    {
        public static Shader Find(string name)
        {
            Shader s = new Shader();
            s.name = name;
            return s;
        }
    }
}
