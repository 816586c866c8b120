/*
 * Fills a localized text with the display name of the input binding chosen by keybind. The first
 * SetText marks the component as initialized, after which every OnEnable rebuilds the text, so a
 * rebinding made while the object was hidden is shown. Any keybind type without a case throws.
 */
using UnityEngine;

namespace Rendania.View
{
    [DisallowMultipleComponent]
    public class LocalizationKeybindText : LocalizationText
    {
        [SerializeField]
        KeybindType keybind;

        /// <summary>
        /// Stays false until the base class has set the text once, which keeps OnEnable from
        /// formatting before the texts are loaded.
        /// </summary>
        bool initialzied;

        /// <summary>
        /// Attaches cached text to the text component.
        /// </summary>
        public override void SetText()
        {
            text.text = GetText(key, GetKeybindName());
            initialzied = true;
        }

        protected void OnEnable()
        {
            if (initialzied)
                SetText();
        }

        string GetKeybindName()
        {
            switch (keybind)
            {
                case KeybindType.InputModifierMore:
                    return MB.InputService.GetBindingName(MB.InputConfig.InputModifierMore);
                case KeybindType.InputModifierAlternative:
                    return MB.InputService.GetBindingName(MB.InputConfig.InputModifierAlternative);
                case KeybindType.ResetRecipesPopup:
                    return MB.InputService.GetBindingName(MB.InputConfig.ResetRecipesPopup);
                case KeybindType.RemovalButton:
                    return MB.InputService.GetBindingName(MB.InputConfig.RemovalButton);
                default:
                    // A new KeybindType value needs its own case here, otherwise SetText throws
                    // NotImplementedException naming that value.
                    throw new System.NotImplementedException(keybind.ToString());
            }
        }
    }
}
