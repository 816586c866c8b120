/*
 * Shows an event on the world map at a cubic position and runs its interaction when that field is
 * clicked. SetUp places the event and shows active or hidden content depending on whether the
 * field is revealed. A click on a revealed, reachable field clears the event from the field state
 * and plays the animation. It then grants the rewards, plays a sound and destroys the object after
 * a short delay.
 */
using System;
using Cysharp.Threading.Tasks;
using UnityEngine;
using Rendania.Model;
using UniRx;

namespace Rendania.WorldMap.Controllers
{
    public class WorldEvent : WorldMB
    {
        [SerializeField] private Animator animator;
        [SerializeField] private GameObject activeContent;
        [SerializeField] private GameObject hiddenContent;
        [SerializeField] private float animationDuration = 1f;

        private Vector3Int cubicPos;
        private WorldEventModel model;
        /// <summary>
        /// Set on the first accepted click and never cleared, so each event is interacted with at
        /// most once.
        /// </summary>
        private bool interacting;

        private void Start()
        {
            PrepareForEvents();
        }

        private void PrepareForEvents()
        {
            // The filter reads cubicPos when each click arrives, not when the subscription is
            // made, so the position stored by SetUp is the one that counts.
            WorldBlackboardService.OnEventFieldClicked
                                  .Where(f => f.CubicPos == cubicPos)
                                  .Subscribe(_ => OnClicked())
                                  .AddTo(this);
        }

        public void SetUp(Vector3Int cubicPos, WorldEventModel model)
        {
            this.cubicPos = cubicPos;
            this.model = model;

            SetUpPosition();
            SetUpContent();
        }

        private void SetUpContent()
        {
            // Content visibility is set only here, when SetUp runs.
            activeContent.SetActive(IsReavealed());
            hiddenContent.SetActive(!IsReavealed());
        }

        private void SetUpPosition()
        {
            transform.position = cubicPos.CubicToWorld();
        }

        private void OnClicked()
        {
            if (!CanBeClicked())
            {
                PlayFailedClickSound();
                return;
            }

            if (interacting)
            {
                return;
            }

            interacting = true;
            Interact().Forget();
        }

        private async UniTaskVoid Interact()
        {
            // The field's event reference is cleared before the animation starts.
            RemoveFromField();
            try
            {
                await Animate();
            }
            catch (OperationCanceledException)
            {
                // If the wait is cancelled through the destroy token, rewards are still granted,
                // but the sound and the delayed destroy are skipped.
                GrantRewards();
                return;
            }
            
            GrantRewards();
            PlaySound();
            Destroy(0.25f);
        }

        private void RemoveFromField()
        {
            MB.WorldStateService.GetField(cubicPos).worldEvent = null;
        }

        private void GrantRewards()
        {
            foreach (var r in model.rewards)
            {
                r.MarkForConsumption();
            }
        }

        private async UniTask Animate()
        {
            animator.SetTrigger("Interact");
            await Tasks.DelaySec(animationDuration, GetDestroyToken(), true);
        }

        private bool IsReavealed()
        {
            return WorldMapService.IsRevealed(cubicPos);
        }

        private bool CanBeClicked()
        {
            return IsReavealed() && WorldMapService.CanReachEvent(cubicPos, null);
        }

        private void PlaySound()
        {
            // When there is no interaction sound, null is passed to PlaySoundEffect.
            MB.SoundsManager.PlaySoundEffect(model.interactionSound?.GetNext());
        }

        private void EditorSetUp()
        {
            this.EnsureComponent(animator, out animator);
            EnsureComponent(activeContent, out activeContent, "ActiveContent");
            EnsureComponent(hiddenContent, out hiddenContent, "HiddenContent");
        }
    }
}
