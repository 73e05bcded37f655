// The game server stand-in: answers web requests from the files under data/web, by URL path.
using System;
using System.IO;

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
