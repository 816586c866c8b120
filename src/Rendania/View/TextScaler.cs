/*
 * Scales a TMP text's font size, minimum and maximum by the player's text-size preference, always
 * relative to the sizes saved at Start, so repeated changes do not compound. Scaling applies only
 * while AllowUnsupportedUISize is on; otherwise a factor of 1 restores the original sizes. The
 * subscription waits until the controller is ready.
 */
using TMPro;
using UniRx;
using UnityEngine;

namespace Rendania.View
{
    [RequireComponent(typeof(TMP_Text))]
    [DisallowMultipleComponent]
    public class TextScaler : MB
    {
        [SerializeField]
        TMP_Text text;

        float initialFontSize;
        float initialFontSizeMin;
        float initialFontSizeMax;

        void Start()
        {
            SaveInitialScale();
            CallWhenControllerReady(SetUp);
        }

        void SaveInitialScale()
        {
            initialFontSizeMax = text.fontSizeMax;
            initialFontSizeMin = text.fontSizeMin;
            initialFontSize = text.fontSize;
        }

        void SetUp()
        {
            MB.ClientPrefsService.TextsSize
                .Subscribe(AdjustScale)
                .AddTo(this);
        }

        void AdjustScale(float scale)
        {
            var factor = GetFactor(scale);

            // With initial sizes of 20, 10 and 30 and a scale of 1.2, these become 24, 12 and 36.
            text.fontSizeMax = initialFontSizeMax * factor;
            text.fontSizeMin = initialFontSizeMin * factor;
            text.fontSize = initialFontSize * factor;
        }

        float GetFactor(float scale)
        {
            // The allow flag is read only when the text size changes, so toggling the flag alone
            // does not rescale the text.
            if (!MB.ClientPrefsService.AllowUnsupportedUISize.Value)
                return 1f;

            return scale;
        }

        void Reset()
        {
            this.EnsureComponent(text, out text);
        }
    }
}
