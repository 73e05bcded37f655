/*
 * A plain message at a place on the screen: printed as one "[info] text" line and shown as the
 * text of an InfoText canvas kept across scenes until the next message.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public static class InfoText
{
    private static Text _text;

    public static void ShowMessage(string message, Vector2 position)
    {
        Console.WriteLine("[info] " + message);
        if (_text == null)
        {
            var canvas = new GameObject("InfoText");
            canvas.AddComponent<Canvas>();
            UnityEngine.Object.DontDestroyOnLoad(canvas);
            var label = new GameObject("Text");
            label.transform.SetParent(canvas.transform, false);
            _text = label.AddComponent<Text>();
        }
        _text.text = message;
        _text.transform.localPosition = new Vector3(position.x, position.y, 0f);
    }
}
