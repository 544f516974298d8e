// Stand-in for the Unity engine's Input and KeyCode, written from the game's calls. The player sets a
// touch or a key with Engine.SetTouch / Engine.SetKeyDown; it holds for the next frame only.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        internal static bool touch;
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; internal set; }
        public static bool GetMouseButtonDown(int button) => button == 0 && touch;
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);

        internal static void Clear() { touch = false; keys.Clear(); }
    }
}
