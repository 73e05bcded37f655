// The game server stand-in: answers web requests from the files under data/web, by URL path.
using System;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Server
{
    public class Web
    {
        readonly string _root;

        public Web(string root)
        {
            _root = Path.GetFullPath(root);
        }

        // The file at the URL's path answers with 200; anything else with 404. No outside address
        // is ever called.
        public WebAnswer Answer(string url)
        {
            Uri uri;
            string path = Uri.TryCreate(url, UriKind.Absolute, out uri) ? uri.AbsolutePath : (url ?? string.Empty).Split('?')[0];
            string file = Path.GetFullPath(Path.Combine(_root, Uri.UnescapeDataString(path).TrimStart('/')));
            if (file.StartsWith(_root + Path.DirectorySeparatorChar) && File.Exists(file))
            {
                return new WebAnswer(200, File.ReadAllBytes(file));
            }
            return new WebAnswer(404, new byte[0]);
        }

        // A POST whose JSON body names a Command is the game's cloud function: the command runs
        // as "Execute" does, for no player in particular, and its reply is the answer (500 when
        // it throws). Any other POST is answered like a GET.
        public WebAnswer Post(GameServer server, string url, byte[] body)
        {
            JObject args = null;
            try
            {
                args = JObject.Parse(Encoding.UTF8.GetString(body ?? new byte[0]));
            }
            catch (JsonException)
            {
            }
            if (args == null || args["Command"] == null)
            {
                return Answer(url);
            }
            try
            {
                JObject reply = CloudScript.Run(server, null, "Execute", args);
                return new WebAnswer(200, Encoding.UTF8.GetBytes(reply.ToString(Formatting.None)));
            }
            catch (Exception e)
            {
                return new WebAnswer(500, Encoding.UTF8.GetBytes(e.Message));
            }
        }
    }

    public class WebAnswer
    {
        public WebAnswer(int code, byte[] body)
        {
            Code = code;
            Body = body;
        }

        public int Code { get; private set; }
        public byte[] Body { get; private set; }
    }
}
