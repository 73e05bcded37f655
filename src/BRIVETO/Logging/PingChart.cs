/*
 * The ping chart of the log console: keeps the last values that LogLayer adds, oldest
 * first, for the panel to draw.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BRIVETO.Logging
{
    public class PingChart : MonoBehaviour
    {
        [SerializeField] private int _maxValues = 60;

        private readonly List<int> _values = new List<int>();

        public void Add(int milisec)
        {
            _values.Add(milisec);
            if (_values.Count > _maxValues)
                _values.RemoveAt(0);
        }
    }
}
