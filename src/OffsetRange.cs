/*
 * A box beside an object: its centre shifted by _offset from the object's position, and its size
 * _range. Left/Right and Bottom/Top are the box's edges relative to the object's position.
 */
using UnityEngine;

[System.Serializable]
public class OffsetRange
{
    public Vector3 _offset = Vector3.zero;
    public Vector3 _range = Vector3.one;

    public float Left
    {
        get { return _offset.x - _range.x * 0.5f; }
    }

    public float Right
    {
        get { return _offset.x + _range.x * 0.5f; }
    }

    public float Bottom
    {
        get { return _offset.y - _range.y * 0.5f; }
    }

    public float Top
    {
        get { return _offset.y + _range.y * 0.5f; }
    }
}
