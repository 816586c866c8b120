// Stand-in for Unity's UnityEngine.Application: the data folder on the local disk (the RENDANIA_DATA setting moves it),
// version, quitting and the log callback.
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Gives fixed values for the editor flag, the platform and the names, and creates
    /// persistentDataPath on each read. In Quit, any wantsToQuit handler that returns false vetoes
    /// the quit; otherwise OnApplicationQuit runs, then quitting, then a prefs save, and the frame
    /// loop is asked to stop.
    /// </summary>
    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        LinuxPlayer = 13,
        LinuxEditor = 16
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public const string DataSetting = "RENDANIA_DATA";

        public static event LogCallback logMessageReceived;
        public static event LogCallback logMessageReceivedThreaded;
        public static event Action quitting;
        public static event Func<bool> wantsToQuit;

        /// The folder for saves and prefs: $RENDANIA_DATA, else the user's local application data folder.
        public static string persistentDataPath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable(DataSetting);
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData,
                        Environment.SpecialFolderOption.Create), companyName, productName);
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string companyName => "Rendania";
        public static string productName => "Rendania";

        public static string version
            => Assembly.GetEntryAssembly()?.GetName().Version?.ToString(3) ?? "1.0.0";

        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static bool isFocused { get; internal set; } = true;
        public static int targetFrameRate { get; set; } = -1;
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;

        /// Opening a web page is the player's browser's work: the address is logged.
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);

        public static void Quit() => Quit(0);

        public static void Quit(int exitCode)
        {
            if (wantsToQuit != null && wantsToQuit.GetInvocationList().Cast<Func<bool>>().Any(f => !f()))
                return;
            Lifecycle.Broadcast("OnApplicationQuit");
            quitting?.Invoke();
            PlayerPrefs.Save();
            FrameLoop.QuitRequested = true;
        }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            logMessageReceived?.Invoke(condition, stackTrace, type);
            logMessageReceivedThreaded?.Invoke(condition, stackTrace, type);
        }
    }
}
