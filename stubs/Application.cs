// Stand-in for UnityEngine's Application, Screen and Debug.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static event Action quitting;

        /// <summary>Beside the program, so a save outlives it.</summary>
        public static string persistentDataPath => Path.Combine(AppContext.BaseDirectory, "SaveData");

        /// <summary>
        /// Quit only raises quitting here and the process goes on; in a Unity player it closes the
        /// application.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
    }

    public enum FullScreenMode { ExclusiveFullScreen, FullScreenWindow, Windowed }

    public static class Screen
    {
        public static bool fullScreen { get; set; }
        public static int width { get; private set; }
        public static int height { get; private set; }

        public static void SetResolution(int width, int height, bool fullscreen) =>
            SetResolution(width, height, fullscreen ? FullScreenMode.FullScreenWindow : FullScreenMode.Windowed);

        public static void SetResolution(int width, int height, FullScreenMode fullscreenMode)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreenMode != FullScreenMode.Windowed;
        }

        static Screen() => Reset();
        internal static void Reset() => SetResolution(1024, 768, false);
    }

    /// <summary>Writes to standard error, as Unity writes to its log.</summary>
    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
    }
}
