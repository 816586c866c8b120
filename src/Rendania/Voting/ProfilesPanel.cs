/*
 * Shows the current profile's name on a button. Clicking it publishes ProfilesPopupRequested,
 * which ProfilesPopup subscribes to in order to open itself.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Rendania.Voting
{
    public class ProfilesPanel : MB
    {
        [SerializeField] private Button button = default;
        [SerializeField] private TMP_Text profileText = default;

        private void Start()
        {
            StartButton();

            CallWhenControllerReady(SetUpSlowUpdate);
        }

        private void StartButton()
        {
            button.AddCallback(OnButtonClicked);
        }

        private void SetUpSlowUpdate()
        {
            // The name is read again every second, so renames and profile switches show up without
            // an event. The subscription is disposed along with this object.
            RXService.Interval(1f, false)
                 .Subscribe(c => UpdateText())
                 .AddTo(this);

            // Fills the text right away instead of waiting for the first one-second tick.
            UpdateText();
        }

        private void UpdateText()
        {
            profileText.text = MB.ProfilesService.GetProfileDisplayName();
        }

        private void OnButtonClicked()
        {
            BlackboardService.ProfilesPopupRequested.OnNext(Unit.Default);
        }

        #region EditorSetUp

        private void EditorSetUp()
        {
            this.EnsureComponent(button, out button);
            this.EnsureComponent(profileText, out profileText, "Text");
        }

        #endregion
    }
}
