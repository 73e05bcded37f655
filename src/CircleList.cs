/*
 * A list with a cursor: Next advances it with wraparound, Seek jumps, and Top returns the cached
 * item at the cursor, which Proc refreshes after moves, removals and pushes.
 */
using System.Collections.Generic;

public class CircleList<T>
{
    public enum FixType
    {
        Reset,
        Max,
        Modulo
    };
    int _index = 0;
    FixType _fixType;
    T _top;
    /// <summary>
    /// Set by Push so that the next Top reloads the cached item.
    /// </summary>
    bool _dirty = false;
    List<T> _items = new List<T>();

    public CircleList(FixType fixType = FixType.Reset)
    {
        _fixType = fixType;
    }

    public int Count { get { return _items.Count; } }

    public void Push(T item)
    {
        _items.Add(item);
        _dirty = true;
    }

    public bool Remove(int index)
    {
        if (IsValidIndex(index))
        {
            _items.RemoveAt(index);
            if (!IsValidIndex(_index))
            {
                _index = FixIndex(_index);
            }
            // Refreshes from the same index, so removing an earlier item makes Top the item that
            // slid into that slot.
            Proc();
            return true;
        }
        return false;
    }

    public void Clear()
    {
        _items.Clear();
        _index = 0;
        _top = default(T);
    }

    public T Top()
    {
        if (_dirty && IsValidIndex(_index))
        {
            Proc();
        }
        return _top;
    }

    /// <summary>
    /// With 3 items, index 2 becomes 3 % 3 = 0; with one item the index stays 0 and nothing is
    /// refreshed.
    /// </summary>
    public void Next()
    {
        int prev = _index;
        if (_items.Count > 0)
        {
            ++_index;
            _index %= _items.Count;
        }
        if (prev != _index)
        {
            Proc();
        }
    }

    public void Seek(int index)
    {
        if (_index != index)
        {
            _index = index;
            if (!IsValidIndex(_index))
            {
                _index = FixIndex(_index);
            }
            Proc();
        }
    }

    /// <summary>
    /// Corrects an out-of-range index: Reset goes to 0, Max to the last item, Modulo wraps, so -1
    /// with 4 items becomes 3.
    /// </summary>
    private int FixIndex(int index)
    {
        int new_index = index;
        int count = _items.Count;
        if (_fixType == FixType.Max)
        {
            new_index = count - 1;
        }
        else if (_fixType == FixType.Modulo)
        {
            new_index = count > 0 ? ((index % count) + count) % count : 0;
        }
        else
        {
            new_index = 0;
        }
        return new_index;
    }

    private bool IsValidIndex(int index)
    {
        if (index < 0 || index >= _items.Count)
            return false;
        return true;
    }

    void Proc()
    {
        int count = _items.Count;
        if (count > 0)
        {
            _top = _items[_index];
        }
        else
        {
            _top = default(T);
        }
        _dirty = false;
    }
}
