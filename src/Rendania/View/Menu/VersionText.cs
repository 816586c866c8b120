/*
 * Writes the application version into the text on start. Unity's Reset callback finds the text
 * component when this component is reset in the editor.
 */
using TMPro;
using UnityEngine;

namespace Rendania.View.Menu
{
    public class VersionText : MB
    {
        [SerializeField] private TMP_Text text;

        void Start()
        {
            text.text = Application.version;
        }

        void Reset()
        {
            this.EnsureComponent(text, out text);
        }
    }
}
