/*
 * Runs SetText again on the linked LocalizationText each time the texts service reports a change,
 * so text already on screen follows a reload of the texts.
 */
using UniRx;
using UnityEngine;

namespace Rendania.View
{
    public class LocalizationTextRefresher : MB
    {
        [SerializeField]
        LocalizationText text;

        void Start()
        {
            MB.TextsService
                .OnTextsChanged
                .Subscribe(text.SetText)
                .AddTo(this);
        }

        void Reset()
        {
            this.EnsureComponent(text, out text);
        }
    }
}
