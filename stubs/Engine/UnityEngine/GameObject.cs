// Stand-in for Unity's GameObject: components, activation and the lifecycle it starts, finding objects.
using System;
using System.Collections.Generic;
using Engine;

namespace UnityEngine
{
    /// <summary>
    /// Every object gets a RectTransform where Unity gives a plain Transform, and a new root joins
    /// Engine.Runtime.ActiveScene. Activation changes and added components go through
    /// Engine.Runtime only while the object is live (in a scene and not destroyed) and active.
    /// </summary>
    public sealed class GameObject : Object
    {
        private readonly List<Component> _components = new List<Component>();
        private Transform _transform;
        private bool _activeSelf = true;
        // The scene of a root object; null for a prefab (asset) or a child.
        internal SceneData _scene;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, Runtime.ActiveScene) { }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type type in components)
            {
                AddComponent(type);
            }
        }

        // A new root object of the given scene (null: an inert prefab object).
        internal GameObject(string name, SceneData scene)
        {
            this.name = name;
            _transform = new RectTransform();
            _transform._gameObject = this;
            _components.Add(_transform);
            if (scene != null)
            {
                MoveToScene(scene);
            }
        }

        public Transform transform { get { return _transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return _activeSelf; } }
        public bool activeInHierarchy { get { return _activeSelf && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy); } }
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is accepted here, whereas Unity rejects layers outside 0 to 31.
        /// </summary>
        public int layer { get; set; }
        public SceneManagement.Scene scene { get { return new SceneManagement.Scene(Root._scene); } }

        internal List<Component> ComponentList { get { return _components; } }
        internal GameObject Root { get { return _transform.root.gameObject; } }
        // In a scene (not a prefab) and not destroyed: the lifecycle runs for it.
        internal bool IsLive { get { return !_destroyed && Root._scene != null; } }
        internal bool IsActiveLive { get { return IsLive && activeInHierarchy; } }

        internal void SetActiveSilently(bool value) { _activeSelf = value; }

        public void SetActive(bool value)
        {
            if (value == _activeSelf || _destroyed)
            {
                return;
            }
            bool was = IsActiveLive;
            _activeSelf = value;
            bool now = IsActiveLive;
            if (!was && now)
            {
                Runtime.Activate(this);
            }
            else if (was && !now)
            {
                Runtime.Deactivate(this);
            }
        }

        internal void MoveToScene(SceneData scene)
        {
            GameObject root = Root;
            if (root._scene != null)
            {
                root._scene.Roots.Remove(root);
            }
            root._scene = scene;
            if (scene != null)
            {
                scene.Roots.Add(root);
            }
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            int components = _components.Count, children = _transform.childCount;
            Component c = AddComponentSilently(componentType, 0, true);
            if (c != null && IsActiveLive)
            {
                // Placeholder children and required components made with it come alive too.
                foreach (Transform child in _transform.Children.GetRange(children, _transform.childCount - children))
                {
                    if (child.gameObject.IsActiveLive)
                    {
                        Runtime.Activate(child.gameObject);
                    }
                }
                foreach (Component added in _components.GetRange(components, _components.Count - components))
                {
                    Runtime.ActivateComponent(added);
                }
            }
            return c;
        }

        // Adds the component (and those it requires), with placeholders when asked, without running its lifecycle.
        internal Component AddComponentSilently(Type type, int placeholderDepth, bool placeholders)
        {
            if (type.IsAbstract || !typeof(Component).IsAssignableFrom(type))
            {
                Debug.LogError("AddComponent: cannot add " + type.FullName);
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return _transform;
            }
            foreach (Type required in Serialization.RequiredComponents(type))
            {
                if (GetComponent(required) == null && !required.IsAbstract)
                {
                    AddComponentSilently(required, placeholderDepth, placeholders);
                }
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            // Placeholder filling through Engine's Placeholders has no counterpart in Unity's
            // AddComponent.
            if (placeholders)
            {
                Placeholders.Fill(c, placeholderDepth);
            }
            return c;
        }

        internal void Attach(Component c)
        {
            c._gameObject = this;
            _components.Add(c);
        }

        internal void RemoveComponent(Component c) { _components.Remove(c); }

        public T GetComponent<T>()
        {
            foreach (Component c in _components)
            {
                if (c is T && !c._destroyed)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in _components)
            {
                if (type.IsInstanceOfType(c) && !c._destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            Collect(list, false, true);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            if (includeInactive || activeInHierarchy)
            {
                Collect(list, includeInactive, false);
            }
            return list.ToArray();
        }

        private void Collect<T>(List<T> list, bool includeInactive, bool selfOnly)
        {
            foreach (Component c in _components)
            {
                if (c is T && !c._destroyed)
                {
                    list.Add((T)(object)c);
                }
            }
            if (selfOnly)
            {
                return;
            }
            foreach (Transform child in _transform.Children)
            {
                if (includeInactive || child.gameObject.activeSelf)
                {
                    child.gameObject.Collect(list, includeInactive, false);
                }
            }
        }

        public T GetComponentInParent<T>()
        {
            T[] all = GetComponentsInParent<T>();
            return all.Length > 0 ? all[0] : default(T);
        }

        /// <summary>
        /// This includes components on inactive objects, where Unity's parameterless form leaves
        /// inactive ones out.
        /// </summary>
        public T[] GetComponentsInParent<T>()
        {
            List<T> list = new List<T>();
            for (Transform t = _transform; t != null; t = t.parent)
            {
                t.gameObject.Collect(list, true, true);
            }
            return list.ToArray();
        }

        // An active object by name, or by path from its root ("Root/Child").
        public static GameObject Find(string name)
        {
            // A leading slash is stripped, so "/Name" matches any object of that name, not only a
            // root as in Unity. The first part of a path must still be a root.
            string path = name.TrimStart('/');
            foreach (GameObject go in Runtime.AllLiveObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (path.Contains("/") ? go.transform.parent == null && path.StartsWith(go.name + "/") : go.name == path)
                {
                    Transform t = path.Contains("/") ? go.transform.Find(path.Substring(go.name.Length + 1)) : go.transform;
                    if (t != null && t.gameObject.activeInHierarchy)
                    {
                        return t.gameObject;
                    }
                }
            }
            return null;
        }
    }
}
