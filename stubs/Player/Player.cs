// The player: does the Unity player's part for the console and for tests. It loads a scene and runs
// typed commands, one a line:
//   frames N        run N frames (1/60 s each)
//   wait S          run S seconds of game time
//   click PATH      a Button's onClick, else a Toggle flip, else OnPointerClick, else a gesture's
//                   Pressed/Released/Tapped events
//   click PATH.M    calls the method M (no arguments) of a component of the object, as the editor
//                   calls an Odin [Button] (or OnValidate after an inspector edit)
//   type PATH TEXT  set the text of an InputField-like component, raising onValueChanged and onEndEdit;
//                   on a Dropdown, choose the option with that text
//   key NAME        press a key (KeyCode name) for one frame
//   scene NAME      load a scene
//   show            the active objects as an indented tree, with texts, buttons, toggles and dropdowns
//   inspect PATH    the object's components with their serialized and [ShowInInspector] members, as
//                   the editor's inspector shows them
//   set PATH.M V    an inspector edit: the member M (a.b for a member of a member) of a component of
//                   the object gets the value V (JSON, or plain text), then the component's OnValidate
//   net off|on      the device loses or regains its network connection
//   db PATH JSON    another device writes the JSON value at PATH of the realtime database
//   log             the Debug messages so far
//   quit            stop
// click, type, key, scene, set, net and db run one frame after, so the game reacts. PATH goes from a
// root object ("CityLayer/ButtonShop"); a part ending in * matches any name starting with what comes
// before it, and a part NAME#N the N-th active one of that name (1-based).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Engine
{
    public class Player
    {
        private readonly TextWriter _out;

        // A fresh run: the engine is reset and prints to the output.
        public Player(TextWriter output)
        {
            _out = output ?? Console.Out;
            Runtime.Reset();
            Runtime.Out = _out;
        }

        // Set by `quit` or Application.Quit.
        public bool Quit { get; private set; }

        // Loads the named scene, else the first of the build list, and runs one frame (so Start has run).
        public void Start(string scene)
        {
            scene = scene ?? Runtime.BuildScenes.FirstOrDefault();
            if (scene == null)
            {
                _out.WriteLine("[player] no scene to load (no Scenes/index.json in " + Runtime.ResourcesDir + ")");
                return;
            }
            Runtime.LoadScene(scene);
            Runtime.Frame();
        }

        // Runs every line until the input ends (then prints `show` once) or the player quits.
        public void RunScript(TextReader input)
        {
            string line;
            while (!Quit && (line = input.ReadLine()) != null)
            {
                Run(line);
            }
            if (!Quit)
            {
                Show();
            }
        }

        // Runs one command; false once the player has quit.
        public bool Run(string command)
        {
            string[] parts = command.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0 || parts[0].StartsWith("#"))
            {
                return !Quit;
            }
            string arg = parts.Length > 1 ? parts[1] : string.Empty;
            try
            {
                switch (parts[0])
                {
                    case "frames": Runtime.Frames(int.Parse(arg)); break;
                    case "wait": Runtime.Frames((int)Math.Ceiling(float.Parse(arg, CultureInfo.InvariantCulture) * 60 - 0.001)); break;
                    case "click": if (!CallMethod(arg)) Act(arg, Click); break;
                    case "type": Act(arg, go => TypeText(go, parts.Length > 2 ? parts[2] : string.Empty)); break;
                    case "key": Runtime.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true)); Runtime.Frame(); break;
                    case "scene": Runtime.LoadScene(arg); Runtime.Frame(); break;
                    case "show": Show(); break;
                    case "inspect": Act(command.Trim().Substring(parts[0].Length).Trim(), Inspect, false); break;
                    case "set": SetMember(arg, parts.Length > 2 ? parts[2] : string.Empty); break;
                    case "net": Application.internetReachability = arg == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; Runtime.Frame(); break;
                    case "db": Runtime.Run(() => Firebase.Database.FirebaseDatabase.DefaultInstance.RootReference.Child(arg).SetRawJsonValueAsync(parts[2])); Runtime.Frame(); break;
                    case "log": Debug.Lines.ForEach(_out.WriteLine); break;
                    case "quit": Quit = true; break;
                    default: _out.WriteLine("[player] unknown command: " + command); break;
                }
            }
            catch (Exception e)
            {
                _out.WriteLine("[player] " + command + ": " + e.Message);
            }
            Quit |= Runtime.QuitRequested;
            return !Quit;
        }

        // `click PATH.Method` when PATH names no object itself: false when no component of the object
        // has the method. A method whose [DisableIf(member)] member is true is not called.
        private bool CallMethod(string arg)
        {
            int dot = arg.LastIndexOf('.');
            GameObject go = dot < 0 || arg.IndexOf('/', dot) >= 0 || Find(arg) != null ? null : Find(arg.Substring(0, dot));
            string name = dot < 0 ? null : arg.Substring(dot + 1);
            Component target = go == null ? null : go.GetComponents<Component>().FirstOrDefault(c => Runtime.FindMethod(c.GetType(), name, 0) != null);
            if (target == null)
            {
                return false;
            }
            MethodInfo method = Runtime.FindMethod(target.GetType(), name, 0);
            Sirenix.OdinInspector.DisableIfAttribute disable = method.GetCustomAttribute<Sirenix.OdinInspector.DisableIfAttribute>();
            if (disable != null && Get(target, disable.Condition) is bool off && off)
            {
                _out.WriteLine("[player] " + arg + " is disabled");
                return true;
            }
            Runtime.Run(() => Runtime.Guard(() => method.Invoke(target, null)));
            Runtime.Frame();
            return true;
        }

        private void Act(string path, Action<GameObject> action, bool frame = true)
        {
            GameObject go = Find(path);
            if (go == null)
            {
                _out.WriteLine("[player] no active object " + path);
                return;
            }
            Runtime.Run(() => Runtime.Guard(() => action(go)));
            if (frame)
            {
                Runtime.Frame();
            }
        }

        // The first active object along the path from a root of the scene (or DontDestroyOnLoad).
        public static GameObject Find(string path)
        {
            string[] parts = path.Trim('/').Split('/');
            IEnumerable<GameObject> level = Runtime.ActiveScene.Roots.Concat(Runtime.DontDestroyScene.Roots);
            GameObject found = null;
            foreach (string part in parts)
            {
                int hash = part.LastIndexOf('#'), n = 1;
                bool nth = hash > 0 && int.TryParse(part.Substring(hash + 1), out n);
                string name = nth ? part.Substring(0, hash) : part;
                found = level.Where(go => go.activeInHierarchy && Matches(go.name, name)).ElementAtOrDefault(nth ? n - 1 : 0);
                if (found == null)
                {
                    return null;
                }
                level = found.transform.Children.Select(t => t.gameObject).ToList();
            }
            return found;
        }

        private static bool Matches(string name, string pattern)
        {
            return pattern.EndsWith("*") ? name.StartsWith(pattern.Substring(0, pattern.Length - 1)) : name == pattern;
        }

        private static object Get(object target, string member)
        {
            Type t = target.GetType();
            PropertyInfo p = t.GetProperty(member, BindingFlags.Instance | BindingFlags.Public);
            if (p != null && p.GetIndexParameters().Length == 0)
            {
                return p.GetValue(target);
            }
            FieldInfo f = Serialization.FindField(t, member);
            return f == null ? null : f.GetValue(target);
        }

        private static bool Has(object target, string member)
        {
            return target.GetType().GetProperty(member, BindingFlags.Instance | BindingFlags.Public) != null || Serialization.FindField(target.GetType(), member) != null;
        }

        private static bool Interactable(Component c)
        {
            object value = Has(c, "interactable") ? Get(c, "interactable") : null;
            return (!(c is Behaviour) || ((Behaviour)c).enabled) && !(value is bool && !(bool)value);
        }

        private void Click(GameObject go)
        {
            Component[] components = go.GetComponents<Component>();
            Component button = components.FirstOrDefault(c => Has(c, "onClick"));
            Component toggle = components.FirstOrDefault(c => c.GetType().GetProperty("isOn") != null);
            Component pointer = components.FirstOrDefault(c => Runtime.FindMethod(c.GetType(), "OnPointerClick", 1) != null);
            Component target = button ?? toggle ?? pointer;
            if (target != null && !Interactable(target))
            {
                _out.WriteLine("[player] " + go.name + " is not interactable");
                return;
            }
            if (button != null)
            {
                object evt = Get(button, "onClick");
                evt.GetType().GetMethod("Invoke", Type.EmptyTypes).Invoke(evt, null);
            }
            else if (toggle != null)
            {
                PropertyInfo isOn = toggle.GetType().GetProperty("isOn");
                isOn.SetValue(toggle, !(bool)isOn.GetValue(toggle));
            }
            else if (pointer != null)
            {
                MethodInfo m = Runtime.FindMethod(pointer.GetType(), "OnPointerClick", 1);
                m.Invoke(pointer, new[] { Make(m.GetParameters()[0].ParameterType) });
            }
            else if (!Tap(components))
            {
                _out.WriteLine("[player] nothing to click on " + go.name);
            }
        }

        // Raises the Pressed, Released and Tapped events of the object's gestures (TouchScript).
        private static bool Tap(Component[] components)
        {
            bool raised = false;
            foreach (string name in new[] { "Pressed", "Released", "Tapped" })
            {
                foreach (Component c in components.Where(c => c.GetType().Name.EndsWith("Gesture")))
                {
                    FieldInfo f = Serialization.FindField(c.GetType(), name);
                    if (f == null || !typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        continue;
                    }
                    raised = true;
                    Delegate handlers = (Delegate)f.GetValue(c);
                    if (handlers != null)
                    {
                        ParameterInfo[] ps = handlers.GetType().GetMethod("Invoke").GetParameters();
                        handlers.DynamicInvoke(ps.Select(p => p.ParameterType.IsInstanceOfType(c) ? c : p.ParameterType.IsInstanceOfType(EventArgs.Empty) ? EventArgs.Empty : Make(p.ParameterType)).ToArray());
                    }
                }
            }
            return raised;
        }

        private static object Make(Type type)
        {
            ConstructorInfo one = type.GetConstructors().FirstOrDefault(c => c.GetParameters().Length == 1);
            if (type.GetConstructor(Type.EmptyTypes) != null)
            {
                return Activator.CreateInstance(type);
            }
            return one != null ? one.Invoke(new object[] { null }) : RuntimeHelpers.GetUninitializedObject(type);
        }

        private void TypeText(GameObject go, string text)
        {
            Component dropdown = go.GetComponents<Component>().FirstOrDefault(c => Options(c) != null);
            if (dropdown != null)
            {
                List<string> options = Options(dropdown);
                if (!options.Contains(text))
                {
                    _out.WriteLine("[player] no option \"" + text + "\" on " + go.name);
                    return;
                }
                dropdown.GetType().GetProperty("value").SetValue(dropdown, options.IndexOf(text));
                return;
            }
            Component field = go.GetComponents<Component>().FirstOrDefault(c => Has(c, "onEndEdit"))
                ?? go.GetComponents<Component>().FirstOrDefault(c => c.GetType().GetProperty("text") is PropertyInfo p && p.CanWrite && p.PropertyType == typeof(string));
            if (field == null)
            {
                _out.WriteLine("[player] nothing to type into on " + go.name);
                return;
            }
            MethodInfo quiet = field.GetType().GetMethod("SetTextWithoutNotify", new[] { typeof(string) });
            if (quiet != null)
            {
                quiet.Invoke(field, new object[] { text });
                Raise(field, "onValueChanged", text);
            }
            else
            {
                field.GetType().GetProperty("text").SetValue(field, text);
            }
            Raise(field, "onEndEdit", text);
        }

        // The option texts of a dropdown, else null.
        private static List<string> Options(Component c)
        {
            return Has(c, "options") && Has(c, "value") ? ((IEnumerable<object>)Get(c, "options")).Select(o => (string)Get(o, "text")).ToList() : null;
        }

        private static void Raise(Component c, string member, string text)
        {
            object evt = Has(c, member) ? Get(c, member) : null;
            MethodInfo invoke = evt == null ? null : evt.GetType().GetMethod("Invoke", new[] { typeof(string) });
            if (invoke != null)
            {
                invoke.Invoke(evt, new object[] { text });
            }
        }

        // The active objects as a tree: each with the text of its text components, [button] (or
        // [button off] when not interactable) and [toggle on]/[toggle off].
        public void Show()
        {
            _out.WriteLine("[scene " + Runtime.ActiveSceneName + "]");
            foreach (GameObject root in Runtime.ActiveScene.Roots.ToArray())
            {
                ShowTree(root, 0);
            }
            if (Runtime.DontDestroyScene.Roots.Count > 0)
            {
                _out.WriteLine("[DontDestroyOnLoad]");
                foreach (GameObject root in Runtime.DontDestroyScene.Roots.ToArray())
                {
                    ShowTree(root, 0);
                }
            }
        }

        private void ShowTree(GameObject go, int depth)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            string line = new string(' ', depth * 2) + go.name;
            foreach (Component c in go.GetComponents<Component>())
            {
                PropertyInfo text = c.GetType().GetProperty("text", BindingFlags.Instance | BindingFlags.Public);
                if (text != null && text.PropertyType == typeof(string) && text.CanRead)
                {
                    line += " \"" + text.GetValue(c) + "\"";
                }
                if (Has(c, "onClick"))
                {
                    line += Interactable(c) ? " [button]" : " [button off]";
                }
                PropertyInfo isOn = c.GetType().GetProperty("isOn");
                if (isOn != null && isOn.PropertyType == typeof(bool))
                {
                    line += (bool)isOn.GetValue(c) ? " [toggle on]" : " [toggle off]";
                }
                List<string> options = Options(c);
                if (options != null)
                {
                    line += " [dropdown \"" + options.ElementAtOrDefault((int)Get(c, "value")) + "\"]";
                }
            }
            _out.WriteLine(line);
            foreach (Transform child in go.transform.Children.ToArray())
            {
                ShowTree(child.gameObject, depth + 1);
            }
        }

        // Each component of the object with its members: the serialized fields and [ShowInInspector]
        // members, and the settable properties of the engine's own components.
        private void Inspect(GameObject go)
        {
            _out.WriteLine(go.name);
            foreach (Component c in go.GetComponents<Component>())
            {
                _out.WriteLine("  " + c.GetType().Name);
                foreach (MemberInfo m in InspectorMembers(c.GetType()))
                {
                    _out.WriteLine("    " + FormatMember(c, m, 0));
                }
            }
        }

        private static string FormatMember(object target, MemberInfo m, int depth)
        {
            try
            {
                return m.Name + ": " + Format(m is FieldInfo ? ((FieldInfo)m).GetValue(target) : ((PropertyInfo)m).GetValue(target), depth);
            }
            catch (Exception e)
            {
                return m.Name + ": (" + (e.InnerException ?? e).Message + ")";
            }
        }

        private static IEnumerable<MemberInfo> InspectorMembers(Type type)
        {
            bool engine = type.Assembly == typeof(GameObject).Assembly;
            foreach (FieldInfo f in Serialization.Fields(type).Where(f => Serialization.IsSerialized(f) || Serialization.HasAttribute(f, "ShowInInspector")))
            {
                yield return f;
            }
            foreach (PropertyInfo p in type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                bool shown = engine ? p.CanWrite && p.GetMethod != null && p.GetMethod.IsPublic && p.DeclaringType != typeof(UnityEngine.Object) && p.DeclaringType != typeof(Component) : Serialization.HasAttribute(p, "ShowInInspector");
                if (shown && p.CanRead && p.GetIndexParameters().Length == 0)
                {
                    yield return p;
                }
            }
        }

        // A value as the inspector shows it: objects by name, lists and nested values unfolded.
        private static string Format(object value, int depth)
        {
            if (value == null || value is UnityEngine.Object)
            {
                return (UnityEngine.Object)value == null ? "None" : ((UnityEngine.Object)value).name;
            }
            if (value is string)
            {
                return "\"" + value + "\"";
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is IFormattable || depth > 3)
            {
                return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
            if (value is System.Collections.IDictionary)
            {
                System.Collections.IDictionary dict = (System.Collections.IDictionary)value;
                return "{" + string.Join(", ", dict.Keys.Cast<object>().Select(k => Format(k, depth + 1) + ": " + Format(dict[k], depth + 1))) + "}";
            }
            if (value is System.Collections.IEnumerable)
            {
                return "[" + string.Join(", ", ((System.Collections.IEnumerable)value).Cast<object>().Select(v => Format(v, depth + 1))) + "]";
            }
            return type.Assembly == typeof(GameObject).Assembly ? value.ToString() : "{" + string.Join(", ", InspectorMembers(type).Select(m => FormatMember(value, m, depth + 1))) + "}";
        }

        // `set PATH.Member VALUE`: the first split of the argument whose object part names an object
        // with a component holding the member.
        private void SetMember(string arg, string text)
        {
            for (int dot = arg.IndexOf('.', Math.Max(0, arg.LastIndexOf('/'))); dot >= 0; dot = arg.IndexOf('.', dot + 1))
            {
                GameObject go = Find(arg.Substring(0, dot));
                string[] chain = arg.Substring(dot + 1).Split('.');
                Component c = go == null ? null : go.GetComponents<Component>().FirstOrDefault(x => Has(x, chain[0]));
                if (c == null)
                {
                    continue;
                }
                Runtime.Run(() => Runtime.Guard(() =>
                {
                    object target = c;
                    for (int i = 0; i < chain.Length - 1; i++)
                    {
                        target = Get(target, chain[i]);
                    }
                    Assign(target, chain[chain.Length - 1], text);
                    MethodInfo validate = Runtime.FindMethod(c.GetType(), "OnValidate", 0);
                    if (validate != null)
                    {
                        validate.Invoke(c, null);
                    }
                }));
                Runtime.Frame();
                return;
            }
            _out.WriteLine("[player] no member " + arg);
        }

        private static void Assign(object target, string member, string text)
        {
            PropertyInfo p = target.GetType().GetProperty(member, BindingFlags.Instance | BindingFlags.Public);
            FieldInfo f = p != null && p.CanWrite ? null : Serialization.FindField(target.GetType(), member);
            Type type = f != null ? f.FieldType : p.PropertyType;
            JToken token;
            try
            {
                token = type == typeof(string) ? new JValue(text) : JToken.Parse(text);
            }
            catch (Newtonsoft.Json.JsonException)
            {
                token = new JValue(text);
            }
            object value = Serialization.Convert(token, type, null, f != null ? f.GetValue(target) : p.GetValue(target), target as Component, f);
            if (f != null)
            {
                f.SetValue(target, value);
            }
            else
            {
                p.SetValue(target, value);
            }
        }
    }
}
