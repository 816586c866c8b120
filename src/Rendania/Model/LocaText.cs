/*
 * Serializable localization key whose text is looked up through TextsGatekeeper on every access
 * rather than stored.
 */
using Rendania.Services;
using UnityEngine;

namespace Rendania.Model
{
    [System.Serializable]
    public class LocaText
    {
        [SerializeField][AllowedNull] public string key;

        public string Text => TextsGatekeeper.GetText(key);
        /// <summary>
        /// HasText only checks that the key string is non-empty, whereas GetTextOrNull uses the
        /// IsNotNone extension.
        /// </summary>
        public bool HasText => !string.IsNullOrEmpty(key);

        public string GetText() => Text;

        public override string ToString() => Text;

        public static implicit operator string(LocaText text) => text.Text;

        public string GetTextOrNull() => IsNotNone() ? GetText() : null;

        public bool IsNotNone() => key.IsNotNone();

    }
}
