// Stand-in for Unity's Physics, the 2D colliders, LayerMask and Gizmos: only the members src/ calls.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D { }

    public class PolygonCollider2D : Collider2D { }

    public struct LayerMask
    {
        private static readonly List<string> _layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

        // Unity's built-in layers, and each other name a layer of its own from 8 on.
        public static int NameToLayer(string layerName)
        {
            lock (_layers)
            {
                int i = _layers.IndexOf(layerName);
                if (i < 0)
                {
                    _layers.Add(layerName);
                    i = _layers.Count - 1;
                }
                return i;
            }
        }
    }

    // Editor drawing: nothing is drawn here.
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }
}
