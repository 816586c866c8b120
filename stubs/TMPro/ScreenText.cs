// Stand-in addition that Unity lacks: what the screen shows as text, for the console host's `screen` command.
// ScreenText.Visible() lists every active and enabled TMP_Text in the live objects, in hierarchy order (root objects
// in creation order, then depth first), with its path (object names joined by '/') and its text as set (rich-text
// tags included; TMP_Text.GetParsedText() gives them without). Texts that are empty or blank are left out, and so are
// those on a canvas that its camera does not draw (the camera's culling mask leaves out the canvas's layer).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TMPro
{
    public static class ScreenText
    {
        public static IEnumerable<(string path, string text)> Visible()
        {
            foreach (var root in GameObject.All.Where(g => g.transform.parent == null && g.activeInHierarchy).ToArray())
                foreach (var go in root.Subtree(false))
                    foreach (var text in go.GetComponents<TMP_Text>())
                        if (text.isActiveAndEnabled && !string.IsNullOrWhiteSpace(text.text) && IsDrawn(go))
                            yield return (PathOf(go.transform), text.text);
        }

        public static bool IsDrawn(GameObject go)
        {
            var canvas = go.GetComponentInParent<Canvas>();
            return canvas == null || canvas.renderMode != RenderMode.ScreenSpaceCamera || canvas.worldCamera == null
                || (canvas.worldCamera.cullingMask & (1 << canvas.gameObject.layer)) != 0;
        }

        static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }
}
