/*
 * Queues level-up requests from the blackboard and shows them one at a time. A request that
 * arrives while the popup is hidden shows at once; otherwise it waits. Each confirm shows the next
 * request, or hides the popup when the queue is empty. Every shown request puts its level in the
 * header and fills one reward slot per reward.
 */
using System.Collections.Generic;
using Rendania.Model.Sound;
using Rendania.View.Popups;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.HUD
{
    /// <summary>
    /// The meta level reached and the rewards it granted, one level after the other as they were requested.
    /// </summary>
    public class LevelUpPopup : Popup
    {
        [SerializeField] private TMP_Text headerText;
        [SerializeField] private List<MetaRewardSlot> rewardsSlots;
        [SerializeField] private Button confirmButton;

        private readonly Queue<LevelUpPopupRequest> requests = new Queue<LevelUpPopupRequest>();

        private void Awake()
        {
            // Because the subscription is made in Awake, requests sent before this object's Start
            // are already queued.
            BlackboardService.LevelUpPopupRequested.Subscribe(Enqueue).AddTo(this);
        }

        protected override void Start()
        {
            base.Start();
            confirmButton.AddCallback(ShowNext);
        }

        private void Enqueue(LevelUpPopupRequest request)
        {
            requests.Enqueue(request);
            // While the popup is shown, the new request only waits until a confirm reaches it.
            if (!IsShown())
                ShowNext();
        }

        private void ShowNext()
        {
            // A confirm on the last request lands here and closes the popup.
            if (requests.Count == 0)
            {
                Hide();
                return;
            }

            var request = requests.Dequeue();
            headerText.text = GetText("WorldUI_LevelUpPopup_Header", request.level);
            var index = 0;
            foreach (var reward in request.rewards)
                GetOrCreate(rewardsSlots, index++).Show(reward);
            // Slots beyond this request's reward count are passed to HideRest, so rewards from an
            // earlier, longer request do not linger.
            HideRest(rewardsSlots, index);
            AnimateShow();
        }

        protected override SoundModel GetShowSound() => MB.Sounds.MetaRewardUnlock;

        protected override GameObject GetMainParent() => content.gameObject;

        protected override void EditorSetUp()
        {
            base.EditorSetUp();
            // Looks up the header and confirm button by their paths under Content.
            EnsureComponent(headerText, out headerText, "Content/Header");
            EnsureComponent(confirmButton, out confirmButton, "Content/Confirm");
        }
    }
}
