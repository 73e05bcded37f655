/*
 * The frame rate chart of the log console: keeps the last values that LogLayer adds, oldest
 * first, for the panel to draw.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BRIVETO.Logging
{
    public class FPSChart : MonoBehaviour
    {
        [SerializeField] private int _maxValues = 60;

        private readonly List<float> _values = new List<float>();

        public void Add(float fps)
        {
            _values.Add(fps);
            if (_values.Count > _maxValues)
                _values.RemoveAt(0);
        }
    }
}
