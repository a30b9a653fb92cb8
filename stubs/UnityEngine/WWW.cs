// Stand-in for UnityEngine.WWW: the request completes on the next frame, from disk or the CONTENT_ROOT folder.
using System;
using System.Text;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private byte[] mBytes;
        private string mError;
        private bool mDone;

        public WWW(string url)
        {
            this.url = url;
            StubRuntime.Post(Complete);
        }

        private void Complete()
        {
            long code;
            mBytes = WebContent.Fetch(url, out mError, out code);
            mDone = true;
        }

        public string url { get; private set; }

        public bool isDone
        {
            get { return mDone; }
        }

        public string error
        {
            get { return mError; }
        }

        public byte[] bytes
        {
            get { return mBytes ?? new byte[0]; }
        }

        public string text
        {
            get { return mBytes == null ? "" : Encoding.UTF8.GetString(mBytes); }
        }

        public override bool keepWaiting
        {
            get { return !mDone; }
        }

        /// <summary>
        /// Does nothing here, whereas in Unity Dispose aborts a request that is still running and
        /// frees its resources.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
