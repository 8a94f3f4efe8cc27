// Stand-in for Unity: the keyboard and mouse, fed by the player a frame at a time.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Return,
        Space,
        S,
        M,
        F3,
        Escape
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> _held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> _down = new HashSet<KeyCode>();
        static bool _click;

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKeyDown(KeyCode key) => _down.Contains(key);

        public static bool GetKey(KeyCode key) => _held.Contains(key);

        /// <summary>
        /// Only button 0 can ever report a click in this stub; Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && _click;

        internal static void Press(KeyCode key)
        {
            _held.Add(key);
            _down.Add(key);
        }

        internal static void Release(KeyCode key) => _held.Remove(key);

        internal static void Click() => _click = true;

        internal static void EndFrame()
        {
            _down.Clear();
            _click = false;
        }

        internal static void Clear()
        {
            _held.Clear();
            EndFrame();
            mousePosition = new Vector3();
        }
    }
}
