/*
 * Draws frame time and frame rate in red through OnGUI near the bottom-left, sized from the screen
 * height read once in Awake.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour
{
    float _tick;
    float deltaTime;

    GUIStyle _style;
    Rect _rect;
    float _msec = 0, _fps = 0;

    void Awake()
    {
        int w = Screen.width, h = Screen.height;

        _style = new GUIStyle();
        _rect = new Rect(4, h * 94 / 100, w, h * 2 / 100);
        _style.alignment = TextAnchor.UpperLeft;
        _style.fontSize = h * 5 / 100;
        _style.normal.textColor = Color.red;
    }

    void Start()
    {

    }

    void Update()
    {
        // This is an exponential moving average with weight 0.1, and the shown values refresh
        // every 0.4 s. For example, an average of 0.0167 s reads 16.7 ms (60 fps).
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
        _tick += Time.deltaTime;
        if(_tick>=0.4f)
        {
            _msec = deltaTime * 1000.0f;
            _fps = 1.0f / deltaTime;
            _tick = 0;
        }
    }

    void OnGUI()
    {
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", _msec, _fps);
        GUI.Label(_rect, text, _style);
    }


}
