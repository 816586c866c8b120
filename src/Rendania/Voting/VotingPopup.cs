using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Services;
using Rendania.View;
using Rendania.View.Popups;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.Voting
{
    public class VotingPopup : Popup
    {
        #region construction

        [SerializeField] Button closeButton;
        [SerializeField] List<VotingPopupSlot> slots;

        #endregion

        VotingData votingData;
        Sprite[] images;
        /// <summary>
        /// A new source is made on each Show; the vote and close handlers resolve whichever one is
        /// current.
        /// </summary>
        UniTaskCompletionSource<bool> completionSource;

        #region life cycle

        protected override void Start()
        {
            base.Start();
            StartButton();
        }

        #endregion

        void StartButton() { closeButton.onClick.AddListener(CloseWithoutVoting); }

        public void Prepare(VotingData votingData)
        {
            this.votingData = votingData;
            PrepareImages(votingData);
        }

        public async UniTask<bool> Show()
        {
            // Show fails if Prepare has not been called first, because images and votingData are
            // still unset.
            if (!ImagesReady())
                await WaitForImages();

            PrepareCompletionSource();
            SetUpSlots();
            AnimateShow();
            return await completionSource.Task;
        }

        void PrepareCompletionSource() { completionSource = new UniTaskCompletionSource<bool>(); }

        void SetUpSlots()
        {
            // Arguments are evaluated left to right, so featuresData[i] and images[i++] use the
            // same index before i moves on; with three features, i is 3 afterwards.
            int i = 0;
            foreach (var _ in votingData.featuresData)
                this.GetOrCreate(slots, i).SetUp(votingData.featuresData[i], images[i++], OnVoted);

            // Slots from index i on are hidden, so slots left over from a longer vote do not show.
            this.HideRest(slots, i);
        }

        UniTask WaitForImages() { return Tasks.WaitUntil(ImagesReady, GetDestroyToken()); }

        bool ImagesReady()
        {
            if (images.Length != votingData.featuresData.Length)
                return false;

            // Entries fill in as their downloads finish; one download that never returns keeps
            // Show waiting until the popup is destroyed.
            return images.All(s => s != null);
        }

        void OnVoted(VoteFeatureData featureData) { OnVotedAsync(featureData).Forget(); }

        async UniTask OnVotedAsync(VoteFeatureData featureData)
        {
            // Declining the confirmation leaves the popup open and the task pending, so the player
            // can pick again or close.
            if (!await GetDecisionPopup().Show(GetText("MenuUI_SkipTutorial_PopupHeader"),
                                               GetText("MenuUI_VotingPopup_Confirm_Desc", GetText(featureData.nameKey))))
                return;

            AnalyticsService.Voting.Vote(votingData.voteId, featureData.featureId);

            // The vote is recorded as completed only after the player confirms.
            MetaStateService.Marketing.completedVotes.Add(votingData.voteId);
            completionSource.TrySetResult(true);
            Hide();
        }

        void PrepareImages(VotingData votingData)
        {
            // Sizing the array to the feature count lets each download write its own slot,
            // whatever order they finish in.
            images = new Sprite[votingData.featuresData.Length];
            for (int i = 0; i < votingData.featuresData.Length; i++)
                DownloadImage(votingData.featuresData[i].imageName, i).Forget();
        }

        async UniTask DownloadImage(string imageName, int index) { images[index] = await ImageService.GetImage(GetUrlFor(imageName)); }

        string GetUrlFor(string imageName) { return Settings.votingConfig.bucketUrl + imageName; }

        public void CloseWithoutVoting()
        {
            // TrySetResult ignores a second result, so closing after a vote has been resolved does
            // not change the outcome.
            completionSource.TrySetResult(false);
            Hide();
        }

        #region editor

        protected override void EditorSetUp()
        {
            base.EditorSetUp();
            this.EnsureComponent(closeButton, out closeButton, "Content/Close");
            this.EnsureArray(slots, out slots);
            Hide();
        }

        #endregion
    }
}
