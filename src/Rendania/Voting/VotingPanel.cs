/*
 * Shows a voting entry point in the menu, but only when a vote is currently open for this player.
 * The panel starts hidden. Once the meta controller is ready, it checks the config, the build type
 * and the player's level, then downloads the vote JSON from the configured bucket. If the result
 * is valid, it prepares the popup and shows the panel with the days left. The button opens the
 * popup, and the panel hides if the popup returns true.
 */
using Cysharp.Threading.Tasks;
using Rendania.Model.Configs;
using Rendania.Services;
using Newtonsoft.Json;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace Rendania.Voting
{
    public class VotingPanel : MB
    {
        [SerializeField] private Button button = default;
        [SerializeField] private TMP_Text timeText = default;
        [SerializeField] private TMP_Text buttonText = default;
        [SerializeField] private VotingPopup popup = default;

        private VotingConfig Config => MB.Settings.votingConfig;
        private VotingData data;

        private void Start()
        {
            StartButton();

            CallWhenMetaControllerReady(CheckForActivation);
            // The panel starts hidden and appears only after PrepareData finds a valid vote.
            SetActive(false);
        }

        private void CheckForActivation()
        {
            // A disabled config, an experimental or demo build, or a level below minLevel each
            // stops the process before any download.
            if (!Config.enabled) return;
            if (MB.Build.isExperimental || MB.Build.isDemo) return;
            if (MB.MetaStateService.Level.level < Config.minLevel) return;

            PrepareData().Forget();
        }

        private void StartButton()
        {
            button.onClick.AddListener(ShowPopup);
        }

        private async UniTaskVoid PrepareData()
        {
            // Any download failure leaves data null. IsValidVoting rejects that, so the panel
            // simply stays hidden.
            await TryDownloadVotingData();

            if (!IsValidVoting(data))
            {
                Hide();
                return;
            }

            // The popup receives the data before the panel is shown, so it is ready by the time
            // the button can be clicked.
            popup.Prepare(data);
            SetUpTimeLeft();

            Show();
        }

        private async UniTask TryDownloadVotingData()
        {
            try
            {
                data = await DownloadVotingData();
            }
            catch (Exception ex)
            {
                Log.Warning("Downloading voting data failed. " + ex.Message);
                data = null;
            }
        }

        private async UniTask<VotingData> DownloadVotingData()
        {
            using UnityWebRequest request = UnityWebRequest.Get(MB.Settings.votingConfig.bucketUrl + GetFileName());

            // The request is cancelled when this object is destroyed. That cancellation surfaces
            // as an exception, which TryDownloadVotingData catches.
            await request.SendWebRequest().ToUniTask(cancellationToken: GetDestroyToken());

            string data = request.downloadHandler.text;

            // An empty response body counts as no vote rather than a parse error.
            if (string.IsNullOrEmpty(data))
                return null;

            return JSON.FromJson<VotingData>(data);
        }

        private static string GetFileName()
        {
            // The dev file is used only when the config asks for it and the game is running in
            // debug mode.
            return MB.Settings.votingConfig.useDevFileName && MB.IsDebugMode
                ? MB.Settings.votingConfig.dataDevFileName
                : MB.Settings.votingConfig.dataFileName;
        }

        private bool IsValidVoting(VotingData data)
        {
            if (MB.MetaController == null)
                return false;

            if (data == null)
                return false;

            // A vote the player has already completed is not offered again.
            if (MB.MetaStateService.Marketing.completedVotes.Contains(data.voteId))
                return false;

            // Both bounds are exclusive, so at exactly startDate or endDate the vote is invalid.
            return MB.TimeService.UtcNow > data.startDate && MB.TimeService.UtcNow < data.endDate;
        }

        private void ShowPopup() => ShowPopupAsync().Forget();

        private async UniTaskVoid ShowPopupAsync()
        {
            // The button is disabled while the popup is open, so it cannot be opened a second
            // time.
            button.interactable = false;

            if (await popup.Show())
                Hide();

            button.interactable = true;
        }

        private void SetUpTimeLeft()
        {
            // TimeSpan.Days truncates. With 1 day and 23 hours left the panel shows 1 day, and
            // with 20 hours left it shows the "today" text.
            TimeSpan time = data.endDate - MB.TimeService.UtcNow;
            int days = time.Days;

            timeText.text =
                days > 0
                    ? GetText("MenuUI_VotingPanel_Time", days)
                    : GetText("MenuUI_VotingPanel_Time_Today");
        }

        private void Hide()
        {
            // Async continuations can finish after this object is destroyed, so both Show and Hide
            // check Destroyed first.
            if (Destroyed)
                return;

            SetActive(false);
        }

        private void Show()
        {
            if (Destroyed)
                return;

            SetActive(true);
        }

        #region EditorSetUp

        private void EditorSetUp()
        {
            this.EnsureComponent(button, out button, "Button");
            this.EnsureComponent(timeText, out timeText, "TimePanel/Text");
            this.EnsureComponent(buttonText, out buttonText, "Button/Text");
        }

        #endregion
    }
}
