/*
 * A text showing how long ago a server time (ms) was, such as a chat message's date, in the
 * two largest units of Formatter.TimeToString; it is redrawn every second.
 */
using BRIVETO.PlayFab;
using BRIVETO.Utility;
using UnityEngine;
using UnityEngine.UI;

public class ElapsedTime : Text
{
    private double _timestamp;
    private float _sinceRefresh;

    public double Timestamp
    {
        get { return _timestamp; }
        set
        {
            _timestamp = value;
            Refresh();
        }
    }

    private void Update()
    {
        _sinceRefresh += Time.deltaTime;
        if (_sinceRefresh >= 1f)
        {
            Refresh();
        }
    }

    private void Refresh()
    {
        _sinceRefresh = 0f;
        text = Formatter.TimeToString((ServerTime.Now - _timestamp) * 0.001);
    }
}
