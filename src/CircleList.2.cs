/// <summary>
/// Cyclic cursor over a list. Next steps forward and wraps, Seek jumps to an index, and Top returns
/// the item at the cursor, cached in _top. FixType decides where the cursor lands when a removal or
/// a Seek leaves it out of range. Push only marks the cache dirty, and Top refreshes it lazily.
/// </summary>
public class CircleList<T> {
    public enum FixType {
        Reset = 0,
        Max = 1,
        Modulo = 2,
    }

    public CircleList(CircleList<T>.FixType fixType = CircleList<T>.FixType.Reset) {
        _fixType = fixType;
    }

    public int Count { get { return _items.Count; } }

    public void Push(T item) {
        _items.Add(item);
        _dirty = true;
    }

    public bool Remove(int index) {
        if (IsValidIndex(index)) {
            _items.RemoveAt(index);
            // Example with three items, the cursor at 2, removing index 2: Reset moves the cursor
            // to 0, Max to 1, and Modulo to 2 mod 2 = 0.
            if (!IsValidIndex(_index)) {
                _index = FixIndex(_index);
            }
            Proc();
            return true;
        }
        return false;
    }

    public void Clear() {
        _items.Clear();
        _index = 0;
        _top = default(T);
    }

    public T Top() {
        // The first Top after pushing into an empty list picks item 0.
        if (_dirty && IsValidIndex(_index)) {
            Proc();
        }
        return _top;
    }

    public void Next() {
        int previous = _index;
        if (_items.Count > 0) {
            _index++;
            _index %= _items.Count;
        }
        // With a single item the cursor cannot move, so the cached top is left as it is.
        if (previous != _index) {
            Proc();
        }
    }

    public void Seek(int index) {
        if (_index != index) {
            _index = index;
            if (!IsValidIndex(_index)) {
                _index = FixIndex(_index);
            }
            Proc();
        }
    }

    private int _index;
    private CircleList<T>.FixType _fixType;
    private System.Collections.Generic.List<T> _items = new System.Collections.Generic.List<T>();
    private T _top;
    private bool _dirty;

    private int FixIndex(int index) {
        int count = _items.Count;
        if (count == 0) {
            return 0;
        }
        if (_fixType == CircleList<T>.FixType.Max) {
            return count - 1;
        }
        if (_fixType == CircleList<T>.FixType.Modulo) {
            // Adding count keeps negative input in range: Seek(-1) over three items gives ((-1 %
            // 3) + 3) % 3 = 2.
            return ((index % count) + count) % count;
        }
        return 0;
    }

    private bool IsValidIndex(int index) {
        return index >= 0 && index < _items.Count;
    }

    private void Proc() {
        if (_items.Count > 0) {
            _top = _items[_index];
        } else {
            _top = default(T);
        }
        _dirty = false;
    }
}
