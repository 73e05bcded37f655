/*
 * Caches timed game events from the server as GameEventData keyed by their JSON key. Data comes
 * either from a JSON string passed to LoadData or from the event info cloud command in Refresh.
 * Both paths clear the dictionary and refill it the same way. Refresh fetches only when the cache
 * is empty, so later calls are answered from memory.
 */
using System;
using BRIVETO;
using BRIVETO.Localization;
using System.Collections.Generic;
using BRIVETO.Json;
using BRIVETO.PlayFab;
using UnityEngine;
using UnityEngine.Events;

    public class GameEventManager
    {

        /// <summary>
        /// Keys are the top-level keys of the event JSON; each value is built from its own
        /// sub-object.
        /// </summary>
        public readonly Dictionary<string, GameEventData> AllEvents;

        public GameEventManager()
        {
            AllEvents = new Dictionary<string, GameEventData>();
            Instance = this;
        }

        public static GameEventManager Instance { get; private set; }

        /// <summary>
        /// Linear scan that returns the first event with the matching type in dictionary
        /// enumeration order, or null if none matches.
        /// </summary>
        public GameEventData GetEventData(GameEventType type)
        {
            foreach (GameEventData data in AllEvents.Values)
            {
                if (data.Type == type)
                {
                    return data;
                }
            }
            return null;
        }

        public void LoadData(string jsString)
        {
            // A null or empty string leaves the current events untouched; any other input replaces
            // them all.
            if (!string.IsNullOrEmpty(jsString))
            {
                JsonReader jsonReader = new JsonReader(jsString);

                AllEvents.Clear();
                foreach (string eventKey in jsonReader.Keys)
                {
                    GameEventData gameEvent = new GameEventData(jsonReader.Get(eventKey));
                    AllEvents.Add(eventKey, gameEvent);
                }
            }
        }

        public void Refresh(Action callback = null)
        {
            // Any cached event short-circuits the call and runs the callback synchronously. To
            // fetch again, AllEvents must be empty first.
            if (AllEvents.Count > 0)
            {
                if (callback != null)
                {
                    callback();
                }
                return;
            }

            CloudScriptCommand cmd = new CloudScriptCommand
            {
                CommandKey = CMD.EVENT.INFO,
                CallBack = (object obj) =>
                {
                    JsonReader jsonReader = new JsonReader(obj);
                    jsonReader = jsonReader.Get("Data");
                    // Cleared only inside the response, so the old events stay visible until the
                    // server answers.
                    AllEvents.Clear();

                    foreach (string eventKey in jsonReader.Keys)
                    {
                        GameEventData gameEvent = new GameEventData(jsonReader.Get(eventKey));
                        AllEvents.Add(eventKey, gameEvent);
                    }

                    if (callback != null)
                    {
                        callback();
                    }
                }
            };
            Network.PushCommand(cmd, Network.Priority.Skippable);
        }
    }
