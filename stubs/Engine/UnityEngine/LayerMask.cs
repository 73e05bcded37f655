// Stand-in for Unity's UnityEngine.LayerMask. The project's layer list is not here, so Unity's
// built-in layers keep their numbers and any other name gets the next free user layer (8 up) the
// first time it is asked for.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        private static readonly Dictionary<string, int> _layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
        };
        private static int _nextUserLayer = 8;

        // The layer's number, or -1 when the name is empty or all 32 layers are taken.
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName))
            {
                return -1;
            }
            lock (_layers)
            {
                int layer;
                if (!_layers.TryGetValue(layerName, out layer))
                {
                    if (_nextUserLayer > 31)
                    {
                        return -1;
                    }
                    layer = _nextUserLayer++;
                    _layers.Add(layerName, layer);
                }
                return layer;
            }
        }
    }
}
