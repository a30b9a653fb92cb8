// Stand-in for Assets.USecurity.B64X (the data files' cipher): no decoder is written; the data files ship unencrypted.
using System;

namespace Assets.USecurity
{
    public static class B64X
    {
        public static string Decrypt(string value, string key)
        {
            throw new NotSupportedException("B64X is a stand-in: the data files ship unencrypted");
        }
    }
}
