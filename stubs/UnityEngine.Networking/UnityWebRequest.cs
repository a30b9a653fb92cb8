// Stand-in for UnityEngine.Networking.UnityWebRequest: GET requests answered on the next frame from disk or CONTENT_ROOT.
using System;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        private string mError;

        public UnityWebRequest(string url)
        {
            this.url = url;
            // Unity's constructor attaches no download handler, and only UnityWebRequest.Get adds
            // one; in this stub every request gets one.
            downloadHandler = new DownloadHandler();
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri);
        }

        public string url { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public long responseCode { get; private set; }
        public bool isDone { get; private set; }

        public string error
        {
            get { return mError; }
        }

        public bool isNetworkError
        {
            get { return mError != null && responseCode == 0; }
        }

        public bool isHttpError
        {
            get { return responseCode >= 400; }
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            UnityWebRequestAsyncOperation op = new UnityWebRequestAsyncOperation(this);
            StubRuntime.Post(() =>
            {
                long code;
                byte[] data = WebContent.Fetch(url, out mError, out code);
                responseCode = code;
                downloadHandler.mData = data;
                isDone = true;
                op.Finish();
            });
            return op;
        }

        /// <summary>
        /// Does nothing in this stub, while Unity's Dispose releases the request's native
        /// resources.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request)
        {
            webRequest = request;
        }

        public UnityWebRequest webRequest { get; private set; }

        internal void Finish()
        {
            Complete();
        }
    }

    public class DownloadHandler
    {
        internal byte[] mData;

        public byte[] data
        {
            get { return mData; }
        }

        public string text
        {
            get { return mData == null ? null : System.Text.Encoding.UTF8.GetString(mData); }
        }
    }
}
