// Stand-in for Unity's UnityWebRequest (UnityEngine.Networking): the request (method, URL, headers,
// uploaded bytes) goes to the in-process server registry (GameServer.Server) and completes at once;
// with no handler for the URL it ends in a network error. Nothing reaches the network.
using System;
using System.Collections.Generic;
using GameServer;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        readonly string url;
        readonly string method;
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        long status;

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public static UnityWebRequest Get(string url)
        {
            UnityWebRequest request = new UnityWebRequest(url, "GET");
            request.downloadHandler = new DownloadHandlerBuffer();
            return request;
        }

        /// <summary>
        /// Ignored in this stub, where the request ends before SendWebRequest returns; Unity aborts
        /// a request that runs longer than this many seconds.
        /// </summary>
        public int timeout { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get { return status >= 400; } }
        public string error { get; private set; }

        public void SetRequestHeader(string name, string value) { headers[name] = value; }

        /// <summary>
        /// Unity runs the request in the background and fills status, error and data later; this
        /// stub answers before returning, so they are already set when the operation comes back.
        /// </summary>
        public AsyncOperation SendWebRequest()
        {
            Request request = new Request { Method = method, Url = url, Headers = new Dictionary<string, string>(headers) };
            if (uploadHandler != null) request.Body = uploadHandler.data;
            Response response = Server.Send(request);
            if (response == null)
            {
                isNetworkError = true;
                error = "Cannot connect to destination host";
            }
            else
            {
                status = response.Status;
                if (isHttpError) error = "HTTP/1.1 " + status;
                if (downloadHandler != null) downloadHandler.data = response.Body ?? new byte[0];
            }
            return new AsyncOperation();
        }

        public AsyncOperation Send() { return SendWebRequest(); }

        public void Dispose() { }
    }

    public class UploadHandler
    {
        internal byte[] data = new byte[0];
    }

    public class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { this.data = data ?? new byte[0]; }
    }

    public class DownloadHandler
    {
        public byte[] data { get; internal set; }
    }

    public class DownloadHandlerBuffer : DownloadHandler { }
}
