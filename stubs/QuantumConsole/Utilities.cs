// Stand-in for Quantum Console's QFSW.QC.Utilities and QFSW.QC.Actions namespaces (imported, not called, by the game).
using UnityEngine;

// The game's DistinctBy comes from System.Linq here; one small type each keeps the namespaces.
namespace QFSW.QC.Utilities
{
    public static class ColorExtensions
    {
        public static string ColorText(this string text, Color color) => $"<color=#{ColorUtility.ToHtmlStringRGBA(color)}>{text}</color>";
    }
}

namespace QFSW.QC.Actions
{
    // Writes a value to the console.
    public class Value
    {
        public Value(object value, bool newline = true)
        {
            Text = newline ? value + "\n" : value?.ToString();
        }

        public string Text { get; }
    }
}
