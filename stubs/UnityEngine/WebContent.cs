// Stand-in internals for WWW and UnityWebRequest: local paths and file: URLs are read from disk; http(s) URLs are
// answered from the folder in CONTENT_ROOT by the URL's path; otherwise the request fails as with no network.
using System;
using System.IO;

namespace UnityEngine
{
    internal static class WebContent
    {
        // Returns the bytes, or null with an error message.
        internal static byte[] Fetch(string url, out string error, out long responseCode)
        {
            error = null;
            responseCode = 0;
            string path;
            if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                string root = Environment.GetEnvironmentVariable("CONTENT_ROOT");
                if (string.IsNullOrEmpty(root))
                {
                    error = "Cannot resolve destination host";
                    return null;
                }
                Uri uri;
                if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
                {
                    error = "Malformed URL";
                    return null;
                }
                path = Path.Combine(root, Uri.UnescapeDataString(uri.AbsolutePath).TrimStart('/'));
                if (!File.Exists(path))
                {
                    responseCode = 404;
                    error = "HTTP/1.1 404 Not Found";
                    return null;
                }
                responseCode = 200;
            }
            else
            {
                path = url;
                if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
                {
                    Uri uri;
                    path = Uri.TryCreate(url, UriKind.Absolute, out uri) ? uri.LocalPath : url.Substring(5).TrimStart('/').Insert(0, "/");
                }
                if (!File.Exists(path))
                {
                    error = "Couldn't open file " + path;
                    return null;
                }
            }
            try
            {
                return File.ReadAllBytes(path);
            }
            catch (Exception e)
            {
                error = e.Message;
                return null;
            }
        }
    }
}
