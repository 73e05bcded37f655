/*
 * A circle on the battle plane (x, y) around the object's position plus _offset. A collider with
 * collide-begin listeners checks every frame against the other enabled colliders of active objects,
 * and tells its listeners once for each collider it starts to overlap; the pair counts again only
 * after they have parted.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace BRIVETO.Collision
{
    public class Collider : MonoBehaviour
    {
        public class OnCollideBegin : UnityEvent<Collider> { }

        private static readonly List<Collider> _all = new List<Collider>();

        [SerializeField]
        private float _radius = 0.2f;

        [SerializeField]
        private Vector2 _offset = Vector2.zero;

        private OnCollideBegin _onCollideBegin = new OnCollideBegin();
        private bool _hasListener;
        private HashSet<Collider> _touching = new HashSet<Collider>();

        public Vector2 Center
        {
            get
            {
                Vector3 position = transform.position;
                return new Vector2(position.x + _offset.x, position.y + _offset.y);
            }
        }

        void OnEnable()
        {
            if (!_all.Contains(this))
            {
                _all.Add(this);
            }
        }

        void OnDisable()
        {
            _all.Remove(this);
            _touching.Clear();
        }

        void OnDestroy()
        {
            _all.Remove(this);
        }

        void Update()
        {
            if (!_hasListener)
            {
                return;
            }

            Collider[] others = _all.ToArray();
            for (int i = 0; i < others.Length; i++)
            {
                Collider other = others[i];
                if (other == this || other == null || !other.enabled || !other.gameObject.activeInHierarchy)
                {
                    continue;
                }

                if (Overlaps(other))
                {
                    // Added before telling, so a listener that disables this collider ends the loop
                    // cleanly and the same pair is not told twice.
                    if (_touching.Add(other))
                    {
                        _onCollideBegin.Invoke(other);
                        if (!enabled)
                        {
                            return;
                        }
                    }
                }
                else
                {
                    _touching.Remove(other);
                }
            }
        }

        public void AddCollideBegin(UnityAction<Collider> listener)
        {
            _onCollideBegin.AddListener(listener);
            _hasListener = true;
        }

        public bool Overlaps(Collider other)
        {
            float reach = _radius + other._radius;
            return (Center - other.Center).sqrMagnitude <= reach * reach;
        }
    }
}
