// Stand-in for Unity's UnityEngine.Networking.UnityWebRequest: answered on a later frame by the game
// server stand-in from its web files (by URL path), else 404; no outside address is called.
using System;
using System.Collections;
using System.Text;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public enum Result
        {
            InProgress,
            Success,
            ConnectionError,
            ProtocolError,
            DataProcessingError
        }

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
            downloadHandler = new DownloadHandlerBuffer();
        }

        public string url { get; set; }
        public string method { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isDone { get; private set; }
        public Result result { get; private set; }
        public bool isNetworkError { get { return result == Result.ConnectionError; } }
        public bool isHttpError { get { return result == Result.ProtocolError; } }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, "GET");
        }

        public static UnityWebRequest Post(string uri, string postData)
        {
            return new UnityWebRequest(uri, "POST");
        }

        public void SetRequestHeader(string name, string value)
        {
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var operation = new UnityWebRequestAsyncOperation(this);
            Engine.MainThread.Post(() =>
            {
                Server.WebAnswer answer = Engine.ServerLink.Server.Web.Answer(url);
                responseCode = answer.Code;
                if (downloadHandler != null)
                {
                    downloadHandler.data = answer.Body;
                }
                result = answer.Code < 400 ? Result.Success : Result.ProtocolError;
                error = answer.Code < 400 ? null : "HTTP/1.1 " + answer.Code + (answer.Code == 404 ? " Not Found" : string.Empty);
                isDone = true;
            });
            return operation;
        }

        public void Dispose()
        {
        }
    }

    // Yielded in a coroutine it is a nested routine that waits until the request is done.
    public class UnityWebRequestAsyncOperation : IEnumerator
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request)
        {
            webRequest = request;
        }

        public UnityWebRequest webRequest { get; private set; }
        public bool isDone { get { return webRequest.isDone; } }
        public object Current { get { return null; } }

        public bool MoveNext()
        {
            return !webRequest.isDone;
        }

        public void Reset()
        {
        }
    }

    public class DownloadHandler
    {
        public byte[] data { get; internal set; }

        public string text
        {
            get { return data == null ? null : Encoding.UTF8.GetString(data); }
        }
    }

    public class DownloadHandlerBuffer : DownloadHandler
    {
    }
}
