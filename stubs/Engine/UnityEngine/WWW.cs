// Stand-in for Unity's WWW: a GET (or, with a body, a POST) answered on a later frame by the game
// server stand-in from its web files (by URL path), else 404; a POST naming a command runs it as
// the cloud function. No outside address is called.
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class WWW : IEnumerator
    {
        public WWW(string url) : this(url, null, null)
        {
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            Engine.MainThread.Post(() =>
            {
                Server.GameServer server = Engine.ServerLink.Server;
                Server.WebAnswer answer = postData == null ? server.Web.Answer(url) : server.Web.Post(server, url, postData);
                bytes = answer.Body;
                error = answer.Code < 400 ? null : answer.Code + (answer.Code == 404 ? " Not Found" : string.Empty);
                isDone = true;
            });
        }

        public string url { get; private set; }
        public byte[] bytes { get; private set; }
        public string text { get { return bytes == null ? null : Encoding.UTF8.GetString(bytes); } }
        public string error { get; private set; }
        public bool isDone { get; private set; }

        // Yielded in a coroutine it waits until the answer is in.
        public object Current { get { return null; } }

        public bool MoveNext()
        {
            return !isDone;
        }

        public void Reset()
        {
        }
    }
}
