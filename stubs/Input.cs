// Stand-in for UnityEngine's Input and KeyCode (Unity's numbers for the keys the game uses) with Unity's default Submit, Horizontal and Vertical axes.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        Backspace = 8, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, D = 100, F = 102, M = 109, S = 115, W = 119, X = 120,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadEnter = 271, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, LeftShift = 304,
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), pending = new HashSet<KeyCode>(), taps = new HashSet<KeyCode>();
        static HashSet<KeyCode> down = new HashSet<KeyCode>();

        static readonly Dictionary<string, KeyCode[]> buttons = new Dictionary<string, KeyCode[]>
        {
            ["Submit"] = new[] { KeyCode.Return, KeyCode.KeypadEnter, KeyCode.Space },
        };

        static readonly Dictionary<string, (KeyCode[] minus, KeyCode[] plus)> axes = new Dictionary<string, (KeyCode[], KeyCode[])>
        {
            ["Horizontal"] = (new[] { KeyCode.LeftArrow, KeyCode.A }, new[] { KeyCode.RightArrow, KeyCode.D }),
            ["Vertical"] = (new[] { KeyCode.DownArrow, KeyCode.S }, new[] { KeyCode.UpArrow, KeyCode.W }),
        };

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetButton(string name) => buttons[name].Any(GetKey);
        public static bool GetButtonDown(string name) => buttons[name].Any(GetKeyDown);
        /// <summary>
        /// Gives exactly -1, 0 or 1 at once, unlike Unity, whose keyboard GetAxis eases toward
        /// those values over several frames.
        /// </summary>
        public static float GetAxis(string name) => (axes[name].plus.Any(GetKey) ? 1 : 0) - (axes[name].minus.Any(GetKey) ? 1 : 0);
        public static bool anyKeyDown => down.Count > 0;

        /// <summary>The characters of the keys that went down this frame: digits and letters.</summary>
        public static string inputString => string.Concat(down.Select(Character).Where(c => c != '\0'));

        /// <summary>
        /// Only digits and the lettered keys give a character here; Unity's inputString also gives
        /// '\b' for Backspace and '\n' for Return.
        /// </summary>
        static char Character(KeyCode key) =>
            key >= KeyCode.Alpha0 && key <= KeyCode.Alpha9 ? (char)('0' + (key - KeyCode.Alpha0))
            : key >= KeyCode.Keypad0 && key <= KeyCode.Keypad9 ? (char)('0' + (key - KeyCode.Keypad0))
            : key >= KeyCode.A && key <= KeyCode.X ? (char)key : '\0';

        internal static void Press(KeyCode key, bool tap)
        {
            pending.Add(key);
            if (tap) taps.Add(key);
        }

        internal static void BeginFrame()
        {
            down = new HashSet<KeyCode>(pending);
            held.UnionWith(pending);
            pending.Clear();
        }

        internal static void EndFrame()
        {
            held.ExceptWith(taps.Where(down.Contains).ToList());
            taps.ExceptWith(down);
            down.Clear();
        }
    }
}
