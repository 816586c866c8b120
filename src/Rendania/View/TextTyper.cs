/*
 * Reveals text one character at a time after an initial delay, playing a typing sound on each
 * step, and shows the whole text at once if the object becomes inactive while typing.
 */
using Cysharp.Threading.Tasks;
using TMPro;
using UnityEngine;

namespace Rendania.View
{
    public class TextTyper : MB
    {
        [SerializeField] float charactersDelay = 0.05f;
        [SerializeField] TMP_Text textMesh;

        public async UniTask TypeText(string text, float delay)
        {
            textMesh.text = text;
            textMesh.maxVisibleCharacters = 0;
            await Tasks.DelaySec(delay, GetDestroyToken(), true);

            // Runs up to characterCount inclusive, so the last step makes every character visible;
            // three characters give four steps, showing 0 through 3 characters.
            for (var i = 0; i <= textMesh.textInfo.characterCount; i++)
            {
                if (!ActiveInHierarchy)
                {
                    SetRegularText(text);
                    return;
                }

                textMesh.maxVisibleCharacters = i;
                MB.SoundsManager.PlaySoundEffect(MB.Sounds.TextTyping);
                // The delays use the destroy token, so typing stops waiting once the object is
                // destroyed.
                await Tasks.DelaySec(charactersDelay, GetDestroyToken(), true);
            }
        }

        public void SetRegularText(string text)
        {
            textMesh.text = text;
            // int.MaxValue lifts the visibility limit, undoing any partial reveal.
            textMesh.maxVisibleCharacters = int.MaxValue;
        }

        void Reset()
        {
            this.EnsureComponent(textMesh, out textMesh);
        }
    }
}
