using UnityEngine;

namespace Rendania.View
{
    [DisallowMultipleComponent]
    public class LocalizationIntText : LocalizationText
    {
        [SerializeField]
        int value;

        /// <summary>
        /// Attaches cached text to the text component.
        /// </summary>
        public override void SetText()
        {
            // The localized text for key, formatted with the integer set in the inspector.
            text.text = GetText(key, value);
        }
    }
}
