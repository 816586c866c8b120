// Stand-in for Unity's UnityEngine.ScreenCapture: nothing is rendered here, so a capture of the screen is what the
// screen shows as text (TMPro.ScreenText: each visible text with its path, a line each), and a screenshot file holds
// that text. A relative file name is taken from the data folder (Application.persistentDataPath).
using System.IO;
using System.Linq;
using TMPro;

namespace UnityEngine
{
    public static class ScreenCapture
    {
        public static void CaptureScreenshot(string filename)
        {
            var path = Path.Combine(Application.persistentDataPath, filename);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, Capture());
        }

        internal static string Capture() => string.Join("\n", ScreenText.Visible().Select(t => $"{t.path}: {t.text}"));
    }
}
