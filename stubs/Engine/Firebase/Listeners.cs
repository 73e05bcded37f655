// Stand-in plumbing for Firebase's event delivery: after a subscription or a write, each listener
// is brought up to date on a later frame, raising the events for what changed since it last saw
// the data.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Firebase.Database
{
    internal static class Listeners
    {
        /// <summary>
        /// Only value, child-added and child-changed events are delivered in this stub; Firebase's
        /// ChildRemoved and ChildMoved events have no kind here and are never raised.
        /// </summary>
        internal enum Kind
        {
            Value,
            ChildAdded,
            ChildChanged
        }

        class Listener
        {
            public Query Query;
            public Kind Kind;
            public Delegate Handler;
            public bool Delivered;
            public JToken Last;
        }

        static readonly List<Listener> _listeners = new List<Listener>();
        static bool _scheduled;
        static Server.Database _hooked;

        // The server's tree, watched for writes.
        public static Server.Database Db
        {
            get
            {
                Server.Database db = Engine.ServerLink.Server.Database;
                lock (_listeners)
                {
                    if (db != _hooked)
                    {
                        if (_hooked != null)
                        {
                            _hooked.Changed -= OnChanged;
                        }
                        db.Changed += OnChanged;
                        _hooked = db;
                    }
                }
                return db;
            }
        }

        public static void Add(Query query, Kind kind, Delegate handler)
        {
            lock (_listeners)
            {
                _listeners.Add(new Listener { Query = query, Kind = kind, Handler = handler });
            }
            Schedule();
        }

        public static void Remove(Query query, Kind kind, Delegate handler)
        {
            lock (_listeners)
            {
                int index = _listeners.FindIndex(l => l.Kind == kind && l.Handler.Equals(handler) && l.Query.SameAs(query));
                if (index >= 0)
                {
                    _listeners.RemoveAt(index);
                }
            }
        }

        // A task that completes on a later frame, so its continuations come back on the frame loop.
        public static Task<T> Later<T>(Func<T> work)
        {
            var source = new TaskCompletionSource<T>();
            Engine.MainThread.Post(() =>
            {
                try
                {
                    source.SetResult(work());
                }
                catch (Exception e)
                {
                    source.SetException(e);
                }
            });
            return source.Task;
        }

        public static List<KeyValuePair<string, JToken>> ChildrenOf(JToken node)
        {
            var children = new List<KeyValuePair<string, JToken>>();
            if (node is JObject)
            {
                foreach (JProperty property in ((JObject)node).Properties())
                {
                    children.Add(new KeyValuePair<string, JToken>(property.Name, property.Value));
                }
            }
            else if (node is JArray)
            {
                for (int i = 0; i < ((JArray)node).Count; i++)
                {
                    children.Add(new KeyValuePair<string, JToken>(i.ToString(), node[i]));
                }
            }
            return children;
        }

        public static JToken ChildOf(JToken node, string key)
        {
            foreach (KeyValuePair<string, JToken> child in ChildrenOf(node))
            {
                if (child.Key == key)
                {
                    return child.Value;
                }
            }
            return null;
        }

        static void OnChanged(string path)
        {
            Schedule();
        }

        static void Schedule()
        {
            lock (_listeners)
            {
                if (_scheduled)
                {
                    return;
                }
                _scheduled = true;
            }
            Engine.MainThread.Post(Deliver);
        }

        static void Deliver()
        {
            Listener[] listeners;
            lock (_listeners)
            {
                _scheduled = false;
                listeners = _listeners.ToArray();
            }
            foreach (Listener listener in listeners)
            {
                lock (_listeners)
                {
                    if (!_listeners.Contains(listener))
                    {
                        continue;
                    }
                }
                JToken view = listener.Query.View();
                JToken last = listener.Last;
                bool first = !listener.Delivered;
                listener.Last = view;
                listener.Delivered = true;

                if (listener.Kind == Kind.Value)
                {
                    if (first || !JToken.DeepEquals(last, view))
                    {
                        Raise(listener, new ValueChangedEventArgs(new DataSnapshot(listener.Query.Key(), view)));
                    }
                    continue;
                }

                var before = new Dictionary<string, JToken>();
                foreach (KeyValuePair<string, JToken> child in ChildrenOf(last))
                {
                    before[child.Key] = child.Value;
                }
                var now = ChildrenOf(view);
                foreach (KeyValuePair<string, JToken> child in now)
                {
                    JToken old;
                    bool existed = before.TryGetValue(child.Key, out old);
                    if ((listener.Kind == Kind.ChildAdded && !existed) || (listener.Kind == Kind.ChildChanged && existed && !JToken.DeepEquals(old, child.Value)))
                    {
                        Raise(listener, new ChildChangedEventArgs(new DataSnapshot(child.Key, child.Value)));
                    }
                }
            }
        }

        // A handler that throws is logged; the others still hear of the change.
        static void Raise(Listener listener, EventArgs args)
        {
            try
            {
                listener.Handler.DynamicInvoke(listener.Query, args);
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogError((e.InnerException ?? e).ToString());
            }
        }
    }
}
