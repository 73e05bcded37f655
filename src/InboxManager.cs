/*
 * Keeps two inbox lists. Personal messages are read from the Firebase "Inbox" node under the
 * player id and then followed live for new children. News items come from a cloud command. Message
 * bodies are loaded on demand from "MailData" or "MailServer" and cached by message key in
 * inboxDataDict. News bodies are cached up front, so LoadDataAsync answers them from the cache.
 * Each list loads once: later calls while it is non-empty do nothing.
 */
using System;
using System.Collections.Generic;
using BRIVETO;
using BRIVETO.Localization;
using BRIVETO.Json;
using BRIVETO.PlayFab;
using Firebase.Database;
using Firebase.Extensions;
using UnityEngine;
using UnityEngine.Events;
using Sirenix.OdinInspector;

[Serializable]
    public class InboxManager : IManager
    {
        [SerializeField]
        int m;

        #region Class OnInboxMetaAdded
        public class OnInboxMetaAdded : UnityEvent<InboxMeta> { }
        #endregion

        #region Class OnDataReceived
        public class OnDataReceived : UnityEvent<InboxData> { }
        #endregion

        private static InboxManager _instance;
        private Query _query;
        /// <summary>
        /// Set to swallow the one ChildAdded that the LimitToLast(1) query raises for the newest
        /// message, which the initial load has already added.
        /// </summary>
        private bool _ignoreMsg;
        private bool _personalLoading;
        private Action<List<InboxMeta>> _onPersonalLoaded;
        /// <summary>
        /// Set once OnMetaAdded is subscribed, so a later call made while the list is still empty
        /// does not subscribe it again.
        /// </summary>
        private bool _listening;
        public List<InboxMeta> personalMetas = new List<InboxMeta>();
        public List<InboxMeta> newsFeedMetas = new List<InboxMeta>();
        /// <summary>
        /// One shared body cache keyed by InboxMeta._key, filled by both LoadDataAsync and
        /// FetchNews.
        /// </summary>
        public Dictionary<string, InboxData> inboxDataDict = new Dictionary<string, InboxData>();

        private OnInboxMetaAdded _onInboxMetaAdded = new OnInboxMetaAdded();

        public InboxManager()
        {
            _instance = this;
        }

        public void ListenOnInboxMetaAdded(UnityAction<InboxMeta> listener)
        {
            _onInboxMetaAdded.AddListener(listener);
        }

        public void LoadDataAsync(InboxMeta meta, UnityAction<InboxData> listener)
        {
            // A cache hit calls the listener synchronously, and it may pass a cached null.
            if (inboxDataDict.ContainsKey(meta._key))
            {
                if (listener != null)
                {
                    listener(inboxDataDict[meta._key]);
                }
                return;
            }

            OnDataReceived result = new OnDataReceived();
            if (listener != null)
            {
                result.AddListener(listener);
            }

            FirebaseManager fbb = FirebaseManager.Instance;
            

            string path = string.Empty;
            // Clan mail is read from "MailData", and the four reward and link types from
            // "MailServer". Any other type gets null at once and nothing is cached.
            if(meta._type == InboxModel.Type_ClanMail)
            {
                path = "MailData";
            }
            else if(meta._type == InboxModel.Type_ResourceReward || meta._type == InboxModel.Type_Hyperlink 
                || meta._type == InboxModel.Type_AppLink || meta._type == InboxModel.Type_PackReward)
            {
                path = "MailServer";
            }

            if (path != string.Empty)
            {
                DatabaseReference _dataRef = fbb.DatabaseRoot.Child(path).Child(meta._dataKey);

                _dataRef.GetValueAsync().ContinueWithOnMainThread(resultTask =>
                {
                    InboxData model = null;

                    if (resultTask.IsFaulted || resultTask.IsCanceled)
                    {
                        result.Invoke(null);
                        return;
                    }

                    if (resultTask.Result != null)
                    {
                        // cache and pass
                        model = JsonParser.Parse<InboxData>(resultTask.Result.GetRawJsonValue());
                    }

                    // A null result is cached as well, so a later call for the same key returns
                    // null from the cache without going back to Firebase.
                    inboxDataDict[meta._key] = model;
                    result.Invoke(model);
                });
            }
            else
            {
                result.Invoke(null);
            }
        }
        
        public static InboxManager Instance
        {
            get
            {
                return _instance;
            }
        }
        
        private void OnInboxReceived()
        {
        }

        public void GetPersonalInboxMeta(Action<List<InboxMeta>> callback)
        {
            // Runs only while the list is empty. Once it holds messages, later calls neither fetch
            // nor invoke the callback; a call while the first fetch runs waits for that fetch.
            if (personalMetas.Count == 0)
            {
                _onPersonalLoaded += callback;
                if (_personalLoading)
                {
                    return;
                }
                _personalLoading = true;
                personalMetas.Clear();

                FirebaseManager fb = FirebaseManager.Instance;
                string userID = Player.Default.PlayerId;

                DatabaseReference _dataRef = fb.DatabaseRoot.Child("Inbox").Child(userID);

                bool hasMessage = false;

                // Loads at most the 30 most recent children of the player's inbox node.
                _dataRef.LimitToLast(30).GetValueAsync().ContinueWithOnMainThread(resultTask =>
                {
                    _personalLoading = false;
                    if (resultTask.IsCompleted && !resultTask.IsFaulted && !resultTask.IsCanceled)
                    {
                        DataSnapshot snapshot = resultTask.Result;
                        foreach (DataSnapshot data in snapshot.Children)
                        {
                            hasMessage = true;
                            InboxMeta meta = JsonParser.Parse<InboxMeta>(data.GetRawJsonValue());
                            meta._key = data.Key;
                            personalMetas.Add(meta);
                        }

                        if (!_listening && hasMessage)
                        {
                            // Fire immediate the most recent message always fire ChildAdded event when activated
                            _query = _dataRef.LimitToLast(1);
                            _query.ChildAdded += OnMetaAdded;

                            // Then start ignore the first fetching
                            _ignoreMsg = true;
                        }
                        else if (!_listening)
                        {
                            // Start listening right away
                            _dataRef.ChildAdded += OnMetaAdded;
                        }
                        _listening = true;
                    }

                    // Sorts newest first by _timestamp and then hands back the shared list itself,
                    // not a copy.
                    personalMetas.Sort((a, b) => {
                        return b._timestamp.CompareTo(a._timestamp);
                    });

                    Action<List<InboxMeta>> callbacks = _onPersonalLoaded;
                    _onPersonalLoaded = null;
                    if (callbacks != null)
                    {
                        callbacks(personalMetas);
                    }
                });
            }
        }

        public void FetchNews(Action<List<InboxMeta>> callback)
        {
            // Same once-only rule as the personal inbox: a non-empty list makes the call do
            // nothing, and the callback is not invoked.
            if (newsFeedMetas.Count == 0)
            {
                newsFeedMetas.Clear();

                CloudScriptCommand cmd = new CloudScriptCommand
                {
                    CommandKey = CMD.NEWS.FETCH,
                    CallBack = (object obj) => {

                        JsonReader jsonReader = new JsonReader(obj);
                        jsonReader = jsonReader.Get("Data");

                        foreach (string key in jsonReader.Keys)
                        {
                            InboxMeta meta = jsonReader.Deserialize<InboxMeta>(key);
                            meta._key = key;

                            // The read status is stored locally in Player.Prefs under the message
                            // key; a missing entry defaults to Unread.
                            meta._status = Player.Prefs.GetString(meta._key);
                            if (string.IsNullOrEmpty(meta._status))
                                meta._status = InboxStatus.Unread.ToString();

                            // The body is deserialized from the same entry and cached, so
                            // LoadDataAsync answers news from memory.
                            InboxData model = jsonReader.Deserialize<InboxData>(key);
                            inboxDataDict[meta._key] = model;

                            newsFeedMetas.Add(meta);
                        }

                        newsFeedMetas.Sort((a, b) => {
                            return b._timestamp.CompareTo(a._timestamp);
                        });

                        if (callback != null)
                        {
                            callback(newsFeedMetas);
                        }
                    }
                };
                Network.PushCommand(cmd, Network.Priority.Required);
            }
        }
        
        private void OnMetaAdded(object sender, ChildChangedEventArgs e)
        {
            if (_ignoreMsg)
            {
                _ignoreMsg = false;
                return;
            }

            // Live messages are appended at the end without re-sorting, after the newest-first
            // items from the initial load, and each one is then sent to the added listeners.
            InboxMeta meta = JsonParser.Parse<InboxMeta>(e.Snapshot.GetRawJsonValue());
            meta._key = e.Snapshot.Key;
            personalMetas.Add(meta);
            _onInboxMetaAdded.Invoke(meta);
        }
    }
