// Stand-in for Unity's Animator, RuntimeAnimatorController, AnimatorStateInfo and StateMachineBehaviour.
// A controller is a JSON asset:
//   {"defaultState": "Idle", "anyState": [transitions],
//    "states": [{"name": "Idle", "length": 1.0, "loop": true, "speed": 1,
//                "events": [{"time": 0.3, "function": "OnAnim_Attack_Fire", "arg": ...}],
//                "behaviours": [{"type": "IdleSMB", "fields": {...}}],
//                "transitions": [{"to": "Run", "trigger": "Run"}, {"to": "Idle", "exitTime": 1},
//                                {"to": "Die", "conditions": [{"param": "Dead", "mode": "If"}]}]}]}
// Condition modes: If / IfNot (bools and triggers), Greater / Less / Equals / NotEqual ("value").
// A transition with neither trigger nor conditions waits for exitTime (default 1, the state's end).
using System;
using System.Collections.Generic;
using System.Linq;
using Engine;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        internal sealed class Transition
        {
            public string To;
            public float? ExitTime;
            public List<KeyValuePair<int, JObject>> Conditions = new List<KeyValuePair<int, JObject>>();
        }

        internal sealed class State
        {
            public string Name;
            public int Hash;
            public float Length, Speed = 1;
            public bool Loop;
            public JArray Events, Behaviours;
            public List<Transition> Transitions;
        }

        internal readonly List<State> States = new List<State>();
        internal readonly List<Transition> AnyState;
        internal readonly string DefaultState;

        public RuntimeAnimatorController() { AnyState = new List<Transition>(); }

        internal RuntimeAnimatorController(JObject json)
        {
            foreach (JObject s in json["states"] ?? new JArray())
            {
                States.Add(new State
                {
                    Name = (string)s["name"],
                    Hash = Animator.StringToHash((string)s["name"]),
                    Length = (float?)s["length"] ?? 1f,
                    Speed = (float?)s["speed"] ?? 1f,
                    Loop = (bool?)s["loop"] ?? false,
                    Events = (JArray)s["events"] ?? new JArray(),
                    Behaviours = (JArray)s["behaviours"] ?? new JArray(),
                    Transitions = ReadTransitions(s["transitions"]),
                });
            }
            AnyState = ReadTransitions(json["anyState"]);
            DefaultState = (string)json["defaultState"] ?? (States.Count > 0 ? States[0].Name : null);
        }

        private static List<Transition> ReadTransitions(JToken list)
        {
            List<Transition> result = new List<Transition>();
            foreach (JObject t in list ?? new JArray())
            {
                Transition tr = new Transition { To = (string)t["to"], ExitTime = (float?)t["exitTime"] };
                if (t["trigger"] != null)
                {
                    tr.Conditions.Add(new KeyValuePair<int, JObject>(Animator.StringToHash((string)t["trigger"]), new JObject { ["mode"] = "If" }));
                }
                if (t["bool"] != null)
                {
                    tr.Conditions.Add(new KeyValuePair<int, JObject>(Animator.StringToHash((string)t["bool"]), new JObject { ["mode"] = (bool?)t["value"] ?? true ? "If" : "IfNot" }));
                }
                foreach (JObject c in t["conditions"] ?? new JArray())
                {
                    tr.Conditions.Add(new KeyValuePair<int, JObject>(Animator.StringToHash((string)c["param"]), c));
                }
                if (tr.Conditions.Count == 0 && tr.ExitTime == null)
                {
                    tr.ExitTime = 1f;
                }
                result.Add(tr);
            }
            return result;
        }
    }

    public struct AnimatorStateInfo
    {
        internal string Name;
        internal float Length, Normalized, Speed;
        internal bool Loop;

        public int shortNameHash { get { return Name == null ? 0 : Animator.StringToHash(Name); } }
        public float length { get { return Length; } }
        public float normalizedTime { get { return Normalized; } }
        public float speed { get { return Speed; } }
        public bool loop { get { return Loop; } }

        public bool IsName(string name) { return Name != null && (name == Name || name == "Base Layer." + Name); }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Behaviour
    {
        private static readonly Dictionary<int, string> _names = new Dictionary<int, string>();

        private RuntimeAnimatorController _controller;
        private float _speed = 1f;
        [NonSerialized] private Dictionary<int, float> _values = new Dictionary<int, float>();
        [NonSerialized] private HashSet<int> _triggers = new HashSet<int>();
        [NonSerialized] private RuntimeAnimatorController.State _state;
        [NonSerialized] private float _time;
        [NonSerialized] private Dictionary<RuntimeAnimatorController.State, List<StateMachineBehaviour>> _behaviours;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return _controller; }
            set
            {
                _controller = value;
                _state = null;
                _behaviours = null;
            }
        }

        public float speed { get { return _speed; } set { _speed = value; } }

        // A stable id for a name (FNV-1a), remembered so ids map back to names.
        public static int StringToHash(string name)
        {
            uint h = 2166136261;
            foreach (char ch in name ?? string.Empty)
            {
                h = (h ^ ch) * 16777619;
            }
            lock (_names)
            {
                _names[(int)h] = name;
            }
            return (int)h;
        }

        public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
        public void SetTrigger(int id) { _triggers.Add(id); }
        public void ResetTrigger(string name) { ResetTrigger(StringToHash(name)); }
        public void ResetTrigger(int id) { _triggers.Remove(id); }
        /// <summary>
        /// Any id is stored here, declared or not, and bools, ints and floats share one table;
        /// Unity sets only parameters the controller declares, with the matching type, and warns
        /// otherwise.
        /// </summary>
        public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
        public void SetBool(int id, bool value) { _values[id] = value ? 1 : 0; }
        public bool GetBool(string name) { return GetFloat(name) != 0; }
        public void SetInteger(string name, int value) { SetFloat(StringToHash(name), value); }
        public void SetInteger(int id, int value) { SetFloat(id, value); }
        public int GetInteger(string name) { return (int)GetFloat(name); }
        public void SetFloat(string name, float value) { SetFloat(StringToHash(name), value); }
        public void SetFloat(int id, float value) { _values[id] = value; }

        public float GetFloat(string name)
        {
            float v;
            return _values.TryGetValue(StringToHash(name), out v) ? v : 0;
        }

        public void Play(string stateName) { Play(StringToHash(stateName), -1, float.NegativeInfinity); }
        public void Play(string stateName, int layer) { Play(StringToHash(stateName), layer, float.NegativeInfinity); }
        public void Play(string stateName, int layer, float normalizedTime) { Play(StringToHash(stateName), layer, normalizedTime); }
        public void Play(int stateNameHash) { Play(stateNameHash, -1, float.NegativeInfinity); }
        public void Play(int stateNameHash, int layer) { Play(stateNameHash, layer, float.NegativeInfinity); }

        // Jumps to the state (by its name or "Base Layer.Name" hash); no time given keeps a playing state as it is.
        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            RuntimeAnimatorController.State state = _controller == null ? null
                : _controller.States.FirstOrDefault(s => s.Hash == stateNameHash || StringToHash("Base Layer." + s.Name) == stateNameHash);
            if (state == null)
            {
                // An unknown state is skipped silently here, where Unity logs a warning that the
                // state could not be found; the layer argument is ignored.
                return;
            }
            if (state != _state || !float.IsNegativeInfinity(normalizedTime))
            {
                // The state is entered at once and its behaviours' OnStateEnter runs inside this
                // call; Unity applies Play at the animator's next update.
                Enter(state, float.IsNegativeInfinity(normalizedTime) ? 0 : normalizedTime);
            }
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return Info(_state); }

        // Transitions are instant here, so there is never a next state.
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return default(AnimatorStateInfo); }

        public T GetBehaviour<T>() where T : StateMachineBehaviour
        {
            foreach (List<StateMachineBehaviour> list in Behaviours().Values)
            {
                foreach (StateMachineBehaviour b in list)
                {
                    if (b is T)
                    {
                        return (T)b;
                    }
                }
            }
            return null;
        }

        private AnimatorStateInfo Info(RuntimeAnimatorController.State s)
        {
            if (s == null)
            {
                return default(AnimatorStateInfo);
            }
            return new AnimatorStateInfo { Name = s.Name, Length = s.Length, Normalized = s.Length > 0 ? _time / s.Length : 1, Speed = s.Speed, Loop = s.Loop };
        }

        private Dictionary<RuntimeAnimatorController.State, List<StateMachineBehaviour>> Behaviours()
        {
            if (_behaviours != null)
            {
                return _behaviours;
            }
            _behaviours = new Dictionary<RuntimeAnimatorController.State, List<StateMachineBehaviour>>();
            foreach (RuntimeAnimatorController.State s in _controller == null ? new List<RuntimeAnimatorController.State>() : _controller.States)
            {
                List<StateMachineBehaviour> list = new List<StateMachineBehaviour>();
                foreach (JObject b in s.Behaviours)
                {
                    Type type = Serialization.FindType((string)b["type"], typeof(StateMachineBehaviour));
                    if (type == null)
                    {
                        Debug.LogError("Unknown StateMachineBehaviour '" + b["type"] + "'");
                        continue;
                    }
                    StateMachineBehaviour smb = (StateMachineBehaviour)ScriptableObject.CreateInstance(type);
                    if (b["fields"] is JObject)
                    {
                        Runtime.Guard(() => Serialization.SetFields(smb, (JObject)b["fields"], null, null));
                    }
                    list.Add(smb);
                }
                _behaviours[s] = list;
            }
            return _behaviours;
        }

        private void Enter(RuntimeAnimatorController.State state, float normalizedTime)
        {
            // The old state's OnStateExit runs here, right before the new state's OnStateEnter; in
            // Unity, with a transition of some duration, it runs only when that transition ends,
            // after the new state's OnStateEnter.
            if (_state != null)
            {
                RuntimeAnimatorController.State old = _state;
                AnimatorStateInfo info = Info(old);
                foreach (StateMachineBehaviour b in Behaviours()[old])
                {
                    Runtime.Guard(() => b.OnStateExit(this, info, 0));
                }
            }
            _state = state;
            _time = normalizedTime * state.Length;
            AnimatorStateInfo entered = Info(state);
            foreach (StateMachineBehaviour b in Behaviours()[state])
            {
                Runtime.Guard(() => b.OnStateEnter(this, entered, 0));
                if (_state != state)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Only the state is dropped; parameters and set triggers survive, while Unity on disable,
        /// unless told to keep its state, also returns parameters to their defaults.
        /// </summary>
        private void OnDisable() { _state = null; }

        // Each frame: enter the default state at first, advance the time, send the events passed, then
        // take the first transition whose conditions hold.
        private void Update()
        {
            // Unity steps its animators after all scripts' Update and before LateUpdate; here this
            // is one more Update, so other scripts may run before or after it in the same frame.
            if (_controller == null || _controller.States.Count == 0)
            {
                return;
            }
            if (_state == null)
            {
                Enter(_controller.States.FirstOrDefault(s => s.Name == _controller.DefaultState) ?? _controller.States[0], 0);
            }
            RuntimeAnimatorController.State state = _state;
            float from = _time;
            _time += Time.deltaTime * _speed * state.Speed;
            SendEvents(state, from, _time);
            if (_state != state || !enabled || _destroyed)
            {
                return;
            }
            AnimatorStateInfo info = Info(state);
            // Any State transitions to the current state are left out here, whereas in Unity such
            // a transition can restart the state unless its transition-to-self option is turned
            // off.
            foreach (RuntimeAnimatorController.Transition t in _controller.AnyState.Where(t => t.To != state.Name).Concat(state.Transitions))
            {
                if (Holds(t, info.normalizedTime))
                {
                    foreach (KeyValuePair<int, JObject> c in t.Conditions)
                    {
                        _triggers.Remove(c.Key);
                    }
                    RuntimeAnimatorController.State next = _controller.States.FirstOrDefault(s => s.Name == t.To);
                    if (next != null)
                    {
                        Enter(next, 0);
                    }
                    return;
                }
            }
        }

        private void SendEvents(RuntimeAnimatorController.State state, float from, float to)
        {
            if (state.Events.Count == 0 || to <= from)
            {
                return;
            }
            float length = state.Length > 0 ? state.Length : 1;
            int first = state.Loop ? (int)Math.Floor(from / length) : 0, last = state.Loop ? (int)Math.Floor(to / length) : 0;
            for (int cycle = first; cycle <= last; cycle++)
            {
                foreach (JObject e in state.Events)
                {
                    float at = cycle * length + ((float?)e["time"] ?? 0);
                    if (at >= from && at < to && _state == state && !_destroyed)
                    {
                        JToken arg = e["arg"];
                        object value = arg == null ? null : arg.Type == JTokenType.Integer ? (object)(int)arg : arg.Type == JTokenType.Float ? (object)(float)arg : (string)arg;
                        if (!Runtime.SendMessage(gameObject, (string)e["function"], value))
                        {
                            Debug.LogError("AnimationEvent '" + e["function"] + "' on " + name + " has no receiver");
                        }
                    }
                }
            }
        }

        private bool Holds(RuntimeAnimatorController.Transition t, float normalizedTime)
        {
            if (t.ExitTime != null && normalizedTime < t.ExitTime.Value)
            {
                return false;
            }
            foreach (KeyValuePair<int, JObject> c in t.Conditions)
            {
                float v;
                bool set = _values.TryGetValue(c.Key, out v) || _triggers.Contains(c.Key);
                if (_triggers.Contains(c.Key))
                {
                    v = 1;
                }
                float threshold = (float?)c.Value["value"] ?? 0;
                switch ((string)c.Value["mode"] ?? "If")
                {
                    case "If": if (!set || v == 0) return false; break;
                    case "IfNot": if (set && v != 0) return false; break;
                    case "Greater": if (!(v > threshold)) return false; break;
                    case "Less": if (!(v < threshold)) return false; break;
                    case "Equals": if (v != threshold) return false; break;
                    case "NotEqual": if (v == threshold) return false; break;
                }
            }
            return true;
        }
    }
}
