/*
 * An IList wrapper over a private List<T> with a read-only flag that starts set; Unlock and Lock
 * toggle it, IsReadOnly reports it, and the mutating members call CanModify and change nothing
 * while it is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ConstList<T> : IList<T>
{
    List<T> _items = new List<T>();
    bool _readonly = true;

    /// <summary>
    /// Reads never consult the flag.
    /// </summary>
    public T this[int index]
    {
        get
        {
            return _items[index];
        }

        set
        {
            if (!CanModify()) return;
            _items[index] = value;
        }
    }

    public int Count
    {
        get
        {
            return _items.Count;
        }
    }

    public bool IsReadOnly
    {
        get
        {
            return _readonly;
        }
    }

    public void Add(T item)
    {
        if (!CanModify()) return;
        _items.Add(item);
    }

    public void Clear()
    {
        if (!CanModify()) return;
        _items.Clear();
    }

    public bool Contains(T item)
    {
        return _items.Contains(item);
    }

    public void CopyTo(T[] array, int arrayIndex)
    {
        _items.CopyTo(array, arrayIndex);
    }

    /// <summary>
    /// Returns the inner list's enumerator, so changing the list during a foreach throws
    /// InvalidOperationException.
    /// </summary>
    public IEnumerator<T> GetEnumerator()
    {
        return _items.GetEnumerator();
    }

    public int IndexOf(T item)
    {
        return _items.IndexOf(item);
    }

    public void Insert(int index, T item)
    {
        if (!CanModify()) return;
        _items.Insert(index, item);
    }

    public bool Remove(T item)
    {
        if (!CanModify()) return false;
        return _items.Remove(item);
    }

    public void RemoveAt(int index)
    {
        if (!CanModify()) return;
        _items.RemoveAt(index);
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return _items.GetEnumerator();
    }

    public void Lock()
    {
        _readonly = true;
    }

    public void Unlock()
    {
        _readonly = false;
    }

    /// <summary>
    /// Clears and refills from lst in one call; GetChars uses it between Unlock and Lock to replace
    /// the whole contents.
    /// </summary>
    public void CopyFrom(IEnumerable<T> lst)
    {
        if (!CanModify()) return;
        _items.Clear();
        _items.AddRange(lst);
    }

    /// <summary>
    /// ToArray and ToList return copies, so changing them does not touch this list.
    /// </summary>
    public T[] ToArray()
    {
        return _items.ToArray();
    }

    public List<T> ToList()
    {
        return new List<T>(_items);
    }

    bool CanModify()
    {
        if (_readonly)
        {
            return false;
        }
        return true;
    }
}
