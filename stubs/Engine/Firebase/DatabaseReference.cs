// Stand-in for Firebase's Firebase.Database.DatabaseReference: writes apply to the game server
// stand-in's tree at once; their tasks complete on a later frame.
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Firebase.Database
{
    public class DatabaseReference : Query
    {
        internal DatabaseReference(string path) : base(string.Join("/", Server.Database.Split(path)))
        {
        }

        // The last part of the path; null at the root.
        public string Key
        {
            get
            {
                string[] parts = Server.Database.Split(Path);
                return parts.Length == 0 ? null : parts[parts.Length - 1];
            }
        }

        public DatabaseReference Child(string pathString)
        {
            return new DatabaseReference(Path + "/" + pathString);
        }

        // A child with a new key that sorts after every earlier one.
        public DatabaseReference Push()
        {
            return Child(Listeners.Db.PushKey());
        }

        public Task SetValueAsync(object value)
        {
            return Write(() => Listeners.Db.Set(Path, ToToken(value)));
        }

        public Task SetRawJsonValueAsync(string jsonValue)
        {
            return Write(() => Listeners.Db.Set(Path, string.IsNullOrEmpty(jsonValue) ? null : JToken.Parse(jsonValue)));
        }

        static JToken ToToken(object value)
        {
            return value == null ? null : value as JToken ?? JToken.FromObject(value);
        }

        static Task Write(System.Action write)
        {
            write();
            return Listeners.Later(() => true);
        }
    }
}
