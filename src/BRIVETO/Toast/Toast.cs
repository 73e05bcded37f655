/*
 * Short messages over every screen. The phrase is translated and filled with its parameters,
 * printed as one "[toast] text" line, and shown as the text of a Toast canvas kept across scenes
 * until the next message. Warnings show in red.
 */
using System;
using BRIVETO.Localization;
using UnityEngine;
using UnityEngine.UI;

namespace BRIVETO.Toast
{
    public static class Toast
    {
        private static Text _text;

        public static void Message(string phrase, params string[] args)
        {
            Show(phrase, args, Color.white);
        }

        public static void Warning(string phrase, params string[] args)
        {
            Show(phrase, args, Color.red);
        }

        private static void Show(string phrase, string[] args, Color color)
        {
            string text = Translator.Default.GetTranslation(phrase, args);
            Console.WriteLine("[toast] " + text);
            if (_text == null)
            {
                var canvas = new GameObject("Toast");
                canvas.AddComponent<Canvas>();
                UnityEngine.Object.DontDestroyOnLoad(canvas);
                var label = new GameObject("Text");
                label.transform.SetParent(canvas.transform, false);
                _text = label.AddComponent<Text>();
            }
            _text.text = text;
            _text.color = color;
        }
    }
}
