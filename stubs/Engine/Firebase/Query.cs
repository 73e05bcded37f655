// Stand-in for Firebase's Firebase.Database.Query: a place in the game server stand-in's tree, its
// children ordered by key and limited; reads and events come on a later frame.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Firebase.Database
{
    public class Query
    {
        int _limitToLast;

        internal Query(string path)
        {
            Path = path;
        }

        internal string Path { get; private set; }

        public event EventHandler<ValueChangedEventArgs> ValueChanged
        {
            add { Listeners.Add(this, Listeners.Kind.Value, value); }
            remove { Listeners.Remove(this, Listeners.Kind.Value, value); }
        }

        public event EventHandler<ChildChangedEventArgs> ChildAdded
        {
            add { Listeners.Add(this, Listeners.Kind.ChildAdded, value); }
            remove { Listeners.Remove(this, Listeners.Kind.ChildAdded, value); }
        }

        public event EventHandler<ChildChangedEventArgs> ChildChanged
        {
            add { Listeners.Add(this, Listeners.Kind.ChildChanged, value); }
            remove { Listeners.Remove(this, Listeners.Kind.ChildChanged, value); }
        }

        public Task<DataSnapshot> GetValueAsync()
        {
            return Listeners.Later(() => new DataSnapshot(Key(), View()));
        }

        /// <summary>
        /// A limit of zero or less sets no limit in this stub, where Firebase rejects a limit that
        /// is not positive.
        /// </summary>
        public Query LimitToLast(int limit)
        {
            return new Query(Path) { _limitToLast = limit };
        }

        internal bool SameAs(Query other)
        {
            return Path == other.Path && _limitToLast == other._limitToLast;
        }

        internal string Key()
        {
            string[] parts = Server.Database.Split(Path);
            return parts.Length == 0 ? null : parts[parts.Length - 1];
        }

        // The data this query sees now: the children sorted and limited; null for none.
        internal JToken View()
        {
            JToken node = Listeners.Db.Get(Path);
            if (!(node is JObject) && !(_limitToLast > 0 && node is JArray))
            {
                return node;
            }
            var children = new List<KeyValuePair<string, JToken>>(Listeners.ChildrenOf(node));
            children.Sort((a, b) => CompareKeys(a.Key, b.Key));
            if (_limitToLast > 0 && children.Count > _limitToLast)
            {
                children = children.GetRange(children.Count - _limitToLast, _limitToLast);
            }
            if (children.Count == 0)
            {
                return null;
            }
            var view = new JObject();
            foreach (KeyValuePair<string, JToken> child in children)
            {
                view.Add(child.Key, child.Value);
            }
            return view;
        }

        // Firebase's key order: keys that are 32-bit integers first, by number; then the rest.
        static int CompareKeys(string a, string b)
        {
            int ia, ib;
            bool na = int.TryParse(a, out ia);
            bool nb = int.TryParse(b, out ib);
            if (na && nb)
            {
                return ia.CompareTo(ib);
            }
            if (na != nb)
            {
                return na ? -1 : 1;
            }
            return string.CompareOrdinal(a, b);
        }
    }
}
