// Stand-in for Unity's Input and KeyCode: keys are pressed by the player, down and up within one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { None = 0, Escape = 27 }

    public static class Input
    {
        private static readonly HashSet<KeyCode> _pressed = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> _frame = new HashSet<KeyCode>();

        public static bool GetKeyUp(KeyCode key) { return _frame.Contains(key); }

        internal static void Press(KeyCode key) { _pressed.Add(key); }

        internal static void BeginFrame()
        {
            _frame.UnionWith(_pressed);
            _pressed.Clear();
        }

        internal static void EndFrame() { _frame.Clear(); }

        internal static void Clear()
        {
            _pressed.Clear();
            _frame.Clear();
        }
    }
}
