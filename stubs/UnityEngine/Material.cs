// Stand-in for UnityEngine.Material: keeps the values set on it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private readonly Dictionary<string, object> mValues = new Dictionary<string, object>();

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader == null ? "" : shader.name;
        }

        public Shader shader { get; set; }

        /// <summary>
        /// Values set on this material are stored but cannot be read back here, while Unity's
        /// Material offers getters such as GetFloat and GetVector.
        /// </summary>
        public void SetFloat(string name, float value) { mValues[name] = value; }
        public void SetVector(string name, Vector4 value) { mValues[name] = value; }
    }
}
