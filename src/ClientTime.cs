/*
 * Calls registered callbacks on the frame loop every interval seconds of real time, with the
 * seconds passed since their last call. A repeat count ends a callback after that many calls;
 * a negative count (the default) keeps it until Unregister. Made on first use and kept across
 * scenes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ClientTime : MonoBehaviour
{
    private class Entry
    {
        public Delegate Callback;
        public float Interval;
        public int Repeat;
        public float Timer;
        public float SinceCall;
    }

    private static ClientTime _instance;

    private readonly List<Entry> _entries = new List<Entry>();

    public static ClientTime Instance
    {
        get
        {
            if (_instance == null)
            {
                var go = new GameObject("ClientTime");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<ClientTime>();
            }
            return _instance;
        }
    }

    public void Register(Action<float> callback, float interval = 1f, int repeat = -1)
    {
        Add(callback, interval, repeat);
    }

    public void Register(Action callback, float interval = 1f, int repeat = -1)
    {
        Add(callback, interval, repeat);
    }

    public void Unregister(Action<float> callback)
    {
        _entries.RemoveAll(e => e.Callback.Equals(callback));
    }

    public void Unregister(Action callback)
    {
        _entries.RemoveAll(e => e.Callback.Equals(callback));
    }

    private void Add(Delegate callback, float interval, int repeat)
    {
        _entries.Add(new Entry { Callback = callback, Interval = interval, Repeat = repeat });
    }

    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
    }

    private void Update()
    {
        float dt = Time.unscaledDeltaTime;
        // A copy, so callbacks may register and unregister while ticking.
        foreach (Entry entry in _entries.ToArray())
        {
            if (!_entries.Contains(entry))
            {
                continue;
            }
            entry.Timer += dt;
            entry.SinceCall += dt;
            if (entry.Timer < entry.Interval)
            {
                continue;
            }
            entry.Timer = entry.Interval > 0f ? entry.Timer - entry.Interval : 0f;
            float passed = entry.SinceCall;
            entry.SinceCall = 0f;
            if (entry.Repeat > 0 && --entry.Repeat == 0)
            {
                _entries.Remove(entry);
            }
            var withTime = entry.Callback as Action<float>;
            if (withTime != null)
            {
                withTime(passed);
            }
            else
            {
                ((Action)entry.Callback)();
            }
        }
    }
}
