// Stand-in for UnityEngine.TextAsset: a file's text and bytes.
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] mBytes;

        public TextAsset() : this("")
        {
        }

        public TextAsset(string text)
        {
            mBytes = Encoding.UTF8.GetBytes(text ?? "");
        }

        internal TextAsset(byte[] bytes)
        {
            mBytes = bytes;
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(mBytes); }
        }

        public byte[] bytes
        {
            get { return mBytes; }
        }

        public override string ToString()
        {
            return text;
        }
    }
}
