// Stand-in for Firebase's Firebase.Database.Query: a place in the game server stand-in's tree, its
// children ordered by key (or by a child's value), filtered and limited; reads and events come on a
// later frame.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Firebase.Database
{
    public class Query
    {
        string _orderByChild;
        JToken _equalTo;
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

        public event EventHandler<ChildChangedEventArgs> ChildRemoved
        {
            add { Listeners.Add(this, Listeners.Kind.ChildRemoved, value); }
            remove { Listeners.Remove(this, Listeners.Kind.ChildRemoved, value); }
        }

        public Task<DataSnapshot> GetValueAsync()
        {
            return Listeners.Later(() => new DataSnapshot(Key(), View()));
        }

        public Query OrderByChild(string path)
        {
            Query query = Copy();
            query._orderByChild = path;
            return query;
        }

        public Query EqualTo(string value)
        {
            return EqualTo(new JValue(value));
        }

        public Query EqualTo(double value)
        {
            return EqualTo(new JValue(value));
        }

        public Query EqualTo(bool value)
        {
            return EqualTo(new JValue(value));
        }

        public Query LimitToLast(int limit)
        {
            Query query = Copy();
            query._limitToLast = limit;
            return query;
        }

        internal bool SameAs(Query other)
        {
            return Path == other.Path && _orderByChild == other._orderByChild && _limitToLast == other._limitToLast
                && JToken.DeepEquals(_equalTo, other._equalTo);
        }

        internal string Key()
        {
            string[] parts = Server.Database.Split(Path);
            return parts.Length == 0 ? null : parts[parts.Length - 1];
        }

        // The data this query sees now: the children sorted, filtered and limited; null for none.
        internal JToken View()
        {
            JToken node = Listeners.Db.Get(Path);
            bool query = _orderByChild != null || _equalTo != null || _limitToLast > 0;
            if (!(node is JObject) && !(query && node is JArray))
            {
                return node;
            }
            var children = new List<KeyValuePair<string, JToken>>(Listeners.ChildrenOf(node));
            children.Sort(Compare);
            if (_equalTo != null)
            {
                children = children.FindAll(c => _orderByChild == null
                    ? c.Key == (string)_equalTo
                    : CompareValues(OrderValue(c.Value), _equalTo) == 0);
            }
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

        Query Copy()
        {
            var query = new Query(Path);
            query._orderByChild = _orderByChild;
            query._equalTo = _equalTo;
            query._limitToLast = _limitToLast;
            return query;
        }

        Query EqualTo(JValue value)
        {
            Query query = Copy();
            query._equalTo = value;
            return query;
        }

        int Compare(KeyValuePair<string, JToken> a, KeyValuePair<string, JToken> b)
        {
            if (_orderByChild != null)
            {
                int byValue = CompareValues(OrderValue(a.Value), OrderValue(b.Value));
                if (byValue != 0)
                {
                    return byValue;
                }
            }
            return CompareKeys(a.Key, b.Key);
        }

        JToken OrderValue(JToken child)
        {
            foreach (string key in Server.Database.Split(_orderByChild))
            {
                child = child == null ? null : Listeners.ChildOf(child, key);
            }
            return child;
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

        // Firebase's value order: none, false, true, numbers, strings, objects.
        static int CompareValues(JToken a, JToken b)
        {
            int ra = Rank(a), rb = Rank(b);
            if (ra != rb)
            {
                return ra.CompareTo(rb);
            }
            if (ra == 3)
            {
                return ((double)a).CompareTo((double)b);
            }
            if (ra == 4)
            {
                return string.CompareOrdinal((string)a, (string)b);
            }
            return 0;
        }

        static int Rank(JToken value)
        {
            if (value == null || value.Type == JTokenType.Null)
            {
                return 0;
            }
            switch (value.Type)
            {
                case JTokenType.Boolean:
                    return (bool)value ? 2 : 1;
                case JTokenType.Integer:
                case JTokenType.Float:
                    return 3;
                case JTokenType.String:
                    return 4;
            }
            return 5;
        }
    }
}
