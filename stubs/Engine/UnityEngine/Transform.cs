// Stand-in for Unity's Transform and RectTransform: the hierarchy, and positions kept simple
// (world position = parent's world position + local position; rotation and scale are not inherited
// except lossyScale).
using System;
using System.Collections;
using System.Collections.Generic;
using Engine;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        private Transform _parent;
        private readonly List<Transform> _children = new List<Transform>();
        private Vector3 _localPosition;
        private Quaternion _localRotation = new Quaternion(0, 0, 0, 1);
        private Vector3 _localEuler;
        private Vector3 _localScale = new Vector3(1, 1, 1);

        internal List<Transform> Children { get { return _children; } }

        public Transform parent { get { return _parent; } set { SetParent(value, true); } }
        public Transform root { get { Transform t = this; while (t._parent != null) t = t._parent; return t; } }
        public int childCount { get { return _children.Count; } }

        public Vector3 position
        {
            get { return _parent == null ? _localPosition : Add(_parent.position, _localPosition, 1); }
            set { _localPosition = _parent == null ? value : Add(value, _parent.position, -1); }
        }

        public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
        public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }

        public Quaternion localRotation
        {
            get { return _localRotation; }
            set { _localRotation = value; _localEuler = Rotations.ToEuler(value); }
        }

        public Vector3 eulerAngles { get { return localEulerAngles; } set { localEulerAngles = value; } }

        public Vector3 localEulerAngles
        {
            get { return _localEuler; }
            set { _localEuler = value; _localRotation = Rotations.FromEuler(value); }
        }

        public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }

        public Vector3 lossyScale
        {
            get
            {
                if (_parent == null)
                {
                    return _localScale;
                }
                Vector3 p = _parent.lossyScale;
                return new Vector3(p.x * _localScale.x, p.y * _localScale.y, p.z * _localScale.z);
            }
        }

        internal static Vector3 Add(Vector3 a, Vector3 b, float sign)
        {
            return new Vector3(a.x + sign * b.x, a.y + sign * b.y, a.z + sign * b.z);
        }

        public void SetParent(Transform parent) { SetParent(parent, true); }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == _parent || parent == this)
            {
                return;
            }
            GameObject go = gameObject;
            bool was = go.IsActiveLive;
            Vector3 world = position;
            SceneData scene = go.Root._scene;
            if (_parent != null)
            {
                _parent._children.Remove(this);
            }
            else
            {
                go.MoveToScene(null);
            }
            _parent = parent;
            if (parent != null)
            {
                parent._children.Add(this);
            }
            else
            {
                go.MoveToScene(scene);
            }
            if (worldPositionStays)
            {
                position = world;
            }
            bool now = go.IsActiveLive;
            if (!was && now)
            {
                Runtime.Activate(go);
            }
            else if (was && !now)
            {
                Runtime.Deactivate(go);
            }
        }

        // Links a new object (in no scene yet) under the parent, without lifecycle or position changes.
        internal void Attach(Transform parent)
        {
            _parent = parent;
            parent._children.Add(this);
        }

        internal void Detach()
        {
            if (_parent != null)
            {
                _parent._children.Remove(this);
                _parent = null;
            }
        }

        public Transform GetChild(int index) { return _children[index]; }

        // A child by name, or a descendant by path ("Child/Grandchild"); inactive ones included.
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t._children.Find(c => c.gameObject.name == part);
                if (t == null)
                {
                    return null;
                }
            }
            return t;
        }

        public void SetSiblingIndex(int index)
        {
            // A root object keeps its place in this stub, while Unity's SetSiblingIndex also
            // reorders the root objects of the scene.
            if (_parent == null)
            {
                return;
            }
            _parent._children.Remove(this);
            _parent._children.Insert(Math.Max(0, Math.Min(index, _parent._children.Count)), this);
        }

        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
        /// <summary>
        /// relativeTo is ignored, so the move is always along world axes, while Unity's Space.Self,
        /// the default here too, moves along the object's own rotated axes.
        /// </summary>
        public void Translate(Vector3 translation, Space relativeTo) { position = Add(position, translation, 1); }

        // Turns the position about the axis through the point (rotation kept as it is).
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            position = Add(point, Rotations.Rotate(Add(position, point, -1), axis, angle), 1);
        }

        public IEnumerator GetEnumerator() { return _children.ToArray().GetEnumerator(); }
    }

    public sealed class RectTransform : Transform
    {
        /// <summary>
        /// Plain stored values in this stub, not tied to position or to the parent's size as they
        /// are in Unity.
        /// </summary>
        public Vector2 anchoredPosition { get; set; }
        public Vector2 sizeDelta { get; set; }
    }
}
