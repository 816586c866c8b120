/*
 * Sets a TMP text from a localization key once the texts service is loaded. A static flag shared
 * by all instances records that loading has finished, so components that wake later set their text
 * at once instead of registering a callback. Subclasses override SetText to pass format arguments.
 * LocalizationString is an empty marker attribute.
 */
using System;
using Rendania.Services;
using TMPro;
using UnityEngine;

namespace Rendania.View
{
    [DisallowMultipleComponent]
    public class LocalizationText : MB
    {
        [SerializeField]
        protected TMP_Text text;

        [SerializeField]
        protected string key;

        static bool textServiceReady;

        public string Key => key;

        void Awake()
        {
            if (textServiceReady)
                SetText();
            else
                MB.TextsService.AddLoadingCallback(ServiceReady);
        }

        void ServiceReady()
        {
            textServiceReady = true;
            SetText();
        }

        /// <summary>
        /// Attaches cached text to the text component.
        /// </summary>
        public virtual void SetText()
        {
            text.text = GetText(key);
        }

        void Reset()
        {
            this.EnsureComponent(text, out text);
        }

        void EditorUpdateText()
        {
            // The editor path reads the text directly through TextsGatekeeper rather than through
            // the runtime GetText.
            text.text = TextsGatekeeper.GetText(key);
            SetAsDirty(text);
        }
    }

    public class LocalizationString : Attribute
    {
    }
}
